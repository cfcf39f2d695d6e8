using System.Data;
using System.Windows.Forms;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Client systems that have the database open (SQLDB.accessedInClientSystem); they are listed in the grid.
    /// </summary>
    public static class DBConnectedWho
    {
        public static bool clientSystemRunning(DataGridView dgv)
        {
            GlobalVariables.ReadINI();
            DataTable dt = SQLDB.accessedInClientSystem(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort,
                GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, "VSTDBMaintain-");
            if (dt.Rows.Count > 0)
            {
                dgv.DataSource = dt;
                return true;
            }
            return false;
        }
    }
}
