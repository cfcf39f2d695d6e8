using System.Data;

namespace GarreDor.Common
{
    public partial class ClsPrintsave
    {
        /// <summary>
        /// Imports a print profile file (the XML PrjPrinter exports: tables Prnt_Header and Prnt_Details) as a new
        /// profile whose name starts with the prefix; false when the file is no profile.
        /// </summary>
        public bool PrintProfileImport(string fileName, string profileNamePrefix)
        {
            DataSet profile = new DataSet();
            profile.ReadXml(fileName);
            if (profile.Tables.Count < 2 || profile.Tables[0].TableName != "Prnt_Header" || profile.Tables[1].TableName != "Prnt_Details" || profile.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            DataRow header = profile.Tables[0].Rows[0];
            if (profile.Tables[0].Columns.Contains("PPH_ProfileName") && !header["PPH_ProfileName"].ToString().StartsWith(profileNamePrefix))
            {
                header["PPH_ProfileName"] = profileNamePrefix + header["PPH_ProfileName"];
            }
            ProfileImport(profile.Tables[0], profile.Tables[1]);
            return true;
        }
    }
}
