using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WLMMigrator.Tests
{
    public class FolderTreeTests
    {
        internal static Wizard LoadStore(string store)
        {
            Wizard wizard = new Wizard();
            wizard.Next();
            wizard.Get<TextBox>("Main_txt_SourceFolder").Text = store;
            wizard.Next();
            TreeView tree = wizard.Get<TreeView>("OutlookStore_TreeView");
            Assert.True(wizard.Until(() => !wizard.Get<BackgroundWorker>("outlook_Worker").IsBusy));
            Wizard.Pump(100);
            return wizard;
        }

        internal static TreeNode Find(TreeView tree, string text)
        {
            return All(tree.Nodes).First(node => node.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                    yield return child;
            }
        }

        [Fact]
        public void TheStoreIsShownAndTheTickedFoldersBecomeTheMigrationList()
        {
            string store = Store.Make();
            using (Wizard wizard = LoadStore(store))
            {
                Assert.Equal(3, wizard.Page);
                TreeView tree = wizard.Get<TreeView>("OutlookStore_TreeView");
                TreeNode root = tree.Nodes[0];
                Assert.Equal(new[] { "Home", "Work" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray());
                Find(tree, "Inbox (2)").Checked = true;
                Find(tree, "Sent Items (1)").Checked = true;
                wizard.Next();
                Assert.Equal(4, wizard.Page);
                ArrayList folders = wizard.Get<ArrayList>("srcFoldersList");
                Assert.Equal(2, folders.Count);
                Assert.EndsWith("Account1\\Inbox\\", folders[0].ToString());
                Assert.EndsWith("Account1\\Sent Items\\", folders[1].ToString());
                Assert.EndsWith("\\Work\\", wizard.Get<ArrayList>("srcMboxFiles")[0].ToString());
            }
        }

        [Fact]
        public void NothingTickedIsRefused()
        {
            using (Wizard wizard = LoadStore(Store.Make()))
            {
                wizard.Next();
                Assert.Equal(3, wizard.Page);
                Assert.Contains(StringTable.Get(784), wizard.Messages);
            }
        }

        [Fact]
        public void FolderNamesGiveTheItemTypeAndEmptyFoldersAreLeftOut()
        {
            string store = Store.NewFolder();
            Store.Message(store, "Calendar", "1.eml", "Meeting", "a@example.com", "b@example.com");
            Store.Message(store, "Contacts", "1.eml", "Card", "a@example.com", "b@example.com");
            Store.Message(store, "Deleted Items", "1.eml", "Old", "a@example.com", "b@example.com");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(store, "Empty"));
            using (Wizard wizard = LoadStore(store))
            {
                TreeView tree = wizard.Get<TreeView>("OutlookStore_TreeView");
                Assert.Equal(2, Find(tree, "Calendar (1)").ImageIndex);
                Assert.Equal(3, Find(tree, "Contacts (1)").ImageIndex);
                Assert.Equal(4, Find(tree, "Deleted Items (1)").ImageIndex);
                Assert.DoesNotContain(All(tree.Nodes), node => node.Text.StartsWith("Empty"));
            }
        }
    }
}
