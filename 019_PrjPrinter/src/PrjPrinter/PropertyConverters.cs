using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrjPrinter
{
    /// <summary>
    /// Supplies the font-size dropdown of the property grid: the sizes set through
    /// Cls_Property.AvailableUsersize, or the usual point sizes while none are set.
    /// </summary>
    public sealed class StringListConverter1 : StringConverter
    {
        public static string[] value;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (value == null)
            {
                value = new string[] { "6", "7", "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };
            }
            return new StandardValuesCollection(value);
        }
    }

    /// <summary>Colour picker of the property grid: opens the standard colour dialog.</summary>
    public class MyColorEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                if (value is Color)
                {
                    dialog.Color = (Color)value;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.Color;
                }
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is Color)
            {
                using (SolidBrush brush = new SolidBrush((Color)e.Value))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }
    }

    /// <summary>Shows a colour in the property grid as its name, or as R, G, B when it has none.</summary>
    public class MyTypeConverter : ColorConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Color)
            {
                Color color = (Color)value;
                if (color.IsNamedColor)
                {
                    return color.Name;
                }
                return color.R + ", " + color.G + ", " + color.B;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
