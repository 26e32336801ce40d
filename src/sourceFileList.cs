using System.Collections.Generic;
using Aspose.Email.Clients.Imap;

namespace AllaVio
{
    /// <summary>
    /// One source account to copy: a row of the dialog's sources list.
    /// </summary>
    public class sourceFileList
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// The destination mailbox; the dialog fills it when empty.
        /// </summary>
        public string Mailbox { get; set; }

        public string Status { get; set; }

        public List<clsFolderList> FolderList { get; set; }

        public ImapClient source_imap_client { get; set; }
    }
}
