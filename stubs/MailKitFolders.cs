// Part of the IMAP replacements (Aspose.Email ImapClient, MailBee Imap): creates a folder, and any
// missing folder above it, through MailKit.
using MailKit;

internal static class MailKitFolders
{
    internal static void Create(MailKit.Net.Imap.ImapClient imap, string folderName)
    {
        IMailFolder folder = imap.GetFolder(imap.PersonalNamespaces[0]);
        foreach (string name in folderName.Split(folder.DirectorySeparator))
        {
            IMailFolder child = null;
            try
            {
                child = folder.GetSubfolder(name);
            }
            catch (FolderNotFoundException)
            {
            }
            folder = child != null && child.Exists ? child : folder.Create(name, true);
        }
    }
}
