using System.Windows.Forms;

namespace WLMMigrator
{
    public partial class MainWindow : Form
    {
        private void GetServerSettings(ref string outputFolder, ref string inputFolder, ref string smtpHost, ref string smtpPort, ref string smtpUser, ref string senderAddress, ref string smtpPassword)
        {
            switch (this.languageIndex)
            {
                case 0:
                    outputFolder = StringResources.Decode(25557);
                    inputFolder = StringResources.Decode(25592);
                    smtpHost = StringResources.Decode(25613);
                    smtpPort = StringResources.Decode(25636);
                    smtpUser = StringResources.Decode(25655);
                    senderAddress = StringResources.Decode(25686);
                    smtpPassword = StringResources.Decode(25699);
                    break;
                case 1:
                    outputFolder = StringResources.Decode(25730);
                    inputFolder = StringResources.Decode(25767);
                    smtpHost = StringResources.Decode(25804);
                    smtpPort = StringResources.Decode(25831);
                    senderAddress = StringResources.Decode(25852);
                    smtpPassword = StringResources.Decode(10108);
                    break;
                case 2:
                    outputFolder = StringResources.Decode(25873);
                    inputFolder = StringResources.Decode(25908);
                    smtpHost = StringResources.Decode(25931);
                    smtpPort = StringResources.Decode(25954);
                    senderAddress = StringResources.Decode(25971);
                    smtpPassword = StringResources.Decode(25988);
                    break;
                case 3:
                    outputFolder = StringResources.Decode(26005);
                    inputFolder = StringResources.Decode(26046);
                    smtpHost = StringResources.Decode(26083);
                    smtpPort = StringResources.Decode(26118);
                    senderAddress = StringResources.Decode(26135);
                    smtpPassword = StringResources.Decode(26156);
                    break;
                case 4:
                    outputFolder = StringResources.Decode(26175);
                    inputFolder = StringResources.Decode(26198);
                    smtpHost = StringResources.Decode(26211);
                    smtpPort = StringResources.Decode(26224);
                    senderAddress = StringResources.Decode(25971);
                    smtpPassword = StringResources.Decode(26237);
                    break;
                case 5:
                    outputFolder = StringResources.Decode(26256);
                    inputFolder = StringResources.Decode(26293);
                    smtpHost = StringResources.Decode(26308);
                    smtpPort = StringResources.Decode(26321);
                    senderAddress = StringResources.Decode(25971);
                    smtpPassword = StringResources.Decode(26237);
                    break;
                case 6:
                    outputFolder = StringResources.Decode(26332);
                    inputFolder = StringResources.Decode(26347);
                    smtpHost = StringResources.Decode(26378);
                    smtpPort = StringResources.Decode(26409);
                    senderAddress = StringResources.Decode(26135);
                    smtpPassword = StringResources.Decode(26420);
                    break;
                case 7:
                    outputFolder = StringResources.Decode(26437);
                    inputFolder = StringResources.Decode(26456);
                    smtpHost = StringResources.Decode(26475);
                    smtpPort = StringResources.Decode(26492);
                    senderAddress = StringResources.Decode(26513);
                    smtpPassword = StringResources.Decode(26532);
                    break;
            }
        }
    }
}
