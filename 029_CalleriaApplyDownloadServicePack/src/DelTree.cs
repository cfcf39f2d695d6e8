using System.IO;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Deletes a folder with everything in it; the work happens in the constructor, which throws when the folder
    /// cannot be deleted (a file in use).
    /// </summary>
    public class DelTree
    {
        public DelTree(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
