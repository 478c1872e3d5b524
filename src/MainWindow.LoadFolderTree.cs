/*
 * Walks a directory tree recursively and mirrors it into OutlookStore_TreeView. A folder gets a
 * node only if it or any folder beneath it holds a file whose name ends with a given suffix. Each
 * node is added on the UI thread through Invoke and then picked up from lastAddedNode. Each node's
 * Tag holds the disk path plus a suffix. Every loop checks migrationCancel, so setting it stops
 * the walk early.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns 1 when the walk finishes or is cancelled, and 0 when reading a folder throws.
        /// Because the method contains no await, each recursive call runs to completion before the
        /// next sibling folder is handled, so the tree is built depth first.
        /// </summary>
        async Task<int> LoadFolderTree(string folderPath, TreeNode parentNode)
        {
            try
            {
                string[] files = Directory.GetFiles(folderPath, StringDecoder.Decode(30441), SearchOption.TopDirectoryOnly);
                if (files.Length != 0)
                {
                    string file = string.Empty;
                    bool messageFound = false;
                    // Stops at the first matching file. If cancel breaks the loop before any
                    // match, messageFound stays false and no nodes are added for this folder's own
                    // files.
                    for (int index = 0; index < files.Length; index++)
                    {
                        if (migrationCancel)
                        {
                            break;
                        }
                        // Slashes are normalised so that LastIndexOf('\\') below finds the name
                        // part.
                        file = files[index].Replace('/', '\\');
                        if (file.ToLower().EndsWith(StringDecoder.Decode(30661)))
                        {
                            messageFound = true;
                            break;
                        }
                    }
                    string fileName = string.Empty;
                    // If the path has no backslash, fileName stays empty.
                    int slashIndex = file.LastIndexOf('\\');
                    if (slashIndex != -1)
                    {
                        fileName = file.Substring(slashIndex + 1);
                    }
                    if (messageFound)
                    {
                        TreeNode node;
                        // One specific file name gets image 3 and all others get image 2. Either
                        // way, the method adds a node named after the file plus one fixed child
                        // node beneath it.
                        if (fileName.ToLower() == StringDecoder.Decode(54539))
                        {
                            // Control.Invoke runs synchronously, so lastAddedNode can be read on
                            // the next line. That read must come before any other add.
                            OutlookStore_TreeView.Invoke(new Add(AddTreeNode), new object[] { parentNode, fileName, 3, 3 });
                            node = lastAddedNode;
                            node.Tag = folderPath + StringDecoder.Decode(957);
                            OutlookStore_TreeView.Invoke(new Add(AddTreeNode), new object[] { node, StringDecoder.Decode(10108), 3, 3 });
                            node = lastAddedNode;
                            // The child's Tag extends its parent's Tag with one more decoded part.
                            node.Tag = folderPath + StringDecoder.Decode(957) + StringDecoder.Decode(30085);
                        }
                        else
                        {
                            OutlookStore_TreeView.Invoke(new Add(AddTreeNode), new object[] { parentNode, fileName, 2, 2 });
                            node = lastAddedNode;
                            node.Tag = folderPath + StringDecoder.Decode(957);
                            OutlookStore_TreeView.Invoke(new Add(AddTreeNode), new object[] { node, StringDecoder.Decode(54564), 2, 2 });
                            node = lastAddedNode;
                            node.Tag = folderPath + StringDecoder.Decode(957) + StringDecoder.Decode(30047);
                        }
                    }
                }

                string[] folders = Directory.GetDirectories(folderPath, StringDecoder.Decode(30441), SearchOption.TopDirectoryOnly);
                for (int folderIndex = 0; folderIndex < folders.Length; folderIndex++)
                {
                    if (migrationCancel)
                    {
                        break;
                    }
                    string subFolder = folders[folderIndex].Replace('/', '\\');
                    string folderName = string.Empty;
                    int slashIndex = subFolder.LastIndexOf('\\');
                    if (slashIndex != -1)
                    {
                        folderName = subFolder.Substring(slashIndex + 1);
                    }
                    bool include = true;
                    // Subfolders whose name contains this substring are skipped, together with
                    // everything below them.
                    if (folderName.Contains(StringDecoder.Decode(54581)))
                    {
                        include = false;
                    }
                    if (!include)
                    {
                        continue;
                    }
                    // AllDirectories is used so a folder is kept when a match lies at any depth
                    // beneath it, not just directly inside it.
                    files = Directory.GetFiles(subFolder, StringDecoder.Decode(30441), SearchOption.AllDirectories);
                    if (files.Length == 0)
                    {
                        continue;
                    }
                    bool messageFound = false;
                    for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                    {
                        if (migrationCancel)
                        {
                            break;
                        }
                        if (files[fileIndex].ToLower().EndsWith(StringDecoder.Decode(30661)))
                        {
                            messageFound = true;
                            break;
                        }
                    }
                    if (messageFound)
                    {
                        // Image 6 is the default. The name markers are checked first, and a name
                        // containing both gets 2. Otherwise an image of 2 or 3 is inherited from
                        // the parent. For example, under a parent with image 3, a plain-named
                        // folder also gets 3.
                        int imageIndex = 6;
                        string lowerName = folderName.ToLower().Trim();
                        if (lowerName.Contains(StringDecoder.Decode(26631)))
                        {
                            imageIndex = 2;
                        }
                        else if (lowerName.Contains(StringDecoder.Decode(4089)))
                        {
                            imageIndex = 3;
                        }
                        else if (parentNode.ImageIndex == 2)
                        {
                            imageIndex = 2;
                        }
                        else if (parentNode.ImageIndex == 3)
                        {
                            imageIndex = 3;
                        }
                        OutlookStore_TreeView.Invoke(new Add(AddTreeNode), new object[] { parentNode, folderName, imageIndex, imageIndex });
                        TreeNode folderNode = lastAddedNode;
                        folderNode.Tag = subFolder + StringDecoder.Decode(957);
                        // The new node becomes the parent for the subfolder's contents, which is
                        // how inherited image indexes carry down the tree.
                        Task<int> childTask = LoadFolderTree(subFolder, folderNode);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Nodes added before the failure stay in the tree, so the caller sees a partial
                // tree alongside the 0 result.
                TopMostMessageBox.Show("Folder not read: " + folderPath + " : " + ex.Message, strAppTitle);
                return 0;
            }
            return 1;
        }
    }
}
