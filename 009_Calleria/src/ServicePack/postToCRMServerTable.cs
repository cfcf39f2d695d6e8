/*
 * Reports a service pack result unless the decrypted registration record marks the install as a
 * demo tool. It zips the ServicePackLog folder and builds a description of machine role, outcome
 * and time. When the internet is reachable it posts the record as JSON to the CRM server. It then
 * inserts the JSON and the zip bytes into post_to_crm_server with status "C" if the server
 * reported no error, or "P" otherwise. Problems are collected in a string and written to
 * AutoServicePackUpload.log in the log folder.
 */
using System;
using System.IO;
using Calleria.Tools.Common;
using System.Data.SqlClient;
using System.Data;

using GarreDor.Common;

using Calleria;
using Calleria.Activation;
namespace Calleria.ServicePack{
	public static class postToCRMServerTable{
		/// <summary>
		/// CustomerId must parse as a 64-bit integer. Otherwise Convert throws inside the outer
		/// try, the insert is skipped and the error is logged.
		/// </summary>
		public static void recordInsert(string ApplicationPath, decimal currentVersion, decimal patchVersion, string CustomerId, bool servicePackStatus){
			bool DemoTool = false;
			// Any failure reading, decrypting or parsing the registration leaves DemoTool false,
			// so reporting still goes ahead.
			try{
				GlobalVariables.ReadINI();
				SqlConnection Con = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
				Con.Open();
				SqlCommand cmd = new SqlCommand("select rm_data from registration_master", Con);
				cmd.CommandTimeout = 0;
				cmd.CommandType = CommandType.Text;
				
				Object responce = cmd.ExecuteScalar();
				cmd.Dispose();
				Con.Close();
				Con.Dispose();
				// A missing or empty rm_data value also keeps DemoTool false.
				if(responce != null && responce.ToString().Length > 0){
					responce = CryptoEngineForLicense.Decrypt(responce.ToString());
					Calleria.Activation.objActivationResponce objObjActivationResponce = Calleria.Activation.CRMDataContract.json_To_objActivationResponce(responce.ToString());
					DemoTool = objObjActivationResponce.DemoTool;
					
				}
			}
			catch{}
			if(!DemoTool){
				string Error = "";
				string SourcePath = ApplicationPath + @"\ServicePackLog";
				string DestinationPath = ApplicationPath + @"\Zip";
				string ZipFileName = ApplicationPath + @"\ServicePackLog.zip";
				try{
					// Removing the previous archive keeps a stale zip from being uploaded when
					// compression fails or the folder is empty.
					try{
						if(File.Exists(ZipFileName)){
							File.Delete(ZipFileName);
						}
					}
					catch(Exception excpDll){
						Error = "Zip File Delete Error Is " + ExceptionTrace.Trace(excpDll) + Environment.NewLine;
					}

					if(Directory.Exists(SourcePath)){
						DirectoryInfo di = new DirectoryInfo(SourcePath);
						// Compression runs only when the folder holds files. Otherwise files stays
						// null and the insert stores DBNull.
						if(di.GetFiles().Length > 0){
							try{
								sevenZip.zip(DestinationPath, ZipFileName, SourcePath, "*.*", false);
							}
							catch(Exception excpDll){
								Error = Error + "Log File Compressed Error Is " + ExceptionTrace.Trace(excpDll) + Environment.NewLine;
							}
						}
					}

					byte[] files = null;
					if(File.Exists(ZipFileName)){
						FileStream fs = new FileStream(ZipFileName, FileMode.Open, FileAccess.Read);
						BinaryReader br = new BinaryReader(fs);
						files = br.ReadBytes((int)fs.Length);
						br.Close();
						fs.Close();
					}

					string PcName = Environment.MachineName + " Is Server";
					if(!GlobalVariables.IsServer){
						PcName = Environment.MachineName + " Is Client";
					}
					
					if(servicePackStatus){
						PcName += " Service Pack Success.";
					}
					else{
						PcName += " Service Pack Failed.";
					}
					
					// HH together with tt gives 24-hour time followed by an AM/PM marker.
					PcName += " Applied Date " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss tt");
					
					if(Error.Length > 0){
						PcName = PcName + Environment.NewLine + Error;
					}
					objCRM_RFCRData objData = new objCRM_RFCRData {
						PostId = 0,
						CustomerId = Convert.ToInt64(CustomerId),
						FromVersion = currentVersion.ToString(),
						ToVersion = patchVersion.ToString(),
						Category = "Service Pack",
						PostingCategoryStatus = servicePackStatus,
						Server = GlobalVariables.IsServer,
						Description = PcName,
						RefrenceData = null,
						Error = false,
						Message = ""
					};

					string JSON_Data = CRMDataContract.objCRM_RFCRData_To_JSON(objData);
					// This starts as true, so having no internet or getting an empty reply records
					// status "P".
					bool isError = true;
					if(InternetCommon.IsInternetAvailable()){
						string returnObjData = CRMServerRequest.crmRFCRData(JSON_Data, true);
						
						if(returnObjData.Length > 0){
                            objCRM_RFCRData responseData = CRMDataContract.json_To_objCRM_RFCRData(returnObjData);
							isError = responseData.Error;
							long postid = responseData.PostId;
						}
					}

					SqlConnection Con = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
					Con.Open();
					SqlCommand cmd = new SqlCommand("insert into post_to_crm_server (ptcs_satus, ptcs_files, ptcs_data) values(@ptcs_satus, @ptcs_files, @ptcs_data)", Con);
					cmd.CommandTimeout = 0;
					cmd.CommandType = CommandType.Text;
					if(isError){
						cmd.Parameters.Add("@ptcs_satus", SqlDbType.VarChar, 5).Value = "P";
					}
					else{
						cmd.Parameters.Add("@ptcs_satus", SqlDbType.VarChar, 5).Value = "C";
					}
					// When there is no zip, the size is -1 and the value is DBNull.
					cmd.Parameters.Add("@ptcs_files", SqlDbType.VarBinary, files != null ? files.Length : -1).Value = files != null ? (object)files : DBNull.Value;
                    cmd.Parameters.Add("@ptcs_data", SqlDbType.VarChar, JSON_Data.Length).Value = JSON_Data;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					Con.Close();
					Con.Dispose();
				}
				catch(Exception e){
					// An exception here skips the remaining steps, including the insert, and its
					// trace is appended to the earlier errors.
					Error = Error + "Error :: " + ExceptionTrace.Trace(e);
				}

				try{
					if(Error.Length > 0){
						// The log is written into the folder that gets zipped, so a later run
						// would include it in its archive.
						File.WriteAllText(SourcePath + @"\AutoServicePackUpload.log", Error);
					}
				}
				catch{}
			}
		}
	}
}
