/*
 * Reads and writes an INI file through the profile-string functions, which wrap
 * Kernel32PrivateProfile. The constructor fixes an absolute file path. Both the file name and the
 * default section come from the executing assembly's name, so calls without a section use that
 * section. The deletions are writes with null values, and KeyExists is a Read that checks the
 * length. GetSectionNames reads the raw double-null-terminated block of names and splits it into
 * an array.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace Calleria.Tools.Common
{
    class IniFile
    {

        /// <summary>
        /// Absolute path set once in the constructor and used by every call.
        /// </summary>
        string Path;
        /// <summary>
        /// Assembly name, used as the default file name and as the default section whenever Section
        /// is null.
        /// </summary>
        string EXE = Assembly.GetExecutingAssembly().GetName().Name;

        // kernel32's INI-file API, through its managed stand-in (stubs/Kernel32Ini) so it works under Mono too.
        static long WritePrivateProfileString(string Section, string Key, string Value, string FilePath) { return Kernel32PrivateProfile.WritePrivateProfileString(Section, Key, Value, FilePath); }

        static int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath) { return Kernel32PrivateProfile.GetPrivateProfileString(Section, Key, Default, RetVal, Size, FilePath); }

        private static uint
        GetPrivateProfileSectionNames(
            IntPtr pszReturnBuffer,
            uint nSize,
            string lpFileName) { return Kernel32PrivateProfile.GetPrivateProfileSectionNames(pszReturnBuffer, nSize, lpFileName); }

        public IniFile(string IniPath = null)
        {
            // Without an argument the path is "<assembly name>.ini". FileInfo resolves a relative
            // path against the current working directory at construction time.
            Path = new FileInfo(IniPath ?? EXE + ".ini").FullName.ToString();
        }

        public string Read(string Key, string Section = null)
        {
            // The buffer and the Size argument are both 255. A missing key comes back as the empty
            // default string.
            var RetVal = new StringBuilder(255);
            GetPrivateProfileString(Section ?? EXE, Key, "", RetVal, 255, Path);
            return RetVal.ToString();
        }

        public void Write(string Key, string Value, string Section = null)
        {
            WritePrivateProfileString(Section ?? EXE, Key, Value, Path);
        }

        public void DeleteKey(string Key, string Section = null)
        {
            // Passing a null value removes the key, which is the profile API's convention.
            Write(Key, null, Section ?? EXE);
        }

        public void DeleteSection(string Section = null)
        {
            // A null key and a null value together remove the whole section.
            Write(null, null, Section ?? EXE);
        }

        public bool KeyExists(string Key, string Section = null)
        {
            // A key that exists with an empty value also reports false.
            return Read(Key, Section).Length > 0;
        }


        public string[] GetSectionNames()
        {
            // The buffer is 32767 bytes, passed to the function as its size.
            var returnBufferSize = 32767;
            IntPtr pReturnBuffer = Marshal.AllocCoTaskMem(returnBufferSize);

            var getSectionResult = GetPrivateProfileSectionNames(
                pReturnBuffer,
                (uint)returnBufferSize,
                Path);
            // A file with no sections returns null, not an empty array.
            if (getSectionResult == 0)
            {
                return null;
            }
            // The count returned excludes the final terminator. For sections A and B the block
            // "A\0B\0" gives a count of 4.
            var result = Marshal.PtrToStringAnsi(pReturnBuffer, (int)getSectionResult).ToString();
            Marshal.FreeCoTaskMem(pReturnBuffer);
            char[] charReplace = new char[1];
            // A new one-element char array holds '\0', which is the separator. Dropping the
            // trailing '\0' turns "A\0B\0" into "A\0B", which splits into ["A","B"].
            return result.Substring(0, result.Length - 1).Split(charReplace);
        }

    }
}
