// Stands in for the game's servers: the arena (ranks, challenge check, fight, prestige shop), the trial tower (fights, sweep), the tournament (ranking, fights), the world boss and the treasure hunt (chips, snatches, truce, combining).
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
            Combat.Kinds[COMBATTYPE_Arena] = R(Fight);
            // Trial tower: "a" floor cleared, "b" challenges left, "c" resets left, "d" highest
            // floor, "e" times bought, "f"/"i" sweep start/end, "g" sweep seconds left, "h" sweep floors.
            t[SERVERMESSAGE.G_TRIALTOWER_INIT] = R((r, role) => J.O("a", role.I("towerLayer"), "b", role.I("towerTimes", 3),
                "c", role.I("towerResets", 1), "d", Math.Max(role.I("towerLayer"), role.I("towerBest")), "e", role.I("towerBuys"),
                "f", role.L("towerSweepStart"), "g", SweepSeconds(role.I("towerLayer"), role.I("towerSweepTo")), "h", role.I("towerSweepTo"),
                "i", role.L("towerSweepStart") > 0 ? DateTimeOffset.Now.ToUnixTimeSeconds() : 0));
            // Before a floor's fight ("a" its b_trialtower_tb id): the next floor, challenges left, no sweep.
            t[SERVERMESSAGE.G_TRIALTOWER_CHECK] = R((r, role) => TowerRefusal(r, role, r.A("a")));
            Combat.Kinds[COMBATTYPE_Testtower] = R(Tower);
            // Sweep ("a" the floor to reach, at most the highest): "a" its seconds (30 a floor, 60 every fifth).
            t[SERVERMESSAGE.G_TRIALTOWER_MOPUP] = R((r, role) =>
            {
                int to = r.N("a"), from = role.I("towerLayer");
                if (role.L("towerSweepStart") > 0) return r.Fail(3, "正在扫荡");
                if (to <= from || to > Math.Max(from, role.I("towerBest"))) return r.Fail(1, "扫荡层数不正确");
                role["towerSweepStart"] = DateTimeOffset.Now.ToUnixTimeSeconds();
                role["towerSweepTo"] = to;
                return J.O("a", SweepSeconds(from, to));
            });
            // The sweep ends (stopped, or its time is over): the floors its time covered are cleared with their rewards.
            t[SERVERMESSAGE.G_TRIALTOWER_UNMOPUP] = R((r, role) =>
            {
                long start = role.L("towerSweepStart");
                if (start == 0) return r.Fail(1, "没有扫荡");
                int from = role.I("towerLayer"), to = from;
                while (to < role.I("towerSweepTo") && SweepSeconds(from, to + 1) <= DateTimeOffset.Now.ToUnixTimeSeconds() - start) to++;
                role["towerSweepStart"] = 0;
                role["towerSweepTo"] = 0;
                TowerRewards(r, role, Enumerable.Range(from + 1, to - from));
                role["towerLayer"] = to;
                return null;
            });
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
            // Tournament ranking: "a" "rank_points", "b" the top ten ("a" place, "b" name, "c" level,
            // "d" corps, "e" sex, "f" id, "g" star, "h" points) of the roles and the three rivals.
            t[SERVERMESSAGE.G_CONTEST_RANKING] = R((r, role) =>
            {
                var table = r.State.Roles.Select(x => (id: x.L("id"), name: x.S("name"), level: x.I("level", 1), corps: ArmyCorp.CorpName(r.State, x),
                        sex: x.I("sex", 1), points: x.I("contestPoints", 1000)))
                    .Concat(Enumerable.Range(1, 3).Select(k => (id: (long)(k + 4), name: RobotNames[k + 4], level: 25 + k, corps: "", sex: 1, points: 1000 + 50 * k)))
                    .OrderByDescending(x => x.points).ThenBy(x => x.id).ToList();
                int own = table.FindIndex(x => x.id == role.L("id")) + 1;
                return J.O("a", own + "_" + role.I("contestPoints", 1000), "b", J.A(table.Take(10).Select((x, i) => (JsonNode)J.O("a", i + 1,
                    "b", x.name, "c", x.level, "d", x.corps, "e", x.sex, "f", x.id, "g", 1, "h", x.points))));
            });
            // Before a tournament fight: refused (3) with no stamina left.
            t[SERVERMESSAGE.G_CONTEST_CHECK] = R((r, role) => role.I("contestStamina", 10) < 1 ? r.Fail(3, "今日挑战次数已用完") : null);
            Combat.Kinds[COMBATTYPE_Tournament] = R(Contest);
            // Treasure hunt: "a" how many treasure chips (b_treasure_mix_tb) the role holds, "b" the page
            // size, "c" seconds of the free-snatch countdown, "d" combines left.
            t[SERVERMESSAGE.G_INDIANA_INIT1] = R((r, role) => J.O("a", HuntChips(role).Count, "b", 10, "c", Truce(role), "d", Tokens(role)?.I("num") ?? 0));
            // A truce ("a" 1 for 20 gold, 2 for a truce token 20011): "a" its seconds.
            t[SERVERMESSAGE.G_INDIANA_FREE_WAR] = R((r, role) =>
            {
                if (r.N("a") == 2 && !(Tokens(role)?.I("num") > 0)) return r.Fail(1, "免战牌不足");
                if (r.N("a") != 2 && role.I("gold") < 20) return r.Fail(2, "元宝不足");
                if (r.N("a") == 2) Tokens(role)["num"] = Tokens(role).I("num") - 1;
                else
                {
                    role["gold"] = role.I("gold") - 20;
                    r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 4, "b", role.I("gold"), "c", -20))));
                }
                role["huntTruceUntil"] = DateTimeOffset.Now.ToUnixTimeSeconds() + TruceSeconds;
                return J.O("a", Truce(role));
            });
            // A page ("a" first, from 1, "b" how many): "a" the chips ("a" chip, "b" treasure, "c" count).
            // Combine ("a" the treasure): takes one of each of its chips (all needed) and gives the treasure.
            t[SERVERMESSAGE.G_INDIANA_MIX] = R((r, role) =>
            {
                List<string[]> parts = Combat.Rows("b_treasure_mix_tb").Where(m => m[0] == r.A("a")).ToList();
                List<JsonObject> held = parts.Select(m => role.Objs("chips").Concat(role.Objs("props"))
                    .FirstOrDefault(p => p.S("id") == m[1] && p.I("num") >= int.Parse(m[2], CultureInfo.InvariantCulture))).ToList();
                if (parts.Count == 0) return r.Fail(1, "宝物不存在");
                if (held.Any(p => p == null)) return r.Fail(2, "碎片不足");
                for (int i = 0; i < parts.Count; i++) held[i]["num"] = held[i].I("num") - int.Parse(parts[i][2], CultureInfo.InvariantCulture);
                Vip.Grant(r, role, new[] { (r.N("a"), 1) });
                return null;
            });
            // Rivals for a chip ("a"): the roles holding it ("d" 1) and three robots ("d" 2, "h" the chance):
            // "a" id, "b" name, "c" level, "e".."g" generals, "i" star, "j" sex.
            t[SERVERMESSAGE.G_INDIANA_LIST] = R((r, role) => J.A(r.State.Roles.Where(x => x != role && Truce(x) == 0 && HuntChips(x).Any(c => c.chip == r.N("a")))
                .Select(x => (JsonNode)J.O("a", x.L("id"), "b", x.S("name"), "c", x.I("level", 1), "d", 1, "e", 0, "f", 0, "g", 0, "h", 1, "i", 1, "j", x.I("sex", 1)))
                .Concat(Enumerable.Range(1, 3).Select(k => (JsonNode)J.O("a", k, "b", RobotNames[k + 9], "c", HuntRobotLevel(role, k), "d", 2,
                    "e", RobotGenerals(k)[0], "f", RobotGenerals(k)[1], "g", 0, "h", k == 1 ? 0.35 : k == 2 ? 0.2 : 0.05, "i", 1, "j", 1)))));
            // Before a snatch ("a" rival, "b" its type, "c" the chip): the rival exists and the role has 2 pati.
            // Snatching from a role ends the role's own truce.
            t[SERVERMESSAGE.G_INDIANA_LOOT] = R((r, role) =>
            {
                if (HuntFoe(r, role, r.Args.L("a"), r.N("b")) == null) return r.Fail(1, "对手不存在");
                if (role.I("pati") < 2) return r.Fail(2, "耐力不足");
                if (r.N("b") == 1) role["huntTruceUntil"] = 0;
                return null;
            });
            Combat.Kinds[COMBATTYPE_Plunder] = R(Snatch);
            // Up to ten snatches from a robot ("a", "b" the chip) without a fight, 2 pati each, until the chip
            // falls (robot 1 on the 3rd, robot 2 on the 5th, robot 3 never): "a" each ("a" which, "b" silver,
            // "c" exp), "b" gifts, "c" how many, "d" chips got.
            t[SERVERMESSAGE.G_INDIANA_LOOT_10] = R((r, role) =>
            {
                int robot = r.N("a");
                if (robot < 1 || robot > 3 || !Combat.Rows("b_treasure_mix_tb").Any(m => m[1] == r.A("b"))) return r.Fail(1, "对手不存在");
                if (role.I("pati") < 2) return r.Fail(2, "耐力不足");
                int falls = robot == 1 ? 3 : robot == 2 ? 5 : 0, level = role.I("level", 1), n = 0;
                while (n < 10 && role.I("pati") >= 2 && (n == 0 || n != falls)) { n++; role["pati"] = role.I("pati") - 2; }
                int got = n == falls ? 1 : 0;
                if (got == 1)
                {
                    JsonObject held = role.Objs("chips").FirstOrDefault(p => p.I("id") == r.N("b"));
                    if (held == null) role.Arr("chips").Add(held = new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = r.N("b"), ["num"] = 0 });
                    held["num"] = held.I("num") + 1;
                }
                r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", -2 * n))));
                Vip.Grant(r, role, new[] { (24001, 10 * level * n), (24005, level * n) });
                return J.O("a", J.A(Enumerable.Range(1, n).Select(i => (JsonNode)J.O("a", i, "b", 10 * level, "c", level))), "b", new JsonArray(), "c", n, "d", got);
            });
            t[SERVERMESSAGE.G_INDIANA_INIT] = R((r, role) => J.O("a", J.A(HuntChips(role).Skip(Math.Max(0, r.N("a") - 1)).Take(Math.Max(1, r.N("b")))
                .Select(c => (JsonNode)J.O("a", c.chip, "b", c.equip, "c", c.num)))));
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
                : RobotGenerals(rank);
            int star = role?.Objs("generals").FirstOrDefault(g => g.I("id") >= 99990)?.I("star", 1) ?? 1;
            JsonObject o = J.O("a", id, "b", ranking ? name : level.ToString(CultureInfo.InvariantCulture),
                "c", ranking ? level.ToString(CultureInfo.InvariantCulture) : name, "d", rank, "e", role != null ? ArmyCorp.CorpName(st, role) : "",
                "j", role?.I("sex", 1) ?? 1, "k", star);
            string[] keys = { "f", "g", "h", "i" };
            for (int i = 0; i < 4; i++) o[keys[i]] = (i < generals.Length ? generals[i] : 0).ToString(CultureInfo.InvariantCulture);
            return o;
        }

        static int[] RobotGenerals(int rank) => new[] { 60001 + rank % 4, 60001 + (rank + 1) % 4 };

        /// <summary>COMBATTYPE.Arena of the client's G_COMBAT_BEGIN "e".</summary>
        const int COMBATTYPE_Arena = 8;

        /// <summary>The fight after the challenge check ("c" the opponent's id): a robot fights with its
        /// generals at its level. Winning against a rank above takes that rank (the holder gets the
        /// role's; the rank change pushed as G_ARENA_RANK_UPDATE "a" 1, "b" the rank) and gives what the
        /// opponent's row shows (b_arena_rank_reward_tb: its prestige, its silver times the role's
        /// level) and the box picked on the settlement: goods "a" 2 (given), 3 and 4 (the boxes not picked).</summary>
        static JsonNode Fight(Req r, JsonObject role)
        {
            int own = RankOf(r.State, role);
            long target = r.Args.L("c");
            int rank = Enumerable.Range(1, Math.Max(Ranks, own)).FirstOrDefault(k => (Holder(r.State, k)?.L("id") ?? k) == target);
            if (rank == 0) return r.Fail(1, "对手不存在");
            JsonObject holder = Holder(r.State, rank);
            JsonObject foe = holder ?? J.O("generals", J.A(RobotGenerals(rank).Select((g, i) => (JsonNode)J.O("uid", i + 1, "id", g, "lv", Math.Max(10, 40 - rank), "pos", i + 1))));
            return Combat.Versus(r, role, foe, won =>
            {
                JsonArray goods = new JsonArray();
                if (!won || rank >= own) return (0, 0, goods);
                if (holder != null) holder["arenaRank"] = own;
                role["arenaRank"] = rank;
                string[] row = Combat.Rows("b_arena_rank_reward_tb").FirstOrDefault(x => x[0] == rank.ToString(CultureInfo.InvariantCulture));
                int prestige = row == null ? 0 : int.Parse(row[1], CultureInfo.InvariantCulture);
                int silver = row == null ? 0 : int.Parse(row[2], CultureInfo.InvariantCulture) * role.I("level", 1);
                Vip.Grant(r, role, new[] { (24006, prestige), (24001, silver) });
                r.Conn?.Push((SERVERMESSAGE.G_ARENA_RANK_UPDATE, J.O("a", 1, "b", rank)));
                Boxes(r, role, goods);
                return (0, silver, goods);
            });
        }

        const int COMBATTYPE_Tournament = 9, COMBATTYPE_Testtower = 12;

        static int SweepSeconds(int from, int to) => Enumerable.Range(from + 1, Math.Max(0, to - from)).Sum(f => f % 5 == 0 ? 60 : 30);

        static JsonNode TowerRefusal(Req r, JsonObject role, string id)
        {
            string[] floor = Combat.Row("b_trialtower_tb", id);
            if (floor == null || floor[1] != (role.I("towerLayer") + 1).ToString(CultureInfo.InvariantCulture)) return r.Fail(1, "该层不可挑战");
            if (role.L("towerSweepStart") > 0) return r.Fail(3, "正在扫荡");
            if (role.I("towerTimes", 3) < 1) return r.Fail(2, "今日挑战次数已用完");
            return null;
        }

        /// <summary>A floor's fight ("c" its id, monsters of b_trialtower_monster_location_tb): a win clears
        /// the floor with its silver, jade soul and box goods; a loss uses one challenge.</summary>
        static JsonNode Tower(Req r, JsonObject role)
        {
            JsonNode refused = TowerRefusal(r, role, r.A("c"));
            string[] wave = Combat.Row("b_trialtower_monster_location_tb", r.A("c"));
            if (refused != null || r.Cd != "0") return refused;
            if (wave == null) return r.Fail(1, "该层不可挑战");
            int floor = role.I("towerLayer") + 1;
            return Combat.VersusWave(r, role, wave, 2, won =>
            {
                if (!won)
                {
                    role["towerTimes"] = role.I("towerTimes", 3) - 1;
                    return (0, 0, new JsonArray());
                }
                int silver = TowerRewards(r, role, new[] { floor });
                role["towerLayer"] = floor;
                return (0, silver, new JsonArray());
            });
        }

        /// <summary>Gives the floors' SilverRew, JadeSoulRew and box goods (BoxRew/Number, BoxRew1/Number1,
        /// BoxRew2/Number2); returns the silver.</summary>
        static int TowerRewards(Req r, JsonObject role, IEnumerable<int> floors)
        {
            List<string[]> rows = floors.Select(f => Combat.Rows("b_trialtower_tb").FirstOrDefault(x => x[1] == f.ToString(CultureInfo.InvariantCulture)))
                .Where(x => x != null).ToList();
            Func<string, int> n = v => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
            int silver = rows.Sum(x => n(x[5])), jade = rows.Sum(x => n(x[6]));
            List<(int, int)> goods = new List<(int, int)> { (24001, silver) };
            foreach (string[] x in rows)
                foreach ((int id, int num) in new[] { (n(x[8]), n(x[9])), (n(x[10]), n(x[11])), (n(x[12]), n(x[14])) })
                    if (id > 0 && num > 0) goods.Add((id, num));
            Vip.Grant(r, role, goods);
            role["jadeSoul"] = role.I("jadeSoul") + jade;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 7, "b", role.I("jadeSoul"), "c", jade))));
            return silver;
        }

        /// <summary>A tournament fight ("c" a role's id or a rival's, 5-7): costs one stamina and 2 pati;
        /// a win gives 30 points (goods "a" 7) and the settlement's boxes.</summary>
        static JsonNode Contest(Req r, JsonObject role)
        {
            if (role.I("contestStamina", 10) < 1) return r.Fail(3, "今日挑战次数已用完");
            if (role.I("pati") < 2) return r.Fail(4, "耐力不足");
            long id = r.Args.L("c");
            JsonObject foe = r.State.RoleById(id);
            if (foe == null && (id < 5 || id > 7)) return r.Fail(1, "对手不存在");
            foe ??= J.O("generals", J.A(RobotGenerals((int)id).Select((g, i) => (JsonNode)J.O("uid", i + 1, "id", g, "lv", 21 + (int)id, "pos", i + 1))));
            role["contestStamina"] = role.I("contestStamina", 10) - 1;
            role["pati"] = role.I("pati") - 2;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", -2))));
            return Combat.Versus(r, role, foe, won =>
            {
                JsonArray goods = new JsonArray();
                if (!won) return (0, 0, goods);
                role["contestPoints"] = role.I("contestPoints", 1000) + 30;
                goods.Add(J.O("a", 7, "b", 0, "c", 30));
                Boxes(r, role, goods);
                return (0, 0, goods);
            });
        }

        /// <summary>The PVP settlement's three boxes: "a" 2 the one picked (given), 3 and 4 the others.</summary>
        static void Boxes(Req r, JsonObject role, JsonArray goods)
        {
            Vip.Grant(r, role, new[] { (20001, 1) });
            goods.Add(J.O("a", 2, "b", 20001, "c", 1));
            goods.Add(J.O("a", 3, "b", 20002, "c", 1));
            goods.Add(J.O("a", 4, "b", 24001, "c", 1000));
        }

        const int COMBATTYPE_Plunder = 10, TruceSeconds = 7200;

        static int Truce(JsonObject role) => (int)Math.Max(0, role.L("huntTruceUntil") - DateTimeOffset.Now.ToUnixTimeSeconds());

        static JsonObject Tokens(JsonObject role) => role.Objs("props").FirstOrDefault(p => p.I("id") == 20011);

        static int HuntRobotLevel(JsonObject role, int k) => Math.Max(1, role.I("level", 1) - 4 + k);

        /// <summary>A snatch's rival: a role holding chips (type 1) or robot 1-3 (type 2) with its generals.</summary>
        static JsonObject HuntFoe(Req r, JsonObject role, long id, int type) => type == 1 ? r.State.RoleById(id)
            : id is >= 1 and <= 3 ? J.O("generals", J.A(RobotGenerals((int)id).Select((g, i) => (JsonNode)J.O("uid", i + 1, "id", g, "lv", HuntRobotLevel(role, (int)id), "pos", i + 1))))
            : null;

        /// <summary>A snatch ("c" the rival, "i" the chip; a rival of the role's ids is a role, else a robot):
        /// costs 2 pati; a win takes the chip (from a role rival, one of its) as goods "a" 1, with the settlement's boxes.</summary>
        static JsonNode Snatch(Req r, JsonObject role)
        {
            long id = r.Args.L("c");
            int chip = r.N("i");
            JsonObject foe = HuntFoe(r, role, id, r.State.RoleById(id) != null ? 1 : 2);
            if (foe == null || !Combat.Rows("b_treasure_mix_tb").Any(m => m[1] == r.A("i"))) return r.Fail(1, "对手不存在");
            if (role.I("pati") < 2) return r.Fail(2, "耐力不足");
            role["pati"] = role.I("pati") - 2;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", -2))));
            return Combat.Versus(r, role, foe, won =>
            {
                JsonArray goods = new JsonArray();
                if (!won) return (0, 0, goods);
                JsonObject lost = foe.Objs("chips").Concat(foe.Objs("props")).FirstOrDefault(p => p.I("id") == chip && p.I("num") > 0);
                if (lost != null) lost["num"] = lost.I("num") - 1;
                JsonObject held = role.Objs("chips").FirstOrDefault(p => p.I("id") == chip);
                if (held == null) role.Arr("chips").Add(held = new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = chip, ["num"] = 0 });
                held["num"] = held.I("num") + 1;
                goods.Add(J.O("a", 1, "b", chip, "c", 1));
                Boxes(r, role, goods);
                return (0, 0, goods);
            });
        }

        /// <summary>The role's treasure chips (props or chips of b_treasure_mix_tb) held at least once.</summary>
        static List<(int chip, int equip, int num)> HuntChips(JsonObject role) => Combat.Rows("b_treasure_mix_tb")
            .Select(m => (chip: int.Parse(m[1], CultureInfo.InvariantCulture), equip: int.Parse(m[0], CultureInfo.InvariantCulture)))
            .Select(m => (m.chip, m.equip, num: role.Objs("chips").Concat(role.Objs("props")).Where(p => p.I("id") == m.chip).Sum(p => p.I("num"))))
            .Where(m => m.num > 0).ToList();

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
