using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The video server: serves the named files on 127.0.0.1 (HEAD too), 404 for others.
/// </summary>
sealed class Server : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    public readonly string URL = "http://127.0.0.1:" + FreePort() + "/";

    public Server(params string[] names)
    {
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
    /// A port that nothing listens on, until a Server takes it.
    /// </summary>
    public static int FreePort()
    {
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
            HttpListenerContext context;
            try
            {
                context = await this.listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            byte[] body;
            if (this.files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body))
            {
                context.Response.ContentLength64 = body.Length;
                if (context.Request.HttpMethod != "HEAD")
                {
                    await context.Response.OutputStream.WriteAsync(body);
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        this.listener.Stop();
    }
}
