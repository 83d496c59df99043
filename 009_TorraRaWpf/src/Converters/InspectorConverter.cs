/*
 * Declares an internal class InspectorConverter that has no members and does nothing.
 */
namespace TorraRa.Wpf.Converters
{
    internal class InspectorConverter
    {
    }
}
