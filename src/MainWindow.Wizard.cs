using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private void ShowWizardPage(int page)
        {
            Main_tabControl.SelectedIndex = page - 1;
            btn_back.Enabled = page > 1;
        }

        private void btn_back_Click(object sender, EventArgs e)
        {
            if (curWizardPage > 1)
            {
                curWizardPage--;
                ShowWizardPage(curWizardPage);
            }
        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void worker_access_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] server = cbo_Exchange.Text.Split(':');
            src_IMAP_IP_Address = server[0];
            src_IMAP_IP_Port = server.Length > 1 ? int.Parse(server[1]) : 143;
            src_IMAP_IP_Ssl = src_IMAP_IP_Port == 993 ? 1 : 0;
            src_IMAP_IP_Username = txtUserName.Text;
            src_IMAP_IP_Password = txtPassword.Text;
            exchangeServerUrl = Txt_ExchangeServerurl.Text;
            if (CURRENT_IMPORT_TYPE == 16)
                GotoConversion();
            else
                UploadToImapServer(sender, e);
        }

        private void ResetWizardButtons()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ResetWizardButtons));
                return;
            }
            btn_Next.Text = "Next >";
            btn_Next.Enabled = true;
            btn_back.Enabled = true;
            cancel_btn.Enabled = true;
            btn_BrowseTarget.Enabled = true;
        }

        private void WriteMigrationLogFile_Entry(string strLogEntry)
        {
            try
            {
                Directory.CreateDirectory(strMigrationLogPath);
                File.AppendAllText(strMigrationLogPath + StringTable.Get(1594), strLogEntry + Environment.NewLine);
            }
            catch
            {
            }
        }

        private void UpdateDisplayLog(int value)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(UpdateDisplayLog), value);
                return;
            }
            // the bar counts folders (ReadFolderStructure steps it); a negative value starts it again
            if (value < 0)
                mboxProgressBar.Value = 0;
            lblInfo.Text = currentFolderDisplay;
        }

        private List<string> GetCheckedNodes(TreeNodeCollection nodes, ref List<string> fullPaths)
        {
            List<string> tags = new List<string>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    tags.Add(node.Tag.ToString());
                    fullPaths.Add(node.FullPath);
                }
                tags.AddRange(GetCheckedNodes(node.Nodes, ref fullPaths));
            }
            return tags;
        }

        public static partial class TopMostMessageBox
        {
            public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
            {
                Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (owner != null && owner.InvokeRequired)
                    return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(message, title, buttons)));
                using (Form topmostForm = new Form())
                {
                    topmostForm.TopMost = true;
                    topmostForm.ShowInTaskbar = false;
                    return MessageBox.Show(topmostForm, message, title, buttons);
                }
            }
        }
    }
}
