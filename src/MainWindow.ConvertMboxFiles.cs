namespace WLMMigrator
{
	
	public partial class MainWindow : System.Windows.Forms.Form
	{
		private async void ConvertMboxFiles(object sender, global::System.EventArgs e)
		{
			int sourceDirLength = default(int);
			string previousFolder = default(string);
			int folderIndex = default(int);
			string fileName = default(string);
			string targetFolder = default(string);
			string sourceFolderName = default(string);
			int fileIndex = default(int);
			string relativePath = default(string);
			string currentFolder = default(string);
			string message = default(string);
			string destinationPath = default(string);
			int pos = default(int);
			string sourceRoot = default(string);
			System.IO.DirectoryInfo createdDir = default(System.IO.DirectoryInfo);
			string shortPath = default(string);
			string subFolder = default(string);
			System.IO.DirectoryInfo createdSubDir = default(System.IO.DirectoryInfo);
			string logLine = default(string);
			string logFilePath = default(string);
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
						pos = this.strSourceDirectory.ToString().LastIndexOf('\\');
						if (pos != -1)
						{
							sourceFolderName = this.strSourceDirectory.ToString().Substring(pos + 1);
							targetFolder = sourceFolderName;
							try
							{
								targetFolder = this.TxtFinalPath.Text + StringTable.Get(957) + targetFolder;
								if (!global::System.IO.Directory.Exists(targetFolder))
								{
									createdDir = global::System.IO.Directory.CreateDirectory(targetFolder);
									createdDir = null;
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
								while (pos != -1)
								{
									pos = relativePath.IndexOf('\\');
									if (pos == -1)
									{
										break;
									}
									subFolder = relativePath.Substring(0, pos);
									if (!global::System.IO.Directory.Exists(targetFolder + StringTable.Get(957) + subFolder))
									{
										targetFolder = targetFolder + StringTable.Get(957) + subFolder;
										createdSubDir = global::System.IO.Directory.CreateDirectory(targetFolder);
										createdSubDir = null;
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
						await this.ReadFolderStructure(folderIndex, 18, null, targetFolder, this.srcFoldersList[fileIndex].ToString(), "", null, null, null, null, this.srcMboxFiles[fileIndex].ToString());
						fileName = null;
						targetFolder = null;
						sourceFolderName = null;
						currentFolder = null;
					}
					catch (global::System.Exception ex)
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
				message = message + StringTable.Get(39440) + this.TxtFinalPath.Text.Trim();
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
				global::System.Windows.Forms.DialogResult dialogResult = MainWindow.TopMostMessageBox.Show(message, this.strAppTitle);
				if (this.bErrorsFound)
				{
					message = StringTable.Get(39686);
					dialogResult = MainWindow.TopMostMessageBox.Show(message, this.strAppTitle);
				}
				logFilePath = this.strMigrationLogPath + StringTable.Get(1594);
				if (global::System.IO.File.Exists(logFilePath))
				{
					global::System.Diagnostics.Process.Start(StringTable.Get(39924), logFilePath);
				}
				if (global::System.IO.Directory.Exists(destinationPath))
				{
					global::System.Diagnostics.Process.Start(StringTable.Get(39924), destinationPath);
				}
				previousFolder = null;
				message = null;
				destinationPath = null;
				logFilePath = null;
			}
			catch (global::System.Exception ex)
			{
				global::System.Windows.Forms.DialogResult errorResult = global::System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
	}
}
