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

                var accounts = c1f0d444e4d737dad89dd555ce2138282.GetAccountsAsync().Result;


                AuthenticationResult result = c1f0d444e4d737dad89dd555ce2138282.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).
                    WithForceRefresh(true).ExecuteAsync().Result;

                string accessToken = result.AccessToken;

                cfbc712e4ca261d868a6679ebc2e86678 = new OAuthNetworkCredential(accessToken);
                #endregion







                if (cfbc712e4ca261d868a6679ebc2e86678 != null)
                {
                    Client = EWSClient.GetEWSClient(this.c7e33c49e87e54d2a38597a8c9ac9ef0c, this.cfbc712e4ca261d868a6679ebc2e86678);

                    Client.UseSlashAsFolderSeparator = true;
                }
                else
                {
                    Client = EWSClient.GetEWSClient(this.c7e33c49e87e54d2a38597a8c9ac9ef0c, this.c8d405ab338bf5b961073fbba37f4c8b8.Text, this.ca3858e11950f318bd855f312c5ed1881.Text);
                    
                    Client.UseSlashAsFolderSeparator = true;
                }

                this.c58a81662fa2656258293006cf9e12698 = Client.GetMailboxInfo(this.c8d405ab338bf5b961073fbba37f4c8b8.Text);
                
                if (this.cf4ceec9eaef128b1fcd44c3f9436b59a.Checked && (sourceKind == 11 || sourceKind == 23) && mailboxAddress != A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4082))
                {
                    Client.ImpersonateUser(ItemChoice.SmtpAddress, mailboxAddress);
                    ExchangeMailboxInfo info = Client.GetMailboxInfo(mailboxAddress);
                    this.c58a81662fa2656258293006cf9e12698 = info;
                }

                try
                {
                    string text = folderPath;
                    if (this.c4e100b3ffe4fec15bd7d40d8b3d2fc02.Checked)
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
                        if (this.cdeb7d94c095b12adb677a3b8c441bb75.Checked)
                        {
                            this.GetServerSettings(ref text2, ref text3, ref text4, ref text5, ref text6, ref text7, ref text8);
                    }
                        try
                        {
                            string l = folderPath;
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26687)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.NotesUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26659)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.TasksUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.InboxUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.DeletedItemsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.DraftsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610)) || l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26698)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.SentItemsUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26584)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.OutboxUri);
                                return;
                            }
                            if (l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29640)))
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.JournalUri);
                                return;
                            }
                            if ((l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631)) && !l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29655))) | isCalendar)
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.CalendarUri);
                                return;
                            }
                            if ((l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089)) && !l.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29674))) | isContacts)
                            {
                                folderInfo = Client.GetFolderInfo(this.c58a81662fa2656258293006cf9e12698.ContactsUri);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.NotesUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.NotesUri, full);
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
                               Client.FolderExists(c58a81662fa2656258293006cf9e12698.TasksUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.TasksUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.InboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.InboxUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.DeletedItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.DeletedItemsUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.DraftsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.DraftsUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.SentItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.SentItemsUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.OutboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.OutboxUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.JournalUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.JournalUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.JunkeMailsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.JunkeMailsUri, full);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.CalendarUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.CalendarUri, full, ExchangeFolderType.Appointment);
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
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.ContactsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.ContactsUri, full, ExchangeFolderType.Contact);
                                    Client.UseSlashAsFolderSeparator = true;
                                }

                                return;
                            }
                            else
                            {
                                string full = l.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(c58a81662fa2656258293006cf9e12698.RootUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.RootUri, full);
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
                            string fullFolderName = this.c10ddc0cebb88699139b6681ac97a92e9 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(c58a81662fa2656258293006cf9e12698.CalendarUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.CalendarUri, fullFolderName, ExchangeFolderType.Appointment);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else if (isContacts)
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.c10ddc0cebb88699139b6681ac97a92e9 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(c58a81662fa2656258293006cf9e12698.ContactsUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.ContactsUri, fullFolderName, ExchangeFolderType.Contact);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.c10ddc0cebb88699139b6681ac97a92e9 + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            Client.FolderExists(c58a81662fa2656258293006cf9e12698.RootUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                folderInfo = Client.CreateFolder(c58a81662fa2656258293006cf9e12698.RootUri, fullFolderName);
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
