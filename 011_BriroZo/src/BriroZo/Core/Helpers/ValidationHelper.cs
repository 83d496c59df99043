/*
 * Returns a reference argument or string unchanged, or throws InvalidOperationException naming the
 * parameter if it is null, or, for strings, blank.
 */
namespace BriroZo.Core.Helpers
{
	public static class ValidationHelper
	{
		public static T NotNull<T>( T value, string parameterName ) where T : class
		{
			if( value is null )
			{
				throw new InvalidOperationException( parameterName + " cannot be null" );
			}
			else
			{
				return value;
			}
		}

		public static string NotBlank( string value, string parameterName )
		{
			// Whitespace-only input such as "  " counts as blank, not just null or empty.
			if( string.IsNullOrWhiteSpace( value ) )
			{
				throw new InvalidOperationException( parameterName + " cannot be blank" );
			}
			else
			{
				return value;
			}
		}
	}
}
