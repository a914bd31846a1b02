// Stands in for the obfuscator's string table and start-up hook (its data is not in the project).
using System.Globalization;

namespace Strings
{
    public static class Messages
    {
        public static string gm(int n) { return n.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(int n) { return n.ToString(CultureInfo.InvariantCulture); }
    }
}

namespace ResourceStrings
{
    public static class StringTable
    {
        public static string gm(int n) { return n.ToString(CultureInfo.InvariantCulture); }
    }
}

namespace ProcessMemory
{
    public static class StringTable
    {
        public static string LookupString(int n) { return n.ToString(CultureInfo.InvariantCulture); }
    }
}

namespace FaultReporter
{
    public static class Bootstrapper
    {
        public static void StAWlmgzFJdVA() { }
    }
}
