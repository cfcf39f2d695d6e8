/*
 * A DataGrid text column whose editing TextBox rejects any typed text that does not parse as an
 * int, so only digit input reaches the cell while it is being edited.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DistributionProcess
{
    public class DataGridNumericColumn : DataGridTextColumn
{
    protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
    {
        TextBox textbox = editingElement as TextBox;
        if (textbox != null)
        {
            textbox.PreviewTextInput += OnPreviewTextInput;
        }
        return base.PrepareCellForEdit(editingElement, editingEventArgs);
    }

    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        int val;

        // Each text composition is parsed on its own, so a single "7" passes, while a lone "-",
        // "." or space fails and is swallowed.
        if (!int.TryParse(e.Text, out val))
        {
            e.Handled = true;
        }
    }
} 
}
