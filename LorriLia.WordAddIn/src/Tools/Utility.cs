using System;
using System.IO;

namespace LorriLia.Tools.Utility
{
    public enum LogState
    {
        Error,
        Event,
        SubTitle,
        Function,
        Property,
        Info,
    }

    public class Constants
    {
        /// <summary>
        /// The install folder: the folder the add-in's own assembly was loaded from.
        /// </summary>
        public static string GetSetupDir()
        {
            return Path.GetDirectoryName(typeof(Constants).Assembly.Location);
        }
    }

    /// <summary>
    /// Appends one timestamped line a call to the day's log file (yyyyMMdd.log) in the log folder.
    /// Log files not written for daysToKeep days are deleted when a log is opened.
    /// </summary>
    public class Log : IDisposable
    {
        private string _path;
        private bool _deleteOnExit;

        public Log(string folder, int daysToKeep)
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(folder, "*.log"))
            {
                if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-daysToKeep))
                    File.Delete(file);
            }
            _path = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        /// <summary>
        /// When true, Dispose deletes the log file.
        /// </summary>
        public bool DeleteOnExit
        {
            get { return _deleteOnExit; }
            set { _deleteOnExit = value; }
        }

        public void Write(LogState state, string title, string description)
        {
            File.AppendAllText(_path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1,-8} {2}: {3}{4}",
                DateTime.Now, state, title, description, Environment.NewLine));
        }

        public void WriteFunction(string functionName, string arg1, string arg2, string arg3, string arg4)
        {
            Write(LogState.Function, functionName, "(" + string.Join(", ", arg1, arg2, arg3, arg4) + ")");
        }

        public void WriteError(string title, string description)
        {
            Write(LogState.Error, title, description);
        }

        public void WriteSubTitle(string title, string description)
        {
            Write(LogState.SubTitle, title, description);
        }

        public void WriteProperty(string propertyName, string propertyDescription)
        {
            Write(LogState.Property, propertyName, propertyDescription);
        }

        public void WriteInfo(string title, string description)
        {
            Write(LogState.Info, title, description);
        }

        public void Dispose()
        {
            if (_deleteOnExit && File.Exists(_path))
                File.Delete(_path);
        }
    }
}
