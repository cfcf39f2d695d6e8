using System.Windows.Controls;

namespace TextBoxWatermarked
{
    /// <summary>
    /// Date entry box: the date is typed as text in DateFormat (the callers give GlobalVariables.DateFormat).
    /// </summary>
    public class DateControl : TextBox
    {
        public string DateFormat { get; set; }
    }
}
