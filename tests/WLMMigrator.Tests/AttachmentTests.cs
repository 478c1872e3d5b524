using System.IO;
using System.Linq;
using Xunit;

namespace WLMMigrator.Tests
{
    public class AttachmentTests
    {
        [Fact]
        public void TwoAttachmentsOfOneNameAreBothSaved()
        {
            string store = Store.Make();
            File.WriteAllText(Path.Combine(store, "Account1", "Inbox", "3.eml"),
                "From: a@example.com\r\nTo: b@example.com\r\nSubject: Notes\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"b\"\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nBody\r\n" +
                "--b\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=\"note.txt\"\r\n\r\nfirst\r\n" +
                "--b\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=\"note.txt\"\r\n\r\nsecond\r\n--b--\r\n");
            string destination = Store.NewFolder();
            using (Migration.Run(store, 1, destination, "Account1\\Inbox"))
            {
                string[] saved = Directory.GetFiles(destination, "note*.txt", SearchOption.AllDirectories)
                    .Select(f => File.ReadAllText(f).Trim()).OrderBy(t => t).ToArray();
                Assert.Equal(new[] { "first", "second" }, saved);
            }
        }
    }
}
