/*
 * Connects to an Exchange server over EWS and resolves or creates the target folder for one source
 * folder, handing it back through the ref parameter. Each call disposes the shared Client, gets a
 * fresh OAuth token from publicClientApplication, builds a new client and reloads mailboxInfo,
 * switching to an impersonated mailbox when the administrator option applies. With well-known
 * folder mapping on, the source path is either mapped straight onto a well-known folder or created
 * as a subfolder beneath one. Otherwise it is created under targetRootFolderName in the calendar,
 * contacts or root folder. Any exception is written to the migration log and leaves folderInfo
 * null.
 */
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
        /// <summary>
        /// folderInfo is both the result and the failure signal: on success it holds the found or
        /// newly created folder, and every catch sets it to null, so callers must check it before
        /// use. Because the method replaces Client and mailboxInfo, it must run again whenever a
        /// different mailbox or folder is targeted, and anything holding the previous client sees
        /// it disposed.
        /// </summary>
        private void OpenTargetFolder(int sourceKind, string mailboxAddress, ref ExchangeFolderInfo folderInfo, string folderPath, string rootPrefix, bool isMail, bool isContacts, bool isCalendar, bool isTasks, bool isNotes, bool isJournal)

        {
            // The outer handler catches failures in token acquisition, client creation and mailbox
            // lookup, which happen before the inner handlers are entered.
            try
            {
                // On the first call Client may still be null, and Dispose would throw a
                // NullReferenceException; the empty catch lets the reconnect go on regardless.
                try
                {
                    this.Client.Dispose();
                }
                catch
                {
                }


                #region ENABLE EWS OAUTH
                // The scope array holds a single string from the call with argument 29545 and is
                // passed unchanged to the silent token request.
                string[] scopes = new string[] { A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29545) };

                // Blocking on Result turns the asynchronous account lookup into a synchronous call
                // on the calling thread; a failure surfaces as an AggregateException whose message
                // is what gets logged.
                var accounts = publicClientApplication.GetAccountsAsync().Result;


                // The token is requested silently for the first cached account; if there is none,
                // MSAL cannot complete silently and throws, which the outer catch logs.
                // WithForceRefresh(true) skips any cached access token, so every call to this
                // method asks the identity service for a new one.
                AuthenticationResult result = publicClientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).
                    WithForceRefresh(true).ExecuteAsync().Result;

                string accessToken = result.AccessToken;

                // oauthCredential is an instance field, so the credential built here stays
                // available to other members after this call returns.
                oauthCredential = new OAuthNetworkCredential(accessToken);
                #endregion







                // Both branches set UseSlashAsFolderSeparator to true, so every path-based lookup
                // and creation below treats a slash as a level separator unless a branch switches
                // it off on purpose.
                if (oauthCredential != null)
                {
                    Client = EWSClient.GetEWSClient(this.exchangeServerUrl, this.oauthCredential);

                    Client.UseSlashAsFolderSeparator = true;
                }
                else
                {
                    // This branch builds the client from the text in the user name and password
                    // boxes instead of a token.
                    Client = EWSClient.GetEWSClient(this.exchangeServerUrl, this.txtUserName.Text, this.txtPassword.Text);
                    
                    Client.UseSlashAsFolderSeparator = true;
                }

                // mailboxInfo supplies every well-known folder URI used below, so it must be
                // loaded before any folder lookup. It is first read for the signed-in user.
                this.mailboxInfo = Client.GetMailboxInfo(this.txtUserName.Text);
                
                // Impersonation happens only when the administrator box is ticked, sourceKind is
                // 11 or 23, and mailboxAddress differs from the string from the call with argument
                // 4082. In every other case the signed-in user's mailbox stays the target.
                if (this.chkAdministrator.Checked && (sourceKind == 11 || sourceKind == 23) && mailboxAddress != A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4082))
                {
                    // ImpersonateUser is called before GetMailboxInfo so that the mailbox data,
                    // and thus every folder URI, comes from the impersonated mailbox and not the
                    // signed-in one.
                    Client.ImpersonateUser(ItemChoice.SmtpAddress, mailboxAddress);
                    ExchangeMailboxInfo info = Client.GetMailboxInfo(mailboxAddress);
                    this.mailboxInfo = info;
                }

                try
                {
                    string relativePath = folderPath;
                    // With the mapping box ticked, the path is compared against well-known folder
                    // names; without it, the path is recreated under targetRootFolderName.
                    if (this.chkMapWellKnownFolders.Checked)
                    {
                        // An empty rootPrefix skips the stripping step entirely, so the path is
                        // used as given.
                        if (rootPrefix.Length > 0)
                        {
                            // Replace removes every occurrence of rootPrefix followed by the
                            // string from argument 957, not only a leading one. With that string
                            // written as S, rootPrefix "Archive" and folderPath "ArchiveSWork",
                            // the result is "Work". folderPath is overwritten too, so later steps
                            // see the stripped path.
                            relativePath = relativePath.Replace(rootPrefix + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), "");
                            folderPath = relativePath;
                    }
                        // These defaults use the same arguments as the suffix checks below, so the
                        // single-level EndsWith matches always compare against the default names,
                        // while the subfolder checks use these variables and so follow
                        // localization.
                        string deletedItemsName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557);
                        string inboxName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582);
                        string outboxName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26584);
                        string draftsName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597);
                        string sentItemsName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610);
                        string calendarName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631);
                        string contactsName = A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089);
                        // GetLocalizedFolderNames may replace any of the seven names by ref,
                        // changing only which "name + S" prefixes the subfolder branches
                        // recognise.
                        if (this.chkLocalizedFolders.Checked)
                        {
                            this.GetLocalizedFolderNames(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref calendarName, ref contactsName);
                    }
                        // This inner handler covers only the mapping path. It logs and nulls
                        // folderInfo itself, so the outer handlers never see these errors.
                        try
                        {
                            string path = folderPath;
                            // Suffix checks run in a fixed order and the first match returns at
                            // once. The lowercased path is compared with a culture-sensitive
                            // ToLower, so the compared strings only match if they are lowercase
                            // too.
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26687)))
                            {
                                // A path ending with this suffix maps onto the mailbox's existing
                                // notes folder itself; nothing is created.
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.NotesUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26659)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.TasksUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(22582)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.InboxUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26557)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.DeletedItemsUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26597)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.DraftsUri);
                                return;
                            }
                            // Two different suffixes both map onto the sent items folder.
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26610)) || path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26698)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.SentItemsUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26584)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.OutboxUri);
                                return;
                            }
                            if (path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29640)))
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.JournalUri);
                                return;
                            }
                            // The single | evaluates both sides, but neither has side effects, so
                            // it acts as a plain or. isCalendar alone is enough to pick the
                            // calendar folder itself, so calendar sources not caught by an earlier
                            // check never reach the calendar subfolder branch further down. Paths
                            // ending with the second suffix are excluded from the name-only match.
                            if ((path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(26631)) && !path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29655))) | isCalendar)
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.CalendarUri);
                                return;
                            }
                            // As with the calendar check, isContacts alone sends the source to the
                            // contacts folder itself, which keeps contacts sources away from the
                            // contacts subfolder branch below.
                            if ((path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(4089)) && !path.ToLower().EndsWith(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29674))) | isContacts)
                            {
                                folderInfo = Client.GetFolderInfo(this.mailboxInfo.ContactsUri);
                                return;
                            }
                            // From here on, a path that merely contains a marker is treated as a
                            // subfolder of a well-known folder. The branches are an else-if chain,
                            // so only the first matching marker decides the parent.
                            if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29693), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // The marker searched for removal comes from a different argument
                                // than the one that triggered this branch. If it is absent, pos is
                                // -1 and nothing is removed here.
                                int pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29706), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    // Remove drops a fixed six characters from the first match. If
                                    // fewer than six characters remain from pos, it throws
                                    // ArgumentOutOfRangeException, which the inner catch logs.
                                    path = path.Remove(pos, 6);
                                }

                                // After the first occurrence has been cut out, any further
                                // occurrences of the same marker are removed.
                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29706), "");
                                // The string from argument 957 is replaced everywhere with the
                                // string from argument 19854, forming the nested name passed to
                                // FolderExists and CreateFolder.
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                // FolderExists reports the result through its out argument. The
                                // null check that follows relies on folderInfo being null when no
                                // folder was found, and only then is a folder created, so repeated
                                // runs reuse the existing one.
                                Client.FolderExists(mailboxInfo.NotesUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.NotesUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29719), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Same pattern as the notes branch, but the resulting folder is
                                // looked up or created under the tasks folder.
                                int pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29732), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 6);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29732), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                               Client.FolderExists(mailboxInfo.TasksUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.TasksUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29745), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(inboxName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // The branch is entered either on the fixed marker or on the
                                // localized inbox name followed by S. The localized prefix is cut
                                // out first, so a later search for the fixed marker runs on the
                                // shortened path.
                                int pos = path.IndexOf(inboxName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    // Removes the name plus the one character after it. With a
                                    // five-character inboxName, six characters are dropped
                                    // starting at the match.
                                    path = path.Remove(pos, inboxName.Length + 1);
                                }

                                // The fixed marker is searched again on the already-shortened
                                // path, so a path holding both forms loses one of each.
                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29745), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 6);
                                }

                                // Another marker is then removed everywhere before the separator
                                // replacement.
                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29758), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                // The remaining path becomes a subfolder of the inbox, created
                                // only when FolderExists found nothing.
                                Client.FolderExists(mailboxInfo.InboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.InboxUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29771), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(deletedItemsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Same two-step stripping as the inbox branch, using the localized
                                // deleted-items name and then a fixed marker.
                                int pos = path.IndexOf(deletedItemsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, deletedItemsName.Length + 1);
                                }

                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29771), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    // The fixed marker here is cut with a length of fourteen
                                    // characters; the parent becomes the deleted items folder.
                                    path = path.Remove(pos, 14);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29800), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.DeletedItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29829), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(draftsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Drafts follows the same pattern, with a fixed seven-character
                                // cut after the localized prefix has been removed.
                                int pos = path.IndexOf(draftsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, draftsName.Length + 1);
                                }

                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29829), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 7);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29844), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.DraftsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29859), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29882), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(sentItemsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Three triggers lead here. The localized prefix is cut first,
                                // then each of two fixed markers, eleven and five characters long,
                                // with each search running on the result of the previous cut.
                                int pos = path.IndexOf(sentItemsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, sentItemsName.Length + 1);
                                }

                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29859), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 11);
                                }

                                // The second fixed marker is searched only after the first was
                                // removed, so the positions always refer to the current shortened
                                // path.
                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29882), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 5);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29893), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.SentItemsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29916), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // The outbox branch has no localized prefix; only the fixed marker
                                // is cut, seven characters long.
                                int pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29916), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 7);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29931), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.OutboxUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29946), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // The journal branch cuts a fixed eight-character marker and
                                // creates the subfolder under the journal folder.
                                int pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29946), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 8);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29963), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.JournalUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.JournalUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29980), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // The junk branch has no localized prefix either; it cuts twelve
                                // characters at the marker.
                                int pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(29980), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 12);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30005), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                // The parent here is the JunkeMailsUri folder from mailboxInfo.
                                Client.FolderExists(mailboxInfo.JunkeMailsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    folderInfo = Client.CreateFolder(mailboxInfo.JunkeMailsUri, full);
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30028), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(calendarName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Calendar subfolders are stripped like the inbox ones, but
                                // creation needs an explicit folder type, handled below.
                                int pos = path.IndexOf(calendarName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, calendarName.Length + 1);
                                }

                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30028), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 9);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30047), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.CalendarUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    // The slash option is switched off only around the typed
                                    // CreateFolder call and switched back on afterwards. If
                                    // CreateFolder throws, the restore is skipped and the flag
                                    // stays false on this client until the next call to this
                                    // method builds a new one.
                                    Client.UseSlashAsFolderSeparator = false;
                                    // ExchangeFolderType.Appointment makes the new folder a
                                    // calendar-type folder rather than a plain mail folder.
                                    folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, full, ExchangeFolderType.Appointment);
                                    Client.UseSlashAsFolderSeparator = true;
                                }

                                return;
                            }
                            else if (path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30066), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(contactsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Contacts subfolders follow the calendar pattern: localized
                                // prefix first, then a fixed nine-character marker.
                                int pos = path.IndexOf(contactsName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, contactsName.Length + 1);
                                }

                                pos = path.IndexOf(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30066), StringComparison.OrdinalIgnoreCase);
                                if (pos != -1)
                                {
                                    path = path.Remove(pos, 9);
                                }

                                path = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(30085), "");
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                                Client.FolderExists(mailboxInfo.ContactsUri, full, out folderInfo);
                                if (folderInfo == null)
                                {
                                    Client.UseSlashAsFolderSeparator = false;
                                    // ExchangeFolderType.Contact makes the new folder a contacts
                                    // folder; the separator flag is toggled around it the same way
                                    // as for the calendar.
                                    folderInfo = Client.CreateFolder(mailboxInfo.ContactsUri, full, ExchangeFolderType.Contact);
                                    Client.UseSlashAsFolderSeparator = true;
                                }

                                return;
                            }
                            else
                            {
                                // A path with no recognised marker keeps its structure and is
                                // created under the mailbox root, after the same separator
                                // replacement.
                                string full = path.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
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
                            // Setting folderInfo to null discards any partly assigned value, so
                            // callers never receive a folder from a failed attempt.
                            folderInfo = null;
                            WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
                        }
                        // This return skips the non-mapping branch, whether the lookup succeeded
                        // or was caught and logged.
                        return;
                    }
                    else
                    {
                        // Without mapping, isCalendar takes precedence over isContacts when both
                        // are set, and each decides the parent folder.
                        if (isCalendar)
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            // The target name is the root folder name, the string from argument
                            // 19854, then the converted path. With that string written as T,
                            // targetRootFolderName "Import" and folderPath "ASB", the name becomes
                            // "ImportTATB".
                            string fullFolderName = this.targetRootFolderName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            // Calendar sources go under the mailbox's calendar folder, so the
                            // created folder sits inside it rather than at the mailbox root.
                            Client.FolderExists(mailboxInfo.CalendarUri, fullFolderName, out folderInfo);
                            if (folderInfo == null)
                            {
                                // Same toggle as in the mapping branch: the flag is off only for
                                // the typed creation and restored right after it.
                                Client.UseSlashAsFolderSeparator = false;
                                folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, fullFolderName, ExchangeFolderType.Appointment);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else if (isContacts)
                        {
                            string folderName = folderPath.Replace(A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(957), A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854));
                            string fullFolderName = this.targetRootFolderName + A.c72e33f29b313bf290983e2d258c50625.ccf2641c502f34485cd0ddacc48b890f0(19854) + folderName;
                            // Contacts sources are looked up and created under the contacts folder
                            // with the Contact folder type.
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
                            // All other sources are placed under the mailbox root as ordinary
                            // folders, with no separator toggling.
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
                    // Catches errors from the mapping setup and the non-mapping branch, such as a
                    // failed FolderExists or CreateFolder call, and leaves folderInfo null.
                    folderInfo = null;
                    WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from token acquisition, client creation, mailbox lookup and
                // impersonation, so a failed connection also yields a null folderInfo rather than
                // an exception for the caller.
                folderInfo = null;
                WriteMigrationLogFile_Entry("Exchange server error: " + ex.Message);
            }
        }

    }
}
