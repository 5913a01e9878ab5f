// Stand-in for the online lookup service SquawkBox asks for registrations, types and routes
// (InternetLookup), and for the external IP address. A plain HTTP server on a loopback port that
// answers from a data file; the program reaches it through the standard http_proxy setting, so
// requests arrive as absolute-URI GETs. Anything it does not know gets an empty reply. It also
// serves the map service's stand-in script (map_stand_in.js beside it, if present) for the
// addresses of the Google scripts, for a browser pointed at it as its proxy.
//
//   LookupServer.exe DATA_FILE [PORT]      (PORT defaults to 8377)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class LookupServer
{
    static readonly Dictionary<string, string[]> Aircraft = new Dictionary<string, string[]>();
    static readonly Dictionary<string, string[]> Routes = new Dictionary<string, string[]>();

    static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: LookupServer.exe DATA_FILE [PORT]");
            Environment.Exit(2);
        }
        foreach (string line in File.ReadAllLines(args[0]))
        {
            string[] fields = line.Split('|');
            if (fields[0] == "A" && fields.Length == 4) Aircraft[fields[1].ToUpperInvariant()] = fields;
            if (fields[0] == "R" && fields.Length == 5) Routes[fields[1].ToUpperInvariant()] = fields;
        }
        int port = args.Length > 1 ? int.Parse(args[1]) : 8377;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Lookup stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(delegate() { Serve(client); }) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        try
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? string.Empty;
                string host = string.Empty, header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                {
                    if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = header.Substring(5).Trim();
                }
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                Uri uri = target.StartsWith("http") ? new Uri(target) : new Uri("http://" + host + target);
                string contentType = "text/plain";
                string body = Answer(uri, ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString(), ref contentType);
                Console.WriteLine(requestLine + " -> " + (body.Length > 60 ? body.Substring(0, 60) + "..." : body));
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + contentType + "\r\nContent-Length: " +
                                                      bytes.Length + "\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
        }
    }

    static string Answer(Uri uri, string clientAddress, ref string contentType)
    {
        Dictionary<string, string> query = new Dictionary<string, string>();
        foreach (string pair in uri.Query.TrimStart('?').Split('&'))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0) query[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
        }
        string key;
        string[] found;
        if (query.ContainsKey("usgetorgdst") && query.TryGetValue("fnumber", out key) && Routes.TryGetValue(key.ToUpperInvariant(), out found))
        {
            return found[1] + "," + found[2] + "," + found[3] + "," + found[4] + ",";
        }
        if (query.ContainsKey("usgetphoto") && query.TryGetValue("modes", out key) && Aircraft.TryGetValue(key.ToUpperInvariant(), out found))
        {
            return found[1] + ";;;" + found[3] + ";;;;" + found[2];
        }
        if (uri.AbsolutePath.StartsWith("/automation/"))
        {
            return clientAddress;
        }
        string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "map_stand_in.js");
        if ((uri.Host.EndsWith("google.com") && (uri.AbsolutePath == "/jsapi" || uri.AbsolutePath == "/maps/api/js")) && File.Exists(script))
        {
            contentType = "text/javascript";
            return File.ReadAllText(script);
        }
        return string.Empty;
    }
}
