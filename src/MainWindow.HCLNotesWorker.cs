/*
 * Converts each source mailbox file listed in srcMboxFiles one at a time, recreating its folder
 * path under the output directory from TxtFinalPath before handing it to ReadFolderStructure. When
 * gblSourceDirectory is empty, the source root is worked out again from each file's own path.
 * srcMboxFiles and srcFoldersList are read at the same index, so they must line up entry for
 * entry. A failure on one file is logged, sets bErrorsFound and lets the loop go on to the next
 * file. Afterwards it logs the output path, resets the wizard, shows a completion or stop message
 * and opens the log and output folder in Explorer.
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
        /// The method is async void, so callers cannot await it or catch its exceptions; the outer
        /// try/catch is the last place an error can be handled.
        /// </summary>
        private async void HCLNotesWorkerThreadFunction()
        {
            try
            {
                // Number of leading characters cut from each file path to get its path relative to
                // the source root.
                int intSourceDirLength = strSourceDirectory.Length;
                string strPrevFolder = string.Empty;
                int intFolderCounter = 0; //used to add extra identifier in case if we have 2 seprate profiles with same name
                for (int intCounter = 0; intCounter < srcMboxFiles.Count; intCounter++)
                {
                    try
                    {
                        // Cancellation is checked only between files, so the file already being
                        // converted finishes first.
                        if (migrationCancel)
                            break;

                        try
                        {
                            if (gblSourceDirectory.Length == 0)
                            {
                                // The search starts at index 3 to skip a drive root. For
                                // "C:\Mail\Inbox\a.mbox" the first backslash at or after index 3
                                // is at 7, giving the root "C:\Mail" with length 7; with no
                                // further backslash the root is just "C:\".
                                int intLastIndex = srcMboxFiles[intCounter].ToString().IndexOf(@"\", 3);
                                if (intLastIndex != -1)
                                {
                                    string strSubPath = srcMboxFiles[intCounter].ToString().Substring(0, intLastIndex);
                                    strSourceDirectory = strSubPath;
                                    intSourceDirLength = strSourceDirectory.Length;
                                    strSubPath = null;
                                   
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[intCounter].ToString().Substring(0, 3);
                                    intSourceDirLength = strSourceDirectory.Length;
                                }


                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        // strFileName ends up as the bare file name without extension, and
                        // currentFolderDisplay as the parent folder.
                        int intPos = srcMboxFiles[intCounter].ToString().LastIndexOf('\\');

                        if (intPos != -1)
                        {
                            strFileName = srcMboxFiles[intCounter].ToString().Substring(intPos + 1);
                            currentFolderDisplay = srcMboxFiles[intCounter].ToString().Substring(0, intPos);
                            string strShortPath = currentFolderDisplay;

                            //trim long path
                            if (strShortPath.Length > 40)
                            {
                                // Keeps only the last 40 characters and adds "...". A 50-character
                                // path becomes a 43-character string.
                                strShortPath = strShortPath.Remove(0, (strShortPath.Length - 40));
                                strShortPath = "..." + strShortPath;
                            }

                            currentFolderDisplay = strShortPath;
                            //trim extn
                            intPos = strFileName.ToString().LastIndexOf('.');
                            if (intPos != -1)
                                strFileName = strFileName.ToString().Substring(0, intPos);
                            strShortPath = null;
                        }


                        string strTargetFolder = string.Empty;
                        string strSourceFolderName = string.Empty;
                        // The target is the output path plus the last segment of the source root.
                        // "C:\Mail" gives "<output>\Mail". For a drive root such as "C:\" the
                        // segment is empty, and the target becomes the output path with a trailing
                        // backslash.
                        intPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSourceFolderName = strSourceDirectory.ToString().Substring(intPos + 1);
                            strTargetFolder = strSourceFolderName;

                            try //create target profile directory
                            {
                                strTargetFolder = TxtFinalPath.Text + @"\" + strTargetFolder;
                                if (!System.IO.Directory.Exists(strTargetFolder))
                                {
                                    System.IO.Directory.CreateDirectory(strTargetFolder);
                                }
                            }
                            catch { }

                        }
                        else
                            strTargetFolder = TxtFinalPath.Text;

                        //strSourceDirectory.Length will always be 3 for Drive which should not be included in full path
                        //example C:\Program Files - ( 3 char for C:\ ) if you want complete path then deduct 3 - i.e. intSourceDirLength - 3
                        //Substing(intSourceDirLength + 1) will give you exact immediate next directory after which all directories should be coppied

                        if (intSourceDirLength == 3)
                            intSourceDirLength = 2;

                                // Cuts the root and its separator from the path. With root
                                // "C:\Mail" (length 7), "C:\Mail\Inbox\a.mbox" gives
                                // "Inbox\a.mbox". A drive root's length was lowered from 3 to 2
                                // above, so the cut starts right after "C:\".
                                if ((intSourceDirLength + 1) < srcMboxFiles[intCounter].ToString().Length)
                                {
                                    string strRelativePath = srcMboxFiles[intCounter].ToString().Substring(intSourceDirLength + 1);


                                    intPos = strSourceDirectory.ToString().LastIndexOf('\\');
                                    if (intPos != -1)//all 3 directories are selected
                                    {
                                        // Each segment before a backslash is added to
                                        // strTargetFolder and created if it is missing. Once only
                                        // the file name is left, the loop stops. "Inbox\a.mbox"
                                        // turns "<output>\Mail" into "<output>\Mail\Inbox".
                                        while (intPos != -1)
                                        {
                                            intPos = strRelativePath.IndexOf('\\');
                                            if (intPos != -1)
                                            {
                                                string strDirName = strRelativePath.Substring(0, intPos);
                                                if (!System.IO.Directory.Exists(strTargetFolder + @"\" + strDirName))
                                                {
                                                    strTargetFolder = strTargetFolder + @"\" + strDirName;
                                                    System.IO.Directory.CreateDirectory(strTargetFolder);
                                                }
                                                else
                                                    strTargetFolder = strTargetFolder + @"\" + strDirName;
                                                strRelativePath = strRelativePath.Remove(0, (intPos + 1));
                                                strDirName = null;

                                            }
                                            else
                                                break;

                                        }
                                    }
                                    strRelativePath = null;

                                }

                        string strCurrentFolder = string.Empty;
                        // intFolderCounter counts consecutive files in the same parent folder and
                        // goes back to 1 when the folder changes. Files in A, A and B get 1, 2 and
                        // 1. A path with no backslash uses the loop index instead.
                        int intLastSlash = srcMboxFiles[intCounter].ToString().LastIndexOf('\\');
                        if (intLastSlash != -1)
                        {
                            strCurrentFolder = srcMboxFiles[intCounter].ToString().Substring(0, intLastSlash);
                            if (strCurrentFolder == strPrevFolder || strPrevFolder.Length == 0)
                                intFolderCounter++;
                            else
                                intFolderCounter = 1;
                            strPrevFolder = strCurrentFolder;
                        }
                        else
                            intFolderCounter = intCounter;

                        // Awaiting the call makes the files convert one after another, each into
                        // the folder built above.
                        await ReadFolderStructure(intFolderCounter, 2, null, strTargetFolder, srcFoldersList[intCounter].ToString(), "", null, null, null, null, srcMboxFiles[intCounter].ToString());

                    strFileName = null;
                    strTargetFolder = null;
                    strSourceFolderName = null;
                    strCurrentFolder = null;
                   
                }
                
                catch (Exception ex)
                {
                    // The failing entry is logged under its srcFoldersList name. The flag triggers
                    // the extra notice after the loop.
                    bErrorsFound = true;
                    WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[intCounter] + " : " + ex.Message);
                }

            }

			// The message depends on whether cancellation ended the loop. The output path is then
			// appended directly, with no separator.
			string strLogMsg;
			if(migrationCancel)
				strLogMsg = "The migration was stopped before all folders were migrated.\r\n";
			else
                strLogMsg = "EML to PST/MSG/RTF  Conversion Benefits?\r\nBINGO - Conversion Completed Successfully.\r\nNow Export your converted PST to any other email client that you want - Kids Play  It!";
			strLogMsg = strLogMsg + "" + TxtFinalPath.Text.Trim();

			try
			{
				// Writes the output path and then an empty line to the log; both branches write
				// the same entry.
				string strLogLine = "" + TxtFinalPath.Text.Trim();
				WriteMigrationLogFile_Entry(strLogLine);
				if(migrationCancel)
					WriteMigrationLogFile_Entry("");
				else
					WriteMigrationLogFile_Entry("");
				strLogLine = null;
			}
			catch { }

			// The output path is read before the wizard buttons are reset, so it can be opened in
			// Explorer at the end.
			string strTrackedPath = TxtFinalPath.Text;
			ResetWizardButtons();
			TopMostMessageBox.Show(strLogMsg, strAppTitle);

			if(bErrorsFound)
			{
				strLogMsg = "Some folders or messages were not migrated. See the migration log.";
				TopMostMessageBox.Show(strLogMsg, strAppTitle);
			}

			// The log file is opened only if it exists, and the output folder only if it exists.
			// Both paths are quoted so that spaces do not split the Explorer argument.
			string strLogPath = strMigrationLogPath + @"\MigrationLogFile.txt";

			if(File.Exists(strLogPath))
			{
				Process.Start("explorer.exe", "\"" + strLogPath + "\"");
			}
			if(Directory.Exists(strTrackedPath))
			{
				Process.Start("explorer.exe", "\"" + strTrackedPath + "\"");
			}

			strPrevFolder = null;
			strLogMsg = null;
			strTrackedPath = null;
			strLogPath = null;
            }
            catch (Exception ex)
            {
                // Catches anything that escapes the per-file handler, including errors from the
                // reporting steps above.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
