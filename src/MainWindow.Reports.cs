using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private void UpdateProgress(int step)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(UpdateProgress), step);
                return;
            }
            // -1: the package is being zipped; -2: the zip step is over
            mboxProgressBar.Style = step == -1 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            lblInfo.Text = step == -1 ? "Creating the zip file..." : string.Empty;
        }

        private void GenerateReport(string outputFolder, string reportFile)
        {
            using (StreamWriter report = new StreamWriter(reportFile))
            {
                report.WriteLine("Migration report " + DateTime.Now);
                foreach (string folder in Directory.GetDirectories(outputFolder, "*", SearchOption.AllDirectories))
                    report.WriteLine(folder + " : " + Directory.GetFiles(folder).Length + " file(s)");
            }
        }

        private void ReleaseTempFiles(int step)
        {
            if (mboxWriter != null)
            {
                mboxWriter.Dispose();
                mboxWriter = null;
            }
        }

        private void RemovePSTPathFromFile(string pstPath)
        {
            string pstListFile = strMigrationPath + "\\PSTPaths.txt";
            if (File.Exists(pstListFile))
                File.WriteAllLines(pstListFile, File.ReadAllLines(pstListFile).Where(line => line != pstPath).ToArray());
        }

        private void RemoveInvalidFolderChars(ref string folderName)
        {
            foreach (char invalid in new char[] { ':', '*', '?', '>', '<', '|', '"', '/', '\t', '\n', '\r' })
                folderName = folderName.Replace(invalid, '_');
        }

        private bool CheckAndDownloadProgram()
        {
            return File.Exists(strMigrationLogPath + StringTable.Get(1594));
        }

        private void DownloadMigrationLog()
        {
            if (!CheckAndDownloadProgram())
                return;
            Directory.CreateDirectory(MigratorLogFilePath);
            File.Copy(strMigrationLogPath + StringTable.Get(1594), MigratorLogFilePath + StringTable.Get(1594), true);
        }

        // Starts the migration of type 31 the way Next_Click starts the server types.
        private void StartGroupWiseMigration()
        {
            btn_Next.Text = Strings.Messages(960);
            worker_access.RunWorkerAsync();
        }

        // Starts the migration of types 32 and 33 the way Next_Click starts the server types.
        private void StartDirectoryMigration()
        {
            btn_Next.Text = Strings.Messages(960);
            worker_access.RunWorkerAsync();
        }
    }
}
