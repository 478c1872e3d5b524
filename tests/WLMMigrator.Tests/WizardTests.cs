using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class WizardTests
    {
        [Fact]
        public void NextAndBackMoveThroughThePagesAndAnEmptySourceIsRefused()
        {
            using (Wizard wizard = new Wizard())
            {
                Assert.Equal(1, wizard.Page);
                wizard.Next();
                Assert.Equal(2, wizard.Page);
                wizard.Get<TextBox>("Main_txt_SourceFolder").Text = "";
                wizard.Next();
                Assert.Equal(2, wizard.Page);
                Assert.Single(wizard.Messages);
                wizard.Get<Button>("btn_back").PerformClick();
                Assert.Equal(1, wizard.Page);
                Assert.Equal(0, wizard.Get<TabControl>("Main_tabControl").SelectedIndex);
            }
        }

        [Fact]
        public void ClosingAsksAndNoClosesKeepingTheWorkingFolder()
        {
            using (Wizard wizard = new Wizard())
            {
                Directory.CreateDirectory(wizard.Get<string>("strMigrationLogPath"));
                wizard.Answer = DialogResult.No;
                wizard.Window.Close();
                Assert.Contains(mlb.cConstDoYouWantToKeepOrDeleteWlMigrator, wizard.Messages);
                Assert.False(wizard.Window.Visible);
                Assert.True(Directory.Exists(wizard.Get<string>("strMigrationLogPath")));
            }
        }

        [Fact]
        public void TheTokenButtonKeepsTheAnswer()
        {
            using (Wizard wizard = new Wizard())
            {
                wizard.Get<Button>("btnSecurityToken").PerformClick();
                Assert.Contains(mlb.cStrCheckSecurityToken, wizard.Messages);
                Assert.True(wizard.Get<bool>("bCheckSecurityToken"));
            }
        }
    }
}
