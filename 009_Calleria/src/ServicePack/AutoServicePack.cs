/*
 * Packages the ServicePack folder under an application path into a zip and stores it as the single
 * service pack in the database, either as a versioned automatic pack or as a hot pack tagged with
 * a system id. Upload is the only entry point. It copies its arguments into static fields, so each
 * call overwrites the previous call's values. For an automatic pack it first skips the work if the
 * same version is already stored. It then removes client-excluded items, compresses, reads the zip
 * into memory, swaps the table contents inside one transaction, and deletes the zip.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using System.IO.Compression;
using System.Data.SqlClient;
using GarreDor.Common;
using Calleria.Tools.Common;
using Calleria.Activation;
using GarreDor.Utilities;
using Calleria.IISConfig_FolderShare;
using System.DirectoryServices;
using Microsoft.Build.Utilities;
using System.Diagnostics;
using System.ServiceProcess;
using Newtonsoft.Json;

namespace Calleria.ServicePack
{
    public static class AutoServicePack
    {
        private static string _ApplicationPath;
        private static decimal _currentVersion;
        private static decimal _patchVersion;
        private static System.Windows.Forms.RichTextBox _logText;
        private static GarreDor.Common.IniParser _parser;
        private static System.Windows.Forms.ProgressBar _ProgressBar;
        private static PatchLog _PatchLog;

        /// <summary>
        /// Every failure is logged through the patch log and never rethrown to the caller. The
        /// hotsp flag selects the hot-pack path and its log wording.
        /// </summary>
        public static void Upload(PatchLog PatchLogObj, String ApplicationPath, decimal currentVersion, decimal patchVersion, System.Windows.Forms.RichTextBox logText, System.Windows.Forms.ProgressBar progressBar, bool hotsp)
        {
            try
            {
                _PatchLog = PatchLogObj;
        
                _ApplicationPath = ApplicationPath;
                _currentVersion = currentVersion;
                _patchVersion = patchVersion;
                _logText = logText;
                _ProgressBar = progressBar;

                if (hotsp)
                {
                    _PatchLog.write("Started Hot Service Pack Uploading....",false, false);
                }
                else
                {
                    _PatchLog.write("Started Auto Patch Service Pack Uploading....",false, false);
                }

                // Only automatic packs are version-checked. A hot pack is always re-uploaded.
                if(!hotsp)
                {
                    SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                    conn.Open();
                    // ExecuteScalar returns the first column of the first row, or null when the
                    // table is empty, which leaves asp at 0.
                    SqlCommand sqlcom = new SqlCommand("select aspf_version from auto_service_pack_files", conn);
                    sqlcom.CommandTimeout = 0;
                    sqlcom.CommandType = CommandType.Text;
                    object uploadedVersion = sqlcom.ExecuteScalar();
                    sqlcom.Dispose();

                    conn.Close();
                    conn.Dispose();

                    decimal asp = 0;

                    if (uploadedVersion != null)
                    {
                        asp = Converted.convertStringToDecimal(uploadedVersion.ToString());
                    }

                    // decimal.Equals compares by value, so a stored 5.2 read back as "5.2" matches
                    // a patchVersion of 5.20. The method then returns before anything is deleted
                    // or compressed.
                    if (asp.Equals(_patchVersion))
                    {
                        _PatchLog.write("Auto Patch Service Pack Already Uploaded.", true, false);
                        return;
                    }
                }

                String Root = _ApplicationPath + "\\Zip";
                // The path is the application path plus the version and "ASP.zip", for example
                // C:\App with 5.2 gives C:\App\5.2ASP.zip. The decimal is formatted with the
                // current culture, so a comma-separator culture yields 5,2ASP.zip.
                String ZipFilePath =  String.Format("{0}\\{1}ASP.zip", _ApplicationPath, _patchVersion);

                _PatchLog.write("Started Delete Process Excluded Files For Client", false, false);

                _PatchLog.write("Started Script Folder Delete", false, false);

                // These scripts and executables are removed from the ServicePack folder before
                // compression so they are not packed. Each removal swallows its own exception, so
                // a missing folder or file does not stop the upload. The matching "Completed" line
                // is logged even when the removal failed.
                try
                {
                    Directory.Delete(_ApplicationPath + "\\ServicePack\\Scripts", true);
                }
                catch
                {
                }
                
                _PatchLog.write("Completed Script Folder Deleted", true, false);

                _PatchLog.write("Started wosscript Folder Delete", false, false);

                try
                {
                    Directory.Delete(_ApplicationPath + "\\ServicePack\\wosscript", true);
                }
                catch
                {
                }

                _PatchLog.write("Completed wosscript Folder Deleted", true, false);

                _PatchLog.write("Started WOServicePack File Delete", false, false);
                try
                {
                    File.Delete(_ApplicationPath + "\\ServicePack\\WOServicePack.exe");
                }
                catch
                {
                }
                _PatchLog.write("Completed WOServicePack File Deleted", true, false);

                _PatchLog.write("Started WRServicePack File Delete", false, false);
                try
                {
                    File.Delete(_ApplicationPath + "\\ServicePack\\WRServicePack.exe");
                }
                catch
                {
                }

                _PatchLog.write("Completed WRServicePack File Deleted", true, false);

                _PatchLog.write("Completed Delete Process Excluded Files For Client", true, false);

                _PatchLog.write("Started Service Pack Files Compressing.....", false, false);

                try
                {
                    // A compression failure is logged here and returns directly, so the outer
                    // catch and its hot/auto wording are not used for this case.
                    Calleria.Tools.Common.sevenZip.zip(Root, ZipFilePath, _ApplicationPath + "\\ServicePack", "*.*", true);
                }
                catch (Exception ex)
                {
                    _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Error " + Calleria.Tools.Common.ExceptionTrace.Trace(ex), true, false);
                    return;
                }
                
                _PatchLog.write("Checking Service Pack Compressed File", false, false);
                // The zip's existence is checked separately because compression can end without an
                // exception and still not produce the expected file.
                if (!File.Exists(ZipFilePath))
                {
                    _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Service Pack Compressed File Not Found In " + _ApplicationPath, true, false);
                    return;
                }
                _PatchLog.write("Completed Service Pack Compressed File Checking.", true, false);

                _PatchLog.write("Started Service Pack File Uploading Process", false, false);
                // The whole zip is loaded into memory. Casting the length to int requires the file
                // to be smaller than int.MaxValue bytes.
                FileStream filestr = new FileStream(ZipFilePath, FileMode.Open, FileAccess.Read);
                BinaryReader Br = new BinaryReader(filestr);
                byte[] bdata = Br.ReadBytes((int)filestr.Length);
                Br.Close();
                filestr.Close();

                // A new connection is opened for the write, independent of the one used for the
                // version check.
                SqlConnection conn2 = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                conn2.Open();
                // Both tables are emptied on either path, so only one pack is stored at a time (an
                // automatic client switches to a stored hot pack). The truncates and the insert share
                // one transaction, so a failed insert leaves the previous contents in place.
                SqlTransaction tran2 = conn2.BeginTransaction();
                SqlCommand Com2 = new SqlCommand("truncate table hot_service_pack_applied_system", conn2, tran2);
                try
                {
                    Com2.CommandTimeout = 0;
                    Com2.ExecuteNonQuery();
                    Com2.Dispose();

                    Com2 = new SqlCommand("truncate table auto_service_pack_files", conn2, tran2);
                    Com2.CommandTimeout = 0;
                    Com2.ExecuteNonQuery();
                    Com2.Dispose();

                    if (hotsp)
                    {
                        Com2 = new SqlCommand("insert into hot_service_pack_applied_system(hspas_systemid, hspas_isserver, hspas_applied, hspas_created_date, hspas_files) values(@hspas_systemid,1,1,getdate(),@hspas_files)", conn2, tran2);
                        // The hot row is stored with the server and applied flags set to 1 and the
                        // database server's current time.
                        Com2.Parameters.Add("@hspas_systemid", SqlDbType.VarChar, 500).Value = NewVersionSystemID.get();
                        Com2.Parameters.Add("@hspas_files", SqlDbType.VarBinary, bdata.Length).Value = bdata;
                    }
                    else
                    {
                        Com2 = new SqlCommand("insert into auto_service_pack_files(aspf_version, aspf_files) values(@aspf_version, @aspf_files)", conn2, tran2);
                        // The version is written as a SQL float and later read back as text and
                        // converted to decimal for the equality check above.
                        Com2.Parameters.Add("@aspf_version", SqlDbType.Float, 50).Value = _patchVersion;
                        Com2.Parameters.Add("@aspf_files", SqlDbType.VarBinary, bdata.Length).Value = bdata;
                    }


                    Com2.CommandTimeout = 0;
                    Com2.ExecuteNonQuery();
                    Com2.Dispose();
                    tran2.Commit();
                }
                catch
                {
                    tran2.Rollback();
                    conn2.Dispose();
                    throw;
                }

                conn2.Close();
                conn2.Dispose();
                _PatchLog.write("Process Completed", true, false);

                // The zip is deleted only after the commit has succeeded. Its stored copy in the
                // database is now the only one.
                if (File.Exists(ZipFilePath))
                {
                    _PatchLog.write("Service Pack Compressed File Deleting.....", false, false);
                    File.Delete(ZipFilePath);
                    _PatchLog.write("Service Pack Compressed File Deleted", true, false);
                }
                
          

                if (hotsp)
                {
                    _PatchLog.write("Completed Hot Patch Service Pack Uploaded.", true, false);
                }
                else
                {
                    _PatchLog.write("Completed Auto Patch Service Pack Uploaded.", true, false);
                }
            }
            catch (Exception ex)
            {
                if(hotsp)
                {
                    _PatchLog.write("Not Completed Hot Patch Service Pack Upload. Due To Error " + Calleria.Tools.Common.ExceptionTrace.Trace(ex), true, false);
                }
                else
                {
                    _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Error " + Calleria.Tools.Common.ExceptionTrace.Trace(ex), true, false);
                }
            }
        }


    }
}
