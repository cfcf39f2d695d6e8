using System;

namespace Calleria.ApplyDownloadServicePack
{
    partial class AutoServicePackDownloadFromDB
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txt_ScriptLog = new System.Windows.Forms.RichTextBox();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_MismatchVersion_LogDetail = new System.Windows.Forms.SplitContainer();
            this.but_ClientVersion = new System.Windows.Forms.Button();
            this.but_ServerVersion = new System.Windows.Forms.Button();
            this.but_Title = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_MismatchVersion_LogDetail)).BeginInit();
            this.spc_MismatchVersion_LogDetail.Panel1.SuspendLayout();
            this.spc_MismatchVersion_LogDetail.Panel2.SuspendLayout();
            this.spc_MismatchVersion_LogDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // txt_ScriptLog
            // 
            this.txt_ScriptLog.BackColor = System.Drawing.Color.White;
            this.txt_ScriptLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_ScriptLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_ScriptLog.ForeColor = System.Drawing.Color.Black;
            this.txt_ScriptLog.Location = new System.Drawing.Point(0, 0);
            this.txt_ScriptLog.Name = "txt_ScriptLog";
            this.txt_ScriptLog.ReadOnly = true;
            this.txt_ScriptLog.ShortcutsEnabled = false;
            this.txt_ScriptLog.Size = new System.Drawing.Size(445, 173);
            this.txt_ScriptLog.TabIndex = 2;
            this.txt_ScriptLog.Text = "";
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.spc_MismatchVersion_LogDetail);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Size = new System.Drawing.Size(445, 281);
            this.spc_Main.SplitterDistance = 255;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 3;
            // 
            // spc_MismatchVersion_LogDetail
            // 
            this.spc_MismatchVersion_LogDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_MismatchVersion_LogDetail.Location = new System.Drawing.Point(0, 0);
            this.spc_MismatchVersion_LogDetail.Name = "spc_MismatchVersion_LogDetail";
            this.spc_MismatchVersion_LogDetail.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_MismatchVersion_LogDetail.Panel1
            // 
            this.spc_MismatchVersion_LogDetail.Panel1.Controls.Add(this.but_ClientVersion);
            this.spc_MismatchVersion_LogDetail.Panel1.Controls.Add(this.but_ServerVersion);
            this.spc_MismatchVersion_LogDetail.Panel1.Controls.Add(this.but_Title);
            // 
            // spc_MismatchVersion_LogDetail.Panel2
            // 
            this.spc_MismatchVersion_LogDetail.Panel2.Controls.Add(this.txt_ScriptLog);
            this.spc_MismatchVersion_LogDetail.Size = new System.Drawing.Size(445, 255);
            this.spc_MismatchVersion_LogDetail.SplitterDistance = 78;
            this.spc_MismatchVersion_LogDetail.TabIndex = 3;
            // 
            // but_ClientVersion
            // 
            this.but_ClientVersion.BackColor = System.Drawing.Color.SteelBlue;
            this.but_ClientVersion.Cursor = System.Windows.Forms.Cursors.Default;
            this.but_ClientVersion.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_ClientVersion.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.but_ClientVersion.FlatAppearance.BorderSize = 0;
            this.but_ClientVersion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.SteelBlue;
            this.but_ClientVersion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SteelBlue;
            this.but_ClientVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_ClientVersion.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_ClientVersion.ForeColor = System.Drawing.Color.White;
            this.but_ClientVersion.Location = new System.Drawing.Point(230, 39);
            this.but_ClientVersion.Margin = new System.Windows.Forms.Padding(4);
            this.but_ClientVersion.Name = "but_ClientVersion";
            this.but_ClientVersion.Size = new System.Drawing.Size(230, 39);
            this.but_ClientVersion.TabIndex = 6;
            this.but_ClientVersion.Text = "Client Version";
            this.but_ClientVersion.UseVisualStyleBackColor = false;
            // 
            // but_ServerVersion
            // 
            this.but_ServerVersion.BackColor = System.Drawing.Color.SteelBlue;
            this.but_ServerVersion.Cursor = System.Windows.Forms.Cursors.Default;
            this.but_ServerVersion.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_ServerVersion.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.but_ServerVersion.FlatAppearance.BorderSize = 0;
            this.but_ServerVersion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.SteelBlue;
            this.but_ServerVersion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SteelBlue;
            this.but_ServerVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_ServerVersion.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_ServerVersion.ForeColor = System.Drawing.Color.White;
            this.but_ServerVersion.Location = new System.Drawing.Point(0, 39);
            this.but_ServerVersion.Margin = new System.Windows.Forms.Padding(4);
            this.but_ServerVersion.Name = "but_ServerVersion";
            this.but_ServerVersion.Size = new System.Drawing.Size(230, 39);
            this.but_ServerVersion.TabIndex = 5;
            this.but_ServerVersion.Text = "Server Version";
            this.but_ServerVersion.UseVisualStyleBackColor = false;
            // 
            // but_Title
            // 
            this.but_Title.BackColor = System.Drawing.Color.SteelBlue;
            this.but_Title.Cursor = System.Windows.Forms.Cursors.Default;
            this.but_Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.but_Title.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.but_Title.FlatAppearance.BorderSize = 0;
            this.but_Title.FlatAppearance.MouseDownBackColor = System.Drawing.Color.SteelBlue;
            this.but_Title.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SteelBlue;
            this.but_Title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Title.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Title.ForeColor = System.Drawing.Color.Gold;
            this.but_Title.Location = new System.Drawing.Point(0, 0);
            this.but_Title.Margin = new System.Windows.Forms.Padding(4);
            this.but_Title.Name = "but_Title";
            this.but_Title.Size = new System.Drawing.Size(445, 39);
            this.but_Title.TabIndex = 4;
            this.but_Title.Text = "Server && Client Version Mismatch";
            this.but_Title.UseVisualStyleBackColor = false;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.SteelBlue;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_Close.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Close.ForeColor = System.Drawing.Color.White;
            this.but_Close.Location = new System.Drawing.Point(0, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(445, 25);
            this.but_Close.TabIndex = 3;
            this.but_Close.Text = "&Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // AutoServicePackDownloadFromDB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 281);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "AutoServicePackDownloadFromDB";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Service Pack Download";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoServicePackDownloadFromDB_FormClosing);
            this.Shown += new System.EventHandler(this.AutoServicePackDownloadFromDB_Shown);
            this.Resize += new System.EventHandler(this.AutoServicePackDownloadFromDB_Resize);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_MismatchVersion_LogDetail.Panel1.ResumeLayout(false);
            this.spc_MismatchVersion_LogDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_MismatchVersion_LogDetail)).EndInit();
            this.spc_MismatchVersion_LogDetail.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.RichTextBox txt_ScriptLog;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.SplitContainer spc_MismatchVersion_LogDetail;
        private System.Windows.Forms.Button but_ClientVersion;
        private System.Windows.Forms.Button but_ServerVersion;
        private System.Windows.Forms.Button but_Title;
    }
}
