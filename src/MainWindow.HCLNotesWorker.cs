using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private async void HCLNotesWorkerThreadFunction()
        {
            try
            {
                int intOutLookPos = strSourceDirectory.Length;
                string strPrevProfile = string.Empty;
                int intProfileCounter = 0; //used to add extra identifier in case if we have 2 seprate profiles with same name
                for (int intCounter = 0; intCounter < srcMboxFiles.Count; intCounter++)
                {
                    try
                    {
                        if (migrationCancel)
                            break;

                        try
                        {
                            if (gblSourceDirectory.Length == 0)
                            {
                                int intLastIndex = srcMboxFiles[intCounter].ToString().IndexOf(@"\", 3);
                                if (intLastIndex != -1)
                                {
                                    string strSubPath = srcMboxFiles[intCounter].ToString().Substring(0, intLastIndex);
                                    strSourceDirectory = strSubPath;
                                    intOutLookPos = strSourceDirectory.Length;
                                    strSubPath = null;
                                   
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[intCounter].ToString().Substring(0, 3);
                                    intOutLookPos = strSourceDirectory.Length;
                                }


                            }
                        }
                        catch { }

                        string strLST_Name = string.Empty;
                        int intLST_Pos = srcMboxFiles[intCounter].ToString().LastIndexOf('\\');

                        if (intLST_Pos != -1)
                        {
                            strLST_Name = srcMboxFiles[intCounter].ToString().Substring(intLST_Pos + 1);
                            currentFolderDisplay = srcMboxFiles[intCounter].ToString().Substring(0, intLST_Pos);
                            string strTempLST_Path = currentFolderDisplay;

                            //trim long path
                            if (strTempLST_Path.Length > 40)
                            {
                                strTempLST_Path = strTempLST_Path.Remove(0, (strTempLST_Path.Length - 40));
                                strTempLST_Path = "..." + strTempLST_Path;
                            }

                            currentFolderDisplay = strTempLST_Path;
                            //trim extn
                            intLST_Pos = strLST_Name.ToString().LastIndexOf('.');
                            if (intLST_Pos != -1)
                                strLST_Name = strLST_Name.ToString().Substring(0, intLST_Pos);
                            strTempLST_Path = null;
                        }


                        string strTargetProfilePath = string.Empty;
                        string strTargetProfileName = string.Empty;
                        intLST_Pos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (intLST_Pos != -1)
                        {
                            strTargetProfileName = strSourceDirectory.ToString().Substring(intLST_Pos + 1);
                            strTargetProfilePath = strTargetProfileName;

                            try //create target profile directory
                            {
                                strTargetProfilePath = TxtFinalPath.Text + @"\" + strTargetProfilePath;
                                if (!System.IO.Directory.Exists(strTargetProfilePath))
                                {
                                    System.IO.Directory.CreateDirectory(strTargetProfilePath);
                                }
                            }
                            catch { }

                        }
                        else
                            strTargetProfilePath = TxtFinalPath.Text;

                        //strSourceDirectory.Length will always be 3 for Drive which should not be included in full path
                        //example C:\Program Files - ( 3 char for C:\ ) if you want complete path then deduct 3 - i.e. intOutLookPos - 3
                        //Substing(intOutLookPos + 1) will give you exact immediate next directory after which all directories should be coppied

                        if (intOutLookPos == 3)
                            intOutLookPos = 2;

                                if ((intOutLookPos + 1) < srcMboxFiles[intCounter].ToString().Length)
                                {
                                    string strPst_Path = srcMboxFiles[intCounter].ToString().Substring(intOutLookPos + 1);


                                    intLST_Pos = strSourceDirectory.ToString().LastIndexOf('\\');
                                    if (intLST_Pos != -1)//all 3 directories are selected
                                    {
                                        while (intLST_Pos != -1)
                                        {
                                            intLST_Pos = strPst_Path.IndexOf('\\');
                                            if (intLST_Pos != -1)
                                            {
                                                string strDirName = strPst_Path.Substring(0, intLST_Pos);
                                                if (!System.IO.Directory.Exists(strTargetProfilePath + @"\" + strDirName))
                                                {
                                                    strTargetProfilePath = strTargetProfilePath + @"\" + strDirName;
                                                    System.IO.Directory.CreateDirectory(strTargetProfilePath);
                                                }
                                                else
                                                    strTargetProfilePath = strTargetProfilePath + @"\" + strDirName;
                                                strPst_Path = strPst_Path.Remove(0, (intLST_Pos + 1));
                                                strDirName = null;

                                            }
                                            else
                                                break;

                                        }
                                    }
                                    strPst_Path = null;

                                }

                        string strProfileDirectory = string.Empty;
                        int intLastSlash = srcMboxFiles[intCounter].ToString().LastIndexOf('\\');
                        if (intLastSlash != -1)
                        {
                            strProfileDirectory = srcMboxFiles[intCounter].ToString().Substring(0, intLastSlash);
                            if (strProfileDirectory == strPrevProfile || strPrevProfile.Length == 0)
                                intProfileCounter++;
                            else
                                intProfileCounter = 1;
                            strPrevProfile = strProfileDirectory;
                        }
                        else
                            intProfileCounter = intCounter;

                        await ReadFolderStructure(intProfileCounter, 2, null, strTargetProfilePath, srcFoldersList[intCounter].ToString(), "", null, null, null, null, srcMboxFiles[intCounter].ToString());

                    strLST_Name = null;
                    strTargetProfilePath = null;
                    strTargetProfileName = null;
                    strProfileDirectory = null;
                   
                }
                
                catch (Exception ex)
                {
                    bErrorsFound = true;
                    WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[intCounter] + " : " + ex.Message);
                }

            }

			string strLogMsg;
			if(migrationCancel)
				strLogMsg = "The migration was stopped before all folders were migrated.\r\n";
			else
                strLogMsg = "EML to PST/MSG/RTF  Conversion Benefits?\r\nBINGO - Conversion Completed Successfully.\r\nNow Export your converted PST to any other email client that you want - Kids Play  It!";
			strLogMsg = strLogMsg + "" + TxtFinalPath.Text.Trim();

			try
			{
				string strLogLine = "" + TxtFinalPath.Text.Trim();
				WriteMigrationLogFile_Entry(strLogLine);
				if(migrationCancel)
					WriteMigrationLogFile_Entry("");
				else
					WriteMigrationLogFile_Entry("");
				strLogLine = null;
			}
			catch { }

			string strTrackedPath = TxtFinalPath.Text;
			ResetWizardButtons();
			TopMostMessageBox.Show(strLogMsg, strAppTitle);

			if(bErrorsFound)
			{
				strLogMsg = "Some folders or messages were not migrated. See the migration log.";
				TopMostMessageBox.Show(strLogMsg, strAppTitle);
			}

			string strLogPath = strMigrationLogPath + @"\MigrationLogFile.txt";

			if(File.Exists(strLogPath))
			{
				Process.Start("explorer.exe", "\"" + strLogPath + "\"");
			}
			if(Directory.Exists(strTrackedPath))
			{
				Process.Start("explorer.exe", "\"" + strTrackedPath + "\"");
			}

			strPrevProfile = null;
			strLogMsg = null;
			strTrackedPath = null;
			strLogPath = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
