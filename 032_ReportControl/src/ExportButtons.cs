using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ReportControl
{
    /// <summary>
    /// Export options popped up beside the report's export button: one button per export icon of
    /// the report's icon bar (Excel, PDF, CSV, print); a click raises that icon's own click.
    /// </summary>
    public class ExportButtons : Window
    {
        public ExportButtons(Button pop, Window owner)
        {
            Owner = owner;
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            Point at = pop.PointToScreen(new Point(0, pop.ActualHeight));
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = at.X;
            Top = at.Y;
            StackPanel buttons = new StackPanel { Margin = new Thickness(4) };
            Panel bar = pop.Parent as Panel;
            foreach (Image icon in bar.Children.OfType<Image>().Where(i => i.Name.StartsWith("btnExport") || i.Name == "btnPrint"))
            {
                Image target = icon;
                Button button = new Button { Content = (target.ToolTip ?? target.Name).ToString(), Margin = new Thickness(2) };
                button.Click += (s, e) =>
                {
                    Close();
                    target.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = UIElement.MouseLeftButtonUpEvent });
                };
                buttons.Children.Add(button);
            }
            Content = buttons;
            Deactivated += (s, e) => { if (IsVisible) Close(); };
        }
    }
}
