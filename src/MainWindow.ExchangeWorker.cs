/*
 * Walks the list of source mailbox files, recreates each file's folder path under the output
 * directory typed in TxtFinalPath, and awaits ReadFolderStructure once per file. srcMboxFiles and
 * srcFoldersList are read at the same index, so they must stay parallel and equal in length.
 * migrationCancel is checked before each file, and a failing file sets bErrorsFound and is logged
 * while the loop goes on. After the loop it writes closing log entries, resets the wizard buttons,
 * shows completion messages, and opens the log file and output folder in Explorer when they exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace WLMMigrator
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Conversion
        /// <summary>
        /// Being async void, callers cannot await it, so the outer try shows any escaping error in
        /// a message box instead.
        /// </summary>
        private async void GotoConversion()
        {
            try
            {
                int intSourceDirLength = strSourceDirectory.Length;
                string strPreviousFolder = string.Empty;
                int intFolderCounter = 0;
                for (int index = 0; index < srcMboxFiles.Count; index += 1)
                {
                    try
                    {
                        if (migrationCancel)
                            break;
                        try
                        {
                            if (gblSourceDirectory.Length == 0)
                            {
                                // Searching from index 3 skips a drive prefix such as "C:\", so
                                // "C:\Mail\Inbox\a.mbx" gives 7 and a source root of "C:\Mail";
                                // with no further separator the drive root "C:\" (length 3) is
                                // used. This runs for every file while gblSourceDirectory is
                                // empty.
                                int MyIndex = srcMboxFiles[index].ToString().IndexOf(@"\", 3);
                                if (MyIndex != -1)
                                {
                                    String srcFilePath = srcMboxFiles[index].ToString().Substring(0, MyIndex);
                                    strSourceDirectory = srcFilePath;
                                    intSourceDirLength = strSourceDirectory.Length;
                                    srcFilePath = null;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[index].ToString().Substring(0, 3);
                                    intSourceDirLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strFileName = string.Empty;
                        int indexSourceFilePath = srcMboxFiles[index].ToString().LastIndexOf('\\');
                        if (indexSourceFilePath != -1)
                        {
                            strFileName = srcMboxFiles[index].ToString().Substring(indexSourceFilePath + 1);

                            currentFolderDisplay = srcMboxFiles[index].ToString().Substring(0, indexSourceFilePath);

                            // Long folder paths keep only their last 40 characters behind a "...\"
                            // prefix, so a 55-character path loses its first 15 and becomes 44
                            // characters.
                            string strTemp = currentFolderDisplay;
                            if (strTemp.Length > 40)
                            {
                                strTemp = strTemp.Remove(0, strTemp.Length - 40);
                                strTemp = "...\\" + strTemp;
                            }
                            currentFolderDisplay = strTemp;
                            int indexFileName = strFileName.ToString().LastIndexOf('.');
                            if (indexFileName != -1)
                                strFileName = strFileName.ToString().Substring(0, indexFileName);
                        }

                        string strRootDropDirName = string.Empty;
                        string strDropDirName = string.Empty;

                        // The output root is named after the last segment of the source root, so
                        // "C:\Mail" gives TxtFinalPath\Mail; directory creation errors here are
                        // swallowed.
                        indexSourceFilePath = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (indexSourceFilePath != -1)
                        {
                            strDropDirName = strSourceDirectory.ToString().Substring(indexSourceFilePath + 1);
                            strRootDropDirName = strDropDirName;
                            try
                            {
                                strRootDropDirName = TxtFinalPath.Text + @"\" + strRootDropDirName;
                                if (!System.IO.Directory.Exists(strRootDropDirName))
                                {
                                    System.IO.Directory.CreateDirectory(strRootDropDirName);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strRootDropDirName = TxtFinalPath.Text;
                        }

                        // Without this adjustment a drive root would cut one character too many:
                        // for "C:\Mail\a.mbx", Substring(4) gives "ail\a.mbx", while Substring(3)
                        // keeps "Mail\a.mbx".
                        if (intSourceDirLength == 3)//Drive treated as Exchange root
                            intSourceDirLength = 2;//Minus one so that Exchange root folder name will be included

                        if (intSourceDirLength + 1 < srcMboxFiles[index].ToString().Length)
                        {
                            // Relative path below the source root, for example "Inbox\Sub\a.mbx"
                            // when the root is "C:\Mail" (length 7, so Substring(8)).
                            string strRelativePath = srcMboxFiles[index].ToString().Substring(intSourceDirLength + 1);
                            indexSourceFilePath = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (indexSourceFilePath != -1)
                            {
                                // Peels one directory segment per pass, appending it to
                                // strRootDropDirName and creating it if missing, so
                                // "Inbox\Sub\a.mbx" creates Root\Inbox and then Root\Inbox\Sub;
                                // the last segment has no separator and ends the loop, so the file
                                // name never becomes a folder.
                                while (indexSourceFilePath != -1)
                                {
                                    indexSourceFilePath = strRelativePath.IndexOf('\\');
                                    if (indexSourceFilePath != -1)
                                    {
                                        String strTemp = strRelativePath.Substring(0, indexSourceFilePath);
                                        if (!System.IO.Directory.Exists(strRootDropDirName + @"\" + strTemp))
                                        {
                                            strRootDropDirName = strRootDropDirName + @"\" + strTemp;
                                            System.IO.Directory.CreateDirectory(strRootDropDirName);
                                        }
                                        else
                                            strRootDropDirName = strRootDropDirName + @"\" + strTemp;
                                        strRelativePath = strRelativePath.Remove(0, indexSourceFilePath + 1);
                                        strTemp = null;
                                    }
                                    else
                                        break;
                                }
                            }
                            strRelativePath = null;
                        }

                        string strCurrentFolder = string.Empty;
                        int indexCurrentFolder = srcMboxFiles[index].ToString().LastIndexOf('\\');
                        if (indexCurrentFolder != -1)
                        {
                            strCurrentFolder = srcMboxFiles[index].ToString().Substring(0, indexCurrentFolder);
                            // Counts consecutive files that share a parent folder, starting at 1
                            // on the first file and resetting to 1 when the folder changes:
                            // folders A, A, B give 1, 2, 1.
                            if (strCurrentFolder == strPreviousFolder || strPreviousFolder.Length == 0)
                            {
                                intFolderCounter++;
                            }
                            else
                            {
                                intFolderCounter = 1;
                            }
                            strPreviousFolder = strCurrentFolder;
                        }
                        else
                        {
                            // A path without any separator falls back to the loop index as its
                            // counter.
                            intFolderCounter = index;
                        }

                        // Hands the computed counter, the mirrored output folder, the matching
                        // srcFoldersList entry and the source file path to ReadFolderStructure;
                        // the remaining arguments are passed empty or null.
                        await ReadFolderStructure(intFolderCounter, 16, null, strRootDropDirName, srcFoldersList[index].ToString(), "", null, null, null, null, srcMboxFiles[index].ToString());

                        strFileName = null;
                        strRootDropDirName = null;
                        strDropDirName = null;
                        strCurrentFolder = null;
                    }
                    catch (Exception ex)
                    {
                        // The flag is only read after the loop, to show one extra warning rather
                        // than stopping the run.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[index] + " : " + ex.Message);
                    }
                }

                // Chooses the cancelled or completed wording by the same migrationCancel flag that
                // ends the loop.
                string strCompleteMessage = migrationCancel ? EseView.Language.GetString(MyIds.String_1) : EseView.Language.GetString(MyIds.String_2);

                strCompleteMessage = strCompleteMessage + " " + this.TxtFinalPath.Text.Trim();

                try
                {
                    // Logging of the summary is best effort; failures here are ignored so the
                    // completion messages still appear.
                    string strLogFilePath = EseView.Language.GetString(MyIds.String_1605) + this.TxtFinalPath.Text.Trim();

                    WriteMigrationLogFile_Entry(strLogFilePath);

                    if (migrationCancel)
                        WriteMigrationLogFile_Entry(EseView.Language.GetString(MyIds.String_1606));
                    else
                        WriteMigrationLogFile_Entry(EseView.Language.GetString(MyIds.String_1607));

                    strLogFilePath = null;
                }
                catch { }

                // The output directory is read from the text box here so the same value can be
                // opened in Explorer at the end.
                string strOutputDir = this.TxtFinalPath.Text;

                ResetWizardButtons();

                TopMostMessageBox.Show(strCompleteMessage, strAppTitle);
                if (bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", strAppTitle);


                // Shown in addition to the completion message when blnNoItemsMigrated is set.
                if (blnNoItemsMigrated)
                {
                    strCompleteMessage = EseView.Language.GetString(MyIds.String_1665);
                    TopMostMessageBox.Show(strCompleteMessage, strAppTitle);
                }

                // The log file path is strMigrationLogPath joined directly with a localized
                // string, without a separator being added.
                string strLogMsg = strMigrationLogPath + EseView.Language.GetString(MyIds.String_1594);

                if (System.IO.File.Exists(strLogMsg))
                {
                    // Process.Start can return null, so the null-conditional Dispose covers that;
                    // disposing only releases the process handle and does not wait for Explorer.
                    Process proc = Process.Start("explorer.exe", strLogMsg);
                    proc?.Dispose();
                }
                if (System.IO.Directory.Exists(strOutputDir))
                {
                    Process proc1 = Process.Start("explorer.exe", strOutputDir);
                    proc1?.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any error outside the per-file handling ends up here, so the summary messages
                // and Explorer windows are skipped.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
