/*
 * Converts a list of mailbox source files into a tree of output folders and .mbox files under the
 * destination path in TxtFinalPath, then reports the outcome. For each file, it mirrors the file's
 * directory chain below the source root as output folders. Each newly created folder gets a
 * sibling .mbox file, and the shared mboxWriter field is switched to it. The file is then handed
 * to ReadFolderStructure together with a per-directory counter. After the loop, the last writer is
 * disposed, a summary is logged and shown, and the error log and destination folder are opened in
 * Explorer.
 */
#region Using directives
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Aspose.Email.Storage.Mbox;

#endregion

namespace WLMMigrator
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Being async void, any exception escaping this method could not be awaited by a caller,
		/// so the whole body sits inside a try whose catch shows the message instead.
		/// </summary>
		private async void IBMCloudWorkerThreadFunction()
		{
            try
            {
                string tempPath;
                int sourceLength = this.strSourceDirectory.Length;

                string previousFolder;
                previousFolder = string.Empty;
                int folderCounter = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is checked once per file; breaking here skips the remaining
                        // files but still runs the writer disposal and reporting after the loop.
                        if (this.migrationCancel) break;
                        try
                        {
                            // With no global source directory, the root is derived from each
                            // file's path in turn. It is the first backslash at index 3 or later,
                            // so "C:\Mail\Inbox\x.mbox" gives "C:\Mail". A path with no further
                            // backslash falls back to its first three characters, such as "C:\".
                            // Any failure here is swallowed and the previous root is kept.
                            if (this.gblSourceDirectory.Length == 0) {
                                int sLastPos = this.srcMboxFiles[i].ToString().IndexOf("\\", 3);

                                if(sLastPos != -1)
                                {
                                    string newPath = this.srcMboxFiles[i].ToString().Substring(0, sLastPos);
                                    this.strSourceDirectory = newPath;
                                    sourceLength = this.strSourceDirectory.Length;
                                    newPath = null;

                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceLength = this.strSourceDirectory.Length;
                                }
                            }
                        } catch{}

                        string searchFileName;
                        searchFileName = string.Empty;


                        // Splits the file path into its folder and its name without extension. The
                        // folder text used for display is cut to its last 40 characters and
                        // prefixed with "...\" when longer.
                        int slashPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashPos != -1)
                        {
                            searchFileName = this.srcMboxFiles[i].ToString().Substring(slashPos + 1);
                            this.currentFolderDisplay = this.srcMboxFiles[i].ToString().Substring(0, slashPos);
                            string sPath = this.currentFolderDisplay;
                            if (sPath.Length > 40)
                            {
                                sPath = sPath.Remove(0, sPath.Length - 40);
                                sPath = "...\\" + sPath;
                            }
                            this.currentFolderDisplay = sPath;
                            slashPos = searchFileName.ToString().LastIndexOf('.');
                            if (slashPos != -1) searchFileName = searchFileName.ToString().Substring(0, slashPos);
                            sPath = null;
                        }



                        string strFoldername;
                        strFoldername = string.Empty;
                        string strSourceFolderName = string.Empty;
                        // The last segment of the source root names the top output folder, so a
                        // root of "C:\Mail" gives "<dest>\Mail\" plus "<dest>\Mail.mbox". The
                        // writer is replaced only when that folder is first created and its .mbox
                        // does not yet exist, so later files reuse the open writer.
                        slashPos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (slashPos != -1)
                        {
                            strSourceFolderName = this.strSourceDirectory.ToString().Substring(slashPos + 1);
                            strFoldername = strSourceFolderName;
                            strFoldername = TxtFinalPath.Text + "\\" + strSourceFolderName + "\\";

                            if (!Directory.Exists(strFoldername))
                            {
                                Directory.CreateDirectory(strFoldername);
                                this.mboxOutputFileName = TxtFinalPath.Text + "\\" + strSourceFolderName + ".mbox"; 
                                if (!File.Exists(this.mboxOutputFileName))
                                {
                                    if (this.mboxWriter != null)
                                    {
                                        mboxWriter.Dispose();
                                        mboxWriter = null;
                                    }
                                    mboxWriter = new MboxrdStorageWriter(this.mboxOutputFileName, false);
                                }
                            }
                        }
                        else
                        {
                            strFoldername = TxtFinalPath.Text;
                        }

                        // For a drive root such as "C:\" (length 3), the length is lowered to 2 so
                        // that Substring(sourceLength + 1) starts at index 3, just past the
                        // backslash. Thus "C:\a\b.mbox" yields "a\b.mbox".
                        if (sourceLength == 3) sourceLength = 2;
                        if (sourceLength + 1 < this.srcMboxFiles[i].ToString().Length)
                        {
                            string strPath;
                            strPath = this.srcMboxFiles[i].ToString().Substring(sourceLength + 1);
                            slashPos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (slashPos != -1)
                            {
                                // Consumes the relative path one directory segment at a time until
                                // only the file name remains. For "Work\2020\a.mbox" it visits
                                // "Work" and then "2020". A segment whose folder is new gets that
                                // folder and a sibling "<segment>.mbox", and the writer switches
                                // to it. A segment that already exists only extends strFoldername.
                                while (slashPos != -1)
                                {
                                    slashPos = strPath.IndexOf('\\');
                                    if (slashPos != -1)
                                    {
                                        tempPath = strPath.Substring(0, slashPos);
                                        if (!Directory.Exists(strFoldername + "\\" + tempPath))
                                        {
                                            string mboxPath = strFoldername + "\\" + tempPath;
                                            strFoldername = strFoldername + "\\" + tempPath + "\\";
                                            Directory.CreateDirectory(strFoldername);
                                            this.mboxOutputFileName = mboxPath + ".mbox";

                                            if (!File.Exists(this.mboxOutputFileName))
                                            {
                                                if (mboxWriter != null)
                                                {
                                                    mboxWriter.Dispose();
                                                    mboxWriter = null;
                                                }
                                                mboxWriter = new MboxrdStorageWriter(this.mboxOutputFileName, false);
                                            }

                                            mboxPath = null;
                                        }
                                        else strFoldername = strFoldername + "\\" + tempPath;

                                        strPath = strPath.Remove(0, slashPos + 1);
                                        tempPath = null;
                                    }
                                    else break;
                                }
                            }
                            strPath = null;
                        }



                        string currentDirectory;
                        currentDirectory = string.Empty;

                        // folderCounter counts consecutive files in the same directory. The first
                        // file counts as 1 because previousFolder starts empty, and a change of
                        // directory restarts it at 1. A path without a backslash uses the loop
                        // index instead.
                        slashPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashPos != -1) {
                            currentDirectory = this.srcMboxFiles[i].ToString().Substring(0, slashPos);
                            if (currentDirectory == previousFolder || previousFolder.Length == 0) folderCounter++; else folderCounter = 1;
                            previousFolder = currentDirectory;
                        }
                        else folderCounter = i;



                        // Awaited per file, so files are processed strictly one after another. The
                        // computed output folder, the matching srcFoldersList entry and the source
                        // file path are passed along with the counter.
                        await this.ReadFolderStructure(folderCounter, 12, null, strFoldername, this.srcFoldersList[i].ToString(), "", null, null, null, null, this.srcMboxFiles[i].ToString());

                        searchFileName = null;
                        strFoldername = null;
                        strSourceFolderName = null;
                        currentDirectory = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged with its folder name and the loop moves
                        // on to the next file. The flag triggers the extra warning box at the end.
                        this.bErrorsFound = true;
                        this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[i] + " : " + ex.Message);
                    }

                }

                // Releases the writer still open for the last .mbox, whether the loop finished or
                // was cancelled.
                if (this.mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }

                string strResult;
                // The result text depends only on whether cancellation was requested; the
                // destination path is appended to it.
                if (this.migrationCancel == true) strResult = "The migration was stopped before all folders were migrated."; else strResult = "変換成功:";

                string strDestPath;
                strDestPath = this.TxtFinalPath.Text.Trim();
                if (this.CURRENT_IMPORT_TYPE == 26) strResult = strResult + " "+ strDestPath;
                else strResult = strResult + " " + strDestPath;

                // Summary log entries are best effort: a logging failure is ignored so the user
                // still gets the result messages.
                try
                {
                    string logTitle = "[Conversion Time: " + this.TxtFinalPath.Text.Trim();
                  this.WriteMigrationLogFile_Entry(logTitle);

                    if (this.migrationCancel == true) this.WriteMigrationLogFile_Entry("[Sender/Receiver Simple Applicable]"); else this.WriteMigrationLogFile_Entry("[Sender/Receiver Possible to Apply Normal]");

                }
                catch (Exception ex) {
                }

                string DestPath;
                DestPath = this.TxtFinalPath.Text;

                // Restores the wizard buttons before the modal message boxes appear.
                this.ResetWizardButtons();

                TopMostMessageBox.Show(strResult, this.strAppTitle);
                if (this.bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", this.strAppTitle);

                if (this.g_gmailArray==true)
                {
                    string message = "Complementary tool for conversion results check box.";
                    TopMostMessageBox.Show(message, this.strAppTitle);
                }


                string logFile;
                logFile = this.strMigrationLogPath + "\\MigrationErrors.log";

                // Opens the error log in Explorer only if one was written, then opens the
                // destination folder if it exists.
                if (File.Exists(logFile))
                {
                    Process.Start("explorer.exe", logFile);
                }

                if (Directory.Exists(DestPath))
                {
                    Process.Start("explorer.exe", DestPath);

                }

                previousFolder = null;
                strResult = null;
                strDestPath = null;
                DestPath = null;
                logFile = null;
            }
            catch (Exception ex)
            {
                // Last-resort handler for anything outside the per-file catch, including failures
                // while reporting.
                MessageBox.Show(ex.Message);
            }

        }

    }
}
