using System;
using System.Diagnostics;
using System.IO;
class IniFileController
{
    public string path;
    public IniFileController(String INIPath)
    {
        path = INIPath;
        // Write appends no newline; later trace output joins this line.
        Trace.Write("IniFileController [IniFileController] : File Path : " + INIPath);
    }

    /// <summary>
    /// The value of Key in [Section] of the file at path, read as GetPrivateProfileString reads
    /// it: names compared without case, spaces around the value dropped, "" when the file,
    /// section or key is absent.
    /// </summary>
    public string IniReadValue(string Section, string Key)
    {
        if (!File.Exists(path))
        {
            return "";
        }
        string section = null;
        foreach (string text in File.ReadAllLines(path))
        {
            string line = text.Trim();
            int equals = line.IndexOf('=');
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                section = line.Substring(1, line.Length - 2).Trim();
            }
            else if (equals > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                && string.Equals(line.Substring(0, equals).Trim(), Key, StringComparison.OrdinalIgnoreCase))
            {
                return line.Substring(equals + 1).Trim();
            }
        }
        return "";
    }
}
