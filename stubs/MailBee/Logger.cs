// Replacement for MailBee.NET's log (paid licence, not available here): only the members WLM Migrator
// calls. When enabled, each IMAP step is added to Filename as a time-stamped line; a file that has
// reached MaxSize bytes is started again.
using System;
using System.IO;

namespace MailBee
{
    public class Logger
    {
        public bool Enabled { get; set; }

        public string Filename { get; set; }

        // Bytes the file may reach before it is started again; 0 for no limit.
        public long MaxSize { get; set; }

        internal void WriteLine(string text)
        {
            if (!Enabled || string.IsNullOrEmpty(Filename))
            {
                return;
            }
            try
            {
                var file = new FileInfo(Filename);
                if (MaxSize > 0 && file.Exists && file.Length >= MaxSize)
                {
                    file.Delete();
                }
                File.AppendAllText(Filename, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // A log that cannot be written must not stop the mail work.
            }
        }
    }
}
