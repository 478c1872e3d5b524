/*
 * Runs the migration pass over the collected mailbox files: for each file it works out a source
 * root, copies the file's sub-folder layout under the destination path in TxtFinalPath, and awaits
 * ReadFolderStructure to convert the file into that folder. The loop shares form state with the
 * rest of the class: migrationCancel stops it between files, bErrorsFound records failures, and
 * strSourceDirectory and currentFolderDisplay are rewritten as it goes. srcMboxFiles and
 * srcFoldersList are read at the same index, so their entries pair up by position. When the loop
 * ends it logs the outcome, resets the wizard buttons, shows summary boxes and opens the log
 * workbook and destination in Explorer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Being async void, no exception can reach a caller; the outer catch is the only place
        /// failures outside the per-file handler are reported.
        /// </summary>
        private async void PSTWorkerThreadFunction()
        {
            try
            {
                // Taken once before the loop and only updated inside it when gblSourceDirectory is
                // empty; otherwise this initial length is used for every file.
                Int32 intCurrentSrcDirectoryLen = strSourceDirectory.Length;
                string strLastSrcDirectory = string.Empty;
                Int32 intDirectoryCount = 0;
                Int32 intBackSlash;

                for (int i1 = 0; i1 < srcMboxFiles.Count; i1++)
                {
                    try
                    {
                        // Cancellation is checked only before a file starts, so a file already
                        // inside ReadFolderStructure finishes first.
                        if (migrationCancel) break;

                        try
                        {
                            // With no global root, each file sets its own root: text up to the
                            // first backslash at or after index 3, skipping the drive prefix, so
                            // "C:\Mail\Work\a.mbx" gives "C:\Mail"; with no such backslash the
                            // root is the drive, "C:\". Errors here are swallowed and the previous
                            // root is kept.
                            if (gblSourceDirectory.Length == 0)
                            {
                                intBackSlash = srcMboxFiles[i1].ToString().IndexOf(@"\", 3);
                                if (intBackSlash != -1)
                                {
                                    string strBeforeMail = srcMboxFiles[i1].ToString().Substring(0, intBackSlash);
                                    strSourceDirectory = strBeforeMail;
                                    intCurrentSrcDirectoryLen = strSourceDirectory.Length;
                                    strBeforeMail = null;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i1].ToString().Substring(0, 3);
                                    intCurrentSrcDirectoryLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        // Splits the path into a bare file name and its parent folder; the display
                        // copy keeps only the last 40 characters, so a 50-character folder shows
                        // as "..." plus its final 40.
                        intBackSlash = srcMboxFiles[i1].ToString().LastIndexOf('\\');
                        if (intBackSlash != -1)
                        {
                            strFileName = srcMboxFiles[i1].ToString().Substring(intBackSlash + 1);
                            currentFolderDisplay = srcMboxFiles[i1].ToString().Substring(0, intBackSlash);
                            string shortPath = currentFolderDisplay;
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = "..." + shortPath;
                            }
                            currentFolderDisplay = shortPath;
                            // Only the last dot counts, so "a.b.mbx" becomes "a.b".
                            intBackSlash = strFileName.ToString().LastIndexOf('.');
                            if (intBackSlash != -1) strFileName = strFileName.ToString().Substring(0, intBackSlash);
                            shortPath = null;
                        }


                        string strDstDirectory = string.Empty;

                        string strCurrentFolder;

                        string strSrcDirectory = string.Empty;

                        // The destination is named after the root's last segment, e.g. root
                        // "C:\Mail" gives TxtFinalPath\Mail, created if missing; a root without a
                        // backslash writes straight into TxtFinalPath.
                        intBackSlash = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (intBackSlash != -1)
                        {
                            strSrcDirectory = strSourceDirectory.ToString().Substring(intBackSlash + 1);

                            strDstDirectory = strSrcDirectory;

                            strDstDirectory = TxtFinalPath.Text + @"\" + strDstDirectory;

                            if (!Directory.Exists(strDstDirectory))
                            {
                                Directory.CreateDirectory(strDstDirectory);
                            }

                        }
                        else
                        {
                            strDstDirectory = TxtFinalPath.Text;
                        }


                        // For a drive root such as "C:\" (length 3) the backslash is already in
                        // the root; dropping to 2 makes the Substring below start at index 3, just
                        // past it, matching "C:\Mail" (7) starting at 8.
                        if (intCurrentSrcDirectoryLen == 3) intCurrentSrcDirectoryLen = 2;
                        // Guards the Substring so it never starts at or past the end of the path.
                        if (intCurrentSrcDirectoryLen + 1 < srcMboxFiles[i1].ToString().Length)
                        {
                            string strFolderPath = srcMboxFiles[i1].ToString().Substring(intCurrentSrcDirectoryLen + 1);

                            intBackSlash = strSourceDirectory.ToString().LastIndexOf('\\');
                            // The mirroring loop runs only when the root contains a backslash;
                            // otherwise the file goes directly into the destination.
                            if (intBackSlash != -1)
                            {
                                // Each pass takes the leading folder segment of the relative path,
                                // appends it to the destination, creating it if absent, then
                                // removes it; the loop stops when only the file name is left.
                                // "Work\2020\a.mbx" under root "C:\Mail" ends at
                                // TxtFinalPath\Mail\Work\2020.
                                while (intBackSlash != -1)
                                {
                                    intBackSlash = strFolderPath.IndexOf('\\');
                                    if (intBackSlash != -1)
                                    {
                                        string strDstMainDest = strFolderPath.Substring(0, intBackSlash);
                                        if (Directory.Exists(strDstDirectory + @"\" + strDstMainDest) == false)
                                        {
                                            strDstDirectory = strDstDirectory + @"\" + strDstMainDest;
                                            Directory.CreateDirectory(strDstDirectory);
                                        }
                                        else strDstDirectory = strDstDirectory + @"\" + strDstMainDest;
                                        strFolderPath = strFolderPath.Remove(0, intBackSlash + 1);
                                        strDstMainDest = null;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            strFolderPath = null;

                        }


                        strCurrentFolder = string.Empty;

                        // Counts consecutive files sharing one parent folder: the first file gives
                        // 1, each further file in the same folder adds 1, and a change of folder
                        // resets to 1. Paths without a backslash use the loop index instead.
                        intBackSlash = srcMboxFiles[i1].ToString().LastIndexOf('\\');

                        if (intBackSlash != -1)
                        {
                            strCurrentFolder = srcMboxFiles[i1].ToString().Substring(0, intBackSlash);
                            if (strCurrentFolder == strLastSrcDirectory || strLastSrcDirectory.Length == 0)
                            {
                                intDirectoryCount++;
                            }
                            else intDirectoryCount = 1;
                            strLastSrcDirectory = strCurrentFolder;
                        }
                        else intDirectoryCount = i1;


                        // Awaited, so files are converted one after another with the count,
                        // mirrored destination, paired srcFoldersList entry and mailbox path.
                        await ReadFolderStructure(intDirectoryCount, 1, null, strDstDirectory, srcFoldersList[i1].ToString(), "", null, null, null, null, srcMboxFiles[i1].ToString());


                        strFileName = null;
                        strDstDirectory = null;
                        strSrcDirectory = null;
                        strCurrentFolder = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged with its folder and flagged, and the
                        // loop moves on to the next file.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[i1] + " : " + ex.Message);
                    }
                }

                string strMessage = String.Empty;
                // The wording depends on whether the loop was stopped by cancellation.
                if (migrationCancel) strMessage = "Messages converted to Outlook process queue and waiting for completion...";
                else strMessage = "Conversion is in-progress...";


                strMessage = strMessage + "\n\n" + "Destination Mail(s) : " + TxtFinalPath.Text.Trim();


                // Log writes are wrapped so a logging failure cannot skip the closing UI steps.
                try
                {
                    string strDestination = "Destination Mail(s) : " + TxtFinalPath.Text.Trim();
                    WriteMigrationLogFile_Entry(strDestination);
                    if (migrationCancel) WriteMigrationLogFile_Entry("Messages converted to Outlook process queue");
                    else WriteMigrationLogFile_Entry("Conversion is complete ! ! !");
                    strDestination = null;
                }
                catch { }

                // Captured before ResetWizardButtons runs and opened in Explorer at the end if the
                // folder exists.
                string strLastDestinationFolder = TxtFinalPath.Text;

                ResetWizardButtons();


                TopMostMessageBox.Show(strMessage, strAppTitle);
                if (bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", strAppTitle);
                if (bTotalAttachmentsSaved)
                {
                    strMessage = "Note : \n\n- All the attachments are saved to a particular folder.\nSource Folder Location : ";
                    TopMostMessageBox.Show(strMessage, strAppTitle);

                }


                // Each Explorer window is opened only when its path exists, so a missing log
                // workbook or destination is silently skipped.
                String strOutputMailLogPath = strMigrationLogPath + @"\Outlook_Migration_Log.xlsm";
                if (File.Exists(strOutputMailLogPath))
                {
                    Process.Start("explorer", strOutputMailLogPath);
                }
                if (Directory.Exists(strLastDestinationFolder))
                {
                    Process.Start("explorer", strLastDestinationFolder);
                }


                strLastSrcDirectory = null;
                strMessage = null;
                strLastDestinationFolder = null;
                strOutputMailLogPath = null;
            }
            catch (Exception ex)
            {
                // Shows any exception that escaped the per-file handler, such as one from the
                // closing UI steps.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
