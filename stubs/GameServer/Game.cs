// Stands in for the game's servers: G_GAME_LOADING and the init data the client loads after role login.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Game
    {
        /// <summary>What the G_GAME_LOADING batch holds: the messages HRLogicLogin registers as
        /// listeners (not requested on their own) before it sends G_GAME_LOADING.</summary>
        public static readonly SERVERMESSAGE[] LoadingBatch =
        {
            SERVERMESSAGE.G_ROLE_ICON, SERVERMESSAGE.G_VIP_INIT, SERVERMESSAGE.G_ASTROLOGY_INIT,
            SERVERMESSAGE.G_GET_FIGHT, SERVERMESSAGE.G_GIFTPACK_DJ_INIT, SERVERMESSAGE.G_PRIZE_INFO,
            SERVERMESSAGE.G_DUPLICATE_ACTIVITY_INIT, SERVERMESSAGE.G_GIFTPACK_ZX_INIT, SERVERMESSAGE.G_REGISTRATION_INIT,
        };

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_GAME_LOADING] = Loading;
            // Role
            t[SERVERMESSAGE.G_GET_FIGHT] = R((r, role) => J.O("a", Fight(r.State, role)));
            // The main screen's reward icons ("a" 0 level gifts, 1 open-server gifts): "b" 1 shown while one is unclaimed
            t[SERVERMESSAGE.G_ROLE_ICON] = R((r, role) => J.A(new[] { Vip.LevelGifts.Keys.Any(k => !role.Has("levelGifts", k)),
                Vip.OpenGifts.Keys.Any(k => !role.Has("openGifts", k)) }.Select((left, i) => (JsonNode)J.O("a", i, "b", left ? 1 : 0))));
            t[SERVERMESSAGE.G_VIPDAILYWELFARE_INIT] = R((r, role) => J.O("a", role.I("vip") > 0 ? (Today(role, "vipWelfare") ? 1 : 2) : 0));
            // Bag: counts ("a" total, "b" page size, "c" capacity), then pages from "a" (1-based), "b" items
            t[SERVERMESSAGE.G_PROPS_INIT1] = R((r, role) => Count(role.Objs("props").Count(), role.I("bagSize", 100)));
            t[SERVERMESSAGE.G_PROPS_INIT] = Page("props", 1, p => J.O("a", p.I("uid"), "b", p.I("id"), "c", p.I("num", 1)));
            t[SERVERMESSAGE.G_TREASURE_BAG_INIT1] = R((r, role) => Count(Treasures(r, role).Count(), role.I("treasureSize", 50)));
            t[SERVERMESSAGE.G_TREASURE_BAG_INIT] = R((r, role) => Paged(r, Treasures(r, role), 1, x => J.O("a", x.I("uid"), "b", x.I("id"),
                "c", r.State.Catalog("equipment", x.I("id")).I("place"), "d", x.I("lv", 1), "e", x.I("on"), "f", 0, "g", x.I("exp"), "h", x.I("refine"))));
            // Generals (pages from "a", 0-based) and soul fragments
            t[SERVERMESSAGE.G_MILITARY_GENERAL_NUM] = R((r, role) => J.O("a", role.I("generalSize", 50), "b", PageSize, "c", role.Objs("generals").Count()));
            t[SERVERMESSAGE.G_MILITARY_GENERAL_INIT] = R((r, role) => Paged(r, role.Objs("generals"), 0, g => Generals.Entry(r.State, role, g)));
            t[SERVERMESSAGE.G_WUSOUL_NUM] = R((r, role) => J.O("a", role.Objs("wuhun").Count(), "b", PageSize));
            t[SERVERMESSAGE.G_WUSOUL_INIT] = Page("wuhun", 0, w => J.O("a", w.I("uid"), "b", w.I("id"), "c", w.I("progress"), "d", w.I("general")));
            // Equipment (slots 1-4 only) and equipment fragments
            t[SERVERMESSAGE.G_EQUIPMENT_BAG_INIT1] = R((r, role) => Count(Equipment(r, role).Count(), role.I("equipSize", 100)));
            t[SERVERMESSAGE.G_EQUIPMENT_BAG_INIT] = R((r, role) => Paged(r, Equipment(r, role), 1, e => EquipmentEntry(r.State, e)));
            t[SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT1] = R((r, role) => Count(role.Objs("chips").Count(), role.I("chipSize", 100)));
            t[SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT] = Page("chips", 1, c => J.O("a", c.I("uid"), "b", c.I("id"), "c", c.I("num", 1)));
            // Fashions: all of them ("a" of the request is the role id, not a page start)
            t[SERVERMESSAGE.G_FASHION_LIST_INIT] = R((r, role) => J.O("a", J.A(role.Objs("fashions").Select(f => (JsonNode)J.O("a", f.I("uid"), "b", f.I("id"), "c", f.I("lv", 1), "d", f.I("on"))))));
            // Line-up: every seat open at the role's level or taken, {"a" slot, "b" general id (0 empty, as the
            // client sends an empty seat back), "c" level}; replacing sets the slots from "p1".."pN"
            t[SERVERMESSAGE.G_ARRAY_LINEUP_INIT] = R((r, role) => J.A(Enumerable.Range(1, 6)
                .Select(seat => (seat, g: role.Objs("generals").FirstOrDefault(g => g.I("pos") == seat)))
                .Where(x => x.g != null || role.I("level", 1) >= Generals.SeatLevel[x.seat])
                .Select(x => (JsonNode)J.O("a", x.seat, "b", x.g?.I("id") ?? 0, "c", x.g?.I("lv", 1) ?? 0))));
            t[SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_ALL] = LineupReplace;
            // Duplicates (campaign): page count, pages of passes, elites, star boxes
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT_TIME] = R((r, role) => J.O("a", (role.Objs("duplicates").Count() + PageSize - 1) / PageSize));
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT] = R((r, role) => J.O("p", role.I("challenges", 20), "w", 0,
                "q", J.A(role.Objs("duplicates").Skip(Math.Max(0, r.N("a"))).Take(PageSize).Select(d => (JsonNode)J.O(
                    "a", d.I("pass"), "b", d.I("times", 5), "c", d.I("stars"), "d", d.I("dup"), "e", d.I("cd"))))));
            t[SERVERMESSAGE.G_DUPLICATE_ELITE_INIT] = R((r, role) => J.O("a", role.I("eliteTimes", 3), "b",
                string.Join("_", role.Arr("elites").Select(e => e.ToString()))));
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX_INIT] = R((r, role) => J.A(role.Objs("duplicates").GroupBy(d => d.I("dup"))
                .Select(g => (JsonNode)J.O("a", g.Key, "b", g.Sum(d => d.I("stars")), "c", string.Join("_",
                    role.Objs("starBoxes").Where(b => b.I("dup") == g.Key).Select(b => b.I("stars")))))));
            // The campaign's marks: "a" 0 elite fights left, 1 an open activity duplicate's, 2 both, -1 neither
            t[SERVERMESSAGE.G_ACTIVITY_CAN] = R((r, role) =>
            {
                bool elite = role.I("eliteTimes", 3) > 0;
                bool activity = Combat.Rows("b_duplicate_activity_tb").Any(a => a[3] != "1" && Combat.TimesLeft(role, a[0]) > 0);
                return J.O("a", elite && activity ? 2 : activity ? 1 : elite ? 0 : -1);
            });
            // Mail: unread counts ("a" system, "b" messages, "c" friends), list by menu, read, delete
            t[SERVERMESSAGE.G_MAIL_NOREAD_NUM] = R((r, role) => J.O("a", Unread(role, 12), "b", Unread(role, 11), "c", Unread(role, 13)));
            t[SERVERMESSAGE.G_Mail_INIT] = MailList;
            t[SERVERMESSAGE.G_MAIL_ISREAD] = (r) => WithMail(r, (role, m) => m["read"] = 1);
            t[SERVERMESSAGE.G_MAIL_DELETE] = (r) => WithMail(r, (role, m) => role.Arr("mails").Remove(m));
            // Friends
            t[SERVERMESSAGE.G_FRIEND_PATI_NUM] = R((r, role) => J.O("a", role.I("friendGifts")));
            t[SERVERMESSAGE.G_FRIEND_INIT] = FriendList;
            // Other init data the client waits for
            t[SERVERMESSAGE.G_GIFTPACK_ZX_INIT] = R((r, role) => J.O("a", role.I("onlineClaimed"), "b", Vip.OnlineWait(role)));
            t[SERVERMESSAGE.G_REGISTRATION_CAN] = R((r, role) => Today(role, "signed") ? r.Fail(1, "") : null);
        }

        const int PageSize = 10;

        static JsonObject Count(int total, int capacity) => J.O("a", total, "b", PageSize, "c", capacity);

        /// <summary>A page of a role list: request "a" start (1- or 0-based), "b" size; reply {"a":[..]}.</summary>
        static Handler Page(string key, int firstIndex, Func<JsonObject, JsonNode> map) =>
            r => WithRole(r, role => Paged(r, role.Objs(key), firstIndex, map));

        static JsonNode Paged(Req r, IEnumerable<JsonObject> items, int firstIndex, Func<JsonObject, JsonNode> map)
        {
            int size = r.N("b") > 0 ? r.N("b") : PageSize;
            return J.O("a", J.A(items.Skip(Math.Max(0, r.N("a") - firstIndex)).Take(size).Select(map)));
        }


        /// <summary>G_GAME_LOADING ("a" role id): a batch, each entry "a" message id and "b" the
        /// Base64 of that message's {"st","da"}.</summary>
        static JsonNode Loading(Req r)
        {
            if (r.Conn != null && r.Args.L("a") > 0 && r.State.RoleById(r.Args.L("a")) != null) r.Conn.RoleId = r.Args.L("a");
            if (r.Role == null) return r.Fail(1, "角色未登录");
            JsonArray batch = new JsonArray();
            foreach (SERVERMESSAGE msg in LoadingBatch)
            {
                Req sub = r.Sub(msg);
                JsonNode da = Handlers.Table[msg](sub);
                batch.Add(Handlers.BatchEntry(msg, J.O("st", J.O("cd", sub.Cd, "dt", sub.Dt), "da", da ?? new JsonObject())));
            }
            return batch;
        }

        /// <summary>Fight value: the line-up's generals, stats from the catalog at their level.</summary>
        public static int Fight(ServerState st, JsonObject role)
        {
            int sum = 0;
            foreach (JsonObject g in role.Objs("generals").Where(g => g.I("pos") > 0))
            {
                JsonNode c = st.Catalog("generals", g.I("id"));
                if (c == null) continue;
                int lv = g.I("lv", 1);
                sum += (int)((c.D("hp") + c.D("ghp") * (lv - 1)) / 10 + c.D("atk") + c.D("gatk") * (lv - 1)
                    + c.D("def") + c.D("gdef") * (lv - 1) + c.D("mdef") + c.D("gmdef") * (lv - 1)) + g.I("star", 1) * 50;
            }
            return sum;
        }

        static IEnumerable<JsonObject> Equipment(Req r, JsonObject role) =>
            role.Objs("equipment").Where(e => r.State.Catalog("equipment", e.I("id")).I("place") is >= 1 and <= 4);

        static IEnumerable<JsonObject> Treasures(Req r, JsonObject role) =>
            role.Objs("treasures").Where(e => r.State.Catalog("equipment", e.I("id")).I("place") is 5 or 6);

        static JsonObject EquipmentEntry(ServerState st, JsonObject e)
        {
            JsonNode c = st.Catalog("equipment", e.I("id"));
            JsonObject o = J.O("a", e.I("uid"), "b", e.I("id"), "c", c.I("place"), "e", e.I("lv"), "f", e.I("on"),
                "g", Bag.Spent(st, e), "t", e.I("washType"), "u", c.I("suit"));
            foreach (char k in "hijklmnopqrs") o[k.ToString()] = J.V(e["wash"]?.I(k.ToString()) ?? 0);
            return o;
        }

        /// <summary>"p1".."pN" are general ids for slots 1..N (0 empty, but not slot 1, which the client reads at every
        /// login); all must be the role's generals: a seat's own general first, then one seated elsewhere, so that a
        /// copy of it is not swapped in. Partners (seats below 0) not among them keep their seats. The generals whose
        /// seat changed are pushed (G_MILITARY_CHANG_SEND_TO_CLIENT).</summary>
        static JsonNode LineupReplace(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            List<JsonObject> generals = role.Objs("generals").ToList();
            Dictionary<JsonObject, int> slots = new Dictionary<JsonObject, int>();
            for (int slot = 1; r.Args.ContainsKey("p" + slot); slot++)
            {
                int id = r.N("p" + slot);
                if (id == 0) continue;
                JsonObject g = generals.Where(x => x.I("id") == id && !slots.ContainsKey(x)).OrderBy(x => x.I("pos") == slot ? 0 : x.I("pos") > 0 ? 1 : 2).FirstOrDefault();
                if (g == null) return r.Fail(1, "武将不存在");
                slots[g] = slot;
            }
            if (!slots.ContainsValue(1)) return r.Fail(1, "第一个阵位不能为空");
            List<JsonObject> moved = generals.Where(g => g.I("pos") != (slots.TryGetValue(g, out int s) ? s : Math.Min(g.I("pos"), 0))).ToList();
            foreach (JsonObject g in moved) g["pos"] = slots.TryGetValue(g, out int s) ? s : 0;
            if (moved.Count > 0) Bag.Push(r, new JsonArray(), new JsonArray(), (SERVERMESSAGE.G_MILITARY_CHANG_SEND_TO_CLIENT, J.A(moved.Select(g => (JsonNode)Generals.Entry(r.State, role, g)))));
            return null;
        }

        static int Unread(JsonObject role, int menu) => role.Objs("mails").Count(m => m.I("menu") == menu && m.I("read") == 0);

        /// <summary>"a" menu (12 system, 11 messages, 13 friends): that menu's mails, newest first.</summary>
        static JsonNode MailList(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string now = J.Now();
            return J.A(role.Objs("mails").Where(m => m.I("menu") == r.N("a")).OrderByDescending(m => m.I("id")).Select(m =>
            {
                JsonObject from = r.State.RoleById(m.L("from"));
                return (JsonNode)J.O("id", m.I("id"), "TypeID", m.I("menu"), "DataRt", m.I("type", 1), "IsRead", m.I("read"),
                    "PropsStr", m.S("props", "0"), "Sex", from?.I("sex") ?? 0, "Level", from?.I("level") ?? 0,
                    "DataDetail", m.S("detail"), "DataID", m.L("from"), "CreateDate", m.S("date", now), "Now", now);
            }));
        }

        static JsonNode WithMail(Req r, Action<JsonObject, JsonObject> change)
        {
            JsonObject role = r.Role;
            JsonObject mail = role?.Objs("mails").FirstOrDefault(m => m.I("id") == r.N("a"));
            if (mail == null) return r.Fail(1, "邮件不存在");
            change(role, mail);
            return null;
        }

        /// <summary>{"a": friends ("a" id, "b" gave stamina today, "c" fight, "d" name, "e" level,
        /// "f" online, "g" sex, "h" last login), "b": stamina gifts waiting}.</summary>
        static JsonNode FriendList(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonArray list = new JsonArray();
            foreach (JsonNode id in role.Arr("friends"))
            {
                JsonObject f = long.TryParse(id.ToString(), out long fid) ? r.State.RoleById(fid) : null;
                if (f == null) continue;
                bool online = r.Host.Sessions.Keys.Any(s => s.RoleId == f.L("id"));
                list.Add(J.O("a", f.L("id"), "b", role.Has("gaveStamina", f.I("id")) ? 1 : 0, "c", Fight(r.State, f), "d", f.S("name"),
                    "e", f.I("level", 1), "f", online ? 1 : 0, "g", f.I("sex"), "h", f.S("lastLogin", f.S("created", J.Now()))));
            }
            return J.O("a", list, "b", role.I("friendGifts"));
        }

        static bool Today(JsonObject role, string key) => role.S(key).StartsWith(DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

    }
}
