using System.IO;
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

        // One ticked folder is gone from the store: it is logged and reported, the others are still migrated.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(12)]
        [InlineData(13)]
        [InlineData(17)]
        [InlineData(18)]
        [InlineData(19)]
        [InlineData(22)]
        public void AFolderThatCannotBeReadIsLoggedAndReported(int type)
        {
            using (Wizard wizard = Migration.Run(Store.Make(), type, Store.NewFolder(), "Account1\\Gone", "Account1\\Inbox"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains("Folder not migrated: ", Migration.Log(wizard));
                Assert.Contains("Gone", Migration.Log(wizard));
                Assert.Contains("Inbox : 2 message(s) written", Migration.Log(wizard));
            }
        }

        // Stop during the run: it ends early and the closing message says it was stopped.
        [Theory]
        [InlineData(2)]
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
                Assert.DoesNotContain("Inbox : 302 message(s) written", Migration.Log(wizard));
                Assert.Contains(wizard.Messages, m => m.StartsWith("The migration was stopped before all folders were migrated"));
            }
        }
    }
}
