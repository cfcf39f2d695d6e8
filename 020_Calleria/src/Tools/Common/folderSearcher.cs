using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calleria.Tools.Common
{
    public static class FolderSearcher
    {
        /// <summary>
        /// Get all folders matching searchPattern. The searchPattern is only valid for one single level directory,
        /// this utility provides a mechanism to search for folders in subRootDirectories. 
        /// Use "*" as parameter for unconditional wild search.
        /// </summary>
        public static List<string> GetDirectories(string path, string searchPattern = "*",
            SearchOption searchOption = SearchOption.AllDirectories)
        {
            // At a single level, access errors are not caught.
            if (searchOption == SearchOption.TopDirectoryOnly)
                return Directory.GetDirectories(path, searchPattern).ToList();

            // The list grows while it is walked, so each found folder is searched in turn. The
            // pattern applies at every level, so only matching folders are descended into: with
            // "Backup*", x\Backup1\Backup2 is found but x\Data\Backup3 is not.
            var directories = new List<string>(GetDirectories(path, searchPattern));

            for (int i = 0; i < directories.Count; i++)
                directories.AddRange(GetDirectories(directories[i], searchPattern));

            return directories;
        }

        /// <summary>
        /// A folder that denies access yields no children. Other errors propagate.
        /// </summary>
        private static List<string> GetDirectories(string path, string searchPattern)
        {
            try
            {
                return Directory.GetDirectories(path, searchPattern).ToList();
            }
            catch (System.UnauthorizedAccessException)
            {
                return new List<string>();
            }
        }
    }
}
