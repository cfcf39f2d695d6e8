using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrjPrinter
{
    /// <summary>
    /// Selection handles of the design surface: a clicked control gets eight small grips around it;
    /// dragging a grip resizes the control.
    /// </summary>
    public class PickBox
    {
        private const int BoxSize = 6;
        private readonly Label[] lbl = new Label[8];
        private Control m_control;
        private int startl, startt, startw, starth, startx, starty;
        private bool dragging;

        public PickBox()
        {
            for (int i = 0; i < 8; i++)
            {
                lbl[i] = new Label();
                lbl[i].BorderStyle = BorderStyle.FixedSingle;
                lbl[i].BackColor = Color.Black;
                lbl[i].Size = new Size(BoxSize, BoxSize);
                lbl[i].Visible = false;
                lbl[i].Tag = i;
                lbl[i].MouseDown += new MouseEventHandler(Handle_MouseDown);
                lbl[i].MouseMove += new MouseEventHandler(Handle_MouseMove);
                lbl[i].MouseUp += new MouseEventHandler(Handle_MouseUp);
            }
            lbl[0].Cursor = lbl[7].Cursor = Cursors.SizeNWSE;
            lbl[2].Cursor = lbl[5].Cursor = Cursors.SizeNESW;
            lbl[1].Cursor = lbl[6].Cursor = Cursors.SizeNS;
            lbl[3].Cursor = lbl[4].Cursor = Cursors.SizeWE;
        }

        /// <summary>Lets the control be selected by a click.</summary>
        public void WireControl(Control ctl)
        {
            ctl.Click += new EventHandler(SelectControl);
        }

        private void SelectControl(object sender, EventArgs e)
        {
            SelectControl((Control)sender);
        }

        /// <summary>Shows the grips around ctl.</summary>
        public void SelectControl(Control ctl)
        {
            m_control = ctl;
            for (int i = 0; i < 8; i++)
            {
                lbl[i].Parent = ctl.Parent;
                lbl[i].BringToFront();
            }
            MoveHandles();
            ShowHandles();
        }

        public void HideHandles()
        {
            for (int i = 0; i < 8; i++)
            {
                lbl[i].Visible = false;
            }
        }

        private void ShowHandles()
        {
            if (m_control != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    lbl[i].Visible = true;
                }
            }
        }

        /// <summary>Puts the grips back around the selected control after it moved or changed size.</summary>
        public void MoveHandles()
        {
            if (m_control == null)
            {
                return;
            }
            int sX = m_control.Left - BoxSize;
            int sY = m_control.Top - BoxSize;
            int sW = m_control.Width + BoxSize;
            int sH = m_control.Height + BoxSize;
            int hB = BoxSize / 2;
            int[] arrPosX = new int[] { sX + hB, sX + sW / 2, sX + sW - hB, sX + hB, sX + sW - hB, sX + hB, sX + sW / 2, sX + sW - hB };
            int[] arrPosY = new int[] { sY + hB, sY + hB, sY + hB, sY + sH / 2, sY + sH / 2, sY + sH - hB, sY + sH - hB, sY + sH - hB };
            for (int i = 0; i < 8; i++)
            {
                lbl[i].SetBounds(arrPosX[i], arrPosY[i], BoxSize, BoxSize);
            }
        }

        private void Handle_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            startl = m_control.Left;
            startt = m_control.Top;
            startw = m_control.Width;
            starth = m_control.Height;
            startx = Cursor.Position.X;
            starty = Cursor.Position.Y;
            HideHandles();
        }

        private void Handle_MouseMove(object sender, MouseEventArgs e)
        {
            if (!dragging || m_control == null)
            {
                return;
            }
            int dx = Cursor.Position.X - startx;
            int dy = Cursor.Position.Y - starty;
            int l = startl, t = startt, w = startw, h = starth;
            switch ((int)((Label)sender).Tag)
            {
                case 0: l += dx; t += dy; w -= dx; h -= dy; break;
                case 1: t += dy; h -= dy; break;
                case 2: t += dy; w += dx; h -= dy; break;
                case 3: l += dx; w -= dx; break;
                case 4: w += dx; break;
                case 5: l += dx; w -= dx; h += dy; break;
                case 6: h += dy; break;
                case 7: w += dx; h += dy; break;
            }
            m_control.SetBounds(l, t, Math.Max(w, 1), Math.Max(h, 1));
        }

        private void Handle_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
            MoveHandles();
            ShowHandles();
        }
    }
}
