using System.Windows.Forms;
using Aspose.Email.Clients.Imap;

namespace AllaVio
{
    /// <summary>
    /// A source folder and the tree node whose tick says whether it is copied.
    /// </summary>
    public class clsFolderList
    {
        public TreeNode TreeNode { get; set; }

        public ImapFolderInfo folderInfo { get; set; }
    }
}
