// Replacement for Chilkat's IMAP component (paid licence, not available here): only the members
// WLM Migrator calls. No licence key is accepted: UnlockComponent always answers false, and every
// call that needs the unlock fails as the unlicensed library does, LastErrorText saying why.
namespace Chilkat
{
    public class Imap
    {
        public bool Ssl { get; set; }

        public int Port { get; set; } = 143;

        public string LastErrorText { get; private set; } = string.Empty;

        public bool UnlockComponent(string unlockCode)
        {
            LastErrorText = Licence.Refusal("Imap.UnlockComponent");
            return false;
        }

        public bool Connect(string hostname)
        {
            LastErrorText = Licence.Refusal("Imap.Connect");
            return false;
        }

        public bool Login(string login, string password)
        {
            LastErrorText = Licence.Refusal("Imap.Login");
            return false;
        }

        public bool CreateMailbox(string mailbox)
        {
            LastErrorText = Licence.Refusal("Imap.CreateMailbox");
            return false;
        }

        // Would upload a MIME message into a mailbox; needs the unlock.
        public bool AppendMime(string mailbox, string mimeText)
        {
            LastErrorText = Licence.Refusal("Imap.AppendMime");
            return false;
        }

        // Nothing is ever connected, so there is nothing to close.
        public bool Disconnect()
        {
            LastErrorText = string.Empty;
            return true;
        }
    }
}
