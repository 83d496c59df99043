/*
 * Builds a per-machine identifier by gathering platform-specific hardware or OS identifiers into
 * one string, hashing it with SHA-256 and returning lowercase hex. Windows combines registry and
 * WMI values, Linux reads /etc/machine-id, and macOS parses the platform serial from ioreg output;
 * each of these falls back to machine name plus OS description when it finds nothing or fails, as
 * do other platforms. Current computes the value once per process and every later read returns it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TorraRa.Licensing;

/// <summary>
/// Generates a stable hardware fingerprint by combining Windows Machine GUID,
/// baseboard serial, and CPU ID, then SHA-256 hashing them.
/// </summary>
public static class MachineFingerprint
{
    /// <summary>
    /// Stable fingerprint for the lifetime of the process — generated once on first access, then reused.
    /// </summary>
    public static string Current => current.Value;

    /// <summary>
    /// Generate a 64-character lowercase hex fingerprint from the first available hardware identifiers.
    /// </summary>
    public static string Generate()
    {
        var raw = GetRawIdentifiers();
        // SHA-256 yields 32 bytes, hex-encoded to 64 characters; ToHexString produces uppercase,
        // hence the lowercasing.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(raw));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    /// <summary>
    /// Lazy's default thread-safe mode runs Generate once even when several threads read Current at
    /// the same time.
    /// </summary>
    private static readonly Lazy<string> current = new(Generate);

    private static string GetRawIdentifiers()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return GetWindowsIdentifiers();
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) return GetLinuxIdentifiers();
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return GetMacIdentifiers();
        return GetFallbackIdentifiers();
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static string GetWindowsIdentifiers()
    {
        // Parts are appended in a fixed order and missing ones are skipped, so the raw string
        // depends on which sources answered: only GUID "g" and CPU "c" give "g|c", a different
        // hash than all four.
        var parts = new List<string>();

        try
        {
            // GetValue returns null when the key is absent, and the as/?? chain turns that, or a
            // non-string value, into an empty string that is then skipped.
            var machineGuid = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography",
                "MachineGuid", "") as string ?? "";
            if (machineGuid.Length > 0) parts.Add(machineGuid);
        }
        catch { }

        try
        {
            var result = QueryWmi("Win32_BaseBoard", "SerialNumber");
            if (result is not null && result.Length > 0) parts.Add(result);
        }
        catch { }

        try
        {
            var result = QueryWmi("Win32_Processor", "ProcessorId");
            if (result is not null && result.Length > 0) parts.Add(result);
        }
        catch { }

        try
        {
            var productId = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                "ProductId", "") as string ?? "";
            if (productId.Length > 0) parts.Add(productId);
        }
        catch { }

        // The fallback is used only when every source failed or was empty.
        if (parts.Count == 0)
            return GetFallbackIdentifiers();

        return string.Join("|", parts);
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static string? QueryWmi(string className, string property)
    {
        using var searcher = new ManagementObjectSearcher(
            "SELECT " + property + " FROM " + className);
        // Returns the first WMI object's property, trimmed; no objects yields null.
        foreach (var obj in searcher.Get())
            return obj[property]?.ToString()?.Trim();
        return null;
    }

    private static string GetLinuxIdentifiers()
    {
        try
        {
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
            var result = RunCommand("ioreg", "-rd1 -c IOPlatformExpertDevice");
            // Scans the output line by line; the first line naming the serial-number key that
            // yields a pair of quotes returns the text between them, otherwise the fallback is
            // used.
            foreach (var line in result.Split('\n'))
            {
                if (line.Contains("IOPlatformSerialNumber"))
                {
                    var start = line.IndexOf('"', line.IndexOf("IOPlatformSerialNumber") + 22);
                    if (start >= 0)
                    {
                        var end = line.IndexOf('"', start + 1);
                        if (end > start) return line.Substring(start + 1, end - start - 1);
                    }
                }
            }
        }
        catch { }

        return GetFallbackIdentifiers();
    }

    private static string GetFallbackIdentifiers()
        => Environment.MachineName + "|" + RuntimeInformation.OSDescription;

    private static string RunCommand(string command, string arguments)
    {
        var psi = new ProcessStartInfo
        {
            FileName = command,
            Arguments = arguments,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            CreateNoWindow = true,
        };

        // If the command cannot be started, the exception reaches the caller's catch, which falls
        // back.
        using var proc = Process.Start(psi)!;
        // Output is read to the end before waiting, so a child that fills the redirected pipe
        // cannot block while this side waits for it to exit.
        var output = proc.StandardOutput.ReadToEnd();
        proc.WaitForExit();
        return output;
    }
}
