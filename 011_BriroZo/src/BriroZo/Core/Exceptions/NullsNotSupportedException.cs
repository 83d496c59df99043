/*
 * Resolves to this namespace's NotSupportedException, so the message reads "Nulls not supported".
 */
namespace BriroZo.Core.Exceptions
{
	public class NullsNotSupportedException : NotSupportedException
	{
		public NullsNotSupportedException() : base("Nulls")
		{
		}
	}
}
