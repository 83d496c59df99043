/*
 * Command-line harness for a licensing client and server. Options come from environment variables,
 * then command-line flags, then built-in defaults. The public key is either supplied or downloaded
 * from the server before any command runs. One `LicensingClient`, with a token cache file next to
 * the executable, is built and handed to a single command. The `test` command runs a fixed
 * thirteen-step flow. It mixes client calls with direct HTTP requests to validation and admin
 * endpoints, and counts passes and failures in shared counters.
 */
using System.Net.Http.Json;
using System.Text.Json;
using TorraRa.Licensing;

// Environment values are read first so that any matching flag parsed below can overwrite them.
var serverUrl = Environment.GetEnvironmentVariable("SYRIRIA_SERVER");
var pubkey = Environment.GetEnvironmentVariable("SYRIRIA_PUBKEY");
var adminUser = Environment.GetEnvironmentVariable("SYRIRIA_ADMIN_USER");
var adminPassword = Environment.GetEnvironmentVariable("SYRIRIA_ADMIN_PASSWORD");

// Each recognised flag and its value are removed from the list, so only the command and its
// arguments remain. For example, `--server u check k` leaves `check k`. A flag given as the last
// item has no value, stays in the list, and is treated as an ordinary argument.
var cliArgs = args.ToList();
for (var i = 0; i < cliArgs.Count; i++)
{
    if (cliArgs[i] == "--server" && i + 1 < cliArgs.Count)
    {
        serverUrl = cliArgs[i + 1];
        cliArgs.RemoveRange(i, 2);
        // Stepping back one index makes the next pass re-read the element that slid into position
        // i after the removal.
        i--;
    }
    else if (cliArgs[i] == "--pubkey" && i + 1 < cliArgs.Count)
    {
        pubkey = cliArgs[i + 1];
        cliArgs.RemoveRange(i, 2);
        i--;
    }
    else if (cliArgs[i] == "--admin-user" && i + 1 < cliArgs.Count)
    {
        adminUser = cliArgs[i + 1];
        cliArgs.RemoveRange(i, 2);
        i--;
    }
    else if (cliArgs[i] == "--admin-password" && i + 1 < cliArgs.Count)
    {
        adminPassword = cliArgs[i + 1];
        cliArgs.RemoveRange(i, 2);
        i--;
    }
}

// Defaults apply only when neither the environment nor a flag supplied a value.
serverUrl ??= "http://localhost:7001";
adminUser ??= "admin";
adminPassword ??= "CHANGE_ME";

// The key is fetched before the command is examined. With no command at all, a server request is
// still made, and a fetch failure exits before the usage text prints.
var resolvedPubkey = pubkey ?? await FetchPublicKey(serverUrl);
if (resolvedPubkey == null)
{
    Console.Error.WriteLine($"Error: Could not fetch public key from {serverUrl}/api/v1/public-key. Pass --pubkey <base64> to override.");
    return 1;
}

// The token cache path is fixed relative to the application's base directory, not the working
// directory.
var client = new LicensingClient(serverUrl, resolvedPubkey, new TokenCache(Path.Combine(AppContext.BaseDirectory, "License.token")));

// Exit code 1 marks any usage error or failed run; 0 means success.
if (cliArgs.Count == 0) { Usage(); return 1; }

// Command names are matched case-insensitively.
var cmd = cliArgs[0].ToLowerInvariant();

switch (cmd)
{
    case "trial":
        if (cliArgs.Count < 2) { Console.Error.WriteLine("Usage: lictest trial <email>"); return 1; }
        var trial = await client.RequestTrialAsync(cliArgs[1]);
        Console.WriteLine($"Success: {trial.Success}");
        Console.WriteLine($"Status:  {trial.Status}");
        if (trial.Message != null) Console.WriteLine($"Message: {trial.Message}");
        break;

    case "activate":
        if (cliArgs.Count < 3) { Console.Error.WriteLine("Usage: lictest activate <key> <email>"); return 1; }
        var act = await client.ActivateAsync(cliArgs[1], cliArgs[2]);
        Console.WriteLine($"Success: {act.Success}");
        Console.WriteLine($"Status:  {act.Status}");
        if (act.Message != null) Console.WriteLine($"Message: {act.Message}");
        if (act.Status == "PendingConfirmation") Console.WriteLine("Check your email to confirm the activation.");
        break;

    case "check":
        if (cliArgs.Count < 2) { Console.Error.WriteLine("Usage: lictest check <key>"); return 1; }
        // `CheckAsync` yields a `LicenseStatus` enum, whereas `trial` and `activate` report status
        // as strings.
        var status = (await client.CheckAsync(cliArgs[1])).Status;
        Console.WriteLine($"Status: {status}");
        if (status == LicenseStatus.PendingConfirmation) Console.WriteLine("Check your email to confirm the activation.");
        break;

    case "deactivate":
        if (cliArgs.Count < 2) { Console.Error.WriteLine("Usage: lictest deactivate <key>"); return 1; }
        await client.DeactivateAsync(cliArgs[1]);
        Console.WriteLine("Deactivated successfully.");
        break;

    case "info":
        Console.WriteLine($"Machine Fingerprint: {client.GetMachineFingerprint()}");
        var cached = client.Cache.Load();
        if (cached == null) { Console.WriteLine("Cached Token: (none)"); break; }
        // The cached token is verified against the same resolved public key. A token signed with
        // another key therefore shows as an invalid signature instead of printing its contents.
        var payload = TokenCodec.Verify(cached, resolvedPubkey);
        if (payload == null) { Console.WriteLine("Cached Token: (invalid signature)"); break; }
        Console.WriteLine($"Cached Key:       {payload.LicenseKey}");
        Console.WriteLine($"Validated At:     {payload.ValidatedAt:u}");
        Console.WriteLine($"Token Status:     {payload.Status}");
        // Age is measured from the token's `ValidatedAt` to now. A token validated 8 days ago
        // prints 192.0 hours and EXPIRED, because 8 is more than 7 days.
        var age = DateTime.UtcNow - payload.ValidatedAt;
        Console.WriteLine($"Token Age:        {age.TotalHours:F1} hours ({(age.TotalDays > 7 ? "EXPIRED" : "valid")})");
        break;

    case "test":
        // The test's exit code replaces the normal return of 0.
        return await RunTest(serverUrl, client, adminUser, adminPassword);

    default:
        Console.Error.WriteLine($"Unknown command: {cmd}");
        Usage();
        return 1;
}
return 0;

// Returns null instead of throwing on any exception or non-success status. The caller relies on
// that null to print its error.
static async Task<string?> FetchPublicKey(string serverUrl)
{
    try
    {
        using var http = new HttpClient();
        // Trailing slashes are stripped so a server URL ending in "/" does not produce a double
        // slash.
        var response = await http.GetAsync($"{serverUrl.TrimEnd('/')}/api/v1/public-key");
        if (!response.IsSuccessStatusCode) return null;
        // The body is trimmed so that a trailing newline does not end up in the key.
        return (await response.Content.ReadAsStringAsync()).Trim();
    }
    catch { return null; }
}

static void Usage()
{
    Console.WriteLine("Usage: lictest [--server <url>] [--pubkey <base64>] <command> [args]");
    Console.WriteLine();
    Console.WriteLine("Commands:");
    Console.WriteLine("  trial <email>              Request a trial key");
    Console.WriteLine("  activate <key> <email>     Activate this machine");
    Console.WriteLine("  check <key>                Check license status");
    Console.WriteLine("  deactivate <key>           Deactivate this machine");
    Console.WriteLine("  info                       Show fingerprint and cached token info");
    Console.WriteLine("  test                       Run full licensing flow end-to-end");
    Console.WriteLine();
    Console.WriteLine("Options:");
    Console.WriteLine("  --server <url>             Server URL (env: SYRIRIA_SERVER, default: http://localhost:7001)");
    Console.WriteLine("  --pubkey <base64>          Public key (env: SYRIRIA_PUBKEY, default: fetched from {server}/api/v1/public-key)");
    Console.WriteLine("  --admin-user <user>        Admin username (env: SYRIRIA_ADMIN_USER, default: admin)");
    Console.WriteLine("  --admin-password <pass>    Admin password (env: SYRIRIA_ADMIN_PASSWORD, default: CHANGE_ME)");
}

// Runs the steps in a fixed order because each step depends on server state left by the previous
// ones. After step 1, every step runs even if an earlier one failed, and each adds to exactly one
// of the two counters.
static async Task<int> RunTest(string serverUrl, LicensingClient client, string adminUser, string adminPassword)
{
    var passed = 0;
    var failed = 0;
    // Unix seconds make the email differ between runs; two runs in the same second would use the
    // same email.
    var testEmail = $"test-{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}@test.com";
    var fakeFingerprint = client.GetMachineFingerprint();
    var wrongFingerprint = "FAKE-MACHINE-0000-0000-000000000000";
    // Builds the Basic authentication value by Base64-encoding "user:password" as UTF-8. It is
    // sent only to the two admin endpoints.
    var adminAuth = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes($"{adminUser}:{adminPassword}"));

    Console.WriteLine();
    Console.WriteLine("Licensing End-to-End Test");
    Console.WriteLine("========================");
    Console.WriteLine($"Server:      {serverUrl}");
    Console.WriteLine($"Test email:  {testEmail}");
    Console.WriteLine($"Fingerprint: {fakeFingerprint}");
    Console.WriteLine();

    using var http = new HttpClient();
    string? licenseKey = null;

    // --- Step 1: Request trial ---
    var r1 = await client.RequestTrialAsync(testEmail);
    // Only this step can abort, because every later step needs the license key that a newly
    // created trial returns.
    Check(1, "Request trial", "TrialCreated", r1.Status, r1.Status == "TrialCreated", ref passed, ref failed);
    if (r1.Status != "TrialCreated")
    {
        Console.WriteLine();
        ColorLabel("ABORT: Cannot continue without a trial. Check server connectivity.", ConsoleColor.Red);
        Console.WriteLine();
        return 1;
    }
    licenseKey = r1.LicenseKey;
    Console.WriteLine($"         License key: {licenseKey}");

    // --- Step 2: Request trial again (duplicate) ---
    var r2 = await client.RequestTrialAsync(testEmail);
    Check(2, "Duplicate trial", "TrialExists", r2.Status, r2.Status == "TrialExists", ref passed, ref failed);

    // --- Step 3: Activate the key ---
    var r3 = await client.ActivateAsync(licenseKey!, testEmail);
    Check(3, "Activate key", "PendingConfirmation", r3.Status, r3.Status == "PendingConfirmation", ref passed, ref failed);

    // --- Step 4: Validate while pending → PendingConfirmation ---
    client.Cache.Delete();
    // The token cache is deleted before each client check so that every check starts without a
    // saved token.
    var r4 = (await client.CheckAsync(licenseKey!)).Status;
    Check(4, "Validate before confirm", "PendingConfirmation", r4.ToString(), r4 == LicenseStatus.PendingConfirmation, ref passed, ref failed);

    // --- Step 5: Fetch confirmation token from admin API (bypasses email server) ---
    string? confirmationToken = null;
    // The key is URL-escaped since it travels in the query string.
    var tokenReq = new HttpRequestMessage(HttpMethod.Get, $"{serverUrl}/api/v1/activations/confirmation-token?key={Uri.EscapeDataString(licenseKey!)}");
    tokenReq.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", adminAuth);
    var tokenResp = await http.SendAsync(tokenReq);
    var tokenJson = await tokenResp.Content.ReadAsStringAsync();
    confirmationToken = tokenJson.Trim();
    // Passing requires both a success status and a non-empty trimmed body. An error response with
    // a body still fails.
    Check(5, "Get confirmation token", "non-empty token", tokenResp.IsSuccessStatusCode && !string.IsNullOrEmpty(confirmationToken) ? "received" : "failed",
        tokenResp.IsSuccessStatusCode && !string.IsNullOrEmpty(confirmationToken), ref passed, ref failed);

    // --- Step 6: Confirm activation via the link URL ---
    var confirmUrl = $"{serverUrl}/api/v1/activations/confirm?token={Uri.EscapeDataString(confirmationToken!)}";
    var confirmResp = await http.GetAsync(confirmUrl);
    var confirmBody = await confirmResp.Content.ReadAsStringAsync();
    Check(6, "Confirm activation", "success HTML", confirmResp.IsSuccessStatusCode && confirmBody.Contains("Activation Confirmed") ? "confirmed" : "failed",
        confirmResp.IsSuccessStatusCode && confirmBody.Contains("Activation Confirmed"), ref passed, ref failed);

    // --- Step 7: Validate after confirmation → Licensed ---
    client.Cache.Delete();
    var r7 = (await client.CheckAsync(licenseKey!)).Status;
    Check(7, "Validate after confirm", "Licensed", r7.ToString(), r7 == LicenseStatus.Licensed, ref passed, ref failed);

    // --- Step 8: Validate with wrong machine ---
    var wrongMachineReq = await http.PostAsJsonAsync($"{serverUrl}/api/v1/activations/validate", new { licenseKey, machineFingerprint = wrongFingerprint });
    // This posts directly to the validate endpoint with a fixed fingerprint that differs from this
    // machine's. The server's raw string status is read from the `status` JSON property.
    var wrongMachineJson = await wrongMachineReq.Content.ReadFromJsonAsync<JsonElement>();
    var r8status = wrongMachineJson.GetProperty("status").GetString();
    Check(8, "Validate wrong machine", "WrongMachine", r8status ?? "null", r8status == "WrongMachine", ref passed, ref failed);

    // --- Step 9: Deactivate ---
    await client.DeactivateAsync(licenseKey!);
    // Step 9 reads status through the client enum, while step 10 reads the raw server string for
    // the same situation. That is why their expected values differ.
    client.Cache.Delete();
    var r9 = (await client.CheckAsync(licenseKey!)).Status;
    Check(9, "Deactivate", "Unlicensed", r9.ToString(), r9 == LicenseStatus.Unlicensed, ref passed, ref failed);

    // --- Step 10: Validate after deactivate → Unactivated ---
    client.Cache.Delete();
    var deactivateReq = await http.PostAsJsonAsync($"{serverUrl}/api/v1/activations/validate", new { licenseKey, machineFingerprint = fakeFingerprint });
    var deactivateJson = await deactivateReq.Content.ReadFromJsonAsync<JsonElement>();
    var r10status = deactivateJson.GetProperty("status").GetString();
    Check(10, "Validate after deactivate", "Unactivated", r10status ?? "null", r10status == "Unactivated", ref passed, ref failed);

    // --- Step 11: Re-activate after deactivation ---
    var r11 = await client.ActivateAsync(licenseKey!, testEmail);
    // Re-activation is expected to return to PendingConfirmation, which gives step 12 a pending
    // activation to cancel.
    Check(11, "Re-activate", "PendingConfirmation", r11.Status, r11.Status == "PendingConfirmation", ref passed, ref failed);

    // --- Step 12: Admin cancel pending ---
    var cancelReq = new HttpRequestMessage(HttpMethod.Post, $"{serverUrl}/api/v1/activations/cancel-pending-by-key?key={Uri.EscapeDataString(licenseKey!)}");
    // Cancel success is judged only by the HTTP status; the response body is not read.
    cancelReq.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", adminAuth);
    var cancelResp = await http.SendAsync(cancelReq);
    var cancelSuccess = cancelResp.IsSuccessStatusCode;
    Check(12, "Cancel pending (admin)", "success", cancelSuccess ? "cancelled" : "failed", cancelSuccess, ref passed, ref failed);

    // --- Step 13: Validate after cancel → Unactivated ---
    client.Cache.Delete();
    // This uses this machine's fingerprint. After cancellation, the server is expected to report
    // the key as not activated rather than pending.
    var finalReq = await http.PostAsJsonAsync($"{serverUrl}/api/v1/activations/validate", new { licenseKey, machineFingerprint = fakeFingerprint });
    var finalJson = await finalReq.Content.ReadFromJsonAsync<JsonElement>();
    var r13status = finalJson.GetProperty("status").GetString();
    Check(13, "Validate after cancel", "Unactivated", r13status ?? "null", r13status == "Unactivated", ref passed, ref failed);

    // --- Summary ---
    Console.WriteLine();
    // The failed count is printed only when nonzero, but the total always includes it.
    Console.WriteLine("========================");
    Console.Write("Results: ");
    ColorLabel($"{passed} passed", ConsoleColor.Green);
    if (failed > 0) { Console.Write(", "); ColorLabel($"{failed} failed", ConsoleColor.Red); }
    Console.WriteLine($" / {passed + failed} total");
    Console.WriteLine();

    // Any single failure makes the whole test exit with 1.
    return failed > 0 ? 1 : 0;
}

// Prints one result line and increments the matching counter through the ref parameters. Expected
// and actual values appear only on failure.
static void Check(int step, string name, string expected, string actual, bool pass, ref int passed, ref int failed)
{
    var status = pass ? "PASS" : "FAIL";
    var clr = pass ? ConsoleColor.Green : ConsoleColor.Red;
    // The step number is right-aligned to width 2, so steps 1 through 13 line up.
    Console.Write($"  Step {step,2}: ");
    ColorLabel($"[{status}]", clr);
    Console.Write($" {name}");
    if (!pass) Console.Write($" (expected: {expected}, got: {actual})");
    Console.WriteLine();
    if (pass) passed++; else failed++;
}

// Restores the previous foreground color after writing, so coloured labels do not tint the text
// that follows on the line.
static void ColorLabel(string text, ConsoleColor color)
{
    var prev = Console.ForegroundColor;
    Console.ForegroundColor = color;
    Console.Write(text);
    Console.ForegroundColor = prev;
}
