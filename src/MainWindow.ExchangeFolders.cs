using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Identity.Client;

namespace WLMMigrator
{
    public partial class MainWindow : Form

    {
        private void OpenTargetFolder(int sourceKind, string mailboxAddress, ref ExchangeFolderInfo folderInfo, string folderPath, string rootPrefix, bool isMail, bool isContacts, bool isCalendar, bool isTasks, bool isNotes, bool isJournal)

        {
            try
            {
                try
                {
                    ((IDisposable)this.Client).Dispose();
                }
                catch
                {
                }


                #region ENABLE EWS OAUTH
                string[] scopes = new string[] { A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29545) };

                var accounts = publicClientApplication.GetAccountsAsync().Result;


                AuthenticationResult result = publicClientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).
                    WithForceRefresh(true).ExecuteAsync().Result;

                string accessToken = result.AccessToken;

                oauthCredential = new OAuthNetworkCredential(accessToken);
                #endregion







                if (oauthCredential != null)
                {
                    Client = EWSClient.GetEWSClient(this.exchangeServerUrl, this.oauthCredential);

                    Client.UseSlashAsFolderSeparator = true;
                }
                else
                {
                    Client = EWSClient.GetEWSClient(this.exchangeServerUrl, this.txtUserName.Text, this.txtPassword.Text);
                    
                    Client.UseSlashAsFolderSeparator = true;
                }

                this.mailboxInfo = Client.GetMailboxInfo(this.txtUserName.Text);
                
                if (this.chkAdministrator.Checked && (sourceKind == 11 || sourceKind == 23) && mailboxAddress != A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4082))
                {
                    Client.ImpersonateUser(ItemChoice.SmtpAddress, mailboxAddress);
                    ExchangeMailboxInfo info = Client.GetMailboxInfo(mailboxAddress);
                    this.mailboxInfo = info;
                }

                try
                {
                    string text = folderPath;
                    if (this.chkMapWellKnownFolders.Checked)
                    {
                        if (rootPrefix.Length > 0)
                        {
                            text = text.Replace(rootPrefix + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), "");
                            folderPath = text;
                    }
                        string text2 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557);
                        string text3 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582);
                        string text4 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26584);
                        string text5 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597);
                        string text6 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610);
                        string text7 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631);
                        string text8 = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089);
                        if (this.chkLocalizedFolders.Checked)
                        {
                            this.GetServerSettings(ref text2, ref text3, ref text4, ref text5, ref text6, ref text7, ref text8);
                    }
                        try
                        {
                            string l = folderPath;
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26687)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.NotesUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26659)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.TasksUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.InboxUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.DeletedItemsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.DraftsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610)) || l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26698)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.SentItemsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26584)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.OutboxUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29640)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.JournalUri);
                                return;
                            }
                            if ((l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631)) && !l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29655))) | isCalendar)
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.CalendarUri);
                                return;
                            }
                            if ((l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089)) && !l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29674))) | isContacts)
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.ContactsUri);
                                return;
                            }
                            if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29693), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29706), StringComparison.OrdinalIgnoreCase);
                                if (num != -1)
                                {
                                    l = l.Remove(num, 6);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29706), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.NotesUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.NotesUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29719), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num2 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29732), StringComparison.OrdinalIgnoreCase);
                                if (num2 != -1)
                                {
                                    l = l.Remove(num2, 6);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29732), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                               Client.FolderExists(mailboxInfo.TasksUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.TasksUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29745), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text3 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num3 = l.IndexOf(text3 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num3 != -1)
                                {
                                    l = l.Remove(num3, text3.Length + 1);
                                }

                                num3 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29745), StringComparison.OrdinalIgnoreCase);
                                if (num3 != -1)
                                {
                                    l = l.Remove(num3, 6);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29758), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.InboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.InboxUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29771), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text2 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num4 = l.IndexOf(text2 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num4 != -1)
                                {
                                    l = l.Remove(num4, text2.Length + 1);
                                }

                                num4 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29771), StringComparison.OrdinalIgnoreCase);
                                if (num4 != -1)
                                {
                                    l = l.Remove(num4, 14);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29800), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.DeletedItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29829), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text5 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num5 = l.IndexOf(text5 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num5 != -1)
                                {
                                    l = l.Remove(num5, text5.Length + 1);
                                }

                                num5 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29829), StringComparison.OrdinalIgnoreCase);
                                if (num5 != -1)
                                {
                                    l = l.Remove(num5, 7);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29844), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.DraftsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29859), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29882), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text6 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num6 = l.IndexOf(text6 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num6 != -1)
                                {
                                    l = l.Remove(num6, text6.Length + 1);
                                }

                                num6 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29859), StringComparison.OrdinalIgnoreCase);
                                if (num6 != -1)
                                {
                                    l = l.Remove(num6, 11);
                                }

                                num6 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29882), StringComparison.OrdinalIgnoreCase);
                                if (num6 != -1)
                                {
                                    l = l.Remove(num6, 5);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29893), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.SentItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29916), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num7 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29916), StringComparison.OrdinalIgnoreCase);
                                if (num7 != -1)
                                {
                                    l = l.Remove(num7, 7);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29931), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.OutboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29946), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num8 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29946), StringComparison.OrdinalIgnoreCase);
                                if (num8 != -1)
                                {
                                    l = l.Remove(num8, 8);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29963), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.JournalUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.JournalUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29980), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num9 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29980), StringComparison.OrdinalIgnoreCase);
                                if (num9 != -1)
                                {
                                    l = l.Remove(num9, 12);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30005), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.JunkeMailsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.JunkeMailsUri, full);
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30028), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text7 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num10 = l.IndexOf(text7 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num10 != -1)
                                {
                                    l = l.Remove(num10, text7.Length + 1);
                                }

                                num10 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30028), StringComparison.OrdinalIgnoreCase);
                                if (num10 != -1)
                                {
                                    l = l.Remove(num10, 9);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30047), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.CalendarUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, full, ExchangeFolderType.Appointment);
                                    Client.UseSlashAsFolderSeparator = true;
                                }

                                return;
                            }
                            else if (l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30066), StringComparison.OrdinalIgnoreCase) != -1 || l.IndexOf(text8 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int num11 = l.IndexOf(text8 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (num11 != -1)
                                {
                                    l = l.Remove(num11, text8.Length + 1);
                                }

                                num11 = l.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30066), StringComparison.OrdinalIgnoreCase);
                                if (num11 != -1)
                                {
                                    l = l.Remove(num11, 9);
                                }

                                l = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30085), "");
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.ContactsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(mailboxInfo.ContactsUri, full, ExchangeFolderType.Contact);
                                    Client.UseSlashAsFolderSeparator = true;
                                }

                                return;
                            }
                            else
                            {
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.RootUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.RootUri, full);
                                }
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            folderInfo = null;
                            WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
                        }
                        return;
                    }
                    else
                    {
                        if (isCalendar)
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.targetRootFolderName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(mailboxInfo.CalendarUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, fullFolderName, ExchangeFolderType.Appointment);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else if (isContacts)
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.targetRootFolderName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(mailboxInfo.ContactsUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                folderInfo = Client.CreateFolder(mailboxInfo.ContactsUri, fullFolderName, ExchangeFolderType.Contact);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.targetRootFolderName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(mailboxInfo.RootUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                folderInfo = Client.CreateFolder(mailboxInfo.RootUri, fullFolderName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    folderInfo = null;
                    WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                folderInfo = null;
                WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
            }
        }

    }
}
