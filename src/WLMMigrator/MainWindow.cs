using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace WLMMigrator
{
    public partial class MainWindow : Form {

        private void BrowseOutput_Click(
          object sender,
          EventArgs e)
        {
            string timeStamp;
            string targetPath;
            if (this.cfd76752793a86b690bcc4dd8196575ed != 0 && this.cfd76752793a86b690bcc4dd8196575ed != 23)
            {
                if (this.c038665390eccd5fdbbf163885d3c16f2.ShowDialog() != DialogResult.OK)
                    return;
                timeStamp = DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                targetPath = this.c038665390eccd5fdbbf163885d3c16f2.SelectedPath + "\\" + this.c09f0ec62fa81fae808a9b28858922c18 + "_" + timeStamp;
                if (this.cfd76752793a86b690bcc4dd8196575ed == 26 || this.cfd76752793a86b690bcc4dd8196575ed == 27)
                {
                    this.c8981bbdeb8562df014115c5f066a9c5c = targetPath;
                    FileStream fileStream = File.Create(this.c8981bbdeb8562df014115c5f066a9c5c);
                    this.c8981bbdeb8562df014115c5f066a9c5c = targetPath + ".olm";
                    Directory.CreateDirectory(this.c8981bbdeb8562df014115c5f066a9c5c);
                    this.cb24b5238a132a4a48526900c0ebfc941.Text = this.c8981bbdeb8562df014115c5f066a9c5c;
                }
                else
                {
                    DirectoryInfo directoryInfo = Directory.CreateDirectory(targetPath);
                    this.cb24b5238a132a4a48526900c0ebfc941.Text = targetPath;
                    this.ce87b9d978d444b1a92638eebad806b48 = "false";
                }
                if (this.cfd76752793a86b690bcc4dd8196575ed != 26 && this.cfd76752793a86b690bcc4dd8196575ed != 27)
                    return;
                this.c82b5c915a06f0527ab0b495277003d63 = this.cb24b5238a132a4a48526900c0ebfc941.Text;
            }
            else
            {
                if (this.cfd76752793a86b690bcc4dd8196575ed == 0)
                {
                    string defaultName = this.c09f0ec62fa81fae808a9b28858922c18 + "_" + DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                    this.cadb08bb9e34ccedadb373a87264a69d1.FileName = defaultName;
                    if (this.cadb08bb9e34ccedadb373a87264a69d1.ShowDialog() != DialogResult.OK)
                        return;
                    this.cb24b5238a132a4a48526900c0ebfc941.Text = this.cadb08bb9e34ccedadb373a87264a69d1.FileName;
                    this.ce87b9d978d444b1a92638eebad806b48 = "true";
                    this.cadb08bb9e34ccedadb373a87264a69d1.FileName = defaultName;
                    return;
                }
                if (this.cfd76752793a86b690bcc4dd8196575ed != 23)
                    return;
                string dataFileName = this.c09f0ec62fa81fae808a9b28858922c18 + "_" + DateTime.Now.ToString("YMMdd_hhmmss");
                this.cadb08bb9e34ccedadb373a87264a69d1.FileName = dataFileName;
                this.cadb08bb9e34ccedadb373a87264a69d1.Filter = "Your Outlook Data File (.ost)|*.ost|Outlook Data File (.pst)|*.pst";
                if (this.cadb08bb9e34ccedadb373a87264a69d1.ShowDialog() != DialogResult.OK)
                    return;
                this.cb24b5238a132a4a48526900c0ebfc941.Text = this.cadb08bb9e34ccedadb373a87264a69d1.FileName;
                this.ce87b9d978d444b1a92638eebad806b48 = "true";
            }
        }

        private bool InitializeSettings()
        {
            try
            {
                this.c09f0ec62fa81fae808a9b28858922c18 = "Migration";
                if (this.cc8c650f407361c6aa2a08e8fcafb0a3b.Checked)
                {
                    if (this.ca6d90893fa674af72dd869df36ae1fce.Checked)
                    {
                        if (this.ca395d03dc06f7ce8e8546aeab7402bae.Text.Length > 0)
                            this.c09f0ec62fa81fae808a9b28858922c18 = this.ca395d03dc06f7ce8e8546aeab7402bae.Text;
                    }
                }
                this.c9d97d0ada1e391a830d93859ecbefe67.SelectedIndex = 0;
                this.ca3d0393c6c7fa6638fe2696fcaf19de5.SelectedIndex = 0;
                this.c15945101b7e1e4f718ca7c770b087168 = 0;
                this.c532b048dba7182c120aa8e7a59dcfa7b.SelectedIndex = 0;
                this.c121cc2a53dc3584add0b0334413b4201.SelectedIndex = 0;
                this.cfd76752793a86b690bcc4dd8196575ed = 0;
                this.c532b048dba7182c120aa8e7a59dcfa7b.Enabled = false;
                this.c532b048dba7182c120aa8e7a59dcfa7b.Visible = false;
                this.c7d111c2827716ce8e5d885458b47c1a6.Visible = false;
                this.cb24b5238a132a4a48526900c0ebfc941.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                this.cadb08bb9e34ccedadb373a87264a69d1.InitialDirectory = this.cb24b5238a132a4a48526900c0ebfc941.Text;
                this.ce87b9d978d444b1a92638eebad806b48 = "true";
                string timeStamp = DateTime.Now.ToString("_hh-mm-ss_dd-MM-yyyy");
                string defaultName = this.c09f0ec62fa81fae808a9b28858922c18 + "_" + timeStamp;
                this.cadb08bb9e34ccedadb373a87264a69d1.FileName = defaultName;
                this.cb24b5238a132a4a48526900c0ebfc941.Text = this.cb24b5238a132a4a48526900c0ebfc941.Text + "\\" + defaultName + ".msg";
                if (this.ce0d6e7e3975d1081c304aa4c29531a0d && !this.c32eed9430ed42b86e451d9bee7ca2fcc)
                {
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(31);
                }
                else if (!this.ce0d6e7e3975d1081c304aa4c29531a0d)
                {
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                    this.c121cc2a53dc3584add0b0334413b4201.Items.RemoveAt(22);
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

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
                if (((object)mailMessage.From).ToString().Length > 0)
                {
                    sender = ((object)mailMessage.From).ToString();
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
                recipient = ((System.Collections.ObjectModel.Collection<Aspose.Email.MailAddress>)mailMessage.To)[0].Address;
                if (recipient.Length == 0)
                    recipient = ((System.Collections.ObjectModel.Collection<Aspose.Email.MailAddress>)mailMessage.To)[0].DisplayName;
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
            if (this.c15945101b7e1e4f718ca7c770b087168 == 0)
            {
                string baseName = string.Empty;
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
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 1)
                fileName = subject + "_" + day + "-" + month + "-" + year;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 2)
                fileName = sender + "_" + subject + "_" + year + "-" + month + "-" + day;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 3)
                fileName = sender + "_" + subject + "_" + day + "-" + month + "-" + year;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 4)
                fileName = day + "-" + month + "-" + year + "_" + sender + "_" + subject;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 5)
                fileName = year + "-" + month + "-" + day + " " + hour + "_" + minute + "_" + second + "_" + sender + "_" + subject;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 6)
                fileName = year + "-" + month + "-" + day + "-" + hour + minute;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 7)
                fileName = sender + "_" + year + "-" + month + "-" + day + "-" + hour + minute;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 8)
                fileName = month + "-" + day + "-" + year + "_" + subject + "_" + sender;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 9)
                fileName = year + "-" + month + "-" + day + "_" + sender + "_" + subject;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 10)
                fileName = recipient + "_" + subject + "_" + day + "-" + month + "-" + year;
            else if (this.c15945101b7e1e4f718ca7c770b087168 == 11)
                fileName = index.ToString();
            return fileName;
        }
    }
}
