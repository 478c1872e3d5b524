using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class FolderTreeTests
    {
        [Fact]
        public void NothingTickedIsRefused()
        {
            using (Wizard wizard = new Wizard())
            {
                wizard.Next();
                wizard.Get<TextBox>("Main_txt_SourceFolder").Text = Store.Make();
                wizard.Next();
                Assert.Equal(3, wizard.Page);
                Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("outlook_Worker").IsBusy));
                wizard.Next();
                Assert.Equal(3, wizard.Page);
                Assert.Single(wizard.Messages);
                Assert.Equal(0, wizard.Get<System.Collections.ArrayList>("srcMboxFiles").Count);
            }
        }

        [Fact]
        public void AnUnreadableSourceFolderIsReported()
        {
            using (Wizard wizard = new Wizard())
            {
                wizard.Next();
                string missing = Path.Combine(Store.NewFolder(), "Missing");
                wizard.Get<TextBox>("Main_txt_SourceFolder").Text = missing;
                wizard.Next();
                Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("outlook_Worker").IsBusy));
                Wizard.Pump(300);
                Assert.Contains(wizard.Messages, m => m.Contains("Missing"));
            }
        }
    }
}
