/*
 * Static helpers that check the text typed into calculator fields. The Validate methods follow the
 * IDataErrorInfo convention used by the flue models, where null means valid and anything else is a
 * message naming the field; the Is methods return plain booleans.
 */
using System;

namespace TorraRa.Plugins.SyriRia.Calculators
{
	public static class InputUtil
	{
		public static String? ValidateString( String propertyName, String? propertyValue )
		{
			if ( String.IsNullOrWhiteSpace( propertyValue ) )
				return $"{propertyName} cannot be blank";

			return null;
		}

		public static Boolean IsDouble( String? valueString )
		{
			return valueString is not null && Double.TryParse( valueString, out Double _ );
		}

		public static Boolean IsInteger( String? valueString )
		{
			if ( valueString is null )
				return false;

			if ( !Double.TryParse( valueString, out var result ) )
				return false;

			// The whole-number test runs on the parsed double, so "4.0" counts as an integer while
			// "4.5" does not.
			return result % 1 == 0;
		}

		public static String? ValidateDouble( String fieldName, String? valueString, Boolean allowBlanks = false )
		{
			String? text = valueString.TrimToNull();

			if ( text is null )
			{
				// With allowBlanks the result is an empty string rather than null, so callers must
				// treat both as no error.
				return allowBlanks
					? ""
					: $"{fieldName} cannot be blank";
			}


			if ( !Double.TryParse( text, out Double value ) )
			{
				return $"{fieldName} is invalid";
			}

			if ( value <= 0 )
			{
				return $"{fieldName} must be positive";
			}

			return null;
		}

		public static String? ValidateInteger( String fieldName, String? valueString, Boolean allowBlanks = false )
		{
			String? text = valueString.TrimToNull();

			if ( text is null )
			{
				return allowBlanks
					? ""
					: $"{fieldName} cannot be blank";
			}

			if ( !Double.TryParse( text, out Double value ) || value % 1 != 0 )
			{
				return $"{fieldName} must be a whole number";
			}

			if ( value <= 0 )
			{
				return $"{fieldName} must be positive";
			}

			return null;
		}
	}
}
