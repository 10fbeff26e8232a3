using System;
using System.IO;

namespace Inner_Common
{
    /// <summary>
    /// The shared logger: each call appends one timestamped line to a log file beside the program.
    /// </summary>
    public class LogHelper
    {
        public static LogHelper Instance { get; } = new LogHelper();

        private readonly string logFile = Path.Combine(AppContext.BaseDirectory, "ObriRa.log");
        private readonly object fileLock = new object();

        public void WriteErrorLog(string message, Exception ex)
        {
            Write($"{message} {ex.Message}");
        }

        public void WriteInfoLog(string message)
        {
            Write(message);
        }

        private void Write(string line)
        {
            lock (fileLock)
            {
                File.AppendAllText(logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {line}{Environment.NewLine}");
            }
        }
    }
}
