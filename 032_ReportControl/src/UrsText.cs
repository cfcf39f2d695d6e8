using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// Text filter box of the filter window (the text twin of UrsNumber): an operator list from
    /// SearchConditions (varchar rows; the value is the condition template holding &lt;&lt;VAL&gt;&gt;)
    /// and the input box. DntAllowtoChagned equal to 1 locks the operator.
    /// </summary>
    public partial class UrsText : UserControl
    {
        public ComboBox CboOperator = new ComboBox { Width = 70, DisplayMemberPath = "Key", SelectedValuePath = "Value" };
        public TextBoxWatermarked.TextBoxWatermarked txtInputBox = new TextBoxWatermarked.TextBoxWatermarked();

        public UrsText(string StrOperator, int DntAllowtoChagned)
        {
            DockPanel panel = new DockPanel();
            panel.Children.Add(CboOperator);
            panel.Children.Add(txtInputBox);
            Content = panel;
            try
            {
                DataTable dtFilter = new DatabaseUtil().ExecuteQuery("Select sc_symbol, sc_condition from SearchConditions where sc_datatype='varchar'", false);
                foreach (DataRow row in dtFilter.Rows)
                {
                    CboOperator.Items.Add(new KeyValues(row["sc_symbol"].ToString(), row["sc_condition"].ToString()));
                }
            }
            catch
            {
            }
            CboOperator.SelectedValue = StrOperator;
            CboOperator.IsEnabled = DntAllowtoChagned != 1;
        }

        public bool IsMandatory
        {
            get { return txtInputBox.IsMandatory; }
            set
            {
                txtInputBox.IsMandatory = value;
                if (value)
                {
                    txtInputBox.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 75, 75));
                }
            }
        }
    }
}
