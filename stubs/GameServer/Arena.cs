// Stands in for the game's servers: the arena (ranks, challenge check, prestige shop), the trial tower, the tournament and the world boss.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Arena
    {
        /// <summary>Ranks 1..Ranks exist; a rank no role holds is held by a robot (id = rank).</summary>
        const int Ranks = 20;

        static readonly string[] RobotNames =
        {
            "吕布", "典韦", "许褚", "马超", "黄忠", "太史慈", "甘宁", "张辽", "徐晃", "张郃",
            "庞德", "魏延", "文丑", "颜良", "华雄", "纪灵", "高顺", "臧霸", "周泰", "蒋钦",
        };

        /// <summary>The prestige shop: the rows of b_arena_exchange_tb (gamedata.sql),
        /// (id, count, daily limit, prestige per exchange).</summary>
        static readonly (int id, int num, int daily, int prestige)[] Shop =
        {
            (20001, 5, 2, 100), (20002, 1, 1, 200), (22001, 5, 1, 500), (24001, 10000, 5, 50),
        };

        /// <summary>Lucky ranks of the day and their gold.</summary>
        static readonly (int rank, int gold)[] Lucky = { (3, 100), (7, 50), (15, 30) };

        /// <summary>Seconds between two challenges.</summary>
        const int ChallengeCooldown = 600;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            // Arena: "a" opponents (the four ranks above the role and the role), "b" the shop
            // ("id-count-left" by '_'), "c" the random shop, "d" own rank, "e" cooldown seconds.
            t[SERVERMESSAGE.G_ARENA_INIT] = R((r, role) =>
            {
                int own = RankOf(r.State, role);
                return J.O("a", J.A(Enumerable.Range(Math.Max(1, own - 4), own - Math.Max(1, own - 4) + 1).Select(k => (JsonNode)Entry(r.State, k, false))),
                    "b", string.Join("_", Shop.Select(s => s.id + "-" + s.num + "-" + Math.Max(0, s.daily - Bought(role, s.id, s.num)))),
                    "c", "", "d", own, "e", Cooldown(role));
            });
            // Ranking: "a" the top ten (with "e" corps name), "b" lucky ranks, "c" yesterday's lucky players.
            t[SERVERMESSAGE.G_ARENA_RANK_INIT] = R((r, role) =>
            {
                RankOf(r.State, role);
                return J.O("a", J.A(Enumerable.Range(1, 10).Select(k => (JsonNode)Entry(r.State, k, true))),
                    "b", J.A(Lucky.Select(l => (JsonNode)J.O("a", l.rank, "b", l.gold))),
                    "c", J.A(Lucky.Select(l => (JsonNode)J.O("a", l.rank, "b", l.gold, "c", Name(r.State, l.rank)))));
            });
            t[SERVERMESSAGE.G_ARENA_CHALLENGE] = R(Challenge);
            t[SERVERMESSAGE.G_ARENA_EXCHANGE] = R(Exchange);
            // Trial tower: "a" floor cleared, "b" challenges left, "c" resets left, "d" highest
            // floor, "e" times bought, "f"/"i" sweep start/end, "g" sweep seconds left, "h" sweep floors.
            t[SERVERMESSAGE.G_TRIALTOWER_INIT] = R((r, role) => J.O("a", role.I("towerLayer"), "b", role.I("towerTimes", 3),
                "c", role.I("towerResets", 1), "d", Math.Max(role.I("towerLayer"), role.I("towerBest")), "e", role.I("towerBuys"),
                "f", 0, "g", 0, "h", 0, "i", 0));
            // Tournament: "a" stamina "left_limit", "b" rank, "c" points, "d" refresh seconds, "e" opponents
            // ("a" name, "b" level, "c" points, "d" id, "e" star, "f" sex, "g" rank), "f" 1 when closed.
            t[SERVERMESSAGE.G_CONTEST_INIT] = R((r, role) =>
            {
                int points = role.I("contestPoints", 1000);
                int rank = 1 + Enumerable.Range(1, 3).Count(k => 1000 + 50 * k > points) + r.State.Roles.Count(x => x != role && x.I("contestPoints", 1000) > points);
                return J.O("a", role.I("contestStamina", 10) + "_10", "b", rank, "c", points, "d", 0,
                    "e", J.A(Enumerable.Range(1, 3).Select(k => (JsonNode)J.O("a", RobotNames[k + 4], "b", 25 + k, "c", 1000 + 50 * k,
                        "d", k + 4, "e", 1, "f", 1, "g", 4 - k))), "f", 0);
            });
            // World boss: open 12:00-12:30 and 20:00-20:30. Closed ("a" 2): "b" level, "c"/"d"/"e" the
            // last top three, "f" the last blow, "g" seconds to the opening, "h" the opening times.
            // Open ("a" 1): "b" level, "c" health, "d" seconds left, "e" bonus, "f" revive gold,
            // "g" attacks, "h" damage, "i" rank, "j" revives, "k" need type, "l" health left.
            t[SERVERMESSAGE.G_WORLDBOSS_INIT] = R((r, role) =>
            {
                DateTime now = DateTime.Now;
                DateTime[] opens = { now.Date.AddHours(12), now.Date.AddHours(20), now.Date.AddDays(1).AddHours(12) };
                DateTime open = opens.First(o => o.AddMinutes(30) > now);
                if (open <= now)
                    return J.O("a", 1, "b", 1, "c", 1000000, "d", (int)(open.AddMinutes(30) - now).TotalSeconds, "e", 0, "f", 10,
                        "g", 0, "h", 0, "i", 0, "j", 0, "k", 0, "l", 1000000);
                return J.O("a", 2, "b", 1, "c", RobotNames[0], "d", RobotNames[1], "e", RobotNames[2], "f", RobotNames[3],
                    "g", (int)(open - now).TotalSeconds, "h", "12:00-12:30_20:00-20:30");
            });
            // Tower ranking by best floor: "a" own place, "b" 0 ranked / 1 not ranked, "c" the top ten
            // ("a" id, "b" floor, "c" level, "d" name, "e" fashion, "f" place, "g" sex, "h" star, "i" corps).
            t[SERVERMESSAGE.G_TRIALTOWER_RANK] = R((r, role) =>
            {
                Func<JsonObject, int> best = x => Math.Max(x.I("towerLayer"), x.I("towerBest"));
                List<JsonObject> ranked = r.State.Roles.Where(x => best(x) > 0).OrderByDescending(best).ThenBy(x => x.L("id")).ToList();
                int own = ranked.IndexOf(role) + 1;
                return J.O("a", own, "b", own > 0 ? 0 : 1, "c", J.A(ranked.Take(10).Select((x, i) => (JsonNode)J.O("a", x.L("id"), "b", best(x),
                    "c", x.I("level", 1), "d", x.S("name"), "e", 0, "f", i + 1, "g", x.I("sex", 1),
                    "h", x.Objs("generals").FirstOrDefault(g => g.I("id") >= 99990)?.I("star", 1) ?? 1, "i", ArmyCorp.CorpName(r.State, x)))));
            });
            // Reset: back to floor 0 with the day's challenges, one reset used; "b" challenges, "c" resets left.
            t[SERVERMESSAGE.G_TRIALTOWER_RESET] = R((r, role) =>
            {
                if (role.I("towerLayer") < 1) return r.Fail(1, "当前无需重置");
                if (role.I("towerResets", 1) < 1) return r.Fail(2, "今日重置次数已用完");
                role["towerBest"] = Math.Max(role.I("towerBest"), role.I("towerLayer"));
                role["towerLayer"] = 0;
                role["towerResets"] = role.I("towerResets", 1) - 1;
                role["towerTimes"] = 3;
                return J.O("b", 3, "c", role.I("towerResets"));
            });
        }

        static Handler R(Func<Req, JsonObject, JsonNode> f) => r =>
        {
            JsonObject role = r.Role;
            return role == null ? r.Fail(1, "角色未登录") : f(r, role);
        };

        /// <summary>The role's rank; a role new to the arena takes the lowest rank no role holds.</summary>
        public static int RankOf(ServerState st, JsonObject role)
        {
            int rank = role.I("arenaRank");
            if (rank > 0) return rank;
            HashSet<int> held = new HashSet<int>(st.Roles.Select(x => x.I("arenaRank")));
            rank = Enumerable.Range(1, Ranks).Reverse().FirstOrDefault(k => !held.Contains(k));
            if (rank == 0) rank = held.Max() + 1;
            role["arenaRank"] = rank;
            return rank;
        }

        static JsonObject Holder(ServerState st, int rank) => st.Roles.FirstOrDefault(x => x.I("arenaRank") == rank);

        static string Name(ServerState st, int rank) => Holder(st, rank)?.S("name") ?? RobotNames[(rank - 1) % RobotNames.Length];

        /// <summary>One ranked player: "a" id, "b"/"c" level and name (the ranking swaps them:
        /// "b" name, "c" level), "d" rank, "e" corps (ranking), "f".."i" line-up general ids, "j" sex, "k" star.</summary>
        static JsonObject Entry(ServerState st, int rank, bool ranking)
        {
            JsonObject role = Holder(st, rank);
            long id = role?.L("id") ?? rank;
            int level = role?.I("level", 1) ?? Math.Max(10, 40 - rank);
            string name = Name(st, rank);
            int[] generals = role != null
                ? role.Objs("generals").Where(g => g.I("pos") > 0).OrderBy(g => g.I("pos")).Select(g => g.I("id")).Take(4).ToArray()
                : new[] { 60001 + rank % 4, 60001 + (rank + 1) % 4 };
            int star = role?.Objs("generals").FirstOrDefault(g => g.I("id") >= 99990)?.I("star", 1) ?? 1;
            JsonObject o = J.O("a", id, "b", ranking ? name : level.ToString(CultureInfo.InvariantCulture),
                "c", ranking ? level.ToString(CultureInfo.InvariantCulture) : name, "d", rank, "e", role != null ? ArmyCorp.CorpName(st, role) : "",
                "j", role?.I("sex", 1) ?? 1, "k", star);
            string[] keys = { "f", "g", "h", "i" };
            for (int i = 0; i < 4; i++) o[keys[i]] = (i < generals.Length ? generals[i] : 0).ToString(CultureInfo.InvariantCulture);
            return o;
        }

        static int Cooldown(JsonObject role) => (int)Math.Max(0, role.L("arenaCdUntil") - DateTimeOffset.Now.ToUnixTimeSeconds());

        /// <summary>"a" the opponent's id: one of the four ranks right above the role's, no cooldown
        /// running. Starts the cooldown.</summary>
        static JsonNode Challenge(Req r, JsonObject role)
        {
            int own = RankOf(r.State, role);
            long target = r.Args.L("a");
            int rank = Enumerable.Range(1, Math.Max(Ranks, own)).FirstOrDefault(k => (Holder(r.State, k)?.L("id") ?? k) == target);
            if (rank == 0) return r.Fail(1, "对手不存在");
            if (rank >= own || rank < own - 4) return r.Fail(2, "只能挑战排名在你之前的对手");
            if (Cooldown(role) > 0) return r.Fail(3, "挑战冷却中");
            role["arenaCdUntil"] = DateTimeOffset.Now.ToUnixTimeSeconds() + ChallengeCooldown;
            return null;
        }

        static JsonObject Buys(JsonObject role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("arenaBuyDay") != today || !(role["arenaBuys"] is JsonObject))
            {
                role["arenaBuyDay"] = today;
                role["arenaBuys"] = new JsonObject();
            }
            return (JsonObject)role["arenaBuys"];
        }

        static int Bought(JsonObject role, int id, int num) => Buys(role).I(id + "_" + num);

        /// <summary>"a" the goods ("id_count"), "b" how many exchanges: within today's limit, paid in
        /// prestige (pushed), the goods go to the role.</summary>
        static JsonNode Exchange(Req r, JsonObject role)
        {
            string key = r.A("a");
            int times = r.N("b");
            var item = Shop.FirstOrDefault(s => s.id + "_" + s.num == key);
            if (item.id == 0 || times <= 0) return r.Fail(1, "商品不存在");
            if (Bought(role, item.id, item.num) + times > item.daily) return r.Fail(2, "今日兑换次数已用完");
            int cost = item.prestige * times;
            if (role.I("popular") < cost) return r.Fail(3, "声望不足");
            role["popular"] = role.I("popular") - cost;
            Buys(role)[key] = Bought(role, item.id, item.num) + times;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 8, "b", role.I("popular"), "c", -cost))));
            Vip.Grant(r, role, new[] { (item.id, item.num * times) });
            r.Dt = "兑换成功";
            return null;
        }
    }
}
