// Stands in for the game's servers: the generals of HRLogicMilitaryGeneral (strengthen, sell, bag
// expansion, the furnace's rebirth) and the line-up of HRLogicArray (a general into a seat).
// Level costs follow b_military_strengthen_exp_tb as the client reads it (row quality S-1 for a star S,
// at least 1; the cost of level L at quality Q is 100*Q*L). Sale prices (b_military_general_info_tb
// Value) and advancing (b_military_advanced_tb) are read from the shipped tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Generals
    {
        // Result codes; the client shows the "dt" text of any non-zero code.
        public const int NotFound = 1, NotAllowed = 2, NoSoul = 3, MaxLevel = 4, NoGold = 5, Locked = 6, NoItems = 7, NoSilver = 8;

        /// <summary>Seats 2-6 open at these role levels (HRSceneTeam).</summary>
        internal static readonly int[] SeatLevel = { 0, 0, 2, 5, 12, 16, 22 };

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_MILITARY_STRENGTHEN] = Strengthen;
            t[SERVERMESSAGE.G_MILITARY_SELL] = Sell;
            t[SERVERMESSAGE.G_MILITARY_BACKPACK] = Expand;
            t[SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_UP] = Seat;
            t[SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_MORE] = Partners;
            t[SERVERMESSAGE.G_MILITARY_ADVANCED] = Advance;
            t[SERVERMESSAGE.G_WUSOUL_RECRUIT] = Recruit;
            t[SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_INIT] = OtherLineup;
            t[SERVERMESSAGE.G_ILLUSTRATIONS_INIT] = Illustrations;
            // Famous generals (the role's "famous": "id", "lv" from 0, "exp" goodwill so far).
            t[SERVERMESSAGE.G_FAMOUS_GENERAL_NUM] = r => WithRole(r, role => J.O("a", role.Objs("famous").Count(), "b", 10, "c", Goodwill(role)));
            t[SERVERMESSAGE.G_FAMOUS_GENERAL_INIT] = r => WithRole(r, role => J.O("a", J.A(role.Objs("famous").Skip(Math.Max(0, r.N("a")))
                .Take(r.N("b") > 0 ? r.N("b") : 10).Select(f => (JsonNode)J.O("a", f.I("id"), "b", f.I("lv"), "c", f.I("exp"),
                    "d", r.State.Catalog("generals", f.I("id")).I("camp"), "e", 0)))));
            t[SERVERMESSAGE.G_FAMOUS_GENERAL_GOODLEVLE_UP] = Gift;
        }

        static int Goodwill(JsonObject role) => role.Objs("famous").Sum(f => f.I("exp"));

        /// <summary>"a" famous general id, "b" a gift prop (b_famous_gift_tb): one of it is given, its
        /// GoodFeel added to the general's goodwill, which raises the level each time it reaches the next
        /// level's Exp (b_famous_general_tb). The client takes the prop from its bag itself. Reply "a" level, "b" goodwill,
        /// "c" crit (0), "d" crit rate, "e" all goodwill.</summary>
        static JsonNode Gift(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject f = role.Objs("famous").FirstOrDefault(x => x.I("id") == r.N("a"));
            if (f == null) return r.Fail(NotFound, "名将不存在");
            string[] gift = Combat.Rows("b_famous_gift_tb").FirstOrDefault(x => Combat.Int(x[0]) == r.N("b"));
            if (gift == null) return r.Fail(NotAllowed, "该道具不能赠送");
            JsonObject p = role.Objs("props").FirstOrDefault(x => x.I("id") == r.N("b") && x.I("num") > 0);
            if (p == null) return r.Fail(NoItems, "道具不足");
            p["num"] = p.I("num") - 1;
            f["exp"] = f.I("exp") + Combat.Int(gift[1]);
            for (string[] next; (next = Combat.Rows("b_famous_general_tb").FirstOrDefault(x => Combat.Int(x[0]) == f.I("id") && Combat.Int(x[1]) == f.I("lv") + 1)) != null
                && f.I("exp") >= Combat.Int(next[4]);)
            {
                f["lv"] = f.I("lv") + 1;
            }
            if (p.I("num") <= 0) role.Arr("props").Remove(p);
            return J.O("a", f.I("lv"), "b", f.I("exp"), "c", 0, "d", 0, "e", Goodwill(role));
        }

        /// <summary>"a" a role id: that role's line-up ("a" generals as G_MILITARY_GENERAL_INIT lists them),
        /// worn equipment ("b": "a" uid, "b" id, "c" place, "d" star, "e" level, "f" wearer's uid), worn
        /// treasures ("c": "a" uid, "b" id, "c" place, "d" star, "e" level, "f" wearer, "g" refine),
        /// souls ("d") and "e": "a" sex, "b" corps name, "c" fight, "d" level.</summary>
        static JsonNode OtherLineup(Req r)
        {
            JsonObject other = r.State.RoleById(r.Args.L("a"));
            if (other == null) return r.Fail(NotFound, "玩家不存在");
            JsonArray generals = J.A(other.Objs("generals").Where(g => g.I("pos") > 0).OrderBy(g => g.I("pos")).Select(g => (JsonNode)Entry(r.State, other, g)));
            Func<JsonObject, int> place = e => r.State.Catalog("equipment", e.I("id")).I("place");
            JsonArray equipment = J.A(other.Objs("equipment").Where(e => e.I("on") > 0).Select(e => (JsonNode)J.O("a", e.I("uid"), "b", e.I("id"),
                "c", place(e), "d", e.I("star", 1), "e", e.I("lv"), "f", e.I("on"))));
            JsonArray treasures = J.A(other.Objs("treasures").Where(e => e.I("on") > 0).Select(e => (JsonNode)J.O("a", e.I("uid"), "b", e.I("id"),
                "c", place(e), "d", e.I("star", 1), "e", e.I("lv", 1), "f", e.I("on"), "g", e.I("refine"))));
            return J.O("a", generals, "b", equipment, "c", treasures, "d", new JsonArray(),
                "e", J.O("a", other.I("sex"), "b", ArmyCorp.CorpName(r.State, other), "c", Game.Fight(r.State, other), "d", other.I("level", 1)));
        }

        /// <summary>"a": the ids of the generals, equipment and treasures the role has (and those in its
        /// "collected" list, once had), joined with ",".</summary>
        static JsonNode Illustrations(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            IEnumerable<int> ids = role.Objs("generals").Where(g => g.I("id") < 99990).Concat(role.Objs("equipment")).Concat(role.Objs("treasures"))
                .Select(x => x.I("id")).Concat(role.Arr("collected").Select(x => Combat.Int(x.ToString())));
            return J.O("a", string.Join(",", ids.Where(i => i > 0).Distinct()));
        }

        /// <summary>What a general sells for (b_military_general_info_tb: HeroID first, Value last).</summary>
        static int Worth(int id)
        {
            string[] row = Combat.Rows("b_military_general_info_tb").FirstOrDefault(x => x[0] == id.ToString(CultureInfo.InvariantCulture));
            return row != null ? Combat.Int(row[row.Length - 1]) : 0;
        }

        /// <summary>A general's aptitude (b_military_general_info_tb Aptitude), as the client's table has it.</summary>
        internal static int Aptitude(int id) => Combat.Int(Combat.Row("b_military_general_info_tb", id.ToString(CultureInfo.InvariantCulture))?[10]);

        /// <summary>b_military_advanced_tb's row for advancing the general to level adv: HeroID, AdvancedLevel,
        /// ItemID1, Number1, ItemID2, Number2, ItemID3, Number3, AdvLevelCond, ConsSilver, HPAdd, AtkAdd, DefAdd, MagDefAdd.</summary>
        static int[] AdvanceRow(int id, int adv) =>
            Combat.Rows("b_military_advanced_tb").Select(x => x.Select(Combat.Int).ToArray()).FirstOrDefault(x => x[0] == id && x[1] == adv);

        /// <summary>"b" soul uid, "c" its general: a soul gathered to 30 (5 stars) or 15 (fewer) becomes the
        /// general (level 1, out of the line-up), pushed as a new general. Empty reply.</summary>
        static JsonNode Recruit(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject soul = role.Objs("wuhun").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (soul == null || soul.I("general") != r.N("c")) return r.Fail(NotFound, "武魂不存在");
            int star = r.State.Catalog("generals", soul.I("general")).I("star", 1);
            if (soul.I("progress") < (star >= 5 ? 30 : 15)) return r.Fail(NoItems, "武魂数量不足");
            if (role.Objs("generals").Count() >= role.I("generalSize", 50)) return r.Fail(NotAllowed, "武将背包已满");
            JsonObject g = J.O("uid", ServerState.NextUid(role), "id", soul.I("general"), "lv", 1, "star", star, "pos", 0, "exp", BaseExp(soul.I("general"), star));
            role.Arr("wuhun").Remove(soul);
            role.Arr("generals").Add(g);
            Bag.Push(r, new JsonArray(), new JsonArray(), (SERVERMESSAGE.G_MILITARY_GENERAL_SEND_TO_CLIENT, Entry(r.State, role, g)));
            return null;
        }

        /// <summary>"a" general uid: one advanced level up, for the row's items and silver, once the general
        /// has the row's level. The items are taken (the client takes them from its bag itself); the new
        /// stats and silver are pushed. Reply "a" treasures and "b" generals used up (none).</summary>
        static JsonNode Advance(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject g = role.Objs("generals").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (g == null) return r.Fail(NotFound, "武将不存在");
            int[] row = AdvanceRow(g.I("id"), g.I("adv") + 1);
            if (row == null) return r.Fail(MaxLevel, "已进阶到最高级");
            if (g.I("lv", 1) < row[8]) return r.Fail(NotAllowed, "武将等级不足");
            for (int i = 2; i <= 6; i += 2)
            {
                if (row[i] > 0 && role.Objs("props").Where(p => p.I("id") == row[i]).Sum(p => p.I("num")) < row[i + 1]) return r.Fail(NoItems, "进阶材料不足");
            }
            if (role.I("silver") < row[9]) return r.Fail(NoSilver, "铜币不足");
            for (int i = 2; i <= 6; i += 2)
            {
                JsonObject p = row[i] > 0 ? role.Objs("props").FirstOrDefault(x => x.I("id") == row[i]) : null;
                if (p == null) continue;
                p["num"] = p.I("num") - row[i + 1];
                if (p.I("num") <= 0) role.Arr("props").Remove(p);
            }
            g["adv"] = g.I("adv") + 1;
            role["silver"] = role.I("silver") - row[9];
            Bag.Push(r, new JsonArray(), new JsonArray(J.O("a", 5, "b", role.I("silver"), "c", -row[9])),
                (SERVERMESSAGE.G_MILITARY_CHANG_SEND_TO_CLIENT, new JsonArray(Entry(r.State, role, g))));
            return J.O("a", new JsonArray(), "b", new JsonArray());
        }

        static int Cost(int star, int level) => 100 * Math.Max(1, star - 1) * level;

        /// <summary>The furnace's rebirth of a general: it comes back as a new one (a new uid, pushed; the client
        /// drops the old) at level 1, not advanced. Returns what its levels took: the 将魂 (24003) of each level
        /// above 1, and each advanced level's items and silver.</summary>
        internal static List<(int, int)> Reborn(Req r, JsonObject role, JsonObject g)
        {
            int star = g.I("star", r.State.Catalog("generals", g.I("id")).I("star", 1));
            List<(int, int)> back = new List<(int, int)> { (24003, Enumerable.Range(2, Math.Max(0, g.I("lv", 1) - 1)).Sum(l => Cost(star, l))) };
            for (int a = 1; a <= g.I("adv"); a++)
            {
                int[] row = AdvanceRow(g.I("id"), a) ?? new int[10];
                for (int i = 2; i <= 6; i += 2) back.Add((row[i], row[i + 1]));
                back.Add((24001, row[9]));
            }
            g["uid"] = ServerState.NextUid(role);
            g["lv"] = 1;
            g["adv"] = 0;
            g["exp"] = BaseExp(g.I("id"), star);
            Bag.Push(r, new JsonArray(), new JsonArray(), (SERVERMESSAGE.G_MILITARY_GENERAL_SEND_TO_CLIENT, Entry(r.State, role, g)));
            return back;
        }

        /// <summary>The level the client's strengthen screen reads from experience (GetLevelByExp).</summary>
        static int LevelByExp(int exp, int star)
        {
            int sum = 0;
            for (int i = 1; i < 90; i++)
            {
                sum += Cost(star, i);
                if (sum >= exp || sum + Cost(star, i + 1) > exp) return i;
            }
            return 90;
        }

        /// <summary>The base experience a general of this star starts with (the client's "haveNum").</summary>
        static int BaseExp(int id, int star) => id == 20016 ? 5000 : star >= 2 && star <= 4 ? star * 100 : 0;

        /// <summary>Experience inside the current level, counted as the strengthen screen does.</summary>
        static int Progress(JsonObject g)
        {
            int star = g.I("star", 1), have = g.I("exp") - BaseExp(g.I("id"), star);
            for (int i = 1; i <= g.I("lv", 1); i++)
            {
                if (have - Cost(star, i) >= 0) have -= Cost(star, i);
            }
            return have;
        }

        /// <summary>"a" 1: "b" general uid eats the generals of "c" (uids joined with "-"), gaining their
        /// experience; "a" 2 or 3: "b" rises "c" levels for 将魂 (generSoul), each the rest of the level's
        /// cost. Never past the role's level. The changed general and role values are pushed; empty reply.</summary>
        static JsonNode Strengthen(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject g = role.Objs("generals").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (g == null) return r.Fail(NotFound, "武将不存在");
            int roleLevel = role.I("level", 1), star = g.I("star", 1), lv = g.I("lv", 1);
            if (lv >= roleLevel) return r.Fail(MaxLevel, "武将等级不能超过主角等级");
            JsonArray values = new JsonArray();
            if (r.N("a") == 1)
            {
                List<JsonObject> food = new List<JsonObject>();
                foreach (string s in r.A("c").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    JsonObject f = role.Objs("generals").FirstOrDefault(x => x.S("uid") == s.Trim());
                    if (f == null || food.Contains(f)) return r.Fail(NotFound, "武将不存在");
                    if (f == g || f.I("pos") != 0 || f.I("id") >= 99990) return r.Fail(NotAllowed, "上阵武将不能作为材料");
                    food.Add(f);
                }
                if (food.Count == 0) return r.Fail(NotFound, "请选择强化材料");
                int add = food.Sum(f => f.I("exp"));
                int baseExp = BaseExp(g.I("id"), star);
                int gain = LevelByExp(g.I("exp") + add - baseExp, star) - LevelByExp(g.I("exp") - baseExp, star);
                foreach (JsonObject f in food) role.Arr("generals").Remove(f);
                g["exp"] = g.I("exp") + add;
                g["lv"] = Math.Min(roleLevel, lv + Math.Max(0, gain));
            }
            else
            {
                int levels = Math.Max(1, r.N("c")), soul = 0;
                int exp = g.I("exp"), progress = Progress(g);
                for (int i = 0; i < levels && lv + i < roleLevel; i++)
                {
                    int need = Cost(star, lv + i + 1) - (i == 0 ? progress : 0);
                    soul += need;
                    exp += need;
                    if (soul > role.I("generSoul")) return r.Fail(NoSoul, "将魂不足");
                    g["lv"] = lv + i + 1;
                }
                g["exp"] = exp;
                role["generSoul"] = role.I("generSoul") - soul;
                values.Add(J.O("a", 6, "b", role.I("generSoul"), "c", -soul));
            }
            Bag.Push(r, new JsonArray(), values, (SERVERMESSAGE.G_MILITARY_CHANG_SEND_TO_CLIENT, new JsonArray(Entry(r.State, role, g))));
            return null;
        }

        /// <summary>"b": "uid_generalId" pairs joined with "-": each the role's general, not in the
        /// line-up nor the main role; their worth in silver is added and pushed. Empty reply.</summary>
        static JsonNode Sell(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            List<JsonObject> sold = new List<JsonObject>();
            foreach (string pair in r.A("b").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string uid = pair.Split('_')[0].Trim();
                JsonObject g = role.Objs("generals").FirstOrDefault(x => x.S("uid") == uid);
                if (g == null || sold.Contains(g)) return r.Fail(NotFound, "武将不存在");
                if (g.I("pos") != 0 || g.I("id") >= 99990) return r.Fail(NotAllowed, "上阵武将不能出售");
                sold.Add(g);
            }
            if (sold.Count == 0) return r.Fail(NotFound, "请选择要出售的武将");
            int silver = sold.Sum(g => Worth(g.I("id")));
            foreach (JsonObject g in sold) role.Arr("generals").Remove(g);
            role["silver"] = role.I("silver") + silver;
            Bag.Push(r, new JsonArray(), new JsonArray(J.O("a", 5, "b", role.I("silver"), "c", silver)));
            return null;
        }

        /// <summary>Five more places in the generals' bag for gold (25 for the first five above 100,
        /// 25 more for each five after, as the client's prompt says).</summary>
        static JsonNode Expand(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int size = role.I("generalSize", 50), cost = (size - 100) / 5 * 25 + 25;
            if (role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            role["generalSize"] = size + 5;
            Bag.Push(r, new JsonArray(), new JsonArray(Bag.AddRole(role, "gold", -cost)));
            return null;
        }

        /// <summary>"a" seat (1-6), "b" general uid: the general takes the seat; whoever sat there (and
        /// the general's old seat, if any) is freed. Seats open with the role's level.</summary>
        static JsonNode Seat(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int seat = r.N("a");
            if (seat < 1 || seat >= SeatLevel.Length) return r.Fail(NotAllowed, "位置不存在");
            if (role.I("level", 1) < SeatLevel[seat]) return r.Fail(Locked, "该位置尚未开启");
            JsonObject g = role.Objs("generals").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (g == null) return r.Fail(NotFound, "武将不存在");
            if (role.Objs("generals").Any(x => x != g && x.I("pos") > 0 && x.I("pos") != seat && x.I("id") == g.I("id")))
                return r.Fail(NotAllowed, "同名武将已上阵");
            foreach (JsonObject x in role.Objs("generals").Where(x => x.I("pos") == seat)) x["pos"] = 0;
            g["pos"] = seat;
            return null;
        }

        /// <summary>"a" general uids joined with "-": the role's partners, in order (seats -1, -2, ...);
        /// the partners before leave. None of them in the line-up, no general twice, at most as many as
        /// the role's level allows (1 from 25, 2 from 30, 3 from 40, 4 from 50, 5 from 60, 6 from 80).</summary>
        static JsonNode Partners(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int level = role.I("level", 1);
            int max = level >= 80 ? 6 : level >= 60 ? 5 : level >= 50 ? 4 : level >= 40 ? 3 : level >= 30 ? 2 : level >= 25 ? 1 : 0;
            List<JsonObject> chosen = new List<JsonObject>();
            foreach (string s in r.A("a").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject g = role.Objs("generals").FirstOrDefault(x => x.S("uid") == s.Trim());
                if (g == null || chosen.Contains(g)) return r.Fail(NotFound, "武将不存在");
                if (g.I("pos") > 0 || g.I("id") >= 99990 || chosen.Any(x => x.I("id") == g.I("id"))
                    || role.Objs("generals").Any(x => x.I("pos") > 0 && x.I("id") == g.I("id"))) return r.Fail(NotAllowed, "该武将不能成为小伙伴");
                chosen.Add(g);
            }
            if (chosen.Count > max) return r.Fail(Locked, "小伙伴位置尚未开启");
            foreach (JsonObject g in role.Objs("generals").Where(x => x.I("pos") < 0)) g["pos"] = 0;
            for (int i = 0; i < chosen.Count; i++) chosen[i]["pos"] = -(i + 1);
            return null;
        }

        /// <summary>A general as G_MILITARY_GENERAL_INIT lists it and the pushes send it.</summary>
        internal static JsonObject Entry(ServerState st, JsonObject role, JsonObject g)
        {
            int id = g.I("id"), lv = g.I("lv", 1);
            JsonNode c = st.Catalog("generals", id) ?? new JsonObject();
            // Level growth, then each advanced level's additions (HPAdd, AtkAdd, DefAdd, MagDefAdd).
            int[] adds = new int[4];
            for (int a = 1; a <= g.I("adv"); a++)
            {
                int[] row = AdvanceRow(id, a);
                for (int i = 0; row != null && i < 4; i++) adds[i] += row[10 + i];
            }
            Func<string, int, int> stat = (k, add) => (int)(c.D(k) + c.D("g" + k) * (lv - 1)) + add;
            return J.O("b", id, "c", id >= 99990 ? role.S("name") : c.S("name"), "d", g.I("uid"), "e", g.I("pos"),
                "f", g.I("star", c.I("star", 1)), "g", c.I("camp"), "h", lv, "i", g.I("adv"), "j", Aptitude(id),
                "k", c.I("cmd"), "l", c.I("str"), "m", c.I("int"), "n", stat("hp", adds[0]), "r", stat("atk", adds[1]),
                "s", stat("def", adds[2]), "t", stat("mdef", adds[3]), "u", c.I("classes"), "v", g.I("exp"), "w", c.S("fetters"));
        }
    }
}
