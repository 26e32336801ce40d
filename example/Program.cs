// The example: the caller's part, in short. It logs in to the destination account and each source
// account, lists each source's folders into a tree (one root node per source, one ticked node per
// folder), fills the dialog's properties and shows it.
// Usage: mono Example.exe HOST PORT DEST_USER DEST_PASSWORD SOURCE_USER SOURCE_PASSWORD [SOURCE_USER SOURCE_PASSWORD ...]
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;

namespace AllaVio
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            int port = int.Parse(args[1]);
            List<ImapClient> sources = new List<ImapClient>();
            for (int i = 4; i + 1 < args.Length; i += 2)
            {
                sources.Add(new ImapClient(args[0], port, args[i], args[i + 1]));
            }

            Application.Run(OpenDialog(new ImapClient(args[0], port, args[2], args[3]), sources));
        }

        public static MigrateToGmail OpenDialog(ImapClient destination, List<ImapClient> sources)
        {
            MigrateToGmail dialog = new MigrateToGmail();
            dialog.treeView = new TreeView();
            dialog.sourceFileListData = new List<sourceFileList>();
            foreach (ImapClient source in sources)
            {
                TreeNode root = dialog.treeView.Nodes.Add(source.Username);
                List<clsFolderList> folders = new List<clsFolderList>();
                foreach (ImapFolderInfo folder in source.ListFolders())
                {
                    TreeNode node = root.Nodes.Add(folder.Name);
                    node.Checked = true;
                    folders.Add(new clsFolderList { TreeNode = node, folderInfo = folder });
                }

                dialog.sourceFileListData.Add(new sourceFileList
                {
                    FileName = source.Username,
                    FilePath = source.Username,
                    FolderList = folders,
                    source_imap_client = source
                });
            }

            dialog.MailBoxList = new List<string> { destination.Username };
            dialog.defaultusername = destination.Username;
            dialog.imapclientservices = destination;
            dialog.SoftwareAs = "Demo";
            return dialog;
        }
    }
}
