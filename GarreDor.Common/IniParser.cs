using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GarreDor.Common
{
    /// <summary>
    /// Reads and writes an INI file: [Section] headers followed by key=value lines. Section and
    /// key names match without regard to case; lines starting with ';' are comments. A missing
    /// file reads as empty and is created by SaveSettings.
    /// </summary>
    public partial class IniParser
    {
        private class SectionData
        {
            public string Name;
            public List<string> Keys = new List<string>();
            public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        private readonly string iniFilePath;
        private readonly List<SectionData> sections = new List<SectionData>();

        public IniParser(string iniPath)
        {
            iniFilePath = iniPath;
            if (!File.Exists(iniPath))
            {
                return;
            }

            SectionData current = null;
            foreach (string rawLine in File.ReadAllLines(iniPath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = FindSection(line.Substring(1, line.Length - 2).Trim(), true);
                    continue;
                }
                if (current == null)
                {
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    SetValue(current, line, null);
                }
                else
                {
                    SetValue(current, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                }
            }
        }

        private SectionData FindSection(string sectionName, bool create)
        {
            foreach (SectionData section in sections)
            {
                if (string.Equals(section.Name, sectionName, StringComparison.OrdinalIgnoreCase))
                {
                    return section;
                }
            }
            if (!create)
            {
                return null;
            }
            SectionData added = new SectionData();
            added.Name = sectionName;
            sections.Add(added);
            return added;
        }

        private static void SetValue(SectionData section, string key, string value)
        {
            if (!section.Values.ContainsKey(key))
            {
                section.Keys.Add(key);
            }
            section.Values[key] = value;
        }

        /// <summary>The value of the key, or null when the section or key is not there.</summary>
        public string GetSetting(string sectionName, string settingName)
        {
            SectionData section = FindSection(sectionName, false);
            string value;
            if (section != null && section.Values.TryGetValue(settingName, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>The keys of the section in file order; empty when there is no such section.</summary>
        public string[] EnumSection(string sectionName)
        {
            SectionData section = FindSection(sectionName, false);
            return section == null ? new string[0] : section.Keys.ToArray();
        }

        /// <summary>Adds the key or replaces its value; SaveSettings writes it to the file.</summary>
        public void AddSetting(string sectionName, string settingName, string settingValue)
        {
            SetValue(FindSection(sectionName, true), settingName, settingValue);
        }

        /// <summary>Writes every section back to the file the parser was opened on.</summary>
        public void SaveSettings()
        {
            StringBuilder text = new StringBuilder();
            foreach (SectionData section in sections)
            {
                text.Append("[" + section.Name + "]\r\n");
                foreach (string key in section.Keys)
                {
                    string value = section.Values[key];
                    text.Append(value == null ? key : key + "=" + value);
                    text.Append("\r\n");
                }
                text.Append("\r\n");
            }
            File.WriteAllText(iniFilePath, text.ToString());
        }
    }
}
