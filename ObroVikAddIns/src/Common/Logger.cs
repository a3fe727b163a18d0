using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Writes time-stamped lines to a log file in the given folder while it is enabled. Each
    /// logger starts its own file, named after the product and the time of its first line;
    /// nothing is created or written while it is disabled.
    /// </summary>
    public class Logger : IDisposable
    {
        private readonly object syncRoot = new object();
        private readonly string folder;
        private readonly string productName;
        private readonly string version;
        private readonly bool appendToLastFile;
        private bool enabled;
        private bool disposed;
        private string fileName;

        /// <param name="folder">Folder for the log files; created with the first line.</param>
        /// <param name="productName">Starts every file name and the first line of each file.</param>
        /// <param name="version">Written in the first line of each file.</param>
        /// <param name="appendToLastFile">True continues the newest existing file instead of
        /// starting a new one.</param>
        /// <param name="enabled">Whether lines are written from the start.</param>
        public Logger(string folder, string productName, string version, bool appendToLastFile, bool enabled)
        {
            this.folder = folder;
            this.productName = productName;
            this.version = version;
            this.appendToLastFile = appendToLastFile;
            this.enabled = enabled;
        }

        /// <summary>
        /// Turns writing on or off. Turning it back on continues the same file.
        /// </summary>
        public bool Enabled
        {
            set
            {
                lock (this.syncRoot)
                {
                    this.enabled = value;
                }
            }
        }

        public void AddMessage(string message)
        {
            this.write(message);
        }

        public void AddException(string where, Exception exception)
        {
            this.write("Exception in " + where + ": " + (exception == null ? "(null)" : exception.ToString()));
        }

        /// <summary>
        /// Opens the newest log file of this product with the program registered for it. Does
        /// nothing when there is none.
        /// </summary>
        public void ShowLastFile()
        {
            string lastFile = this.findLastFile();
            if (lastFile != null)
            {
                Process.Start(lastFile);
            }
        }

        /// <summary>
        /// Stops writing; later lines are dropped.
        /// </summary>
        public void Dispose()
        {
            lock (this.syncRoot)
            {
                this.disposed = true;
                this.enabled = false;
            }
        }

        private string findLastFile()
        {
            if (!Directory.Exists(this.folder))
            {
                return null;
            }
            return new DirectoryInfo(this.folder).GetFiles(this.productName + " *.log")
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .Select(f => f.FullName)
                .FirstOrDefault();
        }

        /// <summary>
        /// A log that cannot be written must not break the caller, which is often a catch block,
        /// so I/O errors are dropped.
        /// </summary>
        private void write(string text)
        {
            lock (this.syncRoot)
            {
                if (!this.enabled || this.disposed)
                {
                    return;
                }
                DateTime now = DateTime.Now;
                try
                {
                    if (this.fileName == null)
                    {
                        Directory.CreateDirectory(this.folder);
                        this.fileName = this.appendToLastFile ? this.findLastFile() : null;
                        if (this.fileName == null)
                        {
                            this.fileName = Path.Combine(this.folder,
                                this.productName + " " + now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture) + ".log");
                        }
                        File.AppendAllText(this.fileName, this.stamp(now) + this.productName + " " + this.version + Environment.NewLine);
                    }
                    File.AppendAllText(this.fileName, this.stamp(now) + text + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private string stamp(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "  ";
        }
    }
}
