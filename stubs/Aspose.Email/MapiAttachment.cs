// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MimeKit. A MapiAttachment is one attached part of a MapiMessage: a file
// (saved decoded) or an attached message (saved as .eml).
using System.IO;
using MimeKit;

namespace Aspose.Email.Mapi
{
    public class MapiAttachment
    {
        private readonly MimeEntity part;

        internal MapiAttachment(MimeEntity part)
        {
            this.part = part;
            MessagePart message = part as MessagePart;
            if (message != null)
            {
                LongFileName = part.ContentDisposition?.FileName;
                DisplayName = message.Message?.Subject;
            }
            else
            {
                LongFileName = ((MimePart)part).FileName;
                DisplayName = LongFileName;
            }
            FileName = LongFileName;
        }

        // The attachment's file name; null when it has none.
        public string LongFileName { get; }

        // The file name, or the subject of an attached message.
        public string DisplayName { get; }

        public string FileName { get; }

        public void Save(string fileName)
        {
            using (FileStream output = File.Create(fileName))
            {
                MessagePart message = part as MessagePart;
                if (message != null)
                {
                    message.Message.WriteTo(output);
                }
                else
                {
                    ((MimePart)part).Content.DecodeTo(output);
                }
            }
        }
    }
}
