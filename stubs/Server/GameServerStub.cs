// Stand-in for the game server, the login server and the time servers, own code: a small HTTP server
// (System.Net.HttpListener) on 127.0.0.1:$GAME_SERVER_PORT (default 18080). Replies are ResponseObj JSON
// ({"status":1,"content":"<nested JSON>"}; status 0 + errorMessage on failure) computed from what was sent and
// kept in memory. Every reply carries a Date header, so any GET serves as a time server. It starts with the
// other players of Players.json (their general, PVP rank, equipment and enabled base with its defenders).
// Routes match from the first known segment (a base path before it is ignored): see the comment on Route.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class GameServerStub
{
    static HttpListener _listener;
    static Thread _thread;
    static readonly object Gate = new object();

    public static int Port { get; private set; }
    public static string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
    public static bool IsRunning { get { return _listener != null && _listener.IsListening; } }

    /// <summary>The server clock (Date header, record times).</summary>
    public static Func<DateTime> Clock = () => DateTime.UtcNow;

    // In-memory state.
    static readonly List<JObject> Accounts = new List<JObject>();
    static readonly Dictionary<uint, JObject> Generals = new Dictionary<uint, JObject>();
    static readonly Dictionary<uint, List<JObject>> Equipment = new Dictionary<uint, List<JObject>>();
    static readonly Dictionary<uint, List<JObject>> Maps = new Dictionary<uint, List<JObject>>();
    static readonly Dictionary<uint, JObject> Ranks = new Dictionary<uint, JObject>();
    static readonly List<JObject> Records = new List<JObject>();
    static readonly Dictionary<uint, List<JObject>> Jidis = new Dictionary<uint, List<JObject>>();

    /// <summary>The other players (Players.json): stored as if their own games had sent them.</summary>
    static GameServerStub()
    {
        using (var reader = new StreamReader(typeof(GameServerStub).Assembly.GetManifestResourceStream("Players.json")))
            foreach (JObject p in JArray.Parse(reader.ReadToEnd()))
            {
                uint pid = (uint)p["general"]["playerId"];
                Merge(General(pid, NoQuery), (JObject)p["general"]);
                Merge(Rank(pid), (JObject)p["pvp"]);
                Equipment[pid] = p["equipments"].Select(e => { var c = (JObject)e.DeepClone(); c["playerId"] = pid; return c; }).ToList();
                foreach (var j in JidiOf(pid))
                {
                    bool own = JToken.DeepEquals(j["model"]["jidiTempId"], p["jidi"]["jidiTempId"]);
                    if (own) { Merge((JObject)j["model"], (JObject)p["jidi"]); j["model"]["purchased"] = true; j["defenderDataList"] = p["defenders"].DeepClone(); }
                    j["model"]["enabled"] = own;
                }
            }
    }

    /// <summary>Starts listening (port 0: $GAME_SERVER_PORT or 18080). Starting twice does nothing.</summary>
    public static void Start(int port = 0)
    {
        lock (Gate)
        {
            if (IsRunning) return;
            int envPort;
            Port = port > 0 ? port : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out envPort) ? envPort : 18080;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            var listener = _listener;
            _thread = new Thread(() => Loop(listener)) { IsBackground = true, Name = "GameServerStub" };
            _thread.Start();
        }
    }

    public static void Stop()
    {
        lock (Gate) { if (_listener != null) try { _listener.Close(); } catch (Exception) { } _listener = null; }
    }

    static void Loop(HttpListener listener)
    {
        try { while (listener.IsListening) { var context = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => Serve(context)); } }
        catch (Exception) { }
    }

    static void Serve(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var q = context.Request.QueryString;
            var query = q.AllKeys.Where(k => k != null).ToDictionary(k => k.ToLowerInvariant(), k => q[k]);
            JObject reply;
            try { lock (Gate) reply = Route(context.Request.HttpMethod, context.Request.Url.AbsolutePath, query, body); }
            catch (Exception e) { reply = Fail("Bad request: " + e.Message); } // still status 200 with a Date
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            response.StatusCode = 200;
            response.ContentType = "application/json; charset=utf-8";
            response.Headers["Date"] = Clock().ToString("r");
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception) { response.StatusCode = 500; }
        finally { try { response.Close(); } catch (Exception) { } }
    }

    static JObject Ok(JToken content)
    {
        string text = content == null ? null : content.Type == JTokenType.String ? (string)content : content.ToString(Formatting.None);
        return new JObject { { "status", 1 }, { "content", text }, { "errorMessage", null }, { "errorCode", null } };
    }

    static JObject Fail(string message, string code = "0")
    {
        return new JObject { { "status", 0 }, { "content", null }, { "errorMessage", message }, { "errorCode", code } };
    }

    /// <summary>
    /// Routes. {pid} is the player id, taken from users/{pid}, the query (playerid, id, pid), the body
    /// (playerId, srcId) or the token of a logged-in account.
    ///   login:  POST auth/regist (Account) -> account with playerId, groupId, token, code
    ///           POST auth/code (Account) -> login code;  GET auth/login?code= -> account
    ///   player: GET users/{pid}/all -> ServerData;  GET users/{pid} -> AccountGeneral;  POST users/{pid} (fields) -> AccountGeneral
    ///   maps:   POST maps (MapUpload) -> UploadResult;  GET maps -> [Map]
    ///   rank:   GET ranking -> [Ranking], every player by rank (higher group first, then score)
    ///   pvp:    GET pvp/rank -> PVPRank;  GET pvp/ranklist?group= -> [PVPRank] of the group by score, each with the group's base rank
    ///           (the players of the higher groups), to which the client adds the list position;  GET pvp/against?score=&amp;group= -> [PVPPlayer]
    ///           POST pvp/result (PVPResult) -> the player's PVPRank after an Elo update;  GET pvp/records -> [PVPRecord]
    ///   jidi:   GET jidi -> [JidiServerData];  POST jidi/update|enable|buy[?price=]|crystal (JidiServerData)
    ///           GET jidi/against?score= -> [JidiServerData], the enabled base of the player nearest in score;  POST jidi/result (JidiUploadModel) -> JidiUploadResult
    ///   other:  status 0 (still with the Date header).
    /// </summary>
    static JObject Route(string method, string path, Dictionary<string, string> query, string body)
    {
        var all = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.ToLowerInvariant()).ToList();
        int start = all.FindIndex(s => s == "auth" || s == "users" || s == "maps" || s == "ranking" || s == "pvp" || s == "jidi");
        var seg = start < 0 ? all : all.Skip(start).ToList();
        string head = seg.Count > 0 ? seg[0] : "", action = seg.Count > 1 ? seg[seg.Count - 1] : "";
        bool post = method == "POST";
        JToken data = null;
        if (post && body.Length > 0) { try { data = JToken.Parse(body); } catch (JsonException) { data = new JValue(body); } }
        var obj = data as JObject ?? new JObject();

        if (start < 0) return Fail("Unknown route " + method + " " + path);
        if (head == "auth") return Auth(action, post, query, obj);

        uint pid = seg.Count > 1 && head == "users" ? ParseUint(seg[1]) : PlayerId(query, obj);
        if (pid == 0) return Fail("Unknown player");
        JObject general = General(pid, query);

        switch (head + (post ? " POST " : " GET ") + (seg.Count > 1 && (head != "users" || seg.Count > 2) ? action : ""))
        {
            case "users GET all":
                return Ok(new JObject { { "general", general }, { "userRanking", Rank(pid) }, { "equipmentList", new JArray(EquipmentOf(pid)) }, { "dropItems", new JObject() } });
            case "users GET ": return Ok(general);
            case "users POST ": Merge(general, obj); return Ok(general);
            case "maps POST ": return Ok(UploadMap(pid, general, obj));
            case "maps GET ": return Ok(new JArray(MapsOf(pid)));
            case "ranking GET ": Rank(pid); return Ok(new JArray(Ranked()));
            case "pvp GET rank": return Ok(Rank(pid));
            case "pvp GET ranklist":
                int group = IntOr(query, "group", IntOr(query, "type", (int)Rank(pid)["pvpGroup"]));
                var ranked = Ranked();
                int above = ranked.Count(r => (int)r["pvpGroup"] > group);
                return Ok(new JArray(ranked.Where(r => (int)r["pvpGroup"] == group).Select(r => { var c = (JObject)r.DeepClone(); c["rank"] = above; return c; })));
            case "pvp GET against":
                int score = IntOr(query, "score", (int)Rank(pid)["score"]);
                var players = Ranked().Where(r => (uint)r["playerId"] != pid).OrderBy(r => Math.Abs((int)r["score"] - score)).Take(3).Select(r => Player((uint)r["playerId"]));
                var found = new JArray(players);
                return found.Count > 0 ? Ok(found) : Fail("No opponent");
            case "pvp POST result": return Ok(PvpResult(pid, obj));
            case "pvp GET records":
                return Ok(new JArray(Records.Where(r => (uint)r["srcPlayerId"] == pid).OrderByDescending(r => (long)r["updateTime"])));
            case "jidi GET ": return Ok(new JArray(JidiOf(pid)));
            case "jidi GET against":
                int near = IntOr(query, "score", (int)Rank(pid)["score"]);
                var targets = Jidis.Where(p => p.Key != pid).OrderBy(p => Math.Abs((int)Rank(p.Key)["score"] - near)).SelectMany(p => p.Value.Where(j => (bool)j["model"]["enabled"]))
                    .Select(j => { var c = (JObject)j.DeepClone(); c["playerInfo"] = Player((uint)j["model"]["playerId"]); return c; });
                return Ok(new JArray(targets.Take(1)));
            case "jidi POST result": return Ok(JidiResult(pid, general, obj));
            case "jidi POST update": case "jidi POST enable": case "jidi POST buy": case "jidi POST crystal":
                return Jidi(pid, general, action, query, obj);
        }
        return Fail("Unknown route " + method + " " + path);
    }

    static JObject Auth(string action, bool post, Dictionary<string, string> query, JObject body)
    {
        string[] ids = { "account", "userName", "username", "name", "email", "deviceId", "uid" };
        string idKey = ids.FirstOrDefault(k => body[k] != null && body[k].Type == JTokenType.String);
        Func<JObject> byBody = () => idKey == null ? null : Accounts.FirstOrDefault(a => (string)a[idKey] == (string)body[idKey]);
        JObject account;
        switch (action)
        {
            case "regist":
                if (idKey == null) return Fail("No account name");
                if (byBody() != null) return Fail("Account exists", "1");
                account = (JObject)body.DeepClone();
                uint pid = (uint)(Accounts.Count + 1);
                account["playerId"] = pid; account["groupId"] = 1; account["token"] = "token-" + pid; account["code"] = "code-" + pid;
                Accounts.Add(account);
                return Ok(account);
            case "code":
                account = byBody();
                if (account == null || (body["password"] != null && !JToken.DeepEquals(body["password"], account["password"]))) return Fail("Wrong account or password", "2");
                return Ok(account["code"]);
            case "login":
                account = Accounts.FirstOrDefault(a => (string)a["code"] == Str(query, "code"));
                return account == null ? Fail("Unknown code", "3") : Ok(account);
        }
        return Fail("Unknown route auth/" + action);
    }

    static uint PlayerId(Dictionary<string, string> query, JObject body)
    {
        foreach (var k in new[] { "playerid", "pid", "id" })
            if (query.ContainsKey(k) && ParseUint(query[k]) > 0) return ParseUint(query[k]);
        foreach (var k in new[] { "playerId", "srcId" })
            if (body[k] != null && (uint)body[k] > 0) return (uint)body[k];
        var account = Accounts.FirstOrDefault(a => (string)a["token"] == Str(query, "token"));
        return account == null ? 0 : (uint)account["playerId"];
    }

    static JObject General(uint pid, Dictionary<string, string> query)
    {
        JObject general;
        if (Generals.TryGetValue(pid, out general)) return general;
        var account = Accounts.FirstOrDefault(a => (uint)a["playerId"] == pid);
        string name = account == null ? "Player" + pid : (string)(account["name"] ?? account["account"] ?? ("Player" + pid));
        general = new JObject { { "playerId", pid }, { "groupId", IntOr(query, "groupid", 1) }, { "name", name }, { "level", 1 }, { "experience", 0 },
            { "coins", 0 }, { "diamonds", 0 }, { "pvpCoins", 0 }, { "crystal", 0 }, { "actions", 0 }, { "apRecoverTimePoint", 0 } };
        return Generals[pid] = general;
    }

    static List<JObject> EquipmentOf(uint pid) { return Equipment.TryGetValue(pid, out var l) ? l : Equipment[pid] = new List<JObject>(); }
    static List<JObject> MapsOf(uint pid) { return Maps.TryGetValue(pid, out var l) ? l : Maps[pid] = new List<JObject>(); }

    static JObject UploadMap(uint pid, JObject general, JObject up)
    {
        int chapter = (int?)up["chapter"] ?? 1, level = (int?)up["mapLevel"] ?? 1, type = (int?)up["mapType"] ?? 0;
        var maps = MapsOf(pid);
        var map = maps.FirstOrDefault(m => (int)m["chapter"] == chapter);
        if (map == null) maps.Add(map = new JObject { { "id", (uint)(pid * 1000 + chapter) }, { "playerId", pid }, { "groupId", general["groupId"] }, { "chapter", chapter }, { "sections", new JArray() } });
        var sections = (JArray)map["sections"];
        Func<int, JObject> section = lv =>
        {
            var s = sections.OfType<JObject>().FirstOrDefault(x => (int)x["level"] == lv && (int)x["type"] == type);
            if (s == null) { s = new JObject { { "level", lv }, { "type", type }, { "star", 0 }, { "isLock", true }, { "mission", new JArray(0, 0, 0) } }; sections.Add(s); }
            return s;
        };
        var played = section(level);
        played["isLock"] = false;
        if ((int?)up["result"] == 1)
        {
            played["star"] = Math.Max((int)played["star"], (int?)up["star"] ?? 0);
            var missions = up["mission"] as JArray;
            if (missions != null)
                played["mission"] = new JArray(((JArray)played["mission"]).Select((m, i) => Math.Max((int)m, i < missions.Count ? (int)missions[i] : 0)));
            section(level + 1)["isLock"] = false;
        }
        general["coins"] = (long)general["coins"] + ((long?)up["coins"] ?? 0);
        general["diamonds"] = (long)general["diamonds"] + ((long?)up["diamonds"] ?? 0);
        if (up["reviveStone"] != null) general["reviveStone"] = up["reviveStone"];
        return new JObject { { "general", general }, { "mapList", new JArray(maps) }, { "equipmentList", new JArray(EquipmentOf(pid)) } };
    }

    static JObject Rank(uint pid)
    {
        JObject rank;
        if (!Ranks.TryGetValue(pid, out rank))
        {
            var g = General(pid, NoQuery);
            Ranks[pid] = rank = new JObject { { "id", pid }, { "groupId", g["groupId"] }, { "playerId", pid }, { "pvpGroup", 1 }, { "defendWin", 0 }, { "defendLose", 0 },
                { "attackWin", 0 }, { "attackLose", 0 }, { "victoryScore", 0 }, { "rank", 0 }, { "score", 1000 }, { "win", 0 }, { "lose", 0 },
                { "playerName", g["name"] }, { "profile", "" }, { "LV", g["level"] }, { "pvpCoins", g["pvpCoins"] } };
        }
        Ranked();
        return rank;
    }

    /// <summary>All ranks, the higher group first, then by score (then id), with rank = 1-based position and the player's name and level.</summary>
    static List<JObject> Ranked()
    {
        var list = Ranks.Values.OrderByDescending(r => (int)r["pvpGroup"]).ThenByDescending(r => (int)r["score"]).ThenBy(r => (uint)r["playerId"]).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            var g = General((uint)list[i]["playerId"], NoQuery);
            list[i]["rank"] = i + 1; list[i]["playerName"] = g["name"]; list[i]["LV"] = g["level"];
        }
        return list;
    }

    static JObject Player(uint pid)
    {
        var g = General(pid, NoQuery);
        return new JObject { { "name", g["name"] }, { "profile", "" }, { "level", g["level"] }, { "pvpRank", Rank(pid) }, { "equipments", new JArray(EquipmentOf(pid)) } };
    }

    /// <summary>Elo with K = 32 over the stored scores; both sides get a PVPRecord.</summary>
    static JObject PvpResult(uint pid, JObject result)
    {
        uint target = (uint?)result["againstId"] ?? 0;
        var me = Rank(pid);
        bool won = (int?)result["result"] == 1;
        int change = 16;
        if (target != 0 && target != pid)
        {
            var other = Rank(target);
            double expected = 1 / (1 + Math.Pow(10, ((int)other["score"] - (int)me["score"]) / 400.0));
            change = (int)Math.Round(32 * ((won ? 1 : 0) - expected));
            other["score"] = Math.Max(0, (int)other["score"] - change);
            Count(other, won ? "defendLose" : "defendWin", won ? "lose" : "win");
        }
        else change = won ? change : -change;
        me["score"] = Math.Max(0, (int)me["score"] + change);
        if (won) me["victoryScore"] = (int)me["victoryScore"] + change;
        Count(me, won ? "attackWin" : "attackLose", won ? "win" : "lose");
        Func<uint, uint, int, int, JObject> record = (src, dst, role, res) => new JObject {
            { "id", Records.Count + 1 }, { "groupId", me["groupId"] }, { "srcPlayerId", src }, { "targetPlayerId", dst }, { "role", role }, { "result", res },
            { "rankChange", src == pid ? change : -change }, { "fightName", dst == 0 ? "" : General(dst, NoQuery)["name"] }, { "fightProfile", "" },
            { "fightLevel", dst == 0 ? 0 : General(dst, NoQuery)["level"] }, { "updateTime", NowMs() } };
        bool versus = target != 0 && target != pid;
        Records.Add(record(pid, versus ? target : 0, 0, won ? 1 : 0));
        if (versus) Records.Add(record(target, pid, 1, won ? 0 : 1));
        Ranked();
        return me;
    }

    static readonly Dictionary<string, string> NoQuery = new Dictionary<string, string>();
    static void Count(JObject rank, string a, string b) { rank[a] = (int)rank[a] + 1; rank[b] = (int)rank[b] + 1; }
    static long NowMs() { return (long)(Clock() - new DateTime(1970, 1, 1)).TotalMilliseconds; }

    /// <summary>A new player has six bases (jidiTempId 1-6); the first is purchased and enabled.</summary>
    static List<JObject> JidiOf(uint pid)
    {
        List<JObject> list;
        if (Jidis.TryGetValue(pid, out list)) return list;
        list = Enumerable.Range(1, 6).Select(t => new JObject { { "model", new JObject { { "id", pid * 10 + t }, { "playerId", pid }, { "jidiTempId", t },
            { "enabled", t == 1 }, { "purchased", t == 1 }, { "crystalSpeedLevelId", 1 }, { "resetTime", NowMs().ToString() }, { "crystalLose", 0 } } },
            { "defenderDataList", new JArray() } }).ToList();
        return Jidis[pid] = list;
    }

    static JObject Jidi(uint pid, JObject general, string action, Dictionary<string, string> query, JObject sent)
    {
        var list = JidiOf(pid);
        var id = sent["model"] != null ? sent["model"]["id"] : null;
        var jidi = list.FirstOrDefault(j => JToken.DeepEquals(j["model"]["id"], id));
        if (jidi == null) return Fail("Unknown base");
        var model = (JObject)jidi["model"];
        switch (action)
        {
            case "update":
                if (sent["defenderDataList"] != null) jidi["defenderDataList"] = sent["defenderDataList"];
                if (sent["model"]["crystalSpeedLevelId"] != null) model["crystalSpeedLevelId"] = sent["model"]["crystalSpeedLevelId"];
                return Ok(jidi);
            case "enable":
                if (!(bool)model["purchased"]) return Fail("Not purchased");
                foreach (var j in list) j["model"]["enabled"] = false;
                model["enabled"] = true;
                return Ok(jidi);
            case "buy":
                int price = IntOr(query, "price", 0);
                if ((bool)model["purchased"]) return Fail("Already purchased");
                if ((int)general["crystal"] < price) return Fail("Not enough crystal");
                general["crystal"] = (int)general["crystal"] - price;
                model["purchased"] = true;
                return Ok(general);
            default: // crystal: one crystal per minute per speed level since the last collection
                long now = NowMs(), last = long.Parse((string)model["resetTime"]);
                int gained = (int)((now - last) / 60000) * Math.Max(1, (int)model["crystalSpeedLevelId"]);
                general["crystal"] = (int)general["crystal"] + gained;
                model["resetTime"] = now.ToString();
                var reply = (JObject)jidi.DeepClone();
                reply["newGeneral"] = general;
                return Ok(reply);
        }
    }

    /// <summary>A victory takes the target base's crystalLose (at least 1) from its owner.</summary>
    static JObject JidiResult(uint pid, JObject general, JObject up)
    {
        int crystal = 0;
        var target = Jidis.Values.SelectMany(l => l).FirstOrDefault(j => JToken.DeepEquals(j["model"]["id"], up["targetJidiId"]));
        if ((int?)up["result"] == 1 && target != null)
        {
            var owner = General((uint)target["model"]["playerId"], NoQuery);
            crystal = Math.Min((int)owner["crystal"], Math.Max(1, (int)target["model"]["crystalLose"]));
            owner["crystal"] = (int)owner["crystal"] - crystal;
            general["crystal"] = (int)general["crystal"] + crystal;
        }
        return new JObject { { "crystal", crystal }, { "newGeneral", general } };
    }

    static void Merge(JObject into, JObject from) { foreach (var p in from.Properties().Where(p => p.Name != "playerId")) into[p.Name] = p.Value; }
    static uint ParseUint(string s) { uint v; return uint.TryParse(s, out v) ? v : 0; }
    static string Str(Dictionary<string, string> q, string k) { string v; return q.TryGetValue(k, out v) ? v : null; }
    static int IntOr(Dictionary<string, string> q, string k, int def) { int v; return q.ContainsKey(k) && int.TryParse(q[k], out v) ? v : def; }
}
