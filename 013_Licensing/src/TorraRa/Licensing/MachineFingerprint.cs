/*
 * Builds one identifier for the current machine by gathering platform-specific hardware or OS
 * identifiers into a string, hashing it with SHA-256 and returning 64 lowercase hex characters.
 * Current computes it once per process through Lazy. Failures reports which Windows sources could
 * not be read during that computation. A platform or source that yields nothing drops to the
 * machine name plus OS description. The result therefore changes whenever the set of readable
 * sources changes.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TorraRa.Licensing;

public static class MachineFingerprint
{
    private static readonly Lazy<string> current = new(Generate);
    private static readonly List<string> failures = [];

    public static string Current => current.Value;

    public static IReadOnlyList<string> Failures
    {
        get
        {
            // Forces the Lazy first, so the list describes the generation behind Current before it
            // is returned.
            _ = current.Value;
            return failures;
        }
    }

    public static string Generate()
    {
        // Calling Generate directly recomputes the hash and resets Failures, but it does not
        // change the value already cached in Current.
        failures.Clear();
        var input = GetRawIdentifiers();
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(input));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    private static string GetRawIdentifiers()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            return GetWindowsIdentifiers();

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            return GetLinuxIdentifiers();

        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            return GetMacIdentifiers();

        return GetFallbackIdentifiers();
    }

    [SupportedOSPlatform("windows")]
    private static string GetWindowsIdentifiers()
    {
        // Up to four parts, joined with "|" in fixed order: MachineGuid, baseboard serial,
        // processor id, ProductId. Sources that are empty or throw are skipped, which changes the
        // joined string and so the hash.
        var parts = new List<string>();

        try
        {
            var guid = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography",
                "MachineGuid",
                "");
            // GetValue returns the "" default when the value name is absent and null when the key
            // is absent; both are skipped.
            if (guid is string g && g.Length > 0)
                parts.Add(g);
        }
        catch (Exception ex)
        {
            AddFailure("MachineGuid (registry)", ex);
        }

        try
        {
            var board = QueryWmi("Win32_BaseBoard", "SerialNumber");
            if (board is { Length: > 0 }) parts.Add(board);
        }
        catch (Exception ex) { AddWmiFailure("Win32_BaseBoard.SerialNumber", ex); }

        try
        {
            var cpu = QueryWmi("Win32_Processor", "ProcessorId");
            if (cpu is { Length: > 0 }) parts.Add(cpu);
        }
        catch (Exception ex) { AddWmiFailure("Win32_Processor.ProcessorId", ex); }

        try
        {
            var pid = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                "ProductId",
                "");
            if (pid is string p && p.Length > 0)
                parts.Add(p);
        }
        catch (Exception ex)
        {
            AddFailure("ProductId (registry)", ex);
        }

        return parts.Count > 0 ? string.Join("|", parts) : GetFallbackIdentifiers();
    }

    private static void AddFailure(string identifier, Exception ex)
    {
        failures.Add($"{identifier}: {ex.GetType().Name}: {ex.Message}");
    }

    [SupportedOSPlatform("windows")]
    private static void AddWmiFailure(string identifier, Exception ex)
    {
        // The failure text also names the file System.Management was loaded from.
        var loadedFrom = typeof(System.Management.ManagementObjectSearcher).Assembly.Location;
        failures.Add($"{identifier}: {ex.GetType().Name}: {ex.Message} (System.Management loaded from {loadedFrom})");
    }

    [SupportedOSPlatform("windows")]
    private static string? QueryWmi(string className, string property)
    {
        // Only the first returned instance is used, and its value is trimmed. The result is null
        // when the query returns no rows or the property is null.
        using var searcher = new System.Management.ManagementObjectSearcher($"SELECT {property} FROM {className}");
        foreach (System.Management.ManagementBaseObject mo in searcher.Get())
        {
            return mo[property]?.ToString()?.Trim();
        }
        return null;
    }

    private static string GetLinuxIdentifiers()
    {
        try
        {
            // An existing /etc/machine-id is used on its own, trimmed. A missing file or a read
            // error drops to the fallback.
            if (File.Exists("/etc/machine-id"))
                return File.ReadAllText("/etc/machine-id").Trim();
        }
        catch { }

        return GetFallbackIdentifiers();
    }

    private static string GetMacIdentifiers()
    {
        try
        {
            // Runs ioreg and scans its output line by line; failing to start the tool or to find a
            // value drops to the fallback.
            var output = RunCommand("ioreg", "-rd1 -c IOPlatformExpertDevice");
            foreach (var line in output.Split('\n'))
            {
                if (line.Contains("IOPlatformSerialNumber"))
                {
                    // 22 is the length of "IOPlatformSerialNumber", so the search for a quote
                    // starts just after the key name. The text between that quote and the next one
                    // is returned.
                    var start = line.IndexOf('"', line.IndexOf("IOPlatformSerialNumber") + 22);
                    if (start >= 0)
                    {
                        var end = line.IndexOf('"', start + 1);
                        if (end > start)
                            return line.Substring(start + 1, end - start - 1);
                    }
                }
            }
        }
        catch { }

        return GetFallbackIdentifiers();
    }

    /// <summary>
    /// Both values can change with a machine rename or an OS update, which changes the fingerprint.
    /// </summary>
    private static string GetFallbackIdentifiers() =>
        Environment.MachineName + "|" + RuntimeInformation.OSDescription;

    private static string RunCommand(string command, string arguments)
    {
        var psi = new ProcessStartInfo
        {
            FileName = command,
            Arguments = arguments,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            CreateNoWindow = true
        };

        using var proc = Process.Start(psi)!;
        // All output is read before WaitForExit, so a full output pipe cannot block the child. If
        // Process.Start returns null, the access here throws and the caller's catch handles it.
        var output = proc.StandardOutput.ReadToEnd();
        proc.WaitForExit();
        return output;
    }
}
