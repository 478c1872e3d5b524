/*
 * Converts each source mailbox file in turn, rebuilding its folder path under the output folder
 * and passing it to ReadFolderStructure, then reports the outcome. For each entry of srcMboxFiles,
 * read together with srcFoldersList at the same index, the loop works out a source root, creates
 * matching subdirectories below TxtFinalPath.Text and awaits ReadFolderStructure before moving to
 * the next file. migrationCancel is checked before each file, and a failing file is logged and
 * flagged in bErrorsFound without stopping the others. After the loop the outcome is logged and
 * shown, the wizard buttons are reset, and the log file and output folder are opened in Explorer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{
	public partial class MainWindow
	{
		private async void ConvertSourceFiles()
		{
            try
            {
                int cAt;
                // cLen is the length of the source root prefix that is cut from each file path to
                // get its relative directory.
                int cLen = strSourceDirectory.Length;
                string cDirectoryTrace = string.Empty;
                int cFolderCounter = 0;
                for (int cFile = 0; cFile < srcMboxFiles.Count; cFile++)
                {
                    try
                    {
                        if (migrationCancel)
                            break;

                        try
                        {
                            // With no global source directory, the root is worked out again from
                            // each file path. The first backslash found from index 3 onward ends
                            // it, so "C:\Mail\Inbox.mbx" gives "C:\Mail". A path with no later
                            // backslash falls back to its first three characters, such as "C:\".
                            // Any error here is swallowed.
                            if (gblSourceDirectory.Length == 0)
                            {
                                cAt = srcMboxFiles[cFile].ToString().IndexOf(@"\", 3);
                                if (cAt != -1)
                                {
                                    string str = srcMboxFiles[cFile].ToString().Substring(0, cAt);
                                    strSourceDirectory = str;
                                    cLen = strSourceDirectory.Length;
                                    str = null;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[cFile].ToString().Substring(0, 3);
                                    cLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFile = string.Empty;
                        cAt = srcMboxFiles[cFile].ToString().LastIndexOf('\\');
                        if (cAt != -1)
                        {
                            strFile = srcMboxFiles[cFile].ToString().Substring(cAt + 1);
                            currentFolderDisplay = srcMboxFiles[cFile].ToString().Substring(0, cAt);
                            var temp = currentFolderDisplay;
                            // For display, a folder path longer than 40 characters keeps only its
                            // last 40, prefixed with "...\".
                            if (temp.Length > 40)
                            {
                                temp = temp.Remove(0, temp.Length - 40);
                                temp = @"...\" + temp;
                            }
                            currentFolderDisplay = temp;
                            // Drops the extension, so "Inbox.mbx" becomes "Inbox".
                            cAt = strFile.ToString().LastIndexOf('.');
                            if (cAt != -1)
                                strFile = strFile.ToString().Substring(0, cAt);
                            temp = null;
                        }

                        string strRoot = string.Empty;

                        string strSubFolder = string.Empty;
                        // The last segment of the source root names a top folder created under the
                        // output path, so "C:\Mail" gives TxtFinalPath\Mail. Creation errors are
                        // ignored and the path is still used.
                        cAt = strSourceDirectory.ToString().LastIndexOf('\\');

                        if (cAt != -1)
                        {
                            strSubFolder = strSourceDirectory.ToString().Substring(cAt + 1);
                            strRoot = strSubFolder;
                            try
                            {
                                strRoot = TxtFinalPath.Text + @"\" + strRoot;
                                if (!Directory.Exists(strRoot))
                                {
                                    Directory.CreateDirectory(strRoot);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strRoot = TxtFinalPath.Text;
                        }

                        // For a drive root such as "C:\", the length is cut to 2, so
                        // Substring(cLen + 1) starts right after the backslash at index 2 and does
                        // not skip the first character of the relative path.
                        if (cLen == 3)
                            cLen = 2;
                        if ((cLen + 1) < srcMboxFiles[cFile].ToString().Length)
                        {
                            string strDirectoryStructure = srcMboxFiles[cFile].ToString().Substring(cLen + 1);
                            cAt = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (cAt != -1)
                            {
                                // Each backslash-ended segment of the relative path becomes a
                                // nested output folder, and the file name after the last backslash
                                // is left out. For example, "C:\Mail\Work\Inbox.mbx" with root
                                // "C:\Mail" gives the relative path "Work\Inbox.mbx" and sets
                                // strRoot to TxtFinalPath\Mail\Work.
                                while (cAt != -1)
                                {
                                    cAt = strDirectoryStructure.IndexOf('\\');
                                    if (cAt != -1)
                                    {
                                        string strFolder = strDirectoryStructure.Substring(0, cAt);
                                        if (!Directory.Exists(strRoot + @"\" + strFolder))
                                        {
                                            strRoot = strRoot + @"\" + strFolder;
                                            Directory.CreateDirectory(strRoot);
                                        }
                                        else
                                            strRoot = strRoot + @"\" + strFolder;

                                        strDirectoryStructure = strDirectoryStructure.Remove(0, cAt + 1);
                                        strFolder = null;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            strDirectoryStructure = null;
                        }

                        string cCurrentDirectory = string.Empty;
                        cAt = srcMboxFiles[cFile].ToString().LastIndexOf('\\');
                        if (cAt != -1)
                        {
                            cCurrentDirectory = srcMboxFiles[cFile].ToString().Substring(0, cAt);
                            // The counter numbers consecutive files in the same directory. It goes
                            // up while the directory repeats or on the first file, and drops back
                            // to 1 when the directory changes. A path with no backslash uses the
                            // loop index instead.
                            if ((cCurrentDirectory == cDirectoryTrace) || (cDirectoryTrace.Length == 0))
                            {
                                cFolderCounter++;
                            }
                            else
                                cFolderCounter = 1;
                            cDirectoryTrace = cCurrentDirectory;
                        }
                        else
                        {
                            cFolderCounter = cFile;
                        }

                        // Because this call is awaited, files are converted one at a time.
                        // srcFoldersList is read at the same index, so it needs at least as many
                        // entries as srcMboxFiles.
                        await ReadFolderStructure(cFolderCounter, 20, null, strRoot, srcFoldersList[cFile].ToString(), "", null, null, null, null, srcMboxFiles[cFile].ToString());

                        strFile = null;
                        strRoot = null;
                        strSubFolder = null;
                        cCurrentDirectory = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged against its folder entry, and the loop
                        // goes on with the next file.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[cFile] + " : " + ex.Message);
                    }
                }

                string cMessage;
                if (migrationCancel)
                    cMessage = "Conversion stopped.";
                else
                    cMessage = "Conversion completed.";
                cMessage = cMessage + " Output folder: " + TxtFinalPath.Text.Trim();
                try
                {
                    string cLogLine = "Output folder: " + TxtFinalPath.Text.Trim();
                    WriteMigrationLogFile_Entry(cLogLine);
                    if (migrationCancel)
                        WriteMigrationLogFile_Entry("Conversion stopped by user.");
                    else
                        WriteMigrationLogFile_Entry("Conversion finished.");
                    cLogLine = null;
                }
                catch { }

                // The output path is read here, before the buttons are reset and the message boxes
                // are shown, and is opened in Explorer at the end.
                string cOutputFolder = TxtFinalPath.Text;
                ResetWizardButtons();
                TopMostMessageBox.Show(cMessage, strAppTitle);
                if (bErrorsFound)
                {
                    cMessage = "Please check the log file for details.";
                    TopMostMessageBox.Show(cMessage, strAppTitle);
                }

                // Log.txt under strMigrationLogPath is opened only if it exists, and the output
                // folder only if it exists.
                string cLogFile = strMigrationLogPath + @"\Log.txt";
                if (File.Exists(cLogFile))
                    Process.Start("explorer.exe", cLogFile);
                if (Directory.Exists(cOutputFolder))
                    Process.Start("explorer.exe", cOutputFolder);

                cDirectoryTrace = null;
                cMessage = null;
                cOutputFolder = null;
                cLogFile = null;
            }
            catch (Exception ex)
            {
                // Any failure outside the per-file handler, including in the closing report, ends
                // here with only its message shown.
                MessageBox.Show(ex.Message);
            }
		}
	}
}
