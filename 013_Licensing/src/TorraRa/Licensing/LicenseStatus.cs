/*
 * Declares two enums whose members take implicit int values from zero in listed order, so
 * reordering members changes their numbers.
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
    Error
}

public enum TokenValidity
{
    Missing,
    InvalidSignature,
    WrongMachine,
    RevokedOrCanceled,
    Expired,
    CheckInOverdue,
    Valid
}
