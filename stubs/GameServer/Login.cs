// Stands in for the game's servers: account, server-list and role login/creation messages (HRLogicLogin, HRLogicRole).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public static class Login
    {
        // Result codes; the client shows the "dt" text of any non-zero code.
        public const int NoAccount = 1, WrongPassword = 2, AccountExists = 3, BadInput = 4,
            NameTaken = 5, RoleExists = 6, NoRole = 1, CodeRefused = 1;

        static readonly Regex AlNum = new Regex("^[A-Za-z0-9]{6,12}$");

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_GET_VERSION_CHECK] = VersionCheck;
            t[SERVERMESSAGE.G_GET_ACCOUNT_URL] = r => J.O("a", r.Host.AccountUrl);
            t[SERVERMESSAGE.G_GET_SERVER_CNF] = ServerConfig;
            t[SERVERMESSAGE.G_GET_REAL_HTTP_URL] = r => J.O("a", r.Host.AccountUrl, "b", r.Host.BaseUrl + "voice?content=");
            t[SERVERMESSAGE.G_GET_ACTCODE_CHECK] = r => r.Fail(CodeRefused, "激活码无效");
            t[SERVERMESSAGE.G_ACCOUNT_LOGIN] = AccountLogin;
            t[SERVERMESSAGE.G_LOGIN_CREATE] = AccountCreate;
            t[SERVERMESSAGE.G_ACCOUNT_PWD_UPDATE] = PasswordUpdate;
            t[SERVERMESSAGE.G_GET_SERVER_NUM] = r => J.O("a", r.State.Servers.Count, "b", r.State.Config("account").I("serverPageSize", 10));
            t[SERVERMESSAGE.G_ACCOUNT_SERVER_LIST] = ServerList;
            t[SERVERMESSAGE.G_SAVE_SERVER_ID] = SaveServer;
            t[SERVERMESSAGE.G_ROLE_LOGIN_CHECK] = LineCheck;
            t[SERVERMESSAGE.G_ROLE_LOGIN] = RoleLogin;
            t[SERVERMESSAGE.G_ROLE_CREATE] = RoleCreate;
            t[SERVERMESSAGE.G_ROLE_RAND_NAME_REQ] = RandomNames;
            t[SERVERMESSAGE.G_ROLE_LOGINOUT] = RoleLogout;
            t[SERVERMESSAGE.G_ROLE_TIMER] = RoleTimer;
        }

        /// <summary>"a": 0 none, 1 optional, 2 forced update (the client's version against the seed's
        /// "version" min/latest); "b" update URL; "c" exchange code shown; "d" payment allowed.</summary>
        static JsonNode VersionCheck(Req r)
        {
            JsonNode v = r.State.Config("version");
            string client = r.A("a");
            int type = Compare(client, v.S("min", "0")) < 0 ? 2 : Compare(client, v.S("latest", "0")) < 0 ? 1 : 0;
            return J.O("a", type, "b", type > 0 ? v.S("url") : "", "c", v.I("exchangeCode"), "d", v.I("payment"));
        }

        static int Compare(string a, string b)
        {
            int[] x = a.Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).ToArray();
            int[] y = b.Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).ToArray();
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
                if (c != 0) return c;
            }
            return 0;
        }

        /// <summary>List of {"a": type, "b": value}: 1 download root, 2 GM, 3 announcements, 4 pay,
        /// 5 show ads, 8 login token.</summary>
        static JsonNode ServerConfig(Req r)
        {
            string b = r.Host.BaseUrl;
            return new JsonArray(
                J.O("a", 1, "b", r.Host.FilesUrl),
                J.O("a", 2, "b", b + "gm?content="),
                J.O("a", 3, "b", b + "notice?content="),
                J.O("a", 4, "b", b + "pay"),
                J.O("a", 5, "b", r.State.Config("account").I("showAd")),
                J.O("a", 8, "b", b + "token?content="));
        }

        static JsonNode AccountLogin(Req r)
        {
            JsonObject acc = r.State.AccountByName(r.A("a"));
            if (acc == null) return r.Fail(NoAccount, "账号不存在");
            if (acc.S("password") != r.A("b")) return r.Fail(WrongPassword, "密码错误");
            acc["lastLogin"] = J.Now();
            return J.O("a", acc.L("id"), "b", r.State.Config("account").S("platformName"),
                "c", acc.I("test"), "d", acc.I("whiteList"));
        }

        static JsonNode AccountCreate(Req r)
        {
            string name = r.A("a").Trim(), password = r.A("b");
            if (!AlNum.IsMatch(name)) return r.Fail(BadInput, "账号长度不正确");
            if (!AlNum.IsMatch(password)) return r.Fail(BadInput, "密码长度不正确");
            if (r.State.AccountByName(name) != null) return r.Fail(AccountExists, "账号已存在");
            long id = r.State.NextId("accounts", 10001);
            r.State.Root.Arr("accounts").Add(J.O("id", id, "name", name, "password", password, "email", r.A("d"),
                "platform", r.A("c"), "created", J.Now(), "lastServer", 0));
            return J.O("a", id);
        }

        static JsonNode PasswordUpdate(Req r)
        {
            JsonObject acc = r.State.AccountByName(r.A("a"));
            if (acc == null) return r.Fail(NoAccount, "账号不存在");
            if (acc.S("password") != r.A("b")) return r.Fail(WrongPassword, "原密码错误");
            if (!AlNum.IsMatch(r.A("c"))) return r.Fail(BadInput, "密码长度不正确");
            acc["password"] = r.A("c");
            return null;
        }

        /// <summary>Entries "c".."d" (1-based, inclusive) of the list; each points at this socket.
        /// "h" is -1 on the account's last server, "i" 1 when recommended.</summary>
        static JsonNode ServerList(Req r)
        {
            List<JsonObject> servers = r.State.Servers;
            JsonObject acc = r.State.AccountById(r.Args.L("a")) ?? r.State.AccountById(r.AccountId);
            int last = acc?.I("lastServer") ?? 0;
            int from = Math.Max(1, r.N("c")), to = Math.Min(servers.Count, r.N("d") > 0 ? r.N("d") : servers.Count);
            JsonArray list = new JsonArray();
            for (int i = from; i <= to; i++)
            {
                JsonObject s = servers[i - 1];
                list.Add(J.O("a", s.I("id"), "b", s.S("name"), "c", s.I("state", 1), "d", s.I("index"),
                    "e", r.Host.Host, "f", r.Host.SocketPort, "g", r.Host.AccountUrl,
                    "h", s.I("index") == last ? -1 : 0, "i", s.I("recommend")));
            }
            return list;
        }

        static JsonNode SaveServer(Req r)
        {
            JsonObject acc = r.State.AccountById(r.Args.L("a")) ?? r.State.AccountById(r.AccountId);
            if (acc == null) return r.Fail(NoAccount, "账号不存在");
            if (r.State.ServerByIndex(r.N("b")) == null) return r.Fail(BadInput, "服务器不存在");
            acc["lastServer"] = r.N("b");
            return null;
        }

        /// <summary>"a": the queue position (0: no queue), from the roles online on this server.</summary>
        static JsonNode LineCheck(Req r)
        {
            int index = r.Conn?.ServerIndex ?? r.Env.I("ld");
            int online = r.Host.Sessions.Keys.Count(s => s.ServerIndex == index && s.RoleId > 0);
            return J.O("a", Math.Max(0, online - r.State.Config("account").I("lineCapacity", 1000)));
        }

        /// <summary>"a" account, "b" server id, "d" server index. No role there: code 1 (the client
        /// then opens role creation).</summary>
        static JsonNode RoleLogin(Req r)
        {
            long accountId = r.Args.L("a") > 0 ? r.Args.L("a") : r.AccountId;
            int index = r.N("d") > 0 ? r.N("d") : r.Conn?.ServerIndex ?? 0;
            JsonObject role = r.State.RoleOf(accountId, index);
            if (role == null) return r.Fail(NoRole, "");
            foreach (Session other in r.Host.Sessions.Keys)
            {
                if (other != r.Conn && other.RoleId == role.L("id")) other.ForceOffline();
            }
            if (r.Conn != null) r.Conn.RoleId = role.L("id");
            role["lastLogin"] = J.Now();
            return RoleData(role);
        }

        /// <summary>The role's base data as the login reply carries it ("a".."s").</summary>
        public static JsonObject RoleData(JsonObject role)
        {
            int phyNext = Regen(role, "phy", 360), patiNext = Regen(role, "pati", 1800);
            int phyLeft = role.I("phyMax", 100) - role.I("phy"), patiLeft = role.I("patiMax", 30) - role.I("pati");
            return J.O("a", role.L("id"), "b", role.S("name"), "c", role.I("level", 1), "d", role.I("exp"),
                "e", role.I("sex"), "f", role.I("phy"), "g", role.I("pati"), "h", role.I("gold"),
                "i", role.I("silver"), "j", role.I("generSoul"), "k", role.I("jadeSoul"), "l", role.I("popular"),
                "m", role.I("legionContr"), "n", role.I("phyMax", 100), "o", role.I("patiMax", 30),
                "p", phyNext, "q", patiNext,
                "r", phyLeft > 0 ? phyNext + (phyLeft - 1) * 360 : -1,
                "s", patiLeft > 0 ? patiNext + (patiLeft - 1) * 1800 : -1);
        }

        /// <summary>Adds one point of stamina (phy) or breath (pati) per <paramref name="interval"/>
        /// seconds since the last tick, up to the limit; returns the seconds to the next point (-1 when full).</summary>
        public static int Regen(JsonObject role, string key, int interval)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long tick = role.L(key + "Tick", now);
            int max = role.I(key + "Max", key == "phy" ? 100 : 30);
            int value = role.I(key);
            if (value >= max)
            {
                role[key + "Tick"] = now;
                return -1;
            }
            long gained = (now - tick) / interval;
            value = (int)Math.Min(max, value + gained);
            tick += gained * interval;
            role[key] = value;
            role[key + "Tick"] = value >= max ? now : tick;
            return value >= max ? -1 : (int)Math.Max(1, interval - (now - tick));
        }

        /// <summary>Values that change the stamina (G_ROLE_DATA_UPDATE type 2) get its timers, which the
        /// client counts down itself: 12 the seconds to the next point, 14 to full (-1 when full), as "p" and "r" above.</summary>
        public static void PhyTimers(JsonObject role, JsonArray values)
        {
            if (role == null || !values.OfType<JsonObject>().Any(e => e.I("a") == 2)) return;
            int next = Regen(role, "phy", 360), left = role.I("phyMax", 100) - role.I("phy");
            values.Add(J.O("a", 12, "b", next, "c", 0));
            values.Add(J.O("a", 14, "b", left > 0 ? next + (left - 1) * 360 : -1, "c", 0));
        }

        /// <summary>"a" account, "b" name, "c" sex (0 girl, 1 boy), "d" server id, "e" server index.
        /// The new role is the seed's "newRole" with the main hero (99999 boy, 99998 girl) at slot 1.</summary>
        static JsonNode RoleCreate(Req r)
        {
            long accountId = r.Args.L("a") > 0 ? r.Args.L("a") : r.AccountId;
            int index = r.N("e") > 0 ? r.N("e") : r.Conn?.ServerIndex ?? 0;
            string name = r.A("b").Trim();
            if (r.State.AccountById(accountId) == null) return r.Fail(NoAccount, "账号不存在");
            if (name.Length == 0) return r.Fail(BadInput, "名字不能为空");
            if (name.Length > 12) return r.Fail(BadInput, "名字长度不正确");
            if (r.State.Roles.Any(x => x.S("name") == name)) return r.Fail(NameTaken, "名字已被使用");
            if (r.State.ServerByIndex(index) == null) return r.Fail(BadInput, "服务器不存在");
            if (r.State.RoleOf(accountId, index) != null) return r.Fail(RoleExists, "该服务器已有角色");
            JsonObject role = (r.State.Root["newRole"]?.DeepClone() as JsonObject) ?? new JsonObject();
            long id = r.State.NextId("roles", 100001);
            int sex = r.N("c") == 1 ? 1 : 0;
            role["id"] = id;
            role["account"] = accountId;
            role["server"] = index;
            role["name"] = name;
            role["sex"] = sex;
            role["created"] = J.Now();
            role.Arr("generals").Insert(0, J.O("uid", ServerState.NextUid(role), "id", sex == 1 ? 99999 : 99998,
                "lv", role.I("level", 1), "star", 1, "pos", 1));
            int mailId = 1;
            foreach (JsonObject mail in role.Objs("mails")) mail["id"] = mailId++;
            r.State.Root.Arr("roles").Add(role);
            return J.O("a", id);
        }

        /// <summary>"b" sex: up to five unused names from the seed's pool for that sex.</summary>
        static JsonNode RandomNames(Req r)
        {
            string sex = r.N("b") == 1 ? "1" : "0";
            HashSet<string> used = new HashSet<string>(r.State.Roles.Select(x => x.S("name")));
            List<string> pool = r.State.Config("randomNames").Arr(sex).Select(n => n.GetValue<string>())
                .Where(n => !used.Contains(n)).ToList();
            Random rnd = new Random();
            List<string> names = pool.OrderBy(_ => rnd.Next()).Take(5).ToList();
            for (int i = 1; names.Count < 5; i++)
            {
                string n = (sex == "1" ? "无名侠" : "无名女侠") + (used.Count + i).ToString(CultureInfo.InvariantCulture);
                if (!used.Contains(n) && !names.Contains(n)) names.Add(n);
            }
            return J.A(names.Select(n => (JsonNode)J.O("a", n)));
        }

        static JsonNode RoleLogout(Req r)
        {
            if (r.Conn != null) r.Conn.RoleId = 0;
            return null;
        }

        /// <summary>"b": 1 breath, 2 stamina. Regenerates, replies "a" seconds to the next point and
        /// "b" the type, and pushes the new value (G_ROLE_DATA_UPDATE: "a" ROLEDATATYPE, "b" value, "c" delta).</summary>
        static JsonNode RoleTimer(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(NoRole, "");
            int type = r.N("b") == 1 ? 1 : 2;
            string key = type == 1 ? "pati" : "phy";
            int before = role.I(key);
            int next = Regen(role, key, type == 1 ? 1800 : 360);
            int delta = role.I(key) - before;
            if (delta != 0 && r.Conn != null)
            {
                r.Conn.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", type == 1 ? 3 : 2, "b", role.I(key), "c", delta))));
            }
            return J.O("a", next, "b", type);
        }
    }
}
