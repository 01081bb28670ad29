using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dravenex.Utilities
{
    /// <summary>
    /// The Windows profile (INI file) functions, done in managed code: sections in [brackets],
    /// entries key=value, names matched without regard to case, lines starting with ';' ignored.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Names of the sections of the file, in file order; none if there is no file.
        /// </summary>
        public static string[] GetIniSections(string fileName)
        {
            List<string> sections = new List<string>();
            foreach (string line in ReadLines(fileName))
            {
                string section = SectionName(line);
                if (section != null && !sections.Exists(s => Same(s, section)))
                    sections.Add(section);
            }
            return sections.ToArray();
        }

        /// <summary>
        /// Keys of the entries of a section, in file order.
        /// </summary>
        public static string[] GetIniEntries(string fileName, string section)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, string> entry in Entries(fileName, section))
                if (!keys.Exists(k => Same(k, entry.Key)))
                    keys.Add(entry.Key);
            return keys.ToArray();
        }

        /// <summary>
        /// Value of an entry (without enclosing quotes), or the default when there is none.
        /// </summary>
        public static string GetIniString(string fileName, string section, string key, string defaultValue)
        {
            foreach (KeyValuePair<string, string> entry in Entries(fileName, section))
            {
                if (Same(entry.Key, key))
                {
                    string value = entry.Value;
                    if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                        value = value.Substring(1, value.Length - 2);
                    return value;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The entries (key, value) of a section, in file order.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Entries(string fileName, string section)
        {
            bool inSection = false;
            foreach (string line in ReadLines(fileName))
            {
                string name = SectionName(line);
                if (name != null)
                {
                    inSection = Same(name, section);
                    continue;
                }
                string key, value;
                if (inSection && SplitEntry(line, out key, out value))
                    yield return new KeyValuePair<string, string>(key, value);
            }
        }

        /// <summary>
        /// Sets an entry: replaces its line, or adds it at the end of its section, or adds the
        /// section at the end of the file (creating the file).
        /// </summary>
        public static void WriteIniString(string fileName, string section, string key, string value)
        {
            List<string> lines = new List<string>(ReadLines(fileName));
            string entry = key + "=" + value;
            int sectionStart = -1, insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string name = SectionName(lines[i]);
                if (name != null)
                {
                    if (sectionStart >= 0)
                        break;
                    if (Same(name, section))
                        sectionStart = insertAt = i + 1;
                    continue;
                }
                if (sectionStart < 0)
                    continue;
                string entryKey, entryValue;
                if (SplitEntry(lines[i], out entryKey, out entryValue) && Same(entryKey, key))
                {
                    lines[i] = entry;
                    WriteLines(fileName, lines);
                    return;
                }
                if (lines[i].Trim().Length > 0)
                    insertAt = i + 1;
            }

            if (sectionStart >= 0)
            {
                lines.Insert(insertAt, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            WriteLines(fileName, lines);
        }

        private static IEnumerable<string> ReadLines(string fileName)
        {
            if (!File.Exists(fileName))
                return new string[0];
            return File.ReadAllLines(fileName, Encoding.Default);
        }

        private static void WriteLines(string fileName, List<string> lines)
        {
            StringBuilder text = new StringBuilder();
            foreach (string line in lines)
                text.Append(line).Append("\r\n");
            File.WriteAllText(fileName, text.ToString(), Encoding.Default);
        }

        private static string SectionName(string line)
        {
            string trimmed = line.Trim();
            if (!trimmed.StartsWith("["))
                return null;
            int end = trimmed.IndexOf(']');
            return (end < 0 ? trimmed.Substring(1) : trimmed.Substring(1, end - 1)).Trim();
        }

        private static bool SplitEntry(string line, out string key, out string value)
        {
            key = value = null;
            string trimmed = line.Trim();
            int equal = trimmed.IndexOf('=');
            if (trimmed.StartsWith(";") || equal <= 0)
                return false;
            key = trimmed.Substring(0, equal).Trim();
            value = trimmed.Substring(equal + 1).Trim();
            return true;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
