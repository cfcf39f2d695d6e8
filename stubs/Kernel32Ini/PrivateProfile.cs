// Stand-in for the Windows kernel32 INI-file API (GetPrivateProfileString, WritePrivateProfileString,
// GetPrivateProfileSectionNames) that Calleria.Tools.Common.IniFile calls: a managed implementation with the same
// arguments and results, so INI files (SetupConfig.ini, Config.ini, WeighingScale.ini ...) are read and written the
// same way under Mono/Linux. Section and key names are matched without regard to case, values are trimmed and lose
// one pair of surrounding quotes, lines starting with ';' are comments; '\' in paths is taken as the directory
// separator and the file name is matched without regard to case, as on Windows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Calleria.Tools.Common
{
    static class Kernel32PrivateProfile
    {
        public static int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int size, string filePath)
        {
            List<string> lines = readLines(filePath);
            string result = null;
            if (section == null)
            {
                result = string.Join("\0", sectionNames(lines)) + "\0";
            }
            else if (key == null)
            {
                result = string.Join("\0", sectionEntries(lines, section).Select(e => e.Key)) + "\0";
            }
            else
            {
                foreach (KeyValuePair<string, string> entry in sectionEntries(lines, section))
                {
                    if (entry.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        result = entry.Value;
                        break;
                    }
                }
                if (result == null)
                {
                    result = (defaultValue ?? "").Trim();
                }
            }
            if (result.Length > size - 1)
            {
                result = result.Substring(0, Math.Max(size - 1, 0));
            }
            returnedString.Length = 0;
            returnedString.Append(result);
            return result.Length;
        }

        public static long WritePrivateProfileString(string section, string key, string value, string filePath)
        {
            if (section == null)
            {
                return 0;
            }
            string path = findFile(filePath);
            List<string> lines = readLines(filePath);
            int sectionStart = -1, sectionEnd = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string name = sectionName(lines[i]);
                if (name == null) { continue; }
                if (sectionStart >= 0) { sectionEnd = i; break; }
                if (name.Equals(section, StringComparison.OrdinalIgnoreCase)) { sectionStart = i; }
            }
            if (key == null)
            {
                if (sectionStart >= 0) { lines.RemoveRange(sectionStart, sectionEnd - sectionStart); }
            }
            else
            {
                int keyLine = -1, lastEntry = sectionStart;
                for (int i = sectionStart + 1; sectionStart >= 0 && i < sectionEnd; i++)
                {
                    KeyValuePair<string, string>? entry = keyValue(lines[i]);
                    if (entry == null) { continue; }
                    lastEntry = i;
                    if (entry.Value.Key.Equals(key, StringComparison.OrdinalIgnoreCase)) { keyLine = i; break; }
                }
                if (value == null)
                {
                    if (keyLine >= 0) { lines.RemoveAt(keyLine); }
                }
                else if (keyLine >= 0)
                {
                    lines[keyLine] = key + "=" + value;
                }
                else if (sectionStart >= 0)
                {
                    lines.Insert(lastEntry + 1, key + "=" + value);
                }
                else
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
            }
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                return 0;
            }
            File.WriteAllLines(path, lines.ToArray());
            return 1;
        }

        public static uint GetPrivateProfileSectionNames(IntPtr returnBuffer, uint size, string filePath)
        {
            string names = string.Join("\0", sectionNames(readLines(filePath)));
            if (names.Length == 0)
            {
                return 0;
            }
            names += "\0";
            byte[] bytes = Encoding.Default.GetBytes(names + "\0");
            int length = (int)Math.Min((uint)bytes.Length, size);
            Marshal.Copy(bytes, 0, returnBuffer, length);
            return (uint)Math.Min(names.Length, Math.Max((int)size - 1, 0));
        }

        static string findFile(string filePath)
        {
            string path = Path.DirectorySeparatorChar == '\\' ? filePath : filePath.Replace('\\', Path.DirectorySeparatorChar);
            if (File.Exists(path)) { return path; }
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                string name = Path.GetFileName(path);
                string match = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileName(f).Equals(name, StringComparison.OrdinalIgnoreCase));
                if (match != null) { return match; }
            }
            return path;
        }

        static List<string> readLines(string filePath)
        {
            string path = findFile(filePath);
            return File.Exists(path) ? File.ReadAllLines(path, Encoding.Default).ToList() : new List<string>();
        }

        static string sectionName(string line)
        {
            string text = line.Trim();
            if (text.StartsWith("[") && text.IndexOf(']') > 0)
            {
                return text.Substring(1, text.IndexOf(']') - 1).Trim();
            }
            return null;
        }

        static KeyValuePair<string, string>? keyValue(string line)
        {
            string text = line.Trim();
            int equal = text.IndexOf('=');
            if (text.Length == 0 || text.StartsWith(";") || equal <= 0)
            {
                return null;
            }
            string value = text.Substring(equal + 1).Trim();
            if (value.Length >= 2 && ((value[0] == '"' && value[value.Length - 1] == '"') || (value[0] == '\'' && value[value.Length - 1] == '\'')))
            {
                value = value.Substring(1, value.Length - 2);
            }
            return new KeyValuePair<string, string>(text.Substring(0, equal).Trim(), value);
        }

        static List<string> sectionNames(List<string> lines)
        {
            return lines.Select(sectionName).Where(n => n != null).ToList();
        }

        static List<KeyValuePair<string, string>> sectionEntries(List<string> lines, string section)
        {
            List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
            bool inSection = false;
            foreach (string line in lines)
            {
                string name = sectionName(line);
                if (name != null)
                {
                    inSection = name.Equals(section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                KeyValuePair<string, string>? entry = keyValue(line);
                if (inSection && entry != null)
                {
                    entries.Add(entry.Value);
                }
            }
            return entries;
        }
    }
}
