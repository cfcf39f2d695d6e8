/*
 * Fills a read-only window in its constructor. The upper grid is bound to a table parsed from the
 * server object's JSON database information. The lower grid has one value column, and each of its
 * rows is labelled through its row header cell. Values come from the passed object, a disk free
 * space request, the local machine when not running as server, and a SQL query on the server
 * connection. Each risky step is caught, so a failure shows as a message row or an empty grid
 * instead of closing the form. With a null argument both grids stay empty.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace Calleria.Shortcut
{
    public partial class DatabaseAndSystemInformation : Form
    {
        public DatabaseAndSystemInformation(ObsaRen.objServerInformation OSI)
        {
            InitializeComponent();
            // Runs before GlobalVariables.IsServer is read further down in this constructor.
            GarreDor.Common.GlobalVariables.ReadINI();

            // The only column of the system grid; the designer hides its column headers, so the
            // row headers carry the labels.
            DataGridViewTextBoxColumn value = new DataGridViewTextBoxColumn();
            value.Name = "value";

            dgv_SystemInfo.Columns.Add(value);

            if (OSI != null)
            {
                // Turns null into an empty string so the Trim below cannot throw; blank or
                // whitespace-only text skips the parse entirely.
                OSI.DatabaseInformation = OSI.DatabaseInformation == null ? "" : OSI.DatabaseInformation;
                if (OSI.DatabaseInformation.Trim().Length > 0)
                {
                    try
                    {
                        // A parse failure is swallowed and leaves the database grid without a data
                        // source.
                        dgv_Database.DataSource = Convertion.nRowsJSONToDataTable(OSI.DatabaseInformation);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Each value is added as a new row, and Rows.Count - 1 then picks that same row to
                // set its label.
                dgv_SystemInfo.Rows.Add(new object[] { OSI.Version });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "SQL Server Version";
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPathDrive });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Drive";
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPath });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Path";
                // String concatenation, so a null size still shows as " GB".
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPathDiskTotalSize + " GB" });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Drive Size";
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPathDiskTotalUsedSize + " GB" });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Drive Used Size";
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPathDiskTotalAvailableSize + " GB" });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Drive Available Size";
                dgv_SystemInfo.Rows.Add(new object[] { OSI.InstallPathDiskTotalRequierdSize + " GB" });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Calleria Installed Drive Requierd Size";

                // There are three outcomes: on success the returned minimum and popup message are
                // shown. When Error is set, a fixed "50 GB" and the response message are shown.
                // When an exception occurs, including a null response failing at diskCheck.Error,
                // the same "50 GB" and the exception text are shown.
                ObsaRen.objServerDiskFreeSpaceCheck diskCheck = null;
                try
                {
                    diskCheck = new ObsaRen.ServerIISRequest().RequestServerDiskFreeSpaceCheck();
                    if (!diskCheck.Error)
                    {
                        dgv_SystemInfo.Rows.Add(new object[] { diskCheck.MinimumDiskFreeSpace + " GB" });
                        dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Dalriria Installed Drive Free Space Minimum Size";
                        dgv_SystemInfo.Rows.Add(new object[] { diskCheck.PopupMessage });
                        dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Request Server Disk Free Space Check Responce Message";
                    }
                    else
                    {
                        dgv_SystemInfo.Rows.Add(new object[] { "50 GB" });
                        dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Dalriria Installed Drive Free Space Minimum Size";
                        dgv_SystemInfo.Rows.Add(new object[] { diskCheck.Message });
                        dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Request Server Disk Free Space Check Responce Error Message";
                    }
                }
                catch (Exception ex)
                {
                    dgv_SystemInfo.Rows.Add(new object[] { "50 GB" });
                    dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server Dalriria Installed Drive Free Space Minimum Size";
                    dgv_SystemInfo.Rows.Add(new object[] { ex.Message });
                    dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Intenal Error Message For Request Server Disk Free Space Check";
                }
                dgv_SystemInfo.Rows.Add(new object[] { OSI.ShutdownTime });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server System Last Shutdown Time";

                string startDate = "";
                // The local machine's own last shutdown row is added only when this program is not
                // running as the server.
                if (!GarreDor.Common.GlobalVariables.IsServer)
                {
                    startDate = "";
                    try
                    {
                        startDate = new systemCommon().GetLastSystemShutdown().ToString();
                    }
                    catch (Exception ex)
                    {
                        // The exception text takes the place of the time, so the row is still
                        // added.
                        startDate = ex.Message;
                    }
                    dgv_SystemInfo.Rows.Add(new object[] { startDate });
                    dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "System last shutdown time";
                }

                // Reuses the variable so an earlier value cannot leak into the SQL row.
                startDate = "";
                try
                {

                    // Builds one text from sys.dm_os_sys_info: the SQL Server start time in styles
                    // 103 (dd/mm/yyyy) and 114 (hh:mi:ss:mmm), followed by the absolute whole-day
                    // difference from now.
                    startDate = SQLCMD.getFieldValue("select  ('SQL service started date ' + cast(convert(varchar(10),sqlserver_start_time,103) + ':' + convert(varchar(20),sqlserver_start_time,114)  as varchar) +  ', ' + cast(abs(datediff(day, getdate(), sqlserver_start_time)) as varchar) + ' days going....'  ) as startdate from sys.dm_os_sys_info", SQLConnection.getServerConnection(500, ""), 500);
                }
                catch (Exception ex)
                {
                    startDate = ex.Message;
                }
                dgv_SystemInfo.Rows.Add(new object[] { startDate });
                dgv_SystemInfo.Rows[dgv_SystemInfo.Rows.Count - 1].HeaderCell.Value = "Server SQL Service Running Days Count";
            }
        }
    }


}
