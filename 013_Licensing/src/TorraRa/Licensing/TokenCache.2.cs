namespace TorraRa.Licensing;

/// <summary>
/// Reads and writes license tokens to a file on disk.
/// </summary>
public class TokenCache
{
    private readonly string _tokenFilePath;

    public TokenCache(string tokenFilePath) => _tokenFilePath = tokenFilePath;

    /// <summary>
    /// Saves a token to the cache file.
    /// </summary>
    public void Save(string token)
    {
        // GetDirectoryName returns null or empty for a bare file name; the directory is only
        // created when one is named.
        var directory = Path.GetDirectoryName(_tokenFilePath);
        if (directory is not null && directory.Length > 0)
            Directory.CreateDirectory(directory);
        File.WriteAllText(_tokenFilePath, token);
    }

    /// <summary>
    /// Deletes the cached token.
    /// </summary>
    public void Delete()
    {
        if (File.Exists(_tokenFilePath))
            File.Delete(_tokenFilePath);
    }

    /// <summary>
    /// Loads the raw cached token string without verifying.
    /// </summary>
    public string? Load()
    {
        // Trimming removes trailing newlines added by hand edits before signature verification.
        return File.Exists(_tokenFilePath) ? File.ReadAllText(_tokenFilePath).Trim() : null;
    }

    /// <summary>
    /// Loads and verifies the cached token. Returns null if the file is missing or the signature doesn't verify.
    /// </summary>
    public TokenPayload? LoadVerified(string publicKeyBase64)
    {
        var raw = Load();
        return raw is null ? null : TokenCodec.Verify(raw, publicKeyBase64);
    }

    /// <summary>
    /// Loads a token only if it verifies, is for <paramref name="machineFingerprint"/>, isn't revoked
    /// or canceled, and neither its offline-grace window nor its check-in date has passed.
    /// This is the read-first check: a non-null result means the app is licensed and can keep
    /// running without a server call.
    /// </summary>
    public TokenPayload? LoadValid(string publicKeyBase64, string machineFingerprint)
    {
        return Evaluate(publicKeyBase64, machineFingerprint, out var payload) == TokenValidity.Valid
            ? payload
            : null;
    }

    /// <summary>
    /// Validates the cached token and reports precisely why it is (or isn't) usable.
    /// Callers that want to show an actionable reason should use this; <see cref="LoadValid"/>
    /// collapses everything down to valid-or-not.
    /// </summary>
    public TokenValidity Evaluate(string publicKeyBase64, string machineFingerprint, out TokenPayload? payload)
    {
        // payload is set only after the signature verifies, so callers get a payload for every
        // result except Missing and InvalidSignature.
        payload = null;

        var raw = Load();
        if (raw is null) return TokenValidity.Missing;

        var verified = TokenCodec.Verify(raw, publicKeyBase64);
        if (verified is null) return TokenValidity.InvalidSignature;
        payload = verified;

        // Token is bound to the machine it was issued for — reject one copied from elsewhere.
        if (!string.Equals(verified.MachineFingerprint, machineFingerprint, StringComparison.OrdinalIgnoreCase))
            return TokenValidity.WrongMachine;

        // A revoked/cancelled license stops working immediately, regardless of how valid the
        // entitlement window still looks.
        if (verified.Status is "Revoked" or "Canceled")
            return TokenValidity.RevokedOrCanceled;

        // Hard offline cutoff — past the grace window the cached token is no longer valid.
        if (verified.GraceThru < DateTime.UtcNow)
            return TokenValidity.Expired;

        // Reject a past check-in date if one is set.
        if (verified.CheckInBy != default && verified.CheckInBy < DateTime.UtcNow)
            return TokenValidity.CheckInOverdue;

        // Valid only after all checks pass in this order; the first failing check decides the
        // reported reason.
        return TokenValidity.Valid;
    }
}
