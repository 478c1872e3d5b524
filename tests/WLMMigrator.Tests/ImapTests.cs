using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    // No IMAP server runs here: 127.0.0.1:993 (the SSL port) has nothing listening, so each client fails to connect.
    public class ImapTests
    {
        private static Wizard Upload(bool chilkat)
        {
            return ExchangeTests.Run(Store.Make(), 15, wizard =>
            {
                wizard.Get<ComboBox>("cbo_Exchange").Text = "127.0.0.1:993";
                wizard.Get<TextBox>("txtUserName").Text = "migrator";
                wizard.Get<TextBox>("txtPassword").Text = "migrator";
                wizard.Get<CheckBox>("chkSrcIMAP").Checked = chilkat;
            }, "Account1\\Inbox");
        }

        [Fact]
        public void AFailedConnectOfTheChilkatClientIsReported()
        {
            using (Wizard wizard = Upload(true))
            {
                Assert.Contains("Folder not migrated: " + wizard.Get<ArrayList>("srcFoldersList")[0], Migration.Log(wizard));
                Assert.Contains("Some folders or messages were not migrated. See the migration log.", wizard.Messages);
            }
        }

        [Fact]
        public void AFailedConnectOfTheSslClientIsShown()
        {
            using (Wizard wizard = Upload(false))
            {
                Assert.Contains(wizard.Messages, message => message.Contains("refused"));
                Assert.Equal("Next >", wizard.Get<Button>("btn_Next").Text);
            }
        }
    }
}
