// Replacement for Chilkat's Zip component (paid licence, not available here): only the members
// WLM Migrator calls. No licence key is accepted: UnlockComponent always answers false, and every
// call that needs the unlock fails as the unlicensed library does, so no zip file is ever written.
namespace Chilkat
{
    public class Zip
    {
        public string LastErrorText { get; private set; } = string.Empty;

        public bool UnlockComponent(string unlockCode)
        {
            LastErrorText = Licence.Refusal("Zip.UnlockComponent");
            return false;
        }

        public bool NewZip(string zipPath)
        {
            LastErrorText = Licence.Refusal("Zip.NewZip");
            return false;
        }

        public bool AppendFiles(string filePattern, bool recurse)
        {
            LastErrorText = Licence.Refusal("Zip.AppendFiles");
            return false;
        }

        public bool WriteZipAndClose()
        {
            LastErrorText = Licence.Refusal("Zip.WriteZipAndClose");
            return false;
        }
    }
}
