// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MimeKit. Writes an mboxrd file: each message once, after a "From " separator
// line, with every line matching ^>*From  quoted by one more '>', and a blank line after it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageWriter : IDisposable
    {
        private static readonly byte[] FromPrefix = Encoding.ASCII.GetBytes("From ");
        private readonly string fileName;
        private readonly bool append;
        private Stream output;
        private bool disposed;

        // The mbox file is created (or, when append is true, added to) with the first message written.
        public MboxrdStorageWriter(string fileName, bool append)
        {
            this.fileName = fileName;
            this.append = append;
        }

        public void WriteMessage(MailMessage message)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(MboxrdStorageWriter));
            }
            if (output == null)
            {
                output = new FileStream(fileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
            }

            byte[] data;
            using (var buffer = new MemoryStream())
            {
                FormatOptions options = FormatOptions.Default.Clone();
                options.NewLineFormat = NewLineFormat.Unix;
                message.Mime.WriteTo(options, buffer);
                data = buffer.ToArray();
            }

            WriteText("From " + EnvelopeSender(message.Mime) + " " + AscTime(message.Mime.Date) + "\n");
            int start = 0;
            while (start < data.Length)
            {
                int end = Array.IndexOf(data, (byte)'\n', start);
                int next = end < 0 ? data.Length : end + 1;
                if (IsFromLine(data, start, next))
                {
                    output.WriteByte((byte)'>');
                }
                output.Write(data, start, next - start);
                start = next;
            }
            if (data.Length > 0 && data[data.Length - 1] != '\n')
            {
                output.WriteByte((byte)'\n');
            }
            output.WriteByte((byte)'\n');
            output.Flush();
        }

        public void Dispose()
        {
            disposed = true;
            if (output != null)
            {
                output.Dispose();
                output = null;
            }
        }

        private static bool IsFromLine(byte[] data, int start, int end)
        {
            int i = start;
            while (i < end && data[i] == '>')
            {
                i++;
            }
            if (end - i < FromPrefix.Length)
            {
                return false;
            }
            for (int j = 0; j < FromPrefix.Length; j++)
            {
                if (data[i + j] != FromPrefix[j])
                {
                    return false;
                }
            }
            return true;
        }

        private static string EnvelopeSender(MimeMessage mime)
        {
            MailboxAddress sender = mime.Sender ?? mime.From.Mailboxes.FirstOrDefault();
            string address = sender == null ? string.Empty : sender.Address.Replace(" ", string.Empty);
            return address.Length > 0 ? address : "MAILER-DAEMON";
        }

        // The separator's date, in the asctime form "Mon Jan  1 12:00:00 2024" (UTC).
        private static string AscTime(DateTimeOffset date)
        {
            DateTime utc = date == DateTimeOffset.MinValue ? DateTime.UtcNow : date.UtcDateTime;
            CultureInfo c = CultureInfo.InvariantCulture;
            return utc.ToString("ddd MMM ", c) + utc.Day.ToString(c).PadLeft(2) + utc.ToString(" HH:mm:ss yyyy", c);
        }

        private void WriteText(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
