// Replacement for the CalvaRaOPIM_WLMMigrator library (not available here): only the members WLM Migrator
// calls. WriteOPIM records a written entry in the archive's manifest: the plain text file manifest.txt in
// the archive folder (the folder holding archive.cfg, which Fol_PSTandMSGWorkerThreadFunction writes first), one line per
// entry, "<type><TAB><path relative to the archive folder, '/' between names>".
using System;
using System.IO;
using CalvaRaOPIM;

namespace CalvaRaOPIM_WLMMigrator
{
    public static class RGE
    {
        private const string ArchiveConfig = "archive.cfg";
        private const string Manifest = "manifest.txt";
        private static readonly object Sync = new object();

        // The path may use '\' or '/' between names, as WLM Migrator writes it.
        public static void WriteOPIM(string path, OPIMType type)
        {
            path = path.TrimEnd('\\', '/');
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                throw new FileNotFoundException("The archive entry has not been written.", path);
            }

            int cut = path.LastIndexOfAny(new[] { '\\', '/' });
            while (cut > 0 && !File.Exists(path.Substring(0, cut + 1) + ArchiveConfig))
            {
                cut = path.LastIndexOfAny(new[] { '\\', '/' }, cut - 1);
            }
            if (cut <= 0)
            {
                throw new InvalidOperationException("No archive folder (one holding " + ArchiveConfig + ") is above " + path + ".");
            }

            string relative = path.Substring(cut + 1).Replace('\\', '/');
            lock (Sync)
            {
                File.AppendAllText(path.Substring(0, cut + 1) + Manifest, type + "\t" + relative + Environment.NewLine);
            }
        }
    }
}
