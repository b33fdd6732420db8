// Stands in for the game's servers: the soul hall of HRLogicSoulSystem (drawing souls, the immortal's
// guidance) and the astrology forum of HRLogicAstrologyForum (reading the stars, refreshing them, the
// star chests of b_astrology_prize_tb).
// A draw costs the role's realm's silver (HRSceneSoulClifford: 4000, 8000, 12000, 20000, 30000), gives
// the next soul of the realm's list (b_soul_realm_N_tb: soul id, name) and moves on to
// the next realm (after 5 back to 1); the role's "souls" are "uid", "id", "lv", "general", "place",
// "allExp", "nowExp", its realm "realm" and its draws so far "soulDraws".
// The role's "astrology" holds "targets" (the four target stars) with "lit" (0/1 each), "stars" (the
// five stars shown), "starNum" (stars gathered), "readings" left, "free" refreshes left, "reward" (the
// stars a set of four lit targets adds) and "sets" (sets finished); claimed chests are in "astrologyPrizes".
// The star ids are 92001-92012.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Souls
    {
        const int FirstStar = 92001, StarCount = 12, CrystalBall = 20063, RefreshGold = 10, GuideToken = 21021, GuideGold = 50;

        static readonly int[] RealmCost = { 4000, 8000, 12000, 20000, 30000 };

        /// <summary>The role level each of a general's eight soul slots opens at (HRSceneSoulReplacing).</summary>
        static readonly int[] SlotLevel = { 30, 40, 45, 50, 60, 70, 100, 100 };

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_SOUL_LINGWU] = Draw;
            t[SERVERMESSAGE.G_SOUL_XIANRENZHILU] = Guide;
            t[SERVERMESSAGE.G_SOUL_ADD_ONBODY] = Wear;
            t[SERVERMESSAGE.G_ASTROLOGY_INIT] = r => WithForum(r, (role, a) => J.O("a", Targets(a), "b", Join(a, "stars"), "c", a.I("starNum"),
                "d", a.I("readings"), "e", a.I("free"), "f", a.I("reward"), "g", Crystals(role)));
            t[SERVERMESSAGE.G_ASTROLOGY_CLICK] = Click;
            t[SERVERMESSAGE.G_ASTROLOGY_REFRESH] = Refresh;
            t[SERVERMESSAGE.G_PRIZE_INFO] = r => WithForum(r, (role, a) => J.O("a", string.Join("_", Prizes().Select(p => p.key + "-" + Prize(role, a, p)))));
            t[SERVERMESSAGE.G_ASTROLOGY_AWARD] = Award;
        }

        /// <summary>"a" draws (1 or 10), each paid in the realm's silver while the silver lasts (none paid:
        /// refused). The new souls are pushed (G_SOUL_UPDATE, as G_SOUL_INIT_LIST lists them). Reply "a" the realm.</summary>
        static JsonNode Draw(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonArray drawn = new JsonArray();
            for (int i = 0; i < Math.Max(1, r.N("a")); i++)
            {
                int realm = role.I("realm", 1), cost = RealmCost[realm - 1];
                if (role.I("silver") < cost) break;
                Vip.Grant(r, role, new[] { (24001, -cost) });
                List<string[]> souls = Combat.Rows("b_soul_realm_" + realm + "_tb");
                int id = int.Parse(souls[role.I("soulDraws") % souls.Count][0]);
                role["soulDraws"] = role.I("soulDraws") + 1;
                JsonObject soul = new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = id,
                    ["lv"] = 1, ["general"] = 0, ["place"] = 0, ["allExp"] = 0, ["nowExp"] = 0 };
                role.Arr("souls").Add(soul);
                drawn.Add(SoulEntry(soul));
                role["realm"] = realm % RealmCost.Length + 1;
            }
            if (drawn.Count == 0) return r.Fail(2, "铜币不足");
            r.Conn?.Push((SERVERMESSAGE.G_SOUL_UPDATE, drawn));
            return J.O("a", role.I("realm", 1));
        }

        static JsonNode SoulEntry(JsonObject x) => J.O("a", x.I("uid"), "b", x.I("id"), "c", x.I("general"), "d", x.I("place"), "e", x.I("lv", 1),
            "f", x.I("allExp"), "g", x.I("nowExp"), "h", 0);

        /// <summary>"a" a soul, "b" the line-up seat of the general to wear it, "c" the slot (open at the role's
        /// level): the soul that slot held goes back to the bag. Empty reply.</summary>
        static JsonNode Wear(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject soul = role.Objs("souls").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (soul == null) return r.Fail(2, "法则不存在");
            int seat = r.N("b"), slot = r.N("c");
            if (!role.Objs("generals").Any(g => g.I("pos") == seat && seat > 0)) return r.Fail(3, "武将不在阵上");
            if (slot < 1 || slot > SlotLevel.Length || role.I("level", 1) < SlotLevel[slot - 1]) return r.Fail(4, "该位置未开启");
            foreach (JsonObject worn in role.Objs("souls").Where(x => x.I("general") == seat && x.I("place") == slot))
            {
                worn["general"] = 0;
                worn["place"] = 0;
            }
            soul["general"] = seat;
            soul["place"] = slot;
            return null;
        }

        /// <summary>The immortal's guidance: below realm 4, a guide token (21021) or 50 gold takes the role to
        /// realm 4. Reply "a" the realm.</summary>
        static JsonNode Guide(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            if (role.I("realm", 1) >= 4) return r.Fail(2, "当前境界无需指路");
            JsonObject token = role.Objs("props").FirstOrDefault(p => p.I("id") == GuideToken && p.I("num") > 0);
            if (token != null)
            {
                token["num"] = token.I("num") - 1;
                if (token.I("num") == 0) role.Arr("props").Remove(token);
            }
            else if (role.I("gold") >= GuideGold)
            {
                Vip.Grant(r, role, new[] { (24002, -GuideGold) });
            }
            else
            {
                return r.Fail(3, "元宝不足");
            }
            role["realm"] = 4;
            return J.O("a", 4);
        }

        /// <summary>The role's forum, set up on first use: targets 92001, 92003, 92005, 92007, stars
        /// 92001-92005, 10 readings, 1 free refresh, 10 stars a set.</summary>
        static JsonNode WithForum(Req r, Func<JsonObject, JsonObject, JsonNode> f)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            if (!(role["astrology"] is JsonObject a))
            {
                role["astrology"] = a = new JsonObject
                {
                    ["targets"] = Ints(FirstStar, FirstStar + 2, FirstStar + 4, FirstStar + 6), ["lit"] = Ints(0, 0, 0, 0),
                    ["stars"] = Ints(Enumerable.Range(FirstStar, 5).ToArray()), ["starNum"] = 0, ["readings"] = 10, ["free"] = 1, ["reward"] = 10, ["sets"] = 0,
                };
            }
            return f(role, a);
        }

        static JsonArray Ints(params int[] v) => J.A(v.Select(i => (JsonNode)JsonValue.Create(i)));

        static List<int> List(JsonObject a, string key) => a.Arr(key).Select(v => int.Parse(v.ToString(), CultureInfo.InvariantCulture)).ToList();

        static string Join(JsonObject a, string key) => string.Join("_", List(a, key));

        /// <summary>"id-lit" of each target, joined with "_".</summary>
        static string Targets(JsonObject a)
        {
            List<int> lit = List(a, "lit");
            return string.Join("_", List(a, "targets").Select((id, i) => id + "-" + lit[i]));
        }

        /// <summary>The star after id in the ring of star ids.</summary>
        static int Next(int id) => FirstStar + (id - FirstStar + 1) % StarCount;

        static int Crystals(JsonObject role) => role.Objs("props").Where(p => p.I("id") == CrystalBall).Sum(p => p.I("num"));

        /// <summary>"b" a star shown: one reading is spent; a target of that id is lit, and the star is
        /// replaced by the next one not shown. When all four targets are lit the set's reward stars are
        /// added and the next four stars become the targets. Reply "a" stars, "b" stars gathered,
        /// "c" readings left, "e" reward, "f" targets, "g" sets finished.</summary>
        static JsonNode Click(Req r) => WithForum(r, (role, a) =>
        {
            List<int> stars = List(a, "stars"), targets = List(a, "targets"), lit = List(a, "lit");
            int at = stars.IndexOf(r.N("b"));
            if (at < 0) return r.Fail(1, "星宿不存在");
            if (a.I("readings") <= 0) return r.Fail(2, "星历不足");
            a["readings"] = a.I("readings") - 1;
            int target = targets.IndexOf(stars[at]);
            if (target >= 0) lit[target] = 1;
            int next = stars[at];
            while (stars.Contains(next)) next = Next(next);
            stars[at] = next;
            if (lit.All(l => l == 1))
            {
                a["starNum"] = a.I("starNum") + a.I("reward");
                a["sets"] = a.I("sets") + 1;
                for (int i = 0, id = targets[3]; i < 4; i++)
                {
                    targets[i] = id = Next(id);
                    lit[i] = 0;
                }
            }
            a["stars"] = Ints(stars.ToArray());
            a["targets"] = Ints(targets.ToArray());
            a["lit"] = Ints(lit.ToArray());
            return J.O("a", Join(a, "stars"), "b", a.I("starNum"), "c", a.I("readings"), "e", a.I("reward"), "f", Targets(a), "g", a.I("sets"));
        });

        /// <summary>Five new stars (those after the last shown), with a reading left: a free refresh
        /// while there is one, else a crystal ball (20063) or 10 gold. Reply "a" stars, "b" 1 when it
        /// was free, "c" crystal balls left.</summary>
        static JsonNode Refresh(Req r) => WithForum(r, (role, a) =>
        {
            if (a.I("readings") <= 0) return r.Fail(2, "星历不足");
            bool free = a.I("free") > 0;
            if (free)
            {
                a["free"] = a.I("free") - 1;
            }
            else if (Crystals(role) > 0)
            {
                JsonObject ball = role.Objs("props").First(p => p.I("id") == CrystalBall && p.I("num") > 0);
                ball["num"] = ball.I("num") - 1;
                if (ball.I("num") == 0) role.Arr("props").Remove(ball);
            }
            else if (role.I("gold") >= RefreshGold)
            {
                Vip.Grant(r, role, new[] { (24002, -RefreshGold) });
            }
            else
            {
                return r.Fail(3, "元宝不足");
            }
            List<int> stars = new List<int>();
            for (int id = List(a, "stars").Last(); stars.Count < 5;) stars.Add(id = Next(id));
            a["stars"] = Ints(stars.ToArray());
            return J.O("a", Join(a, "stars"), "b", free ? 1 : 0, "c", Crystals(role));
        });

        /// <summary>b_astrology_prize_tb: id, stars needed, prize id, prize count.</summary>
        static IEnumerable<(int key, int stars, int id, int num)> Prizes() => Combat.Rows("b_astrology_prize_tb")
            .Select(x => (int.Parse(x[0]), int.Parse(x[1]), int.Parse(x[2]), int.Parse(x[3])));

        /// <summary>A chest's state: 2 claimed, 1 open to claim (enough stars), 0 not yet.</summary>
        static int Prize(JsonObject role, JsonObject a, (int key, int stars, int id, int num) p) =>
            role.Arr("astrologyPrizes").Any(v => v.ToString() == p.key.ToString(CultureInfo.InvariantCulture)) ? 2 : a.I("starNum") >= p.stars ? 1 : 0;

        /// <summary>The first open chest is claimed and its prize given. Reply "a" its id.</summary>
        static JsonNode Award(Req r) => WithForum(r, (role, a) =>
        {
            foreach ((int key, int stars, int id, int num) p in Prizes())
            {
                if (Prize(role, a, p) != 1) continue;
                role.Arr("astrologyPrizes").Add(p.key);
                Vip.Grant(r, role, new[] { (p.id, p.num) });
                return J.O("a", p.key);
            }
            return r.Fail(1, "没有可领取的宝箱");
        });
    }
}
