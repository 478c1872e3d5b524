using System.ComponentModel;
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
    }
}
