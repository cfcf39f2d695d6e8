using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Shortcut
{
    /// <summary>
    /// Grid text cell for a password: it paints its value as '*' and hides the text while it is
    /// edited.
    /// </summary>
    public class PasswordTextboxCell : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            ((TextBox)this.DataGridView.EditingControl).PasswordChar = '*';
        }

        public override void DetachEditingControl()
        {
            // The grid shares one editing box among its text cells.
            ((TextBox)this.DataGridView.EditingControl).PasswordChar = '\0';
            base.DetachEditingControl();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            string masked = new string('*', (formattedValue ?? "").ToString().Length);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, masked, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }
}
