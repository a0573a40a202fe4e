// Stand-in for the game's PHP server (/studentpic/NAME.php): an HTTP server on 127.0.0.1 with
// its state in memory. Every reply is computed from the request and that state, in the comma-
// separated layouts that the game's scripts parse by position.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

public class GameServer
{
    public class Monster { public string Name; public int Cost, Power, Life, MaxPower, MaxLife; }

    public class Player
    {
        public int UserID, NoID, Level = 1, Win, Lose, HeroPower, HeroHealth, CangkuPower, CangkuHealth, Zuanshi = 100;
        public string Name, Password, Nick, Pic = "nan-1";
        public List<Monster> Monsters = new List<Monster>();
        public List<int> Enemies = new List<int>();
        public DateTime SignedIn;
        public string Line => string.Join(",", UserID, Nick, NoID, Level, Win, Lose, HeroPower, HeroHealth, CangkuPower, CangkuHealth, Zuanshi, Pic, Monsters.Count);
        public string MonsterList => string.Concat(Monsters.Select(m => $"{m.Name},{m.Cost},{m.Power},{m.Life}-"));
    }

    /// <summary>Near fighters, then far ones named after their effects (StoneMan layer 14, Vulture 10, Scorpion 15).</summary>
    public static readonly Monster[] Catalogue =
    {
        new Monster { Name = "Knight", Cost = 3, Power = 10, Life = 60, MaxPower = 40, MaxLife = 200 },
        new Monster { Name = "Orc", Cost = 4, Power = 12, Life = 80, MaxPower = 45, MaxLife = 240 },
        new Monster { Name = "Goblin", Cost = 2, Power = 6, Life = 40, MaxPower = 30, MaxLife = 150 },
        new Monster { Name = "Troll", Cost = 7, Power = 16, Life = 120, MaxPower = 60, MaxLife = 300 },
        new Monster { Name = "Wolf", Cost = 3, Power = 9, Life = 50, MaxPower = 35, MaxLife = 160 },
        new Monster { Name = "Golem", Cost = 8, Power = 15, Life = 150, MaxPower = 55, MaxLife = 350 },
        new Monster { Name = "StoneMan", Cost = 6, Power = 14, Life = 50, MaxPower = 50, MaxLife = 150 },
        new Monster { Name = "Vulture", Cost = 5, Power = 8, Life = 40, MaxPower = 35, MaxLife = 120 },
        new Monster { Name = "Scorpion", Cost = 4, Power = 9, Life = 45, MaxPower = 35, MaxLife = 130 },
    };
    static readonly int[] Prices = { 10, 30, 50 };

    public readonly List<Player> Players = new List<Player>();
    readonly Random random;
    readonly object gate = new object();
    HttpListener listener;

    public GameServer(int seed = 1) { random = new Random(seed); }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        new GameServer().Start(port);
        Console.WriteLine($"game server stand-in on http://127.0.0.1:{port}/studentpic/");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop() => listener.Close();

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(result); listener.BeginGetContext(Serve, null); }
        catch (Exception) { return; }
        var file = context.Request.Url.AbsolutePath;
        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
        var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
        string reply = null;
        if (file.StartsWith("/studentpic/") && file.EndsWith(".php"))
            lock (gate)
                try { reply = Handle(file.Substring(12, file.Length - 16), form); }
                catch (Exception e) { Console.Error.WriteLine(e.Message); }
        context.Response.StatusCode = reply == null ? 404 : 200;
        var bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    Player ById(string id) => Players.FirstOrDefault(p => p.UserID.ToString() == id);
    Player ByNoId(string id) => Players.FirstOrDefault(p => p.NoID.ToString() == id);

    static string MonsterReply(Monster m, int status, Player p)
    {
        var c = Catalogue.First(x => x.Name == m.Name);
        return $"{m.Name},{m.Cost},{m.Power},{m.Life},{status},{c.MaxPower},{c.MaxLife},{p.CangkuPower},{p.CangkuHealth}";
    }

    /// <summary>The reply to NAME.php with these form fields; null for an unknown file.</summary>
    public string Handle(string name, Dictionary<string, string> f)
    {
        string Get(string key) => f.TryGetValue(key, out var v) ? v : "";
        int Int(string key) => int.TryParse(Get(key), out var v) ? v : 0;
        var me = ById(Get("UserID"));
        switch (name)
        {
            case "register":
                if (Get("UserName") == "" || Players.Any(p => p.Name == Get("UserName"))) return "0";
                int id = Players.Count + 1;
                var created = new Player { UserID = id, NoID = 1000 + id, Name = Get("UserName"), Nick = Get("UserName"), Password = Get("UserPassword") };
                Players.Add(created);
                return created.Line;
            case "login":
                var found = Players.FirstOrDefault(p => p.Name == Get("UserName") && p.Password == Get("UserPassword"));
                return found == null ? "0" : found.Line;
            case "listplayer": return me?.Line ?? "0";
            case "listmyallmonster": return me?.MonsterList ?? "";
            case "listemyplayer": return ByNoId(Get("UserID"))?.Line ?? "0";
            case "listenmyallmonster": return ByNoId(Get("UserID"))?.MonsterList ?? "";
            case "suijiurl":
                var others = Players.Where(p => p != me).ToList();
                return others.Count == 0 ? "0" : others[random.Next(others.Count)].Line;
            case "editnickname":
                if (Players.Any(p => p != me && p.Nick == Get("NickName"))) return "1";
                me.Nick = Get("NickName");
                return "0," + me.Nick;
            case "editpass":
                if (me.Password != Get("UserPasswordOld")) return "2";
                me.Password = Get("UserPassword");
                return "0";
            case "changepicurl":
                if (!Regex.IsMatch(Get("picnum"), @"^(nan|nv)-\d+$")) return "0";
                me.Pic = Get("picnum");
                return me.Pic;
            case "enmyserchurl":
                var caller = ByNoId(Get("UserUID"));
                var enemy = ByNoId(Get("EnmyUID"));
                if (Get("UserUID") == Get("EnmyUID")) return "4";
                if (enemy == null || caller == null) return "1";
                if (caller.Enemies.Contains(enemy.NoID)) return "2";
                caller.Enemies.Add(enemy.NoID);
                return "0";
            case "listfriendurl":
                return string.Concat(me.Enemies.Select(n => ByNoId(n.ToString()))
                    .Select(p => $"{p.UserID},{p.Nick},{p.NoID},{p.Monsters.Count},{p.Win},{p.Lose},{p.Pic}^"));
            case "delfriendurl":
                return ByNoId(Get("UserID"))?.Enemies.Remove(Int("emyID")) == true ? "1" : "0";
            case "qrcode":
                var kind = Catalogue.FirstOrDefault(m => m.Name == Get("qrcode"));
                if (kind == null) return ",,,,999";
                var owned = me.Monsters.FirstOrDefault(m => m.Name == kind.Name);
                if (owned == null)
                {
                    owned = new Monster { Name = kind.Name, Cost = kind.Cost, Power = kind.Power, Life = kind.Life };
                    me.Monsters.Add(owned);
                    return MonsterReply(owned, 1, me);
                }
                me.CangkuPower += kind.Power;
                me.CangkuHealth += kind.Life;
                return MonsterReply(owned, 2, me);
            case "buymonsterurl":
                if (!Prices.Contains(Int("leibie"))) return "1";
                if (me.Zuanshi < Int("leibie")) return "0";
                me.Zuanshi -= Int("leibie");
                return Catalogue[random.Next(Catalogue.Length)].Name;
            case "qiandaorurl":
                var signed = me.Monsters.FirstOrDefault(m => m.Name == Get("MonsterName"));
                if (signed == null) return ",,,,999";
                if (me.SignedIn == DateTime.Today) return MonsterReply(signed, 4, me);
                me.SignedIn = DateTime.Today;
                me.CangkuPower += 10;
                me.CangkuHealth += 10;
                return MonsterReply(signed, 31, me);
            case "changemonster":
                var changed = me.Monsters.FirstOrDefault(m => m.Name == Get("MonsterName"));
                if (changed != null) { changed.Power = Int("NowPower"); changed.Life = Int("NowHealth"); }
                me.CangkuPower = Int("NowCangkuPower");
                me.CangkuHealth = Int("NowCangkuHealth");
                return "0";
            case "winorlose":
                if (Get("winorlose") == "1") me.Win++; else me.Lose++;
                me.CangkuPower += Int("addPower");
                me.CangkuHealth += Int("addHealth");
                return "0";
        }
        return null;
    }
}
