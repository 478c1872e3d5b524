// Stand-in for an Exchange server through Aspose.Email (paid library and server, not available here).
// The server URL (e.g. file:///tmp/exchange) names a folder on this machine holding the signed-in user's
// mailbox: one sub-folder per mail folder, one .eml per item. Impersonating a user opens that user's
// mailbox, the folder named by the SMTP address beside it. A URL that is not a local folder cannot be
// reached.
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace Aspose.Email.Clients.Exchange.WebService
{
    public enum ItemChoice
    {
        SmtpAddress
    }

    public interface IEWSClient : IDisposable
    {
        // When true, '/' in a folder name separates a folder from its sub-folder.
        bool UseSlashAsFolderSeparator { get; set; }

        ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress);

        void ImpersonateUser(ItemChoice itemChoice, string value);

        ExchangeFolderInfo GetFolderInfo(string folderUri);

        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);

        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);

        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType);

        string AppendMessage(string folderUri, MailMessage message);
    }

    public static class EWSClient
    {
        public static IEWSClient GetEWSClient(string mailboxUri, ICredentials credentials)
        {
            OAuthNetworkCredential oauth = credentials as OAuthNetworkCredential;
            NetworkCredential plain = credentials as NetworkCredential;
            if (oauth != null ? string.IsNullOrEmpty(oauth.AccessToken) : plain == null || string.IsNullOrEmpty(plain.UserName))
            {
                throw new UnauthorizedAccessException("The Exchange server refused the credentials: no access token or user name.");
            }
            return new FolderMailboxClient(MailboxFolder(mailboxUri));
        }

        public static IEWSClient GetEWSClient(string mailboxUri, string username, string password)
        {
            return GetEWSClient(mailboxUri, new NetworkCredential(username, password));
        }

        private static string MailboxFolder(string mailboxUri)
        {
            Uri uri;
            string path = null;
            if (Uri.TryCreate(mailboxUri, UriKind.Absolute, out uri) && uri.IsFile)
            {
                path = uri.LocalPath;
            }
            if (path == null || !Directory.Exists(path))
            {
                throw new WebException("The Exchange server " + mailboxUri + " cannot be reached (the stand-in serves local folders only).");
            }
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        }
    }

    internal class FolderMailboxClient : IEWSClient
    {
        private readonly string ownMailbox;
        private string openMailbox;
        private bool disposed;

        internal FolderMailboxClient(string mailbox)
        {
            ownMailbox = mailbox;
            openMailbox = mailbox;
        }

        public bool UseSlashAsFolderSeparator { get; set; }

        // Describes the mailbox this client acts on: its own, or the impersonated user's.
        public ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress)
        {
            CheckOpen();
            return new ExchangeMailboxInfo(openMailbox);
        }

        public void ImpersonateUser(ItemChoice itemChoice, string value)
        {
            CheckOpen();
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { '/', '\\' }) >= 0)
            {
                throw new ArgumentException("Not an SMTP address: " + value);
            }
            string mailbox = Path.Combine(Path.GetDirectoryName(ownMailbox), value);
            if (!Directory.Exists(mailbox))
            {
                throw new InvalidOperationException("The Exchange server has no mailbox for " + value + ".");
            }
            openMailbox = mailbox;
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            CheckOpen();
            return new ExchangeFolderInfo(ExistingFolder(folderUri));
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            CheckOpen();
            string path = FolderPath(ExistingFolder(parentFolderUri), folderName);
            folderInfo = Directory.Exists(path) ? new ExchangeFolderInfo(path) : null;
            return folderInfo != null;
        }

        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            CheckOpen();
            string path = FolderPath(ExistingFolder(parentFolderUri), folderName);
            if (Directory.Exists(path))
            {
                throw new InvalidOperationException("A folder named " + folderName + " already exists there.");
            }
            Directory.CreateDirectory(path);
            return new ExchangeFolderInfo(path);
        }

        // The folder type is not kept: every folder of the stand-in holds .eml items.
        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType)
        {
            return CreateFolder(parentFolderUri, folderName);
        }

        // Stores the message as the next numbered .eml file of the folder; returns that file's path.
        public string AppendMessage(string folderUri, MailMessage message)
        {
            CheckOpen();
            string folder = ExistingFolder(folderUri);
            int number = Directory.GetFiles(folder, "*.eml").Length + 1;
            while (true)
            {
                string path = Path.Combine(folder, number + ".eml");
                try
                {
                    using (var file = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                    {
                        message.Mime.WriteTo(file);
                    }
                    return path;
                }
                catch (IOException) when (File.Exists(path))
                {
                    number++;
                }
            }
        }

        public void Dispose()
        {
            disposed = true;
        }

        private void CheckOpen()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(IEWSClient));
            }
        }

        // A folder URI must name an existing folder of the open mailbox.
        private string ExistingFolder(string folderUri)
        {
            string path = string.IsNullOrEmpty(folderUri) ? string.Empty : Path.GetFullPath(folderUri).TrimEnd(Path.DirectorySeparatorChar);
            bool inMailbox = path == openMailbox || path.StartsWith(openMailbox + Path.DirectorySeparatorChar, StringComparison.Ordinal);
            if (!inMailbox || !Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("The mailbox has no folder " + folderUri + ".");
            }
            return path;
        }

        // Names on disk keep '%', '/' and '\' escaped, so a folder name holding '/' stays one folder.
        private string FolderPath(string parent, string folderName)
        {
            string[] names = UseSlashAsFolderSeparator
                ? (folderName ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                : new[] { folderName ?? string.Empty };
            if (names.Length == 0 || names.Any(name => name.Length == 0 || name == "." || name == ".."))
            {
                throw new ArgumentException("Not a folder name: " + folderName);
            }
            return names.Aggregate(parent, (path, name) =>
                Path.Combine(path, name.Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C")));
        }
    }
}
