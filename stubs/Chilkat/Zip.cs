// Replacement for Chilkat's Zip component (paid licence, not available here): only the members
// WLM Migrator calls. No licence key is accepted: UnlockComponent always answers false, and every
// call that needs the unlock fails as the unlicensed library does, so no zip file is ever written.
namespace Chilkat
{
    public class Zip
    {
        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool NewZip(string zipPath)
        {
            return false;
        }

        public bool AppendFiles(string filePattern, bool recurse)
        {
            return false;
        }

        public bool WriteZipAndClose()
        {
            return false;
        }
    }
}
