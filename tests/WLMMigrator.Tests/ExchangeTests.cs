using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Xunit;

namespace WLMMigrator.Tests
{
    // The Exchange mailbox is the stand-in of stubs/: the server URL names a local folder.
    public class ExchangeTests
    {
        private static void Login(Wizard wizard, string mailbox)
        {
            wizard.Get<TextBox>("Txt_ExchangeServerurl").Text = "file://" + mailbox;
            wizard.Get<TextBox>("c8d405ab338bf5b961073fbba37f4c8b8").Text = "owner@example.com";
        }

        [Fact]
        public void TheTickedFoldersGoIntoTheMatchingMailboxFolders()
        {
            string store = Store.Make();
            Store.Message(store, "Account1\\Projects", "1.eml", "Plan", "a@example.com", "b@example.com");
            string mailbox = Store.NewFolder();
            using (Wizard wizard = MigrationTests.Migrate(store, 16, "", w => Login(w, mailbox), "Inbox (2)", "Sent Items (1)", "Projects (1)"))
            {
                Assert.Equal(2, Directory.GetFiles(Path.Combine(mailbox, "Inbox"), "*.eml").Length);
                Assert.Single(Directory.GetFiles(Path.Combine(mailbox, "Sent Items"), "*.eml"));
                Assert.Single(Directory.GetFiles(Path.Combine(mailbox, "Projects"), "*.eml"));
                Assert.Contains(wizard.Messages, message => message.StartsWith(StringTable.Get(39371)));
            }
        }

        private static string Open(Wizard wizard, string folderPath)
        {
            ExchangeFolderInfo folder = null;
            object[] args = { 16, "...", folder, folderPath, "", true, false, false, false, false, false };
            wizard.Call("OpenTargetFolder", args);
            return args[2] == null ? null : ((ExchangeFolderInfo)args[2]).Uri;
        }

        [Fact]
        public void OpenTargetFolderMapsWellKnownLocalisedAndOwnFolders()
        {
            string mailbox = Store.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.Set("c7e33c49e87e54d2a38597a8c9ac9ef0c", "file://" + mailbox);
                Login(wizard, mailbox);
                Assert.Equal(Path.Combine(mailbox, "Inbox"), Open(wizard, "Inbox"));
                Assert.Equal(Path.Combine(mailbox, "Sent Items"), Open(wizard, "Sent"));
                Assert.Equal(Path.Combine(mailbox, "Deleted Items"), Open(wizard, "Deleted Items"));
                Assert.Equal(Path.Combine(mailbox, "Inbox", "Orders"), Open(wizard, "Inbox\\Orders"));
                Assert.Equal(Path.Combine(mailbox, "Own"), Open(wizard, "Own"));
                Assert.StartsWith(Path.Combine(mailbox, "Posteingang"), Open(wizard, "Posteingang\\Projekte"));
                wizard.Get<CheckBox>("cdeb7d94c095b12adb677a3b8c441bb75").Checked = true;
                wizard.Get<ComboBox>("ca3d0393c6c7fa6638fe2696fcaf19de5").SelectedIndex = 2;
                Assert.Equal(Path.Combine(mailbox, "Inbox", "Projekte"), Open(wizard, "Posteingang\\Projekte"));
                wizard.Get<CheckBox>("c4e100b3ffe4fec15bd7d40d8b3d2fc02").Checked = false;
                Assert.Null(Open(wizard, "Unknown"));
            }
        }
    }
}
