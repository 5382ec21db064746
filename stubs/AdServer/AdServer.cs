// Ad service stand-in: the game's real ad server can't be had, so this loopback HTTP server serves the ad/ folder for any host name, used as an HTTP proxy (http_proxy).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class AdServer
{
    public static string Root;

    static readonly object gate = new object();
    static TcpListener listener;
    static int port;

    public static string ProxyUrl { get { return "http://127.0.0.1:" + Start(); } }

    public static int Start()
    {
        lock (gate)
        {
            if (listener != null) return port;
            if (Root == null) Root = Path.Combine(AppContext.BaseDirectory, "ad");
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener l = listener;
            new Thread(() => { while (true) { TcpClient c; try { c = l.AcceptTcpClient(); } catch (Exception) { return; } Task.Run(() => Handle(c)); } }) { IsBackground = true, Name = "AdServer" }.Start();
            return port;
        }
    }

    static void Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream s = client.GetStream())
        {
            try
            {
                // Request line and headers, up to the blank line.
                var head = new StringBuilder();
                int b, last4 = 0;
                while (last4 != 0x0D0A0D0A && head.Length < 65536 && (b = s.ReadByte()) >= 0) { head.Append((char)b); last4 = (last4 << 8) | b; }
                string[] parts = head.ToString().Split('\r', '\n')[0].Split(' ');
                if (parts.Length < 2) { Reply(s, 400, "Bad Request", null, null, false); return; }
                string method = parts[0].ToUpperInvariant();
                if (method != "GET" && method != "HEAD") { Reply(s, 405, "Method Not Allowed", null, null, false); return; }
                string file = Resolve(parts[1]);
                if (file == null || !File.Exists(file)) { Reply(s, 404, "Not Found", null, null, false); return; }
                Reply(s, 200, "OK", ContentType(file), File.ReadAllBytes(file), method == "HEAD");
            }
            catch (Exception) { }
        }
    }

    // "http://any.host/ad/x/y.json?q" or "/ad/x/y.json?q" -> Root/x/y.json; null if unsafe.
    static string Resolve(string target)
    {
        string path = target;
        int scheme = path.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0) { int slash = path.IndexOf('/', scheme + 3); path = slash < 0 ? "/" : path.Substring(slash); }
        int q = path.IndexOfAny(new[] { '?', '#' });
        if (q >= 0) path = path.Substring(0, q);
        string[] segs = Uri.UnescapeDataString(path).Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (segs.Length < 2) return null;
        foreach (string seg in segs) if (seg == ".." || seg == ".") return null;
        string root = Path.GetFullPath(Root ?? Path.Combine(AppContext.BaseDirectory, "ad")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, string.Join(Path.DirectorySeparatorChar.ToString(), segs, 1, segs.Length - 1)));
        return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
    }

    static string ContentType(string file)
    {
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
            case ".json": return "application/json; charset=utf-8";
            case ".png": return "image/png";
            case ".jpg": case ".jpeg": return "image/jpeg";
            default: return "application/octet-stream";
        }
    }

    static void Reply(NetworkStream s, int code, string reason, string type, byte[] body, bool headOnly)
    {
        body = body ?? Encoding.ASCII.GetBytes(code + " " + reason + "\n");
        string head = "HTTP/1.1 " + code + " " + reason + "\r\nContent-Type: " + (type ?? "text/plain; charset=utf-8")
            + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        byte[] h = Encoding.ASCII.GetBytes(head);
        s.Write(h, 0, h.Length);
        if (!headOnly) s.Write(body, 0, body.Length);
        s.Flush();
    }
}
