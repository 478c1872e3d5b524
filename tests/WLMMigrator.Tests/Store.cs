using System;
using System.IO;

namespace WLMMigrator.Tests
{
    // A Windows Live Mail store made for a test: account folders with an *.oeaccount file and folders of .eml files.
    internal static class Store
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wlm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Make()
        {
            string root = NewFolder();
            Account(root, "Account1", "Work");
            Account(root, "Account2", "Home");
            Message(root, "Account1\\Inbox", "1.eml", "Hello", "alice@example.com", "bob@example.com");
            Message(root, "Account1\\Inbox", "2.eml", "Second", "carol@example.com", "bob@example.com");
            Message(root, "Account1\\Sent Items", "1.eml", "Reply", "bob@example.com", "alice@example.com");
            Message(root, "Account2\\Inbox", "1.eml", "Home mail", "dave@example.com", "erin@example.com");
            Directory.CreateDirectory(Path.Combine(root, "Account2", "Drafts"));
            return root;
        }

        public static void Account(string root, string folder, string name)
        {
            Directory.CreateDirectory(Path.Combine(root, folder));
            File.WriteAllText(Path.Combine(root, folder, "account{1}.oeaccount"),
                "<?xml version=\"1.0\"?>\r\n<MessageAccount>\r\n<Account_Name type=\"SZ\">" + name + "</Account_Name>\r\n</MessageAccount>\r\n");
        }

        public static void Message(string root, string folder, string file, string subject, string from, string to)
        {
            string dir = Path.Combine(root, folder.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, file);
            File.WriteAllText(path, "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nDate: Mon, 02 Mar 2015 10:20:30 +0000\r\n" +
                "Message-ID: <" + Guid.NewGuid().ToString("N") + "@example.com>\r\n\r\nBody text\r\n");
        }
    }
}
