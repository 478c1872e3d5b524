// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MailKit. Connects on first use, as Aspose does: port 993 with SSL, any other
// port without it (WLM Migrator uses this client when the login tab's SSL option is off).
using System;
using MailKit;
using MailKit.Security;

namespace Aspose.Email.Clients.Imap
{
    public class ImapClient : IDisposable
    {
        private readonly MailKit.Net.Imap.ImapClient imap = new MailKit.Net.Imap.ImapClient();
        private readonly string host;
        private readonly int port;
        private readonly string username;
        private readonly string password;

        public ImapClient(string host, int port, string username, string password)
        {
            this.host = host;
            this.port = port;
            this.username = username;
            this.password = password;
        }

        // Milliseconds allowed for each network operation.
        public int Timeout
        {
            get { return imap.Timeout; }
            set { imap.Timeout = value; }
        }

        public bool ExistFolder(string folderName)
        {
            Open();
            try
            {
                return imap.GetFolder(folderName).Exists;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        // Creates the folder, and any missing folder above it (names separated by the server's separator).
        public void CreateFolder(string folderName)
        {
            Open();
            MailKitFolders.Create(imap, folderName);
        }

        public void DeleteFolder(string folderName)
        {
            Open();
            imap.GetFolder(folderName).Delete();
        }

        // Uploads the message into the folder; returns its UID on the server, or "" when the server names none.
        public string AppendMessage(string folderName, MailMessage message)
        {
            Open();
            UniqueId? uid = imap.GetFolder(folderName).Append(new AppendRequest(message.Mime, MessageFlags.None));
            return uid.HasValue ? uid.Value.ToString() : string.Empty;
        }

        public void Dispose()
        {
            if (imap.IsConnected)
            {
                imap.Disconnect(true);
            }
            imap.Dispose();
        }

        private void Open()
        {
            if (!imap.IsConnected)
            {
                imap.Connect(host, port, port == 993 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            }
            if (!imap.IsAuthenticated)
            {
                imap.Authenticate(username, password);
            }
        }
    }
}
