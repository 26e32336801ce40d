// Runs the dialog as the example joins it, against the Dovecot stand-in started by test.sh, and reads
// back with MailKit what reached the server. Each test uses fresh account names.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using MimeKit;
using Xunit;
using ImapClient = Aspose.Email.Clients.Imap.ImapClient;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AllaVio.Tests
{
    /// <summary>
    /// Every instance writes the process-wide LOCALAPPDATA variable and uses the same servers, so
    /// the assembly attribute above turns off parallel runs. Without it, one test could redirect
    /// another's cache midway.
    /// </summary>
    public class MigrateToGmailTests
    {
        /// <summary>
        /// Sources are always opened on this port (see Open); only the destination moves to
        /// PrefixPort or MailPrefixPort.
        /// </summary>
        private const int Port = 10143;

        // Its namespace has the prefix "INBOX." and refuses a top-level CREATE.
        private const int PrefixPort = 10144;

        // Its namespace has the prefix "Mail." and refuses a CREATE under "INBOX." as well.
        private const int MailPrefixPort = 10145;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty cache
        /// directory under the temp folder.
        /// </summary>
        private readonly string cache = Path.Combine(Path.GetTempPath(), "migrate-tests", Guid.NewGuid().ToString("N"));

        public MigrateToGmailTests()
        {
            // The dialog's "Regain" cache, which the assertions below read, is expected beneath
            // this directory.
            Environment.SetEnvironmentVariable("LOCALAPPDATA", this.cache);
        }

        [Fact]
        public void OpenMatchesEachSourceToAMailbox()
        {
            List<sourceFileList> sources = new List<sourceFileList>
            {
                new sourceFileList { FileName = "Alice@old.example" },
                new sourceFileList { FileName = "carol" },
                new sourceFileList { FileName = "bob", Mailbox = "kept@new.example" }
            };
            MigrateToGmail dialog = new MigrateToGmail
            {
                sourceFileListData = sources,
                treeView = new TreeView(),
                MailBoxList = new List<string> { "bob@new.example", "aLICE@new.example" },
                defaultusername = "default@new.example",
                main_title = "Migrate"
            };
            // Show is what triggers the matching, so the assertions can follow it directly.
            dialog.Show();

            Assert.Equal("Migrate", dialog.Text);
            Assert.Equal(new[] { "aLICE@new.example", "default@new.example", "kept@new.example" }, sources.Select(s => s.Mailbox));
            Assert.All(sources, s => Assert.Equal("----------", s.Status));
            dialog.Close();
        }

        [Fact]
        public void ImportCopiesTickedFoldersWithTheirMessages()
        {
            string source = Seed(Port, "Notes", 2, "Work/Old", 1, "Spam", 1);
            string destination = NewAccount();
            MigrateToGmail dialog = Open(Port, destination, source);
            // Nodes[0] is the one source's root node; its children are named by folder full name,
            // so "Spam" is found and unticked before the run.
            dialog.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Spam").Checked = false;

            RunImport(dialog);

            // Count compares full names, so "Work/Old" assumes the "/" delimiter that Seed's
            // Split('/') also builds with.
            Assert.Equal(2, Count(Port, destination, "Notes"));
            Assert.Equal(1, Count(Port, destination, "Work/Old"));
            Assert.Equal(0, Count(Port, destination, "Spam"));
            string notes = Path.Combine(this.cache, "Regain", source, "Notes");
            // Each copied message is expected to leave a numbered .eml file and a matching .upload
            // marker, numbered from 1, in the source's cache folder.
            Assert.Equal(new[] { "1.eml", "1.upload", "2.eml", "2.upload" }, Directory.GetFiles(notes).Select(Path.GetFileName).OrderBy(f => f));
            // The expected cache folder for "Work/Old" is "Work-Old", a single directory level.
            Assert.True(File.Exists(Path.Combine(this.cache, "Regain", source, "Work-Old", "1.upload")));
            Assert.Equal("Completed", dialog.sourceFileListData[0].Status);
            dialog.Close();
        }

        [Fact]
        public void RerunUploadsAgainOnlyWithCleanUploadingLogs()
        {
            string source = Seed(Port, "Notes", 2);
            string destination = NewAccount();
            MigrateToGmail dialog = Open(Port, destination, source);

            RunImport(dialog);
            // The second run is expected to find the .upload markers and send nothing again, so
            // the count stays 2. Ticking the uploading-log box then makes the third run append
            // both messages again, giving 4.
            RunImport(dialog);
            Assert.Equal(2, Count(Port, destination, "Notes"));

            ((CheckBox)dialog.Controls.Find("checkBoxUploadingLog", true)[0]).Checked = true;
            RunImport(dialog);
            Assert.Equal(4, Count(Port, destination, "Notes"));
            dialog.Close();
        }

        [Fact]
        public void DemoEditionCopiesThirtyMessagesAFolder()
        {
            // With SoftwareAs "Demo" (set by OpenDialog), 31 seeded messages are expected to yield
            // 30 at the destination.
            string source = Seed(Port, "Notes", 31);
            string destination = NewAccount();
            MigrateToGmail dialog = Open(Port, destination, source);

            RunImport(dialog);

            Assert.Equal(30, Count(Port, destination, "Notes"));
            dialog.Close();
        }

        [Fact]
        public void RefusedTopLevelFolderIsCreatedUnderInbox()
        {
            string source = Seed(Port, "Work/Old", 1);
            string destination = NewAccount();
            // The destination on PrefixPort uses "." and refuses a top-level CREATE, so "Work/Old"
            // is expected as "INBOX.Work.Old". On MailPrefixPort, only the Completed status is
            // checked.
            MigrateToGmail dialog = Open(PrefixPort, destination, source);

            RunImport(dialog);

            Assert.Equal(1, Count(PrefixPort, destination, "INBOX.Work.Old"));
            dialog.Close();

            dialog = Open(MailPrefixPort, NewAccount(), source);
            RunImport(dialog);
            Assert.Equal("Completed", dialog.sourceFileListData[0].Status);
            dialog.Close();
        }

        [Fact]
        public void DroppedConnectionsEndTheRunWithErrorMarkers()
        {
            // The destination drops once the folder is listed: the append fails.
            string source = Seed(Port, "Notes", 1);
            string destination = NewAccount();
            MigrateToGmail dialog = Open(Port, destination, source);
            // The destination's connection is dropped once "Notes" is being extracted, so its
            // single message is expected to get a .error marker instead of .upload.
            RunImport(dialog, "Notes", destination);
            string notes = Path.Combine(this.cache, "Regain", source, "Notes");
            Assert.True(File.Exists(Path.Combine(notes, "1.error")));
            Assert.False(File.Exists(Path.Combine(notes, "1.upload")));
            dialog.Close();

            // The source drops in an edition that lists every page: listing the next page fails.
            source = Seed(Port, "Notes", 101);
            dialog = Open(Port, NewAccount(), source);
            // Here the dropped user is the source, and the run is still expected to end as
            // Completed.
            dialog.SoftwareAs = "Trial";
            RunImport(dialog, "Notes", source);
            Assert.Equal("Completed", dialog.sourceFileListData[0].Status);
            dialog.Close();
        }

        [Fact]
        public void ExitClosesAndCancelStopsTheRun()
        {
            MigrateToGmail idle = Open(Port, NewAccount());
            // Before any run, buttonCancel acts as Exit and disposes the form.
            Click(idle, "buttonCancel");
            Assert.True(idle.IsDisposed);

            string source = Seed(Port, "Notes", 3);
            string destination = NewAccount();
            MigrateToGmail dialog = Open(Port, destination, source);
            Button cancel = (Button)dialog.Controls.Find("buttonCancel", true)[0];
            Click(dialog, "buttonMigration");
            // The button text switching to "Cancel" shows the run has started. Cancelling it is
            // expected to mark the source "Cancel", set the text back to "Exit" and leave "Notes"
            // empty or absent at the destination.
            Pump(() => cancel.Text == "Cancel");
            Click(dialog, "buttonCancel");
            Pump(() => cancel.Text == "Exit");

            Assert.Equal("Cancel", dialog.sourceFileListData[0].Status);
            Assert.Equal(0, Count(Port, destination, "Notes"));
            dialog.Close();
        }

        [Fact]
        public void PublicHelpersGiveWhatTheirCommentsSay()
        {
            MigrateToGmail dialog = new MigrateToGmail();
            // Both "\\" and "/" count as separators, and a trailing one is skipped, so "Old" is
            // expected. A string made only of separators gives null.
            Assert.Equal("Old", dialog.GetLastPathSegment("Work\\Mail/Old\\"));
            Assert.Null(dialog.GetLastPathSegment("\\/"));
            Assert.Matches("^[0-9A-F]{1,8}$", dialog.GetFormNumber());

            TreeNode root = new TreeNode("root", new[] { new TreeNode("a", new[] { new TreeNode("b") }), new TreeNode("c") });
            List<TreeNode> nodes = new List<TreeNode>();
            dialog.BuildTreeNodeList(nodes, root);
            // The expected order is depth-first, parent before children, and the root itself is
            // not added.
            Assert.Equal(new[] { "a", "b", "c" }, nodes.Select(n => n.Text));
        }

        private static string NewAccount()
        {
            // Format "N" gives 32 hex digits with no hyphens, so every account is new and starts
            // with no folders.
            return "user" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// A fresh account holding each named folder ("/" between levels) with its number of messages.
        /// </summary>
        private static string Seed(int port, params object[] foldersAndCounts)
        {
            string user = NewAccount();
            using (MailKit.Net.Imap.ImapClient client = Server(port, user))
            {
                for (int i = 0; i < foldersAndCounts.Length; i += 2)
                {
                    // Each folder path starts again from the personal namespace root. Each level
                    // reuses an existing subfolder of that name or creates one, so "Work/Old" and
                    // "Work/New" would share "Work".
                    IMailFolder folder = client.GetFolder(client.PersonalNamespaces[0]);
                    foreach (string level in ((string)foldersAndCounts[i]).Split('/'))
                    {
                        folder = folder.GetSubfolders().FirstOrDefault(f => f.Name == level) ?? folder.Create(level, true);
                    }

                    // The pairs must alternate string and int, or the casts throw.
                    for (int n = 1; n <= (int)foldersAndCounts[i + 1]; n++)
                    {
                        MimeMessage message = new MimeMessage();
                        message.From.Add(new MailboxAddress("", "sender@example.com"));
                        message.Subject = "Message " + n;
                        message.Body = new TextPart("plain") { Text = "Body " + n };
                        folder.Append(message);
                    }
                }
            }

            return user;
        }

        private static MailKit.Net.Imap.ImapClient Server(int port, string user)
        {
            MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
            // Plain connection with no TLS, and every account logs in with "pass".
            client.Connect("127.0.0.1", port, MailKit.Security.SecureSocketOptions.None);
            client.Authenticate(user, "pass");
            return client;
        }

        /// <summary>
        /// The number of messages in the folder, 0 when it does not exist.
        /// </summary>
        private static int Count(int port, string user, string folderName)
        {
            using (MailKit.Net.Imap.ImapClient client = Server(port, user))
            {
                // A missing folder counts as 0, so a folder that was never created and an empty
                // one look the same.
                IMailFolder folder = client.GetFolders(client.PersonalNamespaces[0]).FirstOrDefault(f => f.FullName == folderName);
                if (folder == null)
                {
                    return 0;
                }

                // The folder is not opened, so its Count stays unset until this STATUS request
                // fills it in.
                folder.Status(StatusItems.Count);
                return folder.Count;
            }
        }

        private static MigrateToGmail Open(int destinationPort, string destination, params string[] sources)
        {
            // This builds the dialog exactly as the example does, with sources fixed on Port, then
            // shows it.
            MigrateToGmail dialog = Program.OpenDialog(
                new ImapClient("127.0.0.1", destinationPort, destination, "pass"),
                sources.Select(s => new ImapClient("127.0.0.1", Port, s, "pass")).ToList());
            dialog.Show();
            return dialog;
        }

        private static void Click(MigrateToGmail dialog, string buttonName)
        {
            ((Button)dialog.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        /// <summary>
        /// Clicks Import Now and pumps messages until the run sets the button back to "Exit". With a
        /// folder and a user, the server drops that user's connections once the folder is listed.
        /// </summary>
        private static void RunImport(MigrateToGmail dialog, string folder = null, string dropUser = null)
        {
            Button cancel = (Button)dialog.Controls.Find("buttonCancel", true)[0];
            Control status = dialog.Controls.Find("prStatus", true)[0];
            bool ended = false;
            // The flag uses |=, so it stays true once "Exit" has been seen, even if the text
            // changes again before Pump checks it.
            EventHandler textChanged = (sender, e) => ended |= cancel.Text == "Exit";

            // The worker waits for the UI thread while it sets the status text, so the drop comes first.
            EventHandler statusChanged = (sender, e) =>
            {
                if (folder != null && status.Text == "Extracting Folder: ( " + folder + " )")
                {
                    // The config path is built from Port, so the kick only reaches the server on
                    // that port.
                    string conf = (Environment.GetEnvironmentVariable("DOVECOT_DIR") ?? "/tmp/migrate-dovecot") + "/" + Port + "/dovecot.conf";
                    Process.Start("doveadm", "-c " + conf + " kick " + dropUser).WaitForExit();
                    Thread.Sleep(500);
                }
            };
            cancel.TextChanged += textChanged;
            status.TextChanged += statusChanged;
            Click(dialog, "buttonMigration");
            Pump(() => ended);
            // Detaching the handlers keeps a later run on the same dialog from kicking users or
            // ending early.
            cancel.TextChanged -= textChanged;
            status.TextChanged -= statusChanged;
        }

        private static void Pump(Func<bool> done)
        {
            DateTime timeout = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < timeout, "the run did not end within 60 seconds");
                // DoEvents lets the UI thread answer the worker, which waits on it while setting
                // the status text; without it, the run would stall until the 60-second assertion
                // fails.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
