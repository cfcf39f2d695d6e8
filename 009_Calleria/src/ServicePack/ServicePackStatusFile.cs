/*
 * Manages an empty marker file, ServicePack.suc, inside AppPath\ServicePackLog. Both methods
 * create the folder if it is missing, and creating the marker first removes any earlier copy.
 */
using System.Windows.Forms;
using System.IO;
namespace Calleria.ServicePack{
	public static class ServicePackStatusFile{
		///<summary>
		/// Service Pack Status File Delete
		///</summary>
		public static void DeleteServiceStatusFile(string AppPath){
			if(!Directory.Exists(AppPath + @"\ServicePackLog")){Directory.CreateDirectory(AppPath + @"\ServicePackLog");}
			string statusFilePath = AppPath + @"\ServicePackLog\ServicePack.suc";
			try{
				// Delete failures, such as a locked file, are swallowed so the caller carries on.
				if(File.Exists(statusFilePath)){File.Delete(statusFilePath);}
			}
			catch{}		
		}

		///<summary>
		/// Service Pack Status File Create
		///</summary>
		public static void createServiceStatusFile(string AppPath){
			DeleteServiceStatusFile(AppPath);
			if(!Directory.Exists(AppPath + @"\ServicePackLog")){Directory.CreateDirectory(AppPath + @"\ServicePackLog");}
			string statusFilePath = AppPath + @"\ServicePackLog\ServicePack.suc";
			// CreateText opens a writer, and disposing it at once leaves an empty, closed file.
			File.CreateText(statusFilePath).Dispose();
		}
	}
}
