// Stands in for the game's servers: the HTTP side (account endpoint, pay and voice addresses, file server) and the game socket.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>A minimal HTTP/1.1 server on 127.0.0.1: one request per connection.
    /// GET ...?content=&lt;url-encoded JSON&gt; is the account endpoint; /files/ is the file server.</summary>
    sealed class HttpSide
    {
        readonly GameServerHost mHost;
        readonly TcpListener mListener;
        byte[] mZip;

        public int Port => ((IPEndPoint)mListener.LocalEndpoint).Port;

        public HttpSide(GameServerHost host, int port)
        {
            mHost = host;
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            _ = AcceptLoop();
        }

        public void Stop() => mListener.Stop();

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await mListener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 15000;
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null) return;
                    string[] lines = head.Split("\r\n");
                    string[] first = lines[0].Split(' ');
                    if (first.Length < 2) return;
                    string range = null;
                    int length = 0;
                    foreach (string line in lines)
                    {
                        int colon = line.IndexOf(':');
                        if (colon <= 0) continue;
                        string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                        string value = line.Substring(colon + 1).Trim();
                        if (name == "range") range = value;
                        if (name == "content-length") int.TryParse(value, out length);
                    }
                    byte[] body = new byte[0];
                    if (length > 0 && length < (16 << 20))
                    {
                        body = new byte[length];
                        int read = 0;
                        while (read < length)
                        {
                            int n = stream.Read(body, read, length - read);
                            if (n <= 0) break;
                            read += n;
                        }
                    }
                    Respond(stream, first[0], first[1], range, body);
                }
                catch (Exception e)
                {
                    mHost.Log("http: " + e.Message);
                }
            }
        }

        static string ReadHead(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length > 65536) return null;
                if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n") return sb.ToString(0, sb.Length - 4);
            }
            return null;
        }

        void Respond(Stream stream, string method, string target, string range, byte[] body)
        {
            string path = target;
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            if (path == "/voice")
            {
                Voice(stream, target, body);
                return;
            }
            // The pay address: no payment reaches this stand-in, so every receipt, whatever it carries, is refused as unpaid ("1").
            if (path == "/pay")
            {
                mHost.Log("pay: receipt refused as unpaid");
                Write(stream, 200, "OK", "text/plain", Encoding.UTF8.GetBytes("1"), null);
                return;
            }
            int contentAt = target.IndexOf("content=", StringComparison.Ordinal);
            if (contentAt >= 0)
            {
                // WWW.EscapeURL form: '+' is a space, %xx are UTF-8 bytes.
                string text = Uri.UnescapeDataString(target.Substring(contentAt + 8).Replace('+', ' '));
                Req r = null;
                try { r = Handlers.Parse(text, mHost, null); }
                catch (Exception e) { mHost.Log("account: bad request: " + e.Message); }
                if (r == null)
                {
                    Write(stream, 400, "Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad request"), null);
                    return;
                }
                bool secret = r.Msg == SERVERMESSAGE.G_ACCOUNT_LOGIN || r.Msg == SERVERMESSAGE.G_LOGIN_CREATE || r.Msg == SERVERMESSAGE.G_ACCOUNT_PWD_UPDATE;
                mHost.Log(string.Format("http {0} ({1}) {2}", r.Msg, (int)r.Msg, secret ? "account " + r.A("a") : r.Args.ToJsonString()));
                JsonObject reply = Handlers.Envelope(r.Msg, Handlers.Result(r));
                Write(stream, 200, "OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(J.Text(reply)), null);
                return;
            }
            if (path.StartsWith("/files/", StringComparison.Ordinal))
            {
                byte[] data = FileData(Uri.UnescapeDataString(path.Substring(7)), out string type);
                if (data != null)
                {
                    WriteRange(stream, data, type, range, method == "HEAD");
                    return;
                }
            }
            Write(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"), null);
        }

        /// <summary>The voice address. A clip posted (G_RADIO_VOICE_SEND): a 300-byte head "content=radio&amp;json=" and the
        /// fields joined by '_' (module, server id, role id, version, server index, platform, account, chat tab, receiver's
        /// name, seconds, seconds), the clip from the head's last byte on and a zero byte after it; the reply is the
        /// envelope. A clip fetched (G_RADIO_VOICE_GET, "?content=radio&amp;json={..}"): the reply is its bytes.</summary>
        void Voice(Stream stream, string target, byte[] body)
        {
            Req r = null;
            if (body.Length > 300)
            {
                string head = Encoding.UTF8.GetString(body, 0, 300).TrimEnd('\0');
                string[] f = head.Substring(head.IndexOf("json=", StringComparison.Ordinal) + 5).Split('_');
                if (f.Length >= 11)
                    r = new Req { Msg = SERVERMESSAGE.G_RADIO_VOICE_SEND, Host = mHost, Env = J.O("rd", f[2], "sd", f[1], "ld", f[4]),
                        Args = J.O("a", f[7], "b", string.Join("_", f[8..^2]), "c", f[f.Length - 1]), Body = body[299..^1] };
            }
            else
            {
                int contentAt = target.IndexOf("content=", StringComparison.Ordinal);
                try { r = contentAt < 0 ? null : Handlers.Parse(Uri.UnescapeDataString(target.Substring(contentAt + 8).Replace('+', ' ')), mHost, null); }
                catch (Exception e) { mHost.Log("voice: bad request: " + e.Message); }
            }
            if (r == null || (r.Msg != SERVERMESSAGE.G_RADIO_VOICE_SEND && r.Msg != SERVERMESSAGE.G_RADIO_VOICE_GET))
            {
                Write(stream, 400, "Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad request"), null);
                return;
            }
            mHost.Log(string.Format("voice {0} ({1}) {2}", r.Msg, (int)r.Msg, r.Args.ToJsonString()));
            JsonObject reply = Handlers.Result(r);
            if (r.Msg == SERVERMESSAGE.G_RADIO_VOICE_SEND)
                Write(stream, 200, "OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(J.Text(Handlers.Envelope(r.Msg, reply))), null);
            else if (r.Cd == "0")
                Write(stream, 200, "OK", "application/octet-stream", Convert.FromBase64String(reply["da"].S("a")), null);
            else
                Write(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes(r.Dt), null);
        }

        /// <summary>The file server. "&lt;platform&gt;/&lt;channel&gt;/v&lt;version&gt;/XML.php" answers
        /// "&lt;url of the package xml&gt;#&lt;version&gt;#&lt;resVer&gt;"; the GTGamePackage.xml beside it lists
        /// the resource zip (Res.zip, made at start) with its md5 and size.</summary>
        byte[] FileData(string rel, out string type)
        {
            type = "application/octet-stream";
            string dir = rel.Contains('/') ? rel.Substring(0, rel.LastIndexOf('/') + 1) : "";
            string name = rel.Substring(dir.Length);
            string[] parts = dir.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string platform = parts.Length > 0 ? parts[0] : "Android";
            string channel = parts.Length > 1 ? parts[1] : "";
            string version = parts.Length > 2 && parts[2].StartsWith("v") ? parts[2].Substring(1) : "1.0.0";
            int resVer;
            lock (mHost.State.Sync) resVer = mHost.State.Config("files").I("resVer", 1);
            byte[] zip = Zip(resVer);
            if (name == "XML.php")
            {
                type = "text/plain; charset=utf-8";
                string xmlUrl = mHost.FilesUrl + dir + "GTGamePackage.xml";
                return Encoding.UTF8.GetBytes(string.Format("{0}#{1}#{2}", xmlUrl, version, resVer));
            }
            if (name == "GTGamePackage.xml")
            {
                type = "text/xml; charset=utf-8";
                string md5 = Convert.ToHexString(MD5.HashData(zip)).ToLowerInvariant();
                string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                    $"<GTGamePackage webRoot=\"{mHost.FilesUrl}\">\n  <assetbundles />\n" +
                    $"  <zip version=\"{resVer}\" url=\"{mHost.FilesUrl}{dir}Res.zip\" md5=\"{md5}\" size=\"{zip.Length}\" forceUpdate=\"false\" downloaded=\"false\" />\n" +
                    $"  <program system=\"{(platform == "IOS" ? "IOS" : platform == "PC" ? "Win32" : "Android")}\" platform=\"{platform}\" channel=\"{channel}\" version=\"{version}\" url=\"\" md5=\"\" size=\"0\" forceUpdate=\"false\" downloaded=\"false\" resVer=\"{resVer}\" />\n" +
                    "</GTGamePackage>\n";
                return Encoding.UTF8.GetBytes(xml);
            }
            if (name == "Res.zip") return zip;
            return null;
        }

        /// <summary>The resource pack: a "Res/" folder holding the resource version.</summary>
        byte[] Zip(int resVer)
        {
            byte[] zip = mZip;
            if (zip != null) return zip;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    archive.CreateEntry("Res/");
                    ZipArchiveEntry entry = archive.CreateEntry("Res/version.txt");
                    using (StreamWriter w = new StreamWriter(entry.Open())) w.Write(resVer.ToString(CultureInfo.InvariantCulture));
                }
                mZip = ms.ToArray();
            }
            return mZip;
        }

        /// <summary>Honours "Range: bytes=a-b" (206 with Content-Range, as GTFileDownloader needs).</summary>
        static void WriteRange(Stream stream, byte[] data, string type, string range, bool headOnly)
        {
            if (range == null || !range.StartsWith("bytes=", StringComparison.OrdinalIgnoreCase))
            {
                Write(stream, 200, "OK", type, headOnly ? Array.Empty<byte>() : data, null, data.Length);
                return;
            }
            // Only the first range in a comma-separated list is served, and as a single 206 part;
            // HTTP lets a client ask for several ranges, and a server may answer them together as
            // one multipart/byteranges response.
            string[] se = range.Substring(6).Split(',')[0].Split('-');
            long begin = 0, end = data.Length - 1;
            if (se[0].Length > 0) long.TryParse(se[0], out begin);
            else if (se.Length > 1 && long.TryParse(se[1], out long suffix)) begin = Math.Max(0, data.Length - suffix);
            if (se[0].Length > 0 && se.Length > 1 && se[1].Length > 0 && long.TryParse(se[1], out long e)) end = Math.Min(e, data.Length - 1);
            if (begin >= data.Length || begin > end)
            {
                Write(stream, 416, "Range Not Satisfiable", "text/plain", Array.Empty<byte>(), "bytes */" + data.Length);
                return;
            }
            byte[] part = new byte[end - begin + 1];
            Array.Copy(data, begin, part, 0, part.Length);
            Write(stream, 206, "Partial Content", type, headOnly ? Array.Empty<byte>() : part,
                string.Format("bytes {0}-{1}/{2}", begin, end, data.Length), part.Length);
        }

        static void Write(Stream stream, int code, string reason, string type, byte[] body, string contentRange, long length = -1)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(code).Append(' ').Append(reason).Append("\r\n");
            sb.Append("Content-Type: ").Append(type).Append("\r\n");
            sb.Append("Content-Length: ").Append(length >= 0 ? length : body.Length).Append("\r\n");
            sb.Append("Accept-Ranges: bytes\r\n");
            if (contentRange != null) sb.Append("Content-Range: ").Append(contentRange).Append("\r\n");
            sb.Append("Connection: close\r\n\r\n");
            byte[] headBytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }

    /// <summary>One game-socket connection. Frames (big-endian): u32 N = 2 + body length,
    /// i16 protocol id, body. 10001 registers "serverIndex_accountId"; 10000 carries php JSON.</summary>
    public sealed class Session
    {
        const short PROTO_PHP = 10000;
        const short PROTO_REGISTER = 10001;

        readonly TcpClient mClient;
        readonly NetworkStream mStream;
        readonly object mWriteLock = new object();
        readonly GameServerHost mHost;

        public long AccountId;
        public int ServerIndex;
        public long RoleId;

        internal Session(GameServerHost host, TcpClient client)
        {
            mHost = host;
            mClient = client;
            mClient.NoDelay = true;
            mStream = client.GetStream();
        }

        internal void Run()
        {
            byte[] head = new byte[4];
            try
            {
                while (ReadAll(head, 4))
                {
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 2 || length > (16 << 20)) break;
                    byte[] frame = new byte[length];
                    if (!ReadAll(frame, length)) break;
                    short proto = (short)((frame[0] << 8) | frame[1]);
                    string body = Encoding.UTF8.GetString(frame, 2, length - 2);
                    if (proto == PROTO_REGISTER) Register(body);
                    else if (proto == PROTO_PHP) Php(body);
                    else mHost.Log("socket: ignored protocol " + proto);
                }
            }
            catch (Exception e)
            {
                mHost.Log("socket: " + e.Message);
            }
            Close();
        }

        void Register(string id)
        {
            string[] parts = id.Trim().Split('_');
            if (parts.Length >= 2)
            {
                int.TryParse(parts[0], out ServerIndex);
                long.TryParse(parts[1], out AccountId);
            }
            mHost.Log(string.Format("socket: registered server {0} account {1}", ServerIndex, AccountId));
        }

        void Php(string body)
        {
            Req r;
            try { r = Handlers.Parse(Uri.UnescapeDataString(body), mHost, this); }
            catch (Exception e)
            {
                mHost.Log("socket: bad request: " + e.Message);
                return;
            }
            if (r == null) return;
            mHost.Log(string.Format("socket {0} ({1}) {2}", r.Msg, (int)r.Msg, r.Args.ToJsonString()));
            Send(r.Msg, Handlers.Result(r));
        }

        /// <summary>Sends {"bid":"00","sid":..,"json":..}.</summary>
        public void Send(SERVERMESSAGE msg, JsonNode json) => SendRaw(Handlers.Envelope(msg, json));

        /// <summary>Pushes messages in one G_MSG_SEND batch ("b" holds each one's data, Base64).</summary>
        public void Push(params (SERVERMESSAGE msg, JsonNode da)[] items)
        {
            JsonArray list = new JsonArray();
            foreach ((SERVERMESSAGE msg, JsonNode da) in items) list.Add(Handlers.BatchEntry(msg, da));
            Send(SERVERMESSAGE.G_MSG_SEND, J.O("st", J.O("cd", "0", "dt", ""), "da", list));
        }

        /// <summary>Tells the client it was logged out from elsewhere (bid "10").</summary>
        public void ForceOffline() => SendRaw(J.O("bid", "10", "sid", (int)SERVERMESSAGE.G_ROLE_FORCE_OFFLINE, "json", new JsonObject()));

        void SendRaw(JsonObject envelope)
        {
            byte[] body = Encoding.UTF8.GetBytes(J.Text(envelope));
            byte[] frame = new byte[body.Length + 6];
            int length = body.Length + 2;
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            frame[4] = (byte)(PROTO_PHP >> 8);
            frame[5] = unchecked((byte)PROTO_PHP);
            Buffer.BlockCopy(body, 0, frame, 6, body.Length);
            try
            {
                lock (mWriteLock) mStream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                mHost.Log("socket: send failed: " + e.Message);
            }
        }

        bool ReadAll(byte[] buffer, int size)
        {
            int offset = 0;
            while (offset < size)
            {
                int n = mStream.Read(buffer, offset, size - offset);
                if (n <= 0) return false;
                offset += n;
            }
            return true;
        }

        internal void Close()
        {
            mHost.Sessions.TryRemove(this, out _);
            try { mClient.Close(); } catch (Exception) { }
        }
    }

    sealed class SocketSide
    {
        readonly GameServerHost mHost;
        readonly TcpListener mListener;

        public int Port => ((IPEndPoint)mListener.LocalEndpoint).Port;

        public SocketSide(GameServerHost host, int port)
        {
            mHost = host;
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Thread t = new Thread(Accept) { IsBackground = true, Name = "GameSocket" };
            t.Start();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = mListener.AcceptTcpClient(); }
                catch (Exception) { return; }
                Session s = new Session(mHost, client);
                mHost.Sessions[s] = true;
                Thread t = new Thread(s.Run) { IsBackground = true, Name = "GameSession" };
                t.Start();
            }
        }

        public void Stop()
        {
            mListener.Stop();
            foreach (Session s in mHost.Sessions.Keys) s.Close();
        }
    }
}
