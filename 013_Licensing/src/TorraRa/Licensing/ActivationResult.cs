/*
 * Outcome of an activation, trial or confirmation request to the licensing server.
 */
namespace TorraRa.Licensing;

public record ActivationResult(bool Success, string Status, string Message, string? Token, string? LicenseKey = null);
