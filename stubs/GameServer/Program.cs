// Stand-in for the game's web server: the PHP scripts that the title screen (TitleEvent.cs, host
// "http://game-server.example/") and the ranking window (Ranking.cs, host
// "http://rankserver.example/") post to. A small HTTP/1.1 server on 127.0.0.1 that the game
// reaches as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so requests arrive in proxy form
// ("POST http://game-server.example/login.php HTTP/1.1"); plain origin form ("POST /login.php")
// is accepted too. Both hosts (any Host) share one store of players.
//
//   dotnet run --project stubs/GameServer -- [port] [data-file]
//   port 8080 by default, 0 picks a free one; prints "GameServer listening on 127.0.0.1:PORT".
//   data-file (optional): the players are loaded from it at start and written to it on each change;
//   without it they are kept in memory only.
//
// Scripts (the path's last part; form fields from an application/x-www-form-urlencoded or
// multipart/form-data body, or from the query string):
//   record.php   name            existing name -> "login alerdy exists"; else stores the player
//                                (gold 0, empty comment) -> "Succesfully Recording"
//   login.php    name            unknown name  -> "Inconnect login or password";
//                                known         -> "Succesfully login"
//   insirir.php  name value coment   stores the player's gold (value) and comment, adding the
//                                player if unknown -> "insert ok"
//   Ranking.php                  every player as flat triples "name,gold,comment,name,gold,..."
//                                (no trailing comma), highest gold first, equal gold in the order
//                                the players were added. Ranking.cs splits the reply on ',', so a
//                                ',' inside a name or comment is sent as a space.
// An empty or missing name gets "name missing" from record.php, login.php and insirir.php.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class PlayerRecord
    {
        public string name { get; set; }
        public long gold { get; set; }
        public string comment { get; set; }
    }

    // The players, in the order they were added. Every access holds the lock.
    public class PlayerStore
    {
        List<PlayerRecord> players = new List<PlayerRecord>();
        string dataFile;
        object sync = new object();

        public PlayerStore(string dataFile)
        {
            this.dataFile = dataFile;
            if (dataFile != null && File.Exists(dataFile))
            {
                string json = File.ReadAllText(dataFile, Encoding.UTF8);
                List<PlayerRecord> loaded = JsonSerializer.Deserialize<List<PlayerRecord>>(json);
                if (loaded != null)
                {
                    for (int i = 0; i < loaded.Count; i++)
                    {
                        if (loaded[i] != null && loaded[i].name != null)
                        {
                            if (loaded[i].comment == null)
                            {
                                loaded[i].comment = "";
                            }
                            players.Add(loaded[i]);
                        }
                    }
                }
            }
        }

        public int Count
        {
            get { lock (sync) { return players.Count; } }
        }

        PlayerRecord Find(string name)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].name == name)
                {
                    return players[i];
                }
            }
            return null;
        }

        public bool Exists(string name)
        {
            lock (sync)
            {
                return Find(name) != null;
            }
        }

        /// Adds a player with gold 0 and no comment; false when the name is taken.
        public bool Add(string name)
        {
            lock (sync)
            {
                if (Find(name) != null)
                {
                    return false;
                }
                PlayerRecord record = new PlayerRecord();
                record.name = name;
                record.gold = 0;
                record.comment = "";
                players.Add(record);
                Write();
                return true;
            }
        }

        /// Sets gold and/or comment (a null argument keeps the old value), adding the player if new.
        public void Update(string name, long? gold, string comment)
        {
            lock (sync)
            {
                PlayerRecord record = Find(name);
                if (record == null)
                {
                    record = new PlayerRecord();
                    record.name = name;
                    record.gold = 0;
                    record.comment = "";
                    players.Add(record);
                }
                if (gold.HasValue)
                {
                    record.gold = gold.Value;
                }
                if (comment != null)
                {
                    record.comment = comment;
                }
                Write();
            }
        }

        /// The players, highest gold first; equal gold keeps the order they were added in.
        public List<PlayerRecord> Ranked()
        {
            lock (sync)
            {
                List<PlayerRecord> list = new List<PlayerRecord>();
                // Insertion sort: stable, and the lists are small.
                for (int i = 0; i < players.Count; i++)
                {
                    PlayerRecord copy = new PlayerRecord();
                    copy.name = players[i].name;
                    copy.gold = players[i].gold;
                    copy.comment = players[i].comment;
                    int at = list.Count;
                    while (at > 0 && list[at - 1].gold < copy.gold)
                    {
                        at--;
                    }
                    list.Insert(at, copy);
                }
                return list;
            }
        }

        void Write()
        {
            if (dataFile == null)
            {
                return;
            }
            string json = JsonSerializer.Serialize(players);
            string temp = dataFile + ".tmp";
            File.WriteAllText(temp, json, new UTF8Encoding(false));
            File.Move(temp, dataFile, true);
        }
    }

    public class HttpRequest
    {
        public string method;
        public string target;
        public string host;
        public string path;
        public string query;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] body = new byte[0];
    }

    public static class Program
    {
        const int MaxHeaderBytes = 64 * 1024;
        const int MaxBodyBytes = 4 * 1024 * 1024;

        static PlayerStore store;

        public static int Main(string[] args)
        {
            int port = 8080;
            if (args.Length > 0)
            {
                if (!int.TryParse(args[0], out port) || port < 0 || port > 65535)
                {
                    Console.Error.WriteLine("usage: GameServer [port] [data-file]");
                    return 2;
                }
            }
            string dataFile = args.Length > 1 ? args[1] : null;

            store = new PlayerStore(dataFile);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            int actualPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine("GameServer listening on 127.0.0.1:" + actualPort);

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(HandleClient);
                thread.IsBackground = true;
                thread.Start(client);
            }
        }

        static void HandleClient(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                client.ReceiveTimeout = 15000;
                client.SendTimeout = 15000;
                NetworkStream stream = client.GetStream();
                HttpRequest request;
                string error;
                request = ReadRequest(stream, out error);
                if (request == null)
                {
                    if (error != null)
                    {
                        WriteResponse(stream, 400, "Bad Request", error);
                    }
                    return;
                }

                int status;
                string reason;
                string reply = Dispatch(request, out status, out reason);
                WriteResponse(stream, status, reason, reply);
                Console.WriteLine(request.method + " " + request.host + request.path + " -> " + status);
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e);
            }
            finally
            {
                client.Close();
            }
        }

        static string Dispatch(HttpRequest request, out int status, out string reason)
        {
            status = 200;
            reason = "OK";

            if (request.method == "CONNECT")
            {
                status = 501;
                reason = "Not Implemented";
                return "CONNECT is not supported";
            }

            string script = request.path;
            int slash = script.LastIndexOf('/');
            if (slash >= 0)
            {
                script = script.Substring(slash + 1);
            }

            Dictionary<string, string> fields = ReadFields(request);
            string name;
            fields.TryGetValue("name", out name);

            if (string.Equals(script, "record.php", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(name))
                {
                    return "name missing";
                }
                if (!store.Add(name))
                {
                    return "login alerdy exists";
                }
                return "Succesfully Recording";
            }
            if (string.Equals(script, "login.php", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(name))
                {
                    return "name missing";
                }
                if (!store.Exists(name))
                {
                    return "Inconnect login or password";
                }
                return "Succesfully login";
            }
            if (string.Equals(script, "insirir.php", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(name))
                {
                    return "name missing";
                }
                long? gold = null;
                string value;
                if (fields.TryGetValue("value", out value))
                {
                    long parsed;
                    if (long.TryParse(value.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parsed))
                    {
                        gold = parsed;
                    }
                    else
                    {
                        gold = 0;
                    }
                }
                string comment;
                if (!fields.TryGetValue("coment", out comment))
                {
                    comment = null;
                }
                store.Update(name, gold, comment);
                return "insert ok";
            }
            if (string.Equals(script, "Ranking.php", StringComparison.OrdinalIgnoreCase))
            {
                List<PlayerRecord> ranked = store.Ranked();
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < ranked.Count; i++)
                {
                    if (i > 0)
                    {
                        text.Append(',');
                    }
                    text.Append(NoComma(ranked[i].name));
                    text.Append(',');
                    text.Append(ranked[i].gold.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    text.Append(',');
                    text.Append(NoComma(ranked[i].comment));
                }
                return text.ToString();
            }

            status = 404;
            reason = "Not Found";
            return "Not Found";
        }

        static string NoComma(string text)
        {
            if (text == null)
            {
                return "";
            }
            return text.Replace(',', ' ');
        }

        // ---- HTTP/1.1 parsing ----

        static HttpRequest ReadRequest(NetworkStream stream, out string error)
        {
            error = null;
            MemoryStream head = new MemoryStream();
            byte[] buffer = new byte[8192];
            int headerEnd = -1;
            byte[] data = null;
            int length = 0;

            while (headerEnd < 0)
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                {
                    if (head.Length > 0)
                    {
                        error = "incomplete request";
                    }
                    return null;
                }
                head.Write(buffer, 0, read);
                data = head.GetBuffer();
                length = (int)head.Length;
                headerEnd = IndexOf(data, length, new byte[] { 13, 10, 13, 10 });
                if (headerEnd < 0 && length > MaxHeaderBytes)
                {
                    error = "header too large";
                    return null;
                }
            }

            string headerText = Encoding.Latin1.GetString(data, 0, headerEnd);
            string[] lines = headerText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] requestLine = lines[0].Split(' ');
            if (requestLine.Length < 3)
            {
                error = "bad request line";
                return null;
            }

            HttpRequest request = new HttpRequest();
            request.method = requestLine[0].ToUpperInvariant();
            request.target = requestLine[1];
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                string key = lines[i].Substring(0, colon).Trim();
                string value = lines[i].Substring(colon + 1).Trim();
                string old;
                if (request.headers.TryGetValue(key, out old))
                {
                    request.headers[key] = old + ", " + value;
                }
                else
                {
                    request.headers[key] = value;
                }
            }

            SplitTarget(request);

            // What came in after the header belongs to the body.
            int bodyStart = headerEnd + 4;
            MemoryStream rest = new MemoryStream();
            rest.Write(data, bodyStart, length - bodyStart);

            string expect;
            if (request.headers.TryGetValue("Expect", out expect) && expect.IndexOf("100-continue", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(cont, 0, cont.Length);
            }

            string transfer;
            string contentLength;
            if (request.headers.TryGetValue("Transfer-Encoding", out transfer) && transfer.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                request.body = ReadChunked(stream, rest, out error);
                if (request.body == null)
                {
                    return null;
                }
            }
            else if (request.headers.TryGetValue("Content-Length", out contentLength))
            {
                int count;
                if (!int.TryParse(contentLength, out count) || count < 0 || count > MaxBodyBytes)
                {
                    error = "bad Content-Length";
                    return null;
                }
                while (rest.Length < count)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                    {
                        error = "incomplete body";
                        return null;
                    }
                    rest.Write(buffer, 0, read);
                }
                byte[] body = new byte[count];
                Array.Copy(rest.GetBuffer(), body, count);
                request.body = body;
            }
            return request;
        }

        static void SplitTarget(HttpRequest request)
        {
            string target = request.target;
            string host = null;
            request.headers.TryGetValue("Host", out host);

            // Proxy form: "http://host[:port]/path?query".
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme > 0 && !target.StartsWith("/", StringComparison.Ordinal))
            {
                int pathStart = target.IndexOf('/', scheme + 3);
                if (pathStart < 0)
                {
                    host = target.Substring(scheme + 3);
                    target = "/";
                }
                else
                {
                    host = target.Substring(scheme + 3, pathStart - scheme - 3);
                    target = target.Substring(pathStart);
                }
            }

            int question = target.IndexOf('?');
            if (question >= 0)
            {
                request.path = target.Substring(0, question);
                request.query = target.Substring(question + 1);
            }
            else
            {
                request.path = target;
                request.query = "";
            }
            request.host = host == null ? "" : host;
        }

        static byte[] ReadChunked(NetworkStream stream, MemoryStream received, out string error)
        {
            error = null;
            byte[] buffer = new byte[8192];
            MemoryStream body = new MemoryStream();
            int pos = 0;
            while (true)
            {
                // Chunk size line.
                int lineEnd;
                while ((lineEnd = IndexOf(received.GetBuffer(), (int)received.Length, new byte[] { 13, 10 }, pos)) < 0)
                {
                    if (!ReadMore(stream, received, buffer))
                    {
                        error = "incomplete chunked body";
                        return null;
                    }
                }
                string sizeLine = Encoding.ASCII.GetString(received.GetBuffer(), pos, lineEnd - pos);
                int semicolon = sizeLine.IndexOf(';');
                if (semicolon >= 0)
                {
                    sizeLine = sizeLine.Substring(0, semicolon);
                }
                int size;
                if (!int.TryParse(sizeLine.Trim(), System.Globalization.NumberStyles.HexNumber, null, out size) || size < 0 || body.Length + size > MaxBodyBytes)
                {
                    error = "bad chunk size";
                    return null;
                }
                pos = lineEnd + 2;
                if (size == 0)
                {
                    // Trailers are not needed; the connection is closed after the reply anyway.
                    return body.ToArray();
                }
                while (received.Length < pos + size + 2)
                {
                    if (!ReadMore(stream, received, buffer))
                    {
                        error = "incomplete chunked body";
                        return null;
                    }
                }
                body.Write(received.GetBuffer(), pos, size);
                pos += size + 2;
            }
        }

        static bool ReadMore(NetworkStream stream, MemoryStream received, byte[] buffer)
        {
            int read = stream.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                return false;
            }
            received.Seek(0, SeekOrigin.End);
            received.Write(buffer, 0, read);
            return true;
        }

        static int IndexOf(byte[] data, int length, byte[] pattern)
        {
            return IndexOf(data, length, pattern, 0);
        }

        static int IndexOf(byte[] data, int length, byte[] pattern, int start)
        {
            for (int i = start; i <= length - pattern.Length; i++)
            {
                bool match = true;
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (data[i + j] != pattern[j])
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    return i;
                }
            }
            return -1;
        }

        static void WriteResponse(NetworkStream stream, int status, string reason, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
                + "Content-Type: text/html; charset=UTF-8\r\n"
                + "Content-Length: " + body.Length + "\r\n"
                + "Connection: close\r\n"
                + "\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        // ---- form fields ----

        // The query string's fields, then the body's (a body field wins over a query field).
        static Dictionary<string, string> ReadFields(HttpRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.Ordinal);
            ParseUrlEncoded(request.query, fields);

            if (request.body.Length == 0)
            {
                return fields;
            }

            string contentType;
            if (!request.headers.TryGetValue("Content-Type", out contentType))
            {
                contentType = "application/x-www-form-urlencoded";
            }

            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                string boundary = HeaderParameter(contentType, "boundary");
                if (!string.IsNullOrEmpty(boundary))
                {
                    ParseMultipart(request.body, boundary, fields);
                }
            }
            else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                ParseUrlEncoded(Encoding.UTF8.GetString(request.body), fields);
            }
            return fields;
        }

        static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            string[] pairs = text.Split('&');
            for (int i = 0; i < pairs.Length; i++)
            {
                if (pairs[i].Length == 0)
                {
                    continue;
                }
                int equals = pairs[i].IndexOf('=');
                string key;
                string value;
                if (equals < 0)
                {
                    key = pairs[i];
                    value = "";
                }
                else
                {
                    key = pairs[i].Substring(0, equals);
                    value = pairs[i].Substring(equals + 1);
                }
                fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
        }

        // A parameter of a header value such as `multipart/form-data; boundary="x"`; null if absent.
        static string HeaderParameter(string headerValue, string parameter)
        {
            string[] parts = headerValue.Split(';');
            for (int i = 1; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                int equals = part.IndexOf('=');
                if (equals <= 0)
                {
                    continue;
                }
                if (string.Equals(part.Substring(0, equals).Trim(), parameter, StringComparison.OrdinalIgnoreCase))
                {
                    string value = part.Substring(equals + 1).Trim();
                    if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    return value;
                }
            }
            return null;
        }

        static void ParseMultipart(byte[] body, string boundary, Dictionary<string, string> fields)
        {
            // Latin-1 maps each byte to one char, so positions in the text are positions in bytes.
            string text = Encoding.Latin1.GetString(body);
            string delimiter = "--" + boundary;
            int pos = text.IndexOf(delimiter, StringComparison.Ordinal);
            while (pos >= 0)
            {
                int partStart = pos + delimiter.Length;
                if (partStart + 2 <= text.Length && text.Substring(partStart, 2) == "--")
                {
                    return;
                }
                int next = text.IndexOf("\r\n" + delimiter, partStart, StringComparison.Ordinal);
                if (next < 0)
                {
                    return;
                }
                string part = text.Substring(partStart, next - partStart);
                if (part.StartsWith("\r\n", StringComparison.Ordinal))
                {
                    part = part.Substring(2);
                }
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd >= 0)
                {
                    string partHead = part.Substring(0, headEnd);
                    string partBody = part.Substring(headEnd + 4);
                    string name = null;
                    string[] headLines = partHead.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    for (int i = 0; i < headLines.Length; i++)
                    {
                        if (headLines[i].StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
                        {
                            name = HeaderParameter(headLines[i].Substring("Content-Disposition:".Length), "name");
                        }
                    }
                    if (name != null)
                    {
                        byte[] valueBytes = Encoding.Latin1.GetBytes(partBody);
                        fields[Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(name))] = Encoding.UTF8.GetString(valueBytes);
                    }
                }
                pos = next + 2;
            }
        }
    }
}
