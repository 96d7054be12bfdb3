/*
 * Treats the file as a list of lines, and every read and write loads it again. FindSection and
 * FindKey scan those lines and return an index or -1. From these results IniWriteValue chooses to
 * replace or remove the key, append it to its section, or add a new section at the end. The whole
 * list is then saved with the same encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Shared.BL.Common
{
    /// <summary>
    /// Reads and writes one INI file, with the rules of GetPrivateProfileString and
    /// WritePrivateProfileString: section and key names ignore case, values are trimmed,
    /// a missing file, section or key reads as "", writing creates what is missing and a
    /// null value removes the key. Done in managed code, so it works without kernel32.
    /// </summary>
    public class BLSolletorIniAccess
    {
        private string path;

        public BLSolletorIniAccess(string iniPath)
        {
            this.path = iniPath;
        }

        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(this.path))
                return string.Empty;
            string[] lines = File.ReadAllLines(this.path, Encoding.Default);
            int i = FindKey(lines, section, key);
            if (i < 0)
                return string.Empty;
            // Everything after the first '=' is the value, so the value may contain '='. For
            // example, Name = "a b" yields a b after trimming and removing the matching quotes.
            string value = lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
            // Needs at least two characters, so a lone quote is kept.
            if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                value = value.Substring(1, value.Length - 2);
            return value;
        }

        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(this.path) ? new List<string>(File.ReadAllLines(this.path, Encoding.Default)) : new List<string>();
            int i = FindKey(lines.ToArray(), section, key);
            if (i >= 0)
            {
                // A null value removes the line. Otherwise the line is rewritten as key=value,
                // using the caller's spelling of the key.
                if (value == null)
                    lines.RemoveAt(i);
                else
                    lines[i] = key + "=" + value;
            }
            else if (value != null)
            {
                int s = FindSection(lines.ToArray(), section);
                if (s < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // hinter dem letzten Eintrag der Sektion anfügen
                    int end = s + 1;
                    // end follows the last non-blank line of the section. For [A], x=1, a blank
                    // line and [B], end becomes 2, so the new key goes after x=1 and the blank
                    // line stays before [B].
                    for (int j = s + 1; j < lines.Count && !IsSection(lines[j]); j++)
                        if (lines[j].Trim().Length > 0)
                            end = j + 1;
                    lines.Insert(end, key + "=" + value);
                }
            }
            // The file is written on every call, even when the key was missing and the value was
            // null.
            File.WriteAllLines(this.path, lines.ToArray(), Encoding.Default);
        }

        private static bool IsSection(string line)
        {
            return line.TrimStart().StartsWith("[");
        }

        private static int FindSection(string[] lines, string section)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                string l = lines[i].Trim();
                // A closing bracket must follow the first character. The name between the brackets
                // is trimmed and compared ignoring case.
                if (l.StartsWith("[") && l.IndexOf(']') > 0
                    && l.Substring(1, l.IndexOf(']') - 1).Trim().Equals(section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static int FindKey(string[] lines, string section, string key)
        {
            int s = FindSection(lines, section);
            if (s < 0)
                return -1;
            for (int i = s + 1; i < lines.Length && !IsSection(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                // Lines with nothing before '=' and lines starting with ';' are skipped, and the
                // scan stops at the next section header.
                if (eq > 0 && !lines[i].TrimStart().StartsWith(";")
                    && lines[i].Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
