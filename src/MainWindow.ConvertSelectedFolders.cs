/*
 * Converts each selected mailbox file in turn and then reports the outcome to the user. For every
 * entry in srcMboxFiles it works out the source root (when gblSourceDirectory is empty), mirrors
 * the file's subfolders under TxtFinalPath, derives a per-parent-folder counter and awaits
 * ReadFolderStructure with the matching srcFoldersList entry. A failure in one entry is logged and
 * sets bErrorsFound, and the loop moves on to the next entry. Setting migrationCancel stops the
 * loop. The summary steps then write log entries, reset the wizard buttons, show messages and open
 * the log and destination folder in Explorer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;



namespace WLMMigrator
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
        public async void ConvertSelectedFolders(object sender, EventArgs e)
        {
            // Length of the source root prefix. It is used later to cut the root off each mailbox
            // path so that only the relative subfolders remain.
            int TotalLength = strSourceDirectory.Length;
            string localMboxPath = String.Empty;
            int folderCounter = 0;
            string strText = String.Empty;

            try
            {
                // srcFoldersList is read at the same index, so both lists must have the same order
                // and count.
                for (int iDirCount = 0; iDirCount < srcMboxFiles.Count; iDirCount++)
                {
                    try
                    {
                        // The flag is checked only before each entry, so a folder already being
                        // converted runs to completion before the loop stops.
                        if (migrationCancel)
                            break;
                        try
                        {
                            if (gblSourceDirectory.Length == 0)
                            {
                                // The search starts at index 3 to skip a drive prefix. For
                                // example, "C:\Mail\Inbox.mbx" finds the slash at 7, so the root
                                // is "C:\Mail" and TotalLength is 7. While gblSourceDirectory
                                // stays empty, the root is recomputed for every entry.
                                int slashPos = srcMboxFiles[iDirCount].ToString().IndexOf("\\", 3);
                                if (slashPos != -1)
                                {
                                    string strRootPath = srcMboxFiles[iDirCount].ToString().Substring(0, slashPos);
                                    strSourceDirectory = strRootPath;
                                    TotalLength = strSourceDirectory.Length;
                                    strRootPath = null;
                                }
                                else
                                {
                                    // When no slash follows the drive prefix, the file sits at the
                                    // drive root and the root becomes the first three characters,
                                    // such as "C:\".
                                    strSourceDirectory = srcMboxFiles[iDirCount].ToString().Substring(0, 3);
                                    TotalLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strLocalMboxFolderPath = String.Empty;
                        int ind = srcMboxFiles[iDirCount].ToString().LastIndexOf('\\');
                        if (ind != -1)
                        {
                            strLocalMboxFolderPath = srcMboxFiles[iDirCount].ToString().Substring(ind + 1);
                            // Parent folder of the mailbox for display. When it is longer than 40
                            // characters, only the last 40 are kept, prefixed with "...".
                            currentFolderDisplay = srcMboxFiles[iDirCount].ToString().Substring(0, ind);
                            string shortPath = currentFolderDisplay;
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = "..." + shortPath;
                            }
                            currentFolderDisplay = shortPath;

                            ind = strLocalMboxFolderPath.ToString().LastIndexOf('.');
                            if (ind != -1)
                                strLocalMboxFolderPath = strLocalMboxFolderPath.ToString().Substring(0, ind);

                            shortPath = null;
                        }

                        string strdestPath = String.Empty;
                        string strdestChildPath = String.Empty;
                        // The last segment of the source root becomes the top folder under the
                        // destination. For example, "C:\Mail" with final path "D:\Out" gives
                        // "D:\Out\Mail".
                        ind = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (ind != -1)
                        {
                            strdestChildPath = strSourceDirectory.ToString().Substring(ind + 1);
                            strdestPath = strdestChildPath;
                            try
                            {
                                strdestPath = TxtFinalPath.Text + "\\" + strdestPath;
                                if (Directory.Exists(strdestPath) == false)
                                {
                                    Directory.CreateDirectory(strdestPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strdestPath = TxtFinalPath.Text;
                        }

                        //Need to keep custom folder structure
                        if (TotalLength == 3)
                            TotalLength = 2;
                        // For a drive root such as "C:\", the length is lowered from 3 to 2 so
                        // that Substring(3) begins right after the backslash. Without this, the
                        // first character of the subfolder name would be lost.
                        if (TotalLength + 1 < srcMboxFiles[iDirCount].ToString().Length)
                        {
                            // Relative part of the path. With root "C:\Mail" and file
                            // "C:\Mail\Work\Old\Inbox.mbx", Substring(8) gives
                            // "Work\Old\Inbox.mbx".
                            string strChildPathTemp = srcMboxFiles[iDirCount].ToString().Substring(TotalLength + 1);

                            ind = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (ind != -1)
                            {
                                // Each pass peels one leading folder name off the relative path
                                // and appends it to the destination, creating the folder if
                                // needed. Tracing the example above gives "D:\Out\Mail\Work" and
                                // then "D:\Out\Mail\Work\Old". The remaining file name has no
                                // slash, so the loop breaks without making it a folder.
                                while (ind != -1)
                                {
                                    ind = strChildPathTemp.IndexOf('\\');
                                    if (ind != -1)
                                    {
                                        string strTempData = strChildPathTemp.Substring(0, ind);
                                        if (Directory.Exists(strdestPath + "\\" + strTempData) == false)
                                        {
                                            strdestPath = strdestPath + "\\" + strTempData;
                                            Directory.CreateDirectory(strdestPath);
                                        }
                                        else
                                            strdestPath = strdestPath + "\\" + strTempData;

                                        strChildPathTemp = strChildPathTemp.Remove(0, ind + 1);
                                        strTempData = null;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            strChildPathTemp = null;
                        }

                        strText = String.Empty;
                        // folderCounter counts consecutive entries that share a parent folder and
                        // restarts at 1 when the parent changes. For example, "A\x", "A\y" and
                        // "B\z" get 1, 2 and 1. The empty localMboxPath makes the first entry 1.
                        int lastSlash = srcMboxFiles[iDirCount].ToString().LastIndexOf('\\');
                        if (lastSlash != -1)
                        {
                            strText = srcMboxFiles[iDirCount].ToString().Substring(0, lastSlash);
                            if (strText == localMboxPath || localMboxPath.Length == 0)
                            {
                                folderCounter = folderCounter + 1;
                            }
                            else
                                folderCounter = 1;

                            localMboxPath = strText;
                        }
                        else
                            folderCounter = iDirCount;

                        //read folder structure and convert and migrate 
                        await ReadFolderStructure(folderCounter, 19, null, strdestPath, srcFoldersList[iDirCount].ToString(), "", null, null, null, null, srcMboxFiles[iDirCount].ToString());

                        strLocalMboxFolderPath = null;
                        strdestPath = null;
                        strdestChildPath = null;
                        strText = null;
                    }
                    catch (Exception ex)
                    {
                        // The error is recorded for the summary message, and the loop continues
                        // with the next entry.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[iDirCount] + " : " + ex.Message);
                    }
                }

                // The wording of the summary depends on whether the loop was cancelled or ran
                // through all entries.
                if (migrationCancel)
                {
                    strText = "The migration was stopped before all folders were migrated";
                }
                else
                {
                    strText = "Your Migration Has Completed Successfully";
                }
                strText = strText + ", Migrated Mails are Available at the Destination Folder : " + TxtFinalPath.Text.Trim();
                try
                {
                    string sCheckDestination = "Destination is:" + TxtFinalPath.Text.Trim();
                    WriteMigrationLogFile_Entry(sCheckDestination);
                    if (migrationCancel)
                    { WriteMigrationLogFile_Entry("The migration was stopped before all folders were migrated."); }
                    else { WriteMigrationLogFile_Entry("Migrated Mails are available at the destination path : "); }
                    sCheckDestination = null;
                }
                catch { }

                // The destination is read here so it can be opened in Explorer after the message
                // boxes close.
                string sDestinationPath = TxtFinalPath.Text;

                ResetWizardButtons();

                TopMostMessageBox.Show(strText, strAppTitle);
                if (bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", strAppTitle);

                // The answer defaults to No, so the log is not opened when log generation is off.
                DialogResult dr = DialogResult.No;
                if (bGenerateLogs)
                {
                    strText = "Do you want to open the log?";
                    dr = TopMostMessageBox.Show(strText, strAppTitle, MessageBoxButtons.YesNo);
                }

                // The log opens only when the user answers Yes and the file exists at this path.
                string openthis = string.Concat(strMigrationLogPath, "\\Logs.log");
                if (dr == DialogResult.Yes && File.Exists(openthis))
                {
                    Process.Start("explorer.exe", openthis);
                }

                //Open destination folder
                if (System.IO.Directory.Exists(sDestinationPath))
                {
                    Process.Start("explorer.exe", sDestinationPath);
                }
                localMboxPath = null;
                strText = null;
                sDestinationPath = null;
                openthis = null;
            }
            catch (Exception ex)
            {
                // Exceptions raised outside the per-entry handler, such as in the summary and
                // Explorer steps, are shown in a plain message box.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

	}
}
