/*
 * An always-on-top notice window that appears near the bottom-right corner of the primary screen.
 * It paints a diagonal gradient background and closes itself after about twenty one-second timer
 * ticks. Double-clicking the text copies all of it to the clipboard. InfoWindowFormIsShowed is
 * true only between the Shown and FormClosed events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Calleria.Shortcut
{
    public class InfoWindow : Form
    {
        public bool InfoWindowFormIsShowed = false;

        private System.ComponentModel.IContainer components;
        private Timer timer1;
        private TextBox txtInfoMessage;

        /// <summary>
        /// Decremented once when the form loads and once per one-second tick. Starting from 20, the
        /// load call leaves 19, and the tick that finds 0 closes the form, about 20 seconds after
        /// load.
        /// </summary>
        private int countDown = 20;
        
        public InfoWindow(string Title,string InfoMessage)
        {
            InitializeComponent();
            this.Text = Title;
            txtInfoMessage.Text = InfoMessage;
            txtInfoMessage.SelectionStart = 0;
            txtInfoMessage.SelectionLength = 0;
        }

        private void InfoWindow_Load(object sender, EventArgs e)
        {
            Rectangle res = Screen.PrimaryScreen.Bounds;
            // Positions the window 50 px in from the right and bottom edges of the primary screen
            // bounds. Example: on a 1920 px wide screen, a 535 px wide form gets Left = 1335.
            this.Left = res.Width - (this.Width + 50);
            this.Top = res.Height - (this.Height + 50);
            timer1.Enabled = true;
            // Called once directly so the countdown starts at load rather than one interval later.
            timer1_Tick(timer1, new EventArgs());
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (countDown.Equals(0))
            {
                this.Close();
                return;
            }
            countDown--;
        }

        private void InfoWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer so no further tick can call Close on a form that is already closed.
            timer1.Enabled = false;
            InfoWindowFormIsShowed = false;
        }

        private void InfoWindow_Shown(object sender, EventArgs e)
        {
            InfoWindowFormIsShowed = true;
        }

        private void txtInfoMessage_DoubleClick(object sender, EventArgs e)
        {
            // Clears any selection before copying; the whole text is copied regardless of what was
            // selected.
            txtInfoMessage.SelectionStart = 0;
            txtInfoMessage.SelectionLength = 0;
            Clipboard.SetText(txtInfoMessage.Text);
        }

        private void InfoWindow_Paint(object sender, PaintEventArgs e)
        {

            using (LinearGradientBrush lgb = new LinearGradientBrush(this.ClientRectangle, Color.BurlyWood, Color.SteelBlue, 45f))
            {
                e.Graphics.FillRectangle(lgb, this.ClientRectangle);
            }
        }

        private void InfoWindow_Resize(object sender, EventArgs e)
        {
            // Forces a full repaint so the gradient is stretched over the new client area.
            this.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.txtInfoMessage = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // txtInfoMessage
            // 
            this.txtInfoMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfoMessage.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtInfoMessage.Location = new System.Drawing.Point(0, 0);
            this.txtInfoMessage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtInfoMessage.Multiline = true;
            this.txtInfoMessage.Name = "txtInfoMessage";
            this.txtInfoMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfoMessage.Size = new System.Drawing.Size(519, 239);
            this.txtInfoMessage.TabIndex = 0;
            // 
            // InfoWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 239);
            this.Controls.Add(this.txtInfoMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InfoWindow_FormClosed);
            this.Load += new System.EventHandler(this.InfoWindow_Load);
            this.Shown += new System.EventHandler(this.InfoWindow_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.InfoWindow_Paint);
            this.Resize += new System.EventHandler(this.InfoWindow_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
