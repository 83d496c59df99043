using BriroZo.Core;
using BriroZo.Core.Settings;
using Newtonsoft.Json;
using TorraRa.Licensing;
using System;
using System.Threading.Tasks;
using Serilog;

namespace TorraRa.Core.Licensing
{
    /// <summary>
    /// Application-level licensing. Owns the persisted state (cached so the app knows its
    /// license state at startup with no network) and drives checks/activation against the
    /// licensing server.
    /// </summary>
    public class LicensingManager : ObservableJsonPersistedFile<LicensingManager>
    {
        const string ProductionServerUrl = "https://licensing.example";
        const string StagingServerUrl = "https://staging.licensing.example";

        const string ProductionPublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAECKogY+ekurPzzeQS+xWRbA9dLwScfjGkUioRIXzFFhiU+ncDSNMrWuYgFA2QnVjzqVrkNXYmJoisomWJupd9sg==";
        const string StagingPublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEPPQ0Gvb10VEewfFCRfqCX6x2OLIcws+cZi1W/PZ5B5a/QKlX+E/iKlSGRrM/iCis31v/0I9EyT6/xKIk4k6FdA==";
        

        /// <summary>
        /// Lazy creates the single shared instance on first use, in a thread-safe way.
        /// </summary>
        static readonly Lazy<LicensingManager> shared = new(() => new LicensingManager());

        /// <summary>True when the app is running un-licensed.</summary>
        public static bool IsDemo => !Globals.TomAndJerryMode && !Shared.IsLicensed;


        LicensingClient _client;
        readonly string _publicKey;

        string _licenseKey;
        string? _email;
        DateTime? _validThru;
        DateTime? _graceThru;
        bool _isAwaitingOtp;
        bool _needsOnlineVerification;
        DateTime? _issuedAt;
        DateTime? _checkInBy;

        public static bool UseStagingServer 
        { 
            get;
            set;
        }
        
        public static LicensingManager Shared => shared.Value;
        private LicenseStatus _status = LicenseStatus.Unlicensed;

        // Days before CheckInBy at which the UI starts warning about going offline too long.
        private static readonly int CheckInWarningThresholdDays = 7;

        public LicensingManager()
            : base("LicenseState.json", false)
        {
            // UseStagingServer is read once, when Shared is first created. It must be set before
            // the first access to Shared or IsDemo; setting it later has no effect on the server
            // or key.
            _publicKey = UseStagingServer ? StagingPublicKey : ProductionPublicKey;
            var serverBaseUrl = UseStagingServer ? StagingServerUrl : ProductionServerUrl;

            var tokenCacheFile = ApplicationInfo.UserLocalDataFolder.GetFile("License.token");
            _client = new LicensingClient(serverBaseUrl, _publicKey, new TokenCache(tokenCacheFile.FullName));
        }

        /// <summary>The customer-pasted license key.</summary>
        public string LicenseKey { get => _licenseKey; set => SetProperty(value, ref _licenseKey); }

        /// <summary>E-mail tied to the license (shown in the UI).</summary>
        public string? Email { get => _email; set => SetProperty(value, ref _email); }

        // ----- derived state exposed to the UI (not persisted) -----

        /// <summary>Current license status. Changing it re-evaluates UI-facing property values.</summary>
        [JsonIgnore] public LicenseStatus Status { get => _status; private set { if (SetProperty(value, ref _status)) NotifyDerivedPropertiesChanged(); } }
        [JsonIgnore] public DateTime? ValidThru { get => _validThru; private set { if (SetProperty(value, ref _validThru)) NotifyDerivedPropertiesChanged(); } }
        [JsonIgnore] public DateTime? GraceThru { get => _graceThru; private set { if (SetProperty(value, ref _graceThru)) NotifyDerivedPropertiesChanged(); } }
        [JsonIgnore] public bool IsAwaitingOtp { get => _isAwaitingOtp; private set => SetProperty(value, ref _isAwaitingOtp); }

        /// <summary>True when the cached token demands an online re-verification before activation.</summary>
        [JsonIgnore] public bool NeedsOnlineVerification { get => _needsOnlineVerification; private set { if (SetProperty(value, ref _needsOnlineVerification)) NotifyDerivedPropertiesChanged(); } }

        /// <summary>When the cached license token was issued (local UTC). Drives relative expiry display.</summary>
        [JsonIgnore] public DateTime? IssuedAt { get => _issuedAt; private set => SetProperty(value, ref _issuedAt); }

        /// <summary>When the license must be checked in; null for lifetime/demo.</summary>
        [JsonIgnore] public DateTime? CheckInBy { get => _checkInBy; private set { if (SetProperty(value, ref _checkInBy)) NotifyDerivedPropertiesChanged(); } }

        /// <summary>
        /// The computed properties have no backing fields and would not raise change events on
        /// their own. Every setter that can affect them calls this method, so bound UI text stays
        /// current.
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
        /// Recomputes display-dependent values after local time or locale settings change.
        /// May be called without changing any persisted properties.
        /// </summary>
        public void RefreshDisplayState() => NotifyDerivedPropertiesChanged();

        /// <summary>True when a (cached or refreshed) license is currently in effect.</summary>
        [JsonIgnore] public bool IsLicensed => Status is LicenseStatus.Active or LicenseStatus.Expired && GraceThru >= DateTime.UtcNow;

        /// <summary>True when the license has lapsed but still runs within the grace window.</summary>
        [JsonIgnore] public bool IsInGracePeriod => IsLicensed && ValidThru < DateTime.UtcNow;

        /// <summary>Days until the license lapses (0 for lifetime, demo, or unknown).</summary>
        [JsonIgnore]
        public int DaysRemaining
        {
            get
            {
                if (ValidThru is not DateTime utc)
                    return 0;

                var end = IsInGracePeriod ? GraceThru!.Value : utc;

                // The value is rounded up so that any part of a day counts. For example, 1.2 days
                // left shows 2, and 0.1 shows 1. A past end date is clamped to 0. During grace,
                // the count runs to GraceThru instead of ValidThru.
                return Math.Max(0, (int)Math.Ceiling((end - DateTime.UtcNow).TotalDays));
            }
        }

        /// <summary>
        /// Days until the license must check in with the server, or null if there is no
        /// check-in deadline.
        /// </summary>
        [JsonIgnore]
        public int? DaysUntilCheckInRequired
        {
            get
            {
                if (CheckInBy is not DateTime deadline)
                    return null;

                // Uses the same rounding as DaysRemaining: 6.5 days to the deadline shows 7, which
                // is still within the 7-day warning threshold.
                return Math.Max(0, (int)Math.Ceiling((deadline - DateTime.UtcNow).TotalDays));
            }
        }

        /// <summary>
        /// True within the final warning window before the license needs a server check-in
        /// but is still usable (not in grace, CheckInWarningThresholdDays days out or less).
        /// </summary>
        [JsonIgnore]
        public bool NeedsCheckInWarning =>
            IsLicensed &&
            !IsInGracePeriod &&
            DaysUntilCheckInRequired is int days &&
            days <= CheckInWarningThresholdDays;

        /// <summary>Human-readable license state for the settings screen.</summary>
        [JsonIgnore]
        public string StatusDisplayText
        {
            get
            {
                // The staging tag is taken from the static flag each time it is read. The client
                // and key, by contrast, are fixed in the constructor.
                var tag = UseStagingServer ? "[Staging] " : "";

                // The order of these checks sets priority. Verification outranks grace, and grace
                // outranks the check-in warning. Grace and check-in states also satisfy
                // IsLicensed, so they must be tested before the "Licensed to" text.
                if (NeedsOnlineVerification)
                    return $"{tag}Connect to the internet to verify your license";
                if (IsInGracePeriod)
                    return $"{tag}" + (DaysRemaining == 1
                        ? "License refresh needed — Please go online within 1 day"
                        : $"License refresh needed — Please go online within {DaysRemaining} days");
                if (NeedsCheckInWarning)
                    return $"{tag}" + (DaysUntilCheckInRequired!.Value == 1
                        ? "Please go online within 1 day to keep this license active"
                        : $"Please go online within {DaysUntilCheckInRequired} days to keep this license active");
                if (IsLicensed)
                    return $"{tag}Licensed to {Email}";
                if (Status == LicenseStatus.PendingConfirmation || IsAwaitingOtp)
                    return $"{tag}Activation pending…";
                return $"{tag}Demo Mode";
            }
        }

        /// <summary>
        /// Synchronous, local: restores the license state from the cached signed token. Safe to
        /// call at startup — no network. The full check happens later via RefreshAsync.
        /// </summary>
        public void InitializeFromCache()
        {
            if (string.IsNullOrEmpty(LicenseKey))
                return;

            var validity = _client.Cache.Evaluate(_publicKey, MachineFingerprint.Current, out var payload);

            // The cache must belong to the key we're asked about.
            if (payload is null || payload.LicenseKey != LicenseKey)
                return;

            switch (validity)
            {
                case TokenValidity.Valid:
                    Status = payload.Status == "Expired" ? LicenseStatus.Expired : LicenseStatus.Active;
                    ValidThru = payload.ValidThru;
                    // A default(DateTime) in the payload means the field is absent. It is mapped
                    // to null so the UI shows no grace or check-in date instead of year 1.
                    GraceThru = payload.GraceThru == default ? null : payload.GraceThru;
                    IssuedAt = payload.IssuedAt;
                    CheckInBy = payload.CheckInBy == default ? null : payload.CheckInBy;
                    Log.Information("License initialized from cached token: {status}, valid thru {validThru}, check in by {checkInBy}", Status, ValidThru, CheckInBy);
                    break;

                // Only the check-in fields are restored here. Status stays Unlicensed and
                // ValidThru and GraceThru stay null, so the app runs as demo until RefreshAsync
                // succeeds and ApplySnapshot clears NeedsOnlineVerification.
                case TokenValidity.OnlineVerificationRequired:
                    // Past the check-in deadline — require a server round-trip before
                    // activation. The token stays on disk and its issuedAt timestamp is kept.
                    NeedsOnlineVerification = true;
                    IssuedAt = payload.IssuedAt;
                    CheckInBy = payload.CheckInBy == default ? null : payload.CheckInBy;
                    Log.Information("Cached license token is past its check-in deadline ({checkInBy}); online verification required", payload.CheckInBy);
                    break;

                default:
                    Log.Information("Cached license token not usable: {validity}", validity);
                    break;
            }
        }

        /// <summary>
        /// Contacts the server to validate the licence and pull a fresh licence state. On a
        /// network error the cached state is left as-is, so an offline machine within its
        /// grace window keeps running.
        /// </summary>
        public async Task RefreshAsync()
        {
            var key = LicenseKey;
            if (string.IsNullOrEmpty(key))
                return;

            try
            {
                var snapshot = await _client.CheckAsync(key);

                // Network/transport failure: keep whatever we already have cached.
                if (snapshot.Status == LicenseStatus.NetworkError)
                {
                    Log.Warning("License refresh failed (server unreachable?); keeping cached state");
                    return;
                }

                ApplySnapshot(snapshot);
                Log.Information("License refreshed: {status}, valid thru {validThru}", Status, ValidThru);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "License refresh failed; keeping cached state");
            }
        }

        /// <summary>
        /// Activates a device slot for a license. When the server asks for confirmation, the
        /// license is not usable until the e-mailed code is confirmed.
        /// </summary>
        public async Task<ActivationResult> ActivateAsync(string key, string email)
        {
            var result = await _client.ActivateAsync(key, email);

            if (result.Success)
            {
                LicenseKey = key;
                Email = email;

                // A successful result may still require an e-mailed code. In that case the license
                // stays unusable, because PendingConfirmation is not counted by IsLicensed.
                if (result.Status == "PendingConfirmation")
                {
                    // A confirmation code was e-mailed; the UI prompts for it next.
                    IsAwaitingOtp = true;
                    Status = LicenseStatus.PendingConfirmation;
                }
                else
                {
                    await RefreshAsync();
                }

                // Save persists only LicenseKey and Email, because the other properties are
                // JsonIgnore. A pending activation therefore keeps its key and e-mail across
                // restarts.
                Save();
            }

            return result;
        }

        /// <summary>Confirms a pending activation with the e-mailed OTP code.</summary>
        public async Task<ActivationResult> ConfirmOtpAsync(string code)
        {
            var key = LicenseKey;
            if (string.IsNullOrEmpty(key))
                return new ActivationResult(false, "Error", "No license key to confirm.");

            var result = await _client.ConfirmOtpAsync(key, code);

            if (result.Success)
            {
                IsAwaitingOtp = false;
                // Status is left at PendingConfirmation until this refresh returns a server
                // snapshot. If the refresh fails, the pending state remains.
                await RefreshAsync();
            }

            return result;
        }

        /// <summary>Asks the server to resend the confirmation code for the in-progress activation.</summary>
        public Task<ActivationResult> ResendCodeAsync()
        {
            var key = LicenseKey;
            var email = Email;
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(email))
                return Task.FromResult(new ActivationResult(false, "Error", "No pending activation."));

            // Resending is done by repeating the activation with the stored key and e-mail, which
            // asks the server for a new code.
            return ActivateAsync(key, email);
        }

        /// <summary>Abandons a pending activation without saving the licence state.</summary>
        public void CancelActivation()
        {
            // Nothing is saved here, so the stored key and e-mail remain on disk.
            IsAwaitingOtp = false;
            Status = LicenseStatus.Unlicensed;
        }

        /// <summary>Releases this machine's device slot on the server and clears the local licence state.</summary>
        public async Task DeactivateAsync()
        {
            var key = LicenseKey;
            if (string.IsNullOrEmpty(key))
                return;

            // The local state is cleared only after the server call returns. If the call throws,
            // nothing local is changed or saved.
            await _client.DeactivateAsync(key);
            IsAwaitingOtp = false;
            NeedsOnlineVerification = false;
            Status = LicenseStatus.Unlicensed;
            ValidThru = null;
            GraceThru = null;
            IssuedAt = null;
            CheckInBy = null;
            // LicenseKey and Email are not cleared, so the stored key is kept after deactivation.
            Save();
        }

        private void ApplySnapshot(LicenseSnapshot snapshot)
        {
            TokenPayload? fallback = null;
            NeedsOnlineVerification = false;

            // A revoked or already-activated key must not be restored by InitializeFromCache on
            // the next start, so the cached token is deleted before any state is applied.
            if (snapshot.Status is LicenseStatus.Revoked or LicenseStatus.AlreadyActivated)
                _client.Cache.Delete();

            // If an Expired snapshot omits the top-level bound values, reuse the
            // server-signed token body instead of silently demoting grace to expired.
            if (snapshot?.Status == LicenseStatus.Expired &&
                snapshot.ValidThru is null &&
                (fallback = _client.Cache.LoadValid(_publicKey, MachineFingerprint.Current)) is not null &&
                fallback.LicenseKey == LicenseKey)
            {
                Status = LicenseStatus.Expired;
                ValidThru = fallback.ValidThru;
                GraceThru = fallback.GraceThru == default ? null : fallback.GraceThru;
                IssuedAt = fallback.IssuedAt;
                CheckInBy = fallback.CheckInBy == default ? null : fallback.CheckInBy;
                return;
            }

            Status = snapshot.Status;
            ValidThru = snapshot.ValidThru;
            GraceThru = snapshot.GraceThru;
            IssuedAt = snapshot.IssuedAt;
            CheckInBy = snapshot.CheckInBy;
            // IsAwaitingOtp is cleared only once the server reports a state other than
            // PendingConfirmation, so the code prompt stays open while confirmation is
            // outstanding.
            if (snapshot.Status is not LicenseStatus.PendingConfirmation)
                IsAwaitingOtp = false;
        }
    }
}
