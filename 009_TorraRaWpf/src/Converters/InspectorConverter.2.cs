/*
 * Declares an internal class with no members.
 */
namespace TorraRa.Wpf.Converters;

class InspectorConverter
{
}
