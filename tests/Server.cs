/*
 * Serves in-memory files over HttpListener on a loopback port chosen by FreePort. The constructor
 * fills each named file with random bytes, starts listening and runs Serve in the background.
 * Serve hands each request to Answer on its own task, so a held download doesn't block HEAD
 * requests or other files. Answer matches the URL path, minus its leading slash, against the file
 * names. For GET it waits while hold is set and then writes the body. HEAD gets only the length.
 * Dispose clears hold before stopping, so waiting answers can finish.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The video server: serves the named files on 127.0.0.1 (HEAD too), 404 for others.
/// </summary>
sealed class Server : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
    public readonly string URL = Nowhere();
    /// <summary>
    /// While set, file bodies are held back, so a download stays in progress.
    /// </summary>
    public volatile bool hold = false;

    public Server(params string[] names)
    {
        // Seeding with the name count gives the same sizes and bytes whenever the same number of
        // files is asked for. Each size is 50000 plus 0 to 49999.
        Random random = new Random(names.Length);
        foreach (string name in names)
        {
            this.files[name] = new byte[50000 + random.Next(50000)];
            random.NextBytes(this.files[name]);
        }
        this.listener.Prefixes.Add(this.URL);
        this.listener.Start();
        Task.Run(this.Serve);
    }

    /// <summary>
    /// The URL of a server that isn't there.
    /// </summary>
    public static string Nowhere()
    {
        // Only the port is reserved here. Nothing answers on it unless a Server is built with this
        // URL.
        return "http://127.0.0.1:" + FreePort() + "/";
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick a free port, which is read back and released for the listener to
        // take.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task Serve()
    {
        while (this.listener.IsListening)
        {
            try
            {
                HttpListenerContext context = await this.listener.GetContextAsync();
                Task.Run(() => this.Answer(context));
            }
            catch (Exception)
            {
                // Any failure, including the one raised when Dispose stops the listener mid-wait,
                // ends the accept loop.
                return;
            }
        }
    }

    private async Task Answer(HttpListenerContext context)
    {
        byte[] body;
        if (this.files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body))
        {
            // The length is set before the hold, so a HEAD request learns the size even while
            // bodies are held back.
            context.Response.ContentLength64 = body.Length;
            while (this.hold && context.Request.HttpMethod != "HEAD")
            {
                await Task.Delay(10);
            }
            if (context.Request.HttpMethod != "HEAD")
            {
                await context.Response.OutputStream.WriteAsync(body);
            }
        }
        else
        {
            // Unknown paths get a 404 with an empty body when the response is closed below.
            context.Response.StatusCode = 404;
        }
        context.Response.Close();
    }

    public void Dispose()
    {
        // Clearing hold first lets Answer tasks stuck in their delay loop leave it before the
        // listener goes away.
        this.hold = false;
        this.listener.Stop();
    }
}
