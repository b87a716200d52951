using System;
using System.Diagnostics;
class IniFileController
{
    public string path;
    public IniFileController(String INIPath)
    {
        path = INIPath;
        // Write appends no newline; later trace output joins this line.
        Trace.Write("IniFileController [IniFileController] : File Path : " + INIPath);
    }
}
