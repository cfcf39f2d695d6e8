/*
 * Packages an application's ServicePack folder into a zip and stores it as one binary row in SQL
 * Server. An auto patch is stored with its version and a hot service pack with a system ID. Upload
 * first copies its arguments into static fields, so each call overwrites the last call's values.
 * Auto mode stops when the stored version already equals the patch version. Otherwise it removes
 * items not shipped, compresses the rest, replaces the stored pack in one transaction and deletes
 * the zip, logging each step to the PatchLog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using Calleria.Activation;
using GarreDor.Common;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Net.Sockets;
using System.Diagnostics;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using Calleria.Tools.Common;
using Calleria.ServicePack;

public static class UploadServicePack
{
    static String _ApplicationPath = String.Empty;
    static Decimal _currentVersion;
    static Decimal _patchVersion;
    static RichTextBox _rtb_log;
    static IniParser _parser;
    static ProgressBar _ProgressBar;
    static PatchLog _PatchLog;
    static String _ServerSystemID = String.Empty;
   
    /// <summary>
    /// hotsp selects the hot path, which skips the version check. The early exits below log and
    /// return without throwing, so the caller learns of them only from the log.
    /// </summary>
    public static void Upload(PatchLog PatchLogObj, String ApplicationPath, Decimal currentVersion, Decimal patchVersion, RichTextBox rtb_log, ProgressBar progressBar, Boolean hotsp, String sqlconnection, String ServerSystemID)
    {
        try
        {
            _ServerSystemID = ServerSystemID;
            _PatchLog = PatchLogObj;
            _ApplicationPath = ApplicationPath;
            _currentVersion = currentVersion;
            _patchVersion = patchVersion;
            _rtb_log = rtb_log;
            _ProgressBar = progressBar;

            if (hotsp)
            {
                _PatchLog.write("Started Hot Service Pack Uploading....", false, false);
            }
            else
            {
                _PatchLog.write("Started Auto Patch Service Pack Uploading....", false, false);
            }

            SqlConnection con = null;
            SqlCommand cmd = null;
            object objDateResult;
            Decimal dbDateDecimal;

            if (!hotsp)
            {
                con = new SqlConnection(sqlconnection);
                con.Open();
                cmd = new SqlCommand("select aspf_version from auto_service_pack_files", con);
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.Text;
                // ExecuteScalar gives the first column of the first row; with no row it is null
                // and counts as 0. A stored 5.2 against a patch of 5.2 means nothing else runs.
                objDateResult = cmd.ExecuteScalar();
                cmd.Dispose();
                con.Close();
                con.Dispose();

                dbDateDecimal = new Decimal(0);
                objDateResult = (objDateResult == null ? "0" : objDateResult);
                objDateResult = (objDateResult.Equals("") ? "0" : objDateResult);
                dbDateDecimal = Convert.ToDecimal(objDateResult.ToString());

                if (dbDateDecimal.Equals(_patchVersion))
                {
                    _PatchLog.write("Auto Patch Service Pack Already Uploaded.", true, false);
                    return;
                }
            }

            String folderPath = _ApplicationPath + "\\" + "Zip";
            // With C:\App and patch 5.2 this is C:\App\5.2ASP.zip, with the decimal formatted in
            // the current culture.
            String zipPath = _ApplicationPath + "\\" + _patchVersion + "ASP.zip";

            _PatchLog.write("Started Delete Process Excluded Files For Client", false, false);
            /**************************** Delete Unused In Installation *******************************/
            _PatchLog.write("Started Script Folder Delete", false, false);
            // Each removal has its own try, so a missing folder or locked file is skipped and the
            // rest still run. They happen before compression, so those items stay out of the zip.
            try
            {
                Directory.Delete(_ApplicationPath + "\\ServicePack\\Scripts", true);
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed Script Folder Deleted", true, false);

            _PatchLog.write("Started wosscript Folder Delete", false, false);
            try
            {
                Directory.Delete(_ApplicationPath + "\\ServicePack\\wosscript", true);
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed wosscript Folder Deleted", true, false);

            _PatchLog.write("Started Biznsnow Script Folder Delete", false, false);
            try
            {
                Directory.Delete(_ApplicationPath + "\\ServicePack\\biznsnowscript", true);
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed Biznsnow Script Folder Deleted", true, false);

            _PatchLog.write("Started Profile Import Folder Delete", false, false);
            try
            {
                Directory.Delete(_ApplicationPath + "\\ServicePack\\ProfileImport", true);
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed Profile Import Folder Deleted", true, false);

            _PatchLog.write("Started WOServicePack File Delete", false, false);
            try
            {
                File.Delete(_ApplicationPath + "\\ServicePack\\WOServicePack.exe");
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed WOServicePack File Deleted", true, false);
            
            _PatchLog.write("Started WRServicePack File Delete", false, false);
            try
            {
                File.Delete(_ApplicationPath + "\\ServicePack\\WRServicePack.exe");
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed WRServicePack File Deleted", true, false);

            _PatchLog.write("Started BiznsNowServicePack File Delete", false, false);
            try
            {
                File.Delete(_ApplicationPath + "\\ServicePack\\BiznsNowServicePack.exe");
            }
            catch (Exception ex)
            {

            }
            _PatchLog.write("Completed BiznsNowServicePack File Deleted", true, false);
            _PatchLog.write("Completed Delete Process Excluded Files For Client", true, false);

            _PatchLog.write("Started Service Pack Files Compressing.....", false, false);
            try
            {
                // A compression failure logs and returns before the database is touched.
                sevenZip.zip(folderPath, zipPath, _ApplicationPath + "\\ServicePack", "*.*", true);
            }
            catch (Exception ex)
            {
                _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Error " + ExceptionTrace.Trace(ex), true, false);
                return;
            }
            _PatchLog.write("Checking Service Pack Compressed File", false, false);
            if (!File.Exists(zipPath))
            {
                _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Service Pack Compressed File Not Found In " + _ApplicationPath, true, false);
                return;
            }
            _PatchLog.write("Completed Service Pack Compressed File Checking.", true, false);
            _PatchLog.write("Started Service Pack File Uploading Process", false, false);

            // The whole zip is read into memory because it is sent as a single VarBinary
            // parameter.
            FileStream fstream = new FileStream(zipPath, FileMode.Open, FileAccess.Read);
            BinaryReader br1 = new BinaryReader(fstream);
            Byte[] imgbyte = br1.ReadBytes((Int32)fstream.Length);
            br1.Close();
            fstream.Close();

            con = new SqlConnection(sqlconnection);
            con.Open();
            // Both tables are cleared on every upload, whichever mode is chosen, so only one pack
            // is ever stored at a time. The truncates and the insert share one transaction, so a
            // failed insert leaves the previous pack in place.
            SqlTransaction tran = con.BeginTransaction();
            try
            {
            cmd = new SqlCommand("truncate table hot_service_pack_applied_system", con, tran);
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
            cmd.Dispose();

            cmd = new SqlCommand("truncate table auto_service_pack_files", con, tran);
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
            cmd.Dispose();

            if (hotsp)
            {
                cmd = new SqlCommand("insert into hot_service_pack_applied_system(hspas_systemid, hspas_isserver, hspas_applied, hspas_created_date, hspas_files) values(@hspas_systemid,1,1,getdate(),@hspas_files)", con, tran);
                // The row also sets the server and applied flags to 1 and takes its date from the
                // database server's clock; an empty ServerSystemID is replaced by
                // NewVersionSystemID.
                cmd.Parameters.Add("@hspas_systemid", SqlDbType.VarChar, 500).Value = (_ServerSystemID.Equals(String.Empty) ? NewVersionSystemID.get() : _ServerSystemID);
                cmd.Parameters.Add("@hspas_files", SqlDbType.VarBinary, imgbyte.Length).Value = imgbyte;
            }
            else
            {
                cmd = new SqlCommand("insert into auto_service_pack_files(aspf_version, aspf_files) values(@aspf_version, @aspf_files)", con, tran);
                // The version is stored as a SQL float; the next auto upload reads it back through
                // Convert.ToDecimal for the equality check above.
                cmd.Parameters.Add("@aspf_version", SqlDbType.Float, 50).Value = _patchVersion;
                cmd.Parameters.Add("@aspf_files", SqlDbType.VarBinary, imgbyte.Length).Value = imgbyte;
            }

            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            tran.Commit();
            }
            catch
            {
                // Rolling back restores both truncated tables; the error then goes to the outer
                // handler, which logs it and throws again.
                tran.Rollback();
                con.Dispose();
                throw;
            }
            con.Close();
            con.Dispose();
            _PatchLog.write("Process Completed", true, false);

            // The zip is deleted only after a commit; paths that return or throw earlier leave it
            // on disk.
            if (File.Exists(zipPath))
            {
                _PatchLog.write("Service Pack Compressed File Deleting.....", false, false);
                File.Delete(zipPath);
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
            // Every failure not handled above is logged with its trace under the mode's message
            // and rethrown.
            if (hotsp)
            {
                _PatchLog.write("Not Completed Hot Patch Service Pack Upload. Due To Error " + ExceptionTrace.Trace(ex), true, false);
            }
            else
            {
                _PatchLog.write("Not Completed Auto Patch Service Pack Upload. Due To Error " + ExceptionTrace.Trace(ex), true, false);
            }

            throw ex;
        }
    }
}
