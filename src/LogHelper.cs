/*
 * Appends timestamped, titled lines to log.txt in a folder that it creates if needed; the path "*"
 * selects the module's Log folder under BasePath.Name.
 */
using System;
using System.IO;
using TaleWorlds.Library;

namespace XmlTestObject
{
    public static class LogHelper
    {
        public static void WriteToFile(string message, string title, string path)
        {
            if (path == "*") { path = BasePath.Name + "Modules/XmlTestObject/Log/"; }
            Directory.CreateDirectory(path);
            File.AppendAllText(path + "log.txt", $"{DateTime.Now} {title} : {message}\n");
        }
    }
}
