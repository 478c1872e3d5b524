/*
 * Converts each source mbox file in turn: it works out a source root, mirrors that file's
 * subfolder path under the final-path text box, and awaits ReadFolderStructure for the file.
 * srcMboxFiles and srcFoldersList are read with the same index, so both lists must line up entry
 * for entry. A failure on one file sets bErrorsFound, is logged, and the loop moves to the next
 * file; migrationCancel stops the loop between files. After the loop it writes summary log lines,
 * resets the wizard buttons, shows result dialogs, and opens the log file and destination folder
 * if they exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{
	
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// The handler is async void, so no caller can observe its exceptions; any error outside
		/// the per-file try is caught at the end and shown in a message box.
		/// </summary>
		private async void ConvertMboxFiles(object sender, EventArgs e)
		{
			int sourceDirLength;
			string previousFolder;
			int folderIndex;
			string fileName;
			string targetFolder;
			string sourceFolderName;
			int fileIndex;
			string relativePath;
			string currentFolder;
			string message;
			string destinationPath;
			int pos;
			string sourceRoot;
			string shortPath;
			string subFolder;
			string logLine;
			string logFilePath;
			try
			{
				sourceDirLength = this.strSourceDirectory.Length;
				previousFolder = string.Empty;
				folderIndex = 0;
				fileIndex = 0;
				while (fileIndex < this.srcMboxFiles.Count)
				{
					try
					{
						if (this.migrationCancel)
						{
							break;
						}
						try
						{
							// With no global source directory, the root is taken from each file's
							// own path. It is the text before the first StringTable.Get(957) match
							// found from index 3 onward, or else the first three characters. For
							// example, a match at index 10 makes the root the first 10 characters
							// and sets sourceDirLength to 10.
							if (this.gblSourceDirectory.Length == 0)
							{
								pos = this.srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.Get(957), 3);
								if (pos != -1)
								{
									sourceRoot = this.srcMboxFiles[fileIndex].ToString().Substring(0, pos);
									this.strSourceDirectory = sourceRoot;
									sourceDirLength = this.strSourceDirectory.Length;
									sourceRoot = null;
								}
								else
								{
									this.strSourceDirectory = this.srcMboxFiles[fileIndex].ToString().Substring(0, 3);
									sourceDirLength = this.strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}
						fileName = string.Empty;
						pos = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
						if (pos != -1)
						{
							fileName = this.srcMboxFiles[fileIndex].ToString().Substring(pos + 1);
							this.currentFolderDisplay = this.srcMboxFiles[fileIndex].ToString().Substring(0, pos);
							shortPath = this.currentFolderDisplay;
							// The folder shown on screen is cut to its last 40 characters with a
							// prefix added, so a 55-character folder loses its first 15.
							if (shortPath.Length > 40)
							{
								shortPath = shortPath.Remove(0, shortPath.Length - 40);
								shortPath = StringTable.Get(4082) + shortPath;
							}
							this.currentFolderDisplay = shortPath;
							pos = fileName.ToString().LastIndexOf('.');
							if (pos != -1)
							{
								fileName = fileName.ToString().Substring(0, pos);
							}
							shortPath = null;
						}
						targetFolder = string.Empty;
						sourceFolderName = string.Empty;
						// The target starts as the final path joined to the last segment of the
						// root. A root with no backslash uses the final path itself, and failures
						// while creating the folder are ignored.
						pos = this.strSourceDirectory.ToString().LastIndexOf('\\');
						if (pos != -1)
						{
							sourceFolderName = this.strSourceDirectory.ToString().Substring(pos + 1);
							targetFolder = sourceFolderName;
							try
							{
								targetFolder = this.TxtFinalPath.Text + StringTable.Get(957) + targetFolder;
								if (!Directory.Exists(targetFolder))
								{
									Directory.CreateDirectory(targetFolder);
								}
							}
							catch
							{
							}
						}
						else
						{
							targetFolder = this.TxtFinalPath.Text;
						}
						// A three-character drive root such as C:\ becomes 2, so Substring(3) on
						// C:\Mail\a.mbx gives Mail\a.mbx without dropping a character.
						if (sourceDirLength == 3)
						{
							sourceDirLength = 2;
						}
						if (sourceDirLength + 1 < this.srcMboxFiles[fileIndex].ToString().Length)
						{
							relativePath = this.srcMboxFiles[fileIndex].ToString().Substring(sourceDirLength + 1);
							pos = this.strSourceDirectory.ToString().LastIndexOf('\\');
							if (pos != -1)
							{
								// Each backslash-ended segment of the relative path is appended to
								// targetFolder and created if missing. The last segment, the file
								// name, is never appended.
								while (pos != -1)
								{
									pos = relativePath.IndexOf('\\');
									if (pos == -1)
									{
										break;
									}
									subFolder = relativePath.Substring(0, pos);
									if (!Directory.Exists(targetFolder + StringTable.Get(957) + subFolder))
									{
										targetFolder = targetFolder + StringTable.Get(957) + subFolder;
										Directory.CreateDirectory(targetFolder);
									}
									else
									{
										targetFolder = targetFolder + StringTable.Get(957) + subFolder;
									}
									relativePath = relativePath.Remove(0, pos + 1);
									subFolder = null;
								}
							}
							relativePath = null;
						}
						currentFolder = string.Empty;
						pos = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
						if (pos != -1)
						{
							currentFolder = this.srcMboxFiles[fileIndex].ToString().Substring(0, pos);
							// folderIndex numbers files within a run of the same folder, starting
							// at 1. The very first file also gets 1, and a change of folder resets
							// it to 1.
							if (currentFolder == previousFolder || previousFolder.Length == 0)
							{
								folderIndex++;
							}
							else
							{
								folderIndex = 1;
							}
							previousFolder = currentFolder;
						}
						else
						{
							folderIndex = fileIndex;
						}
						// The await processes files one at a time, so the shared fields above are
						// not changed by two files at once.
						await this.ReadFolderStructure(folderIndex, 18, null, targetFolder, this.srcFoldersList[fileIndex].ToString(), "", null, null, null, null, this.srcMboxFiles[fileIndex].ToString());
						fileName = null;
						targetFolder = null;
						sourceFolderName = null;
						currentFolder = null;
					}
					catch (Exception ex)
					{
						this.bErrorsFound = true;
						this.WriteMigrationLogFile_Entry("Folder not migrated: " + this.srcFoldersList[fileIndex] + " : " + ex.Message);
					}
					fileIndex++;
				}
				if (this.migrationCancel)
				{
					message = StringTable.Get(39332);
				}
				else
				{
					message = StringTable.Get(39371);
				}
				// The result message is whichever cancel or finish text applies, followed by the
				// trimmed final path.
				message = message + StringTable.Get(39440) + this.TxtFinalPath.Text.Trim();
				// Log-write failures are ignored so that the dialogs below still appear.
				try
				{
					logLine = StringTable.Get(39507) + this.TxtFinalPath.Text.Trim();
					this.WriteMigrationLogFile_Entry(logLine);
					if (this.migrationCancel)
					{
						this.WriteMigrationLogFile_Entry(StringTable.Get(39546) + "");
					}
					else
					{
						this.WriteMigrationLogFile_Entry(StringTable.Get(39601) + "");
					}
					logLine = null;
				}
				catch
				{
				}
				destinationPath = this.TxtFinalPath.Text;
				this.ResetWizardButtons();
				MainWindow.TopMostMessageBox.Show(message, this.strAppTitle);
				if (this.bErrorsFound)
				{
					message = StringTable.Get(39686);
					MainWindow.TopMostMessageBox.Show(message, this.strAppTitle);
				}
				// The log file and destination folder are each passed to Process.Start only if
				// they exist.
				logFilePath = this.strMigrationLogPath + StringTable.Get(1594);
				if (File.Exists(logFilePath))
				{
					Process.Start(StringTable.Get(39924), logFilePath);
				}
				if (Directory.Exists(destinationPath))
				{
					Process.Start(StringTable.Get(39924), destinationPath);
				}
				previousFolder = null;
				message = null;
				destinationPath = null;
				logFilePath = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
