/*
 * Holds one shared ClearFieldsT instance, created once and reachable from anywhere.
 */
namespace ZenneLin.NewGlobals
{
    internal static class Global
    {
        public static ClearFields.ClearFieldsT clearFieldsT { get; set; } = new ClearFields.ClearFieldsT();
    }
}
