/*
 * Wraps the licensing server's validate, activate, OTP-confirm and deactivate endpoints, posting
 * the key with this machine's fingerprint and saving any returned signed token to the TokenCache.
 * CheckAsync answers from the cache when it holds a usable token for the same key, refreshing it
 * in the background; otherwise it waits on the server. Activation can take two steps:
 * ActivateAsync returns PendingConfirmation, then ConfirmOtpAsync sends the code and expects
 * Licensed. Two mappers turn server statuses and token payloads into LicenseStatus and
 * LicenseSnapshot values.
 */
using System.Net.Http.Json;
using TorraRa.Licensing;

namespace TorraRa.Licensing;

/// <summary>
/// Activation, local-cache lookup, and grace-window check-in against the licensing server.
/// </summary>
public class LicensingClient
{
    private readonly string _serverUrl;
    private readonly string _publicKeyBase64;
    private readonly TokenCache _cache;
    /// <summary>
    /// One HttpClient per LicensingClient, reused by every request this instance makes.
    /// </summary>
    private readonly HttpClient _http = new HttpClient();

    public LicensingClient(
        string serverUrl,
        string publicKeyBase64,
        TokenCache cache)
    {
        // Trailing slashes are dropped because each endpoint path is appended with a leading
        // slash, so "host/" becomes "host" + "/api/v1/...".
        _serverUrl = serverUrl.TrimEnd('/');
        _publicKeyBase64 = publicKeyBase64;
        _cache = cache;
    }

    public TokenCache Cache => _cache;

    /// <summary>
    /// Returns the process-wide cached value, the same fingerprint sent with every request below.
    /// </summary>
    public string GetMachineFingerprint() => MachineFingerprint.Current;

    /// <summary>
    /// Read-first cached-token lookup with background refresh.
    /// If the cached token verifies, is for this machine + key, and hasn't hit its hard stop, return it.
    /// Kick off a fire-and-forget background task to hit Validate.
    /// If there's no usable cached token, perform a blocking Validate call instead.
    /// </summary>
    public async Task<LicenseSnapshot> CheckAsync(string key)
    {
        var payload = _cache.LoadValid(_publicKeyBase64, MachineFingerprint.Current);

        // A usable token issued for a different key counts as a miss, so switching keys always
        // goes to the server.
        if (payload is null || payload.LicenseKey != key)
        {
            return await ValidateOnServerAsync(key);
        }

        // Fire and forget background refresh
        _ = Task.Run(async () =>
        {
            try { await ValidateOnServerAsync(key, backgroundRefresh: true); }
            catch { }
        });

        return SnapshotFrom(payload);
    }

    private async Task<LicenseSnapshot> ValidateOnServerAsync(string key, bool backgroundRefresh = false)
    {
        try
        {
            var response = await _http.PostAsJsonAsync(_serverUrl + "/api/v1/activations/validate",
                new { Key = key, MachineFingerprint = MachineFingerprint.Current });
            var json = await response.Content.ReadFromJsonAsync<LicenseResponse>();

            if (json is null)
                return new LicenseSnapshot(LicenseStatus.Error);

            // The signed token takes precedence: if it verifies, the snapshot comes from its
            // payload; otherwise only the response's Status string is mapped.
            if (json.Token is not null)
            {
                _cache.Save(json.Token);
                var payload = TokenCodec.Verify(json.Token, _publicKeyBase64);
                if (payload is not null) return SnapshotFrom(payload);
            }

            return new LicenseSnapshot(StatusFrom(json.Status));
        }
        catch
        {
            // Background calls rethrow so the Task.Run wrapper absorbs the failure; foreground
            // callers get an Error snapshot instead of an exception.
            if (backgroundRefresh) throw;
            return new LicenseSnapshot(LicenseStatus.Error);
        }
    }

    /// <summary>
    /// Activate a new license. Returns PendingConfirmation if OTP is required.
    /// </summary>
    public async Task<ActivationResult> ActivateAsync(string key, string email)
    {
        try
        {
            var response = await _http.PostAsJsonAsync(_serverUrl + "/api/v1/activations/activate",
                new { Key = key, MachineFingerprint = MachineFingerprint.Current, Email = email });
            var json = await response.Content.ReadFromJsonAsync<LicenseResponse>();

            if (json is null)
                return new ActivationResult(false, "Error", "No response from server.", null);

            // Only these two status strings count as success; any other string, including
            // "Licensed", gives Success false, and no token is cached.
            bool success = json.Status is "PendingConfirmation" or "AlreadyActive";

            if (success && json.Token is not null)
                _cache.Save(json.Token);

            return new ActivationResult(success, json.Status ?? "Unknown", json.Message, json.Token);
        }
        catch (Exception ex)
        {
            return new ActivationResult(false, "Error", ex.Message, null);
        }
    }

    /// <summary>
    /// Second activation step, used after ActivateAsync reported PendingConfirmation; success
    /// requires exactly "Licensed".
    /// </summary>
    public async Task<ActivationResult> ConfirmOtpAsync(string key, string code)
    {
        try
        {
            var response = await _http.PostAsJsonAsync(_serverUrl + "/api/v1/activations/confirm-otp",
                new { Key = key, MachineFingerprint = MachineFingerprint.Current, Code = code });
            var json = await response.Content.ReadFromJsonAsync<LicenseResponse>();

            if (json is null)
                return new ActivationResult(false, "Error", "No response from server.", null);

            bool success = json.Status == "Licensed";

            if (success && json.Token is not null)
                _cache.Save(json.Token);

            return new ActivationResult(success, json.Status ?? "Unknown", json.Message, json.Token);
        }
        catch (Exception ex)
        {
            return new ActivationResult(false, "Error", ex.Message, null);
        }
    }

    public async Task DeactivateAsync(string key)
    {
        // If the post throws, the exception propagates before Delete runs, leaving the cached
        // token in place.
        await _http.PostAsJsonAsync(_serverUrl + "/api/v1/activations/deactivate",
            new { Key = key, MachineFingerprint = MachineFingerprint.Current });
        _cache.Delete();
    }

    /// <summary>
    /// An unset DateTime (default) for GraceThru or CheckInBy becomes null so callers can tell "no
    /// limit" from a real date.
    /// </summary>
    private static LicenseSnapshot SnapshotFrom(TokenPayload payload)
        => new(
            StatusFrom(payload.Status),
            ValidThru: payload.ValidThru,
            GraceThru: payload.GraceThru == default ? null : payload.GraceThru,
            ValidatedAt: payload.ValidatedAt,
            IssuedAt: payload.IssuedAt,
            CheckInBy: payload.CheckInBy == default ? null : payload.CheckInBy);

    /// <summary>
    /// Any unlisted string, including null or "AlreadyActive", maps to Unlicensed.
    /// </summary>
    private static LicenseStatus StatusFrom(string status) => status switch
    {
        "Licensed" => LicenseStatus.Licensed,
        "PendingConfirmation" => LicenseStatus.PendingConfirmation,
        "Expired" => LicenseStatus.Expired,
        "Canceled" => LicenseStatus.Canceled,
        "Revoked" => LicenseStatus.Revoked,
        _ => LicenseStatus.Unlicensed,
    };

    /// <summary>
    /// Single response shape read from every endpoint; fields the server omits stay at their
    /// defaults.
    /// </summary>
    private record LicenseResponse(string Status, string? Message = null, string? Token = null, string? LicenseKey = null);
}
