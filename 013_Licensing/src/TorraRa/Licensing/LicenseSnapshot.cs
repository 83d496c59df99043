/*
 * License status plus the optional token dates reported by LicensingClient checks.
 */
namespace TorraRa.Licensing;

public record LicenseSnapshot(LicenseStatus Status, DateTime? ValidThru = null, DateTime? GraceThru = null, DateTime? ValidatedAt = null, DateTime? IssuedAt = null, DateTime? CheckInBy = null);
