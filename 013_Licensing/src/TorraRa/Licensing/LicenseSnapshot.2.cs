namespace TorraRa.Licensing;

/// <summary>
/// Public snapshot of the current license status, returned from CheckAsync.
/// </summary>
public record LicenseSnapshot(LicenseStatus Status, DateTime? ValidThru = null, DateTime? GraceThru = null, DateTime? ValidatedAt = null, DateTime? IssuedAt = null, DateTime? CheckInBy = null);
