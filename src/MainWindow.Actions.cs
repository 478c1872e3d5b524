/*
 * Saves message attachments and copied files into folders under the output path, trims folder
 * names, and handles the form's closing, log, browse, token and tree-view events. SaveAttachments
 * and SaveLocal_Dat build every target path from strOutputPath and mlb.cStrFolderSlash, and both
 * report failures the same way: they set bErrorsFound and write a migration log entry. The closing
 * handler checks destroyThread, which decides whether the window may close. AddTreeNode records
 * each node it adds in lastAddedNode.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Aspose.Email.Mapi;

namespace WLMMigrator
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		private void SaveAttachments(MapiMessage oMessageSource, string strUniqueFileName, string strTargetFolder)
		{
			try
			{
				// Characters that are invalid in Windows folder names become underscores; an empty
				// name is left alone, and an exception keeps whatever replacements were already
				// done.
				if(strUniqueFileName.Length > 0)
				{
					strUniqueFileName = strUniqueFileName.Trim();
					strUniqueFileName = strUniqueFileName.Replace(':','_');
					strUniqueFileName = strUniqueFileName.Replace('*','_');
					strUniqueFileName = strUniqueFileName.Replace('?','_');
					strUniqueFileName = strUniqueFileName.Replace('>','_');
					strUniqueFileName = strUniqueFileName.Replace('<','_');
					strUniqueFileName = strUniqueFileName.Replace('|','_');
					strUniqueFileName = strUniqueFileName.Replace('"','_');
					strUniqueFileName = strUniqueFileName.Replace('\\','_');
					strUniqueFileName = strUniqueFileName.Replace('/','_');
					strUniqueFileName = strUniqueFileName.Replace('\t','_');
					strUniqueFileName = strUniqueFileName.Replace('\n','_');
				}
			}
			catch {}

			string strAttachedItemPath = string.Empty;
			
			try
			{
				foreach(Aspose.Email.Mapi.MapiAttachment oAttachment in oMessageSource.Attachments)
				{
					try
					{
						string strFileNameAtt = String.Empty;
					
						// The name is taken from LongFileName, then DisplayName, then FileName; if
						// all three are null it stays empty.
						if(oAttachment.LongFileName != null)
							strFileNameAtt = oAttachment.LongFileName;
						else if(oAttachment.DisplayName != null)						
							strFileNameAtt = oAttachment.DisplayName;
						else if(oAttachment.FileName != null)						
							strFileNameAtt = oAttachment.FileName;
			
						// Each message gets its own attachment folder: output path, then target
						// folder, then the cleaned unique name.
						string strTempFolderNameAtt = strOutputPath + mlb.cStrFolderSlash + strTargetFolder + mlb.cStrFolderSlash + strUniqueFileName;
						
						try
						{
							if(!Directory.Exists(strTempFolderNameAtt))
							{
								Directory.CreateDirectory(strTempFolderNameAtt);
							}
						}
						catch
						{
							// If the per-message folder cannot be created, the attachment goes to
							// a fixed fallback folder instead; if that also fails, the outer catch
							// logs it.
							strTempFolderNameAtt = strOutputPath + mlb.cStrFolderSlash + strTargetFolder + mlb.cStrFolderSlash + mlb.cConstValid + mlb.cStrFolderSlash + mlb.cConstContacts;

							if(!Directory.Exists(strTempFolderNameAtt))
							{
								Directory.CreateDirectory(strTempFolderNameAtt);
							}
						}

						// Any directory part in the stored name is dropped, so only the last
						// segment is used.
						strFileNameAtt = Path.GetFileName(strFileNameAtt);

						string strPathAndFileName = strTempFolderNameAtt + mlb.cStrFolderSlash + strFileNameAtt;

						// The resolved file path must lie inside the resolved folder, or the
						// attachment is skipped without a log entry; for example, a name of ".."
						// resolves to the parent folder and fails the prefix test.
						string strFullFolderAtt = Path.GetFullPath(strTempFolderNameAtt).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

						if(!Path.GetFullPath(strPathAndFileName).StartsWith(strFullFolderAtt, StringComparison.OrdinalIgnoreCase))
							continue;

						string strExtensionAtt = Path.GetExtension(strFileNameAtt);
						// The base name from UniqueFileName is joined with the original extension
						// to form the final path.
						strPathAndFileName = strTempFolderNameAtt + mlb.cStrFolderSlash + UniqueFileName(strTempFolderNameAtt, Path.GetFileNameWithoutExtension(strFileNameAtt), strExtensionAtt) + strExtensionAtt;

						// An existing file is never overwritten, and bPstWritten is set only when
						// a save actually happens.
						if(!File.Exists(strPathAndFileName))
						{
							oAttachment.Save(strPathAndFileName);
						
							bPstWritten = true;
						}
					}
					catch(Exception ex)
					{
						// A failure affects only this attachment; the loop carries on with the
						// next one.
						bErrorsFound = true;
						WriteMigrationLogFile_Entry("Attachment not saved: " + strTargetFolder + mlb.cStrFolderSlash + strUniqueFileName + " : " + ex.Message);
					}
				}
			}
			catch {}
		}

		private void SaveLocal_Dat(string strUniqueFileName, string strFileToSavePath)
		{
			try
			{
                // The copy goes to the output path under a folder named by strUniqueFileName,
                // which is created if it is missing.
                string strDestFolderName = strOutputPath + mlb.cStrFolderSlash + strUniqueFileName;

				if(!Directory.Exists(strDestFolderName))
				{
					Directory.CreateDirectory(strDestFolderName);
				}

				if(Directory.Exists(strDestFolderName))
				{
					string strFileName = string.Empty;
					
					// The name is cut after the last backslash, for example "C:\a\b.dat" gives
					// "b.dat"; with no backslash, Path.GetFileName is used.
					int iFileNameBegin = strFileToSavePath.LastIndexOf('\\');

					if(iFileNameBegin != -1)
					{
						strFileName = strFileToSavePath.Substring(iFileNameBegin + 1);
					}
					else
					{
						strFileName = Path.GetFileName(strFileToSavePath);
					}

					strDestFolderName = strDestFolderName + mlb.cStrFolderSlash + strFileName;

					// The third argument true lets the copy overwrite a file of the same name.
					System.IO.File.Copy(strFileToSavePath, strDestFolderName, true);
				}
			}
			catch(Exception ex)
			{
				bErrorsFound = true;
				WriteMigrationLogFile_Entry("File not saved: " + strFileToSavePath + " : " + ex.Message);
			}
			
		}

		/// <summary>
		/// Removes the last separator and everything after it, so a two-segment name returns its
		/// first segment; a name without the separator comes back unchanged.
		/// </summary>
		private string CleanWLMFolderName(string strWLMFolderName)
		{
			string strCleanedWLMFolderName;

			int iFolderNameBegin = strWLMFolderName.LastIndexOf(mlb.cStrFolderSlash);

			if(iFolderNameBegin != -1)
			{
				strCleanedWLMFolderName = strWLMFolderName.Substring(0, iFolderNameBegin);
			}
			else
			{
				strCleanedWLMFolderName = strWLMFolderName;
			}

			return strCleanedWLMFolderName;
		}
		
		private void MainWindow_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				try
				{
					// While the migration thread is alive, it is paused during the warning,
					// resumed afterwards, and the close is cancelled.
					if(destroyThread != null)
					{
						if(destroyThread.IsAlive)
						{
							if (destroyThread != null) destroyThread.Suspend();

							string strMsg = mlb.cStrMigrationInProgress;
							MessageBoxButtons buttons = MessageBoxButtons.OK;
							DialogResult result;

							result = MessageBox.Show(strMsg, strAppTitle, buttons, MessageBoxIcon.Warning);

							if (destroyThread != null) destroyThread.Resume();
							e.Cancel = true;
							
							return;
						}
					}
				}
				catch{}

				string strMsg2 = mlb.cConstDoYouWantToKeepOrDeleteWlMigrator;
				MessageBoxButtons buttons2 = MessageBoxButtons.YesNo;
				DialogResult result2;
		
				result2 = MessageBox.Show(strMsg2, strAppTitle, buttons2, MessageBoxIcon.Question);

				// Yes deletes the whole migration folder, ignoring errors, and then kills the
				// process, so the close never finishes normally; No lets the window close.
				if(result2 == DialogResult.Yes)
				{
					try
					{
						Directory.Delete(strMigrationPath, true);
					}
					catch
					{
					}

					Process.GetCurrentProcess().Kill();
				}
				else
				{
					e.Cancel = false;
				}
			}
			catch{}
		}
		
		private void MainWindow_Load(object sender, System.EventArgs e)
		{

		}

		private void MainWindow_Activated(object sender, System.EventArgs e)
		{

		}
		
		private void MainWindow_Close(object sender, System.EventArgs e)
		{

		}
		
		private void DownloadLogs(object sender, System.EventArgs e)
		{
			try
			{
				if(File.Exists(mlb.cConstMigrationLogName))
				{
					// The log program is started with the log path as its argument, and the two
					// follow-up calls wait until it exits.
					Process proc = Process.Start(mlb.cConstMigrationLogName, strMigrationLogPath);
                    proc.WaitForExit();
                    proc.Dispose();

                    CheckAndDownloadProgram();
                    DownloadMigrationLog();
                }
            }
			catch{}
		}
		
		private void OnScanImapFolders(object sender, System.EventArgs e)
		{
			System.Diagnostics.ProcessStartInfo exchengInfo = new System.Diagnostics.ProcessStartInfo(mlb.cStrExchangeLogParser);

			Process.Start(exchengInfo);
		}

		private void BrowseAccountPath(object sender, System.EventArgs e)
		{
			DialogResult result;

			try
			{
				result = openFileDialog.ShowDialog();

				// Any result other than Cancel sets bDownload; the folder of the first chosen
				// file, cut at its last backslash, goes into txtAccountPath.
				if(result != DialogResult.Cancel)
				{
					bDownload = true;

					string [] s = openFileDialog.FileNames;
		
					int k = s.Length;

					if(k > 0)
					{
						int iFileNameBegin = s[0].ToString().LastIndexOf('\\');

						if(iFileNameBegin != -1)
						{
							string strAccPath = s[0].Substring(0, iFileNameBegin);

							txtAccountPath.Text = strAccPath;
						}
					}
				}
			}
			catch
			{
				// On any error the info group box is hidden.
				gbInfo.Visible = false;
			}
		}
        
		private void OnClickCheckSecurityToken(object sender, System.EventArgs e)
		{
			string strMsg = mlb.cStrCheckSecurityToken;
			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			DialogResult result = MessageBox.Show(strMsg, strAppTitle, buttons, MessageBoxIcon.Question);

			// The flag follows the answer, so No clears a value set by an earlier Yes.
			if(result == DialogResult.Yes)
				bCheckSecurityToken = true;
			else
				bCheckSecurityToken = false;
		}

		public void AddTreeNode(TreeNode treeNodes, string strSource, int iImage, int yImage)
		{
            lblInfo.Text = strSource + mlb.cConstProcessingWait;

			// The first node goes at the root and is selected and focused; each later node goes
			// under treeNodes, and lastAddedNode always holds the node just added.
			if(OutlookStore_TreeView.Nodes.Count == 0)
			{
				lastAddedNode = OutlookStore_TreeView.Nodes.Add(strSource, strSource, iImage, yImage);

				OutlookStore_TreeView.SelectedNode = OutlookStore_TreeView.Nodes[0];

				OutlookStore_TreeView.Focus();
			}
			else
			{
				lastAddedNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
			}
		}
	}
}
