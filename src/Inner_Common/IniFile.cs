/*
 * Reads and writes one INI file, rereading the whole file on each call, so other writers' changes
 * are seen at once. GetString finds the key's line through FindKey and returns the trimmed text
 * after its first '='. SetString replaces that line; if the key is absent, it inserts the key
 * under its section header, adding the header at the end when the section is absent, and then
 * writes all lines back. A missing file reads as empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Inner_Common
{
    /// <summary>
    /// An INI text file: "[section]" lines, then "key=value" lines. Each SetString writes the file
    /// at once.
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string GetString(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, section, key);
            // For "XAxisTestPos = 1.5" under [ZAxis] this gives "1.5"; a value that holds '='
            // keeps everything after the first one.
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public void SetString(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, section, key);
            if (index >= 0)
            {
                lines[index] = key + "=" + value;
            }
            else
            {
                int sectionIndex = lines.FindIndex(l => l.Trim() == "[" + section + "]");
                if (sectionIndex < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                // Inserting right after the header keeps the key inside its section even when
                // other sections follow; a new key comes first in its section.
                lines.Insert(sectionIndex + 1, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
        }

        /// <summary>
        /// The line of the key within the section, or -1.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key)
        {
            string current = null;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Section and key names compare exactly and case-sensitively; a key repeated
                    // in one section resolves to its first line.
                    current = line.Substring(1, line.Length - 2);
                }
                else if (current == section && line.Contains('=') && line.Substring(0, line.IndexOf('=')).Trim() == key)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
