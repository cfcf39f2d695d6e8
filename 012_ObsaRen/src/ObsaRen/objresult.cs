/*
 * Defines data contracts for a backup download response, a server disk free space check and a
 * client backup download status. Each is a property bag with no logic, filled and read by whatever
 * code serializes it. The first two pair a bool Error with a Message string.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace ObsaRen
{
    [DataContract]
    public class objDownloadBackupFileResponce
    {
        [DataMember(Name = "SystemUniqueID")]
        public string SystemUniqueID { get; set; }

        [DataMember(Name = "SystemName")]
        public string SystemName { get; set; }

        [DataMember(Name = "URL")]
        public string URL { get; set; }

        [DataMember(Name = "BackupURL")]
        public string BackupURL { get; set; }


        /// <summary>
        /// AllowDownload, DownloadStarted and DownloadCompleted are independent bools. Nothing here
        /// keeps them consistent, so any order between them is up to the code that sets them.
        /// </summary>
        [DataMember(Name = "AllowDownload")]
        public bool AllowDownload { get; set; }

        [DataMember(Name = "DownloadStarted")]
        public bool DownloadStarted { get; set; }

        [DataMember(Name = "DownloadCompleted")]
        public bool DownloadCompleted { get; set; }

        [DataMember(Name = "Error")]
        public bool Error { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    [DataContract]
    public class objServerDiskFreeSpaceCheck
    { 
        /// <summary>
        /// Stored as a double with no unit given in the code, so comparisons against it depend on
        /// the unit the producer chose.
        /// </summary>
        [DataMember(Name = "MinimumDiskFreeSpace")]
        public double MinimumDiskFreeSpace { get; set; }

        [DataMember(Name = "DiskFreeSpacePopupStoppedForAllClient")]
        public bool DiskFreeSpacePopupStoppedForAllClient { get; set; }

        [DataMember(Name = "PopupMessage")]
        public string PopupMessage { get; set; }

        [DataMember(Name = "Error")]
        public bool Error { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    [DataContract]
    public class objClientBackupDownloadStatus
    {
        [DataMember(Name = "PopupMessage")]
        public string PopupMessage { get; set; }

        [DataMember(Name = "ExceptionObj")]
        public System.Exception ExceptionObj { get; set; }
         
    }
}
