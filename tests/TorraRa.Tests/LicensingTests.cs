/*
 * Checks that licensing never reaches a licensed state here: a test either starts a
 * RefusingLicenseServer on a loopback port, which answers every request with a 403 refusal, or
 * points the client at a port where nothing listens, and then asserts that the outcome is
 * Unlicensed, Error or a failed result with nothing cached. Token tests sign with one throwaway
 * P-256 key and verify with another key or with a tampered token. The command-line tool runs in
 * this process through its entry point, with console output captured.
 */
using System.Reflection;
using System.Security.Cryptography;
using BriroZo.Core;
using LicenseServer;
using TorraRa.Core.Licensing;
using TorraRa.Licensing;
using Xunit;

namespace TorraRa.Tests;

/// <summary>
/// Licensing through the real code: the client against the licence-server stand-in (started here on
/// 127.0.0.1 and stopped after each test), the token codec and cache, the fingerprint, the manager
/// and the TorraRa.LicenseTest tool. Keys made here are throwaway keys, used only to show that a
/// token signed with them is refused.
/// </summary>
public class LicensingTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own directory, which
    /// Dispose deletes with everything in it.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("torrara-lic-").FullName;

    public void Dispose() => Directory.Delete(_dir, recursive: true);

    /// <summary>
    /// The cache subfolder is not created here; the save test relies on TokenCache.Save writing the
    /// file when that folder does not yet exist.
    /// </summary>
    private string TokenFile => Path.Combine(_dir, "cache", "License.token");

    /// <summary>
    /// Each call creates a new, unrelated P-256 key pair; the private key is exported as base64
    /// SEC1 DER and the public key as base64 SubjectPublicKeyInfo DER. A token signed with one pair
    /// therefore never verifies with another pair's public key.
    /// </summary>
    private static (string PrivateKey, string PublicKey) ThrowawayKey()
    {
        using var ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        return (Convert.ToBase64String(ecdsa.ExportECPrivateKey()), Convert.ToBase64String(ecdsa.ExportSubjectPublicKeyInfo()));
    }

    /// <summary>
    /// Apart from the fingerprint, each call gives the same key and status, with dates counted from
    /// the current UTC time.
    /// </summary>
    private static TokenPayload Payload(string fingerprint) => new(
        "TEST-KEY", fingerprint, DateTime.UtcNow, "Licensed", DateTime.UtcNow.AddDays(30),
        DateTime.UtcNow, null, DateTime.UtcNow.AddDays(37), DateTime.UtcNow.AddDays(30));

    [Fact]
    public async Task Client_ActivationIsRefusedByTheServer()
    {
        // FreePort only finds a port that is free at that moment, and the server binds to it just
        // after.
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());
        var cache = new TokenCache(TokenFile);
        var client = new LicensingClient(server.Url, ThrowawayKey().PublicKey, cache);

        var result = await client.ActivateAsync("TEST-KEY", "someone@example.com");

        // A refusal must come back as a failed result that keeps the server's status string,
        // carries no token and leaves the cache empty.
        Assert.False(result.Success);
        Assert.Equal(RefusingLicenseServer.RefusedStatus, result.Status);
        Assert.Null(result.Token);
        Assert.Null(cache.Load());
    }

    [Fact]
    public async Task Client_CheckIsRefusedByTheServer()
    {
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());
        var cache = new TokenCache(TokenFile);
        var client = new LicensingClient(server.Url, ThrowawayKey().PublicKey, cache);

        var snapshot = await client.CheckAsync("TEST-KEY");

        // A refusal from a reachable server counts as Unlicensed, while the unreachable-server
        // test below expects Error.
        Assert.Equal(LicenseStatus.Unlicensed, snapshot.Status);
        Assert.Null(snapshot.ValidThru);
        Assert.Null(cache.Load());
    }

    [Fact]
    public async Task Client_UnreachableServerGivesError()
    {
        // A free port with nothing listening on it.
        var url = $"http://127.0.0.1:{RefusingLicenseServer.FreePort()}";
        var client = new LicensingClient(url, ThrowawayKey().PublicKey, new TokenCache(TokenFile));

        // With no listener the connection fails, and that failure comes back as status Error, not
        // as an exception.
        Assert.Equal(LicenseStatus.Error, (await client.CheckAsync("TEST-KEY")).Status);
        var activation = await client.ActivateAsync("TEST-KEY", "someone@example.com");
        Assert.False(activation.Success);
        Assert.Equal("Error", activation.Status);
    }

    [Fact]
    public void TokenCodec_RefusesMalformedAndWronglySignedTokens()
    {
        var signer = ThrowawayKey();
        var verifier = ThrowawayKey();
        var token = TokenCodec.Sign(Payload(MachineFingerprint.Current), signer.PrivateKey);

        // The token is well formed but was signed with a different key, so it must be refused.
        Assert.Null(TokenCodec.Verify(token, verifier.PublicKey));
        Assert.Null(TokenCodec.Verify("not a token", verifier.PublicKey));
        Assert.Null(TokenCodec.Verify("%%%.%%%", verifier.PublicKey));
        // A token with a third dot-separated part must be refused even with the right key.
        Assert.Null(TokenCodec.Verify(token + ".extra", signer.PublicKey));
        // The payload swapped for another one under the same signature.
        var other = TokenCodec.Sign(Payload("another machine"), signer.PrivateKey);
        var swapped = other.Split('.')[0] + "." + token.Split('.')[1];
        Assert.Null(TokenCodec.Verify(swapped, signer.PublicKey));
    }

    [Fact]
    public void TokenCache_SavesLoadsAndDeletes()
    {
        var cache = new TokenCache(TokenFile);
        Assert.Equal(TokenValidity.Missing, cache.Evaluate(ThrowawayKey().PublicKey, MachineFingerprint.Current, out _));

        // The saved text ends in a newline, and Load is expected to return it without that
        // newline, both from this instance and from a new one reading the same file.
        cache.Save("header.signature\n");
        Assert.Equal("header.signature", cache.Load());
        Assert.Equal("header.signature", new TokenCache(TokenFile).Load());

        cache.Delete();
        Assert.Null(cache.Load());
        // A second Delete on a file that is already gone must not throw.
        cache.Delete();
    }

    [Fact]
    public void TokenCache_RefusesATokenSignedWithAnotherKey()
    {
        var cache = new TokenCache(TokenFile);
        cache.Save(TokenCodec.Sign(Payload(MachineFingerprint.Current), ThrowawayKey().PrivateKey));
        var publicKey = ThrowawayKey().PublicKey;

        // All three loaders must refuse the token, and Evaluate must set the payload to null
        // rather than return the unverified one.
        Assert.Equal(TokenValidity.InvalidSignature, cache.Evaluate(publicKey, MachineFingerprint.Current, out var payload));
        Assert.Null(payload);
        Assert.Null(cache.LoadVerified(publicKey));
        Assert.Null(cache.LoadValid(publicKey, MachineFingerprint.Current));
    }

    [Fact]
    public void MachineFingerprint_IsAStableSha256Hex()
    {
        var fingerprint = MachineFingerprint.Current;

        // 64 lowercase hex digits make up 32 bytes, the length of a SHA-256 hash.
        Assert.Matches("^[0-9a-f]{64}$", fingerprint);
        // Generate computes the fingerprint again, and it must equal the value in Current.
        Assert.Equal(fingerprint, MachineFingerprint.Generate());
    }

    [Fact]
    public async Task LicensingManager_FromAnEmptyCacheIsInDemoMode()
    {
        var manager = new LicensingManager();
        manager.InitializeFromCache();
        // No licence key stored: nothing to ask the server.
        await manager.RefreshAsync();

        // IsDemo is static, so it reports process-wide state rather than anything about this
        // manager.
        Assert.True(LicensingManager.IsDemo);
        Assert.False(manager.IsLicensed);
        Assert.Equal(LicenseStatus.Unlicensed, manager.Status);
        // With no licence, DaysRemaining is 0 while DaysUntilCheckInRequired is null.
        Assert.Equal(0, manager.DaysRemaining);
        Assert.Null(manager.DaysUntilCheckInRequired);
        Assert.Equal("Demo Mode", manager.StatusDisplayText);
    }

    [Fact]
    public void LicensingManager_StaysInDemoModeWithAForgedCachedToken()
    {
        var tokenFile = new FileInfo(Path.Combine(ApplicationInfo.UserLocalDataFolder.FullName, "License.token"));
        // The test stops here if a token file already exists, so the finally block never deletes a
        // file it did not write.
        Assert.False(tokenFile.Exists);
        var manager = new LicensingManager { LicenseKey = "TEST-KEY" };
        try
        {
            // The token names this machine's fingerprint, but a throwaway key signed it, so the
            // manager's check of the signature is expected to refuse it.
            File.WriteAllText(tokenFile.FullName, TokenCodec.Sign(Payload(MachineFingerprint.Current), ThrowawayKey().PrivateKey));

            manager.InitializeFromCache();

            Assert.False(manager.IsLicensed);
            Assert.Equal(LicenseStatus.Unlicensed, manager.Status);
            Assert.Equal("Demo Mode", manager.StatusDisplayText);
        }
        finally
        {
            tokenFile.Delete();
        }
    }

    [Fact]
    public async Task LicensingManager_ActivationAndRefreshRefusedByTheServerLeaveDemoMode()
    {
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());
        // The manager takes its server address from this process-wide variable; finally sets it to
        // TestSetup.UnreachableServer rather than to any earlier value.
        Environment.SetEnvironmentVariable("SYRIRIA_SERVER", server.Url);
        try
        {
            var manager = new LicensingManager();

            var result = await manager.ActivateAsync("TEST-KEY", "someone@example.com");
            Assert.False(result.Success);
            Assert.False(manager.IsLicensed);

            manager.LicenseKey = "TEST-KEY";
            await manager.RefreshAsync();
            Assert.Equal(LicenseStatus.Unlicensed, manager.Status);
            Assert.True(LicensingManager.IsDemo);
        }
        finally
        {
            Environment.SetEnvironmentVariable("SYRIRIA_SERVER", TestSetup.UnreachableServer);
        }
    }

    /// <summary>
    /// Runs the TorraRa.LicenseTest entry point in this process and captures its output.
    /// Console.SetOut and SetError act on the whole process, so the original writers are restored
    /// in finally even when the tool throws.
    /// </summary>
    private static async Task<(int ExitCode, string Out, string Error)> RunLicenseTest(params string[] args)
    {
        var entry = Assembly.Load("TorraRa.LicenseTest").EntryPoint!;
        var (stdout, stderr) = (Console.Out, Console.Error);
        var (capturedOut, capturedError) = (new StringWriter(), new StringWriter());
        Console.SetOut(capturedOut);
        Console.SetError(capturedError);
        try
        {
            // The entry point is invoked on a thread-pool thread, and its return value is read as
            // the int exit code.
            var exitCode = await Task.Run(() => (int)entry.Invoke(null, [args])!);
            return (exitCode, capturedOut.ToString(), capturedError.ToString());
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
    }

    [Fact]
    public async Task LicenseTest_CheckPrintsTheRefusal()
    {
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());

        // With the public key given on the command line, a refused check is still a normal run:
        // exit code 0, with the status printed.
        var (exitCode, output, _) = await RunLicenseTest("--server", server.Url, "--pubkey", ThrowawayKey().PublicKey, "check", "TEST-KEY");

        Assert.Equal(0, exitCode);
        Assert.Contains("Status: Unlicensed", output);
    }

    [Fact]
    public async Task LicenseTest_EndToEndStopsAtTheRefusedTrial()
    {
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());

        var (exitCode, output, error) = await RunLicenseTest("--server", server.Url, "--pubkey", ThrowawayKey().PublicKey, "test");

        Assert.Equal(1, exitCode);
        // The tool may print this message on either stream, so the test searches both together.
        Assert.Contains("expected: TrialCreated, got: Refused", output + error);
    }

    [Fact]
    public async Task LicenseTest_StopsWhenThePublicKeyIsRefused()
    {
        using var server = new RefusingLicenseServer(RefusingLicenseServer.FreePort());

        var (exitCode, output, error) = await RunLicenseTest("--server", server.Url, "check", "TEST-KEY");

        Assert.Equal(1, exitCode);
        Assert.Contains("Could not fetch public key", error);
        Assert.DoesNotContain("Status:", output);
    }
}
