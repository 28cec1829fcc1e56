// Stand-in for the game's server (the fixed address in the code): plain HTTP on 127.0.0.1 answering the paths that
// Server_Communication calls, keeping users, saves, stats and scores in memory, and serving InterstitialManager the
// interstitials file.
//
// A request carries ?token=md5(salt + path + body without spaces) (GET: md5(salt + path)); a wrong token gets 403.
// Every answer is {"response":R,"token":T}, R printed as the SimpleJSON stand-in prints it with "true", "false" and
// "null" bare (as CheckResponse rebuilds it), T = md5(salt + R). Stats arrive per mille (RoundStat) and are summed as
// fractions. The salt is the code's placeholder, kept as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SimpleJSON;

public class GameServer
{
    public const string Salt = "SERVER_TOKEN_SALT_PLACEHOLDER";
    static readonly string[] StatNames = { "memory", "agility", "perception", "logic", "mean" };

    public class User
    {
        public int Id;
        public string PhoneId;
        public string FacebookId;
        public List<string> Friends = new List<string>();
        public float[] Stats;
        public string Score;
        public string Adult = string.Empty;
        public string Kid = string.Empty;
    }

    static GameServer shared;

    public readonly List<User> Users = new List<User>();
    // Every request, as "METHOD path body", in the order received.
    public readonly List<string> Requests = new List<string>();
    public string Url { get; private set; }
    readonly TcpListener listener;

    // The one server of this process, started at the first call on the loopback port given (0: a free one).
    public static GameServer Shared(int port = 0)
    {
        if (shared == null)
        {
            shared = new GameServer(port);
        }
        return shared;
    }

    GameServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        Thread thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
        thread.Start();
    }

    // Forgets every user and request.
    public void Clear()
    {
        lock (this)
        {
            Users.Clear();
            Requests.Clear();
        }
    }

    void Serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                try
                {
                    Handle(client.GetStream());
                }
                catch (IOException)
                {
                }
            }
        }
    }

    void Handle(NetworkStream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
        string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
        int length = 0;
        string header;
        while (!string.IsNullOrEmpty(header = reader.ReadLine()))
        {
            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
            {
                length = int.Parse(header.Substring(15).Trim());
            }
        }
        char[] body = new char[length];
        int read = 0;
        while (read < length)
        {
            int n = reader.Read(body, read, length - read);
            if (n <= 0) break;
            read += n;
        }
        int status = 200;
        string answer = string.Empty;
        if (request.Length >= 2)
        {
            string[] target = request[1].Split('?', 2);
            string token = target.Length > 1 && target[1].StartsWith("token=") ? target[1].Substring(6) : string.Empty;
            lock (this)
            {
                answer = Answer(request[0], target[0], new string(body, 0, read), token, out status);
            }
        }
        byte[] content = Encoding.UTF8.GetBytes(answer);
        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: application/json\r\nContent-Length: "
            + content.Length + "\r\nConnection: close\r\n\r\n");
        stream.Write(head, 0, head.Length);
        stream.Write(content, 0, content.Length);
    }

    string Answer(string method, string path, string body, string token, out int status)
    {
        Requests.Add(method + " " + path + (body == string.Empty ? string.Empty : " " + body));
        // The interstitials' conditions, plain text with no token: the copy of the game's own file.
        if (method == "GET" && path == "/BA_Interstitials.txt")
        {
            status = 200;
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "interstitials.txt"));
        }
        status = 403;
        if (token != Md5(Salt + path + body.Replace(" ", string.Empty)))
        {
            return string.Empty;
        }
        status = 404;
        string[] parts = path.Trim('/').Split('/');
        JSONNode query = body == string.Empty ? new JSONClass() : JSON.Parse(body);
        if (method == "POST" && path == "/users/login")
        {
            User user = Users.FirstOrDefault(u => u.PhoneId == query["phone_id"]) ?? NewUser(query["phone_id"]);
            return Response(Id(user.Id), out status);
        }
        int id;
        User me = parts.Length >= 2 && parts[0] == "users" && int.TryParse(parts[1], out id) ? Users.FirstOrDefault(u => u.Id == id) : null;
        if (me == null)
        {
            return string.Empty;
        }
        string rest = string.Join("/", parts.Skip(2)) + " " + method;
        switch (rest)
        {
            case "facebook POST":
                // A Facebook id already known joins this phone to that user.
                User known = Users.FirstOrDefault(u => u.FacebookId == query["facebook_id"]);
                if (known == null)
                {
                    me.FacebookId = query["facebook_id"];
                    known = me;
                }
                return Response(Id(known.Id), out status);
            case "friends POST":
                me.Friends.Clear();
                for (int i = 0; i < query["facebook_ids"].Count; i++) me.Friends.Add(query["facebook_ids"][i]);
                return Response(Success(), out status);
            case "friends/scores GET":
                JSONArray scores = new JSONArray();
                foreach (string friend in me.Friends)
                {
                    User f = Users.FirstOrDefault(u => u.FacebookId == friend);
                    JSONClass row = new JSONClass();
                    row["facebook_id"] = friend;
                    row["score"] = f == null ? null : f.Score;
                    scores.Add(row);
                }
                return Response(scores, out status);
            case " POST":
                if (query["stats"].Count > 0)
                {
                    me.Stats = StatNames.Select(s => query["stats"][s].AsFloat / 1000).ToArray();
                    me.Score = query["score"];
                }
                if (query["games"].Count > 0)
                {
                    me.Adult = query["games"]["adult"];
                    me.Kid = query["games"]["kid"];
                }
                return Response(Success(), out status);
            case "computed_stats GET":
                // global: the other players' sums, its total counting the asking player too (the game takes one off);
                // friends: the friends' sums and count.
                JSONClass computed = new JSONClass();
                List<User> others = Users.Where(u => u != me && u.Stats != null).ToList();
                computed["global"] = Sums(others, others.Count + 1);
                List<User> friends = others.Where(u => u.FacebookId != null && me.Friends.Contains(u.FacebookId)).ToList();
                computed["friends"] = Sums(friends, friends.Count);
                return Response(computed, out status);
            case "games GET":
                // A user who never sent a save has none to give back.
                if (me.Adult == string.Empty && me.Kid == string.Empty)
                {
                    return string.Empty;
                }
                JSONClass games = new JSONClass();
                games["adult"] = me.Adult;
                games["kid"] = me.Kid;
                JSONClass saved = new JSONClass();
                saved["games"] = games;
                return Response(saved, out status);
        }
        return string.Empty;
    }

    User NewUser(string phone)
    {
        User user = new User { Id = Users.Count + 1, PhoneId = phone };
        Users.Add(user);
        return user;
    }

    static JSONClass Sums(List<User> users, int total)
    {
        JSONClass sums = new JSONClass();
        sums["total"] = total.ToString();
        for (int s = 0; s < StatNames.Length; s++)
        {
            sums[StatNames[s]] = users.Sum(u => u.Stats[s]).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        return sums;
    }

    static JSONClass Id(int id)
    {
        JSONClass r = new JSONClass();
        r["id"] = id.ToString();
        return r;
    }

    static JSONClass Success()
    {
        JSONClass r = new JSONClass();
        r["success"] = "true";
        return r;
    }

    static string Response(JSONNode response, out int status)
    {
        status = 200;
        string data = response.ToString().Replace("\"true\"", "true").Replace("\"false\"", "false").Replace("\"null\"", "null").Replace(" ", string.Empty);
        return "{\"response\":" + data + ",\"token\":\"" + Md5(Salt + data) + "\"}";
    }

    static string Md5(string text)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
