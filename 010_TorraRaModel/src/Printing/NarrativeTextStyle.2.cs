/*
 * Defines two narrative text styles, Summary and Full.
 */
namespace TorraRa.Model.Printing;
 
public enum NarrativeTextStyle
{
	/// <summary>
	/// Value zero, so an unset NarrativeTextStyle defaults to Summary.
	/// </summary>
	Summary,
	Full
}
