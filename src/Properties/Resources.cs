using System.Text;

namespace WLMMigrator.Properties
{
    // The archive package's fixed files (type 22): archive.cfg, 0_syst\.info and 0_syst\pkginfo.
    internal static class Resources
    {
        internal static string Archive
        {
            get { return "[archive]\r\nformat=opim\r\nversion=1\r\ncontent=Mail\r\n"; }
        }

        internal static byte[] Info
        {
            get { return Encoding.ASCII.GetBytes("type=archive\r\ncreator=WLM Migrator\r\n"); }
        }

        internal static byte[] PkgInfo
        {
            get { return Encoding.ASCII.GetBytes("package=WLM Migrator archive\r\nversion=1\r\n"); }
        }
    }
}
