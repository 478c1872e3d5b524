using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        // Reads the .eml files of one source folder and writes them by kind; returns the number written.
        private Task<int> ReadFolderStructure(int folderIndex, int kind, object parent, string targetFolder, string sourceFolder, string rootPrefix,
            bool? indexed, ImapClient aspose, Chilkat.Imap chilkat, MailBee.ImapMail.Imap mailbee, string sourcePath)
        {
            int written = 0;
            string folderName = sourceFolder.TrimEnd('\\', '/');
            folderName = folderName.Substring(folderName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            string[] files = Directory.GetFiles(sourceFolder, "*.eml", SearchOption.TopDirectoryOnly);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            string outputFolder = targetFolder + "\\" + folderName;
            ExchangeFolderInfo exchangeFolder = null;
            string imapFolder = targetFolder;
            if (kind == 4 || kind == 12)
            {
                Directory.CreateDirectory(targetFolder);
                if (mboxWriter != null)
                    mboxWriter.Dispose();
                mboxWriter = new MboxrdStorageWriter(outputFolder + ".mbox", false);
            }
            else if (kind == 16)
            {
                string folderPath = sourceFolder.TrimEnd('\\');
                if (folderPath.StartsWith(strSourceDirectory + "\\"))
                    folderPath = folderPath.Substring(strSourceDirectory.Length + 1);
                folderPath = folderPath.Substring(folderPath.IndexOf('\\') + 1);
                string lowerName = folderName.ToLower();
                OpenTargetFolder(kind, string.Empty, ref exchangeFolder, folderPath, rootPrefix, true, lowerName.Contains("contacts"),
                    lowerName.Contains("calendar"), lowerName.Contains("tasks"), lowerName.Contains("notes"),
                    lowerName.Contains("journal"));
                if (exchangeFolder == null)
                {
                    bErrorsFound = true;
                    WriteMigrationLogFile_Entry("Mailbox folder not opened: " + folderPath);
                    return Task.FromResult(0);
                }
            }
            else if (kind == 21)
            {
                imapFolder = OpenImapFolder(outputFolder, aspose, chilkat, mailbee);
                if (imapFolder == null)
                {
                    bErrorsFound = true;
                    WriteMigrationLogFile_Entry("IMAP folder not created: " + targetFolder);
                    return Task.FromResult(0);
                }
            }
            else
            {
                Directory.CreateDirectory(outputFolder);
                if (kind == 22)
                    CalvaRaOPIM_WLMMigrator.RGE.WriteOPIM(outputFolder, CalvaRaOPIM.OPIMType.Directory);
            }
            strOutputPath = targetFolder;
            for (int i = 0; i < files.Length; i++)
            {
                if (migrationCancel)
                    break;
                string sourceFile = files[i].Replace('/', '\\');
                try
                {
                    MailMessage mailMessage = MailMessage.Load(files[i]);
                    string subject = mailMessage.Subject ?? string.Empty;
                    RepairEncodedText(ref subject);
                    mailMessage.Subject = subject;
                    if (chk_ApplyAttributeMapping.Checked)
                        ApplyAttributeMapping(mailMessage);
                    MapiMessage message = null;
                    if (kind == 1 || kind == 7 || kind == 8 || kind == 22)
                        message = MapiMessage.FromMailMessage(mailMessage);
                    string fileName = BuildFileName(message, mailMessage, i + 1, sourceFile).Trim();
                    if (fileName.Length == 0)
                        fileName = (i + 1).ToString();
                    if (kind == 4 || kind == 12)
                        mboxWriter.WriteMessage(mailMessage);
                    else if (kind == 16)
                        Client.AppendMessage(exchangeFolder.Uri, mailMessage);
                    else if (kind == 21)
                        AppendImapMessage(imapFolder, mailMessage, aspose, chilkat, mailbee);
                    else if (message != null)
                    {
                        string uniqueName = UniqueFileName(outputFolder, fileName, ".msg");
                        message.Save(outputFolder + "\\" + uniqueName + ".msg");
                        if (kind == 1 && message.Attachments.Count > 0)
                        {
                            SaveAttachments(message, uniqueName, folderName);
                            bTotalAttachmentsSaved = true;
                        }
                    }
                    else
                    {
                        string uniqueName = UniqueFileName(outputFolder, fileName, ".eml");
                        mailMessage.Save(outputFolder + "\\" + uniqueName + ".eml");
                    }
                    written++;
                }
                catch (Exception ex)
                {
                    bErrorsFound = true;
                    WriteMigrationLogFile_Entry("Message not migrated: " + sourceFile + " : " + ex.Message);
                }
                currentFolderDisplay = folderName + ": " + (i + 1) + " / " + files.Length;
                UpdateDisplayLog(written);
            }
            if (mboxWriter != null)
            {
                mboxWriter.Dispose();
                mboxWriter = null;
            }
            WriteMigrationLogFile_Entry(folderName + " : " + written + " message(s) written");
            Invoke(new MethodInvoker(mboxProgressBar.PerformStep));
            return Task.FromResult(written);
        }

        // Creates the server folder (\ turned into the server's / delimiter) through whichever IMAP client is given.
        private string OpenImapFolder(string targetFolder, ImapClient aspose, Chilkat.Imap chilkat, MailBee.ImapMail.Imap mailbee)
        {
            string imapFolder = targetFolder.Trim('\\').Replace('\\', '/').Replace('\t', ' ');
            if (aspose != null)
            {
                if (!aspose.ExistFolder(imapFolder))
                    aspose.CreateFolder(imapFolder);
            }
            else if (mailbee != null)
            {
                if (mailbee.DownloadFolders(false, null, imapFolder).Count == 0 && !mailbee.CreateFolder(imapFolder))
                    return null;
            }
            else if (chilkat == null || !chilkat.CreateMailbox(imapFolder))
                return null;
            return imapFolder;
        }

        // Uploads the message as read, mapped and repaired above, whichever client is given.
        private void AppendImapMessage(string imapFolder, MailMessage mailMessage, ImapClient aspose, Chilkat.Imap chilkat, MailBee.ImapMail.Imap mailbee)
        {
            MemoryStream mime = new MemoryStream();
            mailMessage.Save(mime);
            if (aspose != null)
                aspose.AppendMessage(imapFolder, mailMessage);
            else if (mailbee != null)
            {
                if (!mailbee.UploadMessage(mime.ToArray(), imapFolder))
                    throw new IOException("IMAP upload refused: " + imapFolder);
            }
            else if (!chilkat.AppendMime(imapFolder, System.Text.Encoding.UTF8.GetString(mime.ToArray())))
                throw new IOException(chilkat.LastErrorText);
        }

        private string UniqueFileName(string folder, string fileName, string extension)
        {
            string uniqueName = fileName;
            for (int n = 1; File.Exists(folder + "\\" + uniqueName + extension); n++)
                uniqueName = fileName + "_" + n;
            return uniqueName;
        }

        private void ApplyAttributeMapping(MailMessage mailMessage)
        {
            string fromAddress = mailMessage.From != null ? mailMessage.From.Address : string.Empty;
            string fromName = mailMessage.From != null ? mailMessage.From.DisplayName : string.Empty;
            if (chk_FromEmail.Checked)
                fromAddress = txt_FromEmail.Text;
            if (chk_FromUid.Checked && fromAddress.IndexOf('@') != -1)
                fromAddress = txt_FromuserID.Text + fromAddress.Substring(fromAddress.IndexOf('@'));
            if (chk_FromFirstName.Checked)
                fromName = txt_FromFirstName.Text;
            mailMessage.From = new MailAddress(fromAddress, fromName);
            if (mailMessage.To.Count > 0 && (chk_ToEmail.Checked || chk_ToFirstName.Checked))
            {
                string toAddress = chk_ToEmail.Checked ? txt_ToEmail.Text : mailMessage.To[0].Address;
                string toName = chk_ToFirstName.Checked ? txt_ToFirstName.Text : mailMessage.To[0].DisplayName;
                mailMessage.To[0] = new MailAddress(toAddress, toName);
            }
        }
    }
}
