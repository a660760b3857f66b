using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace INIFile
{
    /// <summary>
    /// The lines of a profile (INI) file. As in Windows profile files, section and key names match
    /// case-insensitively, and the first match wins.
    /// </summary>
    internal class IniLines
    {
        private readonly string mPath;

        internal readonly List<string> Lines;

        internal IniLines(string path)
        {
            mPath = path;
            Lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        /// <summary>The name on a "[section]" line, or null for any other line.</summary>
        internal static string SectionName(string line)
        {
            string text = line.Trim();
            if (text.StartsWith("[") && text.EndsWith("]"))
            {
                return text.Substring(1, text.Length - 2).Trim();
            }
            return null;
        }

        /// <summary>The name on a "key=value" line, or null for a comment or any other line.</summary>
        internal static string KeyName(string line)
        {
            int equals = line.IndexOf('=');
            if (equals > 0 && !line.TrimStart().StartsWith(";"))
            {
                return line.Substring(0, equals).Trim();
            }
            return null;
        }

        /// <summary>The index of the section's header line, or -1.</summary>
        internal int FindSection(string section)
        {
            return Lines.FindIndex(line => string.Equals(SectionName(line), section, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The index after the last line of the section that starts at header.</summary>
        internal int SectionEnd(int header)
        {
            int end = header + 1;
            while (end < Lines.Count && SectionName(Lines[end]) == null)
            {
                end++;
            }
            return end;
        }

        /// <summary>The lines of the section that starts at header, without the header.</summary>
        internal IEnumerable<string> SectionLines(int header)
        {
            return Lines.Skip(header + 1).Take(SectionEnd(header) - header - 1);
        }

        /// <summary>The index of the key's line in the section that starts at header, or -1.</summary>
        internal int FindKey(int header, string key)
        {
            int end = SectionEnd(header);
            for (int i = header + 1; i < end; i++)
            {
                if (string.Equals(KeyName(Lines[i]), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        internal void Save()
        {
            File.WriteAllLines(mPath, Lines);
        }
    }

    /// <summary>
    /// Reads a profile file. A missing file, section or key gives the default value.
    /// </summary>
    public class GetIniFile : IDisposable
    {
        private readonly IniLines mIni;

        public GetIniFile(string path)
        {
            mIni = new IniLines(path);
        }

        public string[] GetAllSection()
        {
            return mIni.Lines.Select(IniLines.SectionName).Where(name => name != null).ToArray();
        }

        public string[] GetAllKey(string section)
        {
            int header = mIni.FindSection(section);
            if (header < 0)
            {
                return new string[0];
            }
            return mIni.SectionLines(header).Select(IniLines.KeyName).Where(name => name != null).ToArray();
        }

        public string GetStrValue(string section, string key, string defaultValue)
        {
            int header = mIni.FindSection(section);
            int line = header < 0 ? -1 : mIni.FindKey(header, key);
            if (line < 0)
            {
                return defaultValue;
            }
            string text = mIni.Lines[line];
            return text.Substring(text.IndexOf('=') + 1).Trim();
        }

        /// <summary>A value that is not a whole number gives the default value.</summary>
        public int GetIntValue(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetStrValue(section, key, ""), out value) ? value : defaultValue;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Writes a profile file. Each write changes the key in place, or adds the key and, when
    /// missing, its section, keeping the rest of the file.
    /// </summary>
    public class SetInifile : IDisposable
    {
        private readonly IniLines mIni;

        public SetInifile(string path)
        {
            mIni = new IniLines(path);
        }

        public void SetStrValue(string section, string key, string value)
        {
            int header = mIni.FindSection(section);
            if (header < 0)
            {
                mIni.Lines.Add("[" + section + "]");
                header = mIni.Lines.Count - 1;
            }
            int line = mIni.FindKey(header, key);
            if (line < 0)
            {
                mIni.Lines.Insert(mIni.SectionEnd(header), key + "=" + value);
            }
            else
            {
                mIni.Lines[line] = key + "=" + value;
            }
            mIni.Save();
        }

        public void SetIntValue(string section, string key, int value)
        {
            SetStrValue(section, key, value.ToString());
        }

        /// <summary>Writes "True" or "False", which bool.Parse reads back.</summary>
        public void SetBoolVale(string section, string key, bool value)
        {
            SetStrValue(section, key, value.ToString());
        }

        public void Dispose()
        {
        }
    }
}
