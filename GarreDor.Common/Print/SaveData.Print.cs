using System;
using System.Collections.Generic;

namespace GarreDor.Common
{
    public partial class SaveData
    {
        /// <summary>
        /// Marks a printed document as printed (PrjPrinter, after a real print): the document of
        /// kind ProfileFor with this seqno in the company and year, by user and system
        /// (empty: the signed-in user and this machine).
        /// </summary>
        public void UpdatePrintStatus(string ProfileFor, long Seqno, int CompanyCode, string Tranyear, string UserId, string SystemName)
        {
            List<KeyValuePair> tpara = new List<KeyValuePair>();
            tpara.Add(new KeyValuePair("@ProfileFor", ProfileFor));
            tpara.Add(new KeyValuePair("@Seqno", Seqno));
            tpara.Add(new KeyValuePair("@CompanyCode", CompanyCode));
            tpara.Add(new KeyValuePair("@Tranyear", Tranyear));
            tpara.Add(new KeyValuePair("@UserId", string.IsNullOrEmpty(UserId) ? GlobalVariables.UserId.ToString() : UserId));
            tpara.Add(new KeyValuePair("@SystemName", string.IsNullOrEmpty(SystemName) ? Environment.MachineName : SystemName));
            new DatabaseUtil().ExecuteDataSetProcedure("UpdatePrintStatus", tpara, false);
        }
    }
}
