/*
 * Talks to a licensing server over HTTP and keeps the signed token it returns in a TokenCache, so
 * later checks can be answered from disk. CheckAsync uses the cached token when it is still valid
 * for this machine and key, and otherwise asks the server. ActivateAsync, RequestTrialAsync and
 * ConfirmOtpAsync drive the enrolment steps, and DeactivateAsync releases the machine. Every
 * request sends MachineFingerprint.Current, and tokens are verified against the stored public key
 * before their contents are used.
 */
using System.Net.Http.Json;

namespace TorraRa.Licensing;

public class LicensingClient
{
    private readonly string _serverUrl;
    private readonly string _publicKeyBase64;
    private readonly TokenCache _cache;
    private readonly HttpClient _http = new();

    public LicensingClient(string serverUrl, string publicKeyBase64, TokenCache cache)
    {
        // Trailing slashes are removed so the appended "/api/v1/..." paths do not produce a double
        // slash.
        _serverUrl = serverUrl.TrimEnd('/');
        _publicKeyBase64 = publicKeyBase64;
        _cache = cache;
    }

    public TokenCache Cache => _cache;

    public string GetMachineFingerprint() => MachineFingerprint.Current;

    public async Task<LicenseSnapshot> CheckAsync(string key)
    {
        // A payload comes back only if the cached token verifies, matches this machine, is not
        // revoked or canceled, and is within its grace and check-in dates (see
        // TokenCache.Evaluate).
        var payload = _cache.LoadValid(_publicKeyBase64, MachineFingerprint.Current);
        // A token cached for a different key counts as no token and forces a server round trip.
        if (payload is null || payload.LicenseKey != key)
        {
            return await ValidateOnServerAsync(key);
        }

        // The caller gets the cached answer at once while the server is asked again in the
        // background. Any new token that call saves is what the next CheckAsync sees, and its
        // failures are swallowed here.
        _ = Task.Run(async () =>
        {
            try { await ValidateOnServerAsync(key, backgroundRefresh: true); }
            catch { }
        });

        return SnapshotFrom(payload);
    }

    /// <summary>
    /// Foreground calls turn exceptions into an Error snapshot. In background mode the exception is
    /// rethrown and then absorbed by the Task.Run wrapper in CheckAsync.
    /// </summary>
    private async Task<LicenseSnapshot> ValidateOnServerAsync(string key, bool backgroundRefresh = false)
    {
        try
        {
            var response = await _http.PostAsJsonAsync($"{_serverUrl}/api/v1/activations/validate", new
            {
                licenseKey = key,
                machineFingerprint = MachineFingerprint.Current
            });

            // The body is read whatever the HTTP status code is. A body that is not JSON throws
            // and ends as Error.
            var result = await response.Content.ReadFromJsonAsync<LicenseResponse>();
            if (result is null) return new LicenseSnapshot(LicenseStatus.Error);

            if (result.Token is not null)
            {
                // The token is written to disk before it is verified. If verification then fails,
                // the code falls through to the status mapping below.
                _cache.Save(result.Token);
                var fresh = TokenCodec.Verify(result.Token, _publicKeyBase64);
                if (fresh is not null) return SnapshotFrom(fresh);
            }

            var status = StatusFrom(result.Status);
            // Licensed without a verifiable token is reported as Error, so Licensed only ever
            // comes from a checked payload.
            return new LicenseSnapshot(status == LicenseStatus.Licensed ? LicenseStatus.Error : status);
        }
        catch
        {
            if (backgroundRefresh) throw;
            return new LicenseSnapshot(LicenseStatus.Error);
        }
    }

    public async Task<ActivationResult> ActivateAsync(string key, string email)
    {
        try
        {
            var response = await _http.PostAsJsonAsync($"{_serverUrl}/api/v1/activations/activate", new
            {
                licenseKey = key,
                machineFingerprint = MachineFingerprint.Current,
                email
            });

            var result = await response.Content.ReadFromJsonAsync<LicenseResponse>();
            if (result is null)
                return new ActivationResult(false, "Error", "No response from server.", null, null);

            // AlreadyActive also counts as success. A token is cached only on success, and
            // LicenseKey is left null in the result.
            var success = result.Status is "PendingConfirmation" or "AlreadyActive";
            if (success && result.Token is not null)
            {
                _cache.Save(result.Token);
            }

            return new ActivationResult(success, result.Status ?? "Unknown", result.Message, result.Token);
        }
        catch (Exception ex)
        {
            return new ActivationResult(false, "Error", ex.Message, null, null);
        }
    }

    /// <summary>
    /// Asks the server for a trial key for this e-mail. The key comes back in LicenseKey and still
    /// has to be activated; nothing is cached here.
    /// </summary>
    public async Task<ActivationResult> RequestTrialAsync(string email)
    {
        try
        {
            var response = await _http.PostAsJsonAsync($"{_serverUrl}/api/v1/trials", new
            {
                email,
                machineFingerprint = MachineFingerprint.Current
            });

            var result = await response.Content.ReadFromJsonAsync<LicenseResponse>();
            if (result is null)
                return new ActivationResult(false, "Error", "No response from server.", null, null);

            // Success only on TrialCreated. The trial key is passed through in LicenseKey, and any
            // token is returned without being saved.
            return new ActivationResult(result.Status == "TrialCreated", result.Status ?? "Unknown", result.Message, result.Token, result.LicenseKey);
        }
        catch (Exception ex)
        {
            return new ActivationResult(false, "Error", ex.Message, null, null);
        }
    }

    public async Task<ActivationResult> ConfirmOtpAsync(string key, string code)
    {
        try
        {
            var response = await _http.PostAsJsonAsync($"{_serverUrl}/api/v1/activations/confirm-otp", new
            {
                licenseKey = key,
                machineFingerprint = MachineFingerprint.Current,
                code
            });

            var result = await response.Content.ReadFromJsonAsync<LicenseResponse>();
            if (result is null)
                return new ActivationResult(false, "Error", "No response from server.", null, null);

            // Only Licensed completes confirmation. PendingConfirmation or any other status leaves
            // the cache untouched.
            var success = result.Status == "Licensed";
            if (success && result.Token is not null)
            {
                _cache.Save(result.Token);
            }

            return new ActivationResult(success, result.Status ?? "Unknown", result.Message, result.Token);
        }
        catch (Exception ex)
        {
            return new ActivationResult(false, "Error", ex.Message, null, null);
        }
    }

    /// <summary>
    /// Exceptions from the POST propagate, so the cache is deleted only once the request completes,
    /// whatever status code the server returned.
    /// </summary>
    public async Task DeactivateAsync(string key)
    {
        await _http.PostAsJsonAsync($"{_serverUrl}/api/v1/activations/deactivate", new
        {
            licenseKey = key,
            machineFingerprint = MachineFingerprint.Current
        });
        _cache.Delete();
    }

    /// <summary>
    /// Default (unset) GraceThru and CheckInBy values become null in the snapshot. The other dates
    /// are copied as they are.
    /// </summary>
    private static LicenseSnapshot SnapshotFrom(TokenPayload payload) => new(
        StatusFrom(payload.Status),
        payload.ValidThru,
        payload.GraceThru == default ? null : payload.GraceThru,
        payload.ValidatedAt,
        payload.IssuedAt,
        payload.CheckInBy == default ? null : payload.CheckInBy);

    /// <summary>
    /// Exact, case-sensitive match. Null and unlisted strings such as "AlreadyActive" or
    /// "TrialCreated" map to Unlicensed.
    /// </summary>
    private static LicenseStatus StatusFrom(string? status) => status switch
    {
        "Licensed" => LicenseStatus.Licensed,
        "PendingConfirmation" => LicenseStatus.PendingConfirmation,
        "Expired" => LicenseStatus.Expired,
        "Canceled" => LicenseStatus.Canceled,
        "Revoked" => LicenseStatus.Revoked,
        _ => LicenseStatus.Unlicensed
    };

    /// <summary>
    /// Shared shape of the JSON replies read by every request above; only Status has no default.
    /// </summary>
    private record LicenseResponse(string Status, string? Message = null, string? Token = null, string? LicenseKey = null);
}
