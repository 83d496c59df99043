/*
 * Validates that a value is a Uri object whose scheme is allowed, optionally HTTPS only and on a
 * required port, returning the first failing check's message.
 */
namespace BriroZo.Core.Validation;

public class DoubleValidationAttribute : ValidationAttribute
{
    public string[] AllowedSchemes { get; set; } = new[] { "http", "https" };
    public int? RequiredPort { get; set; }
    public bool RequireHttps { get; set; } = false;

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        if (value == null)
            return new ValidationResult("URL is required");

        if (value is not Uri uri)
            return new ValidationResult("Invalid URL format");

        if (!AllowedSchemes.Contains(uri.Scheme))
            return new ValidationResult($"URL must use one of these schemes: {string.Join(", ", AllowedSchemes)}");

        if (RequireHttps && uri.Scheme != Uri.UriSchemeHttps)
            return new ValidationResult("URL must use HTTPS");

        if (RequiredPort.HasValue && uri.Port != RequiredPort.Value)
            return new ValidationResult($"URL must use port {RequiredPort.Value}");

        return ValidationResult.Success;
    }
}
