// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MimeKit and MsgKit. A MapiMessage is a copy of a MailMessage that saves itself
// as an Outlook .msg file through MsgKit's converter (subject, sender, recipients, bodies, attachments).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using MimeKit;

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        private readonly MimeMessage mime;

        private MapiMessage(MimeMessage mime)
        {
            this.mime = mime;
            var attachments = new List<MapiAttachment>();
            foreach (MimeEntity part in mime.BodyParts)
            {
                MimePart file = part as MimePart;
                if (part is MessagePart || (file != null && (file.IsAttachment || file.FileName != null)))
                {
                    attachments.Add(new MapiAttachment(part));
                }
            }
            Attachments = new MapiAttachmentCollection(attachments);
        }

        public MapiAttachmentCollection Attachments { get; }

        // The Date header in this machine's local time, as for MailMessage.Date.
        public DateTime DeliveryTime
        {
            get { return mime.Date.LocalDateTime; }
        }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            using (var copy = new MemoryStream())
            {
                message.Mime.WriteTo(copy);
                copy.Position = 0;
                return new MapiMessage(MimeMessage.Load(copy));
            }
        }

        // Writes the message as an Outlook .msg file.
        public void Save(string fileName)
        {
            using (var eml = new MemoryStream())
            {
                mime.WriteTo(eml);
                eml.Position = 0;
                using (FileStream msg = File.Create(fileName))
                {
                    MsgKit.Converter.ConvertEmlToMsg(eml, msg);
                }
            }
        }
    }

    public class MapiAttachmentCollection : ReadOnlyCollection<MapiAttachment>
    {
        internal MapiAttachmentCollection(IList<MapiAttachment> attachments)
            : base(attachments)
        {
        }
    }
}
