// Stand-in for the third-party ProgBar.ProgBarPlus progress-bar control (with its cBlendItems and
// cFocalPoints helper types), which is not served on NuGet. It draws a plain bar: Value of Max in
// BarColorSolid (or a two-colour gradient for the gradient style), the text chosen by TextShow, and a
// gliding block while CylonRun is on. Only the members the suite's forms set are here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgBar
{
    public class cBlendItems
    {
        public Color[] iColor { get; set; } = new Color[] { Color.White, Color.White };
        public float[] iPoint { get; set; } = new float[] { 0F, 1F };
    }

    public class cFocalPoints
    {
        public PointF CenterPoint { get; set; } = new PointF(0.5F, 0.5F);
        public PointF FocusScales { get; set; } = new PointF(0F, 0F);
    }

    public class CornersProperty
    {
        public short All { get; set; }
        public short LowerLeft { get; set; }
        public short LowerRight { get; set; }
        public short UpperLeft { get; set; }
        public short UpperRight { get; set; }
    }

    public class ProgBarPlus : Control
    {
        public enum eBarStyle { Solid, SolidColor, SolidFill, HorizontalLinearGradientStyle }
        public enum eTextShow { None, Value, Percent, FormatString, TextFormatStyle }
        public enum eBarType { Bar, CylonBar, CylonGlider }

        private int _value;
        private int _max = 100;
        private string _textFormat = "";
        private bool _cylonRun;
        private float _cylonPos;
        private readonly Timer _cylonTimer = new Timer();

        public ProgBarPlus()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            _cylonTimer.Tick += (s, e) =>
            {
                _cylonPos += CylonMove;
                if (_cylonPos > Width) { _cylonPos = -BarLengthValue; }
                Invalidate();
            };
        }

        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(0, Math.Min(value, _max)); Invalidate(); }
        }

        public int Max
        {
            get { return _max; }
            set { _max = Math.Max(1, value); if (_value > _max) { _value = _max; } Invalidate(); }
        }

        public string TextFormat
        {
            get { return _textFormat; }
            set { _textFormat = value ?? ""; Invalidate(); }
        }

        public eTextShow TextShow { get; set; } = eTextShow.None;
        public eBarType BarType { get; set; } = eBarType.Bar;
        public eBarStyle BarStyleFill { get; set; } = eBarStyle.Solid;
        public LinearGradientMode BarStyleLinear { get; set; } = LinearGradientMode.Horizontal;
        public Image BarStyleTexture { get; set; }
        public Color BarColorSolid { get; set; } = Color.Blue;
        public Color BarColorSolidB { get; set; } = Color.White;
        public cBlendItems BarColorBlend { get; set; } = new cBlendItems();
        public cFocalPoints FocalPoints { get; set; } = new cFocalPoints();
        public short BarLengthValue { get; set; } = 25;
        public Padding BarPadding { get; set; }
        public short BorderWidth { get; set; } = 1;
        public short CylonInterval { get; set; } = 1;
        public float CylonMove { get; set; } = 5F;
        public Font ShapeTextFont { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CornersProperty Corners { get; } = new CornersProperty();

        public bool CylonRun
        {
            get { return _cylonRun; }
            set
            {
                _cylonRun = value;
                _cylonTimer.Interval = Math.Max(1, (int)CylonInterval) * 10;
                _cylonTimer.Enabled = value;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _cylonTimer.Dispose(); }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Rectangle area = new Rectangle(BarPadding.Left, BarPadding.Top,
                Math.Max(1, Width - BarPadding.Horizontal), Math.Max(1, Height - BarPadding.Vertical));

            Rectangle bar;
            if (BarType == eBarType.Bar)
            {
                bar = new Rectangle(area.X, area.Y, (int)((long)area.Width * _value / _max), area.Height);
            }
            else
            {
                bar = new Rectangle(area.X + (int)_cylonPos, area.Y, BarLengthValue, area.Height);
            }

            if (bar.Width > 0)
            {
                if (BarStyleFill == eBarStyle.HorizontalLinearGradientStyle)
                {
                    using (LinearGradientBrush b = new LinearGradientBrush(area, BarColorSolid, BarColorSolidB, BarStyleLinear))
                    {
                        g.FillRectangle(b, bar);
                    }
                }
                else
                {
                    using (SolidBrush b = new SolidBrush(BarColorSolid))
                    {
                        g.FillRectangle(b, bar);
                    }
                }
            }

            if (BorderWidth > 0)
            {
                using (Pen p = new Pen(ForeColor, BorderWidth))
                {
                    g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                }
            }

            string text = ShownText();
            if (text.Length > 0)
            {
                TextRenderer.DrawText(g, text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        // {0} is the value and {1} the percentage of Max.
        private string ShownText()
        {
            int percent = (int)((long)_value * 100 / _max);
            switch (TextShow)
            {
                case eTextShow.Value: return _value.ToString();
                case eTextShow.Percent: return percent + "%";
                case eTextShow.FormatString:
                case eTextShow.TextFormatStyle: return string.Format(_textFormat, _value, percent);
                default: return "";
            }
        }
    }
}
