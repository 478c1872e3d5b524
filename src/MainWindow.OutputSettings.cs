/*
 * Chooses where migrated output goes and how each exported message file is named.
 * BrowseOutput_Click branches on CURRENT_IMPORT_TYPE: types 0 and 23 pick a single destination
 * file through BrowseDestinationDialog, while other types pick a folder and create a timestamped
 * subfolder inside it. InitializeSettings resets the form to type 0 with a desktop .msg path and
 * sets StorName, which every default name here starts with. BuildFileName uses
 * namingConventionIndex, which InitializeSettings sets to 0, to build a per-message name from the
 * subject, sender, first recipient, date parts, source file name or a running index.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace WLMMigrator
{
    public partial class MainWindow : Form {

        /// <summary>
        /// Updates TxtFinalPath, and for some types creates the output location on disk, only when
        /// the user confirms the dialog; cancelling leaves every field unchanged.
        /// </summary>
        private void BrowseOutput_Click(
          object sender,
          EventArgs e)
        {
            string timeStamp;
            string targetPath;
            // Every type other than 0 and 23 writes into a folder, and the timestamp gives each
            // run its own subfolder unless two runs fall in the same second.
            if (this.CURRENT_IMPORT_TYPE != 0 && this.CURRENT_IMPORT_TYPE != 23)
            {
                if (this.BrowseFolderDialog.ShowDialog() != DialogResult.OK)
                    return;
                timeStamp = DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                // With SelectedPath D:\Out and StorName Migration this gives
                // D:\Out\Migration__hh-mm-ss_dd-MM-yyyy, with a double underscore because the
                // timestamp format itself starts with one.
                targetPath = this.BrowseFolderDialog.SelectedPath + "\\" + this.StorName + "_" + timeStamp;
                if (this.CURRENT_IMPORT_TYPE == 26 || this.CURRENT_IMPORT_TYPE == 27)
                {
                    // Types 26 and 27 first create an empty file at the bare path and then a
                    // directory at that path plus ".olm", so both exist side by side.
                    // strOutputFolderPath and the text box end up naming the .olm directory.
                    this.strOutputFolderPath = targetPath;
                    FileStream fileStream = File.Create(this.strOutputFolderPath);
                    fileStream.Close();
                    this.strOutputFolderPath = targetPath + ".olm";
                    Directory.CreateDirectory(this.strOutputFolderPath);
                    this.TxtFinalPath.Text = this.strOutputFolderPath;
                }
                else
                {
                    Directory.CreateDirectory(targetPath);
                    this.TxtFinalPath.Text = targetPath;
                    // CURRENT_EXPORT_TYPE is a string flag: "false" after a folder was created
                    // here, "true" after a single destination file was chosen.
                    this.CURRENT_EXPORT_TYPE = "false";
                }
                // Only types 26 and 27 copy the final path into strOutputBaseFolder; other folder
                // types return with it unchanged.
                if (this.CURRENT_IMPORT_TYPE != 26 && this.CURRENT_IMPORT_TYPE != 27)
                    return;
                this.strOutputBaseFolder = this.TxtFinalPath.Text;
            }
            else
            {
                if (this.CURRENT_IMPORT_TYPE == 0)
                {
                    // The default name is built before the dialog opens and is written back into
                    // the dialog afterwards, so the next opening proposes a generated name again
                    // instead of the user's last choice.
                    string defaultName = this.StorName + "_" + DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                    this.BrowseDestinationDialog.FileName = defaultName;
                    if (this.BrowseDestinationDialog.ShowDialog() != DialogResult.OK)
                        return;
                    this.TxtFinalPath.Text = this.BrowseDestinationDialog.FileName;
                    this.CURRENT_EXPORT_TYPE = "true";
                    this.BrowseDestinationDialog.FileName = defaultName;
                    return;
                }
                if (this.CURRENT_IMPORT_TYPE != 23)
                    return;
                // This branch is reached only for type 23. It uses a compact yyyyMMdd_hhmmss stamp
                // and limits the dialog to .ost and .pst files.
                string dataFileName = this.StorName + "_" + DateTime.Now.ToString("yyyyMMdd_hhmmss");
                this.BrowseDestinationDialog.FileName = dataFileName;
                this.BrowseDestinationDialog.Filter = "Your Outlook Data File (.ost)|*.ost|Outlook Data File (.pst)|*.pst";
                if (this.BrowseDestinationDialog.ShowDialog() != DialogResult.OK)
                    return;
                this.TxtFinalPath.Text = this.BrowseDestinationDialog.FileName;
                this.CURRENT_EXPORT_TYPE = "true";
            }
        }

        /// <summary>
        /// Resets the output controls to their defaults and trims the destination list. It returns
        /// true whether or not an exception occurs; any steps that ran before an exception stay
        /// applied.
        /// </summary>
        private bool InitializeSettings()
        {
            try
            {
                this.StorName = "Migration";
                // StorName becomes the custom text only when both check boxes are ticked and the
                // text is non-empty; otherwise it stays "Migration".
                if (this.chk_ApplyAttributeMapping.Checked)
                {
                    if (this.chk_OutputName.Checked)
                    {
                        if (this.txt_OutputName.Text.Length > 0)
                            this.StorName = this.txt_OutputName.Text;
                    }
                }
                this.cboNamingConvention.SelectedIndex = 0;
                this.cboLanguage.SelectedIndex = 0;
                this.namingConventionIndex = 0;
                this.cboProfile.SelectedIndex = 0;
                this.combodestination.SelectedIndex = 0;
                this.CURRENT_IMPORT_TYPE = 0;
                this.cboProfile.Enabled = false;
                this.cboProfile.Visible = false;
                this.lblProfile.Visible = false;
                // The desktop folder becomes the dialog's starting directory before the default
                // file name is appended to the text box.
                this.TxtFinalPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                this.BrowseDestinationDialog.InitialDirectory = this.TxtFinalPath.Text;
                this.CURRENT_EXPORT_TYPE = "true";
                string timeStamp = DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                string defaultName = this.StorName + "_" + timeStamp;
                this.BrowseDestinationDialog.FileName = defaultName;
                // The result looks like <Desktop>\Migration__hh-mm-ss_dd-MM-yyyy.msg, matching the
                // file name preset in the dialog.
                this.TxtFinalPath.Text = this.TxtFinalPath.Text + "\\" + defaultName + ".msg";
                // Each RemoveAt shifts later items down, so removing the same index again takes
                // the next item. This branch drops the seven items that were at indices 31 to 37,
                // and the branch below drops the sixteen items that were at indices 22 to 37.
                if (this.ce0d6e7e3975d1081c304aa4c29531a0d && !this.c32eed9430ed42b86e451d9bee7ca2fcc)
                {
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                    this.combodestination.Items.RemoveAt(31);
                }
                else if (!this.ce0d6e7e3975d1081c304aa4c29531a0d)
                {
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                    this.combodestination.Items.RemoveAt(22);
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Builds the file name for one message from the pattern chosen by namingConventionIndex.
        /// Each part is read in its own try block, so a part that fails stays an empty string and
        /// the name is built without it.
        /// </summary>
        private string BuildFileName(
          MapiMessage message,
          Aspose.Email.MailMessage mailMessage,
          int index,
          string sourcePath)
        {
            string fileName = string.Empty;
            string subject = string.Empty;
            string sender = string.Empty;
            string day = string.Empty;
            string month = string.Empty;
            string year = string.Empty;
            string hour = string.Empty;
            string minute = string.Empty;
            string second = string.Empty;
            string recipient = string.Empty;
            try
            {
                // Characters that Windows forbids in file names, plus tab, newline and carriage
                // return, become underscores. The sender and recipient blocks below replace the
                // same set except carriage return.
                if (mailMessage.Subject.ToString().Length > 0)
                {
                    subject = mailMessage.Subject.ToString();
                    subject = subject.Replace(':', '_');
                    subject = subject.Replace('*', '_');
                    subject = subject.Replace('?', '_');
                    subject = subject.Replace('>', '_');
                    subject = subject.Replace('<', '_');
                    subject = subject.Replace('|', '_');
                    subject = subject.Replace('"', '_');
                    subject = subject.Replace('\\', '_');
                    subject = subject.Replace('/', '_');
                    subject = subject.Replace('\t', '_');
                    subject = subject.Replace('\n', '_');
                    subject = subject.Replace('\r', '_');
                }
            }
            catch
            {
            }
            try
            {
                if (mailMessage.From.ToString().Length > 0)
                {
                    sender = mailMessage.From.ToString();
                    sender = sender.Replace(':', '_');
                    sender = sender.Replace('*', '_');
                    sender = sender.Replace('?', '_');
                    sender = sender.Replace('>', '_');
                    sender = sender.Replace('<', '_');
                    sender = sender.Replace('|', '_');
                    sender = sender.Replace('"', '_');
                    sender = sender.Replace('\\', '_');
                    sender = sender.Replace('/', '_');
                    sender = sender.Replace('\t', '_');
                    sender = sender.Replace('\n', '_');
                }
            }
            catch
            {
            }
            try
            {
                // Takes the first To recipient's address, falling back to its display name when
                // the address is empty. With no recipients, the index access throws and recipient
                // stays empty.
                recipient = mailMessage.To[0].Address;
                if (recipient.Length == 0)
                    recipient = mailMessage.To[0].DisplayName;
                recipient = recipient.Trim();
                recipient = recipient.Replace(':', '_');
                recipient = recipient.Replace('*', '_');
                recipient = recipient.Replace('?', '_');
                recipient = recipient.Replace('>', '_');
                recipient = recipient.Replace('<', '_');
                recipient = recipient.Replace('|', '_');
                recipient = recipient.Replace('"', '_');
                recipient = recipient.Replace('\\', '_');
                recipient = recipient.Replace('/', '_');
                recipient = recipient.Replace('\t', '_');
                recipient = recipient.Replace('\n', '_');
            }
            catch
            {
            }
            // The date comes from the MAPI delivery time and falls back to mailMessage.Date if
            // reading it throws. The fallback has no guard of its own, so an exception there
            // leaves the method.
            try
            {
                day = message.DeliveryTime.Day.ToString("00");
                month = message.DeliveryTime.Month.ToString("00");
                year = message.DeliveryTime.Year.ToString();
                hour = message.DeliveryTime.Hour.ToString("00");
                minute = message.DeliveryTime.Minute.ToString("00");
                second = message.DeliveryTime.Second.ToString("00");
            }
            catch
            {
                day = mailMessage.Date.Day.ToString("00");
                month = mailMessage.Date.Month.ToString("00");
                year = mailMessage.Date.Year.ToString();
                hour = mailMessage.Date.Hour.ToString("00");
                minute = mailMessage.Date.Minute.ToString("00");
                second = mailMessage.Date.Second.ToString("00");
            }
            // The date parts are zero-padded to two digits except the year. For example,
            // convention 5 gives "YYYY-MM-DD hh_mm_ss_sender_subject", and convention 6 joins hour
            // and minute with no separator, as in "YYYY-MM-DD-hhmm".
            if (this.namingConventionIndex == 0)
            {
                string baseName = string.Empty;
                // Convention 0 reuses the source file's name without its extension:
                // C:\mail\a.b.eml gives "a.b" because only the last dot counts. A path without a
                // backslash yields an empty name.
                int slashIndex = sourcePath.LastIndexOf('\\');
                if (slashIndex != -1)
                {
                    baseName = sourcePath.Substring(slashIndex + 1);
                    int dotIndex = baseName.ToString().LastIndexOf('.');
                    if (dotIndex != -1)
                        baseName = baseName.ToString().Substring(0, dotIndex);
                }
                fileName = baseName;
            }
            else if (this.namingConventionIndex == 1)
                fileName = subject + "_" + day + "-" + month + "-" + year;
            else if (this.namingConventionIndex == 2)
                fileName = sender + "_" + subject + "_" + year + "-" + month + "-" + day;
            else if (this.namingConventionIndex == 3)
                fileName = sender + "_" + subject + "_" + day + "-" + month + "-" + year;
            else if (this.namingConventionIndex == 4)
                fileName = day + "-" + month + "-" + year + "_" + sender + "_" + subject;
            else if (this.namingConventionIndex == 5)
                fileName = year + "-" + month + "-" + day + " " + hour + "_" + minute + "_" + second + "_" + sender + "_" + subject;
            else if (this.namingConventionIndex == 6)
                fileName = year + "-" + month + "-" + day + "-" + hour + minute;
            else if (this.namingConventionIndex == 7)
                fileName = sender + "_" + year + "-" + month + "-" + day + "-" + hour + minute;
            else if (this.namingConventionIndex == 8)
                fileName = month + "-" + day + "-" + year + "_" + subject + "_" + sender;
            else if (this.namingConventionIndex == 9)
                fileName = year + "-" + month + "-" + day + "_" + sender + "_" + subject;
            else if (this.namingConventionIndex == 10)
                fileName = recipient + "_" + subject + "_" + day + "-" + month + "-" + year;
            else if (this.namingConventionIndex == 11)
                fileName = index.ToString();
            // An index outside 0 to 11 matches no branch and returns the empty string; convention
            // 11 returns just the running index, such as "42".
            return fileName;
        }
    }
}
