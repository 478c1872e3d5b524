// Replacement for the CalvaRaOPIM library (not available here): only the members WLM Migrator calls.
// OPIMType is the kind of an entry written into an OPIM archive.
namespace CalvaRaOPIM
{
    public enum OPIMType
    {
        Text,
        Directory,
        Info,
        PkgInfo
    }
}
