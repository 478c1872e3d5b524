using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class MigrationTests
    {
        [Fact]
        public void EmlFilesAreWrittenOnePerMessage()
        {
            string destination = Store.NewFolder();
            using (Wizard wizard = Migration.Run(Store.Make(), 5, destination, "Account1\\Inbox", "Account1\\Sent Items"))
            {
                Assert.Equal(3, Directory.GetFiles(destination, "*.eml", SearchOption.AllDirectories).Length);
                Assert.False(wizard.Get<bool>("bErrorsFound"));
            }
        }

        [Fact]
        public void StopEndsTheMigrationEarly()
        {
            string store = Store.Make();
            for (int i = 0; i < 300; i++)
                Store.Message(store, "Account1\\Inbox", "m" + i + ".eml", "Bulk " + i, "a@example.com", "b@example.com");
            string destination = Store.NewFolder();
            using (Wizard wizard = Migration.Run(store, 5, destination, w => w.Next(), "Account1\\Inbox"))
            {
                Assert.True(wizard.Get<bool>("migrationCancel"));
                Assert.True(Directory.GetFiles(destination, "*.eml", SearchOption.AllDirectories).Length < 302);
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        [InlineData(6)]
        [InlineData(12)]
        [InlineData(19)]
        public void AFolderThatCannotBeReadIsLoggedAndReported(int type)
        {
            // Type 4 writes beside the destination (its separator is a hidden string), so look in the folder around it.
            string around = Store.NewFolder();
            string missing = "Account1\\Gone-" + Path.GetFileName(around);
            using (Wizard wizard = Migration.Run(Store.Make(), type, Path.Combine(around, "out"), missing, "Account1\\Inbox"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains(missing, Migration.Log(wizard));
                Assert.NotEmpty(Directory.GetFiles(around, "*", SearchOption.AllDirectories));
            }
        }

        [Theory]
        [InlineData(5)]
        [InlineData(12)]
        [InlineData(19)]
        public void AStoppedMigrationSaysItWasStopped(int type)
        {
            string store = Store.Make();
            for (int i = 0; i < 300; i++)
                Store.Message(store, "Account1\\Inbox", "m" + i + ".eml", "Bulk " + i, "a@example.com", "b@example.com");
            using (Wizard wizard = Migration.Run(store, type, Store.NewFolder(), w => w.Next(), "Account1\\Inbox"))
            {
                Assert.True(wizard.Get<bool>("migrationCancel"));
                Assert.Contains(wizard.Messages, m => m.StartsWith("The migration was stopped before all folders were migrated"));
            }
        }

        [Fact]
        public void AnExchangeFolderThatCannotBeReadIsLoggedAndReported()
        {
            string mailbox = Store.NewFolder();
            string missing = "Account1\\Gone-" + Path.GetFileName(mailbox);
            using (Wizard wizard = Migration.Ticked(Store.Make(), missing, "Account1\\Inbox"))
            {
                wizard.Get<TextBox>("Txt_ExchangeServerurl").Text = new Uri(mailbox).AbsoluteUri;
                wizard.Set("CURRENT_IMPORT_TYPE", 16);
                wizard.Next();
                Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("worker_access").IsBusy, 60));
                Wizard.Pump(300);
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains(missing, Migration.Log(wizard));
                Assert.NotEmpty(Directory.GetFiles(mailbox, "*.eml", SearchOption.AllDirectories));
            }
        }
    }
}
