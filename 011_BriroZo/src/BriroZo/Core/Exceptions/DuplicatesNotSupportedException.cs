/*
 * Derives from this namespace's NotSupportedException, so the message reads "Duplicates not
 * supported".
 */
namespace BriroZo.Core.Exceptions
{
	public class DuplicatesNotSupportedException : NotSupportedException
	{
		public DuplicatesNotSupportedException() : base("Duplicates")
		{
		}
	}
}
