using System;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        // Loads the store of the source folder into the folder tree (runs on outlook_Worker).
        private void FillTree()
        {
            strSourceDirectory = Main_txt_SourceFolder.Text.Replace('/', '\\').TrimEnd('\\');
            Invoke(new MethodInvoker(delegate
            {
                Main_txt_SourceFolder.Text = strSourceDirectory;
                lblLoadingFolders.Visible = true;
                folderLoadProgressBar.Visible = true;
            }));
            currentStoreIndex = strSourceDirectory.Split(';').Length - 1;
            LoadStore(currentStoreIndex);
        }

        // Adds the root node of one store and the folders below it; more stores are ';'-separated.
        private void LoadStore(int storeIndex)
        {
            string strStoreFolder = strSourceDirectory.Split(';')[storeIndex];
            moreStoresToLoad = storeIndex > 0;
            storeRootNode = new TreeNode(strStoreFolder, 0, 0);
            try
            {
                Invoke(new MethodInvoker(AddStoreRootNode));
            }
            catch
            {
                // a store with no folders yet has no first child to expand
            }
            ScanStoreFolders(strStoreFolder, storeRootNode);
            LoadFolderTree(strStoreFolder, storeRootNode).Wait();
            FolderTreeLoaded();
        }
    }
}
