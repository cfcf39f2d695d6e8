using System.Drawing;
using System.Windows.Forms;
namespace Syrevo
{
    /// <summary>
    /// Methods for control and form.
    /// </summary>
    internal static class ControlExtension
    {
        /// <summary>
        /// Gets width of client area.
        /// </summary>
        /// <returns>Width of client area.</returns>
        public static int GetClientWidth(this Control theControl)
        {
            // The client width is taken as the outer width minus TCResize.Decoration, which is the
            // same amount for every control.
            return theControl.Width - TCResize.Decoration;
        }

        /// <summary>
        /// Gets height of client area.
        /// </summary>
        /// <returns>Height of client area.</returns>
        public static int GetClientHeight(this Control theControl)
        {
            return theControl.Height - TCResize.Decoration;
        }

        /// <summary>
        /// Gets size of client area.
        /// </summary>
        /// <returns>Size of client area.</returns>
        public static Size GetClientSize(this Control theControl)
        {
            return new Size(GetClientWidth(theControl), GetClientHeight(theControl));
        }

        /// <summary>
        /// Sets the width of client area.
        /// </summary>
        public static void SetClientWidth(this Control theControl, int width)
        {
            // This is the inverse of GetClientWidth. Setting a value and then reading it back
            // gives the same number.
            theControl.Width = width + TCResize.Decoration;
        }

        /// <summary>
        /// Sets  the height of client area.
        /// </summary>
        public static void SetClientHeight(this Control theControl, int height)
        {
            theControl.Height = height + TCResize.Decoration;
        }

        /// <summary>
        /// Sets size of client area.
        /// </summary>
        public static void SetClientSize(this Control theControl, Size size)
        {
            // Width and height are set one after another, so the control is resized twice.
            theControl.SetClientWidth(size.Width);
            theControl.SetClientHeight(size.Height);
        }
    }
}
