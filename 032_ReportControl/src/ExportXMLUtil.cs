using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// XML export of a report (shown for reports 6101-6107): runs the report's procedure with the
    /// report parameters and the date filter, and writes the result to ../Export/Report_id.xml.
    /// </summary>
    public static class ExportXMLUtil
    {
        public static void GenerateXML(int reportId, List<KeyValuePair> reportParams, ObservableCollection<LovFilterData> dateFilter)
        {
            try
            {
                List<KeyValuePair> param = new List<KeyValuePair>();
                param.Add(new KeyValuePair("@reportid", reportId));
                param.Add(new KeyValuePair("@roleid", GlobalVariables.roleId));
                param.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
                DataSet property = new DatabaseUtil().ExecuteDataSetProcedure("getReportProperty", param, false);
                string procedure = property.Tables[0].Rows[0]["Query"].ToString();

                List<KeyValuePair> procParams = new List<KeyValuePair>();
                foreach (KeyValuePair kp in reportParams)
                {
                    procParams.Add(new KeyValuePair("@" + kp.Name.TrimStart('@'), kp.Value));
                }
                if (dateFilter != null && dateFilter.Count > 0)
                {
                    procParams.Add(new KeyValuePair("@FromDate", CommonUtil.GetDate(dateFilter[0].FromDate)));
                    procParams.Add(new KeyValuePair("@ToDate", CommonUtil.GetDate(dateFilter[0].ToDate)));
                }
                DataSet data = new DatabaseUtil().ExecuteDataSetProcedure(procedure, procParams, false);
                data.DataSetName = "Report_" + reportId;
                string folder = Path.Combine(Environment.CurrentDirectory, "..", "Export");
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, "Report_" + reportId + ".xml");
                data.WriteXml(file);
                AppMessages.DisplayMessage("Success", "Success", "Export Successfully");
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayMessage("Error", "Error", ex.Message);
            }
        }
    }
}
