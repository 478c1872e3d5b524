/*
 * Reconfigures the migration form whenever a different destination format is picked in
 * combodestination. It first resets a shared set of controls to hidden or default text, then
 * stores the selected index in CURRENT_IMPORT_TYPE. It then branches on that index. Index 0 and 23
 * target a folder path on the Desktop. 15, 16 and 30 to 37 switch to a separate file-destination
 * box with a date filter. 26 and 27 look for an existing profile folder under the user's AppData.
 * All remaining indices build a timestamped Desktop path. Along the way it writes the form fields
 * CURRENT_EXPORT_TYPE, TxtFinalPath, profilePath and hasProfilePath, which the rest of the form
 * shares.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs on every selection change. combodestination.SelectedIndex is its only input, and
        /// all its work is toggling control visibility and enabled state and writing form fields.
        /// </summary>
        private void combodestination_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // nowTime holds DateTime.Now formatted with a format string taken from StringTable,
            // and several branches reuse it to stamp destination names.
            string nowTime;
            string migratedStorName;
            DateTime now;

            // This reset block must run before the branching, because each branch only turns on
            // the controls it uses. Without it, server boxes, the domain checkbox or the date
            // filter shown for an earlier choice would stay visible after switching. Cases 31 to
            // 33 may later replace this user-name text.
            lblUserName.Text = StringTable.Get(605);
            lblserverloc.Visible = false;
            txtservername.Visible = false;
            lblurl.Visible = false;
            txturl.Visible = false;
            lblDomain.Visible = false;
            chkDomain.Visible = false;
            TxtFinalPath.Text = "";
            btn_BrowseTarget.Enabled = true;
            chkCreateCSV.Visible = false;
            Date_BeforeAfter.Visible = false;
            chkSearchByDate.Visible = false;
            dttmBefore.Visible = false;
            chkSearchByDate.Enabled = false;
            dttmBefore.Enabled = false;
            lblServerZone.Visible = false;
            txtServerZone.Visible = false;
            lblStorName.Visible = false;
            lblMailChainName.Visible = false;
            // Both label texts go back to their defaults here, because cases 15, 16 and 34
            // overwrite them with StringTable strings.
            lblMailChainName.Text = "Mailchain name";
            lblStorName.Text = "Stor name";
            // The export tab page is removed on every change and nothing in this handler adds it
            // back, although cases 31 to 33 still set its Text.
            tabLoginAndExport.TabPages.Remove(tpgSelectExport);
            // The raw combo index is stored, so every number compared below is a position in the
            // combo list, and reordering its items changes which branch each entry takes. An index
            // of -1 (no selection) matches none of the specific checks and ends in the final
            // Desktop-path branch.
            CURRENT_IMPORT_TYPE = combodestination.SelectedIndex;
            // Index 0 writes to a new folder on the Desktop, chosen through TxtFinalPath and the
            // browse button.
            if (CURRENT_IMPORT_TYPE == 0) {
                lblDestination.Visible = true;
                TxtFinalPath.Visible = true;
                btn_BrowseTarget.Visible = true;
                lblFileDestination.Visible = false;
                txtInFileDestination.Visible = false;
                cmdInFileDestination.Visible = false;
                lblInFileDestination.Visible = false;
                lblserverloc.Visible = false;
                lblurl.Visible = false;
                txtservername.Visible = false;
                txturl.Visible = false;
                // The junk/sent/deleted option is unchecked each time index 0 is chosen, so an
                // earlier tick does not carry over.
                chkIncludeJunkSentDel.Checked = false;
                chkIncludeJunkSentDel.Enabled = true;
                chkIncludeJunkSentDel.Visible = true;
                chkIncludeJunkSentDel.Text = "Include Junk, Sent and Deleted items";
                chkReplaceUID.Enabled = false;
                chkReplaceUID.Visible = false;
                lblReplaceUID.Visible = false;
                TxtFinalPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                // InitialDirectory is taken before the folder name is appended below, so the
                // browse dialog opens on the Desktop itself.
                BrowseDestinationDialog.InitialDirectory = TxtFinalPath.Text;
                CURRENT_EXPORT_TYPE = StringTable.Get(3624);
                now = DateTime.Now;
                // The same StringTable format is used for the timestamp in every branch that
                // builds a name, so all generated names share one time format.
                nowTime = now.ToString(StringTable.Get(1623));
                migratedStorName = StorName + " - Migrated on " + nowTime;
                BrowseDestinationDialog.FileName = migratedStorName;
                BrowseDestinationDialog.Filter = "Migrated Stor Locations|";
                // Example: with StorName "Inbox" the path becomes "<Desktop>\Inbox - Migrated on
                // <nowTime>\", ending in a backslash.
                TxtFinalPath.Text = TxtFinalPath.Text + @"\" + migratedStorName + @"\";
                chkIncludeJunkSentDel.Enabled = true;
            } else {
                // For every non-zero index the junk option and the date filter start hidden. Case
                // 13 re-shows the junk option, and cases 15, 16 and 30 to 37 re-show the date
                // filter.
                chkIncludeJunkSentDel.Enabled = false;
                chkIncludeJunkSentDel.Visible = false;
                chkSearchByDate.Visible = false;
                dttmBefore.Visible = false;
                chkSearchByDate.Enabled = false;
                dttmBefore.Enabled = false;
                // This group writes to txtInFileDestination instead of TxtFinalPath. Example:
                // index 36 enters the switch, but 29 or 38 fall through to the index-23 check and
                // then the final else.
                if (CURRENT_IMPORT_TYPE == 15 || CURRENT_IMPORT_TYPE == 16 || (CURRENT_IMPORT_TYPE >= 30 && CURRENT_IMPORT_TYPE <= 37)) {
                    switch (CURRENT_IMPORT_TYPE) {
                        case 15:
                            lblFileDestination.Text = "IDBR file destination:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            // The picker's enabled state copies the checkbox, so a box still
                            // ticked from an earlier selection leaves the picker usable. Every
                            // case in this switch repeats this rule.
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            lblMailChainName.Visible = true;
                            lblMailChainName.Text = StringTable.Get(13962);
                            lblStorName.Visible = true;
                            lblStorName.Text = StringTable.Get(14069);
                            break;
                        case 16:
                            lblStorName.Visible = true;
                            lblMailChainName.Visible = true;
                            lblMailChainName.Text = StringTable.Get(14539);
                            lblStorName.Text = StringTable.Get(14069);
                            lblFileDestination.Text = "MBX file destination:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                        case 30:
                            lblFileDestination.Text = "IDBR file destination:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                        case 31:
                            tpgSelectExport.Text = StringTable.Get(14691);
                            tpgLogin.Text = StringTable.Get(14722);
                            lblFileDestination.Text = "GroupWise file destination:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            chkDomain.Visible = true;
                            lblDomain.Visible = true;
                            lblDomain.Text = StringTable.Get(14816);
                            // When the domain checkbox is already ticked, the user-name label
                            // switches from string 605 (set at the top) to string 666. Cases 32
                            // and 33 do the same.
                            if (chkDomain.Checked)
                                lblUserName.Text = StringTable.Get(666);
                            break;
                        case 32:
                            tpgSelectExport.Text = StringTable.Get(14691);
                            tpgLogin.Text = StringTable.Get(14722);
                            lblFileDestination.Text = "Destination directory:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            chkDomain.Visible = true;
                            lblDomain.Visible = true;
                            lblDomain.Text = StringTable.Get(5126);
                            if (chkDomain.Checked)
                                lblUserName.Text = StringTable.Get(666);
                            break;
                        case 33:
                            tpgSelectExport.Text = StringTable.Get(14691);
                            tpgLogin.Text = StringTable.Get(14722);
                            lblFileDestination.Text = "Destination directory:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            chkDomain.Visible = true;
                            lblDomain.Visible = true;
                            lblDomain.Text = StringTable.Get(5126);
                            if (chkDomain.Checked)
                                lblUserName.Text = StringTable.Get(666);
                            break;
                        case 34:
                            lblMailChainName.Visible = true;
                            lblMailChainName.Text = StringTable.Get(13962);
                            lblStorName.Visible = true;
                            lblStorName.Text = StringTable.Get(14069);
                            lblFileDestination.Text = StringTable.Get(15034);
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                        case 35:
                            lblFileDestination.Text = StringTable.Get(15087);
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                        case 36:
                            lblFileDestination.Text = StringTable.Get(15132);
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                        case 37:
                            lblFileDestination.Text = "Evolution destination storage:";
                            Date_BeforeAfter.Visible = true;
                            chkSearchByDate.Visible = true;
                            dttmBefore.Visible = true;
                            chkSearchByDate.Enabled = true;
                            dttmBefore.Enabled = chkSearchByDate.Checked;
                            break;
                    }
                    CURRENT_EXPORT_TYPE = StringTable.Get(3534);
                    chkReplaceUID.Enabled = false;
                    chkReplaceUID.Visible = false;
                    lblReplaceUID.Visible = false;
                    // Worked cases: 15, 16 and 34 to 37 show the CSV option; 30, 31, 32 and 33
                    // hide it.
                    chkCreateCSV.Visible = CURRENT_IMPORT_TYPE != 30 && CURRENT_IMPORT_TYPE != 31 && CURRENT_IMPORT_TYPE != 32 && CURRENT_IMPORT_TYPE != 33;
                    lblDestination.Visible = false;
                    TxtFinalPath.Visible = false;
                    btn_BrowseTarget.Visible = false;
                    lblFileDestination.Visible = true;
                    txtInFileDestination.Visible = true;
                    // Index 31 hides the browse button and its label, leaving only the text box
                    // for entering the destination.
                    if (CURRENT_IMPORT_TYPE == 31) {
                        cmdInFileDestination.Visible = false;
                        lblInFileDestination.Visible = false;
                    } else {
                        cmdInFileDestination.Visible = true;
                        lblInFileDestination.Visible = true;
                    }
                    now = DateTime.Now;
                    nowTime = now.ToString(StringTable.Get(1623));
                    // In this branch TxtFinalPath is hidden (set just above) but still receives
                    // the bare timestamp, with no Desktop folder or StorName.
                    TxtFinalPath.Text = nowTime;
                    // Server fields by index: 32 and 33 show the server box only, 37 shows the
                    // server and URL boxes, 31 only enables chkDomain, and 15, 16, 30, 34, 35 and
                    // 36 hide them all.
                    if (CURRENT_IMPORT_TYPE == 31) {
                        chkDomain.Enabled = true;
                    } else if (CURRENT_IMPORT_TYPE == 32 || CURRENT_IMPORT_TYPE == 33) {
                        lblserverloc.Visible = true;
                        lblserverloc.Text = StringTable.Get(15212);
                        txtservername.Visible = true;
                        lblurl.Visible = false;
                        txturl.Visible = false;
                        chkDomain.Enabled = true;
                    } else if (CURRENT_IMPORT_TYPE == 37) {
                        lblserverloc.Visible = true;
                        lblserverloc.Text = StringTable.Get(15239);
                        lblurl.Visible = true;
                        txtservername.Visible = true;
                        txturl.Visible = true;
                    } else {
                        lblserverloc.Visible = false;
                        lblurl.Visible = false;
                        txtservername.Visible = false;
                        txturl.Visible = false;
                    }
                } else if (CURRENT_IMPORT_TYPE == 23) {
                    lblDestination.Visible = true;
                    TxtFinalPath.Visible = true;
                    btn_BrowseTarget.Visible = true;
                    lblFileDestination.Visible = false;
                    txtInFileDestination.Visible = false;
                    cmdInFileDestination.Visible = false;
                    lblInFileDestination.Visible = false;
                    lblserverloc.Visible = false;
                    lblurl.Visible = false;
                    txtservername.Visible = false;
                    txturl.Visible = false;
                    chkReplaceUID.Enabled = false;
                    chkReplaceUID.Visible = false;
                    lblReplaceUID.Visible = false;
                    TxtFinalPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    BrowseDestinationDialog.InitialDirectory = TxtFinalPath.Text;
                    CURRENT_EXPORT_TYPE = StringTable.Get(3624);
                    now = DateTime.Now;
                    nowTime = now.ToString(StringTable.Get(1623));
                    migratedStorName = StorName + " - Migrated on " + nowTime;
                    BrowseDestinationDialog.FileName = migratedStorName;
                    BrowseDestinationDialog.Filter = StringTable.Get(15270);
                    // Example: with StorName "Inbox" this gives "<Desktop>\Inbox - Migrated on
                    // <nowTime>" followed by the StringTable suffix.
                    TxtFinalPath.Text = TxtFinalPath.Text + @"\" + migratedStorName + StringTable.Get(15301);
                } else {
                    // The remaining indices start with the ReplaceUID option on. Indices 26 and
                    // 27, and the types listed further down, turn it off again.
                    chkReplaceUID.Enabled = true;
                    chkReplaceUID.Visible = true;
                    lblReplaceUID.Visible = true;
                    lblDestination.Visible = true;
                    TxtFinalPath.Visible = true;
                    btn_BrowseTarget.Visible = true;
                    lblFileDestination.Visible = false;
                    txtInFileDestination.Visible = false;
                    cmdInFileDestination.Visible = false;
                    lblInFileDestination.Visible = false;
                    lblserverloc.Visible = false;
                    lblurl.Visible = false;
                    txtservername.Visible = false;
                    txturl.Visible = false;
                    // Index 26 targets an existing profile folder under the roaming AppData folder
                    // instead of creating a new Desktop path.
                    if (CURRENT_IMPORT_TYPE == 26) {
                        // hasProfilePath is cleared first, so it stays false on every path that
                        // fails, including the early return below.
                        hasProfilePath = false;
                        chkReplaceUID.Enabled = false;
                        chkReplaceUID.Visible = false;
                        lblReplaceUID.Visible = false;
                        string profilesRoot = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                        profilesRoot += StringTable.Get(15310);
                        if (!Directory.Exists(profilesRoot)) {
                            MessageBox.Show(StringTable.Get(15353), strAppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // Returning here leaves TxtFinalPath as the empty string from the
                            // reset, and CURRENT_EXPORT_TYPE keeps whatever value it held before
                            // this call.
                            return;
                        }
                        string profileName = string.Empty;
                        // The first line of the settings file is skipped and the second is taken
                        // as the profile name, with a StringTable marker stripped. If the file is
                        // missing or unreadable, or has no second line (ReadLine returns null, so
                        // Replace throws), the catch leaves profileName empty or null. The
                        // IsNullOrEmpty test below then falls back to scanning folders.
                        try {
                            string settingsFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                            settingsFile += StringTable.Get(15493);
                            using (StreamReader reader = new StreamReader(settingsFile)) {
                                reader.ReadLine();
                                profileName = reader.ReadLine();
                                profileName = profileName.Replace(StringTable.Get(15544), "");
                            }
                        } catch {
                        }
                        // The export type is set once the root folder exists, even if no profile
                        // folder is found afterwards.
                        CURRENT_EXPORT_TYPE = StringTable.Get(3534);
                        DirectoryInfo profilesDir = new DirectoryInfo(profilesRoot);
                        string profileDir = string.Empty;
                        // The folder named in the settings file is preferred when it exists.
                        // Otherwise the first subfolder whose name ends with the StringTable
                        // suffix is used. EnumerateDirectories order comes from the file system,
                        // so if several folders match, whichever is listed first wins.
                        if (!string.IsNullOrEmpty(profileName) && Directory.Exists(profilesRoot + @"\" + profileName)) {
                            profileDir = profilesRoot + @"\" + profileName;
                        } else {
                            foreach (DirectoryInfo dir in profilesDir.EnumerateDirectories()) {
                                if (dir.Name.EndsWith(StringTable.Get(15579))) {
                                    profileDir = dir.FullName;
                                    break;
                                }
                            }
                        }
                        // An empty profileDir means neither lookup matched. The warning is shown,
                        // hasProfilePath stays false and TxtFinalPath stays empty.
                        if (profileDir.Length > 0) {
                            hasProfilePath = true;
                            profileDir += StringTable.Get(15596);
                            // The same sub-path string (15596) is appended for index 27, and the
                            // result is kept in profilePath as well as shown in TxtFinalPath.
                            profilePath = profileDir;
                            TxtFinalPath.Text = profilePath;
                        } else {
                            MessageBox.Show(StringTable.Get(15635), strAppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    } else if (CURRENT_IMPORT_TYPE == 27) {
                        hasProfilePath = false;
                        chkReplaceUID.Enabled = false;
                        chkReplaceUID.Visible = false;
                        lblReplaceUID.Visible = false;
                        string profileDir = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        profileDir += StringTable.Get(15803);
                        if (Directory.Exists(profileDir)) {
                            CURRENT_EXPORT_TYPE = StringTable.Get(3534);
                            profileDir += StringTable.Get(15596);
                            if (Directory.Exists(profileDir)) {
                                hasProfilePath = true;
                                profilePath = profileDir;
                                TxtFinalPath.Text = profilePath;
                            }
                        }
                    } else {
                        // These indices hide ReplaceUID. Index 13 also shows the server-zone box
                        // and re-shows the junk option, hidden earlier for non-zero indices, with
                        // its own StringTable label.
                        if (CURRENT_IMPORT_TYPE == 5 || CURRENT_IMPORT_TYPE == 12 || (CURRENT_IMPORT_TYPE == 13) || (CURRENT_IMPORT_TYPE == 14) || (CURRENT_IMPORT_TYPE == 24) || (CURRENT_IMPORT_TYPE == 26)) {
                            if ((CURRENT_IMPORT_TYPE == 13)) {
                                lblServerZone.Visible = true;
                                txtServerZone.Visible = true;
                                chkIncludeJunkSentDel.Enabled = true;
                                chkIncludeJunkSentDel.Visible = true;
                                chkIncludeJunkSentDel.Text = StringTable.Get(15812);
                            }
                            chkReplaceUID.Enabled = false;
                            chkReplaceUID.Visible = false;
                            lblReplaceUID.Visible = false;
                        } else {
                            chkReplaceUID.Enabled = true;
                            chkReplaceUID.Visible = true;
                            lblReplaceUID.Visible = true;
                        }
                        now = DateTime.Now;
                        nowTime = now.ToString(StringTable.Get(1623));
                        string destinationPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        // Index 28 uses a StringTable separator and suffix around the timestamp.
                        // All other indices get "<Desktop>\Inbox - Migrated on <nowTime>" for
                        // StorName "Inbox", without the trailing backslash that index 0 adds.
                        if (CURRENT_IMPORT_TYPE == 28) {
                            destinationPath = destinationPath + @"\" + StorName + StringTable.Get(15851) + nowTime + StringTable.Get(15856);
                        } else {
                            destinationPath = destinationPath + @"\" + StorName + " - Migrated on " + nowTime;
                        }
                        TxtFinalPath.Text = destinationPath;
                        // The export type is assigned last, after the path, so every index
                        // reaching this branch, including -1, ends with string 3534.
                        CURRENT_EXPORT_TYPE = StringTable.Get(3534);
                    }
                }
            }
        }
    }
}
