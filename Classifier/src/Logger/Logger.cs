/*
 * Each call appends one tab-separated line to XMLOnline.log under the site's App_Data folder and
 * creates the folder if it is missing. The line holds a timestamp, the LoggerType, the declaring
 * type and name of the given method, and the message.
 */
using System;
using System.IO;
using System.Reflection;

namespace XMLOnline.Logger
{
    public enum LoggerType
    {
        Error
    }

    public static class Logger
    {
        /// <summary>
        /// Agrega una línea a la bitácora del sitio (App_Data/XMLOnline.log)
        /// </summary>
        public static void WriteLog(LoggerType type, string message, MethodBase method)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "XMLOnline.log"),
                String.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}.{3}\t{4}{5}", DateTime.Now, type, method.DeclaringType.Name, method.Name, message, Environment.NewLine));
        }
    }
}
