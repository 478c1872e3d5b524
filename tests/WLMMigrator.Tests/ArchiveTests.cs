using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    // Types 22 and 31–33 are hidden by InitializeSettings; these tests begin behind that check.
    public class ArchiveTests
    {
        [Fact]
        public void TypeTwentyTwoWritesThePackageAndItsManifestButNoZip()
        {
            string destination = Store.NewFolder();
            using (Wizard wizard = MigrationTests.Migrate(Store.Make(), 22, destination))
            {
                Assert.True(File.Exists(Path.Combine(destination, "archive.cfg")));
                Assert.True(File.Exists(Path.Combine(destination, "0_syst", ".info")));
                Assert.True(File.Exists(Path.Combine(destination, "0_syst", "pkginfo")));
                Assert.Equal(3, Directory.GetFiles(Path.Combine(destination, "Mail"), "*.msg", SearchOption.AllDirectories).Length);
                string[] manifest = File.ReadAllLines(Path.Combine(destination, "manifest.txt"));
                Assert.Contains("Text\tarchive.cfg", manifest);
                Assert.Contains("PkgInfo\t0_syst/pkginfo", manifest);
                Assert.Contains(manifest, line => line.StartsWith("Directory\tMail/") && line.EndsWith("/Work/Inbox"));
                Assert.False(File.Exists(destination + "_Migrated.zip"));
                Assert.Contains(wizard.Messages, message => message.StartsWith(StringTable.Get(39371)));
            }
        }

        [Fact]
        public void TheGridRefusesAnAllInvalidListAndStartsTheMigrationForAValidOne()
        {
            using (Wizard wizard = new Wizard())
            {
                wizard.Set("CURRENT_IMPORT_TYPE", 31);
                DataGridView grid = wizard.Get<DataGridView>("c44d6acc2d32aa53f8c50c3388027e043");
                grid.Rows.Add("", "Alice (...)", "...");
                wizard.Call("cfaf7ee8b87e7003222cb90a15e9438dc", null, System.EventArgs.Empty);
                Assert.Contains(StringTable.Get(30880), wizard.Messages);
                Assert.False(wizard.Get<System.ComponentModel.BackgroundWorker>("worker_access").IsBusy);
                grid.Rows.Add("", "Bob (bob@example.com)", "...");
                wizard.Call("cfaf7ee8b87e7003222cb90a15e9438dc", null, System.EventArgs.Empty);
                Assert.Equal(new[] { "...", "bob@example.com" }, wizard.Get<System.Collections.Generic.List<string>>("c7d2d04fc02590d12ff0be92061c4c556").ToArray());
                Assert.False(wizard.Get<Button>("c44d5fc2a6857d57651394ec38054c620").Enabled);
                Assert.Equal(0, wizard.Get<TabControl>("tabControl1").SelectedIndex);
                Assert.Equal(StringTable.Get(960), wizard.Get<Button>("btn_Next").Text);
                Assert.True(wizard.Until(() => wizard.Get<Button>("btn_Next").Text != StringTable.Get(960)));
            }
        }
    }
}
