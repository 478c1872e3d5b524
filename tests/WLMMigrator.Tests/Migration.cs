using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    // Runs a migration as the wizard does: the store's folders ticked in the tree (added here under the store's
    // root, as the scan would, since the scan's patterns are hidden strings), then Next on page 3 and on page 4.
    internal static class Migration
    {
        // Each folder is "Account\Folder" below the store; its tree node is "Name\Folder" under the account's name.
        public static Wizard Run(string store, int type, string destination, params string[] folders)
        {
            return Run(store, type, destination, null, folders);
        }

        // before runs once the worker has started (e.g. to press Stop).
        public static Wizard Run(string store, int type, string destination, Action<Wizard> before, params string[] folders)
        {
            Wizard wizard = Ticked(store, folders);
            try
            {
                wizard.Set("CURRENT_IMPORT_TYPE", type);
                wizard.Set("CURRENT_EXPORT_TYPE", StringTable.Get(3534));
                wizard.Get<TextBox>("TxtFinalPath").Text = destination;
                wizard.Next();
                if (before != null)
                    before(wizard);
                Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("worker_access").IsBusy
                    && (wizard.Get<Thread>("destroyThread") == null || !wizard.Get<Thread>("destroyThread").IsAlive), 60));
                Wizard.Pump(300);
            }
            catch
            {
                wizard.Dispose();
                throw;
            }
            return wizard;
        }

        public static Wizard Ticked(string store, params string[] folders)
        {
            Wizard wizard = new Wizard();
            wizard.Set("strMigrationLogPath", Store.NewFolder());
            wizard.Next();
            wizard.Get<TextBox>("Main_txt_SourceFolder").Text = store;
            wizard.Next();
            Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("outlook_Worker").IsBusy));
            Wizard.Pump(100);
            TreeNode root = wizard.Get<TreeView>("OutlookStore_TreeView").Nodes[0];
            foreach (string folder in folders)
            {
                string[] parts = folder.Split('\\');
                TreeNode account = root.Nodes[parts[0]] ?? root.Nodes.Add(parts[0], parts[0]);
                TreeNode node = account.Nodes.Add(parts[1], parts[1]);
                node.Tag = root.Text + "\\" + parts[0] + "\\" + parts[1] + "\\";
                node.Checked = true;
            }
            wizard.Next();
            Assert.Equal(4, wizard.Page);
            return wizard;
        }

        public static string Log(Wizard wizard)
        {
            string log = wizard.Get<string>("strMigrationLogPath") + StringTable.Get(1594);
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }
    }
}
