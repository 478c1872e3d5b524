/*
 * Copies a list of source files into an output folder tree, then writes a report, cleans up and
 * tells the user. For each entry in srcMboxFiles it works out a source root and builds a target
 * folder under TxtFinalPath that mirrors the file's subfolders below that root. It also keeps a
 * per-folder file counter, then awaits ReadFolderStructure with the matching srcFoldersList entry.
 * Files are handled one at a time in list order, and srcFoldersList is read with the same index,
 * so both lists must line up. The loop stops early when migrationCancel is set, and a failed file
 * is logged and flagged in bErrorsFound without stopping the rest.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Being async void, this method cannot be awaited by its caller, so every failure is
        /// caught inside it, either per file or by the outer catch that shows a message box.
        /// </summary>
        public async void GoogleWorkspaceWorkerThreadFunction()
        {
            try
            {
                // Starts from the current strSourceDirectory, but is recomputed below whenever
                // gblSourceDirectory is empty, because the root is then derived again from each
                // file.
                int sourceDirLength = this.strSourceDirectory.Length;
                string lastFolder = string.Empty;
                int fileCounter = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is checked only at the start of each file, so a file
                        // already passed to ReadFolderStructure runs to the end first.
                        if (this.migrationCancel)
                        {
                            break;
                        }
                        try
                        {
                            if (this.gblSourceDirectory.Length == 0)
                            {
                                // The search for resource string 957 starts at index 3, which
                                // skips the first three characters of the path. If it is found,
                                // the root is everything before it; otherwise the root is just
                                // those first three characters.
                                int index = this.srcMboxFiles[i].ToString().IndexOf(StringResources.Get(957), 3);
                                if (index != -1)
                                {
                                    string sourceRoot = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    this.strSourceDirectory = sourceRoot;
                                    sourceDirLength = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceDirLength = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        string fileName = string.Empty;
                        int pos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (pos != -1)
                        {
                            fileName = this.srcMboxFiles[i].ToString().Substring(pos + 1);
                            this.currentFolderDisplay = this.srcMboxFiles[i].ToString().Substring(0, pos);
                            string shortPath = this.currentFolderDisplay;
                            // Long folder paths are cut for display: a 55-character path has its
                            // first 15 characters removed, keeping the last 40, and resource
                            // string 4082 is put in front.
                            if(shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = StringResources.Get(4082) + shortPath;
                            }
                            this.currentFolderDisplay = shortPath;
                            // Drops the extension after the last dot, so a name with no dot is
                            // kept whole.
                            pos = fileName.ToString().LastIndexOf('.');
                            if (pos != -1)
                            {
                                fileName = fileName.ToString().Substring(0, pos);
                            }
                        }
                        string targetFolder = string.Empty;
                        string sourceFolderName = string.Empty;
                        // When the source root holds a backslash, its last segment becomes a
                        // folder under the output path. Any failure to create it is ignored, and
                        // the joined path is still used.
                        pos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (pos != -1)
                        {
                            sourceFolderName = this.strSourceDirectory.ToString().Substring(pos + 1);
                            targetFolder = sourceFolderName;
                            try
                            {
                                targetFolder = this.TxtFinalPath.Text + StringResources.Get(54167) + targetFolder;
                                if (!Directory.Exists(targetFolder))
                                {
                                    Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = this.TxtFinalPath.Text;
                        }
                        // A three-character root is treated as length 2, so that the Substring
                        // below starts just after it. For a file path "C:\x\y.mbox" and a
                        // three-character root, relativePath becomes "x\y.mbox".
                        if (sourceDirLength == 3)
                        {
                            sourceDirLength = 2;
                        }
                        if (sourceDirLength + 1 < this.srcMboxFiles[i].ToString().Length)
                        {
                            string relativePath = this.srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);
                            pos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (pos != -1)
                            {
                                // Each leading folder of relativePath is joined to targetFolder
                                // with resource string 957 and created if missing. With
                                // "x\y.mbox", "x" is added, then the loop stops at "y.mbox", which
                                // has no backslash.
                                while (pos != -1)
                                {
                                    pos = relativePath.IndexOf('\\');
                                    if (pos != -1)
                                    {
                                        string subFolder = relativePath.Substring(0, pos);
                                        if (!Directory.Exists(targetFolder + StringResources.Get(957) + subFolder))
                                        {
                                            targetFolder = targetFolder + StringResources.Get(957) + subFolder;
                                            Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                        {
                                            targetFolder = targetFolder + StringResources.Get(957) + subFolder;
                                        }
                                        relativePath = relativePath.Remove(0, pos + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string currentFolder = string.Empty;
                        int folderEnd = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (folderEnd != -1)
                        {
                            currentFolder = this.srcMboxFiles[i].ToString().Substring(0, folderEnd);
                            // The counter counts files in a row from the same folder and resets to
                            // 1 when the folder changes. Files in folders A, A, B get 1, 2, 1. A
                            // path with no backslash uses its list index instead.
                            if (currentFolder == lastFolder || lastFolder.Length == 0)
                            {
                                fileCounter++;
                            }
                            else
                            {
                                fileCounter = 1;
                            }
                            lastFolder = currentFolder;
                        }
                        else
                        {
                            fileCounter = i;
                        }
                        // Awaiting each call in turn keeps the files in list order and stops them
                        // from running at the same time.
                        await this.ReadFolderStructure(fileCounter, 13, null, targetFolder, this.srcFoldersList[i].ToString(), "", null, null, null, null, this.srcMboxFiles[i].ToString());
                    }
                    catch (Exception ex)
                    {
                        this.bErrorsFound = true;
                        // Logs the matching srcFoldersList entry together with the exception
                        // message, then goes on with the next file.
                        this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[i] + " : " + ex.Message);
                    }
                }

                // The report is written whether or not the run was cancelled. Its file name puts a
                // timestamp, formatted by resource string 1623, between two resource strings, and
                // any failure is ignored.
                try
                {
                    DateTime now = DateTime.Now;
                    string timeStamp = now.ToString(StringResources.Get(1623));
                    string filename = StringResources.Get(54232) + timeStamp + StringResources.Get(54281);
                    string reportFile = this.TxtFinalPath.Text.ToString() + StringResources.Get(957) + filename;
                    this.GenerateReport(this.TxtFinalPath.Text.ToString(), reportFile);
                }
                catch { }
                try
                {
                    // ReleaseTempFiles(-2) is called before the temporary folder under the output
                    // path is deleted recursively. Any failure in either step is ignored.
                    string tempFolder = this.TxtFinalPath.Text.ToString() + StringResources.Get(957) + StringResources.Get(54290);
                    this.ReleaseTempFiles(-2);
                    Directory.Delete(tempFolder, true);
                }catch { }
                string message;
                // The message text depends on the cancel flag, and the output path is added to it
                // either way.
                if (this.migrationCancel)
                {
                    message = StringResources.Get(39332);
                }
                else
                {
                    message = StringResources.Get(39371);
                }
                message = message + StringResources.Get(39440) + this.TxtFinalPath.Text.Trim();
                // The log lines mirror the message: the output path first, then a cancelled or
                // completed entry. Logging failures do not stop the steps that follow.
                try
                {
                    string logLine = StringResources.Get(39507) + this.TxtFinalPath.Text.Trim();
                    this.WriteMigrationLogFile_Entry(logLine);
                    if (this.migrationCancel)
                    {
                        this.WriteMigrationLogFile_Entry(StringResources.Get(39546));
                    }
                    else
                    {
                        this.WriteMigrationLogFile_Entry(StringResources.Get(39601));
                    }
                }
                catch { }
                // The output path is read once here and used later to decide whether to open the
                // folder.
                string outputDirectory = this.TxtFinalPath.Text;
                // The wizard buttons are reset before the message boxes, which block until the
                // user closes them.
                this.ResetWizardButtons();
                TopMostMessageBox.Show(message, this.strAppTitle);
                // A second message is shown only when at least one file failed in the loop above.
                if (this.bErrorsFound)
                {
                    message = StringResources.Get(39686);
                    TopMostMessageBox.Show(message, this.strAppTitle);
                }
                // The log file and the output folder are each opened through resource string
                // 39924, and only if they exist. The using blocks release the Process objects at
                // once, without waiting for them to exit.
                string logFile = this.strMigrationLogPath + StringResources.Get(1594);
                if (File.Exists(logFile))
                {
                    using (Process process = Process.Start(StringResources.Get(39924), logFile))
                    {
                    }
                }
                if (Directory.Exists(outputDirectory))
                {
                    using (Process process = Process.Start(StringResources.Get(39924), outputDirectory))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches errors from the setup, the final steps or the launches above, and shows
                // only the message text.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
