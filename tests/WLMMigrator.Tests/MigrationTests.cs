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
    }
}
