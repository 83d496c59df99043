using System.Runtime.CompilerServices;

namespace TorraRa.Tests;

/// <summary>
/// Runs before any test: the tests keep the program's local data (settings, licence state, token
/// cache) in a folder of their own, and a licensing manager that a test does not point at the
/// stand-in reaches only a closed port of this machine.
/// </summary>
internal static class TestSetup
{
    public const string UnreachableServer = "http://127.0.0.1:9";

    [ModuleInitializer]
    internal static void Initialize()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("torrara-tests-").FullName);
        Environment.SetEnvironmentVariable("SYRIRIA_SERVER", UnreachableServer);
    }
}
