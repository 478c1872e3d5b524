// Replacement for Aspose.Email (paid library, not available here): only the members WLM Migrator calls,
// handing the real work to MimeKit. MailAddress is one mailbox; MailAddressCollection is a message's
// To list, and changing it changes the message.
using System.Collections.ObjectModel;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailAddress
    {
        public MailAddress(string address, string displayName = "")
        {
            Address = address ?? string.Empty;
            DisplayName = displayName ?? string.Empty;
        }

        public string Address { get; }

        public string DisplayName { get; }

        public override string ToString()
        {
            return DisplayName.Length > 0 ? "\"" + DisplayName + "\" <" + Address + ">" : Address;
        }

        internal MailboxAddress ToMailbox()
        {
            return new MailboxAddress(DisplayName, Address);
        }
    }

    public class MailAddressCollection : Collection<MailAddress>
    {
        private readonly InternetAddressList list;

        internal MailAddressCollection(InternetAddressList list)
        {
            this.list = list;
            foreach (MailboxAddress mailbox in list.Mailboxes)
            {
                base.InsertItem(Count, new MailAddress(mailbox.Address, mailbox.Name));
            }
        }

        protected override void InsertItem(int index, MailAddress item)
        {
            base.InsertItem(index, item);
            WriteBack();
        }

        protected override void SetItem(int index, MailAddress item)
        {
            base.SetItem(index, item);
            WriteBack();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            WriteBack();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            WriteBack();
        }

        private void WriteBack()
        {
            list.Clear();
            list.AddRange(this.Select(address => address.ToMailbox()));
        }
    }
}
