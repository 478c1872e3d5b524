/*
 * Drives a multi-page migration wizard: each Next click checks the page being entered and either
 * validates input, builds source lists, or starts or cancels a migration. Moving to page 4 turns
 * the checked nodes of OutlookStore_TreeView into the paired lists srcMboxFiles and
 * srcFoldersList, plus mailStoreFilesNameList. Those lists and strSourceDirectory are then read
 * when page 5 or later starts the work. Depending on CURRENT_IMPORT_TYPE and CURRENT_EXPORT_TYPE,
 * the work goes either to the worker_access BackgroundWorker or to a new thread in destroyThread.
 * While that work runs, the same button, relabelled, asks whether to cancel and records the answer
 * in migrationCancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Exception = System.Exception;

namespace WLMMigrator
{
    public partial class MainWindow : System.Windows.Forms.Form
    {

        /// <summary>
        /// Handles Next by looking at curWizardPage + 1, the page about to be shown. Page 3 needs a
        /// source folder. Page 4 builds the source lists and then advances. Page 5 or later starts
        /// or cancels the migration and never advances. Any other target just advances, and
        /// entering page 3 starts loading folders.
        /// </summary>
        private void Next_Click(object sender, System.EventArgs e)
        {
            // Entering page 3 is blocked while the source folder text box is empty; nothing below
            // runs and the page does not change.
            if ((curWizardPage + 1) == 3)
            {
                if (Main_txt_SourceFolder.Text.Length == 0)
                {
                    // The selected tab's caption is replaced with a message string before the
                    // warning box is shown.
                    Main_tabControl.SelectedTab.Text = Strings.Messages(547);
                    string message = Strings.Messages(683);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(message, strAppTitle, buttons, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // Entering page 4: the checked tree nodes become the source lists. If nothing is
            // checked, the handler returns without advancing.
            if ((curWizardPage + 1) == 4)
            {
                // Filled by GetCheckedNodes in step with its return value. Index i of both lists
                // refers to the same checked node, and the loops below depend on that pairing.
                List<string> uniqueSelectedPath = new List<string>();

                List<string> selectedFolders = GetCheckedNodes(OutlookStore_TreeView.Nodes, ref uniqueSelectedPath);

                if (selectedFolders.Count == 0)
                {
                    string strmsg = Strings.Messages(784);
                    MessageBoxButtons msgbuttons = MessageBoxButtons.OK;
                    MessageBox.Show(strmsg, strAppTitle, msgbuttons, MessageBoxIcon.Exclamation);
                    return;
                }
                // Next stays disabled while the lists are rebuilt, so a second click cannot start
                // a second rebuild. It is re-enabled after DoEvents below.
                this.btn_Next.Enabled = false;
                // All three lists are cleared first so that moving back and forward again does not
                // keep entries from an earlier pass.
                mailStoreFilesNameList.Clear();
                srcMboxFiles.Clear();
                srcFoldersList.Clear();
                // The source folder text is captured here and later copied to gblSourceDirectory
                // when the migration starts.
                strSourceDirectory = Main_txt_SourceFolder.Text;
                ListSelectedPath = selectedFolders;

                // Each checked node adds at most one entry to srcMboxFiles and one to
                // srcFoldersList, always as a pair, so both lists stay the same length.
                for (int counter = 0; counter < selectedFolders.Count; counter++)
                {
                    // In mail-store-file mode the node values are stored unchanged: the selected
                    // folder goes into srcMboxFiles and the unique path into srcFoldersList. The
                    // path parsing below is skipped.
                    if (chkMailStoreFile.Checked == true && mailStoreFile == true)
                    {
                        srcMboxFiles.Add(selectedFolders[counter].ToString());
                        srcFoldersList.Add(uniqueSelectedPath[counter].ToString());
                        continue;
                    }

                    // Builds a directory path from the unique node path: every backslash-separated
                    // segment except the last is kept, and each trailing "##…" part is removed.
                    string strPath = string.Empty;

                    string checkboxPath = uniqueSelectedPath[counter].ToString();

                    // Trace: "C:\Data##0\Store##5\Inbox" gives the segments "C:", "Data", "Store".
                    // strPath becomes "C:\Data\Store\" and "Inbox", which has no backslash after
                    // it, is dropped.
                    while (true)
                    {
                        int backslashIndex = checkboxPath.IndexOf('\\');
                        if (backslashIndex != -1)
                        {
                            string checkboxPath_wob = checkboxPath.Substring(0, backslashIndex);
                            try
                            {
                                // If a segment has no "##", LastIndexOf returns -1 and Substring
                                // throws. The empty catch then keeps the segment whole, as with
                                // "C:" in the trace above.
                                checkboxPath_wob = checkboxPath_wob.Substring(0, checkboxPath_wob.LastIndexOf("##"));
                            }
                            catch
                            { }
                            strPath = strPath + checkboxPath_wob + "\\";
                            // Removing the segment and its backslash moves to the next segment.
                            // The loop ends when no backslash remains.
                            checkboxPath = checkboxPath.Remove(0, backslashIndex + 1);
                        }
                        else
                            break;
                    }

                    // A path equal to the source root plus "\" is skipped, so a node sitting
                    // directly at the root adds nothing. Everything is skipped when the source
                    // folder is empty.
                    if (strPath != (strSourceDirectory + "\\") && strSourceDirectory.Length > 0)
                    {
                        // In this branch srcMboxFiles gets the parsed directory and srcFoldersList
                        // gets the selected folder value, the reverse of the mail-store-file
                        // branch above.
                        srcMboxFiles.Add(strPath);
                        srcFoldersList.Add(selectedFolders[counter].ToString());
                        try
                        {
                            string strGroupName = strPath;
                            // The group name is the first folder below the source root. With
                            // source "C:\Data" and path "C:\Data\Store\Sub\", Substring(8) gives
                            // "Store\Sub\", which is cut at the backslash to "Store".
                            strGroupName = strGroupName.Substring(strSourceDirectory.Length + 1);
                            int backslashIndex = strGroupName.IndexOf('\\');
                            if (backslashIndex != -1)
                            {
                                strGroupName = strGroupName.Substring(0, backslashIndex);
                            }
                            // Case-insensitive check so that each group name is stored once,
                            // "Store" and "STORE" counting as one.
                            bool flag = false;
                            for (int filecounter = 0; filecounter < mailStoreFilesNameList.Count; filecounter++)
                            {
                                try
                                {
                                    if (string.Equals(strGroupName, mailStoreFilesNameList[filecounter],
                                            StringComparison.OrdinalIgnoreCase))
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                catch
                                {
                                }

                            }
                            // An empty group name, for example one cut from a path that ends right
                            // after the root, is not stored. If Substring throws, the outer catch
                            // swallows it, but the path pair is already added.
                            if (flag == false && strGroupName.Length > 0)
                            {
                                mailStoreFilesNameList.Add(strGroupName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Fallback when exactly one node is checked and no entry survived the filters
                // above. Its parsed path is used anyway, and the selected folder value gets a
                // trailing backslash in srcFoldersList.
                if (srcMboxFiles.Count == 0 && selectedFolders.Count == 1)
                {
                    string strPath = string.Empty;
                    // Same segment parsing as the loop above, applied to the only checked node.
                    string checkboxPath = uniqueSelectedPath[0].ToString();
                    while (true)
                    {
                        int backslashIndex = checkboxPath.IndexOf('\\');
                        if (backslashIndex != -1)
                        {
                            string checkboxPath_wob = checkboxPath.Substring(0, backslashIndex);
                            try
                            {
                                checkboxPath_wob = checkboxPath_wob.Substring(0, checkboxPath_wob.LastIndexOf("##"));
                            }
                            catch
                            { }
                            strPath = strPath + checkboxPath_wob + "\\";
                            checkboxPath = checkboxPath.Remove(0, backslashIndex + 1);
                        }
                        else
                            break;
                    }
                    srcMboxFiles.Add(strPath);
                    srcFoldersList.Add(selectedFolders[0].ToString() + "\\");

                }
                // Pending window messages are processed before Next is enabled again. Execution
                // then falls through to the page advance at the end.
                Application.DoEvents();
                this.btn_Next.Enabled = true;
            }
            else if ((curWizardPage + 1) >= 5)
            {
                // Page 5 or later: one click either starts the migration or, while one is running,
                // asks whether to cancel it. The wizard never advances from here.
                try
                {
                    // The button carries this text only after a migration has been started below,
                    // so this branch is the cancel prompt.
                    if (btn_Next.Text == Strings.Messages(960))
                    {
                        // The worker thread is suspended while the question is open and resumed
                        // afterwards, whatever the answer.
                        if (destroyThread != null)
                            destroyThread.Suspend();
                        string strmsg = Strings.Messages(969);
                        MessageBoxButtons msgbuttons = MessageBoxButtons.YesNo;
                        DialogResult msgres = MessageBox.Show(strmsg, strAppTitle, msgbuttons, MessageBoxIcon.Question);
                        // The answer is only stored in migrationCancel; this handler does not stop
                        // the thread itself.
                        if (msgres == DialogResult.Yes)
                            migrationCancel = true;
                        else
                            migrationCancel = false;
                        if (destroyThread != null)
                            destroyThread.Resume();
                    }
                    else
                    {
                        // Starting a migration: the source folder is published to
                        // gblSourceDirectory and any earlier cancel request is reset.
                        gblSourceDirectory = strSourceDirectory;
                        migrationCancel = false;
                        // The progress bar has one step per source entry. With no entries the user
                        // is warned and nothing starts.
                        mboxProgressBar.Maximum = srcMboxFiles.Count;
                        if (srcMboxFiles.Count == 0)
                        {
                            string datacaption = Strings.Messages(1032);
                            MessageBoxButtons datamsgbuttons = MessageBoxButtons.OK;
                            MessageBox.Show(datacaption, strAppTitle, datamsgbuttons, MessageBoxIcon.Exclamation);
                            return;
                        }
                        // The default log folder name is kept unless the To email field overrides
                        // it below. The comparison further down relies on this to decide whether a
                        // timestamp is added.
                        ExportLogFolderName = Strings.Messages(1095);
                        // With attribute mapping on, each ticked attribute needs a non-empty text
                        // box. The first empty one shows its own warning and stops the start.
                        if (chk_ApplyAttributeMapping.Checked == true)
                        {
                            if (chk_CustomerName.Checked == true)
                            {
                                if (txt_CustomerName.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1112);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (chk_FromEmail.Checked == true)
                            {
                                if (txt_FromEmail.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1187);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (chk_FromUid.Checked == true)
                            {
                                if (txt_FromuserID.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1256);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (chk_FromFirstName.Checked == true)
                            {
                                if (txt_FromFirstName.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1321);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (chk_ToFirstName.Checked == true)
                            {
                                if (txt_ToFirstName.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1412);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (chk_ToEmail.Checked == true)
                            {
                                if (txt_ToEmail.Text.Length == 0)
                                {
                                    string msgCN = Strings.Messages(1501);
                                    MessageBoxButtons btnCN = MessageBoxButtons.OK;
                                    MessageBox.Show(msgCN, strAppTitle, btnCN, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                // The To email text becomes the log folder name, so the log path
                                // for this run gets no timestamp suffix.
                                ExportLogFolderName = txt_ToEmail.Text;
                            }
                        }

                        DateTime currentDateTime1;
                        try
                        {
                            // All log writing is inside a try with an empty catch, so a logging
                            // failure never prevents the migration from starting.
                            string strAttrMappingPathLog = strMigrationLogPath + "\\AttributeMapping.log";
                            if (File.Exists(strAttrMappingPathLog))
                            {
                                // If AttributeMapping.log already exists, two empty entries are
                                // written before the new header.
                                WriteMigrationLogFile_Entry("");
                                WriteMigrationLogFile_Entry("");
                            }
                            currentDateTime1 = DateTime.Now;
                            // The format uses hyphens instead of colons in the time and ends with
                            // a tab and the short weekday name.
                            string CurrentDateString = currentDateTime1.ToString("MM-dd-yyyy HH-mm-ss-fff\tddd");
                            string currentLogEntry = "MIGRATION STARTED : " + CurrentDateString;
                            WriteMigrationLogFile_Entry("---------------------------------------------------------");
                            WriteMigrationLogFile_Entry(currentLogEntry);
                            WriteMigrationLogFile_Entry("---------------------------------------------------------");
                            // Each import type from 0 to 37 logs its own message line. Any other
                            // value logs no type line.
                            if (CURRENT_IMPORT_TYPE == 0)
                                WriteMigrationLogFile_Entry(Strings.Messages(1855));
                            else if (CURRENT_IMPORT_TYPE == 1)
                                WriteMigrationLogFile_Entry(Strings.Messages(1890));
                            else if (CURRENT_IMPORT_TYPE == 2)
                                WriteMigrationLogFile_Entry(Strings.Messages(1925));
                            else if (CURRENT_IMPORT_TYPE == 3)
                                WriteMigrationLogFile_Entry(Strings.Messages(1960));
                            else if (CURRENT_IMPORT_TYPE == 4)
                                WriteMigrationLogFile_Entry(Strings.Messages(1997));
                            else if (CURRENT_IMPORT_TYPE == 5)
                                WriteMigrationLogFile_Entry(Strings.Messages(2032));
                            else if (CURRENT_IMPORT_TYPE == 6)
                                WriteMigrationLogFile_Entry(Strings.Messages(2069));
                            else if (CURRENT_IMPORT_TYPE == 7)
                                WriteMigrationLogFile_Entry(Strings.Messages(2106));
                            else if (CURRENT_IMPORT_TYPE == 8)
                                WriteMigrationLogFile_Entry(Strings.Messages(2141));
                            else if (CURRENT_IMPORT_TYPE == 9)
                                WriteMigrationLogFile_Entry(Strings.Messages(2176));
                            else if (CURRENT_IMPORT_TYPE == 10)
                                WriteMigrationLogFile_Entry(Strings.Messages(2211));
                            else if (CURRENT_IMPORT_TYPE == 11)
                                WriteMigrationLogFile_Entry(Strings.Messages(2246));
                            else if (CURRENT_IMPORT_TYPE == 12)
                                WriteMigrationLogFile_Entry(Strings.Messages(2309));
                            else if (CURRENT_IMPORT_TYPE == 13)
                                WriteMigrationLogFile_Entry(Strings.Messages(2344));
                            else if (CURRENT_IMPORT_TYPE == 14)
                                WriteMigrationLogFile_Entry(Strings.Messages(2383));
                            else if (CURRENT_IMPORT_TYPE == 15)
                                WriteMigrationLogFile_Entry(Strings.Messages(2418));
                            else if (CURRENT_IMPORT_TYPE == 16)
                                WriteMigrationLogFile_Entry(Strings.Messages(2457));
                            else if (CURRENT_IMPORT_TYPE == 17)
                                WriteMigrationLogFile_Entry(Strings.Messages(2496));
                            else if (CURRENT_IMPORT_TYPE == 18)
                                WriteMigrationLogFile_Entry(Strings.Messages(2533));
                            else if (CURRENT_IMPORT_TYPE == 19)
                                WriteMigrationLogFile_Entry(Strings.Messages(2568));
                            else if (CURRENT_IMPORT_TYPE == 20)
                                WriteMigrationLogFile_Entry(Strings.Messages(2603));
                            else if (CURRENT_IMPORT_TYPE == 21)
                                WriteMigrationLogFile_Entry(Strings.Messages(2640));
                            else if (CURRENT_IMPORT_TYPE == 22)
                                WriteMigrationLogFile_Entry(Strings.Messages(2675));
                            else if (CURRENT_IMPORT_TYPE == 23)
                                WriteMigrationLogFile_Entry(Strings.Messages(2710));
                            else if (CURRENT_IMPORT_TYPE == 24)
                                WriteMigrationLogFile_Entry(Strings.Messages(2761));
                            else if (CURRENT_IMPORT_TYPE == 25)
                                WriteMigrationLogFile_Entry(Strings.Messages(2802));
                            else if (CURRENT_IMPORT_TYPE == 26)
                                WriteMigrationLogFile_Entry(Strings.Messages(2845));
                            else if (CURRENT_IMPORT_TYPE == 27)
                                WriteMigrationLogFile_Entry(Strings.Messages(2896));
                            else if (CURRENT_IMPORT_TYPE == 28)
                                WriteMigrationLogFile_Entry(Strings.Messages(2983));
                            else if (CURRENT_IMPORT_TYPE == 29)
                                WriteMigrationLogFile_Entry(Strings.Messages(3042));
                            else if (CURRENT_IMPORT_TYPE == 30)
                                WriteMigrationLogFile_Entry(Strings.Messages(3113));
                            else if (CURRENT_IMPORT_TYPE == 31)
                                WriteMigrationLogFile_Entry(Strings.Messages(3164));
                            else if (CURRENT_IMPORT_TYPE == 32)
                                WriteMigrationLogFile_Entry(Strings.Messages(3213));
                            else if (CURRENT_IMPORT_TYPE == 33)
                                WriteMigrationLogFile_Entry(Strings.Messages(3272));
                            else if (CURRENT_IMPORT_TYPE == 34)
                                WriteMigrationLogFile_Entry(Strings.Messages(3345));
                            else if (CURRENT_IMPORT_TYPE == 35)
                                WriteMigrationLogFile_Entry(Strings.Messages(3388));
                            else if (CURRENT_IMPORT_TYPE == 36)
                                WriteMigrationLogFile_Entry(Strings.Messages(3435));
                            else if (CURRENT_IMPORT_TYPE == 37)
                                WriteMigrationLogFile_Entry(Strings.Messages(3494));
                        }
                        catch
                        {
                        }
                        // Called with -1 before the output paths are chosen; this handler does not
                        // use its result.
                        UpdateDisplayLog(-1);
                        currentDateTime1 = System.DateTime.Now;
                        string CurrentDateString1 = currentDateTime1.ToString("MM-dd-yyyy HH-mm-ss-fff\tddd");
                        // Log folder on the desktop: Desktop\<To email> when that override is set,
                        // otherwise Desktop\<default name>_<timestamp>, giving a new folder per
                        // run.
                        MigratorLogFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        if (ExportLogFolderName != Strings.Messages(1095))
                            MigratorLogFilePath = MigratorLogFilePath + "\\" + ExportLogFolderName;
                        else
                            MigratorLogFilePath = MigratorLogFilePath + "\\" + ExportLogFolderName + "_" + CurrentDateString1;
                        // Import types 15, 16 and 30 to 37 run on the worker_access
                        // BackgroundWorker instead of a thread. For these types no target path is
                        // needed.
                        if ((CURRENT_IMPORT_TYPE == 15) || (CURRENT_IMPORT_TYPE == 16) || (CURRENT_IMPORT_TYPE == 30) || (CURRENT_IMPORT_TYPE == 31) || (CURRENT_IMPORT_TYPE == 32)
                        || (CURRENT_IMPORT_TYPE == 33) || (CURRENT_IMPORT_TYPE == 34) || (CURRENT_IMPORT_TYPE == 35) || (CURRENT_IMPORT_TYPE == 36) || (CURRENT_IMPORT_TYPE == 37))
                        {
                            currentDateTime1 = System.DateTime.Now;
                            string CurrentDateString11 = currentDateTime1.ToString("MM-dd-yyyy HH-mm-ss-fff\tddd");
                            // For these types the target path box is overwritten with the start
                            // timestamp.
                            TxtFinalPath.Text = CurrentDateString11;
                            // Relabelling Next sends the next click to the cancel prompt above.
                            btn_Next.Text = Strings.Messages(960);
                            cbo_Exchange.Enabled = false;
                            Txt_ExchangeServerurl.Enabled = false;
                            // Client is cleared, and the Exchange fields are locked and trimmed,
                            // before the worker starts.
                            Client = null;
                            try
                            {
                                cbo_Exchange.Text = cbo_Exchange.Text.Trim();
                                Txt_ExchangeServerurl.Text = Txt_ExchangeServerurl.Text.Trim();
                            }
                            catch
                            {
                            }
                            // RunWorkerAsync returns at once, and the handler then returns without
                            // advancing the page.
                            worker_access.RunWorkerAsync();
                        }
                        else if (TxtFinalPath.Text.Trim() != string.Empty)
                        {
                            // Each of these two export types has its own set of import types. An
                            // export type matching neither starts nothing.
                            if (CURRENT_EXPORT_TYPE == Strings.Messages(3534))
                            {
                                // The target folder is created if missing, except for type 26,
                                // which builds its own output folder further down.
                                if (!Directory.Exists(TxtFinalPath.Text) && CURRENT_IMPORT_TYPE != 26)
                                    Directory.CreateDirectory(TxtFinalPath.Text);
                                // Picks the thread body by import type. Several types share one
                                // worker function, for example 5, 9, 10, 14, 28 and 29 all use
                                // EMLWorkerThreadFunction.
                                if ((CURRENT_IMPORT_TYPE == 2) || (CURRENT_IMPORT_TYPE == 3))
                                    destroyThread = new Thread(new ThreadStart(HCLNotesWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 1)
                                    destroyThread = new Thread(new ThreadStart(PSTWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 4)
                                    destroyThread = new Thread(new ThreadStart(MBoxWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 5)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 6)
                                    destroyThread = new Thread(new ThreadStart(GWSWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 7)
                                    destroyThread = new Thread(() => ProceedWithMigration(this, EventArgs.Empty));
                                else if (CURRENT_IMPORT_TYPE == 8)
                                    destroyThread = new Thread(new ThreadStart(MSGWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 9)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 10)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));

                                // A second chain starts here with a plain if. Its type values
                                // differ from those in the first chain, so at most one assignment
                                // applies.
                                if (CURRENT_IMPORT_TYPE == 11)
                                    destroyThread = new Thread(new ThreadStart(HCLNotesWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 12)
                                    destroyThread = new Thread(new ThreadStart(IBMCloudWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 13)
                                    destroyThread = new Thread(new ThreadStart(GoogleWorkspaceWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 14)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 17)
                                    destroyThread = new Thread(new ThreadStart(IBMLNToEXWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 18)
                                    destroyThread = new Thread(() => ConvertMboxFiles(this, EventArgs.Empty));
                                else if (CURRENT_IMPORT_TYPE == 19)
                                    destroyThread = new Thread(() => ConvertSelectedFolders(this, EventArgs.Empty));
                                else if (CURRENT_IMPORT_TYPE == 20)
                                    destroyThread = new Thread(new ThreadStart(ConvertSourceFiles));
                                else if (CURRENT_IMPORT_TYPE == 21)
                                    destroyThread = new Thread(() => UploadToImapServer(this, EventArgs.Empty));
                                else if (CURRENT_IMPORT_TYPE == 22)
                                    destroyThread = new Thread(new ThreadStart(Fol_PSTandMSGWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 24)
                                {
                                    // Type 24 derives an untracked-message list path inside the
                                    // target folder, named by a timestamp in a message-defined
                                    // format, then adds a suffix to the target folder and creates
                                    // it.
                                    currentDateTime1 = System.DateTime.Now;
                                    string CurrentDateString1Gmail = currentDateTime1.ToString(Strings.Messages(3551));
                                    GmailUnTrackedMsgListPath = TxtFinalPath.Text;
                                    GmailUnTrackedMsgListPath = GmailUnTrackedMsgListPath + "\\" + CurrentDateString1Gmail + Strings.Messages(3572);
                                    TxtFinalPath.Text = TxtFinalPath.Text + Strings.Messages(3581);
                                    Directory.CreateDirectory(TxtFinalPath.Text);
                                    destroyThread = new Thread(new ThreadStart(MBoxWorkerThreadFunction));
                                }
                                else if (CURRENT_IMPORT_TYPE == 25)
                                    destroyThread = new Thread(new ThreadStart(MSGWorkerThreadFunction));
                                else if ((CURRENT_IMPORT_TYPE == 26) || (CURRENT_IMPORT_TYPE == 27))
                                {
                                    // Types 26 and 27 write into a new timestamped folder under
                                    // strOutputBaseFolder instead of the folder chosen by the
                                    // user. Back is disabled for them.
                                    btn_back.Enabled = false;
                                    if (!Directory.Exists(strOutputBaseFolder))
                                    {
                                        try
                                        {
                                            Directory.CreateDirectory(strOutputBaseFolder);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    currentDateTime1 = System.DateTime.Now;
                                    string CurrentDateString1Output = currentDateTime1.ToString("MM-dd-yyyy HH-mm-ss-fff\tddd");
                                    strOutputFolderPath = strOutputBaseFolder + "\\" + Strings.Messages(3596) + CurrentDateString1Output;
                                    // An empty file is created at the timestamped name, then a
                                    // directory at that name plus a suffix. The directory becomes
                                    // the displayed target path.
                                    File.Create(strOutputFolderPath).Close();
                                    strOutputFolderPath = strOutputBaseFolder + "\\" + Strings.Messages(3596) + CurrentDateString1Output + Strings.Messages(3615);
                                    Directory.CreateDirectory(strOutputFolderPath);
                                    TxtFinalPath.Text = strOutputFolderPath;
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                }
                                else if (CURRENT_IMPORT_TYPE == 28)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 29)
                                    destroyThread = new Thread(new ThreadStart(EMLWorkerThreadFunction));
                                // Once a thread is assigned, the controls that could change paths
                                // or leave the page are locked, and Next becomes the cancel
                                // prompt.
                                if (destroyThread != null)
                                {
                                    btn_Next.Text = Strings.Messages(960);
                                    btn_BrowseTarget.Enabled = false;
                                    btn_back.Enabled = false;
                                    cancel_btn.Enabled = false;
                                }
                                destroyThread.Start();
                            }
                            else if (CURRENT_EXPORT_TYPE == Strings.Messages(3624))
                            {
                                // For this export type only import types 0 and 23 assign a thread,
                                // both running PSTWorkerThreadFunction.
                                if (CURRENT_IMPORT_TYPE == 0)
                                    destroyThread = new Thread(new ThreadStart(PSTWorkerThreadFunction));
                                else if (CURRENT_IMPORT_TYPE == 23)
                                    destroyThread = new Thread(new ThreadStart(PSTWorkerThreadFunction));
                                if (destroyThread != null)
                                {
                                    btn_Next.Text = Strings.Messages(960);
                                    btn_back.Enabled = false;
                                    cancel_btn.Enabled = false;
                                }
                                destroyThread.Start();
                            }
                        }
                        else
                        {
                            // Any type that reaches this point with an empty target path gets its
                            // wizard buttons reset and a warning, and nothing starts.
                            ResetWizardButtons();
                            string strmsg = Strings.Messages(3637);
                            MessageBoxButtons msgbuttons = MessageBoxButtons.OK;
                            MessageBox.Show(strmsg, strAppTitle, msgbuttons, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown while starting is shown in full in a message box.
                    MessageBox.Show(ex.ToString());
                }
                // Page 5 or later always returns here, so curWizardPage is not incremented when a
                // migration starts.
                return;
            }

            // Reached for any other target page, including 3 and 4 once their checks pass.
            curWizardPage++;
            ShowWizardPage(curWizardPage);
            // Entering page 3 resets the folder-load cancel flag and empties both trees and the
            // group-name list before outlook_Worker reloads them in the background.
            if (curWizardPage == 3)
            {
                folderLoadCancel = false;
                if (Show_Folders != null)
                    Show_Folders.Nodes.Clear();
                if (OutlookStore_TreeView != null)
                    OutlookStore_TreeView.Nodes.Clear();
                mailStoreFilesNameList.Clear();
                m_AttrlistView.Visible = true;
                btn_AddAttribute.Visible = true;
                // RunWorkerAsync returns at once. The tree fills after this handler has finished,
                // while the user is already on page 3.
                outlook_Worker.RunWorkerAsync();
            }
        }

    }
}
