// Stand-in for the game's web server: the PHP scripts that the title screen (TitleEvent.cs, host
// "http://game-server.example/") and the ranking window (Ranking.cs, host "http://rankserver.example/")
// post to. A small HTTP/1.1 server on 127.0.0.1 that the game reaches as its HTTP proxy
// (http_proxy=http://127.0.0.1:PORT), so a request line names the whole address
// ("POST http://game-server.example/login.php HTTP/1.1"); both hosts share one list of players, kept in
// memory.
//
//   dotnet GameServer.dll [port]      port 8080 by default, 0 picks a free one;
//                                     prints "GameServer listening on 127.0.0.1:PORT".
//
//   record.php   name              a known name -> "login alerdy exists"; else adds the player
//                                  (gold 0, no comment) -> "Succesfully Recording"
//   login.php    name              an unknown name -> "Inconnect login or password"; else "Succesfully login"
//   insirir.php  name value coment keeps the player's gold and comment (adding the player) -> "insert ok"
//   Ranking.php                    every player as "name,gold,comment,name,gold,comment,...", highest
//                                  gold first (a ',' in a name or comment is sent as a space)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class PlayerRecord
    {
        public string name;
        public long gold;
        public string comment = "";
    }

    public static class Program
    {
        static readonly List<PlayerRecord> players = new List<PlayerRecord>();

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Start(client);
            }
        }

        static void Serve(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string requestLine = ReadLine(stream);
                    int length = 0;
                    for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(15).Trim());
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length;)
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) break;
                        read += n;
                    }
                    string[] parts = requestLine.Split(' ');
                    Uri uri = new Uri(new Uri("http://localhost/"), parts[1]);
                    string form = Encoding.UTF8.GetString(body);
                    if (uri.Query.Length > 1) form = uri.Query.Substring(1) + "&" + form;
                    string reply = Dispatch(Path.GetFileName(uri.AbsolutePath), Fields(form));
                    Console.WriteLine(parts[0] + " " + parts[1] + " -> " + (reply == null ? "404" : reply));
                    byte[] content = Encoding.UTF8.GetBytes(reply == null ? "Not Found" : reply);
                    string head = "HTTP/1.1 " + (reply == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\n"
                        + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("bad request: " + e.Message);
                }
            }
        }

        static string ReadLine(NetworkStream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }

        static Dictionary<string, string> Fields(string form)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        static PlayerRecord Find(string name)
        {
            foreach (PlayerRecord p in players)
                if (p.name == name) return p;
            return null;
        }

        static string Dispatch(string script, Dictionary<string, string> fields)
        {
            string name, value, comment;
            fields.TryGetValue("name", out name);
            lock (players)
            {
                PlayerRecord player = Find(name);
                if (script == "record.php")
                {
                    if (player != null) return "login alerdy exists";
                    player = new PlayerRecord();
                    player.name = name;
                    players.Add(player);
                    return "Succesfully Recording";
                }
                if (script == "login.php")
                {
                    return player == null ? "Inconnect login or password" : "Succesfully login";
                }
                if (script == "insirir.php")
                {
                    if (player == null)
                    {
                        player = new PlayerRecord();
                        player.name = name;
                        players.Add(player);
                    }
                    if (fields.TryGetValue("value", out value)) long.TryParse(value, out player.gold);
                    if (fields.TryGetValue("coment", out comment)) player.comment = comment;
                    return "insert ok";
                }
                if (script == "Ranking.php")
                {
                    List<PlayerRecord> ranked = new List<PlayerRecord>(players);
                    // A stable sort: equal gold stays in the order the players were added.
                    for (int i = 1; i < ranked.Count; i++)
                    {
                        PlayerRecord p = ranked[i];
                        int j = i - 1;
                        for (; j >= 0 && ranked[j].gold < p.gold; j--) ranked[j + 1] = ranked[j];
                        ranked[j + 1] = p;
                    }
                    StringBuilder text = new StringBuilder();
                    foreach (PlayerRecord p in ranked)
                    {
                        if (text.Length > 0) text.Append(',');
                        text.Append((p.name ?? "").Replace(',', ' ')).Append(',').Append(p.gold).Append(',').Append((p.comment ?? "").Replace(',', ' '));
                    }
                    return text.ToString();
                }
            }
            return null;
        }
    }
}
