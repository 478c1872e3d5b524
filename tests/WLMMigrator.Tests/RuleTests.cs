using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email;
using Xunit;

namespace WLMMigrator.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TheTwelveNamingConventionsBuildTheirNames()
        {
            string store = Store.NewFolder();
            string path = Store.Message(store, "Inbox", "source-7.eml", "Re: a/b", "alice@example.com", "Bob <bob@example.com>");
            MailMessage mail = MailMessage.Load(path);
            string d = mail.Date.ToString("dd"), m = mail.Date.ToString("MM"), y = mail.Date.ToString("yyyy");
            string h = mail.Date.ToString("HH"), n = mail.Date.ToString("mm"), s = mail.Date.ToString("ss");
            string[] expected =
            {
                "source-7", "Re_ a_b_" + d + "-" + m + "-" + y, "alice@example.com_Re_ a_b_" + y + "-" + m + "-" + d,
                "alice@example.com_Re_ a_b_" + d + "-" + m + "-" + y, d + "-" + m + "-" + y + "_alice@example.com_Re_ a_b",
                y + "-" + m + "-" + d + " " + h + "_" + n + "_" + s + "_alice@example.com_Re_ a_b", y + "-" + m + "-" + d + "-" + h + n,
                "alice@example.com_" + y + "-" + m + "-" + d + "-" + h + n, m + "-" + d + "-" + y + "_Re_ a_b_alice@example.com",
                y + "-" + m + "-" + d + "_alice@example.com_Re_ a_b", "bob@example.com_Re_ a_b_" + d + "-" + m + "-" + y, "7"
            };
            using (Wizard wizard = new Wizard())
            {
                for (int convention = 0; convention < 12; convention++)
                {
                    wizard.Get<ComboBox>("c9d97d0ada1e391a830d93859ecbefe67").SelectedIndex = convention;
                    Assert.Equal(expected[convention], wizard.Call("BuildFileName", null, mail, 7, path.Replace('/', '\\')));
                }
            }
        }

        [Fact]
        public void RepairEncodedTextTurnsMojibakeAndCharacterReferencesBack()
        {
            using (Wizard wizard = new Wizard())
            {
                object[] mojibake = { "CafÃ© Ã¼ber" };
                wizard.Call("RepairEncodedText", mojibake);
                Assert.Equal("Café über", mojibake[0]);
                object[] references = { "Caf&eacute; &#233;t&#233;" };
                wizard.Call("RepairEncodedText", references);
                Assert.Equal("Café été", references[0]);
            }
        }

        [Fact]
        public void TheAttributeMappingReplacesSenderAndRecipient()
        {
            string destination = Store.NewFolder();
            using (Wizard wizard = MigrationTests.Migrate(Store.Make(), 5, destination, w =>
            {
                w.Get<CheckBox>("chk_ApplyAttributeMapping").Checked = true;
                w.Get<CheckBox>("text_FromEmail").Checked = true;
                w.Get<TextBox>("txt_FromEmail").Text = "archive@example.org";
                w.Get<CheckBox>("chk_ToFirstName").Checked = true;
                w.Get<TextBox>("txt_ToFirstName").Text = "Archive Owner";
            }, "Sent Items (1)"))
            {
                string eml = File.ReadAllText(Directory.GetFiles(destination, "*.eml", SearchOption.AllDirectories).Single());
                Assert.Contains("From: archive@example.org", eml);
                Assert.Contains("To: Archive Owner <alice@example.com>", eml);
            }
        }

        [Fact]
        public void AMessageThatCannotBeReadIsLoggedAndTheRestWritten()
        {
            string store = Store.Make();
            File.WriteAllText(Path.Combine(store, "Account1", "Inbox", "0.eml"), "");
            string destination = Store.NewFolder();
            using (Wizard wizard = MigrationTests.Migrate(store, 5, destination, null, "Inbox (3)"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Equal(2, Directory.GetFiles(destination, "*.eml", SearchOption.AllDirectories).Length);
                Assert.Contains("0.eml", File.ReadAllText(wizard.Get<string>("strMigrationLogPath") + StringTable.Get(1594)));
            }
        }
    }
}
