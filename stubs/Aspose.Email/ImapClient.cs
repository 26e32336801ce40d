// Stand-in for the IMAP client of the paid Aspose.Email package, which NuGet here refuses: only the
// members this project calls, each handing the real work on to MailKit's ImapClient. A command the
// server refuses raises an exception whose message is the server's status word and text ("NO ...").
using System;
using System.Collections.Generic;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Aspose.Email.Clients.Imap
{
    public class ImapClient
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();

        private IMailFolder selectedFolder;

        /// <summary>
        /// Connects to host:port, with TLS where the server offers it, and logs in.
        /// </summary>
        public ImapClient(string host, int port, string username, string password)
        {
            this.client.Connect(host, port, SecureSocketOptions.Auto);
            this.client.Authenticate(username, password);

            // Without LIST-EXTENDED, MailKit asks LIST "" "" plainly, which servers answer with the
            // top level that CreateFolder creates top-level folders under.
            this.client.Capabilities &= ~ImapCapabilities.ListExtended;
            this.Username = username;
        }

        public string Username { get; private set; }

        public string Delimiter
        {
            get { return this.client.PersonalNamespaces[0].DirectorySeparator.ToString(); }
        }

        public int Timeout
        {
            get { return this.client.Timeout; }
            set { this.client.Timeout = value; }
        }

        public ImapFolderInfo CurrentFolder { get; private set; }

        public bool ExistFolder(string name)
        {
            try
            {
                this.GetFolder(name);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends CREATE with the name as given: the last level is created under the folder named by
        /// the levels before it, or at the top level when there are none.
        /// </summary>
        public void CreateFolder(string name)
        {
            int split = name.LastIndexOf(this.Delimiter, StringComparison.Ordinal);
            IMailFolder parent = split < 0
                ? this.GetFolder("")
                : this.GetFolder(name.Substring(0, split));
            this.Run(() => parent.Create(name.Substring(split + 1), true));
        }

        public ImapFolderInfo GetFolderInfo(string name)
        {
            return new ImapFolderInfo(this.GetFolder(name));
        }

        /// <summary>
        /// Every folder of the account's personal namespace.
        /// </summary>
        public ImapFolderInfoCollection ListFolders()
        {
            ImapFolderInfoCollection folders = new ImapFolderInfoCollection();
            foreach (IMailFolder folder in this.client.GetFolders(this.client.PersonalNamespaces[0]))
            {
                folders.Add(new ImapFolderInfo(folder));
            }

            return folders;
        }

        public void SelectFolder(string name)
        {
            IMailFolder folder = this.GetFolder(name);
            this.Run(() => folder.Open(FolderAccess.ReadWrite));
            this.selectedFolder = folder;
            this.CurrentFolder = new ImapFolderInfo(folder);
        }

        public void SubscribeFolder(string name)
        {
            IMailFolder folder = this.GetFolder(name);
            this.Run(() =>
            {
                folder.Subscribe();
                return true;
            });
        }

        public ImapPageInfo ListMessagesByPage(int itemsPerPage)
        {
            return this.ListMessagesByPage(itemsPerPage, 0);
        }

        /// <summary>
        /// Page pageOffset (0 is the first) of the selected folder, itemsPerPage messages a page.
        /// </summary>
        public ImapPageInfo ListMessagesByPage(int itemsPerPage, int pageOffset)
        {
            int first = pageOffset * itemsPerPage;
            int count = this.selectedFolder.Count;
            int last = Math.Min(first + itemsPerPage, count) - 1;
            ImapMessageInfoCollection items = new ImapMessageInfoCollection();
            if (last >= first)
            {
                foreach (IMessageSummary summary in this.Run(() => this.selectedFolder.Fetch(first, last, MessageSummaryItems.Envelope | MessageSummaryItems.Size)))
                {
                    items.Add(new ImapMessageInfo(summary));
                }
            }

            return new ImapPageInfo(items, count, pageOffset, last + 1 >= count);
        }

        /// <summary>
        /// The message at sequenceNumber (1 is the first) of the selected folder.
        /// </summary>
        public MailMessage FetchMessage(int sequenceNumber)
        {
            return new MailMessage(this.Run(() => this.selectedFolder.GetMessage(sequenceNumber - 1)));
        }

        /// <summary>
        /// Returns the new message's UID where the server tells it, else "".
        /// </summary>
        public string AppendMessage(string folderName, MailMessage message)
        {
            IMailFolder folder = this.GetFolder(folderName);
            return this.Run(() => folder.Append(message.Message)).ToString();
        }

        public string AppendMessage(string folderName, string fileName)
        {
            return this.AppendMessage(folderName, MailMessage.Load(fileName));
        }

        private IMailFolder GetFolder(string name)
        {
            return this.Run(() => this.client.GetFolder(name));
        }

        private T Run<T>(Func<T> command)
        {
            try
            {
                return command();
            }
            catch (ImapCommandException e)
            {
                throw new Exception(e.Response.ToString().ToUpperInvariant() + " " + e.ResponseText, e);
            }
        }
    }

    public class ImapFolderInfo
    {
        internal ImapFolderInfo(IMailFolder folder)
        {
            this.Name = folder.FullName;
        }

        public string Name { get; private set; }
    }

    public class ImapFolderInfoCollection : List<ImapFolderInfo>
    {
    }

    public class ImapMessageInfo
    {
        internal ImapMessageInfo(IMessageSummary summary)
        {
            this.SequenceNumber = summary.Index + 1;
            this.Subject = summary.Envelope.Subject;
            this.Length = summary.Size ?? 0;
        }

        public int SequenceNumber { get; private set; }

        public string Subject { get; private set; }

        public long Length { get; private set; }
    }

    public class ImapMessageInfoCollection : List<ImapMessageInfo>
    {
    }

    public class ImapPageInfo
    {
        internal ImapPageInfo(ImapMessageInfoCollection items, int totalCount, int pageOffset, bool lastPage)
        {
            this.Items = items;
            this.TotalCount = totalCount;
            this.LastPage = lastPage;
            this.NextPage = new PageSettings(pageOffset + 1);
        }

        public ImapMessageInfoCollection Items { get; private set; }

        /// <summary>
        /// The number of messages in the whole folder.
        /// </summary>
        public int TotalCount { get; private set; }

        public bool LastPage { get; private set; }

        public PageSettings NextPage { get; private set; }
    }

    public class PageSettings
    {
        internal PageSettings(int pageOffset)
        {
            this.PageOffset = pageOffset;
        }

        public int PageOffset { get; private set; }
    }
}
