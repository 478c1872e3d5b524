using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{

    public partial class MainWindow : Form
    {
        public async void GoogleWorkspaceWorkerThreadFunction()
        {
            try
            {
                int sourceDirLength = this.strSourceDirectory.Length;
                string lastFolder = string.Empty;
                int fileCounter = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.migrationCancel)
                        {
                            break;
                        }
                        try
                        {
                            if (this.gblSourceDirectory.Length == 0)
                            {
                                int index = this.srcMboxFiles[i].ToString().IndexOf(StringResources.Get(957), 3);
                                if (index != -1)
                                {
                                    string sourceRoot = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    this.strSourceDirectory = sourceRoot;
                                    sourceDirLength = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceDirLength = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        string text = string.Empty;
                        int num = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (num != -1)
                        {
                            text = this.srcMboxFiles[i].ToString().Substring(num + 1);
                            this.currentFolderDisplay = this.srcMboxFiles[i].ToString().Substring(0, num);
                            string text2 = this.currentFolderDisplay;
                            if(text2.Length > 40)
                            {
                                text2 = text2.Remove(0, text2.Length - 40);
                                text2 = StringResources.Get(4082) + text2;
                            }
                            this.currentFolderDisplay = text2;
                            num = text.ToString().LastIndexOf('.');
                            if (num != -1)
                            {
                                text = text.ToString().Substring(0, num);
                            }
                        }
                        string text3 = string.Empty;
                        string text4 = string.Empty;
                        num = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (num != -1)
                        {
                            text4 = this.strSourceDirectory.ToString().Substring(num + 1);
                            text3 = text4;
                            try
                            {
                                text3 = this.TxtFinalPath.Text + StringResources.Get(54167) + text3;
                                if (!Directory.Exists(text3))
                                {
                                    DirectoryInfo directoryInfo = Directory.CreateDirectory(text3);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text3 = this.TxtFinalPath.Text;
                        }
                        if (sourceDirLength == 3)
                        {
                            sourceDirLength = 2;
                        }
                        if (sourceDirLength + 1 < this.srcMboxFiles[i].ToString().Length)
                        {
                            string text5 = this.srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);
                            num = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (num != -1)
                            {
                                while (num != -1)
                                {
                                    num = text5.IndexOf('\\');
                                    if (num != -1)
                                    {
                                        string text6 = text5.Substring(0, num);
                                        if (!Directory.Exists(text3 + StringResources.Get(957) + text6))
                                        {
                                            text3 = text3 + StringResources.Get(957) + text6;
                                            DirectoryInfo directoryInfo = Directory.CreateDirectory(text3);
                                        }
                                        else
                                        {
                                            text3 = text3 + StringResources.Get(957) + text6;
                                        }
                                        text5 = text5.Remove(0, num + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string text7 = string.Empty;
                        int folderEnd = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (folderEnd != -1)
                        {
                            text7 = this.srcMboxFiles[i].ToString().Substring(0, folderEnd);
                            if (text7 == lastFolder || lastFolder.Length == 0)
                            {
                                int num2 = fileCounter;
                                fileCounter = num2 + 1;
                            }
                            else
                            {
                                fileCounter = 1;
                            }
                            lastFolder = text7;
                        }
                        else
                        {
                            fileCounter = i;
                        }
                        int num3 = await this.ReadFolderStructure(fileCounter, 13, null, text3, this.srcFoldersList[i].ToString(), "", null, null, null, null, this.srcMboxFiles[i].ToString());
                    }
                    catch (Exception ex)
                    {
                        this.bErrorsFound = true;
                        this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[i] + " : " + ex.Message);
                    }
                }

                try
                {
                    DateTime now = DateTime.Now;
                    string timeStamp = now.ToString(StringResources.Get(1623));
                    string filename = string.Concat(new string[]
                    {
                        StringResources.Get(54232),
                        timeStamp,
                        StringResources.Get(54281)
                    });
                    string text8 = this.TxtFinalPath.Text.ToString() + StringResources.Get(957) + filename;
                    this.GenerateReport(this.TxtFinalPath.Text.ToString(), text8);
                }
                catch { }
                try
                {
                    string text9 = this.TxtFinalPath.Text.ToString() + StringResources.Get(957) + StringResources.Get(54290);
                    this.ReleaseTempFiles(-2);
                    Directory.Delete(text9, true);
                }catch { }
                string message;
                if (this.migrationCancel)
                {
                    message = StringResources.Get(39332);
                }
                else
                {
                    message = StringResources.Get(39371);
                }
                message = string.Concat(new string[]
                {
                    message,
                    StringResources.Get(39440),
                    this.TxtFinalPath.Text.Trim()
                });
                try
                {
                    string text10 = StringResources.Get(39507) + this.TxtFinalPath.Text.Trim();
                    this.WriteMigrationLogFile_Entry(text10);
                    if (this.migrationCancel)
                    {
                        this.WriteMigrationLogFile_Entry(StringResources.Get(39546));
                    }
                    else
                    {
                        this.WriteMigrationLogFile_Entry(StringResources.Get(39601));
                    }
                }
                catch { }
                string outputDirectory = this.TxtFinalPath.Text;
                this.ResetWizardButtons();
                TopMostMessageBox.Show(message, this.strAppTitle);
                if (this.bErrorsFound)
                {
                    message = StringResources.Get(39686);
                    TopMostMessageBox.Show(message, this.strAppTitle);
                }
                string logFile = this.strMigrationLogPath + StringResources.Get(1594);
                if (File.Exists(logFile))
                {
                    using (Process process = Process.Start(StringResources.Get(39924), logFile))
                    {
                    }
                }
                if (Directory.Exists(outputDirectory))
                {
                    using (Process process = Process.Start(StringResources.Get(39924), outputDirectory))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
