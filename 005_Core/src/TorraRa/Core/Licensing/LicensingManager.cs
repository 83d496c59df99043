/*
 * Keeps the app's license state: the key and email are the only properties without JsonIgnore,
 * while status, validity and grace dates and the check-in deadline are held at runtime and rebuilt
 * from a cached signed token or a server answer. One shared instance is built lazily, and its
 * constructor picks the server URL and public key and gives them, with a token cache file, to
 * LicensingClient. At startup InitializeFromCache restores offline state, then RefreshAsync
 * replaces it through ApplySnapshot when the server answers. ActivateAsync, ConfirmOtpAsync and
 * DeactivateAsync drive the activation lifecycle. Changes to status, dates or verification state
 * re-raise notifications for the computed display properties.
 */
using System;
using System.Threading.Tasks;
using BriroZo.Core;
using BriroZo.Core.Settings;
using Newtonsoft.Json;
using TorraRa.Licensing;
using Serilog;

namespace TorraRa.Core.Licensing;

public class LicensingManager : ObservableJsonPersistedFile<LicensingManager>
{
    private const string ProductionServerUrl = "https://licensing.example";
    private const string StagingServerUrl = "https://staging.licensing.example";

    private const string ProductionPublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAECKogY+ekurPzzeQS+xWRbA9dLwScfjGkUioRIXzFFhiU+ncDSNMrWuYgFA2QnVjzqVrkNXYmJoisomWJupd9sg==";
    private const string StagingPublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEPPQ0Gvb10VEewfFCRfqCX6x2OLIcws+cZi1W/PZ5B5a/QKlX+E/iKlSGRrM/iCis31v/0I9EyT6/xKIk4k6FdA==";

    /// <summary>
    /// Lazy runs the constructor on the first read of Shared, which is why UseStagingServer has to
    /// be set before that read.
    /// </summary>
    private static readonly Lazy<LicensingManager> shared = new(() => new LicensingManager());

    private readonly LicensingClient _client;
    private readonly string _publicKey;

    private string? _licenseKey;
    private string? _email;
    /// <summary>
    /// Stays Unlicensed until a cached token or a server snapshot sets it.
    /// </summary>
    private LicenseStatus _status = LicenseStatus.Unlicensed;
    private DateTime? _validThru;
    private DateTime? _graceThru;
    private bool _isAwaitingOtp;
    private bool _needsOnlineVerification;
    private DateTime? _issuedAt;
    private DateTime? _checkInBy;

    /// <summary>
    /// A check-in deadline this many days away or fewer triggers NeedsCheckInWarning.
    /// </summary>
    private const int CheckInWarningThresholdDays = 7;

    /// <summary>
    /// Reading this creates Shared if it doesn't exist yet, so it is subject to the same
    /// staging-order rule.
    /// </summary>
    public static bool IsDemo => !BriroZo.Core.Globals.TomAndJerryMode && !Shared.IsLicensed;

    /// <summary>
    /// Switches licensing to the staging server. Must be set early in startup,
    /// before anything reads <see cref="Shared"/>.
    /// </summary>
    public static bool UseStagingServer { get; set; }

    public static LicensingManager Shared => shared.Value;

    public LicensingManager() : base("LicenseState.json", false)
    {
        // Key and URL are fixed once here, so changing UseStagingServer later only alters the
        // display prefix, which StatusDisplayText reads live.
        _publicKey = UseStagingServer ? StagingPublicKey : ProductionPublicKey;
        // SYRIRIA_SERVER, the variable that TorraRa.LicenseTest reads too, points it at another server.
        var serverUrl = Environment.GetEnvironmentVariable("SYRIRIA_SERVER") ?? (UseStagingServer ? StagingServerUrl : ProductionServerUrl);
        // The signed token lives in the user's local data folder, apart from LicenseState.json.
        var tokenFile = ApplicationInfo.UserLocalDataFolder.GetFile("License.token");
        _client = new LicensingClient(serverUrl, _publicKey, new TokenCache(tokenFile.FullName));
    }

    public string? LicenseKey { get => _licenseKey; set => SetProperty(value, ref _licenseKey); }
    public string? Email { get => _email; set => SetProperty(value, ref _email); }

    /// <summary>
    /// These setters notify the computed properties only when SetProperty reports a real change, so
    /// assigning an equal value raises nothing extra.
    /// </summary>
    [JsonIgnore] public LicenseStatus Status { get => _status; private set { if (SetProperty(value, ref _status)) NotifyDerivedPropertiesChanged(); } }
    [JsonIgnore] public DateTime? ValidThru { get => _validThru; private set { if (SetProperty(value, ref _validThru)) NotifyDerivedPropertiesChanged(); } }
    [JsonIgnore] public DateTime? GraceThru { get => _graceThru; private set { if (SetProperty(value, ref _graceThru)) NotifyDerivedPropertiesChanged(); } }
    [JsonIgnore] public bool IsAwaitingOtp { get => _isAwaitingOtp; private set => SetProperty(value, ref _isAwaitingOtp); }
    [JsonIgnore] public bool NeedsOnlineVerification { get => _needsOnlineVerification; private set { if (SetProperty(value, ref _needsOnlineVerification)) NotifyDerivedPropertiesChanged(); } }
    [JsonIgnore] public DateTime? IssuedAt { get => _issuedAt; private set => SetProperty(value, ref _issuedAt); }
    [JsonIgnore] public DateTime? CheckInBy { get => _checkInBy; private set { if (SetProperty(value, ref _checkInBy)) NotifyDerivedPropertiesChanged(); } }

    /// <summary>
    /// The computed properties have no backing fields, so their listeners learn of changes only
    /// through these explicit notifications.
    /// </summary>
    private void NotifyDerivedPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(IsLicensed));
        NotifyPropertyChanged(nameof(IsInGracePeriod));
        NotifyPropertyChanged(nameof(DaysRemaining));
        NotifyPropertyChanged(nameof(DaysUntilCheckInRequired));
        NotifyPropertyChanged(nameof(NeedsCheckInWarning));
        NotifyPropertyChanged(nameof(StatusDisplayText));
    }

    /// <summary>
    /// Re-raises property change notifications for the clock-derived properties.
    /// </summary>
    public void RefreshDisplayState() => NotifyDerivedPropertiesChanged();

    [JsonIgnore]
    public bool IsLicensed
    {
        get
        {
            // Expired still counts as licensed until GraceThru passes. A Licensed status with no
            // GraceThru yields false. Example: Licensed with GraceThru ten days ahead gives true.
            if (Status is LicenseStatus.Licensed or LicenseStatus.Expired && GraceThru is { } grace)
                return grace >= DateTime.UtcNow;
            return false;
        }
    }

    [JsonIgnore]
    public bool IsInGracePeriod => IsLicensed && ValidThru is { } validThru && validThru < DateTime.UtcNow;

    [JsonIgnore]
    public int DaysRemaining
    {
        get
        {
            if (ValidThru is not { } validThru)
                return 0;
            // During grace it counts to GraceThru, otherwise to ValidThru. Example: ValidThru 2.3
            // days ahead gives Ceiling 3, and a past date gives 0 through Math.Max.
            var end = IsInGracePeriod ? GraceThru!.Value : validThru;
            return Math.Max(0, (int)Math.Ceiling((end - DateTime.UtcNow).TotalDays));
        }
    }

    /// <summary>
    /// Days until the app will require an online check-in. Null when no check-in is scheduled.
    /// </summary>
    [JsonIgnore]
    public int? DaysUntilCheckInRequired =>
        CheckInBy is { } checkInBy
            ? Math.Max(0, (int)Math.Ceiling((checkInBy - DateTime.UtcNow).TotalDays))
            : null;

    [JsonIgnore]
    public bool NeedsCheckInWarning =>
        IsLicensed && !IsInGracePeriod && DaysUntilCheckInRequired is { } days && days <= CheckInWarningThresholdDays;

    [JsonIgnore]
    public string StatusDisplayText
    {
        get
        {
            // The order of these checks sets precedence: verification, grace, check-in warning,
            // licensed, pending, then demo.
            var stagingPrefix = UseStagingServer ? "[Staging] " : "";
            if (NeedsOnlineVerification)
                return stagingPrefix + "Connect to the internet to verify your license";
            if (IsInGracePeriod)
                return stagingPrefix + (DaysRemaining == 1
                    ? "License refresh needed — Please go online within 1 day"
                    : $"License refresh needed — Please go online within {DaysRemaining} days");
            if (NeedsCheckInWarning)
                return stagingPrefix + (DaysUntilCheckInRequired == 1
                    ? "Please go online within 1 day to keep this license active"
                    : $"Please go online within {DaysUntilCheckInRequired} days to keep this license active");
            if (IsLicensed)
                return stagingPrefix + "Licensed to " + Email;
            if (Status == LicenseStatus.PendingConfirmation || IsAwaitingOtp)
                return stagingPrefix + "Activation pending…";
            return stagingPrefix + "Demo Mode";
        }
    }

    public void InitializeFromCache()
    {
        var key = LicenseKey;
        if (string.IsNullOrEmpty(key))
            return;

        // The token is checked against the public key and this machine's fingerprint. Fingerprint
        // parts that couldn't be read are only logged.
        var validity = _client.Cache.Evaluate(_publicKey, MachineFingerprint.Current, out var payload);
        foreach (var failure in MachineFingerprint.Failures)
            Log.Warning("Machine fingerprint identifier couldn't be read: {failure}", failure);
        // A token for a different key is ignored, leaving the default Unlicensed state.
        if (payload is null || payload.LicenseKey != key)
            return;

        switch (validity)
        {
            // Status is not set here, so IsLicensed stays false and the display asks the user to
            // connect. The dates are still recorded for the countdowns.
            case TokenValidity.CheckInOverdue:
                NeedsOnlineVerification = true;
                IssuedAt = payload.IssuedAt;
                // A default DateTime in the payload means no deadline, mapped to null.
                CheckInBy = payload.CheckInBy == default ? null : payload.CheckInBy;
                Log.Information("Cached license token is past its check-in deadline ({checkInBy}); online verification required", payload.CheckInBy);
                break;

            case TokenValidity.Valid:
                // The payload status is a string, and anything other than "Expired" is treated as
                // Licensed.
                Status = payload.Status == nameof(LicenseStatus.Expired) ? LicenseStatus.Expired : LicenseStatus.Licensed;
                ValidThru = payload.ValidThru;
                GraceThru = payload.GraceThru == default ? null : payload.GraceThru;
                IssuedAt = payload.IssuedAt;
                CheckInBy = payload.CheckInBy == default ? null : payload.CheckInBy;
                Log.Information("License initialized from cached token: {status}, valid thru {validThru}, check in by {checkInBy}",
                    Status, ValidThru, CheckInBy);
                break;

            default:
                Log.Information("Cached license token not usable: {validity}", validity);
                break;
        }
    }

    public async Task RefreshAsync()
    {
        var key = LicenseKey;
        if (string.IsNullOrEmpty(key))
            return;

        try
        {
            // Exceptions from the check land in the catch below, which also keeps the cached
            // state.
            var snapshot = await _client.CheckAsync(key);
            // Error signals no usable server answer, so the cached or offline state is kept
            // rather than overwritten.
            if (snapshot.Status == LicenseStatus.Error)
            {
                // Server unreachable — keep cached state
                Log.Warning("License refresh failed (server unreachable?); keeping cached state");
                return;
            }
            // Nothing is saved here. The fields ApplySnapshot sets are all JsonIgnore properties.
            ApplySnapshot(snapshot);
            Log.Information("License refreshed: {status}, valid thru {validThru}", Status, ValidThru);
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "License refresh failed; keeping cached state");
        }
    }

    public async Task<ActivationResult> ActivateAsync(string key, string email)
    {
        // Exceptions from the client are not caught here, and a failed result leaves all state
        // unchanged.
        var result = await _client.ActivateAsync(key, email);
        if (result.Success)
        {
            LicenseKey = key;
            Email = email;
            // The pending state is matched by its string name, not by the enum.
            if (result.Status == "PendingConfirmation")
            {
                IsAwaitingOtp = true;
                Status = LicenseStatus.PendingConfirmation;
            }
            else
            {
                await RefreshAsync();
            }
            // Persists key and email even while a code is still pending, so ConfirmOtpAsync and
            // ResendCodeAsync can find them later.
            Save();
        }
        return result;
    }

    public async Task<ActivationResult> ConfirmOtpAsync(string code)
    {
        var key = LicenseKey;
        // Returns a failure without contacting the server.
        if (string.IsNullOrEmpty(key))
            return new ActivationResult(false, "Error", "No license key to confirm.", null, null);
        var result = await _client.ConfirmOtpAsync(key, code);
        if (result.Success)
        {
            IsAwaitingOtp = false;
            // After a successful code, the refresh fetches the real status. This method does not
            // call Save.
            await RefreshAsync();
        }
        return result;
    }

    public Task<ActivationResult> ResendCodeAsync()
    {
        var key = LicenseKey;
        var email = Email;
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(email))
            return Task.FromResult(new ActivationResult(false, "Error", "No pending activation.", null, null));
        // Resending repeats the full activation with the stored key and email, which saves again
        // and re-enters the pending state.
        return ActivateAsync(key, email);
    }

    public void CancelActivation()
    {
        // Key and email stay set, and nothing is saved.
        IsAwaitingOtp = false;
        Status = LicenseStatus.Unlicensed;
    }

    public async Task DeactivateAsync()
    {
        var key = LicenseKey;
        if (string.IsNullOrEmpty(key))
            return;
        // The local reset runs only after the server call completes. If the call throws, local
        // state is untouched.
        await _client.DeactivateAsync(key);
        IsAwaitingOtp = false;
        NeedsOnlineVerification = false;
        Status = LicenseStatus.Unlicensed;
        ValidThru = null;
        GraceThru = null;
        IssuedAt = null;
        CheckInBy = null;
        Save();
    }

    private void ApplySnapshot(LicenseSnapshot snapshot)
    {
        NeedsOnlineVerification = false;
        // Deleting the token stops InitializeFromCache from restoring a revoked or unlicensed
        // license on the next start.
        if (snapshot.Status is LicenseStatus.Revoked or LicenseStatus.Unlicensed)
            _client.Cache.Delete();

        // When the server reports Expired without dates, the dates come from a still-valid cached
        // token for the same key, so the grace countdown survives.
        if (snapshot is { Status: LicenseStatus.Expired, ValidThru: null }
            && _client.Cache.LoadValid(_publicKey, MachineFingerprint.Current) is { } cached
            && cached.LicenseKey == LicenseKey)
        {
            Status = LicenseStatus.Expired;
            ValidThru = cached.ValidThru;
            GraceThru = cached.GraceThru == default ? null : cached.GraceThru;
            IssuedAt = cached.IssuedAt;
            CheckInBy = cached.CheckInBy == default ? null : cached.CheckInBy;
            // The early return leaves IsAwaitingOtp as it was.
            return;
        }

        // Otherwise every server value is copied as given, including nulls.
        Status = snapshot.Status;
        ValidThru = snapshot.ValidThru;
        GraceThru = snapshot.GraceThru;
        IssuedAt = snapshot.IssuedAt;
        CheckInBy = snapshot.CheckInBy;
        if (snapshot.Status != LicenseStatus.PendingConfirmation) IsAwaitingOtp = false;
    }
}
