/*
 * An internal class exposing one static method, UpdateSchema, whose body holds no statements.
 */
namespace TorraRa.CLI
{
    internal class SchemaUtil
    {
        internal static void UpdateSchema()
        {
        }
    }
}
