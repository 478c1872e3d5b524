// Stand-in for an Exchange server through Aspose.Email (paid library and server, not available here):
// a mailbox is a folder on this machine, one sub-folder per mail folder, one .eml per item. A folder's
// URI is its full local path. Opening a mailbox makes its well-known folders if they are missing.
using System.IO;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
        internal ExchangeMailboxInfo(string mailboxPath)
        {
            RootUri = Path.GetFullPath(mailboxPath);
            InboxUri = WellKnown("Inbox");
            SentItemsUri = WellKnown("Sent Items");
            DeletedItemsUri = WellKnown("Deleted Items");
            DraftsUri = WellKnown("Drafts");
            OutboxUri = WellKnown("Outbox");
            CalendarUri = WellKnown("Calendar");
            ContactsUri = WellKnown("Contacts");
            TasksUri = WellKnown("Tasks");
            NotesUri = WellKnown("Notes");
            JournalUri = WellKnown("Journal");
            JunkeMailsUri = WellKnown("Junk E-mail");
        }

        public string RootUri { get; }

        public string InboxUri { get; }

        public string SentItemsUri { get; }

        public string DeletedItemsUri { get; }

        public string DraftsUri { get; }

        public string OutboxUri { get; }

        public string CalendarUri { get; }

        public string ContactsUri { get; }

        public string TasksUri { get; }

        public string NotesUri { get; }

        public string JournalUri { get; }

        public string JunkeMailsUri { get; }

        private string WellKnown(string name)
        {
            string path = Path.Combine(RootUri, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public class ExchangeFolderInfo
    {
        internal ExchangeFolderInfo(string path)
        {
            Uri = path;
        }

        // The folder's full local path.
        public string Uri { get; }
    }

    public enum ExchangeFolderType
    {
        Appointment,
        Contact
    }
}
