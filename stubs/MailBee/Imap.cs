// Replacement for MailBee.NET's IMAP component (paid licence, not available here): only the members
// WLM Migrator calls, handing the real work to MailKit. As MailBee does, it takes SSL on port 993 (any
// other port is plain), does not check the server's certificate, and throws when the server refuses.
using System;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Security;

namespace MailBee.ImapMail
{
    public class Imap
    {
        private readonly MailKit.Net.Imap.ImapClient imap = new MailKit.Net.Imap.ImapClient();

        public Imap()
        {
            imap.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
        }

        public Logger Log { get; } = new Logger();

        public bool Connect(string serverName, int port)
        {
            imap.Connect(serverName, port, port == 993 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            Log.WriteLine("Connected to " + serverName + ":" + port);
            return true;
        }

        public bool Login(string accountName, string password)
        {
            imap.Authenticate(accountName, password);
            Log.WriteLine("Logged in as " + accountName);
            return true;
        }

        // The folders below parentFolderName (all when null) whose names match folderNamePattern,
        // where '*' matches anything and '%' anything but the hierarchy separator.
        public FolderCollection DownloadFolders(bool subscribedOnly, string parentFolderName, string folderNamePattern)
        {
            FolderNamespace personal = imap.PersonalNamespaces[0];
            string separator = personal.DirectorySeparator.ToString();
            string prefix = string.IsNullOrEmpty(parentFolderName) ? string.Empty : parentFolderName + separator;
            string pattern = "^" + Regex.Escape(prefix + (folderNamePattern ?? "*"))
                .Replace("\\*", ".*")
                .Replace("%", "[^" + Regex.Escape(separator) + "]*") + "$";
            var folders = new FolderCollection();
            foreach (IMailFolder folder in imap.GetFolders(personal, subscribedOnly))
            {
                if (Regex.IsMatch(folder.FullName, pattern))
                {
                    folders.Add(folder.FullName);
                }
            }
            Log.WriteLine("Listed " + folders.Count + " folder(s) matching " + prefix + folderNamePattern);
            return folders;
        }

        // Creates the folder, and any missing folder above it.
        public bool CreateFolder(string folderName)
        {
            MailKitFolders.Create(imap, folderName);
            Log.WriteLine("Created folder " + folderName);
            return true;
        }

        public bool DeleteFolder(string folderName)
        {
            imap.GetFolder(folderName).Delete();
            Log.WriteLine("Deleted folder " + folderName);
            return true;
        }

        // Uploads a message (its full MIME source) into the folder.
        public bool UploadMessage(byte[] messageSource, string folderName)
        {
            using (var source = new System.IO.MemoryStream(messageSource))
            {
                imap.GetFolder(folderName).Append(new AppendRequest(MimeKit.MimeMessage.Load(source), MessageFlags.None));
            }
            Log.WriteLine("Uploaded a message of " + messageSource.Length + " bytes to " + folderName);
            return true;
        }

        public bool Disconnect()
        {
            imap.Disconnect(true);
            Log.WriteLine("Disconnected");
            return true;
        }
    }

    // Full names of IMAP folders.
    public class FolderCollection : System.Collections.ObjectModel.Collection<string>
    {
    }
}
