using System;
using System.IO;
using System.Web.Hosting;

namespace FT
{
    public static class LogWriter
    {
        private static readonly Object logLock = new Object();

        /// <summary>
        /// Description   : Appends the time, page, method and message to the module's log of the day
        /// </summary>
        public static void WriteLog(String page, String method, String message, String module)
        {
            // Read once so the file name and the line stamp share one date across midnight.
            DateTime now = DateTime.Now;
            String folder = HostingEnvironment.MapPath("~/App_Data/Logs");
            Directory.CreateDirectory(folder);
            // Serialises appends within this process only, not across processes.
            lock (logLock)
            {
                File.AppendAllText(Path.Combine(folder, module + "_" + now.ToString("yyyyMMdd") + ".log"),
                    now.ToString("yyyy-MM-dd HH:mm:ss") + " " + page + " " + method + " " + message + Environment.NewLine);
            }
        }
    }
}
