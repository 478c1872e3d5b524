/*
 * Migrates each mailbox file in srcMboxFiles into a folder tree under TxtFinalPath.Text that
 * mirrors the file's path below a source root. For each file it works out that root, a shortened
 * folder label for display, the destination directory (created as needed) and a running count of
 * files in the same folder, then awaits ReadFolderStructure. srcMboxFiles and srcFoldersList are
 * read with the same index, migrationCancel is checked before each file, and bErrorsFound records
 * any per-file failure. When the loop ends it logs a summary, resets the wizard buttons, shows the
 * end messages and opens the error log and destination folder in Explorer.
 */
using System;
using System.Linq;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;
using Microsoft.Identity.Client;
using Aspose.Email.Mapi;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// The outer catch shows any exception not handled per file, so nothing escapes this async
        /// void method through it.
        /// </summary>
        private async void IBMLNToEXWorkerThreadFunction()
        {
            try
            {
                // nOffset is the length of the source root and marks where each file's relative
                // path begins.
                int nOffset = strSourceDirectory.Length;
                string strPreviousPath = string.Empty;
                int fileCounter = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (migrationCancel)
                            break;

                        try
                        {
                            // With no global source directory, the root is recomputed for every
                            // file: the text up to the first backslash found from index 3 on, e.g.
                            // "C:\Mail\a.nsf" gives "C:\Mail" (nOffset 7), or just the drive such
                            // as "C:\" (nOffset 3) when there is none. Errors here are swallowed
                            // and the previous root is kept.
                            if (gblSourceDirectory.Length == 0)
                            {
                                int nPos = srcMboxFiles[i].ToString().IndexOf(@"\", 3);
                                if (nPos != -1)
                                {
                                    string strSub = srcMboxFiles[i].ToString().Substring(0, nPos);
                                    strSourceDirectory = strSub;
                                    nOffset = strSourceDirectory.Length;
                                    strSub = null;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    nOffset = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int nPos1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (nPos1 != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(nPos1 + 1);

                            //Get email store name, shortened to its last 40 characters
                            currentFolderDisplay = srcMboxFiles[i].ToString().Substring(0, nPos1);
                            {
                                string sPath = currentFolderDisplay;
                                // Long paths keep only their last 40 characters behind "...", so
                                // the label is at most 43 characters.
                                if (sPath.Length > 40)
                                {
                                    sPath = sPath.Remove(0, sPath.Length - 40);
                                    sPath = "..." + sPath;
                                }

                                currentFolderDisplay = sPath;
                            }

                            // Drops the extension after the last dot, e.g. "a.nsf" becomes "a".
                            nPos1 = strFileName.ToString().LastIndexOf('.');
                            if (nPos1 != -1) strFileName = strFileName.ToString().Substring(0, nPos1);
                        }

                        string strDestDir = string.Empty;
                        string strSourceFolderName = string.Empty;
                        // The destination root is TxtFinalPath.Text plus the root's last path
                        // segment, e.g. "C:\Mail" gives "<final>\Mail". It is created if missing.
                        nPos1 = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (nPos1 != -1)
                        {
                            strSourceFolderName = strSourceDirectory.ToString().Substring(nPos1 + 1);
                            strDestDir = strSourceFolderName;
                            strDestDir = TxtFinalPath.Text + @"\" + strDestDir;

                            if (!Directory.Exists(strDestDir))
                            {
                                Directory.CreateDirectory(strDestDir);
                            }
                        }
                        else
                        {
                            strDestDir = TxtFinalPath.Text;
                        }

                        // A drive root like "C:\" already ends in a backslash, so the offset drops
                        // to 2. Then Substring(nOffset + 1) starts just after it: "C:\Mail\a.nsf"
                        // yields "Mail\a.nsf", while root "C:\Mail" yields "a.nsf".
                        if (nOffset == 3)
                            nOffset = 2;

                        if (nOffset + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strRelativePath = srcMboxFiles[i].ToString().Substring(nOffset + 1);
                            nPos1 = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (nPos1 != -1)
                            {
                                // Each segment before a backslash is appended to the destination
                                // and created. The last segment (the file name) is never added, so
                                // "Sub\Inner\a.nsf" ends at "<dest>\Sub\Inner". The loop stops
                                // when no backslash is left.
                                while (nPos1 != -1)
                                {
                                    nPos1 = strRelativePath.IndexOf('\\');
                                    if (nPos1 != -1)
                                    {
                                        string strSub = strRelativePath.Substring(0, nPos1);
                                        if (!Directory.Exists(strDestDir + @"\" + strSub))
                                        {
                                            strDestDir = strDestDir + @"\" + strSub;
                                            Directory.CreateDirectory(strDestDir);
                                        }
                                        else
                                            strDestDir = strDestDir + @"\" + strSub;

                                        strRelativePath = strRelativePath.Remove(0, nPos1 + 1);
                                        strSub = null;
                                    }
                                    else
                                        break;
                                }
                            }
                            strRelativePath = null;
                        }

                        string strCurrentFolder = string.Empty;
                        nPos1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (nPos1 != -1)
                        {
                            strCurrentFolder = srcMboxFiles[i].ToString().Substring(0, nPos1);
                            // Counts files in the same parent folder one after another, starting
                            // at 1. It resets to 1 when the folder changes, e.g. A\x, A\y, B\z
                            // give 1, 2, 1. A path without a backslash uses the loop index
                            // instead.
                            if (strCurrentFolder == strPreviousPath || strPreviousPath.Length == 0)
                            {
                                fileCounter++;
                            }
                            else
                                fileCounter = 1;

                            strPreviousPath = strCurrentFolder;
                        }
                        else
                            fileCounter = i;

                        // srcFoldersList must have an entry for every index of srcMboxFiles.
                        // Otherwise this throws and is logged as a failed folder.
                        await ReadFolderStructure(fileCounter, 17, null, strDestDir, srcFoldersList[i].ToString(), "", null, null, null, null, srcMboxFiles[i].ToString());
                    }
                    catch (Exception ex)
                    {
                        // A failure skips only this file. The flag later triggers the warning
                        // message box, and the loop goes on with the next file.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[i] + " : " + ex.Message);
                    }
                }

                string EndMessage;
                if (migrationCancel)
                    EndMessage = "The migration was stopped before all folders were migrated.\r\n";
                else
                    EndMessage = "Import into the target email system completed.\r\n";

                // The user message ends with the trimmed destination path on its own line.
                EndMessage = EndMessage + "\r\nYour final destination directory is:\r\n\r\n" + TxtFinalPath.Text.Trim();

                try
                {
                    string strLogLine = "Your final destination directory is: " + TxtFinalPath.Text.Trim();

                    // Log writes here are best-effort; a failure is ignored, so the message boxes
                    // still appear.
                    WriteMigrationLogFile_Entry(strLogLine);
                    if (migrationCancel)
                        WriteMigrationLogFile_Entry("The migration was stopped before all folders were migrated.");
                    else
                        WriteMigrationLogFile_Entry("Import into the target email system completed.\r\n");
                }
                catch { }

                // Keeps the untrimmed destination path for opening in Explorer at the end.
                string strCopiedTo = TxtFinalPath.Text;

                ResetWizardButtons();

                // Message boxes appear one after another, in order: the summary, then the warning
                // if errors were found, then the trace hint if tracing is on.
                MainWindow.TopMostMessageBox.Show(EndMessage, strAppTitle);
                if (bErrorsFound)
                    MainWindow.TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", strAppTitle);

                if (bTraceOpts)
                {
                    EndMessage = "If you would like to see more detailed tracing and statistics, please see:\r\n\r\nLotusNotesMigrationTrace.log";
                    MainWindow.TopMostMessageBox.Show(EndMessage, strAppTitle);
                }

                // The error log is opened through explorer.exe only if it exists, so it opens with
                // the program set for that file type.
                string logFile = strMigrationLogPath + @"\MigrateFromLotusNotesErrors.log";
                if (File.Exists(logFile))
                {
                    Process.Start("explorer.exe", logFile);
                }

                //Open destination directory
                if (Directory.Exists(strCopiedTo))
                    Process.Start("explorer.exe", strCopiedTo);
            }
            catch (Exception ab)
            {
                // Any error outside the per-file handling shows only its message text, and the
                // closing steps after the failing point are skipped.
                MessageBox.Show(ab.Message);
            }
        }
    }
}
