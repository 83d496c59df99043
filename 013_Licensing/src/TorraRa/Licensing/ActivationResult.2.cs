namespace TorraRa.Licensing;

/// <summary>
/// Result of an activation attempt.
/// </summary>
public record ActivationResult(bool Success, string Status, string Message, string? Token, string? LicenseKey = null);
