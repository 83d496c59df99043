/*
 * An immutable record for a license's key, machine fingerprint, status and validity dates. Omitted
 * optional dates default to DateTime.MinValue, and an omitted Kid defaults to null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TorraRa.Licensing;

public record TokenPayload
(
    string LicenseKey,
    string MachineFingerprint,
    DateTime ValidatedAt,
    string Status,
    DateTime ValidThru,
    DateTime IssuedAt = default,
    string? Kid = null,
    DateTime GraceThru = default,
    DateTime CheckInBy = default
)
{
    public const int DefaultGraceDays = 7;
    public const int DefaultCheckInDays = 30;
}
