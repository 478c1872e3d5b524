using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class MigrationTests
    {
        // Loads the store, ticks the folders, chooses the type and destination, and runs the worker as Next_Click starts it.
        internal static Wizard Migrate(string store, int type, string destination, Action<Wizard> before = null, params string[] folders)
        {
            Wizard wizard = FolderTreeTests.LoadStore(store);
            TreeView tree = wizard.Get<TreeView>("OutlookStore_TreeView");
            foreach (string folder in folders.Length > 0 ? folders : new[] { "Inbox (2)", "Sent Items (1)" })
                FolderTreeTests.Find(tree, folder).Checked = true;
            wizard.Next();
            if (type < wizard.Get<ComboBox>("combodestination").Items.Count)
                wizard.Get<ComboBox>("combodestination").SelectedIndex = type;
            else
            {
                wizard.Set("CURRENT_IMPORT_TYPE", type);
                wizard.Set("CURRENT_EXPORT_TYPE", StringTable.Get(3534));
            }
            wizard.Get<TextBox>("TxtFinalPath").Text = destination;
            if (before != null)
                before(wizard);
            wizard.Next();
            Assert.True(wizard.Until(() => !wizard.Get<System.ComponentModel.BackgroundWorker>("worker_access").IsBusy
                && (wizard.Get<Thread>("destroyThread") == null || !wizard.Get<Thread>("destroyThread").IsAlive), 60));
            Wizard.Pump(300);
            return wizard;
        }

        private static string[] Files(string folder, string pattern)
        {
            return Directory.GetFiles(folder, pattern, SearchOption.AllDirectories).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void MsgFilesKeepTheFolderStructureSubjectAndAttachment()
        {
            string store = Store.Make();
            Store.Message(store, "Account1\\Sent Items", "2.eml", "=?UTF-8?B?R3LDvMOfZQ==?=", "bob@example.com", "alice@example.com",
                "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n",
                "--b1\r\nContent-Type: text/plain\r\n\r\nSee attached\r\n--b1\r\nContent-Type: text/plain; name=\"note.txt\"\r\n" +
                "Content-Disposition: attachment; filename=\"note.txt\"\r\n\r\nattached text\r\n--b1--");
            string destination = Store.NewFolder();
            using (Wizard wizard = Migrate(store, 1, destination, null, "Inbox (2)", "Sent Items (2)"))
            {
                string[] msgs = Files(destination, "*.msg");
                Assert.Equal(4, msgs.Length);
                Assert.All(msgs, msg => Assert.Contains(Path.DirectorySeparatorChar + "Work" + Path.DirectorySeparatorChar, msg));
                Assert.Contains(msgs, msg => Encoding.Unicode.GetString(File.ReadAllBytes(msg)).Contains("Grüße"));
                Assert.Single(Files(destination, "note.txt"));
                Assert.Contains(wizard.Messages, message => message.Contains(destination));
                Assert.Contains("Destination Mail(s) : " + destination, File.ReadAllText(wizard.Get<string>("strMigrationLogPath") + StringTable.Get(1594)));
                Assert.Equal("Next >", wizard.Get<Button>("btn_Next").Text);
            }
        }

        [Fact]
        public void EmlFilesAreWrittenOnePerMessage()
        {
            string destination = Store.NewFolder();
            using (Wizard wizard = Migrate(Store.Make(), 5, destination))
            {
                string[] emls = Files(destination, "*.eml");
                Assert.Equal(3, emls.Length);
                Assert.Contains(emls, eml => File.ReadAllText(eml).Contains("Subject: Second"));
            }
        }

        [Fact]
        public void MboxHoldsEachMessageOnceMboxrdQuoted()
        {
            string store = Store.Make();
            Store.Message(store, "Account1\\Inbox", "3.eml", "Quoted", "a@example.com", "b@example.com", "", "From here\r\n>From there");
            string destination = Store.NewFolder();
            using (Wizard wizard = Migrate(store, 4, destination, null, "Inbox (3)", "Sent Items (1)"))
            {
                string[] mboxes = Files(destination, "*.mbox");
                Assert.Equal(2, mboxes.Length);
                string inbox = File.ReadAllText(mboxes.Single(m => m.EndsWith("Inbox.mbox")));
                Assert.Equal(3, inbox.Split('\n').Count(line => line.StartsWith("From ")));
                Assert.Contains("\n>From here", inbox);
                Assert.Contains("\n>>From there", inbox);
            }
        }

        [Fact]
        public void StopEndsTheMigrationEarly()
        {
            string store = Store.Make();
            for (int i = 0; i < 400; i++)
                Store.Message(store, "Account1\\Inbox", "m" + i + ".eml", "Bulk " + i, "a@example.com", "b@example.com");
            string destination = Store.NewFolder();
            using (Wizard wizard = Migrate(store, 5, destination, w =>
            {
                w.Get<Button>("btn_Next").PerformClick();
                Assert.Equal(StringTable.Get(960), w.Get<Button>("btn_Next").Text);
                w.Get<Button>("btn_Next").PerformClick();
            }, "Inbox (402)"))
            {
                Assert.True(wizard.Get<bool>("migrationCancel"));
                Assert.Contains(StringTable.Get(969), wizard.Messages);
                Assert.True(Files(destination, "*.eml").Length < 402);
            }
        }
    }
}
