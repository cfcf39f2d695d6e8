using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.ServiceModel.Activation;
using System.ServiceProcess;
using Calleria.Activation;
using Calleria.DataSync;
using Calleria.Tools.Common;
using GarreDor.Common;
using Newtonsoft.Json;

namespace ObsaRen
{
    /// <summary>
    /// ServerIIS.svc: the JSON routes of IServerIIS, asked by the client systems (melteLor, BackupNotify,
    /// Shortcut) through ServerIISRequest. The background collector of Global.asax fills ServerIISGlobal;
    /// the backup routes work on the server backup that DatabaseBackupProcess leaves in
    /// ServerIIS\backupdb\backupbrief (systemwisebackup.zip + clientsystem.txt).
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ServerIIS : IServerIIS
    {
        private const string backupZipURL = "backupbrief/systemwisebackup.zip";

        private static string backupBriefPath()
        {
            ServerIISGlobal.setProjectGlobalVariable();
            return ProjectGlobalVariable.ApplicationPath + "\\ServerIIS\\backupdb\\backupbrief";
        }

        private static DataTable sqlTable(string query, params SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(SIISSQLCommon.getSqlConnection("")))
            using (SqlCommand cmd = new SqlCommand(query, con))
            {
                cmd.Parameters.AddRange(parameters);
                con.Open();
                DataTable dt = new DataTable();
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        /// <summary>
        /// Systems of database_backup_system_registry that take the server backup and have not downloaded
        /// the current zip yet (clientsystem.txt, written by DatabaseBackupProcess).
        /// </summary>
        private static List<string> pendingSystems(IniFile ini)
        {
            List<string> pending = new List<string>();
            DataTable dt = sqlTable("select dbsr_system_id, dbsr_system_name, dbsc_backup_excluded from database_backup_system_registry with(nolock)");
            foreach (DataRow dr in dt.Rows)
            {
                string systemID = dr["dbsr_system_id"].ToString();
                if (ini.Read(systemID + "_Excluded", "System").Equals("No") && ini.Read(systemID + "_Downloaded", "System").Equals("No"))
                {
                    pending.Add(dr["dbsr_system_name"].ToString());
                }
            }
            return pending;
        }

        private static List<T> tableToList<T>(DataTable dt)
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(dt));
        }

        #region [OperationContract]

        public string ServerIISStatus()
        {
            return "ServerIIS running";
        }

        public string LicenseUpdate()
        {
            try
            {
                GlobalVariables.ReadINI();
                return License.Update(GlobalVariables.IsServer, SIISSQLCommon.getSqlConnection(""));
            }
            catch (Exception ex)
            {
                new Log().WriteServerIISErrorLog("LicenseUpdate", ex);
                return ex.Message;
            }
        }

        public objXMLDataToExcel XMLDataToExcel(objXMLDataToExcel oxte)
        {
            try
            {
                ArgumentSecureKeys.Validate(oxte.EntryKey, oxte.PassKey);
                DataSet ds = new DataSet();
                ds.ReadXml(new StringReader(oxte.XMLData));
                oxte.BinaryData = new BinaryConvertion().DataTableToExcel(ds.Tables[0]);
                oxte.Error = false;
                oxte.Message = "";
                return oxte;
            }
            catch (Exception ex)
            {
                new Log().WriteServerIISErrorLog("XMLDataToExcel", ex);
                return new objXMLDataToExcel() { Error = true, Message = ex.Message };
            }
        }

        public objAlert AlertProcess(objAlert oa)
        {
            return new alertCommon().AlertProcessExecute(oa);
        }

        public objSQLService SQLServiceStatus(objSQLService oss)
        {
            try
            {
                using (ServiceController sc = new ServiceController(oss.ServiceName))
                {
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        throw new Exception(oss.ServiceName + " service is " + sc.Status + ".");
                    }
                }
                oss.Error = false;
                oss.Message = "";
            }
            catch (Exception ex)
            {
                oss.Error = true;
                oss.Message = ex.Message;
            }
            return oss;
        }

        /// <summary>
        /// Runs the server backup for the clients and answers when it is done (melteLor waits for it and
        /// takes a local backup only when this request fails).
        /// </summary>
        public string BackupRequest()
        {
            new DatabaseBackupProcess().start();
            return "";
        }

        /// <summary>
        /// DeleteFile empty: tells the system whether a backup is being made, or which zip it may download.
        /// DeleteFile set: the system has saved the zip; once every system that takes it has, it is deleted.
        /// </summary>
        public objBackupFileAction BackupFileAction(objBackupFileAction orcsbf)
        {
            try
            {
                orcsbf.Error = false;
                orcsbf.Message = "";
                orcsbf.BackupProcessStarted = ServerIISGlobal.BackupProcessStarted;
                orcsbf.BackupProcessMessage = ServerIISGlobal.BackupProcessMessage;
                if (orcsbf.BackupProcessStarted)
                {
                    return orcsbf;
                }

                string briefPath = backupBriefPath();
                string zipFile = briefPath + "\\systemwisebackup.zip";
                IniFile ini = new IniFile(briefPath + "\\clientsystem.txt");
                if ((orcsbf.DeleteFile ?? "").Trim().Length > 0)
                {
                    ini.Write(orcsbf.SystemUniqueID + "_Downloaded", "Yes", "System");
                    if (pendingSystems(ini).Count.Equals(0) && File.Exists(zipFile))
                    {
                        File.Delete(zipFile);
                    }
                    return orcsbf;
                }

                orcsbf.URL = "";
                orcsbf.BackupURL = "";
                if (File.Exists(zipFile) && ini.Read(orcsbf.SystemUniqueID + "_Excluded", "System").Equals("No")
                    && ini.Read(orcsbf.SystemUniqueID + "_Downloaded", "System").Equals("No"))
                {
                    FileInfo fi = new FileInfo(zipFile);
                    orcsbf.URL = new ServerIISRequest().getServerIISUrl(ServerIISURLType.backupdb);
                    orcsbf.BackupURL = backupZipURL;
                    orcsbf.FileSize = fi.Length;
                    orcsbf.CreatedDateTime = fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    orcsbf.BackupFileNameWithPath = zipFile;
                }
            }
            catch (Exception ex)
            {
                new Log().WriteServerIISBackupErrorLog("ServerIIS.BackupFileAction", ex);
                orcsbf.Error = true;
                orcsbf.Message = ex.Message;
            }
            return orcsbf;
        }

        public objBackupPendingFile BackupPendingFile()
        {
            objBackupPendingFile obpf = new objBackupPendingFile() { BackupPendingFileList = null, Error = false, Message = "" };
            try
            {
                string briefPath = backupBriefPath();
                string zipFile = briefPath + "\\systemwisebackup.zip";
                List<objBackupPendingFileListProperties> list = new List<objBackupPendingFileListProperties>();
                if (File.Exists(zipFile) && pendingSystems(new IniFile(briefPath + "\\clientsystem.txt")).Count > 0)
                {
                    DateTime created = new FileInfo(zipFile).LastWriteTime;
                    list.Add(new objBackupPendingFileListProperties()
                    {
                        BackupURL = backupZipURL,
                        CreatedDateTime = created.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        FileNameDateTime = created.ToString("yyyyMMddHHmmss")
                    });
                    obpf.BackupPendingFileList = ServerIISDataContract.objBackupPendingFileList_To_JSON(list);
                }
            }
            catch (Exception ex)
            {
                obpf.Error = true;
                obpf.Message = ex.Message;
            }
            return obpf;
        }

        /// <summary>
        /// Days since the server's last manual backup (backup_setting), once they reach its reminder days.
        /// </summary>
        public objManualBackupRemainder ManualBackupRemainder()
        {
            objManualBackupRemainder ombr = new objManualBackupRemainder() { TotalDaysPending = 0, RemainderMessage = "", Error = false, Message = "" };
            try
            {
                DataTable dt = sqlTable("select top 1 bs_manual_backup, bs_manual_backup_remainder_days, datediff(day, bs_manual_backup_ts, getdate()) as totaldays from backup_setting with(nolock) where Bs_isServer=1 order by bs_id desc");
                if (dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0]["bs_manual_backup"]))
                {
                    int totalDays = dt.Rows[0]["totaldays"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["totaldays"]);
                    if (totalDays >= Convert.ToInt32(dt.Rows[0]["bs_manual_backup_remainder_days"]))
                    {
                        ombr.TotalDaysPending = totalDays;
                        ombr.RemainderMessage = "Manual backup is not taken for the last " + totalDays + " days. Please take the backup.";
                    }
                }
            }
            catch (Exception ex)
            {
                ombr.Error = true;
                ombr.Message = ex.Message;
            }
            return ombr;
        }

        public objOnlineOrderDashboard OnlineOrderDashboardData()
        {
            ServerIISGlobal.objOODB.ServerIISBGPStopped = ServerIISGlobal.ServerIISBGPStopped;
            return ServerIISGlobal.objOODB;
        }

        public objOnlineOrderSetting OnlineOrderSetting()
        {
            ServerIISGlobal.objOOS.ServerIISBGPStopped = ServerIISGlobal.ServerIISBGPStopped;
            return ServerIISGlobal.objOOS;
        }

        public objRegistrationMasterData RegistrationMasterData()
        {
            ServerIISGlobal.objRMD.ServerIISBGPStopped = ServerIISGlobal.ServerIISBGPStopped;
            return ServerIISGlobal.objRMD;
        }

        public objServerInformation ServerInformation()
        {
            ServerIISGlobal.objSI.ServerIISBGPStopped = ServerIISGlobal.ServerIISBGPStopped;
            return ServerIISGlobal.objSI;
        }

        /// <summary>
        /// One system downloads the backup at a time: (false,false) asks, (true,false) starts,
        /// (true,true) ends the download.
        /// </summary>
        public objDownloadBackupFileResponce DownloadBackupFileResponce(objDownloadBackupFileResponce odbfr)
        {
            odbfr.Error = false;
            odbfr.Message = "";
            objDownloadBackupFileResponce current = ServerIISGlobal.objDBFR;
            if (!odbfr.DownloadStarted)
            {
                odbfr.AllowDownload = current == null || current.SystemUniqueID == odbfr.SystemUniqueID;
                if (!odbfr.AllowDownload)
                {
                    odbfr.Message = "Backup file download is going on in system " + current.SystemName + ".";
                }
            }
            else if (!odbfr.DownloadCompleted)
            {
                odbfr.AllowDownload = true;
                ServerIISGlobal.objDBFR = odbfr;
            }
            else
            {
                ServerIISGlobal.objDBFR = null;
            }
            return odbfr;
        }

        /// <summary>
        /// The collector's required space (2 x database size - free space) on the install drive.
        /// </summary>
        public objServerDiskFreeSpaceCheck ServerDiskFreeSpaceCheck()
        {
            objServerDiskFreeSpaceCheck osdfsc = new objServerDiskFreeSpaceCheck() { PopupMessage = "", Error = false, Message = "" };
            try
            {
                objServerInformation osi = ServerIISGlobal.objSI;
                osdfsc.MinimumDiskFreeSpace = osi.InstallPathDiskTotalRequierdSize;
                osdfsc.DiskFreeSpacePopupStoppedForAllClient = SetupConfigIni.read("DiskFreeSpacePopupStopped", "InstallSettings").Trim().Equals("1");
                if (osi.InstallPathDiskTotalRequierdSize > 0)
                {
                    osdfsc.PopupMessage = "Server drive " + osi.InstallPathDrive + " has " + osi.InstallPathDiskTotalAvailableSize + " GB free. " + osi.InstallPathDiskTotalRequierdSize + " GB more free space is required for the database backups.";
                }
            }
            catch (Exception ex)
            {
                osdfsc.Error = true;
                osdfsc.Message = ex.Message;
            }
            return osdfsc;
        }

        public objClientBackupDownloadStatus ClientBackupDownloadStatus()
        {
            objClientBackupDownloadStatus ocbds = new objClientBackupDownloadStatus() { PopupMessage = "", ExceptionObj = null };
            try
            {
                string briefPath = backupBriefPath();
                if (File.Exists(briefPath + "\\systemwisebackup.zip"))
                {
                    List<string> pending = pendingSystems(new IniFile(briefPath + "\\clientsystem.txt"));
                    if (pending.Count > 0)
                    {
                        ocbds.PopupMessage = "Server backup is not yet downloaded in " + string.Join(", ", pending) + ".";
                    }
                }
            }
            catch (Exception ex)
            {
                ocbds.ExceptionObj = ex;
            }
            return ocbds;
        }
        #endregion

        #region [For Consumer]

        public List<objCompanyList> CompanyList()
        {
            try
            {
                return tableToList<objCompanyList>(new ASPCommon().GetCompanyList());
            }
            catch (Exception ex)
            {
                return new List<objCompanyList>() { new objCompanyList() { Error = true, Message = ex.Message } };
            }
        }

        public objApplicationLoginUsers ApplicationLoginUsers(objApplicationLoginUsers oalu)
        {
            try
            {
                ASPCommon cls = new ASPCommon();
                DataTable dt = cls.GetLoginUser(oalu.UserName);
                if (dt.Rows.Count.Equals(0) || !cls.PasswordMatch(dt.Rows[0]["um_password"].ToString(), oalu.Password))
                {
                    throw new Exception("Invalid user name or password.");
                }
                oalu.RoleId = Convert.ToInt32(dt.Rows[0]["RoleId"]);
                oalu.CompanyId = Convert.ToInt32(dt.Rows[0]["companyid"]);
                oalu.Password = "";
                oalu.Error = false;
                oalu.Message = "";
            }
            catch (Exception ex)
            {
                oalu.Error = true;
                oalu.Message = ex.Message;
            }
            return oalu;
        }

        public List<objApplicationCounterLoginUsers> ApplicationCounterLoginUsers(objApplicationCounterLoginUsers oaclu)
        {
            return tableToList<objApplicationCounterLoginUsers>(new ASPCommon().GetCounterUserList(oaclu.companyid, oaclu.tag));
        }

        public objPasswordVerification PasswordVerification(objPasswordVerification opv)
        {
            opv.Message = new ASPCommon().PasswordMatch(opv.EcryptedPasswrod, opv.Password) ? "" : "Password does not match.";
            return opv;
        }

        public objTender SaveTender(objTender ot)
        {
            ot.Success = new ASPCommon().saveTender(ServerIISDataContract.objTender_To_JSON(ot));
            ot.Message = ot.Success ? "" : "Tender is not saved.";
            return ot;
        }

        public objRegisterDevice RegisterDevice(objRegisterDevice ord)
        {
            try
            {
                DataTable dt = sqlTable("select mtr_id from mobile_tablet_register where mtr_id=@id", new SqlParameter("@id", ord.DeviceId));
                ord.Modifieddata = dt.Rows.Count > 0;
                sqlTable(ord.Modifieddata
                    ? "update mobile_tablet_register set mtr_name=@name, mtr_companyid=@cmp, mtr_rackids=@racks where mtr_id=@id"
                    : "insert into mobile_tablet_register (mtr_id, mtr_name, mtr_companyid, mtr_rackids, mtr_show_login) values (@id, @name, @cmp, @racks, 'true')",
                    new SqlParameter("@id", ord.DeviceId), new SqlParameter("@name", ord.DeviceName ?? ""),
                    new SqlParameter("@cmp", ord.CompanyID), new SqlParameter("@racks", ord.RackIds ?? ""));
                ord.Registered = true;
                ord.LoginURL = (ord.RackIds ?? "").Length > 0
                    ? "ItemPicking/itempicking.aspx?userid=0&screenid=11&deviceid=" + ord.DeviceId + "&showrackselection=0"
                    : "ItemPicking/home.aspx?userid=0&deviceid=" + ord.DeviceId;
                ord.Error = false;
                ord.Message = "";
            }
            catch (Exception ex)
            {
                ord.Error = true;
                ord.Message = ex.Message;
            }
            return ord;
        }

        public List<objCompanyRackList> CompanyRackList(objCompanyRackList ocrl)
        {
            List<objCompanyRackList> list = tableToList<objCompanyRackList>(new ASPCommon().GetCompanyRackList(ocrl));
            foreach (objCompanyRackList company in list)
            {
                company.DeviceId = ocrl.DeviceId;
                company.RackList = RackListWithDeviceMappedStatus(company.cmp_id.ToString(), ocrl.DeviceId);
            }
            return list;
        }

        public List<objRackList> RackListWithDeviceMappedStatus(string companyid, string deviceid)
        {
            return tableToList<objRackList>(new ASPCommon().GetRackListWithDeviceMappedStatus(companyid, deviceid));
        }
        #endregion
    }
}
