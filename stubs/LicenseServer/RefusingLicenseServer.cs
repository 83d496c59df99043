// Stand-in for the licensing server (the real one cannot be had here). It answers every call with
// a refusal, in the JSON that LicensingClient reads, the public-key request included; it never
// grants a licence, never issues a key or a token. It listens on 127.0.0.1 only.
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

namespace LicenseServer;

public sealed class RefusingLicenseServer : IDisposable
{
    public const string RefusedStatus = "Refused";

    private readonly HttpListener _listener = new();
    private readonly Task _loop;
    private readonly TextWriter? _log;

    public RefusingLicenseServer(int port, TextWriter? log = null)
    {
        Port = port;
        _log = log;
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        _loop = Task.Run(ServeAsync);
    }

    public int Port { get; }

    public string Url => $"http://127.0.0.1:{Port}";

    /// <summary>
    /// A port on 127.0.0.1 that is free at the time of the call.
    /// </summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; } // stopped

            try { Refuse(context); }
            catch (Exception ex) { _log?.WriteLine($"error answering {context.Request.Url}: {ex.Message}"); }
        }
    }

    private void Refuse(HttpListenerContext context)
    {
        var request = context.Request;
        _log?.WriteLine($"{request.HttpMethod} {request.Url?.AbsolutePath} -> {RefusedStatus}");

        // The shape of LicensingClient's LicenseResponse: status and message, never a token or key.
        var body = JsonSerializer.SerializeToUtf8Bytes(new
        {
            status = RefusedStatus,
            message = $"Refused by the licence-server stand-in: {request.HttpMethod} {request.Url?.AbsolutePath} is not granted."
        });

        var response = context.Response;
        response.StatusCode = (int)HttpStatusCode.Forbidden;
        response.ContentType = "application/json";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body);
        response.Close();
    }

    public void Dispose()
    {
        _listener.Stop();
        _listener.Close();
        try { _loop.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
    }
}
