/*
 * Converts each mailbox file in srcMboxFiles, one at a time, into an output folder tree that
 * mirrors where the file sits under the source root. For each file it works out the root
 * (strSourceDirectory), builds and creates the matching directories under TxtFinalPath, and counts
 * the file's position within its parent folder. It then awaits ReadFolderStructure with that data,
 * reading srcFoldersList at the same index as srcMboxFiles. Per-file failures set bErrorsFound and
 * are logged, and the loop carries on. Afterwards it logs a summary, resets the wizard buttons,
 * shows result messages and opens the failed-ID list and the output folder.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions, so the outer
        /// try/catch is the last place errors are handled.
        /// </summary>
        private async void EMLWorkerThreadFunction()
        {
            try
            {
                // startPos is the length of the source root; the path relative to the root starts
                // at startPos + 1, just past the separating backslash.
                int startPos = strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int folderIndex = 0;
                for (int idx = 0; idx < srcMboxFiles.Count; idx++)
                {
                    try
                    {
                        // Cancellation is checked only before each file starts, so a file already
                        // being read is finished first.
                        if (migrationCancel)
                        {
                            break;
                        }
                        try
                        {
                            if (gblSourceDirectory.Length == 0)
                            {
                                // Searching from index 3 skips a drive prefix such as "C:\". For
                                // "C:\Mail\Inbox\a.eml", pos is 7, so the root becomes "C:\Mail"
                                // and startPos is 7.
                                int pos = srcMboxFiles[idx].ToString().IndexOf(@"\", 3);
                                if (pos != -1)
                                {
                                    string rootPath = srcMboxFiles[idx].ToString().Substring(0, pos);
                                    strSourceDirectory = rootPath;
                                    startPos = strSourceDirectory.Length;
                                    rootPath = null;
                                }
                                else
                                {
                                    // With no backslash after the drive, the root is the drive
                                    // itself, e.g. "C:\", and startPos is 3.
                                    strSourceDirectory = srcMboxFiles[idx].ToString().Substring(0, 3);
                                    startPos = strSourceDirectory.Length;
                                }
                            }//end if (gblSourceDirectory == "")
                        }
                        catch
                        {
                            ;
                        }
                        string fileName = string.Empty;
                        // For "C:\Mail\Inbox\a.eml" this gives fileName "a" once the extension is
                        // removed, and currentFolderDisplay "C:\Mail\Inbox".
                        int index = srcMboxFiles[idx].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            fileName = srcMboxFiles[idx].ToString().Substring(index + 1);
                            currentFolderDisplay = srcMboxFiles[idx].ToString().Substring(0, index);
                            //Remove some paths
                            string curDir = currentFolderDisplay;
                            // Long folder paths keep only their last 40 characters behind a "...\"
                            // prefix, so the displayed text is at most 44 characters.
                            if (curDir.Length > 40)
                            {
                                curDir = curDir.Remove(0, curDir.Length - 40);
                                curDir = @"...\" + curDir;
                            }//end if (curDir.Length > 40)
                            currentFolderDisplay = curDir;
                            index = fileName.ToString().LastIndexOf('.');
                            if (index != -1)
                                fileName = fileName.ToString().Substring(0, index);
                            curDir = null;
                        }//end if (index != -1)
                        string destDirPath = string.Empty;
                        string sourceFolderName = string.Empty;
                        // The root's last component becomes the top output folder. Root "C:\Mail"
                        // gives "Mail", so output goes under TxtFinalPath\Mail. The else branch
                        // runs only when the root contains no backslash.
                        index = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            sourceFolderName = strSourceDirectory.ToString().Substring(index + 1);
                            destDirPath = sourceFolderName;
                            destDirPath = TxtFinalPath.Text + @"\" + destDirPath;
                            if (!Directory.Exists(destDirPath))
                            {
                                Directory.CreateDirectory(destDirPath);
                            }
                        }//end if (index != -1)
                        else
                        {
                            //It's a root folder
                            destDirPath = TxtFinalPath.Text;
                        }
                        // For a drive root such as "C:\" the backslash sits at index 2. Lowering
                        // startPos to 2 makes the relative path start at index 3, the same way
                        // startPos 7 skips the backslash at index 7 in "C:\Mail".
                        if (startPos == 3)
                            startPos = 2;
                        if ((startPos + 1) < srcMboxFiles[idx].ToString().Length)
                        {
                            // For "C:\Mail\Inbox\Sub\a.eml" with startPos 7, relativePath is
                            // "Inbox\Sub\a.eml".
                            string relativePath = srcMboxFiles[idx].ToString().Substring(startPos + 1);
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                // Each pass strips one leading folder name, appends it to
                                // destDirPath and creates that directory if it is missing. The
                                // loop ends when only the file name is left, so the example yields
                                // ...\Mail\Inbox\Sub.
                                while (index != -1)
                                {
                                    index = relativePath.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string curFolderName = relativePath.Substring(0, index);

                                        if (!Directory.Exists(destDirPath + @"\" + curFolderName))
                                        {
                                            destDirPath = destDirPath + @"\" + curFolderName;
                                            Directory.CreateDirectory(destDirPath);
                                        }//end if (!Directory.Exists(destDirPath + @"\" + curFolderName))
                                        else
                                            destDirPath = destDirPath + @"\" + curFolderName;
                                        relativePath = relativePath.Remove(0, index + 1);
                                        curFolderName = null;
                                    }//end if (index != -1)
                                    else
                                    {
                                        break;
                                    }
                                }//end while (index != -1)
                            }//end if (index != -1)
                            relativePath = null;
                        }//end if (startPos + 1 < srcMboxFiles[idx].ToString().Length)
                        string parentFolder = string.Empty;
                        int idx1 = srcMboxFiles[idx].ToString().LastIndexOf('\\');
                        if (idx1 != -1)
                        {
                            parentFolder = srcMboxFiles[idx].ToString().Substring(0, idx1);
                            // folderIndex numbers files within one parent folder: it starts at 1,
                            // counts up while the parent stays the same and drops back to 1 when
                            // the parent changes. For files A\x, A\y, B\z it gives 1, 2, 1.
                            if ((parentFolder == previousFolder) || (previousFolder.Length == 0))
                            {
                                folderIndex++;
                            }//end if same folder
                            else
                                folderIndex = 1;
                            previousFolder = parentFolder;
                        }//end if (idx1 != -1)
                        else
                            folderIndex = idx;
                        // The await keeps files in list order, so the next file starts only after
                        // this one has been read into destDirPath.
                        await ReadFolderStructure(folderIndex, 5, null, destDirPath, srcFoldersList[idx].ToString(), @"", null, null, null, null, srcMboxFiles[idx].ToString());
                        fileName = null;
                        destDirPath = null;
                        sourceFolderName = null;
                        parentFolder = null;
                    }
                    catch (Exception ex)
                    {
                        // bErrorsFound later triggers the restart warning; the loop moves on to
                        // the next file.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[idx] + " : " + ex.Message);
                    }
                }//end for (int idx=0;idx < srcMboxFiles.Count;idx++)
                string message;
                // The output path is added on a new line under either the cancel message or the
                // completion message.
                if (migrationCancel)
                    message = @"The migration was stopped before all folders were migrated.";
                else
                    message = @"Conversion Successfully Completed.";
                message += "\n" + TxtFinalPath.Text.Trim();
                // Writing the summary log entries is best-effort: any failure is swallowed so the
                // closing steps still run.
                try
                {
                    string notification = @"File \ Export " + TxtFinalPath.Text.Trim();
                    WriteMigrationLogFile_Entry(notification);
                    if (migrationCancel)
                        WriteMigrationLogFile_Entry(" --> Success Files Created In: " + @"\Convertor_Status");
                    else
                        WriteMigrationLogFile_Entry(" --> Success Files Created In: " + @"missing\Convertor_Status");
                    notification = null;
                }
                catch
                {
                    ;
                }
                // The output path is captured before the wizard buttons are reset and is used
                // later to open Explorer.
                string folderName = TxtFinalPath.Text;
                ResetWizardButtons();
                TopMostMessageBox.Show(message, strAppTitle);
                // This second message box appears only when at least one file failed inside the
                // loop.
                if (bErrorsFound)
                {
                    message = @"WARNING: You must restart the WLM Migrator, Using the Exact Same Settings, To Process Any IDs That Failed Above.";
                    TopMostMessageBox.Show(message, strAppTitle);
                }//end if (bErrorsFound)
                // If the failed-ID list exists under the migration log path, it is opened in
                // Notepad for the user to review.
                string logFile = strMigrationLogPath + @"\Convertor_Status\Failed_Id_List.txt";
                if (File.Exists(logFile))
                {
                    Process.Start("notepad.exe", logFile);
                }//end if (File.Exists(logFile))
                if (Directory.Exists(folderName))
                {
                    Process.Start("explorer", folderName);
                }//end if (Directory.Exists(folderName))
                previousFolder = null;
                message = null;
                folderName = null;
                logFile = null;
            }//end try
            catch (Exception ex)
            {
                // Errors outside the per-file handling, including those from the closing steps,
                // end up here and are shown to the user.
                MessageBox.Show(ex.Message);
            }//end catch (Exception ex)
        }//end private async void EMLWorkerThreadFunction()
    }//end public partial class MainWindow : Form
}//end namespace WLMMigrator
