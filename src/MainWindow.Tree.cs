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
                c026472e12dbe629e439e7332ac172160.Visible = true;
                c4204b90fd27338cf8097793bb0c64b27.Visible = true;
            }));
            c308e9b4b3f29a4d5f56376a59eb6f669 = strSourceDirectory.Split(';').Length - 1;
            c3a8df6c9f09770d826425264967a911d(c308e9b4b3f29a4d5f56376a59eb6f669);
        }

        // Adds the root node of one store and the folders below it; more stores are ';'-separated.
        private void c3a8df6c9f09770d826425264967a911d(int storeIndex)
        {
            string strStoreFolder = strSourceDirectory.Split(';')[storeIndex];
            c532a75350a13bf25c7f2de09354da315 = storeIndex > 0;
            c4b6cb865f00b863108758e37e8461f61 = new TreeNode(strStoreFolder, 0, 0);
            try
            {
                Invoke(new MethodInvoker(cd688ef78a3057bf01f345418e0c531eb));
            }
            catch
            {
                // a store with no folders yet has no first child to expand
            }
            c18de7f4eef9d40ef2192108ddd240190(strStoreFolder, c4b6cb865f00b863108758e37e8461f61);
            LoadFolderTree(strStoreFolder, c4b6cb865f00b863108758e37e8461f61).Wait();
            c2a073c3a94ed9a9b53b928b7ca19d977();
        }
    }
}
