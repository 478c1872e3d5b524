/*
 * Converts each mbox file in srcMboxFiles into a target folder under TxtFinalPath.Text that
 * mirrors its source directory layout, then hands each file to ReadFolderStructure. The loop
 * shares the strSourceDirectory field and a running folder counter across iterations, and
 * srcFoldersList is read at the same index as srcMboxFiles. A failure on one file is logged and
 * sets bErrorsFound without stopping the loop. Afterwards it writes readme lines to the migration
 * log, shows summary message boxes, and opens the commands file and the output folder if they
 * exist.
 */
using System;
using System.Net.Security;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WLMMigrator
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs the whole migration pass; any exception outside the per-file handler ends the pass
		/// and is shown in a plain message box.
		/// </summary>
		async void GWSWorkerThreadFunction()
		{
			Int32		iPrefixLength;
			String		strCurrentPrefix;
			Int32		iFolderNumber;
			String		strMessage;
			Int32		iMboxIndex;
			Int32		iDirectorySeparator;
			String		strFileName;
			String		strMboxFolder;
			String		strMboxFullRelativeFolder;
			String		strTargetFolder;
			String		strCommandsFile;

			try
			{
				// iPrefixLength is the number of leading characters of each mbox path that belong
				// to the source directory; it is recalculated whenever the source directory is
				// derived per file.
				iPrefixLength = this.strSourceDirectory.Length;
				strCurrentPrefix = String.Empty;
				// strCurrentPrefix and iFolderNumber persist across iterations so files in the
				// same directory get consecutive numbers.
				iFolderNumber = 0;

				for (iMboxIndex = 0; iMboxIndex < this.srcMboxFiles.Count; iMboxIndex++)
				{
					try
					{
						// Cancellation is checked only at the start of each file, so a file
						// already being processed finishes first.
						if (this.migrationCancel)
							break;

						//when no outlook directory is set, the source directory is the mbox path up to its first directory
						try
						{
							if (this.gblSourceDirectory.Length == 0)
							{
								// The search starts at index 3 to skip a drive root; for
								// "C:\Mail\Inbox.mbox" it finds the backslash after "Mail", giving
								// "C:\Mail" with length 7.
								Int32 iFirstSlash = this.srcMboxFiles[iMboxIndex].ToString().IndexOf("\\", 3);
								if (iFirstSlash != -1)
								{
									String strSourceDirectory = this.srcMboxFiles[iMboxIndex].ToString().Substring(0, iFirstSlash);
									this.strSourceDirectory = strSourceDirectory;
									iPrefixLength = this.strSourceDirectory.Length;
									strSourceDirectory = null;
								}
								else
								{
									// With no further backslash the drive root such as "C:\"
									// becomes the source directory.
									this.strSourceDirectory = this.srcMboxFiles[iMboxIndex].ToString().Substring(0, 3);
									iPrefixLength = this.strSourceDirectory.Length;
								}
							}
						}
						catch {}

						strFileName = String.Empty;

						iDirectorySeparator = this.srcMboxFiles[iMboxIndex].ToString().LastIndexOf('\\');
						if (iDirectorySeparator != -1)
						{
							strFileName = this.srcMboxFiles[iMboxIndex].ToString().Substring(iDirectorySeparator + 1);
							this.currentFolderDisplay = this.srcMboxFiles[iMboxIndex].ToString().Substring(0, iDirectorySeparator);
							strMboxFolder = this.currentFolderDisplay;

							// Long folder paths keep only their last 40 characters, marked with a
							// leading "[" to show they were cut.
							if (strMboxFolder.Length > 40)
							{
								strMboxFolder = strMboxFolder.Remove(0, strMboxFolder.Length - 40);
								strMboxFolder = "[" + strMboxFolder;
							}

							this.currentFolderDisplay = strMboxFolder;

							// Strips the extension, so "Inbox.mbox" becomes "Inbox".
							iDirectorySeparator = strFileName.ToString().LastIndexOf('.');
							if (iDirectorySeparator != -1)
								strFileName = strFileName.ToString().Substring(0, iDirectorySeparator);

							strMboxFolder = null;
						}

						strTargetFolder = String.Empty;
						String strDirectoryName = String.Empty;

						// The last component of the source directory names the top output folder,
						// for example "C:\Mail" gives TxtFinalPath.Text + "\Mail".
						iDirectorySeparator = this.strSourceDirectory.ToString().LastIndexOf('\\');
						if (iDirectorySeparator != -1)
						{
							strDirectoryName = this.strSourceDirectory.ToString().Substring(iDirectorySeparator + 1);
							strTargetFolder = strDirectoryName;
							try
							{
								strTargetFolder = TxtFinalPath.Text + "\\" + strTargetFolder;

								if (!Directory.Exists(strTargetFolder))
								{
									Directory.CreateDirectory(strTargetFolder);
								}
							}
							catch {}
						}
						else
							strTargetFolder = TxtFinalPath.Text;

						//if source directory is 3 characters and srcMboxFiles == 3 characters directory info will get an error, so guard against error
						if (iPrefixLength == 3) iPrefixLength = 2;
						// With a drive-root prefix the length 3 is lowered to 2 above, so for
						// "C:\Inbox.mbox" the relative part starts at index 3 and keeps the "I".
						if (iPrefixLength + 1 < this.srcMboxFiles[iMboxIndex].ToString().Length)
						{
							strMboxFullRelativeFolder = this.srcMboxFiles[iMboxIndex].ToString().Substring(iPrefixLength + 1);

							iDirectorySeparator = this.strSourceDirectory.ToString().LastIndexOf('\\');
							if (iDirectorySeparator != -1)
							{
								// Each pass takes the leading directory of the relative path,
								// appends it to strTargetFolder, creates it if absent and removes
								// it from the relative path; the loop ends when only the file name
								// is left.
								while (iDirectorySeparator != -1)
								{
									iDirectorySeparator = strMboxFullRelativeFolder.IndexOf('\\');
									if (iDirectorySeparator != -1)
									{
										String strMboxSubDirectory = strMboxFullRelativeFolder.Substring(0, iDirectorySeparator);
										if (!Directory.Exists(strTargetFolder + "\\" + strMboxSubDirectory))
										{
											strTargetFolder = strTargetFolder + "\\" + strMboxSubDirectory;
											Directory.CreateDirectory(strTargetFolder);
										}
										else
											strTargetFolder = strTargetFolder + "\\" + strMboxSubDirectory;

										strMboxFullRelativeFolder = strMboxFullRelativeFolder.Remove(0, iDirectorySeparator + 1);
										strMboxSubDirectory = null;
									}
									else
										break;
								}
							}

							strMboxFullRelativeFolder = null;
						}

						// The file's own directory decides the counter: for A\x, A\y, B\z the
						// numbers are 1, 2, 1. A path without a backslash uses its list index
						// instead.
						Int32 iMailboxDirectorySeparator = this.srcMboxFiles[iMboxIndex].ToString().LastIndexOf('\\');
						String strCurrentFolder = String.Empty;

						if (iMailboxDirectorySeparator != -1)
						{
							strCurrentFolder = this.srcMboxFiles[iMboxIndex].ToString().Substring(0, iMailboxDirectorySeparator);

							if (strCurrentFolder == strCurrentPrefix || strCurrentPrefix.Length == 0)
								iFolderNumber++;
							else
								iFolderNumber = 1;

							strCurrentPrefix = strCurrentFolder;
						}
						else
							iFolderNumber = iMboxIndex;

						// Passes the computed folder number, the target folder, the matching
						// srcFoldersList entry and the mbox path; the file is finished before the
						// loop moves on.
						await ReadFolderStructure(iFolderNumber, 6, null, strTargetFolder, srcFoldersList[iMboxIndex].ToString(), "", null, null, null, null, srcMboxFiles[iMboxIndex].ToString());
						strFileName = null;
						strTargetFolder = null;
						strDirectoryName = null;
						strCurrentFolder = null;
					}
					catch (Exception ex)
					{
						// The error flag is reported after the loop, and the log entry names the
						// folder entry at the same index.
						this.bErrorsFound = true;
						this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[iMboxIndex] + " : " + ex.Message);
					}
				}

				// The summary text is chosen by migrationCancel, and the same flag chooses which
				// import instructions go to the log below.
				if (this.migrationCancel)
					strMessage = "Prepared files for import into MailBox Manager\r\n\r\nFiles are in: ";
				else
					strMessage = "Prepared files for import into Thunderbird\r\n\r\nFiles are in: ";

				strMessage = strMessage + "\r\n        " + this.TxtFinalPath.Text.Trim();

				try
				{
					String strReadmeFile = "Readme.txt: File layout: " + this.TxtFinalPath.Text.Trim();
					this.WriteMigrationLogFile_Entry(strReadmeFile);

					if (this.migrationCancel)
						this.WriteMigrationLogFile_Entry("Readme.txt: Import by MailBox Manager Tools menu->Import from Local Application menu");
					else
						this.WriteMigrationLogFile_Entry("Readme.txt: Import in Thunderbird using the ImportExport Tools NG plugin");

					strReadmeFile = null;
				}
				catch {}

				// The output path is read once here and used both for the folder check and for
				// opening it in Explorer.
				String strTargetFolderWithFiles = TxtFinalPath.Text;

				this.ResetWizardButtons();

				// The summary box is shown first, then the errors notice only if any file failed.
				TopMostMessageBox.Show(strMessage, this.strAppTitle);
				if (this.bErrorsFound)
					TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", this.strAppTitle);

				if (this.blnMailBoxManagerMode)
				{
					strMessage = "If Tools->Import from -> Local application is not found then download and install MailBox Manager.\r\n\r\nBe sure to check next to the \"Update Path\" button to be sure the Import Commands file path is correct.\r\n\r\nIn MailBox Manager click Tools->Import from Local application.\r\n\r\nSelect the Commands file and click Edit Commands button to review";
					TopMostMessageBox.Show(strMessage, this.strAppTitle);
				}

				// The commands file is looked up in the migration log directory, so
				// strMigrationLogPath must end with a separator for this concatenation to form a
				// valid path.
				strCommandsFile = this.strMigrationLogPath + "UDMCommands.txt";

				if (File.Exists(strCommandsFile))
				{
					Process.Start("notepad.EXE", strCommandsFile);
				}

				// Explorer is opened only when the output folder exists, which is not the case if
				// no target folder could be created.
				if (Directory.Exists(strTargetFolderWithFiles))
				{
					Process.Start("explorer", strTargetFolderWithFiles);
				}

				strCurrentPrefix = null;
				strMessage = null;
				strTargetFolderWithFiles = null;
				strCommandsFile = null;
			}
			catch (Exception exPreparingActionsSettingUpFileTransfer)
			{
				MessageBox.Show(exPreparingActionsSettingUpFileTransfer.Message);
			}
		}
	}
}
