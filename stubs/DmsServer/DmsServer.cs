// Stands in for the DMS web services that the app calls (see AppSettings in Config.cs and config.xml):
// - the OTA update root (https://overtheairupdates.example/): metadata `?version=&lastHash=` answered with
//   five lines (data hash, database URL, size, MD5, version) of the update database file, or an empty
//   answer when lastHash is already that data's hash; and the database download itself;
// - the provider statistics host (ProvStatsHost): `?p=&pr=&c=` answered OK and printed;
// - the image resizer (ImageURLPrefix): `?action=&image=` served from a folder by file name, 404 when absent.
// A plain HTTP/1.1 server on 127.0.0.1 that also takes proxy-form request lines (absolute URI), so that
// clients reach it unchanged through http_proxy=http://127.0.0.1:PORT. A CONNECT through it (https) ends
// here in TLS with the stand-in's own certificate for overtheairupdates.example (overtheairupdates.pfx, a
// test certificate; overtheairupdates.pem is what a device adds to its trust store).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace BelleRio.Stubs.DmsServer
{
    public class DmsServer
    {
        private readonly TcpListener _listener;
        private readonly string _databaseFile;
        private readonly string _imagesFolder;
        private readonly TextWriter _log;

        public static readonly string CertificatePem = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "overtheairupdates.pem");
        private static readonly X509Certificate2 Certificate = new X509Certificate2(Path.ChangeExtension(CertificatePem, "pfx"), "");

        public DmsServer(int port, string databaseFile, string imagesFolder, TextWriter log)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _databaseFile = Path.GetFullPath(databaseFile);
            _imagesFolder = imagesFolder;
            _log = TextWriter.Synchronized(log);
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await _listener.AcceptTcpClientAsync();
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    var ignored = Task.Run(() => Serve(client));
                }
            });
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    if (Serve(stream, "http") == "CONNECT")
                    {
                        var established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(established, 0, established.Length);
                        using (var tls = new SslStream(stream))
                        {
                            tls.AuthenticateAsServer(Certificate);
                            Serve(tls, "https");
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is AuthenticationException)
                {
                    _log.WriteLine("Connection dropped: {0}", ex.Message);
                }
            }
        }

        // Reads one request and answers it; a CONNECT is only logged, and its method returned.
        private string Serve(Stream stream, string scheme)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var requestLine = reader.ReadLine();
            string host = null;
            string header;
            while (!string.IsNullOrEmpty(header = reader.ReadLine()))
            {
                if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                {
                    host = header.Substring(5).Trim();
                }
            }
            if (requestLine == null)
            {
                return null;
            }

            var method = requestLine.Split(' ')[0];
            var target = requestLine.Split(' ')[1];
            if (method == "CONNECT")
            {
                _log.WriteLine("CONNECT {0}", target);
                return method;
            }
            // Origin form ("/path?query") takes the Host header; proxy form is an absolute URI.
            var uri = target.StartsWith("/")
                ? new Uri(scheme + "://" + (host ?? "127.0.0.1:" + Port) + target)
                : new Uri(target);
            _log.WriteLine("{0} {1}", method, uri);
            Answer(stream, uri);
            return method;
        }

        private void Answer(Stream stream, Uri uri)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);

            if (query["p"] != null && query["pr"] != null && query["c"] != null)
            {
                _log.WriteLine("STAT product={0} stat={1} channel={2}", query["p"], query["pr"], query["c"]);
                Write(stream, 200, "text/plain", Encoding.ASCII.GetBytes("OK"));
            }
            else if (query["image"] != null)
            {
                var image = Path.Combine(_imagesFolder, Path.GetFileName(query["image"]));
                if (File.Exists(image))
                {
                    Write(stream, 200, MimeMapping.GetMimeMapping(image), File.ReadAllBytes(image));
                }
                else
                {
                    Write(stream, 404, "text/plain", Encoding.ASCII.GetBytes("Not found"));
                }
            }
            else if (query["version"] != null)
            {
                Write(stream, 200, "text/plain", Encoding.UTF8.GetBytes(Metadata(uri, query["lastHash"])));
            }
            else if (uri.AbsolutePath == "/" + Path.GetFileName(_databaseFile))
            {
                Write(stream, 200, "application/octet-stream", File.ReadAllBytes(_databaseFile));
            }
            else
            {
                Write(stream, 404, "text/plain", Encoding.ASCII.GetBytes("Not found"));
            }
        }

        private string Metadata(Uri uri, string lastHash)
        {
            var data = File.ReadAllBytes(_databaseFile);
            var dataHash = Hex(SHA1.Create().ComputeHash(data));
            if (string.Equals(dataHash, lastHash, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            var written = File.GetLastWriteTimeUtc(_databaseFile);
            return string.Join("\r\n", new[]
            {
                dataHash,
                string.Format("{0}://{1}/{2}", uri.Scheme, uri.Authority, Path.GetFileName(_databaseFile)),
                data.Length.ToString(),
                Hex(MD5.Create().ComputeHash(data)),
                string.Format("{0}.{1}.{2}.{3}", written.Year, written.Month, written.Day, written.Hour * 100 + written.Minute)
            });
        }

        private static string Hex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
        }

        private static void Write(Stream stream, int status, string contentType, byte[] body)
        {
            var head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                status, status == 200 ? "OK" : "Not Found", contentType, body.Length);
            var headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
