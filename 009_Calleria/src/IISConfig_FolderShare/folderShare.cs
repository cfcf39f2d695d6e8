using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Calleria.IISConfig_FolderShare
{
    /// <summary>
    /// Folder permissions for the install folder: gives a Windows account group modify rights on the folder and
    /// everything under it (the web application and the services write there). Windows ACLs; where the platform
    /// has none the call throws, as its callers expect.
    /// </summary>
    public static class folderShare
    {
        public enum shareAccountGroup
        {
            AUTHENTICATED_USERS,
            NETWORK_SERVICE
        }

        public static void createFolderGroupSecurity(shareAccountGroup accountGroup, string folderPath)
        {
            SecurityIdentifier sid = new SecurityIdentifier(accountGroup == shareAccountGroup.AUTHENTICATED_USERS ? WellKnownSidType.AuthenticatedUserSid : WellKnownSidType.NetworkServiceSid, null);
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
            DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();
            directorySecurity.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.Modify,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            directoryInfo.SetAccessControl(directorySecurity);
        }
    }
}
