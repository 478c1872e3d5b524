// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MimeKit. A MailMessage is a MimeKit.MimeMessage loaded from and saved to .eml.
using System;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        private MailAddressCollection to;

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        internal MimeMessage Mime { get; }

        public string Subject
        {
            get { return Mime.Subject ?? string.Empty; }
            set { Mime.Subject = value; }
        }

        public MailAddress From
        {
            get
            {
                MailboxAddress mailbox = Mime.From.Mailboxes.FirstOrDefault();
                return mailbox == null ? null : new MailAddress(mailbox.Address, mailbox.Name);
            }
            set
            {
                Mime.From.Clear();
                if (value != null)
                {
                    Mime.From.Add(value.ToMailbox());
                }
            }
        }

        public MailAddressCollection To
        {
            get { return to ?? (to = new MailAddressCollection(Mime.To)); }
        }

        // The Date header in this machine's local time.
        public DateTime Date
        {
            get { return Mime.Date.LocalDateTime; }
        }

        // Reads an .eml file.
        public static MailMessage Load(string fileName)
        {
            return new MailMessage(MimeMessage.Load(fileName));
        }

        // Writes the message as an .eml file.
        public void Save(string fileName)
        {
            Mime.WriteTo(fileName);
        }

        // Writes the message in .eml form to a stream.
        public void Save(System.IO.Stream stream)
        {
            Mime.WriteTo(stream);
        }
    }
}
