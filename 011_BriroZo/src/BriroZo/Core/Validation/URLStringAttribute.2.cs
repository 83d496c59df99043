namespace BriroZo.Core.Validation;

/// <summary>
/// Validation attribute for properties that contain URL values
/// </summary>
public class URLStringAttribute(bool IsRequired = false) : ValidationAttribute
{
    /// <summary>
    /// Compared ignoring case, so "HTTP" and "https" both pass.
    /// </summary>
    private static HashSet<string> _allowedSchemes = new HashSet<string>([Uri.UriSchemeHttp, Uri.UriSchemeHttps], StringComparer.OrdinalIgnoreCase);

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // Null is valid unless IsRequired is set.
        if (value == null)
            return IsRequired ? new ValidationResult(validationContext.DisplayName + " is required") : ValidationResult.Success;

        if (value is not string urlString)
            return new ValidationResult(validationContext.DisplayName + " is not a string");

        //try to parse it:
        if (!Uri.TryCreate(urlString, UriKind.Absolute, out Uri? uri) && !Uri.TryCreate("http://" + urlString, UriKind.Absolute, out uri))
            return new ValidationResult(validationContext.DisplayName + " is not a valid URL");

        if (!_allowedSchemes.Contains(uri.Scheme))
            return new ValidationResult(validationContext.DisplayName + " only supports http: or https: schemes");

        return ValidationResult.Success;
    }
}
