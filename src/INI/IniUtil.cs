namespace INI
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Reads and writes "[section]" and "key=value" lines of an INI file in plain managed code.
    /// Sections and keys match without regard to case. A value is everything after the first '=',
    /// so it may itself hold '=' and ';' (the Cookie setting).
    /// </summary>
    public class IniUtil
    {
        private string _path;

        public IniUtil(string path)
        {
            this._path = path;
        }

        /// <summary>
        /// Returns "" for a missing file, section or key.
        /// </summary>
        public string GetIniValue(string section, string key)
        {
            if (!File.Exists(this._path))
            {
                return "";
            }

            List<string> lines = new List<string>(File.ReadAllLines(this._path));
            int sectionEnd;
            int index = FindKey(lines, section, key, out sectionEnd);

            if (index < 0)
            {
                return "";
            }
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Creates the file and the section when needed; every other line stays as it was.
        /// </summary>
        public void SetIniValue(string section, string key, string value)
        {
            List<string> lines = new List<string>();
            if (File.Exists(this._path))
            {
                lines.AddRange(File.ReadAllLines(this._path));
            }

            int sectionEnd;
            int index = FindKey(lines, section, key, out sectionEnd);

            if (index >= 0)
            {
                lines[index] = key + "=" + value;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, key + "=" + value);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }

            File.WriteAllLines(this._path, lines);
        }

        /// <summary>
        /// Returns the line index of the key in the section, or -1. sectionEnd is the index just
        /// after the section's last non-empty line, or -1 when the section is missing.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            bool inSection = false;
            sectionEnd = -1;

            for (int i = 0; i < lines.Count; ++i)
            {
                string line = lines[i].Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = String.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }

                if (!inSection || line.Length == 0)
                {
                    continue;
                }

                sectionEnd = i + 1;
                int equal = line.IndexOf('=');
                if (equal > 0 && String.Equals(line.Substring(0, equal).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
