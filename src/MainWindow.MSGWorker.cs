/*
 * Migrates a list of source mailbox files into a folder tree under the path in TxtFinalPath, one
 * file at a time, then reports the outcome. For each file it works out a source root, mirrors the
 * file's relative directories under a target folder named after that root, and awaits
 * ReadFolderStructure with a per-directory counter. srcMboxFiles and srcFoldersList are read with
 * the same index, and migrationCancel and bErrorsFound are shared with the rest of the form. When
 * the loop ends it writes log entries, resets the wizard buttons, shows message boxes and opens
 * the log file and the destination folder.
 */
using System;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;

namespace WLMMigrator
{
    // Windows Live specific implementation
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Because it is async void, callers cannot await it, so all completion work (log, buttons,
        /// messages) runs at the end of this method.
        /// </summary>
        private async void MSGWorkerThreadFunction()
        {
            try
            {
                // Get source path
                int sourceDirLength = strSourceDirectory.Length;
                // prevMbox and folderCounter number consecutive files that share a directory:
                // C:\a\x.mbx, C:\a\y.mbx, C:\b\z.mbx give counters 1, 2, 1.
                string prevMbox = string.Empty;
                int folderCounter = 0;

                for (int z = 0; z < srcMboxFiles.Count; ++z)
                {
                    try
                    {
                        // Cancellation is checked before each file, so files already processed
                        // stay migrated.
                        if (this.migrationCancel)
                            break;

                        // Determine the source directory
                        try
                        {
                            // With no global source directory, the root is taken again from every
                            // file: the first backslash at index 3 or later ends it, so
                            // "C:\Mail\Inbox\a.mbx" gives "C:\Mail", and a path with no such
                            // backslash falls back to its drive, "C:\".
                            if (gblSourceDirectory.Length == 0)
                            {
                                int idx = srcMboxFiles[z].ToString().IndexOf(@"\", 3);
                                if (idx != -1)
                                {
                                    string rootPath = srcMboxFiles[z].ToString().Substring(0, idx);
                                    strSourceDirectory = rootPath;
                                    sourceDirLength = strSourceDirectory.Length;
                                    rootPath = null;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[z].ToString().Substring(0, 3);
                                    sourceDirLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string fileName = string.Empty;
                        int srcIdx = srcMboxFiles[z].ToString().LastIndexOf('\\');
                        if (srcIdx != -1)
                        {
                            fileName = srcMboxFiles[z].ToString().Substring(srcIdx + 1);
                            currentFolderDisplay = srcMboxFiles[z].ToString().Substring(0, srcIdx);
                            // Only the last 40 characters of the directory are kept for display,
                            // prefixed with "...\".
                            if (currentFolderDisplay.Length > 40)
                            {
                                // emails may have a subfolder that exceeds 255 limit, make the path shorther
                                currentFolderDisplay = currentFolderDisplay.Remove(0, (currentFolderDisplay.Length - 40));
                                currentFolderDisplay = @"...\" + currentFolderDisplay;
                            }
                            srcIdx = fileName.ToString().LastIndexOf('.');
                            if (srcIdx != -1)
                                fileName = fileName.ToString().Substring(0, srcIdx);
                        }
                        string targetFolder = string.Empty;
                        string sourceFolderName = string.Empty;
                        // The target folder is the final path plus the root's last segment, so
                        // root "C:\Mail" maps to TxtFinalPath\Mail, created if absent.
                        int startIdx = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (startIdx != -1)
                        {
                            sourceFolderName = this.strSourceDirectory.ToString().Substring(startIdx + 1);
                            targetFolder = sourceFolderName;
                            targetFolder = this.TxtFinalPath.Text + @"\" + targetFolder;
                            if (!Directory.Exists(targetFolder))
                                Directory.CreateDirectory(targetFolder);
                        }
                        else
                            targetFolder = this.TxtFinalPath.Text;
                        // A bare drive root "C:\" is treated as length 2 so that Substring(length
                        // + 1) still starts just after "C:\", the same offset a root like
                        // "C:\Mail" (length 7, start 8) gets after its own backslash.
                        if (sourceDirLength == 3)
                            sourceDirLength = 2;
                        if ((sourceDirLength + 1) < srcMboxFiles[z].ToString().Length)
                        {
                            // For "C:\Mail\Inbox\Sub\a.mbx" with root "C:\Mail", the relative path
                            // is "Inbox\Sub\a.mbx".
                            string relativePath = srcMboxFiles[z].ToString().Substring((sourceDirLength + 1));
                            startIdx = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (startIdx != -1)
                            {
                                // Each segment before a backslash is appended to targetFolder and
                                // created if missing, so the example yields
                                // TxtFinalPath\Mail\Inbox\Sub; the file name segment has no
                                // trailing backslash and ends the loop.
                                while (startIdx != -1)
                                {
                                    startIdx = relativePath.IndexOf('\\');
                                    if (startIdx != -1)
                                    {
                                        string subFolder = relativePath.Substring(0, startIdx);
                                        if (!Directory.Exists(targetFolder + @"\" + subFolder))
                                        {
                                            targetFolder = targetFolder + @"\" + subFolder;
                                            Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                            targetFolder = targetFolder + @"\" + subFolder;
                                        relativePath = relativePath.Remove(0, startIdx + 1);
                                    }
                                    else break;
                                }
                            }
                            relativePath = null;
                        }

                        // Get subfolder folderPath
                        string folderPath = string.Empty;
                        // The counter restarts at 1 whenever the file's directory differs from the
                        // previous one; a path with no backslash uses the loop index z instead.
                        // The counter and the target folder are then passed with the file path to
                        // ReadFolderStructure.
                        int indexPos = this.srcMboxFiles[z].ToString().LastIndexOf('\\');
                        if (indexPos != -1)
                        {
                            folderPath = this.srcMboxFiles[z].ToString().Substring(0, indexPos);
                            if (folderPath == prevMbox || prevMbox.Length == 0)
                            {
                                folderCounter++;
                            }
                            else
                                folderCounter = 1;
                            prevMbox = folderPath;
                        }
                        else
                            folderCounter = z;

                        // Start parsing
                        await ReadFolderStructure(folderCounter, 8, null, targetFolder, this.srcFoldersList[z].ToString(), string.Empty, null, null,
                                    null, null, this.srcMboxFiles[z].ToString());
                        sourceFolderName = null;
                        targetFolder = null;
                        fileName = null;
                        folderPath = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged with its srcFoldersList entry and the
                        // loop continues; bErrorsFound later triggers the extra warning.
                        this.bErrorsFound = true;
                        this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[z] + " : " + ex.Message);
                    }
                }
                // The closing message depends on whether the run was cancelled, and the final path
                // is appended on its own line.
                string msg = string.Empty;
                if (this.migrationCancel)
                    msg = Utility.Decrypt("+VTJ+/GNw9LAdi/P6M1CuQ==");
                else
                    msg = Utility.Decrypt("ExlXf5jU5a2yW5JODzzVRg==");
                msg = msg + "\r\n" + this.TxtFinalPath.Text.Trim();
                // Generate a report that provides a status on the migration of messages
                try
                {
                    // Log writes are wrapped so that a logging failure does not stop the message
                    // boxes and folder opening below.
                    string report = Utility.Decrypt("cUrmXbReD8F8Vg2UBbNQ3E4GyziP8WP/") + this.TxtFinalPath.Text.Trim();
                    this.WriteMigrationLogFile_Entry(report);
                    if (this.migrationCancel)
                        this.WriteMigrationLogFile_Entry(Utility.Decrypt("s8tpAUBHLSxMH42IGlh1BW5sLAfcprgU"));
                    else
                        this.WriteMigrationLogFile_Entry(Utility.Decrypt("wbQp+nIxNj3iqUwrh7rS0Vf8kgUV/Sl3"));
                }
                catch { }
                // The destination path is read before the wizard buttons are reset and is used for
                // the directory check below.
                string destArchive = this.TxtFinalPath.Text;
                this.ResetWizardButtons();
                TopMostMessageBox.Show(msg, this.strAppTitle);
                // This second notice appears only if at least one folder or message failed.
                if (this.bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", this.strAppTitle);
                if (this.isEmailArchive)
                {
                    msg = Utility.Decrypt("tJ4eq81jRjYecp7C6+tBANlhE80G8Vmh23Ei6uFLyV55I2GqALjTsg==");
                    TopMostMessageBox.Show(msg, this.strAppTitle);
                }
                // The log file path is the migration log directory plus a fixed name; it and the
                // destination are each passed to Process.Start only if they exist on disk.
                string logFile = this.strMigrationLogPath + Utility.Decrypt("huzP6NWMDRVnFMGp8O1AdA==");
                if (File.Exists(logFile))
                {
                    Process.Start(Utility.Decrypt("DcbkNLafy7Fs6r3D+4s5ag=="), logFile);
                }
                if (Directory.Exists(destArchive))
                {
                    Process.Start(Utility.Decrypt("DcbkNLafy7Fs6r3D+4s5ag=="), destArchive);
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-file handler, such as those from reporting or
                // Process.Start, end the method here with only their message shown.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
