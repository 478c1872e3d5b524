/*
 * Connects to an IMAP server and hands each entry of srcMboxFiles to ReadFolderStructure, together
 * with a target folder path built for it. The client library depends on settings: Chilkat when
 * chkSrcIMAP is checked, otherwise Aspose when src_IMAP_IP_Ssl is 0, otherwise MailBee. The
 * connected client is also stored in a shared field (srcChilkatImap or srcAsposeClient) before
 * each call, so ReadFolderStructure can reach it. After the loop the client is closed, the status
 * report header and outcome are written to the migration log, and the user is shown completion
 * messages and, if present, the report file.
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
		/// Runs as a UI event handler, so every failure must be caught here; the outer catch shows
		/// the message and restores the wizard buttons.
		/// </summary>
		private async void UploadToImapServer(object sender, EventArgs e)
		{
			try
			{
				// Used later to cut the source directory plus its trailing separator off each file
				// path.
				int source_dir_size = strSourceDirectory.Length;
				Chilkat.Imap srcImap = null;
				Aspose.Email.Clients.Imap.ImapClient srcAsposeImapClient = null;
				// Created up front, so the variable is non-null even when Chilkat or Aspose is
				// chosen; the MailBee branch replaces it with a fresh instance.
				MailBee.ImapMail.Imap srcMailBeeImap = new MailBee.ImapMail.Imap();

				// Only the Chilkat branch updates this flag; on the Aspose and MailBee paths it
				// stays true.
				bool success = true; // initialize

				if (this.chkSrcIMAP.Checked)
				{
					#region Chilkat
					// Failing to create the Chilkat object means the component could not be
					// loaded, so the handler reports this and returns before any folder is
					// touched.
					try
					{
						srcImap = new Chilkat.Imap();
						bool unlocked = srcImap.UnlockComponent("CHILKAT_UNLOCK_CODE");
					}
					catch
					{
						MessageBoxButtons btn = MessageBoxButtons.OK;
						MessageBox.Show("IMAP component not found. To fix this problem please re-install the application or move the application in folder which has no special characters in the path (e.g. ~ or /\\).", this.strAppTitle, btn, MessageBoxIcon.Hand);
						return;
					}

					srcImap.Ssl = true;
					srcImap.Port = this.src_IMAP_IP_Port;

					// The login is attempted only if the connect succeeded, so success ends up
					// false if either step fails.
					bool conn = srcImap.Connect(this.src_IMAP_IP_Address);
					success = conn;

					if (conn)
						success = srcImap.Login(this.src_IMAP_IP_Username, this.src_IMAP_IP_Password);
					#endregion Chilkat
				}
				else
				{
					#region Aspose
					if (this.src_IMAP_IP_Ssl == 0)
					{
						srcAsposeImapClient = new Aspose.Email.Clients.Imap.ImapClient(this.src_IMAP_IP_Address, this.src_IMAP_IP_Port, this.src_IMAP_IP_Username, this.src_IMAP_IP_Password);
						// Timeout in milliseconds: 300000 + 100000 = 400000, which is 400 seconds.
						srcAsposeImapClient.Timeout = (300 * 1000) + (100 * 1000);
					}
					else
					{
						#region MailBee
						srcMailBeeImap = new MailBee.ImapMail.Imap();

						if (srcMailBeeImap.Connect(this.src_IMAP_IP_Address, this.src_IMAP_IP_Port))
						{
							// Logging is set up only after a successful connect and login, and any
							// error in that setup is ignored.
							if (srcMailBeeImap.Login(this.src_IMAP_IP_Username, this.src_IMAP_IP_Password))
							{
								try
								{
									if (isLogEnabled)
									{
										srcMailBeeImap.Log.Enabled = true;
										srcMailBeeImap.Log.Filename = strMigrationLogPath + @"\Logs\Imap.log";
										// Caps the log file at 5 × 1024 × 1024 = 5242880 bytes.
										srcMailBeeImap.Log.MaxSize = (5 * 1024 * 1024);
									}
								}
								catch
								{
								}
							}
						}
						#endregion MailBee
					}
					#endregion Aspose
				}

				string code_page = String.Empty;
				Boolean is_imap_cert_err = false;
				// Each iteration migrates one file; an exception in any iteration shows its
				// message and ends the whole handler.
				for (int i = 0; i < srcMboxFiles.Count; ++i)
				{
					try
					{
						string folderName = String.Empty;
						int dirIdx = -1;
						string rootFolderName = String.Empty;

						if (this.chkOLIndxSrc.Checked)
						{
							rootFolderName = String.Empty;
							currentFolderDisplay = srcMboxFiles[i].ToString().Substring(0, srcMboxFiles[i].ToString().LastIndexOf('\\'));
							string folderNameTmp = currentFolderDisplay;

							// Long paths keep only their last 40 characters, marked by a leading
							// dash; a 55-character path loses its first 15 and becomes "-" plus 40
							// characters.
							if (folderNameTmp.Length > 40)
							{
								folderNameTmp = folderNameTmp.Remove(0, folderNameTmp.Length - 40);
								folderNameTmp = "-" + folderNameTmp;
							}
							currentFolderDisplay = folderNameTmp;
						}
						else
						{
							dirIdx = strSourceDirectory.ToString().LastIndexOf('\\');

							if (dirIdx != -1)
							{
								folderName = strSourceDirectory.ToString().Substring(dirIdx + 1);
								currentFolderDisplay = srcMboxFiles[i].ToString().Substring(0, srcMboxFiles[i].ToString().LastIndexOf('\\'));
								string folderNameTmp = currentFolderDisplay;

								if (folderNameTmp.Length > 40)
								{
									folderNameTmp = folderNameTmp.Remove(0, folderNameTmp.Length - 40);
									folderNameTmp = "-" + folderNameTmp;
								}
								currentFolderDisplay = folderNameTmp;
								rootFolderName = folderName;

								try
								{
									// The target root is the folder typed in TxtFinalPath followed
									// by the last segment of the source directory.
									rootFolderName = TxtFinalPath.Text + "\\" + rootFolderName;

									if (rootFolderName.Length > 5)
									{
										// Takes the last 6 characters, so "\INBOX" can be
										// compared; the length test needs at least 6 characters,
										// or Substring would throw. Replace then removes every
										// "\INBOX", not only the trailing one.
										string rootFolderNameLast5Chars = rootFolderName.Substring(rootFolderName.Length - 6, 6);
										if (rootFolderNameLast5Chars == "\\INBOX")
											rootFolderName = rootFolderName.Replace("\\INBOX", "");
									}
								}
								catch
								{
								}
							}
							else
							{
								rootFolderName = TxtFinalPath.Text;
							}
						}

						string relativePath = String.Empty;

						try
						{
							// With source directory "C:\Src" (6 characters) and file
							// "C:\Src\Work\Sub\a.mbox", this gives "Work\Sub\a.mbox"; if the file
							// path is too short, the catch leaves it empty.
							relativePath = srcMboxFiles[i].ToString().Substring(source_dir_size + 1);

							// With an indexed source and a single folder, the first path segment
							// is dropped as well.
							if (srcFoldersList.Count == 1 && chkOLIndxSrc.Checked)
							{
								dirIdx = relativePath.IndexOf('\\');

								if (dirIdx != -1)
									relativePath = relativePath.Substring(dirIdx + 1);
							}
						}
						catch
						{
							relativePath = String.Empty;
						}

						dirIdx = strSourceDirectory.ToString().LastIndexOf('\\');

						// The loop runs only if the source directory contains a backslash; inside
						// it, dirIdx is reused for the relative path.
						if (dirIdx != -1)
						{
							// Each directory segment is cleaned and appended to rootFolderName, so
							// "Work\Sub\a.mbox" adds "Work" and then "Sub"; the last segment, the
							// file name, ends the loop.
							while (dirIdx != -1)
							{
								dirIdx = relativePath.IndexOf('\\');

								if (dirIdx != -1)
								{
									string sfName = relativePath.Substring(0, dirIdx);
									RemoveInvalidFolderChars(ref sfName);

									if (rootFolderName.Length == 0)
										rootFolderName += sfName;
									else
										rootFolderName = rootFolderName + "\\" + sfName;

									relativePath = relativePath.Remove(0, dirIdx + 1);
								}
								else
								{
									break;
								}
							}
						}
						
						if (this.chkSrcIMAP.Checked)
						{
							if (success)
							{
								// A cancel request is checked before each folder, and break still
								// runs the disconnect and report steps below.
								if (migrationCancel)
									break;

								srcChilkatImap = srcImap;
								rootFolderName = rootFolderName.Replace("\\INBOX", "");

								// On this path the Chilkat client is passed, and the Aspose and
								// MailBee arguments are null.
								await ReadFolderStructure(
									i, 
									21, 
									null,
									rootFolderName, 
									srcFoldersList[i].ToString(), 
									"", 
									isSrcIndexed, 
									null, 
									srcImap, 
									null,
									srcMboxFiles[i].ToString());
							}
							else
							{
								// A failed connect or login makes every folder land here, each one
								// logged with Chilkat's last error text.
								bErrorsFound = true;
								WriteMigrationLogFile_Entry("Folder not migrated: " + srcFoldersList[i] + " : " + srcImap.LastErrorText);
							}
						}
						else
						{
							if (migrationCancel)
								break;

							if (this.src_IMAP_IP_Ssl == 0)
							{
								try
								{
									if (!chkOLIndxSrc.Checked)
									{
										// Creates the TxtFinalPath folder on the server only if it
										// does not already exist; errors are ignored.
										if (!srcAsposeImapClient.ExistFolder(TxtFinalPath.Text.ToString()))
											srcAsposeImapClient.CreateFolder(TxtFinalPath.Text.ToString());
									}
									else
									{
										srcAsposeImapClient.DeleteFolder(TxtFinalPath.Text.ToString());
									}
								}
								catch
								{
								}
							}
							else
							{
								#region MailBee
								try
								{
									if (!chkOLIndxSrc.Checked)
									{
										// An empty result from DownloadFolders is treated as
										// "folder missing", so the folder is created.
										MailBee.ImapMail.FolderCollection destFolders = srcMailBeeImap.DownloadFolders(false, null, TxtFinalPath.Text.ToString());

										if (destFolders.Count == 0)
										{
											srcMailBeeImap.CreateFolder(TxtFinalPath.Text.ToString());
										}
									}
									else
									{
										srcMailBeeImap.DeleteFolder(TxtFinalPath.Text.ToString());
									}
								}
								catch
								{
								}
								#endregion MailBee
							}

							srcAsposeClient = srcAsposeImapClient;

							// Both the Aspose and the MailBee clients are passed; one of them is
							// null or unconnected, depending on src_IMAP_IP_Ssl.
							await ReadFolderStructure(
								i, 
								21, 
								null,
								rootFolderName, 
								srcFoldersList[i].ToString(), 
								"", 
								isSrcIndexed, 
								srcAsposeImapClient, 
								null, 
								srcMailBeeImap,
								srcMboxFiles[i].ToString());
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						ResetWizardButtons();
						return;
					}
				}

				// Disconnect and dispose errors are ignored, so the report below is still written.
				if (this.chkSrcIMAP.Checked)
				{
					try
					{
						srcImap.Disconnect();
					}
					catch
					{
					}
				}
				else
				{
					try
					{
						if (this.src_IMAP_IP_Ssl == 0)
							srcAsposeImapClient.Dispose();
						else
						{
							#region MailBee
							srcMailBeeImap.Disconnect();
							#endregion MailBee
						}
					}
					catch { }
				}

				#region End
				string completionMsg;

				if (migrationCancel)
					completionMsg = "Please check Migration Status Report of";
				else
					completionMsg = "Please check Migration Status Report of";

				string destName = TxtFinalPath.Text.Trim();

				// For an indexed source the name is cleared, so the messages end with an empty
				// "FROM" part.
				if (chkOLIndxSrc.Checked)
				{
					destName = "";

					// The suffix is chosen by import type code; a code not listed here leaves the
					// base text unchanged.
					if (CURRENT_IMPORT_TYPE == 15)
						completionMsg = completionMsg + "_EMAIL_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 16)
						completionMsg = completionMsg + "_HYHMAIL_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 34)
						completionMsg = completionMsg + "_MBOXFILE_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 35)
						completionMsg = completionMsg + "_MSGSUBDIRFILES_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 36)
						completionMsg = completionMsg + "_EMLFILES_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 37)
						completionMsg = completionMsg + "_MSGFILES_FROM_" + destName;
				}
				else
				{
					if (CURRENT_IMPORT_TYPE == 15)
						completionMsg = completionMsg + "_EMAIL_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 16)
						completionMsg = completionMsg + "_HYHMAIL_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 34)
						completionMsg = completionMsg + "_MBOXFILE_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 35)
						completionMsg = completionMsg + "_MSGSUBDIRFILES_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 36)
						completionMsg = completionMsg + "_EMLFILES_FROM_" + destName;
					else if (CURRENT_IMPORT_TYPE == 37)
						completionMsg = completionMsg + "_MSGFILES_FROM_" + destName;
				}

				try
				{
					String statusMsg = String.Empty;

					// For an unlisted import type, statusMsg stays empty and an empty entry is
					// logged.
					if (CURRENT_IMPORT_TYPE == 15)
						statusMsg = "\nMIGRATION STATUS REPORT - EMAIL FROM " + destName;
					else if (CURRENT_IMPORT_TYPE == 16)
						statusMsg = "\nMIGRATION STATUS REPORT - HYHMAIL FROM " + destName;
					else if (CURRENT_IMPORT_TYPE == 34)
						statusMsg = "\nMIGRATION STATUS REPORT - MBOXFILE FROM " + destName;
					else if (CURRENT_IMPORT_TYPE == 35)
						statusMsg = "\nMIGRATION STATUS REPORT - MSGSUBDIRFILES FROM " + destName;
					else if (CURRENT_IMPORT_TYPE == 36)
						statusMsg = "\nMIGRATION STATUS REPORT - EMLFILES FROM " + destName;
					else if (CURRENT_IMPORT_TYPE == 37)
						statusMsg = "\nMIGRATION STATUS REPORT - MSGFILES FROM " + destName;

					WriteMigrationLogFile_Entry(statusMsg);

					if (migrationCancel)
						WriteMigrationLogFile_Entry("\nMigration stopped.\n");
					else
						WriteMigrationLogFile_Entry("\nMigration completed.\n");
				}
				catch
				{
				}

				ResetWizardButtons();
				TopMostMessageBox.Show(completionMsg, this.strAppTitle);
				// bErrorsFound may have been set here by a failed Chilkat connection, or elsewhere
				// during the migration.
				if (bErrorsFound)
					TopMostMessageBox.Show("Some folders or messages were not migrated. See the migration log.", strAppTitle);

				if (isAutoImportService)
				{
					completionMsg = "Please restart your Windows-based computer to start the creation of Outlook profiles by AM's Auto Import Service.";
					TopMostMessageBox.Show(completionMsg, this.strAppTitle);
				}

				string reportPath = strMigrationLogPath + @"\MigrationReport.txt";

				if (File.Exists(reportPath))
				{
					// Opens the report in Notepad only if the migration produced it under the log
					// path.
					Process.Start("notepad.exe", reportPath);
				}
				#endregion
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				ResetWizardButtons();
			}
		}
	}
}
