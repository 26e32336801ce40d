/*
 * Copies mail from one or more source IMAP accounts into the destination IMAP client
 * `imapclientservices`. On load, each source entry is matched to a destination mailbox, and the
 * folder tree is flattened into `ListTreeNode`. The Import button starts a `BackgroundWorker` that
 * runs `LoadData`. For each source and each checked folder, `LoadData` creates the matching
 * destination folder through `InitFolderPathID` and `CreateFolder`, then pages through the source
 * messages 100 at a time. `LoadImapMessages` caches each message as an .eml under %LOCALAPPDATA%
 * and appends it to the destination, leaving .upload and .error marker files so a rerun skips work
 * already done. Controls are updated through `Invoke` from the worker, and `cancel_process` is
 * polled at the source, folder and message levels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Pst;

namespace AllaVio
{
    /// <summary>
    /// Callers fill `sourceFileListData`, `MailBoxList`, `treeView`, `imapclientservices`,
    /// `defaultusername`, `tempPath` and `SoftwareAs` before showing the form.
    /// `MigrateToGmail_Load` reads `treeView` and `sourceFileListData` outside any try block.
    /// </summary>
    public class MigrateToGmail : Form
    {
        public MigrateToGmail()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Win32 GDI import that builds a rounded-rectangle region from two corner coordinates and
        /// the width and height of the corner ellipse.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
      int nLeftRect,
      int nTopRect,
      int nRightRect,
      int nBottomRect,
      int nWidthEllipse,
      int nHeightEllipse
    );

        /// <summary>
        /// Controls the limits of a run. Any value other than "Full" makes `LoadImapMessages` stop
        /// after 30 messages per folder. The value "Demo" makes `LoadData` read only the first page
        /// of 100 messages.
        /// </summary>
        public string SoftwareAs { get; set; }

        /// <summary>
        /// The button's text doubles as its mode. `LoadData` sets it to "Cancel" when a run starts
        /// and back to "Exit" when the run ends, so the same click either requests a stop or closes
        /// the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (buttonCancel.Text == "Cancel")
            {
                // Only raises the flag. The worker notices it at its next check, so the message
                // being fetched or appended still finishes first.
                this.cancel_process = true;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Resets the cancel flag and runs `LoadData` on a fresh worker. No completion handler is
        /// attached, so `LoadData` itself restores the buttons and status text when it returns.
        /// </summary>
        private void buttonMigration_Click(object sender, EventArgs e)
        {
            try
            {
                this.cancel_process = false;
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(this.LoadData);
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            { }
        }

        public Product pd { get; set; }

        /// <summary>
        /// Overwritten by `LoadData` with each source's own folder list before that source is
        /// processed.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }

        /// <summary>
        /// Destination client. Folders are created, selected and subscribed on it, and
        /// `LoadImapMessages` appends to whatever folder it currently has selected.
        /// </summary>
        public ImapClient imapclientservices { get; set; }

        /// <summary>
        /// Mailbox given to every source whose name matches no entry in `MailBoxList`.
        /// </summary>
        public string defaultusername { get; set; }

        public string usertype { get; set; }

        public string main_title { get; set; }

        /// <summary>
        /// Assigns destination mailboxes before the list is filled, so the "User Mailbox" column
        /// shows the result of the matching below.
        /// </summary>
        private void MigrateToGmail_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(main_title))
                this.Text = main_title;

            try
            {
                foreach (sourceFileList s in sourceFileListData)
                {
                    // Every row starts with a dash placeholder status until `LoadData` sets
                    // "Running", "Completed" or "Cancel".
                    s.Status = "----------";
                    // Only sources without a mailbox are matched. A mailbox set by the caller is
                    // kept as is.
                    if (string.IsNullOrEmpty(s.Mailbox))
                    {
                        try
                        {
                            bool IsFound = false;
                            string emailname = s.FileName;
                            // A name containing '@' is reduced to the part before the first '@'. A
                            // name without '@' is compared whole.
                            string[] emailnameParts = emailname.Split('@');
                            if (emailnameParts.Count() > 1)
                            {
                                emailname = emailnameParts[0];
                            }

                            foreach (string mailbox in MailBoxList)
                            {
                                try
                                {
                                    string emailnameNew = "";
                                    // A list entry without '@' leaves `emailnameNew` empty, so it
                                    // can only match a source whose local part is empty. The
                                    // comparison ignores case, so "Sales@x" matches "sales@y".
                                    string[] emailnameNewParts = mailbox.Split('@');
                                    if (emailnameNewParts.Count() > 1)
                                    {
                                        emailnameNew = emailnameNewParts[0];
                                    }

                                    if (emailname.ToLower() == emailnameNew.ToLower())
                                    {
                                        IsFound = true;
                                        s.Mailbox = mailbox;
                                        // The first matching list entry wins, even if later
                                        // entries share the same local part.
                                        break;
                                    }
                                }
                                catch
                                {

                                }
                            }

                            if (!IsFound)
                            {
                                // Fallback for a source whose local part matched nothing.
                                s.Mailbox = defaultusername;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }

            // Added after matching so the rows are shown with their assigned mailboxes.
            this.objectListView1.AddObjects(this.sourceFileListData);

            // Only descendants of the root nodes are collected, because `BuildTreeNodeList` adds
            // children, never the node passed in. `CheckFolderForSave` therefore cannot find a
            // root node.
            foreach (TreeNode Node in treeView.Nodes)
            {
                BuildTreeNodeList(ListTreeNode, Node);
            }
        }

        /// <summary>
        /// Depth-first, pre-order: each child is appended before its own children, recursing to any
        /// depth.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode childNode in Node.Nodes)
            {
                Nodes.Add(childNode);

                BuildTreeNodeList(Nodes, childNode);
            }
        }

        /// <summary>
        /// Lookup list for `CheckFolderForSave`, keyed by each node's `FullPath`.
        /// </summary>
        public List<TreeNode> ListTreeNode = new List<TreeNode>();

        /// <summary>
        /// Ensures every level of a backslash-separated path exists on the destination and returns
        /// the deepest folder's info, or null on any failure. For example, "[Gmail]\Sent Mail" with
        /// delimiter "/" loses its brackets, creates "Gmail", then "Gmail/Sent Mail", and returns
        /// info for "Gmail/Sent Mail".
        /// </summary>
        private ImapFolderInfo CreateFolder(string folderPath, String FolderType)
        {
            try
            {
                ImapFolderInfo currentFolder = null;
                string tempStr = "";

                // Runs at most twice. A retry happens only on the namespace error while
                // `prefixInbox` is still false, and that retry turns the flag on.
                while (true)
                {
                    if (prefixInbox)
                    {
                        // Once `prefixInbox` is set, by this call or an earlier one, each path is
                        // nested under Inbox.
                        folderPath = "Inbox\\" + folderPath;
                    }

                    // Any "/" in a name becomes a space before splitting, so the split below
                    // effectively breaks only at backslashes.
                    folderPath = folderPath.Replace("/", " ");
                    folderPath = folderPath.Replace("[", "");
                    folderPath = folderPath.Replace("]", "");

                    // Cleared on every pass, so a retry rebuilds the path from the first level.
                    tempStr = "";
                    bool retry = false;

                    try
                    {
                        // Empty entries from leading or doubled backslashes are dropped, so
                        // "\\Work\\\\A" yields the levels "Work" and "A".
                        foreach (string level in folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(level))
                                {
                                    tempStr += level;
                                    // `ExistFolder` is checked first, so a level that already
                                    // exists is never created twice.
                                    if (!imapclientservices.ExistFolder(tempStr))
                                        imapclientservices.CreateFolder(tempStr);

                                    // tempStr always ends with one delimiter after each level,
                                    // created or not; the Substring below strips it.
                                    tempStr += imapclientservices.Delimiter;
                                }
                            }
                            catch (Exception e)
                            {
                                // On this server reply the path is rebuilt once under "Inbox\".
                                // prefixInbox stays true for every later folder in this form.
                                if (e.Message.Contains("NO Client tried to access nonexistent namespace") && !prefixInbox)
                                {
                                    prefixInbox = true;
                                    retry = true;
                                    break;
                                }

                                // Any other failure is ignored and the next level is still
                                // attempted beneath this one.
                                tempStr += imapclientservices.Delimiter;
                            }
                        }

                        // Only the retry case loops again; any other outcome ends after one pass.
                        if (retry)
                            continue;

                        break;
                    }
                    catch
                    {
                        break;
                    }
                }

                // Strips the trailing delimiter character. A path with no non-empty levels leaves
                // `tempStr` empty, so this `Substring` throws and the method returns null.
                folderPath = tempStr.Substring(0, tempStr.Length - 1);

                // The loop normally created the folder already; this step fetches its info and
                // creates it only if it is still missing.
                if (imapclientservices.ExistFolder(folderPath))
                {
                    currentFolder = imapclientservices.GetFolderInfo(folderPath);
                }
                else
                {
                    imapclientservices.CreateFolder(folderPath);

                    currentFolder = imapclientservices.GetFolderInfo(folderPath);
                }

                return currentFolder;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the destination folder for a source folder. If creation fails, it falls back to
        /// the entry named exactly "Inbox" (case-sensitive) in `folderInfoColl`, and only when that
        /// collection has been set. Otherwise it returns null and `LoadData` skips the folder.
        /// </summary>
        private ImapFolderInfo InitFolderPathID(string folderpath, string folderType)
        {
            ImapFolderInfo currentFolder = null;

            try
            {
                currentFolder = CreateFolder(folderpath, folderType);

                if (currentFolder == null && folderInfoColl != null)
                {
                    foreach (ImapFolderInfo item in folderInfoColl)
                    {
                        if (item.Name == "Inbox")
                        {
                            currentFolder = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                if (folderInfoColl != null)
                {
                    foreach (ImapFolderInfo item in folderInfoColl)
                    {
                        if (item.Name == "Inbox")
                        {
                            currentFolder = item;
                            break;
                        }
                    }
                }
            }

            return currentFolder;
        }

        /// <summary>
        /// Appends each non-empty backslash-separated part of `append` with `Path.Combine`, so
        /// PathCombine("root", "a\\\\b\\") gives root\a\b. A null or empty `append` returns
        /// `sourcePath` unchanged.
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                foreach (string part in append.Split('\\'))
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        sourcePath = Path.Combine(sourcePath, part);
                    }
                }
            }

            return sourcePath;
        }

        /// <summary>
        /// Searched by `InitFolderPathID` for the Inbox fallback; null disables that fallback.
        /// </summary>
        ImapFolderInfoCollection folderInfoColl;
        PersonalStorage personalStorage = null;
        PersonalStorage pst = null;

        /// <summary>
        /// Destination folder for the source folder being migrated, set by `LoadData` for each
        /// folder. `ImportOffice365Server` does nothing while it is null.
        /// </summary>
        ImapFolderInfo CurrentFolder;
        FolderInfo currentFolder;
        /// <summary>
        /// One row per source account. Each row carries the source client, its folder list, its
        /// file name and path, and the `Mailbox` and `Status` columns shown in the upper list.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }

        /// <summary>
        /// Despite its name, returns the input with every listed character removed rather than
        /// testing for them. `Regex.Escape` is needed because |, $, ?, ^, { and } are regex
        /// metacharacters; the escaped characters are joined into one alternation, so "Q&amp;A;
        /// notes" becomes "QA notes".
        /// </summary>
        protected string hasSpecialChar(string input)
        {
            string[] chars = new string[] { "|", "!", "#", "$", "%", "&", "/", "=", "?", "»", "«", "@", "£", "§", "€", "{", "}", "^", ";", "'", "<", ">", ",", "`" };
            string pattern = string.Join("|", chars.Select(s => Regex.Escape(s)));
            return Regex.Replace(input, pattern, "");
        }

        /// <summary>
        /// Marker paths for the current message, set per message in `LoadImapMessages`. The .error
        /// file holds the last exception message, and the .upload file holds the string returned by
        /// `AppendMessage`.
        /// </summary>
        string ItemErrorMarkerPath = "";
        string ItemUploadMarkerPath = "";

        /// <summary>
        /// Returns the last non-empty segment split on either separator: "a/b\\c\\" gives "c".
        /// Input that is empty or made only of separators gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }

        /// <summary>
        /// Number of messages handled in the current folder across all its pages. `LoadData` resets
        /// it per folder, and it drives the progress bar, the saved count and the 30-message limit.
        /// </summary>
        int load_counter = 0;

        /// <summary>
        /// Uses binary units with up to two decimals, and "##.##" drops trailing zeros. For
        /// example, 1572864 / 1048576 = 1.5 gives "1.5 MB", and 2048 gives "2 KB". Zero or negative
        /// input returns "0 Bytes".
        /// </summary>
        private string GetFileSize(double byteCount)
        {
            string size = "0 Bytes";

            if (byteCount >= 1073741824.0)
                size = String.Format("{0:##.##}", byteCount / 1073741824.0) + " GB";
            else if (byteCount >= 1048576.0)
                size = String.Format("{0:##.##}", byteCount / 1048576.0) + " MB";
            else if (byteCount >= 1024.0)
                size = String.Format("{0:##.##}", byteCount / 1024.0) + " KB";
            else if (byteCount > 0 && byteCount < 1024.0)
                size = byteCount.ToString() + " Bytes";

            return size;
        }

        List<savingLogProgress> MessageLog = new List<savingLogProgress>();
        /// <summary>
        /// Log row of the folder in progress. `LoadData` creates it, and `LoadImapMessages` updates
        /// its saved count.
        /// </summary>
        savingLogProgress tempLog = null;
        /// <summary>
        /// Last exception message, shown in the status label and written into the .error marker.
        /// </summary>
        String message_content = "";

        /// <summary>
        /// Handles one page of source messages. For each message it reuses the cached .eml or
        /// fetches and saves a new one. It then converts the message to a `MapiMessage` for its
        /// subject and appends the `MailMessage` to the destination unless an .upload marker
        /// exists. A failure on one message is recorded in its .error marker, and the loop moves on
        /// to the next message.
        /// </summary>
        private void LoadImapMessages(ImapPageInfo pageInfo, int counter, string LocalSourceFolder)
        {
            ImapMessageInfoCollection list = null;
            if (pageInfo != null)
            {
                list = pageInfo.Items;

                if (list != null)
                {
                    foreach (ImapMessageInfo messageInfo in list)
                    {
                        // Cancel is checked before each message. After a cancel, `LoadData` still
                        // lists the remaining pages, but each call stops here at its first
                        // message.
                        if (cancel_process)
                        {
                            break;
                        }

                        try
                        {
                            // The counter is incremented before the limit check. Outside "Full"
                            // mode, messages 1 to 30 are handled and every later call returns at
                            // the 31st, including calls for later pages.
                            load_counter++;

                            if (this.SoftwareAs != "Full")
                            {
                                if (load_counter > 30)
                                {
                                    return;
                                }
                            }

                            Aspose.Email.Mapi.MapiMessage message = null;

                            Aspose.Email.MailMessage eml = null;

                            // Cache files are named after the source sequence number inside the
                            // per-folder cache directory, for example 57.eml, 57.error and
                            // 57.upload.
                            LocalSourceItemEMLPath = PathCombine(LocalSourceFolder, messageInfo.SequenceNumber.ToString() + ".eml");

                            ItemErrorMarkerPath = PathCombine(LocalSourceFolder, messageInfo.SequenceNumber.ToString() + ".error");
                            ItemUploadMarkerPath = PathCombine(LocalSourceFolder, messageInfo.SequenceNumber.ToString() + ".upload");
                            // When the box is checked, the upload marker is deleted, so every
                            // message in this run is appended again even if an earlier run already
                            // uploaded it.
                            if (this.checkBoxUploadingLog.Checked)
                            {
                                if (File.Exists(ItemUploadMarkerPath))
                                    File.Delete(ItemUploadMarkerPath);
                            }

                            // A cached .eml is loaded instead of fetched, so a rerun downloads
                            // only messages not saved yet. The .error marker is removed only after
                            // a fresh fetch and save succeed.
                            if (!File.Exists(LocalSourceItemEMLPath))
                            {
                                eml = source_imap_client.FetchMessage(messageInfo.SequenceNumber);

                                eml.Save(LocalSourceItemEMLPath, Aspose.Email.SaveOptions.DefaultEml);

                                if (File.Exists(ItemErrorMarkerPath))
                                {
                                    File.Delete(ItemErrorMarkerPath);
                                }
                            }
                            else
                            {
                                eml = Aspose.Email.MailMessage.Load(LocalSourceItemEMLPath);
                            }

                            if (eml != null)
                            {
                                message = Aspose.Email.Mapi.MapiMessage.FromMailMessage(eml);

                                if (message != null)
                                {
                                    try
                                    {
                                        String FileSize = GetFileSize(messageInfo.Length);
                                        // Matches only sizes of 1 MB up to 1 GB. Both clients keep
                                        // the raised timeout for every later message in the run.
                                        if (FileSize.ToLower().Contains("mb"))
                                        {
                                            source_imap_client.Timeout = 66660000;
                                            imapclientservices.Timeout = 66660000;
                                        }

                                        if (prStatus.InvokeRequired)
                                        {

                                            prStatus.Invoke(new MethodInvoker(delegate
                                            {
                                                if (messageInfo.Subject != null)
                                                    xDownloadStatus.Text = "Downloading Message : " + messageInfo.SequenceNumber.ToString()
                                                                                       + " (" + FileSize + ")";
                                            }));
                                        }
                                        else
                                        {
                                            if (messageInfo.Subject != null)
                                                xDownloadStatus.Text = "Downloading Message : " + messageInfo.SequenceNumber.ToString()
                                                                                   + " (" + FileSize + ")";
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // The marker is written only after `AppendMessage`
                                        // returns, so a failed append leaves no marker and is
                                        // retried on the next run.
                                        if (!File.Exists(ItemUploadMarkerPath))
                                        {
                                            string itemStr = imapclientservices.AppendMessage(imapclientservices.CurrentFolder.Name,
                                                                                                eml);

                                            File.WriteAllText(ItemUploadMarkerPath, itemStr);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        message_content = ex.Message;
                                        // Rethrown so the outer catch writes the .error marker and
                                        // shows the message; the progress update below is skipped
                                        // for this message.
                                        throw;
                                    }

                                    // This count includes messages skipped because their .upload
                                    // marker already existed, since `load_counter` counts every
                                    // message reached.
                                    tempLog.saved_message_count = load_counter;

                                    if (label1.InvokeRequired)
                                    {
                                        label1.Invoke(new MethodInvoker(delegate
                                        {
                                            // Stays within range because `LoadData` sets the
                                            // maximum to the folder's total plus one.
                                            progressBar1.Value = load_counter;

                                            if (message.Subject != null)
                                            {
                                                // Produces text such as "Saving Message 5/120: (
                                                // subject )". The counter spans all pages of the
                                                // folder.
                                                prStatus.Text = "Saving Message " + load_counter.ToString() + "/" + counter.ToString()
                                                                 + ": ( "
                                                                 + message.Subject + " )";

                                                if (tempLog != null)
                                                {
                                                    fastObjectListView1.RefreshObject(tempLog);
                                                }
                                            }
                                        }));
                                    }
                                    else
                                    {
                                        progressBar1.Value = load_counter;

                                        if (message.Subject != null)
                                        {
                                            prStatus.Text = "Saving Message " + load_counter.ToString() + "/" + counter.ToString()
                                                             + ": ( "
                                                             + message.Subject + " )";

                                            if (tempLog != null)
                                            {
                                                fastObjectListView1.RefreshObject(tempLog);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Written to the marker path of the message that failed, so each
                            // failing message leaves its own .error file beside its cache.
                            message_content = ex.Message;
                            File.WriteAllText(ItemErrorMarkerPath, message_content);

                            prStatus.Invoke(new MethodInvoker(delegate
                            {
                                prStatus.Text = "Error : " + message_content;
                                prStatus.Refresh();
                            }));
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Cached .eml of the message in progress.
        /// </summary>
        string LocalSourceItemEMLPath = "";

        string rootFolder = "Inbox";

        /// <summary>
        /// Directory for the temporary .eml files written by `ImportMailItems`.
        /// </summary>
        public string tempPath { get; set; }

        /// <summary>
        /// Source folder tree. The check state of its non-root nodes decides which folders are
        /// migrated.
        /// </summary>
        public TreeView treeView { get; set; }

        /// <summary>
        /// Destination addresses that source names are matched against on load.
        /// </summary>
        public List<string> MailBoxList { get; set; }

        string DestinationStoreName = "";

        string SourceOSTPath = "";

        /// <summary>
        /// Worker body. For each source it points the shared fields at that source, prepares the
        /// cache root and walks its folders. Each folder that is checked in the tree is mapped to a
        /// destination folder, logged and migrated page by page. Per-source statuses are set at the
        /// end, and the buttons are restored.
        /// </summary>
        private void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate
                {
                    buttonCancel.Text = "Cancel";
                }));
            }
            else
            {
                buttonCancel.Text = "Cancel";
            }

            // With no sources, only the button text is switched back to "Exit".
            if (sourceFileListData.Count > 0)
            {
                try
                {

                    foreach (sourceFileList sofList in sourceFileListData)
                    {
                        // These fields are shared with the folder and message code below, so they
                        // describe the current source only.
                        this.SourceOSTPath = sofList.FilePath;

                        this.FolderList = sofList.FolderList;
                        this.DestinationStoreName = sofList.FileName;

                        source_imap_client = sofList.source_imap_client;

                        string localAppData = Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%");

                        // Cache root is a fixed subfolder of local application data, followed by
                        // the source account's user name. A backslash in the user name becomes a
                        // nested directory through `PathCombine`.
                        string localSourcePath = PathCombine(localAppData, "Regain\\" + sofList.source_imap_client.Username);

                        if (!Directory.Exists(localSourcePath))
                        {
                            Directory.CreateDirectory(localSourcePath);
                        }

                        // A source with no folder list still receives a final "Completed" or
                        // "Cancel" status below.
                        if (FolderList != null)
                        {
                            // cancel_process is checked before each source, folder and message. It
                            // is reset only when a run starts, so after a cancel every remaining
                            // source of that run is marked "Cancel".
                            if (!cancel_process)
                            {
                                if (buttonMigration.InvokeRequired)
                                {
                                    buttonMigration.Invoke(new MethodInvoker(delegate
                                    {
                                        buttonMigration.Enabled = false;
                                        sofList.Status = "Running";
                                    }));
                                }
                                else
                                {
                                    buttonMigration.Enabled = false;

                                    sofList.Status = "Running";
                                }

                                try
                                {
                                    foreach (clsFolderList folderList in FolderList)
                                    {
                                        try
                                        {
                                            // A folder is migrated only if a non-root tree node
                                            // with the same `FullPath` exists and is checked.
                                            if (CheckFolderForSave(folderList.TreeNode.FullPath))
                                            {
                                                if (!cancel_process)
                                                {

                                                    string folderPath = folderList.folderInfo.Name;

                                                    // The source delimiter is turned into backslashes so
                                                    // `CreateFolder` can split the levels. For example,
                                                    // "Work/Projects" with "/" becomes "Work\Projects".
                                                    folderPath = folderPath.Replace(source_imap_client.Delimiter, "\\");

                                                    if (prStatus.InvokeRequired)
                                                    {
                                                        // Execute the following code on the UI thread.
                                                        prStatus.Invoke(new MethodInvoker(delegate
                                                        {
                                                            xDownloadStatus.Text = "Loading Folder : " + folderPath;
                                                            prStatus.Text = "Loading Message : " + folderPath;
                                                            prStatus.Refresh();
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        xDownloadStatus.Text = "Loading Folder : " + folderPath;
                                                        prStatus.Text = "Loading Message : " + folderPath;
                                                        prStatus.Refresh();
                                                    }

                                                    System.Threading.Thread.Sleep(500);

                                                    // A null result means neither creation nor the Inbox
                                                    // fallback worked, and the folder is skipped.
                                                    CurrentFolder = InitFolderPathID(folderPath, "");

                                                    if (CurrentFolder != null)
                                                    {
                                                        if (!cancel_process)
                                                        {
                                                            try
                                                            {
                                                                // `AppendMessage` in `LoadImapMessages` targets the
                                                                // destination's current folder, so this selection
                                                                // decides where the messages land. If selection
                                                                // fails, the error is only written to the console
                                                                // and the previously selected folder is used.
                                                                imapclientservices.SelectFolder(CurrentFolder.Name);
                                                                imapclientservices.SubscribeFolder(imapclientservices.CurrentFolder.Name);
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                Console.WriteLine(ex.Message);
                                                            }

                                                            try
                                                            {
                                                                // A new log row per folder, shared with
                                                                // `LoadImapMessages` through the field.
                                                                tempLog = new savingLogProgress();

                                                                tempLog.mailbox_name = DestinationStoreName;
                                                                // The displayed folder path is the source's
                                                                // `FilePath` followed by the backslash-separated
                                                                // folder levels.
                                                                tempLog.folder_path = PathCombine(this.SourceOSTPath, folderPath);
                                                                tempLog.saved_message_count = 0;

                                                                source_imap_client.SelectFolder(folderList.folderInfo.Name);
                                                                // Only the first page of 100 is listed here. Its
                                                                // `TotalCount` serves as the folder's total across
                                                                // all pages.
                                                                ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                                                                int counter = pageInfo.TotalCount;
                                                                tempLog.loaded_message_count = counter;
                                                                // Reset per folder so the progress bar, the saved
                                                                // count and the 30-message limit start from zero for
                                                                // each folder.
                                                                load_counter = 0;

                                                                if (buttonMigration.InvokeRequired)
                                                                {
                                                                    // Execute the following code on the UI thread.
                                                                    buttonMigration.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        objectListView1.RefreshObject(sofList);

                                                                        // The extra one keeps the maximum above zero for an
                                                                        // empty folder and lets the value reach the full
                                                                        // count.
                                                                        progressBar1.Maximum = counter + 1;
                                                                        prStatus.Text = "Loading Message";
                                                                        prStatus.Text = "Extracting Folder: ( " + folderPath + " )";

                                                                        if (tempLog != null)
                                                                        {
                                                                            fastObjectListView1.AddObject(tempLog);
                                                                            fastObjectListView1.RefreshObject(tempLog);
                                                                            // Scrolls to the newest log row, which was just
                                                                            // added at the end.
                                                                            this.fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                        }
                                                                    }));
                                                                }
                                                                else
                                                                {
                                                                    objectListView1.RefreshObject(sofList);

                                                                    progressBar1.Maximum = counter + 1;
                                                                    prStatus.Text = "Loading Message";

                                                                    prStatus.Text = "Extracting Folder: ( " + folderPath + " )";

                                                                    if (tempLog != null)
                                                                    {
                                                                        fastObjectListView1.AddObject(tempLog);
                                                                        fastObjectListView1.RefreshObject(tempLog);
                                                                        this.fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                    }
                                                                }

                                                                // Empty folders still get a log row, but no cache
                                                                // directory is made.
                                                                if (counter > 0)
                                                                {
                                                                    // Flattens the folder path into one directory name:
                                                                    // listed characters are removed, and backslash, dot
                                                                    // and slash become '-'. For example,
                                                                    // "Work\Projects.2" becomes "Work-Projects-2".
                                                                    string cacheFolderName = folderPath;
                                                                    cacheFolderName = hasSpecialChar(cacheFolderName);
                                                                    cacheFolderName = cacheFolderName.Replace("\\", "-");
                                                                    cacheFolderName = cacheFolderName.Replace(".", "-");
                                                                    cacheFolderName = cacheFolderName.Replace("/", "-");
                                                                    cacheFolderName = cacheFolderName.Trim();
                                                                    string newlocalSourcePath = PathCombine(localSourcePath, cacheFolderName);
                                                                    if (!Directory.Exists(newlocalSourcePath))
                                                                    {
                                                                        Directory.CreateDirectory(newlocalSourcePath);
                                                                    }

                                                                    LoadImapMessages(pageInfo, counter, newlocalSourcePath);

                                                                    // "Demo" stops after the first page; any other mode
                                                                    // follows `NextPage` until `LastPage`.
                                                                    if (this.SoftwareAs != "Demo")
                                                                    {
                                                                        while (!pageInfo.LastPage)
                                                                        {
                                                                            try
                                                                            {
                                                                                // A listing failure ends paging for this folder
                                                                                // only; the loop moves on to the next folder.
                                                                                pageInfo = source_imap_client.ListMessagesByPage(100, pageInfo.NextPage.PageOffset);

                                                                                LoadImapMessages(pageInfo, counter, newlocalSourcePath);
                                                                            }
                                                                            catch
                                                                            {
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                    }
                                                }
                                            }

                                            // The status bar is reset after every folder, whether
                                            // or not it was selected.
                                            if (prStatus.InvokeRequired)
                                            {

                                                prStatus.Invoke(new MethodInvoker(delegate
                                                {
                                                    xDownloadStatus.Text = "---------";
                                                }));
                                            }
                                            else
                                            {
                                                xDownloadStatus.Text = "-----------";
                                            }

                                        }
                                        catch
                                        { }
                                    }
                                }
                                catch
                                { }
                            }

                            // The final status depends only on the cancel flag. A source whose
                            // messages failed individually still shows "Completed", because those
                            // errors are caught per message.
                            if (buttonMigration.InvokeRequired)
                            {
                                // Execute the following code on the UI thread.
                                buttonMigration.Invoke(new MethodInvoker(delegate
                                {
                                    if (cancel_process)
                                        sofList.Status = "Cancel";
                                    else
                                        sofList.Status = "Completed";

                                    objectListView1.RefreshObject(sofList);
                                }));
                            }
                            else
                            {
                                if (cancel_process)
                                    sofList.Status = "Cancel";
                                else
                                    sofList.Status = "Completed";
                                objectListView1.RefreshObject(sofList);
                            }
                        }
                    }

                    // Runs after every source, including after a cancel, so the completion text
                    // also appears when the run was stopped.
                    if (buttonMigration.InvokeRequired)
                    {
                        // Execute the following code on the UI thread.
                        buttonMigration.Invoke(new MethodInvoker(delegate
                        {
                            buttonMigration.Enabled = true;

                            progressBar1.Value = 0;
                            prStatus.Text = "Gmail or IMAP Account Import process has been completed successfully";
                        }));
                    }
                    else
                    {
                        buttonMigration.Enabled = true;

                        progressBar1.Value = 0;
                        prStatus.Text = "Gmail or IMAP Account Import process has been completed successfully";
                    }
                }
                catch { }
            }

            // Always restored, so the next click on that button closes the form.
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate
                {
                    buttonCancel.Text = "Exit";
                }));
            }
            else
            {
                buttonCancel.Text = "Exit";
            }
        }

        public bool connecting_thread { get; set; }

        /// <summary>
        /// Set from the UI thread by `buttonCancel_Click` and reset by `buttonMigration_Click`. The
        /// worker reads it before each source, folder and message.
        /// </summary>
        bool cancel_process = false;

        /// <summary>
        /// Reassigned by `LoadData` from each source row; `LoadImapMessages` fetches and lists
        /// through it.
        /// </summary>
        public ImapClient source_imap_client { get; set; }

        /// <summary>
        /// Set by `CreateFolder` after the namespace error and never reset in this form, so every
        /// later folder is placed under Inbox.
        /// </summary>
        bool prefixInbox = false;

        /// <summary>
        /// Sends any item to `ImportMailItems`, because both branches make the same call. It does
        /// nothing while `CurrentFolder` is null, and errors are swallowed.
        /// </summary>
        private void ImportOffice365Server(string itemType, Aspose.Email.Mapi.MapiMessage message)
        {
            try
            {
                if (CurrentFolder != null)
                {
                    try
                    {
                        if (itemType == "IPF.Note" || itemType == "IPM.Note")
                        {
                            ImportMailItems(message);
                        }
                        else
                        {
                            ImportMailItems(message);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// XORs the four 32-bit words of a new GUID into one value and formats it as uppercase hex
        /// with no leading zeros, giving at most 8 digits.
        /// </summary>
        public string GetFormNumber()
        {
            byte[] buffer = Guid.NewGuid().ToByteArray();
            uint i = BitConverter.ToUInt32(buffer, 0) ^ BitConverter.ToUInt32(buffer, 4) ^ BitConverter.ToUInt32(buffer, 8) ^ BitConverter.ToUInt32(buffer, 12);
            return i.ToString("X");
        }

        /// <summary>
        /// Saves the message as a temporary .eml under `tempPath` and appends that file to the
        /// destination's current folder. The file is deleted only after the append succeeds. A
        /// failed append is ignored and leaves the file in place.
        /// </summary>
        private void ImportMailItems(Aspose.Email.Mapi.MapiMessage message)
        {
            try
            {

                string tempFilePath = tempPath + "\\temp" + GetFormNumber() + ".eml";
                message.Save(tempFilePath, Aspose.Email.SaveOptions.DefaultEml);

                try
                {
                    imapclientservices.AppendMessage(imapclientservices.CurrentFolder.Name, tempFilePath);
                    File.Delete(tempFilePath);
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The first node whose `FullPath` equals the argument decides the result by its check
        /// state. No match returns false, and `FullPath` joins the node texts with the tree's path
        /// separator.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool foundCheck = false;

            foreach (TreeNode node in ListTreeNode)
            {
                if (node.FullPath == fullpath)
                {
                    if (node.Checked)
                    {
                        foundCheck = true;
                        break;
                    }
                    else
                    {
                        foundCheck = false;
                        break;
                    }
                }
            }

            return foundCheck;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form. The upper list binds by aspect name to `FilePath`, `Mailbox` and
        /// `Status` of each source row. The lower list binds to `folder_path`,
        /// `loaded_message_count` and `saved_message_count` of each log row. Both lists use virtual
        /// mode, and `Load` is wired to `MigrateToGmail_Load`.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MigrateToGmail));
            this.objectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.FilePath = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.fastObjectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.progressBar1 = new ProgressBar();
            this.prStatus = new Label();
            this.buttonCancel = new Button();
            this.buttonMigration = new Button();
            this.label1 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.xDownloadStatus = new ToolStripStatusLabel();
            this.checkBoxUploadingLog = new CheckBox();
            this.objectListView1.BeginInit();
            this.fastObjectListView1.BeginInit();
            this.statusStrip1.SuspendLayout();
            base.SuspendLayout();
            this.objectListView1.AllColumns.Add(this.FilePath);
            this.objectListView1.AllColumns.Add(this.olvColumn2);
            this.objectListView1.AllColumns.Add(this.olvColumn1);
            this.objectListView1.AllowColumnReorder = true;
            this.objectListView1.AllowDrop = true;
            this.objectListView1.BorderStyle = BorderStyle.FixedSingle;
            this.objectListView1.Columns.AddRange(new ColumnHeader[]
            {
        this.FilePath,
        this.olvColumn2,
        this.olvColumn1
            });
            this.objectListView1.Cursor = Cursors.Default;
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.GridLines = true;
            this.objectListView1.HeaderWordWrap = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.IncludeColumnHeadersInCopy = true;
            this.objectListView1.Location = new Point(12, 12);
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.RowHeight = 20;
            this.objectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.ModelDialog;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowImagesOnSubItems = true;
            this.objectListView1.Size = new Size(449, 147);
            this.objectListView1.TabIndex = 4;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.UseSubItemCheckBoxes = true;
            this.objectListView1.View = View.Details;
            this.objectListView1.VirtualMode = true;
            this.FilePath.AspectName = "FilePath";
            this.FilePath.CellPadding = null;
            this.FilePath.Text = "File Path";
            this.FilePath.Width = 171;
            this.olvColumn2.AspectName = "Mailbox";
            this.olvColumn2.CellPadding = null;
            this.olvColumn2.Text = "User Mailbox";
            this.olvColumn2.Width = 163;
            this.olvColumn1.AspectName = "Status";
            this.olvColumn1.CellPadding = null;
            this.olvColumn1.Text = "Status";
            this.olvColumn1.Width = 64;
            this.fastObjectListView1.AllColumns.Add(this.olvColumn3);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn4);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn5);
            this.fastObjectListView1.AllowColumnReorder = true;
            this.fastObjectListView1.AllowDrop = true;
            this.fastObjectListView1.BorderStyle = BorderStyle.FixedSingle;
            this.fastObjectListView1.Columns.AddRange(new ColumnHeader[]
            {
        this.olvColumn3,
        this.olvColumn4,
        this.olvColumn5
            });
            this.fastObjectListView1.Cursor = Cursors.Default;
            this.fastObjectListView1.FullRowSelect = true;
            this.fastObjectListView1.GridLines = true;
            this.fastObjectListView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.fastObjectListView1.HeaderWordWrap = true;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.IncludeColumnHeadersInCopy = true;
            this.fastObjectListView1.Location = new Point(12, 201);
            this.fastObjectListView1.Name = "fastObjectListView1";
            this.fastObjectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.ModelDialog;
            this.fastObjectListView1.ShowGroups = false;
            this.fastObjectListView1.ShowImagesOnSubItems = true;
            this.fastObjectListView1.Size = new Size(449, 158);
            this.fastObjectListView1.TabIndex = 7;
            this.fastObjectListView1.UseCompatibleStateImageBehavior = false;
            this.fastObjectListView1.UseExplorerTheme = true;
            this.fastObjectListView1.UseFiltering = true;
            this.fastObjectListView1.View = View.Details;
            this.fastObjectListView1.VirtualMode = true;
            this.olvColumn3.AspectName = "folder_path";
            this.olvColumn3.CellPadding = null;
            this.olvColumn3.FillsFreeSpace = true;
            this.olvColumn3.Text = "Folder Path";
            this.olvColumn3.Width = 181;
            this.olvColumn4.AspectName = "loaded_message_count";
            this.olvColumn4.CellPadding = null;
            this.olvColumn4.Text = "Folders Item";
            this.olvColumn4.Width = 120;
            this.olvColumn5.AspectName = "saved_message_count";
            this.olvColumn5.CellPadding = null;
            this.olvColumn5.Text = "Saved Item";
            this.olvColumn5.Width = 120;
            this.progressBar1.Dock = DockStyle.Bottom;
            this.progressBar1.Location = new Point(0, 461);
            this.progressBar1.Margin = new Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(473, 5);
            this.progressBar1.TabIndex = 65;
            this.prStatus.AutoSize = true;
            this.prStatus.BackColor = Color.White;
            this.prStatus.FlatStyle = FlatStyle.Flat;
            this.prStatus.Location = new Point(13, 363);
            this.prStatus.Margin = new Padding(2, 0, 2, 0);
            this.prStatus.Name = "prStatus";
            this.prStatus.Size = new Size(28, 13);
            this.prStatus.TabIndex = 66;
            this.prStatus.Text = "-------";
            this.prStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonCancel.BackColor = Color.Gray;
            this.buttonCancel.FlatAppearance.BorderColor = Color.Black;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonCancel.ForeColor = Color.White;
            this.buttonCancel.Location = new Point(250, 390);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(93, 31);
            this.buttonCancel.TabIndex = 68;
            this.buttonCancel.Text = "Exit";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            buttonMigration.BackColor = Color.FromArgb(0, 140, 186);
            this.buttonMigration.FlatAppearance.BorderColor = Color.Black;
            this.buttonMigration.FlatStyle = FlatStyle.Flat;
            this.buttonMigration.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonMigration.ForeColor = Color.White;
            this.buttonMigration.Location = new Point(117, 390);
            this.buttonMigration.Name = "buttonMigration";
            this.buttonMigration.Size = new Size(124, 31);
            this.buttonMigration.TabIndex = 67;
            this.buttonMigration.Text = "Import Now";
            this.buttonMigration.UseVisualStyleBackColor = false;
            this.buttonMigration.Click += new EventHandler(this.buttonMigration_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 175);
            this.label1.Name = "label1";
            this.label1.Size = new Size(110, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Mailbox Migration Log";
            this.statusStrip1.Items.AddRange(new ToolStripItem[1]
            {
        this.xDownloadStatus
            });
            this.statusStrip1.Location = new Point(0, 439);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(473, 22);
            this.statusStrip1.TabIndex = 69;
            this.statusStrip1.Text = "statusStrip1";
            this.xDownloadStatus.BackColor = Color.Transparent;
            this.xDownloadStatus.Name = "xDownloadStatus";
            this.xDownloadStatus.Size = new Size(67, 17);
            this.xDownloadStatus.Text = "------------";
            this.checkBoxUploadingLog.AutoSize = true;
            this.checkBoxUploadingLog.FlatStyle = FlatStyle.Flat;
            this.checkBoxUploadingLog.Location = new Point(318, 171);
            this.checkBoxUploadingLog.Name = "checkBoxUploadingLog";
            this.checkBoxUploadingLog.Size = new Size(127, 17);
            this.checkBoxUploadingLog.TabIndex = 70;
            this.checkBoxUploadingLog.Text = "Cleen Uploading Logs";
            this.checkBoxUploadingLog.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(473, 466);
            base.Controls.Add(this.checkBoxUploadingLog);
            base.Controls.Add(this.statusStrip1);
            base.Controls.Add(this.buttonMigration);
            base.Controls.Add(this.fastObjectListView1);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.progressBar1);
            base.Controls.Add(this.objectListView1);
            base.Controls.Add(this.prStatus);
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "MigrateToGmail";
            this.Text = "Migrate To Gmail or IMAP Account";
            base.Load += new EventHandler(this.MigrateToGmail_Load);
            this.objectListView1.EndInit();
            this.fastObjectListView1.EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;
        /// <summary>
        /// Upper list of source rows, filled on load and refreshed as each row's status changes.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn FilePath;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        /// <summary>
        /// Lower list holding one log row per migrated folder, added and refreshed by the worker
        /// through `Invoke`.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView fastObjectListView1;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private ProgressBar progressBar1;
        /// <summary>
        /// Main status text: folder being loaded, message being saved, the last error, or the
        /// completion message.
        /// </summary>
        private Label prStatus;
        private Button buttonCancel;
        private Button buttonMigration;
        private Label label1;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Status-bar text showing the folder being loaded or the message being downloaded with its
        /// size; reset to dashes after each folder.
        /// </summary>
        private ToolStripStatusLabel xDownloadStatus;
        /// <summary>
        /// When checked at run time, deletes existing .upload markers so messages are appended
        /// again.
        /// </summary>
        private CheckBox checkBoxUploadingLog;
    }
}
