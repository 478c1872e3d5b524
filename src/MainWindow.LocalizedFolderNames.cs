using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private void GetLocalizedFolderNames(ref string deletedItemsName, ref string inboxName, ref string outboxName, ref string draftsName, ref string sentItemsName, ref string calendarName, ref string contactsName)
        {
            switch (this.languageIndex)
            {
                case 0:
                    deletedItemsName = StringResources.Decode(25557);
                    inboxName = StringResources.Decode(25592);
                    outboxName = StringResources.Decode(25613);
                    draftsName = StringResources.Decode(25636);
                    sentItemsName = StringResources.Decode(25655);
                    calendarName = StringResources.Decode(25686);
                    contactsName = StringResources.Decode(25699);
                    break;
                case 1:
                    deletedItemsName = StringResources.Decode(25730);
                    inboxName = StringResources.Decode(25767);
                    outboxName = StringResources.Decode(25804);
                    draftsName = StringResources.Decode(25831);
                    calendarName = StringResources.Decode(25852);
                    contactsName = StringResources.Decode(10108);
                    break;
                case 2:
                    deletedItemsName = StringResources.Decode(25873);
                    inboxName = StringResources.Decode(25908);
                    outboxName = StringResources.Decode(25931);
                    draftsName = StringResources.Decode(25954);
                    calendarName = StringResources.Decode(25971);
                    contactsName = StringResources.Decode(25988);
                    break;
                case 3:
                    deletedItemsName = StringResources.Decode(26005);
                    inboxName = StringResources.Decode(26046);
                    outboxName = StringResources.Decode(26083);
                    draftsName = StringResources.Decode(26118);
                    calendarName = StringResources.Decode(26135);
                    contactsName = StringResources.Decode(26156);
                    break;
                case 4:
                    deletedItemsName = StringResources.Decode(26175);
                    inboxName = StringResources.Decode(26198);
                    outboxName = StringResources.Decode(26211);
                    draftsName = StringResources.Decode(26224);
                    calendarName = StringResources.Decode(25971);
                    contactsName = StringResources.Decode(26237);
                    break;
                case 5:
                    deletedItemsName = StringResources.Decode(26256);
                    inboxName = StringResources.Decode(26293);
                    outboxName = StringResources.Decode(26308);
                    draftsName = StringResources.Decode(26321);
                    calendarName = StringResources.Decode(25971);
                    contactsName = StringResources.Decode(26237);
                    break;
                case 6:
                    deletedItemsName = StringResources.Decode(26332);
                    inboxName = StringResources.Decode(26347);
                    outboxName = StringResources.Decode(26378);
                    draftsName = StringResources.Decode(26409);
                    calendarName = StringResources.Decode(26135);
                    contactsName = StringResources.Decode(26420);
                    break;
                case 7:
                    deletedItemsName = StringResources.Decode(26437);
                    inboxName = StringResources.Decode(26456);
                    outboxName = StringResources.Decode(26475);
                    draftsName = StringResources.Decode(26492);
                    calendarName = StringResources.Decode(26513);
                    contactsName = StringResources.Decode(26532);
                    break;
            }
        }
    }
}
