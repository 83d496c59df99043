/*
 * Tests an enum value against several flags with Enum.HasFlag, requiring all of them or at least
 * one. With no flags passed, HasAllFlags returns true and HasAnyFlags returns false.
 */
namespace System;

public static class EnumExtensions
{
	public static bool HasAllFlags(this Enum thisValue, params Enum[] values)
	{
		return !values.Any(value => !thisValue.HasFlag(value));
	}

	public static bool HasAnyFlags(this Enum thisValue, params Enum[] values)
	{
		return values.Any(value => thisValue.HasFlag(value));
	}
}
