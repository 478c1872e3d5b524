using System.Linq;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using Xunit;

namespace WLMMigrator.Tests
{
    // Runs against the Dovecot that tests/dovecot.sh starts on 127.0.0.1:10143 (build.sh starts it).
    public class ImapTests
    {
        private static Wizard Upload(string password)
        {
            return MigrationTests.Migrate(Store.Make(), 15, "", wizard =>
            {
                wizard.Get<ComboBox>("cbo_Exchange").Text = "127.0.0.1:10143";
                wizard.Get<TextBox>("c8d405ab338bf5b961073fbba37f4c8b8").Text = "migrator";
                wizard.Get<TextBox>("ca3858e11950f318bd855f312c5ed1881").Text = password;
            });
        }

        [Fact]
        public void TheTickedFoldersAreUploadedIntoTheTargetFolder()
        {
            using (Wizard wizard = Upload("migrator"))
            using (ImapClient client = new ImapClient())
            {
                client.Connect("127.0.0.1", 10143, MailKit.Security.SecureSocketOptions.None);
                client.Authenticate("migrator", "migrator");
                string target = wizard.Get<TextBox>("TxtFinalPath").Text.Trim().Replace('\t', ' ');
                IMailFolder[] folders = client.GetFolders(client.PersonalNamespaces[0]).Where(f => f.FullName.StartsWith(target)).ToArray();
                IMailFolder inbox = folders.Single(f => f.FullName.EndsWith("/Work/Inbox"));
                inbox.Open(FolderAccess.ReadOnly);
                Assert.Equal(2, inbox.Count);
                IMailFolder sent = folders.Single(f => f.FullName.EndsWith("/Work/Sent Items"));
                sent.Open(FolderAccess.ReadOnly);
                Assert.Equal("Reply", sent.GetMessage(0).Subject);
                Assert.Contains(wizard.Messages, message => message.Contains("_EMAIL_FROM_" + wizard.Get<TextBox>("TxtFinalPath").Text.Trim()));
            }
        }

        [Fact]
        public void AWrongPasswordEndsWithTheError()
        {
            using (Wizard wizard = Upload("wrong"))
            {
                Assert.Contains(wizard.Messages, message => message.ToLower().Contains("authentication"));
                Assert.Equal("Next >", wizard.Get<Button>("btn_Next").Text);
            }
        }
    }
}
