/*
 * Loads a folder tree for one or more stores and sets up the import form's login, mapping and
 * output controls. A DoWork handler calls FillTree off the UI thread. ScanStoreFolders walks the
 * directories recursively and adds nodes through synchronous Invoke calls. FolderTreeLoaded then
 * moves itself onto the UI thread and either loads the next store or sorts, selects and expands
 * the finished tree. The folderLoadCancel flag is shared between them: the scan loops stop when it
 * is set, and FolderTreeLoaded clears it. The remaining handlers build mappedFolderPaths, start a
 * migration chosen by CURRENT_IMPORT_TYPE, and switch control visibility and output paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Adds one tree node under parentTreeNode for each qualifying subdirectory of
        /// strRootDirectory, then recurses into that subdirectory with the new node as parent. A
        /// subdirectory qualifies when its path lacks the excluded substring and its subtree holds
        /// a file with a recognized suffix. The node text comes from a marker line in the folder's
        /// data file, or else from the folder name plus a file count. The icon index comes from
        /// keyword tests on the folder name. Nodes are added through the tree's Invoke, so this can
        /// run on a worker thread.
        /// </summary>
        private void ScanStoreFolders(
            string strRootDirectory,
            TreeNode parentTreeNode)
        {
            try
            {
                // Declared outside the loop so that the outer error path can still read the last
                // directory handled.
                string strDir = string.Empty;
                // Only the top level is listed here, and each recursive call handles one level
                // further down. Any exception from this listing reaches the outer catch and ends
                // this level of the scan.
                string[] arrSubDirs =
                    Directory.GetDirectories(
                        strRootDirectory,
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30441),
                        SearchOption.TopDirectoryOnly);

                // Each subdirectory is handled on its own, and a failure in one does not stop its
                // siblings.
                for (int i = 0; i < arrSubDirs.Length; i++)
                {
                    // The flag is checked before each subdirectory at every recursion level, so
                    // setting it unwinds the whole scan without finishing the current folder.
                    if (folderLoadCancel)
                    {
                        break;
                    }
                    // Forward slashes become backslashes so that the LastIndexOf('\\') below finds
                    // the last path segment. For example, "C:/Store/Inbox" becomes
                    // "C:\Store\Inbox", which gives the display name "Inbox".
                    strDir = arrSubDirs[i].Replace('/', '\\');

                    // Exceptions not handled by the inner blocks are swallowed here, and the loop
                    // moves on to the next subdirectory.
                    try
                    {
                        // A path containing this substring anywhere is skipped together with its
                        // whole subtree, because the recursive call is inside this branch.
                        if (strDir.IndexOf(
                                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30448),
                                0) == -1)
                        {
                            string strFolderDisplayName = string.Empty;
                            // If no backslash is present, the folder display name stays empty.
                            int posFolder = strDir.ToString().LastIndexOf('\\');
                            if (posFolder != -1)
                            {
                                strFolderDisplayName = strDir.ToString().Substring(posFolder + 1);
                            }

                            // This stays empty unless the data file yields a name. Whether it is
                            // empty decides both the node text and the icon indexes further down.
                            string strItemDisplayName = string.Empty;

                            // Any failure while reading the data file is silent and only leaves
                            // strItemDisplayName empty, so the node falls back to the folder-name
                            // text.
                            try
                            {
                                string[] arrDataFiles =
                                    Directory.GetFiles(
                                        strDir,
                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30465),
                                        SearchOption.TopDirectoryOnly);
                                // Only the first matching file is read. Directory.GetFiles does
                                // not guarantee any order, so with several matches the file used
                                // can vary.
                                if (arrDataFiles.Length != 0)
                                {
                                    string strDataFile = arrDataFiles[0];
                                    string[] dataItems = File.ReadAllLines(strDataFile);
                                    foreach (string dataItem in dataItems)
                                    {
                                        string strDataString = dataItem;
                                        // Lines are read in order, and the first line that
                                        // contains the start marker ends the search.
                                        int startPos = strDataString.IndexOf(
                                            A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30488),
                                            0);
                                        if (startPos != -1)
                                        {
                                            // The end marker is searched from startPos, so it must
                                            // begin at or after the start of the start marker.
                                            int endPos = strDataString.IndexOf(
                                                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30537),
                                                startPos);
                                            if (endPos != -1)
                                            {
                                                // The start marker is kept and the end marker is
                                                // dropped. For example, with startPos 4 and endPos
                                                // 20, Substring(4, 16) keeps characters 4 through
                                                // 19, and the Replace on the next line then removes
                                                // the marker text.
                                                strDataString = strDataString.Substring(startPos, endPos - startPos);
                                                strDataString = strDataString.Replace(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30580),
                                                    "");
                                                strItemDisplayName = strDataString;
                                            }
                                            // The break sits outside the endPos test. A first
                                            // marker line with no end marker therefore ends the
                                            // search with the name still empty, and later lines
                                            // are never tried.
                                            break;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // Failures in this block are reported with the folder path, unlike the
                            // silent data-file block above.
                            try
                            {
                                // The listing covers the whole subtree. It decides whether this
                                // folder gets a node at all and whether it is scanned further. A
                                // subtree with no matching files gets neither, and deep trees are
                                // listed again at every recursion level.
                                string[] arrdirs =
                                    Directory.GetFiles(strDir,
                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30441),
                                        SearchOption.AllDirectories);
                                if (arrdirs.Length != 0)
                                {
                                    string curdir = string.Empty;
                                    bool foldderexists = false;
                                    // The loop stops at the first file with one of the three
                                    // suffixes, so curdir is left holding that file. If the loop
                                    // ends on cancel or finds no match, foldderexists stays false
                                    // and curdir is not used.
                                    for (int j = 0; j < arrdirs.Length; j++)
                                    {
                                        if (folderLoadCancel)
                                        {
                                            break;
                                        }

                                        curdir = arrdirs[j];
                                        // Suffixes are compared against the lower-cased path, so
                                        // the three suffix values must be lower-case to match.
                                        if (curdir.ToLower()
                                                .EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30641)) ||
                                            curdir.ToLower()
                                                .EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30650)) ||
                                            curdir.ToLower()
                                                .EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30661)))
                                        {
                                            foldderexists = true;
                                            break;
                                        }
                                    }

                                    // This stays null when no node is added for this folder. It is
                                    // still passed as the parent to the recursive call below.
                                    TreeNode childTreeNode = null;
                                    if (foldderexists)
                                    {
                                        // When the first matched file has the third suffix, the
                                        // folder gets no node, but its subfolders are still
                                        // scanned. The outcome depends on which matching file
                                        // GetFiles returns first.
                                        if (!curdir.ToLower()
                                                .EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30661)))
                                        {
                                            // arrdirs is reused to count the matching files
                                            // directly in this folder. That count appears only in
                                            // the fallback display name.
                                            arrdirs =
                                                Directory.GetFiles(
                                                    strDir,
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30668),
                                                    SearchOption.TopDirectoryOnly);
                                            string displayName = string.Empty;
                                            if (strItemDisplayName.Length > 0)
                                            {
                                                displayName = strItemDisplayName;
                                            }
                                            else
                                            {
                                                // Fallback text: the folder name, a separator value,
                                                // the count, and a closing value. A folder named
                                                // "Inbox" holding 12 such files shows "Inbox", then
                                                // the separator, then 12, then the closing value.
                                                displayName =
                                                    strFolderDisplayName +
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(952) +
                                                    arrdirs.Length +
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(15953);
                                            }

                                            // The icon index defaults to 6. The tests run on the
                                            // lower-cased, trimmed folder name, and the earliest
                                            // matching branch wins, so a name containing both a
                                            // type-3 keyword and a later keyword gets 3.
                                            int itemType = 6;
                                            if (strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30681)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30700)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30739)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30780)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30799)) ||
                                                strFolderDisplayName.ToLower().Trim().Contains(
                                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30818)))
                                            {
                                                itemType = 3;
                                            }
                                            else
                                            {
                                                // The EndsWith test runs on the lower-cased name
                                                // without Trim, unlike the Contains tests around it.
                                                if (strFolderDisplayName.ToLower().Trim().Contains(
                                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631)) ||
                                                    strFolderDisplayName.ToLower().Trim().Contains(
                                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30835)) ||
                                                    strFolderDisplayName.ToLower().EndsWith(
                                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30856)))
                                                {
                                                    itemType = 2;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557)))
                                                {
                                                    itemType = 4;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597)))
                                                {
                                                    itemType = 5;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582)))
                                                {
                                                    itemType = 8;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610)) ||
                                                         strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26698)))
                                                {
                                                    itemType = 17;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26687)))
                                                {
                                                    itemType = 13;
                                                }
                                                else if (strFolderDisplayName.ToLower().Trim().Contains(
                                                             A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26659)))
                                                {
                                                    itemType = 18;
                                                }
                                            }

                                            // A name taken from the data file always gets 22 for
                                            // both int arguments, and the keyword-derived itemType
                                            // is then ignored.
                                            if (strItemDisplayName.Length > 0)
                                            {
                                                // Control.Invoke runs AddTreeNode on the tree's
                                                // thread and blocks until it returns. That is why
                                                // lastAddedNode is read right after the call, and it
                                                // depends on AddTreeNode leaving the new node there.
                                                this.OutlookStore_TreeView
                                                    .Invoke(
                                                        new Add(this.AddTreeNode),
                                                        new object[]
                                                        {
                                                            parentTreeNode,
                                                            displayName,
                                                            22, 22
                                                        });
                                            }
                                            else
                                            {
                                                this.OutlookStore_TreeView
                                                    .Invoke(
                                                        new Add(this.AddTreeNode),
                                                        new object[]
                                                        {
                                                            parentTreeNode,
                                                            displayName,
                                                            itemType,
                                                            itemType
                                                        });
                                            }

                                            childTreeNode = this.lastAddedNode;
                                            // The node's Tag holds the folder path plus a trailing
                                            // suffix value, so code reading a selected node gets
                                            // the folder location from it.
                                            childTreeNode.Tag =
                                                strDir +
                                                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957);
                                        }

                                        // The recursion happens whether or not a node was added.
                                        // Its depth follows the directory depth, and childTreeNode
                                        // may be null here.
                                        ScanStoreFolders(strDir, childTreeNode);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors from the subtree listing or from node creation are caught
                                // inside the per-subdirectory loop, so scanning goes on with the
                                // next sibling once the message has been shown.
                                TopMostMessageBox.Show("Folder not read: " + strDir + " : " + ex.Message, strAppTitle);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when strRootDirectory itself cannot be listed, so nothing is added at
                // this level.
                TopMostMessageBox.Show("Folder not read: " + strRootDirectory + " : " + ex.Message, strAppTitle);
            }
        }

        public static partial class TopMostMessageBox
        {
            /// <summary>
            /// Shorthand for an OK-only message with an empty title.
            /// </summary>
            public static DialogResult Show(string message)
            {
                return Show(message, String.Empty, MessageBoxButtons.OK);
            }
            /// <summary>
            /// Shorthand for an OK-only message with the given title.
            /// </summary>
            public static DialogResult Show(string message, string title)
            {
                return Show(message, title, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Runs when a store's tree has finished loading. Any exceptions are swallowed. When called
        /// from another thread, it re-invokes itself synchronously on the form's thread, and that
        /// second call takes the first branch.
        /// </summary>
        private void FolderTreeLoaded()
        {
            try
            {
                if (!this.OutlookStore_TreeView
                        .InvokeRequired)
                {
                    // In multi-store mode, stores are loaded one after another by counting
                    // currentStoreIndex down. This method runs again after each one, until
                    // moreStoresToLoad is false, skipOtherStores is set, or the checkbox is
                    // cleared.
                    if (!skipOtherStores && this.chkMultipleStores.Checked &&
                        this.moreStoresToLoad)
                    {
                        this.currentStoreIndex--;
                        this.LoadStore(
                            this.currentStoreIndex);
                    }
                    else
                    {
                        this.lblLoadingFolders.Visible
                            = false;
                        // The cancel flag is cleared here, so the next load does not stop at its
                        // first check.
                        this.folderLoadCancel = false;
                        this.folderLoadProgressBar
                            .Visible = false;
                        // The tree is sorted before the first root node is taken, so the selection
                        // lands on the first root in sorted order.
                        this.OutlookStore_TreeView.Sort();
                        if (this.OutlookStore_TreeView.Nodes
                                .Count > 0)
                        {
                            // The selected store path is the full path of the first root node.
                            // With no nodes it falls back to strSourceDirectory.
                            this.selectedStorePath
                                =
                                this.OutlookStore_TreeView
                                    .Nodes[0].FullPath;
                            this.OutlookStore_TreeView
                                    .SelectedNode
                                =
                                this.OutlookStore_TreeView
                                    .Nodes[0];
                            this.OutlookStore_TreeView
                                    .Focus();
                            if (this.chkMultipleStores
                                    .Checked)
                            {
                                // Multi-store mode expands only the selected root and its first
                                // child. If the root has no children, FirstNode is null, and the
                                // resulting exception is swallowed by the empty catch.
                                try
                                {
                                    this.OutlookStore_TreeView
                                        .SelectedNode.Expand();
                                    TreeNode firstNode
                                        =
                                        this.OutlookStore_TreeView
                                            .SelectedNode
                                            .FirstNode;
                                    firstNode
                                        .Expand();
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                this.OutlookStore_TreeView
                                    .ExpandAll();
                            }
                        }
                        else
                        {
                            this.selectedStorePath
                                =
                                this.strSourceDirectory;
                            this.OutlookStore_TreeView
                                .ExpandAll();
                            this.OutlookStore_TreeView
                                .Focus();
                        }
                    }
                }
                else
                {
                    // Hands the call over to the form's thread, because tree and label changes
                    // must happen there.
                    var invoker
                        =
                        new MethodInvoker(
                            this
                                .FolderTreeLoaded);
                    this.Invoke(
                        invoker);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DoWork handler, so FillTree runs off the UI thread. Its exceptions are shown in a
        /// message box here instead of reaching the worker's completion result.
        /// </summary>
        private void outlook_Worker_DoWork(object sender,
            DoWorkEventArgs e)
        {
            try
            {
                this.FillTree();
            }
            catch (Exception ex)
            {
                TopMostMessageBox.Show("The folder tree could not be loaded: " + ex.Message, strAppTitle);
            }
        }

        /// <summary>
        /// Only clicks on data cells in column 2 open the menu. The header row has RowIndex -1 and
        /// is excluded. The row index is stored in the menu's Tag so the menu's actions know which
        /// row to use.
        /// </summary>
        private void gridFolderMapping_CellClick(object sender,
            DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 &&
                e.ColumnIndex == 2)
            {
                this.gridActionMenu.Tag =
                    e.RowIndex;
                this.gridActionMenu.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Fills mappedFolderPaths from column 1 of the mapping grid, then starts the migration for
        /// the current import type. The list is cleared first so that repeated clicks do not add
        /// entries twice.
        /// </summary>
        private void btnStartMapping_Click(object sender, EventArgs e)
        {
            // This stays true unless at least one collected path differs from the placeholder
            // value, so an empty grid also counts as all invalid.
            bool allInvalid = true;
            this.mappedFolderPaths.Clear();
            foreach (DataGridViewRow
                row in
                this.gridFolderMapping.Rows)
            {
                try
                {
                    // A null cell value throws here and the outer catch skips the row. Such a row
                    // adds nothing to the list and does not count as valid.
                    string itemPath =
                        row.Cells[1].Value.ToString();
                    try
                    {
                        int pos =
                            itemPath
                                .IndexOf(
                                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(952), 0);
                        // Remove(0, pos + 1) drops characters 0 through pos. For example, pos 5
                        // removes the first six characters. Two more marker values are then
                        // stripped from what remains.
                        if (pos != -1)
                        {
                            itemPath =
                                itemPath
                                    .Remove(0, pos + 1);
                            itemPath =
                                itemPath
                                    .Replace(
                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30877), "");
                            itemPath =
                                itemPath
                                    .Replace(
                                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(15953), "");
                        }
                    }
                    catch
                    {
                    }

                    // Every row that reaches this point is added, the placeholder included. Only
                    // the validity flag tells the two apart.
                    this.mappedFolderPaths.Add(
                        itemPath);
                    if (
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4082) !=
                        itemPath)
                    {
                        allInvalid = false;
                    }
                }
                catch
                {
                }
            }

            // Only a warning is shown, and the button stays enabled so the user can fix the
            // mapping.
            if (allInvalid)
            {
                string message =
                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30880);
                MessageBoxButtons buttons
                    =
                    MessageBoxButtons.OK;
                MessageBox.Show(
                    message,
                    strAppTitle,
                    buttons,
                    MessageBoxIcon.Exclamation);
            }
            else
            {
                // The button is disabled before the migration starts, so a second click cannot
                // start another run from here. For import types other than 31, 32 and 33, the
                // button is still disabled and the tab switched, but this method makes no start
                // call.
                this.btnStartMapping.Enabled = false;
                this.tabLoginAndExport.SelectedIndex = 0;
                if (31 == this.CURRENT_IMPORT_TYPE)
                {
                    this.StartGroupWiseMigration();
                }
                else if (32 == this.CURRENT_IMPORT_TYPE ||
                         33 == this.CURRENT_IMPORT_TYPE)
                {
                    this.StartDirectoryMigration();
                }
            }
        }

        /// <summary>
        /// Resets the login page each time it is entered. It selects the first tab, restores the
        /// default export type, hides the profile and output-path controls, and shows the password
        /// fields unless the import type is 31.
        /// </summary>
        private void tpgLogin_Enter(object sender, EventArgs e)
        {
            // Changing SelectedIndex can raise tabLoginAndExport_SelectedIndexChanged, which also
            // sets lblLogin. The assignment at the end of this method runs later and overrides it.
            this.tabLoginAndExport.SelectedIndex = 0;
            this.ca81fe68e6f8f535c7efa63fdc8e62274.Visible = false;
            this.c53795f66712f8fcfa2fe626918eb5380.Visible = false;
            this.c53795f66712f8fcfa2fe626918eb5380.Text = string.Empty;
            this.CURRENT_EXPORT_TYPE =
                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3534);
            this.cboProfile.Enabled = false;
            this.cboProfile.Visible = false;
            this.lblProfile.Visible = false;
            this.cb8b7246d095c99821fe38ee76db85892.Visible = false;
            this.TxtFinalPath.Visible = false;
            this.c4cf5d730fb8ca6b09aab19e9e100d09a.Visible = false;
            this.c3fcbc5fd140e0149adc5a5e44b811f36.Visible = true;
            this.txtUserName.Visible = true;
            if (31 == this.CURRENT_IMPORT_TYPE)
            {
                this.lblPassword
                    .Visible = false;
                this.txtPassword
                    .Visible = false;
            }
            else
            {
                this.lblPassword
                    .Visible = true;
                this.txtPassword
                    .Visible = true;
            }

            this.txtUserName.Enabled = true;
            this.txtPassword.Enabled = true;
            this.lblExchangeServer.Enabled = true;
            this.lblExchangeServerUrl.Enabled = true;
            this.lblLogin.Text =
                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(666);
        }

        /// <summary>
        /// Sets the login label when the selected tab's trimmed text matches the login tab's title.
        /// For import types 31, 32 and 33 with the administrator box checked, it uses the same text
        /// as chkAdministrator_CheckedChanged. Other tabs leave the label unchanged.
        /// </summary>
        private void tabLoginAndExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedTabText =
                this.tabLoginAndExport.SelectedTab.Text
                    .Trim();
            if (selectedTabText ==
                A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(620))
            {
                this.lblLogin.Text =
                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(649);
                if ((32 == this.CURRENT_IMPORT_TYPE ||
                        31 == this.CURRENT_IMPORT_TYPE)
                    || 33 ==
                    this.CURRENT_IMPORT_TYPE)
                {
                    if (true == this.chkAdministrator
                            .Checked)
                    {
                        this.lblLogin.Text =
                            A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(666);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the label between the administrator text, which the two handlers above also
        /// use, and the regular login text.
        /// </summary>
        private void chkAdministrator_CheckedChanged(object sender, EventArgs e)
        {
            if (true == this.chkAdministrator.Checked)
                this.lblLogin
                        .Text =
                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(666);
            else
                this.lblLogin
                        .Text =
                    A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(605);
        }
        /// <summary>
        /// Enables the language list only while the box is checked. languageIndex is not reset when
        /// it is unchecked, so the last choice is kept.
        /// </summary>
        private void chkLocalizedFolders_CheckedChanged( object sender, EventArgs e)
        {
            if (this.chkLocalizedFolders.Checked)
                this.cboLanguage.Enabled = true;
            else
                this.cboLanguage.Enabled = false;
        }
        private void cboLanguage_SelectedIndexChanged( object sender, EventArgs e)
        {
            this.languageIndex =
                this.cboLanguage.SelectedIndex;
        }

        /// <summary>
        /// Chooses the default store. The source directory comes from the default path box, and
        /// skipOtherStores is cleared, which lets FolderTreeLoaded go on loading further stores.
        /// </summary>
        private void rdoDefaultStore_Click(object sender, EventArgs e)
        {
            this.lblSourceFolder
                .Enabled = false;
            this.lblSourceFolderHint
                .Enabled = false;
            this.Main_txt_SourceFolder.Text = this
                .txtDefaultStorePath.Text;
            this.skipOtherStores = false;
            this.strSourceDirectory = this.txtDefaultStorePath
                .Text;
        }

        /// <summary>
        /// Clears the source directory so the user must pick another folder. skipOtherStores is
        /// left as it was.
        /// </summary>
        private void rdoOtherStore_Click(object sender, EventArgs e)
        {
            this.lblSourceFolder.Enabled = true;
            this.lblSourceFolderHint.Enabled = true;
            this.Main_txt_SourceFolder.Text =
                string.Empty;
            this.strSourceDirectory =
                string.Empty;
        }

        /// <summary>
        /// Acts only when the import type is 0. Both branches set the same export type and build a
        /// file name from StorName, a separator and the current local time, so every toggle
        /// produces a fresh name on the Desktop.
        /// </summary>
        private void chkOutputWithoutExtension_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CURRENT_IMPORT_TYPE == 0)
            {
                string timeStamp;
                if (true == this.chkOutputWithoutExtension
                        .Checked)
                {
                    // Checked: the folder dialog's selection is cleared and the path shown has no
                    // trailing suffix. The unchecked branch below appends a suffix value to the
                    // same Desktop path.
                    this.TxtFinalPath
                        .Text = string.Empty;
                    this.BrowseFolderDialog
                        .SelectedPath = string.Empty;
                    timeStamp =
                        DateTime.Now.ToString(
                            A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22593));
                    string fileName
                        =
                        this.StorName
                        + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3531)
                        +
                        timeStamp;
                    this.BrowseDestinationDialog
                            .FileName =
                        fileName;
                    string outputPath =
                        System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.Desktop);
                    outputPath =
                        outputPath
                        + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957)
                        + this.StorName
                        + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3531)
                        +
                        timeStamp;
                    this.TxtFinalPath
                            .Text =
                        outputPath;
                    this.CURRENT_EXPORT_TYPE =
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3624);
                }
                else
                {
                    this.CURRENT_EXPORT_TYPE =
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3624);
                    timeStamp =
                        DateTime.Now.ToString(
                            A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22593));
                    string fileName =
                        this.StorName
                        + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(3531)
                        +
                        timeStamp;
                    this.BrowseDestinationDialog
                            .FileName =
                        fileName;
                    this.TxtFinalPath
                            .Text =
                        Environment.GetFolderPath(
                            Environment.SpecialFolder.Desktop);
                    this.TxtFinalPath
                            .Text =
                        this.TxtFinalPath
                            .Text +
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957) +
                        fileName +
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(13904);
                }
            }
        }

        /// <summary>
        /// Shows or hides the same sixteen attribute-mapping controls together. A new control in
        /// this group needs a line in both branches.
        /// </summary>
        private void chk_ApplyAttributeMapping_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chk_ApplyAttributeMapping.Checked)
            {
                this.chk_CustomerName
                    .Visible = true;
                this.txt_CustomerName
                    .Visible = true;
                this.chk_FromEmail
                    .Visible = true;
                this.txt_FromEmail
                    .Visible = true;
                this.chk_FromUid
                    .Visible = true;
                this.txt_FromuserID
                    .Visible = true;
                this.chk_OutputName
                    .Visible = true;
                this.chk_FromFirstName
                    .Visible = true;
                this.txt_FromFirstName
                    .Visible = true;
                this.chk_ToFirstName
                    .Visible = true;
                this.txt_ToFirstName
                    .Visible = true;
                this.chk_ToEmail
                    .Visible = true;
                this.txt_ToEmail
                    .Visible = true;
                this.lblSenderFields
                    .Visible = true;
                this.lblRecipientFields
                    .Visible = true;
                this.txt_OutputName
                    .Visible = true;
            }
            else
            {
                this.chk_CustomerName
                    .Visible = false;
                this.txt_CustomerName
                    .Visible = false;
                this.chk_FromEmail
                    .Visible = false;
                this.txt_FromEmail
                    .Visible = false;
                this.chk_FromUid
                    .Visible = false;
                this.txt_FromuserID
                    .Visible = false;
                this.chk_OutputName
                    .Visible = false;
                this.chk_FromFirstName
                    .Visible = false;
                this.txt_FromFirstName
                    .Visible = false;
                this.chk_ToFirstName
                    .Visible = false;
                this.txt_ToFirstName
                    .Visible = false;
                this.chk_ToEmail
                    .Visible = false;
                this.txt_ToEmail
                    .Visible = false;
                this.lblSenderFields
                    .Visible = false;
                this.lblRecipientFields
                    .Visible = false;
                this.txt_OutputName
                    .Visible = false;
            }
        }

        /// <summary>
        /// The extension checkbox is shown only for naming convention 0. Hiding it does not change
        /// its Checked state or undo the path it already set.
        /// </summary>
        private void cboNamingConvention_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.namingConventionIndex =
                this.cboNamingConvention.SelectedIndex;
            if (0 == this.namingConventionIndex)
                this.chkOutputWithoutExtension
                        .Visible = true;
            else
                this.chkOutputWithoutExtension
                        .Visible = false;
        }

        /// <summary>
        /// Opens one of three help targets through the shell, chosen by import type: 16; 15 or 34;
        /// or any other type. Process.Start may return null, which the ?. operator allows. Dispose
        /// only releases the handle and does not wait for or close the process.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (this.CURRENT_IMPORT_TYPE == 16)
            {
                Process process = Process.Start(
                    new ProcessStartInfo(
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(31174)));
                process?.Dispose();
            }
            else if (this.CURRENT_IMPORT_TYPE == 15 ||
                     this.CURRENT_IMPORT_TYPE == 34)
            {
                Process.Start(
                    new ProcessStartInfo(
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(31295)))?.Dispose();
            }
            else
            {
                Process.Start(
                    new ProcessStartInfo(
                        A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(31394)))?.Dispose();
            }
        }

        /// <summary>
        /// Requires storeRootNode to have at least one child node; otherwise Nodes[0].Nodes[0]
        /// throws. Nodes[0] is storeRootNode only if the tree had no nodes before this Add.
        /// </summary>
        private void AddStoreRootNode()
        {
            this.OutlookStore_TreeView
                    .Nodes.Add(this.storeRootNode);
            this.OutlookStore_TreeView.Nodes[0]
                .Expand();
            this.OutlookStore_TreeView.Nodes[0]
                .Nodes[0].Expand();
        }

        /// <summary>
        /// Holds one string and two DateTime values as public fields. It has no other members or
        /// behaviour.
        /// </summary>
        private class ccc11e3e550020011b8de782d18a3c40a
        {
            public string c3fb991fa898a37fdf67ea710d8da4f29;

            public DateTime
                ce965d2fa9d016d3dde2381992d9220f4;

            public DateTime
                c074903501d5d251cc9b4143259fd940f;
        }
    }
}
