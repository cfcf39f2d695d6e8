/*
 * Pairs a file path with its content bytes in one settable holder; neither property checks or
 * copies its value.
 */
namespace Calleria.Tools.Common
{
    public class FileBinayArray
    {
        string fileNameWithPath;
        public string FileNameWithPath
        {
            get { return this.fileNameWithPath; }
            set { this.fileNameWithPath = value; }
        }

        byte[] fileBinary;
        public byte[] FileBinary
        {
            get { return this.fileBinary; }
            set { this.fileBinary = value; }
        }

    }
}
