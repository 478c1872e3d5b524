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
		private async void IBMCloudWorkerThreadFunction()
		{
            try
            {
                string tempPath;
                int sourceLength = this.strSourceDirectory.Length;

                string searchfolder;
                searchfolder = string.Empty;
                int folderserahcdID = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.migrationCancel) break;
                        try
                        {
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


                        int str0sLastPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (str0sLastPos != -1)
                        {
                            searchFileName = this.srcMboxFiles[i].ToString().Substring(str0sLastPos + 1);
                            this.currentFolderDisplay = this.srcMboxFiles[i].ToString().Substring(0, str0sLastPos);
                            string sPath = this.currentFolderDisplay;
                            if (sPath.Length > 40)
                            {
                                sPath = sPath.Remove(0, sPath.Length - 40);
                                sPath = "...\\" + sPath;
                            }
                            this.currentFolderDisplay = sPath;
                            str0sLastPos = searchFileName.ToString().LastIndexOf('.');
                            if (str0sLastPos != -1) searchFileName = searchFileName.ToString().Substring(0, str0sLastPos);
                            sPath = null;
                        }



                        string strFoldername;
                        strFoldername = string.Empty;
                        string strFileName = string.Empty;
                        str0sLastPos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        DirectoryInfo dsfsdf;
                        if (str0sLastPos != -1)
                        {
                            strFileName = this.strSourceDirectory.ToString().Substring(str0sLastPos + 1);
                            strFoldername = strFileName;
                            strFoldername = TxtFinalPath.Text + "\\" + strFileName + "\\";

                            if (!Directory.Exists(strFoldername))
                            {
                                dsfsdf = Directory.CreateDirectory(strFoldername);
                                this.mboxOutputFileName = TxtFinalPath.Text + "\\" + strFileName + ".mbox"; 
                                if (!File.Exists(this.mboxOutputFileName))
                                {
                                    if (this.mboxWriter != null)
                                    {
                                        mboxWriter.Dispose();
                                        mboxWriter = null;
                                    }
                                    mboxWriter = new MboxrdStorageWriter(this.mboxOutputFileName, false);
                                }

                                dsfsdf = null;
                            }
                        }
                        else
                        {
                            strFoldername = TxtFinalPath.Text;
                        }

                        if (sourceLength == 3) sourceLength = 2;
                        if (sourceLength + 1 < this.srcMboxFiles[i].ToString().Length)
                        {
                            string strPath;
                            strPath = this.srcMboxFiles[i].ToString().Substring(sourceLength + 1);
                            str0sLastPos = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (str0sLastPos != -1)
                            {
                                while (str0sLastPos != -1)
                                {
                                    str0sLastPos = strPath.IndexOf('\\');
                                    if (str0sLastPos != -1)
                                    {
                                        tempPath = strPath.Substring(0, str0sLastPos);
                                        if (!Directory.Exists(strFoldername + "\\" + tempPath))
                                        {
                                            string mboxPath = strFoldername + "\\" + tempPath;
                                            strFoldername = strFoldername + "\\" + tempPath + "\\";
                                            dsfsdf = Directory.CreateDirectory(strFoldername);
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
                                            dsfsdf = null;
                                        }
                                        else strFoldername = strFoldername + "\\" + tempPath;

                                        strPath = strPath.Remove(0, str0sLastPos + 1);
                                        tempPath = null;
                                    }
                                    else break;
                                }
                            }
                            strPath = null;
                        }



                        string currentDirectory;
                        currentDirectory = string.Empty;

                        str0sLastPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (str0sLastPos != -1) {
                            currentDirectory = this.srcMboxFiles[i].ToString().Substring(0, str0sLastPos);
                            if (currentDirectory == searchfolder || searchfolder.Length == 0) folderserahcdID++; else folderserahcdID = 1;
                            searchfolder = currentDirectory;
                        }
                        else folderserahcdID = i;



                        await this.ReadFolderStructure(folderserahcdID, 12, null, strFoldername, this.srcFoldersList[i].ToString(), "", null, null, null, null, this.srcMboxFiles[i].ToString());

                        searchFileName = null;
                        strFoldername = null;
                        strFileName = null;
                        currentDirectory = null;
                    }
                    catch (Exception ex)
                    {
                        this.bErrorsFound = true;
                        this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[i] + " : " + ex.Message);
                    }

                }

                if (this.mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }

                string strResult;
                if (this.migrationCancel == true) strResult = "The migration was stopped before all folders were migrated."; else strResult = "変換成功:";

                string strDestPath;
                strDestPath = this.TxtFinalPath.Text.Trim();
                if (this.CURRENT_IMPORT_TYPE == 26) strResult = strResult + " "+ strDestPath;
                else strResult = strResult + " " + strDestPath;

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

                this.ResetWizardButtons();

                DialogResult dr = TopMostMessageBox.Show(strResult, this.strAppTitle);
                if (this.bErrorsFound)
                    TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", this.strAppTitle);

                if (this.g_gmailArray==true)
                {
                    string exe = "Complementary tool for conversion results check box.";
                    DialogResult smka = TopMostMessageBox.Show(exe, this.strAppTitle);
                }


                string logFile;
                logFile = this.strMigrationLogPath + "\\MigrationErrors.log";

                if (File.Exists(logFile))
                {
                    Process prr = Process.Start("explorer.exe", logFile);
                }

                if (Directory.Exists(DestPath))
                {
                    Process pr = Process.Start("explorer.exe", DestPath);

                }

                searchfolder = null;
                strResult = null;
                strDestPath = null;
                DestPath = null;
                logFile = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

    }
}
