// Replacement for Chilkat's licence check (paid licence, not available here): no key is accepted,
// so every call that needs the unlock fails, and its LastErrorText says so.
namespace Chilkat
{
    internal static class Licence
    {
        internal static string Refusal(string method)
        {
            return method + ": the component is not unlocked. No Chilkat licence is available on this machine, "
                + "so no unlock code is accepted and this call fails.";
        }
    }
}
