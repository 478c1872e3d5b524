/*
 * Converts a list of collected .mbox file paths into a folder tree under the output path and hands
 * each file to ReadFolderStructure, then reports where the results went. For each file it works
 * out a source root, mirrors the file's subfolders under TxtFinalPath plus the root's last folder
 * name, and tracks a per-folder index. Files are handled one at a time in list order, each awaited
 * before the next. A failure on one file is logged and the loop moves on. Afterwards it clears
 * stored PST paths, shows summary messages, and opens the log and output folder.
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
		/// srcMboxFiles and srcFoldersList are read with the same index, so they must be parallel
		/// lists with matching positions.
		/// </summary>
		async private void ProceedWithMigration(object sender, EventArgs e)
		{
			try
			{
				int nlength = this.strSourceDirectory.Length;
				string sPrevFolder = string.Empty;
				int iTreeIndex = 0;

                #region Generate pre-defined folders in case of multiple .mbox files (Like gmail/inbox etc.) of the same folder
                // migrationCancel is checked only at the start of each file, so a cancel takes
                // effect after the current ReadFolderStructure call completes.
                for (int ifiles=0;ifiles<this.srcMboxFiles.Count;ifiles++)
				{
					try
					{
						if (this.migrationCancel)
							break;

						// take the parent folders of the new source directory *if* the source directory has been updated //
						try
						{
							if (this.gblSourceDirectory.Length == 0)
							{
								// The search starts at index 3 to skip a drive root like "C:\". So
								// "C:\Mail\Inbox.mbox" gives the root "C:\Mail", while a file
								// directly in the drive root gives "C:\".
								int p = this.srcMboxFiles[ifiles].ToString().IndexOf(@"\", 3);
								if (p != -1)
								{
									string pfldr = this.srcMboxFiles[ifiles].ToString().Substring(0, p);
									this.strSourceDirectory = pfldr;
									nlength = this.strSourceDirectory.Length;
									pfldr = null;
								}
								else
								{
									this.strSourceDirectory = this.srcMboxFiles[ifiles].ToString().Substring(0, 3);
									nlength = this.strSourceDirectory.Length;
								}
							}
						}
						catch
						{ }					
						
						// parse the .mbox file name
						string newmboxFile = string.Empty;
						int lastChar = this.srcMboxFiles[ifiles].ToString().LastIndexOf(@"\");
						if (lastChar != -1)
						{
							newmboxFile = this.srcMboxFiles[ifiles].ToString().Substring(lastChar+1);

							// keep the folder of the .mbox file
							this.currentFolderDisplay = this.srcMboxFiles[ifiles].ToString().Substring(0, lastChar);
							// [3_7_2016] -- if the file path is too long, we need to mitigate that error too
							string NameConverted = this.currentFolderDisplay;
							// Folder paths longer than 40 characters keep only their last 40
							// characters and gain the \\?\ prefix; a 55-character path, for
							// example, loses its first 15 characters.
							if (NameConverted.Length > 40)
							{
								NameConverted = NameConverted.Remove(0, NameConverted.Length-40);
								NameConverted = @"\\?\" + NameConverted;
							}
							this.currentFolderDisplay = NameConverted;
							// End of modification

							int ext = newmboxFile.ToString().LastIndexOf(".");
							if (ext != -1)
								newmboxFile = newmboxFile.ToString().Substring(0, ext);
							NameConverted = null;
						}

						/////////////////////////////////////////////////////////////////////////
						// first need to create directories for the existing folders structure //
						/////////////////////////////////////////////////////////////////////////
						string sTargetFolder = string.Empty, sSourceFolderName = string.Empty;
						// get the account name which is not a part of Tree structure of the .mbox file we are using //
						int pendFolder = this.strSourceDirectory.ToString().LastIndexOf(@"\");
						if (pendFolder != -1)
						{
							sSourceFolderName = this.strSourceDirectory.ToString().Substring(pendFolder+1);
							sTargetFolder = sSourceFolderName;
							try
							{
								// With TxtFinalPath "D:\Out" and the source root "C:\Mail",
								// sTargetFolder becomes "D:\Out\Mail".
								sTargetFolder = this.TxtFinalPath.Text + @"\" + sTargetFolder;
								if (!Directory.Exists(sTargetFolder))
								{
									Directory.CreateDirectory(sTargetFolder);
								}
							}
							catch
							{}
						}
						else
							sTargetFolder = this.TxtFinalPath.Text;

						// [3 JUN 2015] Do not break the relative path //
						if (nlength == 3)	nlength = 2;

						// For a drive root like "C:\", nlength is lowered to 2 so that
						// Substring(nlength+1) starts right after the backslash. With the root
						// "C:\Mail", the file "C:\Mail\Gmail\Inbox.mbox" leaves newMBox as
						// "Gmail\Inbox.mbox".
						if ((nlength+1) < this.srcMboxFiles[ifiles].ToString().Length)
						{
							string newMBox = this.srcMboxFiles[ifiles].ToString().Substring(nlength+1);
							lastChar = this.strSourceDirectory.ToString().LastIndexOf(@"\");
							if (lastChar != -1)
							{
								// The starting value of lastChar only decides whether the loop
								// runs. Each pass removes one leading folder from newMBox, appends
								// it to sTargetFolder and creates it if needed, stopping once only
								// the file name is left. In the example, "D:\Out\Mail\Gmail" is
								// created and the loop ends at "Inbox.mbox".
								while (lastChar != -1)
								{
									lastChar = newMBox.IndexOf(@"\");
									if (lastChar != -1)
									{
										string newExtraDir = newMBox.Substring(0,lastChar);
										if (!Directory.Exists(sTargetFolder + @"\" + newExtraDir))
										{
											sTargetFolder = sTargetFolder + @"\" + newExtraDir;
											Directory.CreateDirectory(sTargetFolder);
										}
										else
											sTargetFolder = sTargetFolder + @"\" + newExtraDir;
										newMBox = newMBox.Remove(0,lastChar+1);
										newExtraDir = null;
									}
									else
										break;
								}
							}
							newMBox = null;
						}
						////////////////////////////////////////////////////////////////////////////////

						// Here use the Recursive function //
						string sCurrentFolder = this.srcMboxFiles[ifiles].ToString();
						lastChar = sCurrentFolder.LastIndexOf(@"\");
						if (lastChar != -1)
						{
							sCurrentFolder = sCurrentFolder.Substring(0,lastChar);
							// iTreeIndex counts files within one containing folder: it goes 1, 2,
							// 3 for consecutive files in the same folder and resets to 1 when the
							// folder changes. Files without a backslash use their list position
							// instead.
							if (sCurrentFolder == sPrevFolder || sPrevFolder.Length == 0)
							{	iTreeIndex++;									}
							else
								iTreeIndex = 1;

							sPrevFolder = sCurrentFolder;
						}
						else
							iTreeIndex = ifiles;

						await ReadFolderStructure(iTreeIndex, 7, null, sTargetFolder, this.srcFoldersList[ifiles].ToString(), "", null, null, null, null, this.srcMboxFiles[ifiles].ToString());

						newmboxFile = null;
						sTargetFolder = null;
						sSourceFolderName = null;
						sCurrentFolder = null;
					}
					catch (Exception ex)
					{
						// Setting bErrorsFound makes the summary add a message pointing to the
						// migration log.
						this.bErrorsFound = true;
						this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[ifiles] + " : " + ex.Message);
					}
				}
                #endregion

                #region Final processing
                string msg = string.Empty;
                if (this.migrationCancel == false)
					msg = "\n\nThese PST(s) are emailsstored at below locations:\n\n";
				else
					msg = "\n\nThis PST file is located at below path: \n\n";

				// Provide the location of the PST so that it can be used further //
				msg += this.TxtFinalPath.Text.Trim();
				// [6 Sep 2012] - remove the PST paths for the selected accounts during migration (if any) //
				try
				{
					// The path is removed once with a leading backslash, then again with a
					// trailing backslash added when cancelled, or unchanged otherwise. Errors here
					// are swallowed so that the summary is still shown.
					string pstPath = @"\" + this.TxtFinalPath.Text.Trim();
					this.RemovePSTPathFromFile(pstPath);

					if (this.migrationCancel)
						this.RemovePSTPathFromFile(@"\" + this.TxtFinalPath.Text.Trim() + @"\");
					else
						this.RemovePSTPathFromFile(@"\" + this.TxtFinalPath.Text.Trim());

					pstPath = null;
				}	catch{}

				string spstloc = this.TxtFinalPath.Text;
				this.ResetWizardButtons();
				TopMostMessageBox.Show(msg, this.strAppTitle);
				if (this.bErrorsFound)
					TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", this.strAppTitle);

				// [20-03-2012] User want to switch on Outlook profile login UI for some reason // 
				if (this.bOutlookProfilePrompt)
				{
					msg = "Do you want to be in a switch On state for Outlook profile window appearance (last critical step)?\n\nClick 'Yes' to switch On Outlook profile window always else not.";
					TopMostMessageBox.Show(msg, this.strAppTitle);
				}

				// open the log file and the output directory
				string sLogContent = this.strMigrationLogPath + @"\Logs.txt";
				// Notepad and Explorer are launched only when Logs.txt under strMigrationLogPath,
				// or the output folder, exists.
				if (File.Exists(sLogContent))
					Process.Start("NOTEPAD.exe" , sLogContent);

				if (Directory.Exists(spstloc))
				{
					Process.Start("explorer" , spstloc);
				}

				sPrevFolder = null;
				msg = null;
				spstloc = null;
				sLogContent = null;
				#endregion
			}
			catch(Exception err)
			{
				// Anything escaping the per-file catch, including failures during final
				// processing, ends here with only the message shown.
				MessageBox.Show(err.Message);
			}
		}
	}
}
