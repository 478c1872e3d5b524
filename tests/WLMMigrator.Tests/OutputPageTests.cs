using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class OutputPageTests
    {
        private static Wizard OnOutputPage()
        {
            Wizard wizard = FolderTreeTests.LoadStore(Store.Make());
            FolderTreeTests.Find(wizard.Get<TreeView>("OutlookStore_TreeView"), "Inbox (2)").Checked = true;
            wizard.Next();
            Assert.Equal(4, wizard.Page);
            return wizard;
        }

        [Fact]
        public void AFormatSetsTheTypesAndBrowseGivesATimestampedTarget()
        {
            using (Wizard wizard = OnOutputPage())
            {
                wizard.Get<ComboBox>("combodestination").SelectedIndex = 4;
                Assert.Equal(4, wizard.Get<int>("CURRENT_IMPORT_TYPE"));
                Assert.Equal(StringTable.Get(3534), wizard.Get<string>("CURRENT_EXPORT_TYPE"));
                Assert.True(wizard.Get<TextBox>("TxtFinalPath").Visible);
                string parent = Store.NewFolder();
                wizard.Get<FolderBrowserDialog>("c038665390eccd5fdbbf163885d3c16f2").SelectedPath = parent;
                wizard.Answer = DialogResult.OK;
                wizard.Get<Button>("btn_BrowseTarget").PerformClick();
                string target = wizard.Get<TextBox>("TxtFinalPath").Text;
                Assert.StartsWith(parent + "\\Migration_", target);
                Assert.True(Directory.Exists(target));
            }
        }

        [Fact]
        public void ServerTypesHideTheFileDestinationAndSingleFileTypesShowIt()
        {
            using (Wizard wizard = OnOutputPage())
            {
                wizard.Get<ComboBox>("combodestination").SelectedIndex = 16;
                Assert.False(wizard.Get<TextBox>("TxtFinalPath").Visible);
                Assert.False(wizard.Get<Button>("btn_BrowseTarget").Visible);
                wizard.Get<ComboBox>("combodestination").SelectedIndex = 0;
                Assert.True(wizard.Get<TextBox>("TxtFinalPath").Visible);
                Assert.Equal(StringTable.Get(3624), wizard.Get<string>("CURRENT_EXPORT_TYPE"));
                Assert.Equal(22, wizard.Get<ComboBox>("combodestination").Items.Count);
            }
        }

        [Fact]
        public void AnEmptyMappingFieldOrDestinationIsRefused()
        {
            using (Wizard wizard = OnOutputPage())
            {
                wizard.Get<ComboBox>("combodestination").SelectedIndex = 5;
                wizard.Get<CheckBox>("chk_ApplyAttributeMapping").Checked = true;
                wizard.Get<CheckBox>("text_FromUid").Checked = true;
                wizard.Next();
                Assert.Contains(StringTable.Get(1256), wizard.Messages);
                wizard.Get<CheckBox>("chk_ApplyAttributeMapping").Checked = false;
                wizard.Get<TextBox>("TxtFinalPath").Text = " ";
                wizard.Next();
                Assert.Contains(StringTable.Get(3637), wizard.Messages);
                Assert.Null(wizard.Get<Thread>("destroyThread"));
            }
        }

        [Fact]
        public void ClosingWarnsDuringARunAndAsksOtherwise()
        {
            string store = Store.Make();
            for (int i = 0; i < 400; i++)
                Store.Message(store, "Account1\\Inbox", "m" + i + ".eml", "Bulk " + i, "a@example.com", "b@example.com");
            using (Wizard wizard = MigrationTests.Migrate(store, 5, Store.NewFolder(), w =>
            {
                w.Get<Button>("btn_Next").PerformClick();
                w.Window.Close();
                Assert.Contains(mlb.cStrMigrationInProgress, w.Messages);
                Assert.True(w.Window.Visible);
                w.Get<Button>("btn_Next").PerformClick();
            }, "Inbox (402)"))
            {
                wizard.Answer = DialogResult.No;
                wizard.Window.Close();
                Assert.Contains(mlb.cConstDoYouWantToKeepOrDeleteWlMigrator, wizard.Messages);
                Assert.True(wizard.Window.Visible);
            }
        }
    }
}
