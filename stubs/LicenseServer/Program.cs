// Stand-in for the licensing server: every call is refused, nothing is granted. Usage: LicenseServer <port>
using LicenseServer;

if (args.Length < 1 || !int.TryParse(args[0], out var port) || port is < 1 or > 65535)
{
    Console.Error.WriteLine("Usage: LicenseServer <port>   (listens on http://127.0.0.1:<port>, refuses every call)");
    return 1;
}

using var server = new RefusingLicenseServer(port, Console.Out);
Console.WriteLine($"Licence-server stand-in listening on {server.Url} - every call is refused. Ctrl+C stops it.");

var stop = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
await stop.Task;
return 0;
