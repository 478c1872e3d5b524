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

        // One ticked folder is gone from the store: it is logged and reported, the others are still migrated.
        [Theory]
        [InlineData(2)]
        [InlineData(7)]
        [InlineData(13)]
        [InlineData(17)]
        [InlineData(18)]
        [InlineData(22)]
        public void AFolderThatCannotBeReadIsLoggedAndReported(int type)
        {
            string destination = Store.NewFolder();
            using (Wizard wizard = Migration.Run(Store.Make(), type, destination, "Account1\\Inbox", "Account1\\Gone"))
            {
                Assert.True(wizard.Get<bool>("bErrorsFound"));
                Assert.Contains("Folder not migrated: ", Migration.Log(wizard));
                Assert.Contains("Gone", Migration.Log(wizard));
                Assert.Contains("Inbox : 2 message(s) written", Migration.Log(wizard));
            }
        }
    }
}
