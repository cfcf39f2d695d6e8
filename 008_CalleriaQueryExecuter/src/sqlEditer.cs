/*
 * Provides a form for running SQL against one SQL Server instance: the user connects, picks a
 * database, types or loads script into tabbed editors and runs it, and sees results in a grid and
 * messages in a text box. Each editor tab is numbered when it is created and tied by that number
 * to a result table and a hidden message box, all held in parallel lists. Switching tabs copies
 * the stored result and message back into the shared grid and message box. A tree lists user
 * databases and loads their objects on first click. Named queries are kept in the Query_Hdr table,
 * and non-select scripts run after a login are collected and mailed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;
using GlobalVariables = GarreDor.Common.GlobalVariables;

namespace Calleria.QueryExecuter
{
    public partial class sqlEditer : Form
    {
        /// <summary>
        /// Set by showCRMLogin. Once true, later write statements in execute run without another
        /// prompt, and sendMail only sends while it is true. Being static, it is shared by every
        /// instance of the form.
        /// </summary>
        static bool _loginAccept = false;
        /// <summary>
        /// Login name from the dialog, which setCustomerDBInfo places into the mail header text.
        /// </summary>
        static string _loginUserName = "";
        /// <summary>
        /// Filled by setCustomerDBInfo. sendMail does nothing while it is null, and mails only when
        /// its CRMCategoryID is 1.
        /// </summary>
        private static objActivationResponce _objActivationResponce;
        /// <summary>
        /// The four lists are parallel and indexed by creation order: for the tab created n-th, the
        /// entries at n-1 are tab page "Tn", editor "Qn", result table "QRn" and message box "QMn".
        /// Closing a tab removes it only from the tab control, never from these lists, so indexes
        /// stay aligned and numbers are never reused.
        /// </summary>
        List<TabPage> lvtabpage = new List<TabPage>();
        List<RichTextBox> lvrtb = new List<RichTextBox>();
        List<DataTable> lvdtresults = new List<DataTable>();
        List<RichTextBox> lvrtbmessage = new List<RichTextBox>();
        /// <summary>
        /// Non-select scripts run so far, each prefixed with its run time. sendMail joins them into
        /// the mail body.
        /// </summary>
        static List<string> MailBodyMessage = new List<string>();
        /// <summary>
        /// When cmdArugument is true the connection details come from the arguments: the password
        /// and server override any values read from the INI, a connection is attempted at once, and
        /// the server box is locked.
        /// </summary>
        public sqlEditer(bool cmdArugument, string serverName, string userid, string password)
        {
            InitializeComponent();
            _cmdArugument = cmdArugument;
            _serverName = serverName;
            _userid = userid;
            _password = password;
            // Toolbar and tag controls start disabled until but_Connect_Click succeeds. Exit stays
            // enabled.
            TSMenuEnableDisabled(false);
            spc_Object_Editor.Enabled = false;
            tsb_Open.ImageScaling = ToolStripItemImageScaling.None;
            // Images are taken by position from imageList1, whose keys in the designer run from 0
            // OpenScript to 6 SaveASCSV, so this order must match that list.
            tsb_Open.Image = imageList1.Images[0];
            tsb_Save.ImageScaling = ToolStripItemImageScaling.None;
            tsb_Save.Image = imageList1.Images[1];
            tsb_NewPage.ImageScaling = ToolStripItemImageScaling.None;
            tsb_NewPage.Image = imageList1.Images[2];
            tsb_Execute.ImageScaling = ToolStripItemImageScaling.None;
            tsb_Execute.Image = imageList1.Images[3];
            tsb_ClosePage.ImageScaling = ToolStripItemImageScaling.None;
            tsb_ClosePage.Image = imageList1.Images[4];
            tsb_Exit.ImageScaling = ToolStripItemImageScaling.None;
            tsb_Exit.Image = imageList1.Images[5];
            tsb_SaveAsCSV.ImageScaling = ToolStripItemImageScaling.None;
            tsb_SaveAsCSV.Image = imageList1.Images[6];
            // Grid cell and row moves update the Row and Col labels through displayCursorArea.
            dgv_Result.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(dgv_CellEnter);
            dgv_Result.RowEnter += new DataGridViewCellEventHandler(dgv_RowEnter);
            // Called once by hand so the fixed label widths apply before the first real resize.
            statusStrip1_Resize(statusStrip1, new EventArgs());
            this.Text = "Calleria Query Executer";
            
            try
            {
                // Any failure reading the INI settings is swallowed, and the designer defaults
                // stay in place.
                GlobalVariables.ReadINI();
                if (GlobalVariables.IsServer) { this.Text = "Calleria Query Executer [Server]"; }
                else if (!GlobalVariables.IsServer)
                {
                    this.Text = "Calleria Query Executer [Client]";
                    // Builds the server text as the name, then a backslash and the instance if one
                    // is set, then a comma and the port unless the port is empty or "0". Example:
                    // name srv, instance inst and port 1433 give "srv\inst,1433", while port 0
                    // gives "srv\inst".
                    txt_SQLServer.Text = GlobalVariables.ServerName + (GlobalVariables.SqlInstanceName.Trim().Equals("") ? "" : "\\" + GlobalVariables.SqlInstanceName) + (GlobalVariables.SqlPort.Equals("0") || GlobalVariables.SqlPort.Equals("") ? "" : "," + GlobalVariables.SqlPort);
                    txtPassword.Text = GlobalVariables.SqlPassword;
                }
            }
            catch { }
            // Runs after the INI block, so argument values win over INI values.
            if (_cmdArugument)
            {
                txtPassword.Text = _password;
                txt_SQLServer.Text = _serverName;
                // Connects before the server box is disabled. On failure, but_Connect_Click shows
                // the error and the toolbar stays disabled.
                but_Connect_Click(but_Connect, new EventArgs());
                txt_SQLServer.Enabled = false;
                string installpath = new Calleria.Tools.Common.common().getInstallPath();
            }
        }
        /// <summary>
        /// Turns every toolbar item and the query-name strip on or off, reloads the saved-query
        /// names, then forces Exit back on so the form can always be closed.
        /// </summary>
        private void TSMenuEnableDisabled(bool status)
        {
            for (int i = 0; i < ts_Menu.Items.Count; i++)
            {
                ts_Menu.Items[i].Enabled = status;
            }
            spc_QueryName_Font.Enabled = status;
            // Runs on both enable and disable. Before a connection exists, the load fails inside
            // setQueryTagName and the list stays empty.
            setQueryTagName();
            tsb_Exit.Enabled = true;
        }
        private void sqlEditer_Shown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Shows the login dialog modally and records whether it accepted and the user name, then
        /// builds the mail header. The dialog must close first, because setCustomerDBInfo reads the
        /// login name.
        /// </summary>
        private void showCRMLogin()
        {
            CRMLogin objLogin = new CRMLogin(LoginCRM.loginType.AMC_Client, "4", true);
            objLogin.ShowDialog();
            _loginAccept = objLogin.loginAccept;
            _loginUserName = objLogin.loginUserName;
            setCustomerDBInfo();
        }
        /// <summary>
        /// Item positions follow the order they were added in the designer: server, database, row
        /// caption, row value, column caption, column value. Names and captions get a fixed 100
        /// pixels, and the two value labels size to their text.
        /// </summary>
        private void statusStrip1_Resize(object sender, EventArgs e)
        {
            StatusStrip objStatusStrip = (StatusStrip)sender;
            objStatusStrip.Items[0].Width = 100;
            objStatusStrip.Items[1].Width = 100;
            objStatusStrip.Items[2].Width = 100;
            objStatusStrip.Items[3].AutoSize = true;
            objStatusStrip.Items[4].Width = 100;
            objStatusStrip.Items[5].AutoSize = true;
        }
        private void rtb_KeyDown(object sender, KeyEventArgs e)
        {
           
        }
        /// <summary>
        /// Runs one batch on the scsb connection against the database stored in the current tab's
        /// Tag, then stores the result and message for that tab and shows them. tsb_Execute_Click
        /// passes batches one at a time, so a script of several batches leaves only the last
        /// batch's result in the tab.
        /// </summary>
        private void execute(string query)
        {
            int indresults = -1;
            int indMessage = -1;
            SqlConnection sqlcon = null;
            // Statements that start, after trimming and in any case, with insert, update, delete,
            // truncate, drop, alter or create need a login first. Others, such as select or exec,
            // run without one. After one accepted login this whole check is skipped.
            if ((query.Trim().ToLower().StartsWith("insert") || query.Trim().ToLower().StartsWith("update") || query.Trim().ToLower().StartsWith("delete") || query.Trim().ToLower().StartsWith("truncate") || query.Trim().ToLower().StartsWith("drop") || query.Trim().ToLower().StartsWith("alter") || query.Trim().ToLower().StartsWith("create")) && !_loginAccept)
            {
                if (!_loginAccept)
                {
                    showCRMLogin();
                }
                if (!_loginAccept)
                {
                    MessageBox.Show("Login failed.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            try
            {
                // Tab "T3" maps to result table "QR3" and message box "QM3" through the Replace
                // calls below. The tab name holds a single T, so only that letter is swapped.
                string tablepage = tabc_QueryEditor.SelectedTab.Name;
                // The catalog is set on the shared builder before each run, so every batch goes to
                // the database chosen for its own tab.
                scsb.InitialCatalog = tabc_QueryEditor.SelectedTab.Tag.ToString();
                scsb.ApplicationName = Calleria.Tools.Common.SQLConnection.getConnectionApplicationName();
                for (int i = 0; i < lvdtresults.Count; i++)
                {
                    if (lvdtresults[i].TableName.Equals(tablepage.Replace("T", "QR")))
                    {
                        indresults = i;
                        break;
                    }
                }
                // Uses lvdtresults.Count as the bound because addNewQuery adds to both lists
                // together, which keeps them the same length.
                for (int i = 0; i < lvdtresults.Count; i++)
                {
                    if (lvrtbmessage[i].Name.Equals(tablepage.Replace("T", "QM")))
                    {
                        indMessage = i;
                        break;
                    }
                }
                // If either entry is missing, nothing runs and no message is shown.
                if (indresults > -1 && indMessage > -1)
                {
                    // The grid is emptied before the run, so a failing batch does not leave the
                    // previous result on view.
                    dgv_Result.DataSource = null;
                    dgv_Result.Rows.Clear();
                    dgv_Result.Columns.Clear();
                    sqlcon = new SqlConnection(scsb.ConnectionString);
                    sqlcon.Open();
                    SqlCommand sqlcmd = new SqlCommand(query, sqlcon);

                    DataTable dtresult = new DataTable();
                    #region Loading the dt
                    int row_affected = 0;
                    // Only text starting with "update " or "insert " (lowercased, space included,
                    // not trimmed) goes through ExecuteNonQuery and gets a one-row "result" table
                    // holding the count. Everything else is read into dtresult.
                    if (query.ToLower().StartsWith("update ") || query.ToLower().StartsWith("insert "))
                    {
                        row_affected = sqlcmd.ExecuteNonQuery();
                        dtresult.Columns.Add("result", typeof(string));
                        DataRow objDr = dtresult.NewRow();
                        objDr["result"] = "(" + row_affected + " row(s) affected)";
                        dtresult.Rows.Add(objDr);
                        dtresult.AcceptChanges();
                    }
                    else
                    {
                        SqlDataReader sqlrdr = sqlcmd.ExecuteReader();
                        dtresult.Load(sqlrdr);
                        row_affected = sqlrdr.RecordsAffected;
                    }
                    // Command and connection are closed before the grid is filled, so the grid
                    // only ever binds to the in-memory copy.
                    sqlCommandClose(sqlcmd);
                    sqlConnectionClose(sqlcon);
                    #endregion

                    #region fliter the current dt                    
                    // Logged here, after a successful run, so failed batches never reach the mail
                    // body.
                    AddMailBodyMessage(query);
                    // Replaces the tab's stored table with a fresh copy named "QR" plus its
                    // position plus one, which equals the tab number. Columns added by name alone
                    // take the default string type, as do the binary ones, so every column of the
                    // copy is text. ImportRow then copies each row across.
                    lvdtresults[indresults] = new DataTable();
                    lvdtresults[indresults].TableName = "QR" + (indresults + 1);
                    foreach (DataColumn dc in dtresult.Columns)
                    {
                        if (dc.DataType == typeof(byte[]))
                        {
                            lvdtresults[indresults].Columns.Add(dc.ColumnName, typeof(string));
                        }
                        else
                        {
                            lvdtresults[indresults].Columns.Add(dc.ColumnName);
                        }
                    }
                    foreach (DataRow dr in dtresult.Rows)
                    {
                        lvdtresults[indresults].ImportRow(dr);
                    }
                    #endregion
                    // Binding the grid to the stored table means switching back to this tab later
                    // shows the same data.
                    setExecuteResult(lvdtresults[indresults]);

                    // Writes into the hidden per-tab box first, then copies it to the visible box,
                    // so tab switches can restore it.
                    lvrtbmessage[indMessage].ForeColor = Color.Black;
                    if (query.ToLower().StartsWith("update ") || query.ToLower().StartsWith("insert "))
                    {
                        lvrtbmessage[indMessage].Text = "(" + row_affected + " row(s) affected)";
                    }
                    else
                    {
                        // For reader batches the count is the rows changed by the batch, or the
                        // number of grid rows when nothing was changed, so DDL reports 0.
                        lvrtbmessage[indMessage].Text = "(" + (row_affected > -1 ? row_affected : dgv_Result.Rows.Count) + " row(s) affected)";
                    }
                    setExecuteMessage(lvrtbmessage[indMessage]);
                }

            }
            catch (SqlException ex)
            {
                // SQL errors are shown in red in the tab's message box along with the failing
                // batch, and the Message tab is brought forward. The connection is closed here
                // because the normal close lines were skipped.
                sqlConnectionClose(sqlcon);
                if (indMessage > -1)
                {
                    lvrtbmessage[indMessage].ForeColor = Color.Red;
                    lvrtbmessage[indMessage].Text = "Execute Query" + Environment.NewLine + query + Environment.NewLine + Environment.NewLine + "Error Message" + Environment.NewLine + ex.Message;
                    setExecuteMessage(lvrtbmessage[indMessage]);
                }
                tabControl1.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                // Other errors only show a message box and leave the tab's stored message
                // unchanged.
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Rebinds the shared grid to a tab's stored table. Sorting is turned off on every column,
        /// so a header click goes to dgv_Result_ColumnHeaderMouseClick and selects the column
        /// instead of reordering rows.
        /// </summary>
        private void setExecuteResult(DataTable dtResult)
        {
            dgv_Result.DataSource = null;
            dgv_Result.Rows.Clear();
            dgv_Result.Columns.Clear();
            dgv_Result.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgv_Result.DataSource = dtResult;
            foreach (DataGridViewColumn dc in dgv_Result.Columns)
            {
                dc.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// Copies color and text from a tab's hidden message box into the visible one, which is how
        /// a red error stays red when the user returns to that tab.
        /// </summary>
        private void setExecuteMessage(RichTextBox rtb)
        {
            rtb_Message.Clear();
            rtb_Message.ForeColor = rtb.ForeColor;
            rtb_Message.BackColor = rtb.BackColor;
            rtb_Message.Text = rtb.Text;
        }
        /// <summary>
        /// Splits the editor text, or only the selection when there is one, into batches at lines
        /// that read "go" alone in any case, and calls execute for each batch in order. Example:
        /// the lines "select 1", "GO", "select 2" give execute("select 1" + newline), then, after
        /// the loop, execute("select 2" + newline).
        /// </summary>
        private void tsb_Execute_Click(object sender, EventArgs e)
        {
            changeCursor(true);
            // The Results tab is shown first. execute switches to the Message tab only on a SQL
            // error.
            tabControl1.SelectedIndex = 0;
            // Starts as a fresh empty box, so if no editor matches the current tab, nothing runs.
            RichTextBox rtb = new RichTextBox();
            for (int i = 0; i < lvtabpage.Count; i++)
            {
                if (tabc_QueryEditor.SelectedTab != null && tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                {
                    rtb = lvrtb[i];
                    break;
                }
            }

            string Query = "";
            string seletedtext = "";
            try
            {
                if (rtb.SelectedText.Length > 0)
                {
                    // RichTextBox separates lines with a bare '\n', so splitting on it gives the
                    // same lines as the Lines property.
                    var strLines = rtb.SelectedText.Split('\n');
                    foreach (var row in strLines)
                    {
                        // The "go" line itself is never added to a batch.
                        if (row.ToString().Trim().ToLower().Equals("go"))
                        {
                            execute(Query);
                            seletedtext = seletedtext + Query + Environment.NewLine;
                            Query = "";
                        }
                        else
                        {
                            Query = Query + row + Environment.NewLine;
                        }
                    }
                }
                else
                {
                    for (int rowNo = 0; rowNo < rtb.Lines.Length; rowNo++)
                    {
                        if (rtb.Lines[rowNo].Trim().ToLower().Equals("go"))
                        {
                            execute(Query);
                            seletedtext = seletedtext + Query + Environment.NewLine;
                            Query = "";
                        }
                        else
                        {
                            Query = Query + rtb.Lines[rowNo] + Environment.NewLine;
                        }
                    }
                }
                // Text after the last "go" line, or the whole text when there is none, runs here
                // unless it is only whitespace.
                if (!Query.Trim().Equals(""))
                {
                    execute(Query);
                    seletedtext = seletedtext + Query + Environment.NewLine;
                    Query = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restores the cursors even when a batch throws.
                changeCursor(false);
            }
        }
        private void dgv_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            displayCursorArea(sender);
        }
        private void dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            displayCursorArea(sender);
        }
        /// <summary>
        /// Fills the Row and Col labels from whichever control raised the event. For an editor, the
        /// row is the caret line and the column is the caret offset within that line. For the grid,
        /// both are the current cell's position against the totals.
        /// </summary>
        private void displayCursorArea(object sender)
        {
            if (sender is RichTextBox)
            {
                RichTextBox rtb = (RichTextBox)sender;
                // Example: text "ab\ncd" with the caret at index 4 gives currRow 1 and that line's
                // first char at 3, so charPos is 1 and the row label is "2/2".
                int currRow = rtb.GetLineFromCharIndex(rtb.SelectionStart);
                int totalRow = rtb.GetLineFromCharIndex(rtb.TextLength) + 1;

                int charPos = rtb.SelectionStart - rtb.GetFirstCharIndexFromLine(currRow);
                // The row total shown is the smaller of the line count worked out from character
                // positions and the length of the Lines array.
                if (rtb.Lines.Count() < totalRow)
                {
                    tssl_Row_Line.Text = (currRow + 1).ToString() + "/" + totalRow.ToString();
                }
                else
                {
                    tssl_Row_Line.Text = (currRow + 1).ToString() + "/" + rtb.Lines.Count().ToString();
                }
                if (rtb.Lines.Count() > 0)
                {
                    // Shown as offset over one-based line number, so the example above gives
                    // "1/2".
                    tssl_Col_Chr.Text = charPos.ToString() + "/" + (currRow + 1).ToString();
                }
            }
            else if (sender is DataGridView)
            {
                DataGridView dgv = (DataGridView)sender;
                if (dgv.CurrentCell != null)
                {
                    // One-based position over the count: the third of five columns gives "3/5".
                    // With no current cell the position is 0.
                    tssl_Col_Chr.Text = (dgv.CurrentCell.ColumnIndex + 1).ToString() + "/" + dgv.ColumnCount.ToString();
                }
                else
                {
                    tssl_Col_Chr.Text = "0/" + dgv.ColumnCount.ToString();
                }
                if (dgv.CurrentRow != null)
                {
                    tssl_Row_Line.Text = (dgv.CurrentRow.Index + 1).ToString() + "/" + dgv.Rows.Count.ToString();
                }
                else
                {
                    tssl_Row_Line.Text = "0/" + dgv.Rows.Count.ToString();
                }
            }
        }
        private void rtb_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        /// <summary>
        /// Key up is used rather than key down, so the caret has already moved when the labels are
        /// read.
        /// </summary>
        private void rtb_KeyUp(object sender, KeyEventArgs e)
        {
            displayCursorArea(sender);
        }
        private void rtb_Enter(object sender, EventArgs e)
        {
            displayCursorArea(sender);
        }
        private void tsb_NewPage_Click(object sender, EventArgs e)
        {
            addNewQuery();
        }
        /// <summary>
        /// Creates the next numbered tab with its editor, an empty result table and a hidden
        /// message box, adding one entry to each parallel list, then selects the tab and stamps it
        /// with the database in the combo. The number is the count of editors ever made plus one,
        /// so numbering continues after tabs close: a third tab is "T3" even if "T1" was closed.
        /// </summary>
        private void addNewQuery()
        {
            TabPage objtabpage = new TabPage();
            int tabindex = lvrtb.Count + 1;
            objtabpage.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            objtabpage.Name = "T" + tabindex;
            // Title example: tab 2, server text srv and database db give "SQLQuery2(srv.db)".
            objtabpage.Text = "SQLQuery" + tabindex + "(" + txt_SQLServer.Text + "." + tscb_DatabaseName.Text + ")";
            objtabpage.ToolTipText = "";
            RichTextBox objrtb = new RichTextBox();
            objrtb.Name = "Q" + tabindex;
            objrtb.Dock = System.Windows.Forms.DockStyle.Fill;
            objrtb.Enter += new System.EventHandler(rtb_Enter);
            objrtb.KeyDown += new KeyEventHandler(rtb_KeyDown);
            objrtb.KeyPress += new KeyPressEventHandler(rtb_KeyPress);
            objrtb.KeyUp += new KeyEventHandler(rtb_KeyUp);
            objtabpage.Controls.Add(objrtb);
            lvrtb.Add(objrtb);
            lvtabpage.Add(objtabpage);
            // Index tabindex - 1 is the page just appended, because lvtabpage held tabindex - 1
            // entries before it.
            tabc_QueryEditor.Controls.Add(lvtabpage[tabindex - 1]);
            DataTable dt = new DataTable();
            dt.TableName = "QR" + tabindex;
            lvdtresults.Add(dt);

            RichTextBox rtbmessage = new RichTextBox();
            rtbmessage.Name = "QM" + tabindex;
            lvrtbmessage.Add(rtbmessage);

            // Selecting the tab raises tabc_QueryEditor_SelectedIndexChanged while its Tag is
            // still null, so that handler returns early. The Tag is set on the next line.
            tabc_QueryEditor.SelectedIndex = tabc_QueryEditor.TabCount - 1;
            tabc_QueryEditor.SelectedTab.Tag = tscb_DatabaseName.Text;
            // The server cannot be changed while any tab is open. tsb_ClosePage_Click re-enables
            // these controls when the last tab closes.
            but_Connect.Enabled = false;
            txt_SQLServer.Enabled = false;
        }
        /// <summary>
        /// True while but_Connect_Click fills the database combo, so that any selection change
        /// during the fill is ignored.
        /// </summary>
        private static bool dataLoading = false;
        /// <summary>
        /// Binds the chosen database to the current tab and rebuilds its title. If no tab exists,
        /// one is created first, which is how connecting opens the first editor.
        /// </summary>
        private void tscb_DatabaseName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dataLoading) return;
            ToolStripComboBox tscb = (ToolStripComboBox)sender;
            if (tabc_QueryEditor.TabPages.Count.Equals(0))
            {
                addNewQuery();
            }
            tabc_QueryEditor.SelectedTab.Tag = tscb.Text;
            // Removing "T" from the tab name leaves its number, so "T4" gives "4".
            tabc_QueryEditor.SelectedTab.Text = "SQLQuery" + tabc_QueryEditor.SelectedTab.Name.Replace("T", "") + "(" + txt_SQLServer.Text + "." + tscb.Text + ")";
        }
        /// <summary>
        /// KeyPreview is set on the form, so these function keys reach it even while an editor or
        /// the grid has focus. Each key calls the same handler as its toolbar button.
        /// </summary>
        private void sqlEditer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.F2))
            {
                tsb_Open_Click(tsb_Open, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F3))
            {
                tsb_NewPage_Click(tsb_NewPage, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F4))
            {
                tsb_ClosePage_Click(tsb_ClosePage, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F5))
            {
                tsb_Execute_Click(tsb_Execute, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F6))
            {
                tsb_Save_Click(tsb_Save, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F7))
            {
                tsb_Exit_Click(tsb_Exit, new EventArgs());
            }
            else if (e.KeyCode.Equals(Keys.F8))
            {
                tsb_SaveAsCSV_Click(tsb_SaveAsCSV, new EventArgs());
            }
        }
        /// <summary>
        /// Removes the selected tab from the tab control only; its editor, table and message box
        /// stay in the lists under its number. Selection then moves to the tab that took its place,
        /// or to the new last tab. Example: closing the middle of three tabs selects the former
        /// third tab at index 1, and closing the last of three also selects index 1.
        /// </summary>
        private void tsb_ClosePage_Click(object sender, EventArgs e)
        {
            int indRTB = -1;
            for (int i = 0; i < tabc_QueryEditor.TabCount; i++)
            {
                if (tabc_QueryEditor.TabPages[i].Name.Equals(tabc_QueryEditor.SelectedTab.Name))
                {
                    tabc_QueryEditor.TabPages.Remove(tabc_QueryEditor.TabPages[i]);
                    indRTB = i;
                    break;
                }
            }
            if (indRTB > -1)
            {
                if (indRTB < tabc_QueryEditor.TabCount)
                {
                    tabc_QueryEditor.SelectedIndex = indRTB;
                }
                else
                {
                    tabc_QueryEditor.SelectedIndex = tabc_QueryEditor.TabCount - 1;
                }
            }
            // With no tabs left, the server box and Connect are unlocked again, except when the
            // form was started from arguments, and the grid is emptied.
            if (tabc_QueryEditor.TabCount.Equals(0))
            {
                if (!_cmdArugument) { but_Connect.Enabled = true; }
                if (!_cmdArugument) { txt_SQLServer.Enabled = true; }                
                dgv_Result.DataSource = null;
                dgv_Result.Rows.Clear();
                dgv_Result.Columns.Clear();
            }
        }
        /// <summary>
        /// Restores the tab's state when the user switches tabs: the combo is set to the tab's
        /// database, then the stored result and message are shown. Setting the combo index raises
        /// tscb_DatabaseName_SelectedIndexChanged when the index changes, and that handler writes
        /// the name back into the tab's Tag and title.
        /// </summary>
        private void tabc_QueryEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabc_QueryEditor.TabCount.Equals(0))
            {
            }
            else
            {
                // New tabs have no Tag yet at the moment addNewQuery selects them.
                if (tabc_QueryEditor.SelectedTab.Tag == null) { return; }
                string dbname = tabc_QueryEditor.SelectedTab.Tag.ToString();
                tscb_DatabaseName.SelectedIndex = tscb_DatabaseName.FindStringExact(dbname);
                string tn = tabc_QueryEditor.SelectedTab.Name;
                for (int i = 0; i < lvdtresults.Count; i++)
                {
                    if (lvdtresults[i].TableName.Equals(tn.Replace("T", "QR")))
                    {
                        setExecuteResult(lvdtresults[i]);
                        break;
                    }
                }
                for (int i = 0; i < lvdtresults.Count; i++)
                {
                    if (lvrtbmessage[i].Name.Equals(tn.Replace("T", "QM")))
                    {
                        setExecuteMessage(lvrtbmessage[i]);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The dialog result is not read. A cancelled dialog leaves FileName empty, which skips
        /// loading; otherwise a new tab is opened and the file is loaded into its editor as plain
        /// text.
        /// </summary>
        private void tsb_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog objof = new OpenFileDialog();
            objof.ShowDialog();
            if (objof.FileName.Length > 0)
            {
                tsb_NewPage_Click(tsb_NewPage, new EventArgs());
                int indRTB = -1;
                RichTextBox objRTB = new RichTextBox();
                for (int i = 0; i < lvtabpage.Count; i++)
                {
                    if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                    {
                        indRTB = i;
                        break;
                    }
                }
                if (indRTB > -1)
                {
                    lvrtb[indRTB].LoadFile(objof.FileName, RichTextBoxStreamType.PlainText);
                    tabc_QueryEditor.SelectedTab.Text = new FileInfo(objof.FileName).Name + "-" + tabc_QueryEditor.SelectedTab.Text;
                    // The full path is kept in the tooltip, and tsb_Save_Click saves straight back
                    // to it.
                    tabc_QueryEditor.SelectedTab.ToolTipText = objof.FileName;
                }
            }
        }
        /// <summary>
        /// Application.Exit raises FormClosing for this form, so sendMail still runs.
        /// </summary>
        private void tsb_Exit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Saves the current editor as plain text. When its tooltip names a file that exists, that
        /// file is overwritten without asking; otherwise a save dialog with default extension sql
        /// is shown. Empty editors are not saved.
        /// </summary>
        private void tsb_Save_Click(object sender, EventArgs e)
        {
            int indRTB = -1;
            RichTextBox objRTB = new RichTextBox();
            for (int i = 0; i < lvtabpage.Count; i++)
            {
                if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                {
                    indRTB = i;
                    break;
                }
            }
            if (indRTB > -1)
            {
                if (lvrtb[indRTB].TextLength > 0)
                {
                    if (File.Exists(tabc_QueryEditor.SelectedTab.ToolTipText.ToString()))
                    {
                        lvrtb[indRTB].SaveFile(tabc_QueryEditor.SelectedTab.ToolTipText.ToString(), RichTextBoxStreamType.PlainText);
                    }
                    else
                    {
                        SaveFileDialog objSF = new SaveFileDialog();
                        objSF.DefaultExt = "sql";
                        objSF.ShowDialog();
                        if (!objSF.FileName.Trim().Equals(""))
                        {
                            lvrtb[indRTB].SaveFile(objSF.FileName, RichTextBoxStreamType.PlainText);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the database tree from sys.databases on the scsb connection. Keeping only
        /// database_id above 4 leaves out the four system databases. Each database node gets Tag
        /// "DB" and five category children, whose objects load later on first click.
        /// </summary>
        private void loadDatabase()
        {
            SqlConnection sqlcon = null;
            try
            {
                tv_Database.Nodes.Clear();
                sqlcon = new SqlConnection(scsb.ConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = new SqlCommand();
                sqlcmd.Connection = sqlcon;
                sqlcmd.CommandText = "select * from sys.databases where database_id>4 order by database_id";
                sqlcmd.CommandType = CommandType.Text;
                DataTable dtDatabase = new DataTable();
                dtDatabase.Load(sqlcmd.ExecuteReader());
                sqlCommandClose(sqlcmd);
                sqlConnectionClose(sqlcon);
                
                   

                // The "calleria" database is listed first and the rest follow in database_id
                // order. The same ordering is used for the combo in but_Connect_Click.
                DataRow[] dbrows = dtDatabase.Select("name ='calleria'");
                foreach (DataRow dbrow in dbrows)
                {
                    TreeNode objTreeNode = new TreeNode();
                    objTreeNode.Text = dbrow["name"].ToString();
                    objTreeNode.Name = dbrow["name"].ToString();
                    objTreeNode.Tag = "DB";
                    tv_Database.Nodes.Add(objTreeNode);
                    loadDBObjectName(tv_Database.Nodes[tv_Database.Nodes.Count - 1]);
                }
                dbrows = dtDatabase.Select("name<>'calleria'");
                foreach (DataRow dbrow in dbrows)                
                {
                    TreeNode objTreeNode = new TreeNode();
                    objTreeNode.Text = dbrow["name"].ToString();
                    objTreeNode.Name = dbrow["name"].ToString();
                    objTreeNode.Tag = "DB";
                    tv_Database.Nodes.Add(objTreeNode);
                    loadDBObjectName(tv_Database.Nodes[tv_Database.Nodes.Count - 1]);
                }
            }
            catch (Exception ex)
            {
                // On failure, the tree keeps whatever nodes were added before the error.
                sqlConnectionClose(sqlcon);
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Adds the five category nodes under a database. Each Tag holds the catalog query that
        /// setDBObjectData later runs in that database, and each query returns name and object_id
        /// columns, which setDBObjectData reads by name. tv_Database_KeyDown uses the Name values
        /// to tell category nodes apart.
        /// </summary>
        private void loadDBObjectName(TreeNode parent)
        {
            TreeNode objTreeNode = new TreeNode();
            objTreeNode.Text = "User Define Tables";
            objTreeNode.Name = "UDTables";
            objTreeNode.Tag = "select name, object_id from sys.tables order by name";
            parent.Nodes.Add(objTreeNode);

            objTreeNode = new TreeNode();
            objTreeNode.Text = "User Define Views";
            objTreeNode.Name = "UDViews";
            objTreeNode.Tag = "select name, object_id from sys.views order by name";
            parent.Nodes.Add(objTreeNode);

            objTreeNode = new TreeNode();
            objTreeNode.Text = "User Define Stored Procedures";
            objTreeNode.Name = "UDSP";
            objTreeNode.Tag = "select name, object_id from sys.procedures order by name";
            parent.Nodes.Add(objTreeNode);

            objTreeNode = new TreeNode();
            objTreeNode.Text = "User Define Functions";
            objTreeNode.Name = "UDFunctions";
            objTreeNode.Tag = "select name , object_id from sys.objects where type_desc='sql_scalar_function' order by name";
            parent.Nodes.Add(objTreeNode);

            objTreeNode = new TreeNode();
            objTreeNode.Text = "User Define Types";
            objTreeNode.Name = "UDTypes";
            // sys.types has no object_id column, so user_type_id is aliased to that name to match
            // what setDBObjectData reads.
            objTreeNode.Tag = "select name, user_type_id as object_id from sys.types WHERE is_table_type = 1";
            parent.Nodes.Add(objTreeNode);
        }
        /// <summary>
        /// Insert appends the selected node's Name to the end of the current tab's editor text with
        /// no separator. For a column node under a table, that is the column name.
        /// </summary>
        private void tv_Database_KeyDown(object sender, KeyEventArgs e)
        {
            TreeView tv = (TreeView)sender;
            if (e.KeyCode.Equals(Keys.Insert))
            {
                // Category nodes are skipped by checking the node Name against the five category
                // names.
                if ("UDTables,UDViews,UDSP,UDFunctions,UDTypes".Contains(tv.SelectedNode.Name)) { return; }
                RichTextBox objRTB = new RichTextBox();
                for (int i = 0; i < lvtabpage.Count; i++)
                {
                    if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                    {
                        lvrtb[i].Text = lvrtb[i].Text + tv.SelectedNode.Name;
                        break;
                    }
                }
            }
            else if (e.KeyCode.Equals(Keys.Right))
            {
                if (tv.SelectedNode.Tag.Equals("DB"))
                {

                }
            }
        }
        /// <summary>
        /// A click on a database node still tagged "DB" loads its objects. loadObjectData then
        /// changes the Tag, so later clicks do nothing.
        /// </summary>
        private void tv_Database_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeView tv = (TreeView)sender;
            if (e.Node.Tag.ToString().Equals("DB"))
            {
                loadObjectData(e.Node);
            }
        }
        /// <summary>
        /// Runs each category's query in turn for the given database and adds the results, then
        /// marks the node "DBL" so it is not loaded twice.
        /// </summary>
        private void loadObjectData(TreeNode node)
        {
            foreach (TreeNode tn in node.Nodes)
            {
                setDBObjectData(tn, node.Name);
            }
            node.Tag = "DBL";
        }
        /// <summary>
        /// Runs the category node's Tag query on scsb_Explore with that database as catalog, adding
        /// one child per row with the object_id as Tag. Table nodes also get column children. Using
        /// scsb_Explore leaves untouched the scsb catalog that execute sets per tab. Errors are
        /// swallowed, so a failed category simply stays empty.
        /// </summary>
        private void setDBObjectData(TreeNode parent, string dbName)
        {
            changeCursor(true);
            SqlConnection sqlcon = null;
            try
            {
                scsb_Explore.InitialCatalog = dbName;
                sqlcon = new SqlConnection(scsb_Explore.ConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = new SqlCommand(parent.Tag.ToString(), sqlcon);
                DataTable dtObject = new DataTable();
                dtObject.Load(sqlcmd.ExecuteReader());
                sqlCommandClose(sqlcmd);
                sqlConnectionClose(sqlcon);
                foreach (DataRow dr in dtObject.Rows)
                {
                    TreeNode tn = ChildNodesLoad(parent, dr["name"].ToString(), dr["name"].ToString(), dr["object_id"].ToString());
                    if (parent.Name.Equals("UDTables"))
                    {
                        SQLTableSchemaLoad(tn, dbName);
                    }
                }
            }
            catch (Exception ex)
            {
                sqlConnectionClose(sqlcon);
            }
            finally
            {
                changeCursor(false);
            }
        }
        /// <summary>
        /// Fills both connection builders from the server and password boxes with master as
        /// catalog, loads the tree, then fills the database combo using the same query and order as
        /// loadDatabase. Selecting the first entry fires tscb_DatabaseName_SelectedIndexChanged,
        /// which opens the first editor tab when none exists. Only after that are the menus and
        /// object panel enabled.
        /// </summary>
        private void but_Connect_Click(object sender, EventArgs e)
        {
            changeCursor(true);
            SqlConnection sqlcon = null;
            try
            {
                if (txt_SQLServer.Text.Trim().Length.Equals(0))
                {
                    // Blank server text is reported through the catch block's message box.
                    throw new Exception("Enter the sql server name.");
                }
                scsb.DataSource = txt_SQLServer.Text;
                scsb.InitialCatalog = "master";
                scsb.UserID = "sa";
                scsb.Password = txtPassword.Text;
                scsb.WorkstationID = "SQLEditor_" + System.Environment.MachineName;
                // ConnectTimeout on SqlConnectionStringBuilder is in seconds.
                scsb.ConnectTimeout = 5000;
                scsb.ApplicationName = Calleria.Tools.Common.SQLConnection.getConnectionApplicationName();

                scsb_Explore.DataSource = txt_SQLServer.Text;
                scsb_Explore.InitialCatalog = "master";
                scsb_Explore.UserID = "sa";
                scsb_Explore.Password = txtPassword.Text;
                scsb_Explore.WorkstationID = "SQLEditor_" + System.Environment.MachineName;
                scsb_Explore.ConnectTimeout = 5000;
                scsb_Explore.ApplicationName = Calleria.Tools.Common.SQLConnection.getConnectionApplicationName();
                loadDatabase();
                tscb_DatabaseName.Items.Clear();
                sqlcon = new SqlConnection(scsb.ConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = new SqlCommand();
                sqlcmd.Connection = sqlcon;
                sqlcmd.CommandText = "select * from sys.databases where database_id>4 order by database_id";
                sqlcmd.CommandType = CommandType.Text;
                DataTable dtDatabase = new DataTable();
                dtDatabase.Load(sqlcmd.ExecuteReader());
                sqlCommandClose(sqlcmd);
                sqlConnectionClose(sqlcon);
                // Suppresses the combo handler while items are added.
                dataLoading = true;
                DataRow[] dbrows = dtDatabase.Select("name ='calleria'");
                foreach (DataRow objrow in dbrows)
                {
                    tscb_DatabaseName.Items.Add(objrow["name"].ToString());
                }
                dbrows = dtDatabase.Select("name<>'calleria'");
                foreach (DataRow objrow in dbrows)
                {
                    tscb_DatabaseName.Items.Add(objrow["name"].ToString());
                }
                dataLoading = false;
                // If the server has no user databases, this index is out of range. The exception
                // lands in the catch block and the menus stay disabled.
                tscb_DatabaseName.SelectedIndex = 0;
                TSMenuEnableDisabled(true);
                spc_Object_Editor.Enabled = true;                
            }
            catch (Exception ex)
            {
                sqlConnectionClose(sqlcon);
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                changeCursor(false);
            }
        }
        /// <summary>
        /// Mail header text, built by setCustomerDBInfo and read by sendMail.
        /// </summary>
        private static string executeContentCollection = "";
        /// <summary>
        /// Reads the first registration row on the scsb connection, decrypts its rm_data and parses
        /// it into _objActivationResponce. The object starts with CustomerId 0, so if the read,
        /// decryption or parsing fails, the finally block still builds the generic header. With a
        /// CustomerId above 0, the header names the customer company and id.
        /// </summary>
        private void setCustomerDBInfo()
        {
            SqlConnection sqlcon = null;
            _objActivationResponce = new objActivationResponce() { Error = true, Message = "", CustomerId = 0 };
            try
            {
                sqlcon = Calleria.Tools.Common.SQLConnection.Open(scsb.ConnectionString);
                SqlCommand sqlcmd = new SqlCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = " select rm_data from calleria.dbo.registration_master with(nolock)";
                sqlcmd.Connection = sqlcon;
                DataTable dtRM = new DataTable();
                dtRM.Load(sqlcmd.ExecuteReader());
                sqlcmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(sqlcon);

                if (dtRM.Rows.Count > 0)
                {
                    string actResposeJson = CryptoEngineForLicense.Decrypt(dtRM.Rows[0]["rm_data"].ToString());
                    _objActivationResponce = CRMDataContract.json_To_objActivationResponce(actResposeJson);
                }
            }
            catch
            {

            }
            finally
            {
                if (_objActivationResponce.CustomerId > 0)
                {
                    // Resulting header: a greeting line, then the login name followed by the
                    // company and "[id]", then a line introducing the scripts.
                    executeContentCollection = "Dear Team," + Environment.NewLine;
                    executeContentCollection = executeContentCollection + _loginUserName + " loged in customer " + _objActivationResponce.CompanyName + "[" + _objActivationResponce.CustomerId + "]" + Environment.NewLine;
                    executeContentCollection = executeContentCollection + "user below the script executed" + Environment.NewLine;
                }
                else
                {
                    executeContentCollection = "Dear Team," + Environment.NewLine;
                    executeContentCollection = executeContentCollection + _loginUserName + " loged in query executer." + Environment.NewLine;
                    executeContentCollection = executeContentCollection + "user below the script executed" + Environment.NewLine;
                }
                Calleria.Tools.Common.SQLConnection.Close(sqlcon);
            }
        }
        private void ts_Menu_MouseEnter(object sender, EventArgs e)
        {
            ts_Menu.Cursor = Cursors.Hand;
        }
        private void ts_Menu_MouseLeave(object sender, EventArgs e)
        {
            ts_Menu.Cursor = Cursors.Default;
        }
        /// <summary>
        /// A left click on a header adds every cell of that column to the current selection. This
        /// relies on setExecuteResult making columns not sortable and on the grid using cell
        /// selection.
        /// </summary>
        private void dgv_Result_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView dgv = (DataGridView)sender;
                DataGridView.HitTestInfo hitTest = dgv.HitTest(e.X, e.Y);
                dgv.SuspendLayout();
                if (hitTest.Type.Equals(DataGridViewHitTestType.ColumnHeader))
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        dgv.Rows[i].Cells[e.ColumnIndex].Selected = true;
                    }
                }
                dgv.ResumeLayout();
            }
        }
        /// <summary>
        /// Writes the grid to a text file: a header line of column names, then one line per row
        /// with values separated by commas. Commas inside values become semicolons, so "a,b" is
        /// written as "a;b", and no quoting is added. The dialog is shown before the text is built;
        /// a cancelled dialog leaves FileName empty and nothing is written.
        /// </summary>
        private void tsb_SaveAsCSV_Click(object sender, EventArgs e)
        {
            if (dgv_Result.Columns.Count > 0)
            {

                SaveFileDialog objSF = new SaveFileDialog();
                objSF.DefaultExt = "csv";
                objSF.ShowDialog();

                string strdata = string.Empty;
                string colname = "";
                foreach (DataGridViewColumn col in dgv_Result.Columns)
                {
                    if (colname.Length > 0) { colname = colname + ","; }
                    colname = colname + col.Name;
                }
                strdata = strdata + colname + Environment.NewLine;
                foreach (DataGridViewRow dgRow in dgv_Result.Rows)
                {
                    colname = "";
                    foreach (DataGridViewColumn col in dgv_Result.Columns)
                    {
                        if (colname.Length > 0) { colname = colname + ","; }
                        colname = colname + dgRow.Cells[col.Name.ToString()].Value.ToString().Replace(",", ";");
                    }
                    strdata = strdata + colname + Environment.NewLine;
                }
                if (!objSF.FileName.Trim().Equals(""))
                {
                    System.IO.File.WriteAllText(objSF.FileName, strdata);
                }
            }
        }
        /// <summary>
        /// Switches the form and its three busy areas to a wait cursor, or back to the default,
        /// hand and I-beam cursors.
        /// </summary>
        private void changeCursor(bool loading)
        {
            if (loading)
            {
                this.Cursor = Cursors.WaitCursor;
                tv_Database.Cursor = Cursors.WaitCursor;
                dgv_Result.Cursor = Cursors.WaitCursor;
                rtb_Message.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Cursor = Cursors.Default;
                tv_Database.Cursor = Cursors.Hand;
                dgv_Result.Cursor = Cursors.Hand;
                rtb_Message.Cursor = Cursors.IBeam;
            }
        }
        /// <summary>
        /// Records a non-select script for the mail body, prefixed with the current time and " : ".
        /// A script already contained in an earlier entry is not added again, so running "delete
        /// from t" twice gives one entry. The select test is on lowercased, untrimmed text starting
        /// with "select " including the space.
        /// </summary>
        private static void AddMailBodyMessage(string script)
        {
            if (!script.ToLower().StartsWith("select "))
            {
                bool isNewScript = true;
                for (int i = 0; i < MailBodyMessage.Count; i++)
                {
                    if (MailBodyMessage[i].ToString().Contains(script))
                    {
                        isNewScript = false;
                        break;
                    }
                }
                if (isNewScript)
                {
                    MailBodyMessage.Add(DateTime.Now + " : " + script);
                }

            }
        }
        /// <summary>
        /// Mails the collected scripts on close, but only when the activation object exists, at
        /// least one script was recorded, its CRMCategoryID is 1 and a login was accepted. The body
        /// is the header from setCustomerDBInfo, each recorded script on its own line, and a
        /// closing line. Sending errors are shown in a message box and do not stop the form
        /// closing.
        /// </summary>
        private static void sendMail()
        {
            try
            {
                if (!(_objActivationResponce == null))
                {
                    if (MailBodyMessage.Count > 0)
                    {
                        if (_objActivationResponce.CRMCategoryID.Equals(1))
                        {
                            if (_loginAccept)
                            {
                                string strBody = executeContentCollection;
                                for (int i = 0; i < MailBodyMessage.Count; i++)
                                {
                                    strBody = strBody + Environment.NewLine + MailBodyMessage[i].ToString();
                                }
                                strBody = strBody + Environment.NewLine + "Mail by CRM Admin.";
                                MailMessage mail = new MailMessage();
                                mail.From = new MailAddress("admin@vendor.example");
                                mail.To.Add("crmlogin@vendor.example");
                                mail.Subject = "Query Execute";
                                mail.IsBodyHtml = false;
                                mail.Body = strBody;
                                SmtpClient smtpServer = new SmtpClient();
                                smtpServer.UseDefaultCredentials = true;
                                smtpServer.Host = "webmail.vendor.example";
                                smtpServer.Port = 25;
                                smtpServer.EnableSsl = false;
                                smtpServer.Credentials = new NetworkCredential("admin@vendor.example", "<smtp-password>");
                                smtpServer.Send(mail);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Stores the current editor text in Query_Hdr under the name in cb_TagName. Text starting
        /// with exec or any of the write keywords is refused, and an empty name is asked for. For
        /// an existing name the user is asked before overwriting; on yes, the old row is deleted
        /// and a new row is added in its place.
        /// </summary>
        private void but_AddTag_Click(object sender, EventArgs e)
        {
            int indRTB = -1;
            RichTextBox objRTB = new RichTextBox();
            for (int i = 0; i < lvtabpage.Count; i++)
            {
                if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                {
                    indRTB = i;
                    break;
                }
            }
            if (indRTB > -1)
            {
                string query = lvrtb[indRTB].Text;
                if (query.Trim().ToLower().StartsWith("exec") || query.Trim().ToLower().StartsWith("insert") || query.Trim().ToLower().StartsWith("update") || query.Trim().ToLower().StartsWith("delete") || query.Trim().ToLower().StartsWith("truncate") || query.Trim().ToLower().StartsWith("drop") || query.Trim().ToLower().StartsWith("alter") || query.Trim().ToLower().StartsWith("create"))
                {
                    MessageBox.Show("Select query only allowed for save script.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (query.Length > 0)
                    {
                        string qryname = cb_TagName.Text;
                        if (cb_TagName.Text.Trim().Length.Equals(0))
                        {
                            MessageBox.Show("Please enter the query name.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            cb_TagName.Focus();
                            return;
                        }
                        // Single quotes are doubled so the name stays one literal in the
                        // DataTable.Select filter: it's becomes 'it''s'.
                        DataRow[] dr = dtQueryTag.Select("Qry_Name='" + qryname.Replace("'", "''") + "'");
                        if (dr.Length > 0)
                        {
                            if (MessageBox.Show("Tag name already found. Do you wish overwrite", "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2).Equals(DialogResult.No))
                            {
                                return;
                            }
                            dr[0].Delete();
                        }
                        DataRow objDR = dtQueryTag.NewRow();
                        objDR["Qry_Name"] = qryname;
                        objDR["Qry_Query"] = lvrtb[indRTB].Text;
                        dtQueryTag.Rows.Add(objDR);
                        SqlConnection sqlcon = null;

                        try
                        {
                            sqlcon = Calleria.Tools.Common.SQLConnection.Open(scsb.ConnectionString);
                            SqlDataAdapter sda = new SqlDataAdapter();
                            sda.SelectCommand = new SqlCommand("select * from calleria.dbo.Query_Hdr", sqlcon);
                            // The command builder supplies the statements for rows added, changed
                            // or deleted in dtQueryTag when Update runs.
                            SqlCommandBuilder cmdbuilder = new SqlCommandBuilder(sda);
                            sda.Fill(dtQueryTag);
                            sda.UpdateCommand = cmdbuilder.GetUpdateCommand();
                            sda.Update(dtQueryTag);
                            dtQueryTag.AcceptChanges();
                            sda.Dispose(); cmdbuilder.Dispose(); sda.Dispose();
                            Calleria.Tools.Common.SQLConnection.Close(sqlcon);
                            // Reloads dtQueryTag and the name list from the database.
                            setQueryTagName();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            Calleria.Tools.Common.SQLConnection.Close(sqlcon);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Saved query rows from Query_Hdr, reloaded by setQueryTagName and bound to cb_TagName.
        /// The tag buttons look names up in this table.
        /// </summary>
        private static DataTable dtQueryTag = new DataTable();
        /// <summary>
        /// Opens a new tab and fills it with the saved query for the typed or chosen name; unknown
        /// names do nothing. The tooltip is cleared so tsb_Save_Click asks for a file.
        /// </summary>
        private void but_LoadTag_Click(object sender, EventArgs e)
        {
            DataRow[] objDataRow = dtQueryTag.Select("Qry_Name='" + cb_TagName.Text.Replace("'", "''") + "'");
            if (objDataRow.Length > 0)
            {
                tsb_NewPage_Click(tsb_NewPage, new EventArgs());
                int indRTB = -1;
                RichTextBox objRTB = new RichTextBox();
                for (int i = 0; i < lvtabpage.Count; i++)
                {
                    if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                    {
                        indRTB = i;
                        break;
                    }
                }
                if (indRTB > -1)
                {
                    lvrtb[indRTB].Text = objDataRow[0]["Qry_query"].ToString();
                    tabc_QueryEditor.SelectedTab.Text = "Tag[" + objDataRow[0]["Qry_Name"].ToString() + "]-" + tabc_QueryEditor.SelectedTab.Text;
                    tabc_QueryEditor.SelectedTab.ToolTipText = "";
                }
            }
        }
        /// <summary>
        /// Deletes the saved query with the typed or chosen name after a confirmation that defaults
        /// to No, writes the delete to Query_Hdr, then reloads the list.
        /// </summary>
        private void but_DelTag_Click(object sender, EventArgs e)
        {
            DataRow[] objDataRow = dtQueryTag.Select("Qry_Name='" + cb_TagName.Text.Replace("'", "''") + "'");
            if (objDataRow.Length > 0)
            {
                if (MessageBox.Show("Do you wish delete tag", "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2).Equals(DialogResult.No))
                {
                    return;
                }

                objDataRow[0].Delete();
                SqlConnection sqlcon = null;
                try
                {
                    sqlcon = Calleria.Tools.Common.SQLConnection.Open(scsb.ConnectionString);
                    SqlDataAdapter sda = new SqlDataAdapter();
                    sda.SelectCommand = new SqlCommand("select * from calleria.dbo.Query_Hdr", sqlcon);
                    SqlCommandBuilder cmdbuilder = new SqlCommandBuilder(sda);
                    sda.Fill(dtQueryTag);
                    sda.DeleteCommand = cmdbuilder.GetDeleteCommand();
                    sda.Update(dtQueryTag);
                    dtQueryTag.AcceptChanges();
                    sda.Dispose(); cmdbuilder.Dispose(); sda.Dispose();
                    Calleria.Tools.Common.SQLConnection.Close(sqlcon);
                    setQueryTagName();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Calleria.Tools.Common.SQLConnection.Close(sqlcon);
                }
            }
        }
        /// <summary>
        /// Reloads every Query_Hdr row into dtQueryTag and binds the name combo to it, showing
        /// Qry_Name and using Qry_ID as the value, with no item selected. The names are also set as
        /// autocomplete suggestions. Any failure is swallowed and leaves the combo empty.
        /// </summary>
        private void setQueryTagName()
        {
            SqlConnection sqlcon = null;
            // The data source must be detached before Items.Clear, because a bound combo's items
            // cannot be cleared directly.
            cb_TagName.DataSource = null;
            cb_TagName.Items.Clear();
            try
            {
                sqlcon = Calleria.Tools.Common.SQLConnection.Open(scsb.ConnectionString);
                SqlCommand sqlcmd = new SqlCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = " select * from calleria.dbo.Query_Hdr with(nolock)";
                sqlcmd.Connection = sqlcon;
                dtQueryTag = new DataTable();
                dtQueryTag.Load(sqlcmd.ExecuteReader());
                sqlcmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(sqlcon);
                cb_TagName.DataSource = dtQueryTag;
                cb_TagName.DisplayMember = "Qry_Name";
                cb_TagName.ValueMember = "Qry_ID";
                cb_TagName.SelectedIndex = -1;
                cb_TagName.AutoCompleteMode = AutoCompleteMode.Suggest;
                cb_TagName.AutoCompleteSource = AutoCompleteSource.CustomSource;

                AutoCompleteStringCollection autoCompleteSource = new AutoCompleteStringCollection();
                foreach (DataRow dr in dtQueryTag.Rows)
                {
                    autoCompleteSource.Add(dr["Qry_Name"].ToString());
                }
                cb_TagName.AutoCompleteCustomSource = autoCompleteSource; // add autocomplete items                
            }
            catch
            {
            }
            finally
            {
                Calleria.Tools.Common.SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Adds one child node with the given name, text and tag, and returns it so callers can add
        /// children under it.
        /// </summary>
        private TreeNode ChildNodesLoad(TreeNode parent, string name, string text, string tag)
        {
            TreeNode tn = new TreeNode();
            tn.Name = name;
            tn.Text = text;
            tn.Tag = tag;
            parent.Nodes.Add(tn);
            return tn;
        }
        /// <summary>
        /// Adds one child per column of the table named by the node, labelled with type and length
        /// plus either "PK" or its nullability; a max_length of -1 shows as "max". Example: an int
        /// key column id gives "id (PK, int(4))", and a nullable nvarchar(max) column notes gives
        /// "notes (nvarchar(max), null)". Errors are swallowed.
        /// </summary>
        private void SQLTableSchemaLoad(TreeNode parent, string dbName)
        {
            SqlConnection sqlcon = null;
            try
            {
                // Lets pending window messages run, because this is called once per table while a
                // database loads.
                Application.DoEvents();
                string sql = @"select c.column_id , c.name as 'column', t.name as 'type', c.max_length, 
                c.is_nullable, 
                idx.name as indexName, idx.is_primary_key, idx.is_unique_constraint
                from sys.columns as c
                inner join sys.tables as tb on tb.[object_id] = c.[object_id] 
                inner join sys.types as t on t.user_type_id = c.system_type_id
                left join   information_schema.constraint_column_usage as ccu on ccu.column_name = c.name and ccu.table_name = tb.name 	    
                left join sys.indexes as idx on idx.name = ccu.constraint_name 	    
                WHERE tb.[is_ms_shipped] = 0 and tb.name = @tableName order by c.column_id ";
                scsb_Explore.InitialCatalog = dbName;
                sqlcon = new SqlConnection(scsb_Explore.ConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = new SqlCommand(sql, sqlcon);
                sqlcmd.Parameters.AddWithValue("@tableName", parent.Name);
                DataTable dtObject = new DataTable();
                dtObject.Load(sqlcmd.ExecuteReader());
                sqlCommandClose(sqlcmd);
                sqlConnectionClose(sqlcon);
                foreach (DataRow dr in dtObject.Rows)
                {
                    string column = dr["column"].ToString();
                    bool is_primary_key = false;
                    // The key flags come from a left join and are empty for columns in no
                    // constraint, so empty is read as false.
                    if (!dr["is_primary_key"].ToString().Equals(""))
                    {
                        is_primary_key = Convert.ToBoolean(dr["is_primary_key"].ToString());
                    }
                    bool is_unique_constraint = false;
                    if (!dr["is_unique_constraint"].ToString().Equals(""))
                    {
                        is_unique_constraint = Convert.ToBoolean(dr["is_unique_constraint"].ToString());
                    }

                    bool is_nullable = Convert.ToBoolean(dr["is_nullable"].ToString());
                    string type = dr["type"].ToString();
                    int max_length = Convert.ToInt32(dr["max_length"].ToString());
                    string text = column + " (" + (!is_primary_key ? (type + "(" + (max_length == -1 ? "max" : max_length.ToString()) + ")" + (is_nullable ? ", null" : ", not null")) : ("PK, " + type + "(" + (max_length == -1 ? "max" : max_length.ToString()) + ")")) + ")";
                    ChildNodesLoad(parent, column, text, column);
                }
            }
            catch (Exception ex)
            {
                sqlConnectionClose(sqlcon);
            }
        }
        /// <summary>
        /// Closes and disposes a connection unless it is null or already closed. Errors are
        /// ignored, so it can be called from catch blocks whatever state the connection is in.
        /// </summary>
        void sqlConnectionClose(SqlConnection sqlcon)
        {
            try
            {
                if (!(sqlcon == null))
                {
                    if (!(sqlcon.State == ConnectionState.Closed))
                    {
                        sqlcon.Close();
                        sqlcon.Dispose();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Disposes a command if there is one, ignoring errors.
        /// </summary>
        void sqlCommandClose(SqlCommand sqlcmd)
        {
            try
            {
                if (!(sqlcmd == null))
                {
                    sqlcmd.Dispose();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closing the form sends the collected script mail.
        /// </summary>
        private void sqlEditer_FormClosing(object sender, FormClosingEventArgs e)
        {
            sendMail();
        }
        /// <summary>
        /// Grows the current editor's font by one point, keeping its name and style.
        /// </summary>
        private void butAddFontSize_Click(object sender, EventArgs e)
        {
            int indRTB = -1;
            for (int i = 0; i < lvtabpage.Count; i++)
            {
                if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                {
                    indRTB = i;
                    break;
                }
            }
            if (indRTB > -1)
            {
                lvrtb[indRTB].Font = new Font(lvrtb[indRTB].Font.Name, lvrtb[indRTB].Font.Size + 1, lvrtb[indRTB].Font.Style);
            }

        }
        private void butLessFontSize_Click(object sender, EventArgs e)
        {
            int indRTB = -1;
            for (int i = 0; i < lvtabpage.Count; i++)
            {
                if (tabc_QueryEditor.SelectedTab.Name.Equals(lvtabpage[i].Name))
                {
                    indRTB = i;
                    break;
                }
            }
            if (indRTB > -1)
            {
                // Shrinks by one point with 9 as the floor: 11 becomes 10, and 9 stays 9.
                lvrtb[indRTB].Font = new Font(lvrtb[indRTB].Font.Name, lvrtb[indRTB].Font.Size - 1 < 9 ? 9 : lvrtb[indRTB].Font.Size - 1, lvrtb[indRTB].Font.Style);
            }
        }

        /// <summary>
        /// Builder for running queries and the tag table. execute changes its catalog for each tab.
        /// </summary>
        private static SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
        /// <summary>
        /// Builder for the object tree. Its catalog is changed for each database being explored.
        /// </summary>
        private static SqlConnectionStringBuilder scsb_Explore = new SqlConnectionStringBuilder();
        /// <summary>
        /// Set by the constructor. When true, closing the last tab keeps the server box and Connect
        /// disabled.
        /// </summary>
        private static bool _cmdArugument = false;
        private static string _serverName = string.Empty;
        private static string _userid = string.Empty;
        private static string _password = string.Empty;
    }
}
