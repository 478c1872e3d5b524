namespace WLMMigrator
{
    // Stand-in for the program's string look-ups. The program's own strings are hidden behind these
    // routines and none is decoded here: every look-up answers the same placeholder, whatever its id
    // or argument, so the program shows "[hidden string]" where a hidden string would be.
    internal static class StringTable
    {
        public static string Get(int id) { return "[hidden string]"; }
    }

    internal static class Strings
    {
        public static string Messages(int id) { return "[hidden string]"; }
    }

    internal static class StringResources
    {
        public static string Get(int id) { return "[hidden string]"; }

        public static string Decode(int id) { return "[hidden string]"; }
    }

    internal static class StringDecoder
    {
        public static string Decode(int id) { return "[hidden string]"; }
    }

    internal static class EncodedStrings
    {
        public static string Get(int id) { return "[hidden string]"; }
    }

    internal static class Utility
    {
        public static string Decrypt(string text) { return "[hidden string]"; }
    }

    internal static class A
    {
        internal static class c72e33f29b313bf290983e2d258c50625
        {
            public static string ccf2641c502f34485cd0ddacc48b890f0(int id) { return "[hidden string]"; }
        }
    }

    internal enum MyIds
    {
        String_1,
        String_2,
        String_1594,
        String_1605,
        String_1606,
        String_1607,
        String_1665
    }

    internal static class EseView
    {
        internal static class Language
        {
            public static string GetString(MyIds id) { return "[hidden string]"; }
        }
    }
}
