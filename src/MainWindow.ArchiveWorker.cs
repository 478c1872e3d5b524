/*
 * Runs a migration on a background path: it copies a set of source mailbox files into a fixed
 * folder layout under the export folder, zips the result and reports the outcome. It first writes
 * the configuration and system files that are missing, then walks srcMboxFiles in order. For each
 * file it rebuilds the source subfolder path under the Mail folder and awaits ReadFolderStructure,
 * so files are converted one after another. Then it zips the export folder next to itself, deletes
 * the folder if the zip succeeded, writes log entries, shows summary messages and opens the error
 * log and output folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Chilkat;
using Aspose.Email;
using CalvaRaOPIM_WLMMigrator;
using CalvaRaOPIM;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private async void Fol_PSTandMSGWorkerThreadFunction()
        {
            int nCount;
            int nFileNamebase;
            string strDestDirectory;
            bool bFileCreated;
            string strTemp;
            string strLogFileName;
            // The writers are set back to null after each Close, so these locals only hold a
            // stream while a file is being written.
            StreamWriter sw = null;
            FileStream fs = default;
            FileStream fs1 = default;
            int nPos;
            string strFolder = "";
            string strRemainingString;
            int nSplit=0;

            try
            {
                // nCount is the length of the source root; later it is used as the offset where
                // the path relative to that root begins.
                nCount = strSourceDirectory.Length;
                string strPrevFolder = String.Empty;
                int nCurrFolCount = 0; // Current Folder count used to add to Destination folder, "If right click folder" functionality
                strDestDirectory = TxtFinalPath.Text;
                // The configuration file is written from the embedded resource only when it is
                // absent, so a rerun into the same export folder keeps the existing copy.
                if (!File.Exists(strDestDirectory + "\\archive.cfg"))
                {

                    sw = new StreamWriter(strDestDirectory + "\\archive.cfg");
                    sw.Write(Properties.Resources.Archive);
                    sw.Flush();
                    sw.Close();
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestDirectory + "\\archive.cfg", OPIMType.Text);
                    sw = null;
                }
                strDestDirectory = strDestDirectory + "\\0_syst";
                if (!System.IO.Directory.Exists(strDestDirectory))
                {
                    System.IO.Directory.CreateDirectory(strDestDirectory);
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestDirectory, OPIMType.Directory);
                }
                // Whether .info is written depends on the presence of a file whose name comes from
                // an encoded string, not on .info itself.
                strLogFileName = strDestDirectory + "\\" + EncodedStrings.Get(53809);
                if (!File.Exists(strLogFileName))
                {
                    fs = new FileStream(strDestDirectory + "\\.info", FileMode.Create, FileAccess.Write);
                    fs.Write(Properties.Resources.Info, 0, Properties.Resources.Info.Length);
                    fs.Close();
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestDirectory + "\\.info", OPIMType.Info);
                    fs = null;
                }
                strLogFileName = strDestDirectory + "\\" + EncodedStrings.Get(37260);
                if (!File.Exists(strLogFileName))
                {
                    fs1 = new FileStream(strDestDirectory + "\\pkginfo", FileMode.Create, FileAccess.Write);
                    fs1.Write(Properties.Resources.PkgInfo, 0, Properties.Resources.PkgInfo.Length);
                    fs1.Close();
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestDirectory + "\\pkginfo", OPIMType.PkgInfo);
                    fs1 = null;
                }

                // strDestDirectory still points at 0_syst here, so it is rebuilt from the export
                // path to make Mail the root for all mailbox output.
                strDestDirectory = TxtFinalPath.Text;
                strDestDirectory = strDestDirectory + "\\Mail";
                if (!System.IO.Directory.Exists(strDestDirectory))
                {
                    System.IO.Directory.CreateDirectory(strDestDirectory);
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestDirectory, OPIMType.Directory);
                }

                // srcMboxFiles and srcFoldersList are read with the same index, so they must hold
                // entries in matching order. Cancellation is checked only at the start of each
                // pass, so a file already being migrated finishes first.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (migrationCancel)
                            break;
                        try
                        {
                            // Only when no global source folder is set does each file get its own
                            // root; otherwise strSourceDirectory keeps its earlier value. For
                            // D:\Mail\Inbox\a.mbx the search from index 3 finds the slash at 7,
                            // giving root D:\Mail and nCount 7; for D:\a.mbx no slash follows,
                            // giving root D:\ and nCount 3.
                            if (gblSourceDirectory.Length == 0)
                            {
                                int nIndex = srcMboxFiles[i].ToString().IndexOf("\\", 3);
                                if (nIndex != -1)
                                {
                                    string strTempDir = srcMboxFiles[i].ToString().Substring(0, nIndex);
                                    strSourceDirectory = strTempDir;
                                    nCount = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3); ///Source Folder
                                    nCount = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;

                        // For D:\Mail\Inbox\a.mbx this gives file name a and display folder
                        // D:\Mail\Inbox; the extension is removed only after the folder is taken.
                        nPos = srcMboxFiles[i].ToString().LastIndexOf('\\');//File Name
                        if (nPos != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(nPos + 1);

                            currentFolderDisplay = srcMboxFiles[i].ToString().Substring(0, nPos);//Archive Folder
                            string strTempDir = currentFolderDisplay;
                            if (strTempDir.Length > 40) //Archive folder length was getting too big so shared mail directory was not getting archived. So reduced length to 40
                            {
                                // Keeps only the last 40 characters of the folder and puts the
                                // fixed archive prefix before them.
                                strTempDir = strTempDir.Remove(0, strTempDir.Length - 40);
                                strTempDir = "0_syst\\OPIM\\2014-04-30\\arch\\" + strTempDir;
                            }
                            currentFolderDisplay = strTempDir;
                            nPos = strFileName.ToString().LastIndexOf('.');
                            if (nPos != -1)
                                strFileName = strFileName.ToString().Substring(0, nPos);
                        }
                        string strDestFolder = string.Empty;
                        strFolder = string.Empty;
                        // The last segment of the root becomes a folder under Mail, so D:\Mail
                        // maps to Mail\Mail. A drive root such as D:\ has an empty last segment.
                        nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (nPos != -1)
                        {
                            strFolder = strSourceDirectory.ToString().Substring(nPos + 1);
                            strDestFolder = strFolder;

                            strDestFolder = strDestDirectory + "\\" + strDestFolder;
                            if (!System.IO.Directory.Exists(strDestFolder))
                            {
                                System.IO.Directory.CreateDirectory(strDestFolder);
                                CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestFolder, OPIMType.Directory);
                            }
                        }
                        else
                            strDestFolder = strDestDirectory;
                        // A drive root of length 3 already ends with its slash, so dropping to 2
                        // makes Substring(nCount + 1) start right after D:\ just as it starts
                        // after the slash that follows a longer root.
                        if (nCount == 3)
                            nCount = 2;
                        if (nCount + 1 < srcMboxFiles[i].ToString().Length)////Get remaining string like folder or subfolder name
                        {
                            // With root D:\Mail (nCount 7) this is Inbox\a.mbx. Each segment
                            // before a slash is created or reused under the destination, so Inbox
                            // becomes a subfolder, and the loop stops at the last segment, the
                            // file name, which gets no folder.
                            strRemainingString = srcMboxFiles[i].ToString().Substring(nCount + 1);
                            nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (nPos != -1)
                            {
                                while (nPos != -1)
                                {
                                    nPos = strRemainingString.IndexOf('\\');
                                    if (nPos != -1)
                                    {
                                        strTemp = strRemainingString.Substring(0, nPos);
                                        if (!System.IO.Directory.Exists(strDestFolder + "\\" + strTemp))
                                        {
                                            strDestFolder = strDestFolder + "\\" + strTemp;
                                            System.IO.Directory.CreateDirectory(strDestFolder);
                                            CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(strDestFolder, OPIMType.Directory);
                                        }
                                        else
                                            strDestFolder = strDestFolder + "\\" + strTemp;

                                        strRemainingString = strRemainingString.Remove(0, nPos + 1);
                                        strTemp = null;
                                    }
                                    else
                                        break;

                                }
                            }
                            strRemainingString = null;
                        }
                        strFolder = string.Empty;

                        /// Below code is used to calculate how many parent folders are present. When adding to Destination folder just go up from that level.
                        nFileNamebase = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (nFileNamebase != -1)
                        {
                            strFolder = srcMboxFiles[i].ToString().Substring(0, nFileNamebase);
                            if (strFolder == strPrevFolder || strPrevFolder.Length == 0)
                            {
                                nCurrFolCount++;
                            }
                            else
                                nCurrFolCount = 1;
                            strPrevFolder = strFolder;
                        }
                        else
                            nCurrFolCount = i;

                        // Awaited per file, so the next file starts only after this one has been
                        // read into its destination folder.
                        await ReadFolderStructure(nCurrFolCount, 22, null, strDestFolder, srcFoldersList[i].ToString(), "", null, null, null, null, srcMboxFiles[i].ToString());
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged with its folder entry and the loop moves
                        // on; bErrorsFound later triggers the extra error message.
                        bErrorsFound = true;
                        WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[i] + " : " + ex.Message);
                    }
                }

                bool bSuccess = false;
                bFileCreated = false;
                // The zip sits beside the export folder: C:\Out\Export gives
                // C:\Out\Export_Migrated.zip.
                string strDestZIP = TxtFinalPath.Text + "_Migrated.zip";
                try
                {
                    // UpdateProgress gets -1 before zipping and -2 only after a zip was fully
                    // written.
                    UpdateProgress(-1);
                    Zip zip = new Chilkat.Zip();
                    bSuccess = zip.UnlockComponent("CHILKAT-UNLOCK-CODE");
                    if (bSuccess == true)
                    {
                        bSuccess = zip.NewZip(strDestZIP);
                        if (bSuccess == true)
                        {
                            bool recurse = true;
                            string dirToZip = TxtFinalPath.Text + EncodedStrings.Get(53850);
                            bSuccess = zip.AppendFiles(dirToZip, recurse);
                            if (bSuccess == true)
                            {
                                // bFileCreated needs both a successful AppendFiles and a
                                // successful WriteZipAndClose; it is what decides whether the
                                // export folder is deleted.
                                bFileCreated = true;
                            }
                        }
                        // WriteZipAndClose runs whenever the component was unlocked, even if
                        // NewZip or AppendFiles returned false.
                        bSuccess = zip.WriteZipAndClose();
                        bFileCreated = bFileCreated && bSuccess;
                        if (bFileCreated == true)
                        {
                            UpdateProgress(-2);
                            try
                            {
                                // Removes the whole export folder recursively, since its contents
                                // are now in the zip; a failed delete is ignored and the zip is
                                // kept.
                                Directory.Delete(TxtFinalPath.Text, true);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch
                {
                    // Only shows a message; execution still continues to the summary below.
                    System.Windows.Forms.MessageBox.Show("Zip file not created. Discontinue Migration.");
                }

                // The summary text depends on whether the run was cancelled, and the trimmed
                // export path is appended to it.
                if (migrationCancel)
                    strTemp = EncodedStrings.Get(39332);
                else
                    strTemp = EncodedStrings.Get(39371);
                strTemp = strTemp + EncodedStrings.Get(39440) + TxtFinalPath.Text.Trim();
                string strInnerFolder = string.Empty;
                if (bFileCreated == true)
                {
                    // After a successful zip the export folder is gone, so the parent folder that
                    // holds the zip is used: C:\Out\Export has its last slash at 6, and Remove(7)
                    // leaves C:\Out\.
                    nSplit = TxtFinalPath.Text.LastIndexOf('\\');
                    if (nSplit != -1)
                    {
                        strInnerFolder = TxtFinalPath.Text.Substring(0); //TxtFinalPath is the text box containing Export folder location
                        strInnerFolder = strInnerFolder.Remove(nSplit + 1);
                    }
                }
                else
                {
                    // Without a zip the export folder still exists and is used directly.
                    strInnerFolder = TxtFinalPath.Text;
                }
                try
                {

                    ////save folder location to INI file
                    string strINIEntry = EncodedStrings.Get(39507) + strInnerFolder;
                    WriteMigrationLogFile_Entry(strINIEntry);
                    if (migrationCancel)
                        WriteMigrationLogFile_Entry(EncodedStrings.Get(39546));
                    else
                        WriteMigrationLogFile_Entry(EncodedStrings.Get(39601));

                }
                catch { }
                // Buttons are reset before the blocking message box so the wizard is usable once
                // it closes.
                ResetWizardButtons();
                TopMostMessageBox.Show(strTemp, strAppTitle);

                if (bErrorsFound == true)
                {
                    strTemp = EncodedStrings.Get(39686);
                    TopMostMessageBox.Show(strTemp, strAppTitle);
                }
                // The error log is opened only if it exists, and the folder only if it exists;
                // with no slash in the export path after a zip, strInnerFolder stays empty and
                // nothing is opened.
                string strErrorLogFile = strMigrationLogPath + @"\ErrorLog.txt";
                if (File.Exists(strErrorLogFile))
                {
                    // Starts a program whose name comes from an encoded string, passing the error
                    // log path as its argument.
                    System.Diagnostics.Process.Start(EncodedStrings.Get(39924), strErrorLogFile);
                }
                if (System.IO.Directory.Exists(strInnerFolder))
                    System.Diagnostics.Process.Start(EncodedStrings.Get(39924), strInnerFolder);
            }
            catch (Exception eerr)
            {
                // Any exception outside the per-file handler ends the run here with only its
                // message shown.
                System.Windows.Forms.MessageBox.Show(eerr.Message);
            }
        }
   
    }
}
