using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private void GetServerSettings(ref string outputFolder, ref string inputFolder, ref string smtpHost, ref string smtpPort, ref string smtpUser, ref string senderAddress, ref string smtpPassword)
        {
            switch (this.cf5d110804705c8717926374d77d8f402)
            {
                case 0:
                    outputFolder = StringTable.Get(25557);
                    inputFolder = StringTable.Get(25592);
                    smtpHost = StringTable.Get(25613);
                    smtpPort = StringTable.Get(25636);
                    smtpUser = StringTable.Get(25655);
                    senderAddress = StringTable.Get(25686);
                    smtpPassword = StringTable.Get(25699);
                    break;
                case 1:
                    outputFolder = StringTable.Get(25730);
                    inputFolder = StringTable.Get(25767);
                    smtpHost = StringTable.Get(25804);
                    smtpPort = StringTable.Get(25831);
                    senderAddress = StringTable.Get(25852);
                    smtpPassword = StringTable.Get(10108);
                    break;
                case 2:
                    outputFolder = StringTable.Get(25873);
                    inputFolder = StringTable.Get(25908);
                    smtpHost = StringTable.Get(25931);
                    smtpPort = StringTable.Get(25954);
                    senderAddress = StringTable.Get(25971);
                    smtpPassword = StringTable.Get(25988);
                    break;
                case 3:
                    outputFolder = StringTable.Get(26005);
                    inputFolder = StringTable.Get(26046);
                    smtpHost = StringTable.Get(26083);
                    smtpPort = StringTable.Get(26118);
                    senderAddress = StringTable.Get(26135);
                    smtpPassword = StringTable.Get(26156);
                    break;
                case 4:
                    outputFolder = StringTable.Get(26175);
                    inputFolder = StringTable.Get(26198);
                    smtpHost = StringTable.Get(26211);
                    smtpPort = StringTable.Get(26224);
                    senderAddress = StringTable.Get(25971);
                    smtpPassword = StringTable.Get(26237);
                    break;
                case 5:
                    outputFolder = StringTable.Get(26256);
                    inputFolder = StringTable.Get(26293);
                    smtpHost = StringTable.Get(26308);
                    smtpPort = StringTable.Get(26321);
                    senderAddress = StringTable.Get(25971);
                    smtpPassword = StringTable.Get(26237);
                    break;
                case 6:
                    outputFolder = StringTable.Get(26332);
                    inputFolder = StringTable.Get(26347);
                    smtpHost = StringTable.Get(26378);
                    smtpPort = StringTable.Get(26409);
                    senderAddress = StringTable.Get(26135);
                    smtpPassword = StringTable.Get(26420);
                    break;
                case 7:
                    outputFolder = StringTable.Get(26437);
                    inputFolder = StringTable.Get(26456);
                    smtpHost = StringTable.Get(26475);
                    smtpPort = StringTable.Get(26492);
                    senderAddress = StringTable.Get(26513);
                    smtpPassword = StringTable.Get(26532);
                    break;
            }
        }
    }
}
