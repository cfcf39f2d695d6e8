/*
 * Collects a group's ancestor chain into a table by walking parent names through a pool of group
 * rows. Each matching row is appended, then the walk recurses on its parent until a group names
 * itself as parent. Errors are logged and swallowed.
 */
using System;
using System.Data;
using System.Linq;

namespace Calleria.Tally
{
    public class parentGroupCreate
    {
        /// <summary>
        /// All the work happens in the constructor. Rows are appended depth-first, nearest parent
        /// first, and several rows sharing the name each start their own branch.
        /// </summary>
        public parentGroupCreate(DataRow[] drParentsCreate, ref DataTable dtGroupCollection, ref string ParentGroupName)
        {
            try
            {
                // Quotes are doubled so a name such as it's still matches the Select filter.
                DataRow[] drsParents = drParentsCreate.CopyToDataTable().Select("tgm_group_name='" + ParentGroupName.Replace("'", "''") + "'");
                foreach (DataRow dr in drsParents)
                {
                    string GroupName = dr["tgm_group_name"].ToString();
                    string GroupParentName = dr["tgm_parent_group_name"].ToString();
                    string GroupCode = dr["gm_groupcode"].ToString();
                    string gm_trl_table_pk_value = dr["gm_trl_table_pk_value"].ToString();

                    DataRow drG = dtGroupCollection.NewRow();
                    drG["GroupName"] = GroupName;
                    drG["GroupParentName"] = GroupParentName;
                    drG["GroupCode"] = GroupCode;
                    drG["gm_trl_table_pk_value"] = gm_trl_table_pk_value;
                    dtGroupCollection.Rows.Add(drG);
                    dtGroupCollection.AcceptChanges();
                    if (!GroupParentName.Equals(GroupName))
                    {
                        parentGroupCreate parent = new parentGroupCreate(drParentsCreate, ref dtGroupCollection, ref GroupParentName);
                    }
                }
            }
            catch (Exception ex)
            {
                Calleria.Tools.Common.Log loggi = new Calleria.Tools.Common.Log();
                loggi.WriteTallyExportLog(ex, "parentGroupCreate");
            }
        }
    }
}
