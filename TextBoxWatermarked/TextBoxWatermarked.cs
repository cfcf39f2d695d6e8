using System.Windows;
using System.Windows.Controls;

namespace TextBoxWatermarked
{
    /// <summary>
    /// Text box of the entry screens. Setting SelectAll to true selects the whole text (the callers
    /// set it when the box gets the focus); InputType names the kind of value typed ("DATE" ...);
    /// IsMandatory marks a box that must be filled.
    /// </summary>
    public class TextBoxWatermarked : TextBox
    {
        private bool selectAll;

        public new bool SelectAll
        {
            get { return selectAll; }
            set
            {
                selectAll = value;
                if (value)
                {
                    base.SelectAll();
                }
            }
        }

        public string InputType { get; set; }

        public bool IsMandatory { get; set; }
    }
}
