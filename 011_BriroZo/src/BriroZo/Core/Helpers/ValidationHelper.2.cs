using System;




namespace BriroZo.Core.Helpers;

public static class ValidationHelper
{
    /// <summary>
    /// Ensures that a reference type value is not null.
    /// </summary>
    /// <typeparam name="T">The type of the value being validated. Must be a reference type.</typeparam>
    /// <param name="value">The value to validate.</param>
    /// <param name="parameterName">The name of the parameter being validated, used in exception messages.</param>
    /// <returns>The validated value if it is not null.</returns>
    /// <exception cref="InvalidOperationException">Thrown when <paramref name="value"/> is null.</exception>
    /// <example>
    /// <code>
    /// string validatedName = ValidationHelper.NotNull(name, nameof(name));
    /// </code>
    /// </example>
    public static T NotNull<T>(T value, string parameterName) where T : class =>
        value ?? throw new InvalidOperationException($"{parameterName} cannot be null");

    /// <summary>
    /// Validates that a string parameter is not null, empty or whitespace-only.
    /// </summary>
    /// <param name="value">The string value to validate.</param>
    /// <param name="parameterName">The name of the parameter being validated, used in exception messages.</param>
    /// <returns>The string value if valid.</returns>
    /// <exception cref="InvalidOperationException">Thrown when <paramref name="value"/> is null, empty, or contains only whitespace.</exception>
    /// <example>
    /// <code>
    /// string validatedName = ValidationHelper.NotBlank(name, nameof(name));
    /// </code>
    /// </example>
    public static string NotBlank(string value, string parameterName) =>
        !string.IsNullOrWhiteSpace(value) ? value : throw new InvalidOperationException($"{parameterName} cannot be blank");


}
