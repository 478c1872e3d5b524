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
    }
}
