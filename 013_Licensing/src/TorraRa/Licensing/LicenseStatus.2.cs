/*
 * Two enums name license states and token check results, each numbered from zero in declared
 * order.
 */
namespace TorraRa.Licensing;

public enum LicenseStatus
{
    Unlicensed,
    PendingConfirmation,
    Licensed,
    Expired,
    Canceled,
    Revoked,
    Error,
}

public enum TokenValidity
{
    /// <summary>
    /// Missing is zero, so it is the default for an unset TokenValidity.
    /// </summary>
    Missing,
    InvalidSignature,
    WrongMachine,
    RevokedOrCanceled,
    Expired,
    CheckInOverdue,
    Valid,
}
