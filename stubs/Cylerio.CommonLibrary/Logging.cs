// Stand-in for Cylerio.CommonLibrary.Logging (the maker's common library, which can't be had):
// the static logger the suite calls; each line is appended, with a time stamp, to a log file in the temp folder.
using System;
using System.IO;

namespace Cylerio.CommonLibrary.Logging
{
    public static class Logger
    {
        private static readonly object Lock = new object();
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "Cylerio.CommonLibrary.log");

        public static void LogInformation(string msg) => Write("INFO", msg);

        public static void LogError(string msg) => Write("ERROR", msg);

        private static void Write(string level, string msg)
        {
            lock (Lock)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + msg + Environment.NewLine);
            }
        }
    }
}
