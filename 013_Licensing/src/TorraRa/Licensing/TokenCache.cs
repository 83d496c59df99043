/*
 * Stores a license token as plain text at one file path and judges it. Load returns the trimmed
 * text, LoadVerified checks only the signature, and Evaluate runs the full ordered checks that
 * LoadValid reduces to a payload or null.
 */
namespace TorraRa.Licensing;

public class TokenCache
{
    private readonly string _tokenFilePath;

    public TokenCache(string tokenFilePath)
    {
        _tokenFilePath = tokenFilePath;
    }

    public void Save(string token)
    {
        var dir = Path.GetDirectoryName(_tokenFilePath);
        // For a bare file name the directory is empty, so nothing is created and the file lands in
        // the working directory.
        if (dir is not null && dir.Length > 0) Directory.CreateDirectory(dir);
        File.WriteAllText(_tokenFilePath, token);
    }

    public void Delete()
    {
        if (File.Exists(_tokenFilePath)) File.Delete(_tokenFilePath);
    }

    public string? Load()
    {
        if (!File.Exists(_tokenFilePath)) return null;
        return File.ReadAllText(_tokenFilePath).Trim();
    }

    public TokenPayload? LoadVerified(string publicKeyBase64)
    {
        var token = Load();
        if (token is null) return null;
        return TokenCodec.Verify(token, publicKeyBase64);
    }

    public TokenPayload? LoadValid(string publicKeyBase64, string machineFingerprint) =>
        Evaluate(publicKeyBase64, machineFingerprint, out var payload) == TokenValidity.Valid ? payload : null;

    public TokenValidity Evaluate(string publicKeyBase64, string machineFingerprint, out TokenPayload? payload)
    {
        payload = null;
        var token = Load();
        if (token is null) return TokenValidity.Missing;

        var p = TokenCodec.Verify(token, publicKeyBase64);
        if (p is null) return TokenValidity.InvalidSignature;
        // From here on the decoded payload is returned even for WrongMachine, revoked or expired
        // results.
        payload = p;

        // The comparison ignores case, so an upper-case hex fingerprint in the token still
        // matches.
        if (!string.Equals(p.MachineFingerprint, machineFingerprint, StringComparison.OrdinalIgnoreCase))
            return TokenValidity.WrongMachine;

        if (p.Status is "Revoked" or "Canceled") return TokenValidity.RevokedOrCanceled;
        // The first failing check wins; for example, a revoked token past its grace date reports
        // RevokedOrCanceled. A default CheckInBy means no check-in deadline.
        if (p.GraceThru < DateTime.UtcNow) return TokenValidity.Expired;
        if (p.CheckInBy != default && p.CheckInBy < DateTime.UtcNow) return TokenValidity.CheckInOverdue;

        return TokenValidity.Valid;
    }
}
