/*
 * Converts each source mailbox file in srcMboxFiles by awaiting ReadFolderStructure on it, after
 * rebuilding that file's relative folder path under the output folder typed in TxtFinalPath.
 * strSourceDirectory and orgLen mark the root prefix that is cut from each path. migrationCancel
 * is checked before each file, and bErrorsFound collects per-file failures. After the loop the
 * shared mboxWriter is disposed and the outcome is written to the migration log. Then the wizard
 * buttons are reset, result messages are shown, and the log file and output folder are opened if
 * they exist.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Microsoft.Identity.Client;
using MailBee;
using MailBee.ImapMail;
using System.Security.Cryptography;
using System.Net.Mime;

#endregion

namespace WLMMigrator
{
    /// <summary>
    /// Represents the form of the main window of the application.
    /// </summary>
    public partial class MainWindow : Form
    {
     
        
        #region Miscellaneous methods

        private async void MBoxWorkerThreadFunction()
        {
            try
            {
                #region Old Code From Here

               
                // Read Folder Structure and Generate Mbox files.
                {
                    // orgLen is the length of the source root prefix; the relative path of each
                    // file starts just after it.
                    int orgLen = strSourceDirectory.Length;
                    string previousFolder = String.Empty;
                    int index = 0;
                    int folderCounter = 0;

                    // index is used for both srcMboxFiles and srcFoldersList, so srcFoldersList
                    // must have an entry for every mailbox file.
                    for (; index < srcMboxFiles.Count; index++)
                    {
                        try
                        {
                            // Cancellation is only seen between files, so a file already being
                            // converted runs to completion.
                            if (migrationCancel)
                                break;

                            try
                            {
                                // With no gblSourceDirectory, the root is worked out again for
                                // each file. It is the text before the first string table entry
                                // 957 found at or after position 3, or else the first three
                                // characters. Any failure here is ignored and the previous root is
                                // kept.
                                if (gblSourceDirectory.Length == 0)
                                {
                                    int srcMboxIndex = srcMboxFiles[index].ToString().IndexOf(StringTable.Get(957), 3);
                                    // if multiple .pst files are there but no se-lected folder is selected then instead of 3 set the value to where all folders of same wlm file lies. E.g, if there are folders like, C:\wlm1\Inbox, Sent, etc. along with folders containing folders contents like C;\wlm1_Contacts then 3 should be replaced with while checking index.
                                    if (srcMboxIndex != -1)
                                    {
                                        // assuming that all user pst folders are created at the first level.
                                        string src_folder = srcMboxFiles[index].ToString().Substring(0, srcMboxIndex);
                                        strSourceDirectory = src_folder;
                                        orgLen = strSourceDirectory.Length;
                                        src_folder = null;
                                    }
                                    else
                                    {
                                        strSourceDirectory = srcMboxFiles[index].ToString().Substring(0, 3);
                                        orgLen = strSourceDirectory.Length;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            string fileName = string.Empty;
                            int indx = srcMboxFiles[index].ToString().LastIndexOf('\\');

                            if (indx != -1)
                            {
                                fileName = srcMboxFiles[index].ToString().Substring(indx + 1);
                                currentFolderDisplay = srcMboxFiles[index].ToString().Substring(0, indx);

                                string shortPath = currentFolderDisplay; // temporary filename containing complete path of file.

                                // Long folder paths are shortened for display to their last 40
                                // characters with entry 4082 in front. For a 55-character path,
                                // Remove(0, 15) leaves 40 characters.
                                if (shortPath.Length > 40)
                                {
                                    shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                    shortPath = StringTable.Get(4082) + shortPath;
                                }

                                currentFolderDisplay = shortPath;

                                indx = fileName.ToString().LastIndexOf('.');
                                if (indx != -1)
                                    fileName = fileName.ToString().Substring(0, indx);

                                shortPath = null;
                            }

                            string topFolderName = string.Empty;
                            string topSubFolderName = string.Empty;

                            // The last segment of the source root becomes a top-level folder under
                            // the output path, created if missing. Errors while creating it are
                            // ignored. A root with no backslash maps straight to the output path.
                            indx = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (indx != -1)
                            {
                                topSubFolderName = strSourceDirectory.ToString().Substring(indx + 1);
                                topFolderName = topSubFolderName;
                                try
                                {
                                    topFolderName = TxtFinalPath.Text + StringTable.Get(957) + topFolderName;
                                    if (!System.IO.Directory.Exists(topFolderName))// fschange
                                    {
                                        DirectoryInfo di1 = System.IO.Directory.CreateDirectory(topFolderName);// fschange
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                topFolderName = TxtFinalPath.Text;
                            }

                            // For a three-character root, orgLen becomes 2, so Substring(orgLen +
                            // 1) starts at position 3, right after the root. A longer root also
                            // skips the one character after it. For example, a 10-character root
                            // gives a relative path starting at index 11.
                            if (orgLen == 3)
                                orgLen = 2;

                            if (orgLen + 1 < srcMboxFiles[index].ToString().Length)
                            {
                                string tempPathString = srcMboxFiles[index].ToString().Substring(orgLen + 1);

                                // The loop runs only when the root contains a backslash. indx is
                                // then reused to hold the position of the next backslash in the
                                // relative path.
                                indx = strSourceDirectory.ToString().LastIndexOf('\\');
                                if (indx != -1)
                                {
                                    while (indx != -1)
                                    {
                                        // Each segment before a backslash is added to
                                        // topFolderName and created if missing. The final segment,
                                        // the file name itself, is never added. For a relative
                                        // path "Inbox\Sub\a.mbx", Inbox and then Sub are added.
                                        indx = tempPathString.IndexOf('\\');
                                        if (indx != -1)
                                        {
                                            string tempFolder = tempPathString.Substring(0, indx);

                                            if (!System.IO.Directory.Exists(topFolderName + StringTable.Get(957) + tempFolder))
                                            {
                                                topFolderName = topFolderName + StringTable.Get(957) + tempFolder;
                                                System.IO.Directory.CreateDirectory(topFolderName);
                                            }
                                            else
                                                topFolderName = topFolderName + StringTable.Get(957) + tempFolder;

                                            // Removing the segment and its backslash moves the
                                            // loop to the next level. The loop ends when no
                                            // backslash remains.
                                            tempPathString = tempPathString.Remove(0, indx + 1);
                                            tempFolder = null;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }

                                tempPathString = null;
                            }

                            string mboxSource = string.Empty;
                            // folderCounter counts consecutive files that share the same parent
                            // folder. It restarts at 1 when the folder changes. For files A\x,
                            // A\y, B\z it takes the values 1, 2, 1. The first file counts as 1
                            // because previousFolder starts empty.
                            int mboxIndex = srcMboxFiles[index].ToString().LastIndexOf('\\');

                            if (mboxIndex != -1)
                            {
                                mboxSource = srcMboxFiles[index].ToString().Substring(0, mboxIndex);

                                if (mboxSource == previousFolder || previousFolder.Length == 0)
                                    folderCounter++;
                                else
                                    folderCounter = 1;

                                previousFolder = mboxSource;
                            }
                            else
                            {
                                // A path with no backslash uses its list position as the counter
                                // instead.
                                folderCounter = index;
                            }

                            // The conversion is awaited, so files are processed one at a time, in
                            // list order, into the folder built above.
                            await ReadFolderStructure(folderCounter, 4, null, topFolderName, srcFoldersList[index].ToString(), "", null, null, null, null, srcMboxFiles[index].ToString());
                            fileName = null;
                            topFolderName = null;
                            topSubFolderName = null;
                            mboxSource = null;
                        }
                        catch (Exception ex)
                        {
                            // A failure on one file is logged with its srcFoldersList entry, and
                            // the loop goes on to the next file.
                            bErrorsFound = true;
                            WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[index] + " : " + ex.Message);
                        }
                    }
                }

                // Close the Mbox filestream after the conversion process is finished.
                if (mboxWriter != null)
                {
                    // Setting the field to null after disposing it leaves no closed writer behind
                    // for later code that checks mboxWriter.
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                
                string messageBoxText = string.Empty;

                // The summary text depends on whether the run was cancelled. The trimmed output
                // path is appended after entry 39440.
                if (migrationCancel)
                    messageBoxText = StringTable.Get(39332);
                else
                    messageBoxText = StringTable.Get(39371);
                
                messageBoxText = messageBoxText + StringTable.Get(39440) + TxtFinalPath.Text.Trim();

                // The log entries record the output path and whether the run was cancelled or
                // completed. Failures to write them are ignored.
                try
                {
                    string newFolder = StringTable.Get(39507) + TxtFinalPath.Text.Trim();
                    WriteMigrationLogFile_Entry(newFolder);

                    if (migrationCancel)
                        WriteMigrationLogFile_Entry(StringTable.Get(39546));
                    else
                        WriteMigrationLogFile_Entry(StringTable.Get(39601));
                    newFolder = null;
                }
                catch
                {
                }

				// The output path is kept untrimmed here and is used later to open the folder.
				string destFolderPath = TxtFinalPath.Text;
               	ResetWizardButtons();
                TopMostMessageBox.Show(messageBoxText, strAppTitle);

                // A second message is shown only when at least one file failed.
                if (bErrorsFound)
                {
                    messageBoxText = StringTable.Get(39686);
                    TopMostMessageBox.Show(messageBoxText, strAppTitle);
                }

                // The log file is opened with the program named by entry 39924, but only if it
                // exists. The output folder is handled the same way.
                string logFilePath = strMigrationLogPath + StringTable.Get(1594);

                if (File.Exists(logFilePath))
                {
                    System.Diagnostics.Process.Start(StringTable.Get(39924), logFilePath);
                }

                if (System.IO.Directory.Exists(destFolderPath))
                {
                    Process.Start(StringTable.Get(39924), destFolderPath);
                }
                #endregion
            }
            catch (Exception ae1)
            {
                // Exceptions not handled in the per-file loop, including any from the summary
                // steps, end up here and are shown as a plain message box.
                System.Windows.Forms.MessageBox.Show(ae1.Message);
            }
        }
        #endregion
    }
}
