// Stand-in for the message classes of the paid Aspose.Email package, which NuGet here refuses: only
// the members this project calls, over MimeKit's MimeMessage. Save writes the message as .eml.
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        internal MailMessage(MimeMessage message)
        {
            this.Message = message;
        }

        internal MimeMessage Message { get; private set; }

        public static MailMessage Load(string path)
        {
            return new MailMessage(MimeMessage.Load(path));
        }

        public void Save(string path, SaveOptions options)
        {
            this.Message.WriteTo(path);
        }
    }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        private readonly MailMessage message;

        private MapiMessage(MailMessage message)
        {
            this.message = message;
        }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage(message);
        }

        public string Subject
        {
            get { return this.message.Message.Subject; }
        }

        public void Save(string path, SaveOptions options)
        {
            this.message.Save(path, options);
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// Named by the dialog's fields only; nothing is read from it.
    /// </summary>
    public class PersonalStorage
    {
    }

    public class FolderInfo
    {
    }
}
