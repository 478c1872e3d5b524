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
            c3a8df6c9f09770d826425264967a911d(currentStoreIndex);
        }

        // Adds the root node of one store and the folders below it; more stores are ';'-separated.
        private void c3a8df6c9f09770d826425264967a911d(int storeIndex)
        {
            string strStoreFolder = strSourceDirectory.Split(';')[storeIndex];
            moreStoresToLoad = storeIndex > 0;
            storeRootNode = new TreeNode(strStoreFolder, 0, 0);
            try
            {
                Invoke(new MethodInvoker(cd688ef78a3057bf01f345418e0c531eb));
            }
            catch
            {
                // a store with no folders yet has no first child to expand
            }
            c18de7f4eef9d40ef2192108ddd240190(strStoreFolder, storeRootNode);
            LoadFolderTree(strStoreFolder, storeRootNode).Wait();
            c2a073c3a94ed9a9b53b928b7ca19d977();
        }
    }
}
