using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    // The Exchange mailbox is the stand-in of stubs/: the server URL names a local folder.
    public class ExchangeTests
    {
        // As Migration.Run, with the login tab filled before Next starts worker_access.
        internal static Wizard Run(string store, int type, Action<Wizard> login, params string[] folders)
        {
            Wizard wizard = Migration.Ticked(store, folders);
            login(wizard);
            wizard.Set("CURRENT_IMPORT_TYPE", type);
            wizard.Next();
            Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("worker_access").IsBusy, 60));
            Wizard.Pump(300);
            return wizard;
        }

        private static Wizard Upload(string store, string url, bool mapping, params string[] folders)
        {
            return Run(store, 16, wizard =>
            {
                wizard.Get<TextBox>("Txt_ExchangeServerurl").Text = url;
                wizard.Get<TextBox>("txtUserName").Text = "owner@example.com";
                wizard.Get<CheckBox>("chkMapWellKnownFolders").Checked = mapping;
            }, folders);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheTickedMessagesReachTheMailbox(bool mapping)
        {
            string mailbox = Store.NewFolder();
            using (Wizard wizard = Upload(Store.Make(), "file://" + mailbox, mapping, "Account1\\Inbox", "Account1\\Sent Items"))
            {
                Assert.Equal(3, Directory.GetFiles(mailbox, "*.eml", SearchOption.AllDirectories).Length);
                Assert.False(wizard.Get<bool>("bErrorsFound"));
            }
        }

        // An unreachable server, or a folder the server cannot create (a file is in its place), is logged with its cause.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFolderNotOpenedIsLoggedWithItsCause(bool reachable)
        {
            string store = Store.Make();
            Store.Message(store, "Account1\\Projects", "1.eml", "Plan", "a@example.com", "b@example.com");
            string mailbox = Store.NewFolder();
            File.WriteAllText(Path.Combine(mailbox, "Projects"), "");
            string url = "file://" + (reachable ? mailbox : Path.Combine(mailbox, "missing"));
            using (Wizard wizard = Upload(store, url, true, "Account1\\Projects"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains(Migration.Log(wizard).Split('\n'), line => line.StartsWith("Exchange server error: ") && line.Contains(mailbox));
            }
        }

        [Fact]
        public void ASourceFolderThatCannotBeReadIsLoggedAndReported()
        {
            string mailbox = Store.NewFolder();
            using (Wizard wizard = Upload(Store.Make(), "file://" + mailbox, true, "Account1\\Gone", "Account1\\Inbox"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains("Folder not migrated: ", Migration.Log(wizard));
                Assert.Contains("Gone", Migration.Log(wizard));
                Assert.NotEmpty(Directory.GetFiles(mailbox, "*.eml", SearchOption.AllDirectories));
            }
        }
    }
}
