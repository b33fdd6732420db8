// Stands in for the game's servers: the arena (ranks, challenge check, fight, prestige shop), the trial tower (fights, sweep, bought challenges), the tournament (ranking, fights), the world boss (strikes, revives, inspiration, ranking, end), the treasure hunt (chips, snatches, truce, combining) and the treasure dig.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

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
        static readonly (int id, int num, int daily, int prestige)[] Shop = Combat.Rows("b_arena_exchange_tb")
            .Select(x => (Combat.Int(x[0]), Combat.Int(x[1]), Combat.Int(x[2]), Combat.Int(x[4]))).ToArray();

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
                return J.O("a", role.I("contestStamina", 10) + "_10", "b", rank, "c", points, "d", RefreshWait(r.State, role),
                    "e", Rivals(role), "f", 0);
            });
            // Other rivals (robots 5-13, three at a time, in turn), at most every ten seconds: "a" the seconds
            // still to wait (0 done), "b" the rivals, "c" stamina, "d" rank, "e" points.
            t[SERVERMESSAGE.G_CONTEST_REFRESH] = R((r, role) =>
            {
                int wait = RefreshWait(r.State, role);
                if (wait > 0) return J.O("a", wait);
                role["contestDraw"] = (role.I("contestDraw") + 1) % 3;
                role["contestRefreshAt"] = Seconds(r.State);
                JsonObject init = (JsonObject)t[SERVERMESSAGE.G_CONTEST_INIT](r);
                return J.O("a", 0, "b", Rivals(role), "c", init.S("a"), "d", init.S("b"), "e", init.S("c"));
            });
            // The roles that beat the role in the tournament and are not yet avenged ("a" 0 all, else those
            // after that id): "a" id, "b" name, "c" level, "d" line-up "id-star" by '_', "e" sex, "f" fight power.
            t[SERVERMESSAGE.G_CONTEST_ENEMIES] = R((r, role) => J.A(role.Arr("contestEnemies").Select(e => r.State.RoleById(long.Parse(e.ToString(), CultureInfo.InvariantCulture)))
                .Where(x => x != null).SkipWhile(x => r.Args.L("a") != 0 && x.L("id") != r.Args.L("a")).Skip(r.Args.L("a") != 0 ? 1 : 0)
                .Select(x => (JsonNode)J.O("a", x.L("id"), "b", x.S("name"), "c", x.I("level", 1),
                    "d", string.Join("_", x.Objs("generals").Where(g => g.I("pos") > 0).OrderBy(g => g.I("pos")).Take(3).Select(g => g.I("id") + "-" + g.I("star", 1))),
                    "e", x.I("sex", 1), "f", Game.Fight(r.State, x)))));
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
                    r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(Bag.AddRole(role, "gold", -20))));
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
                    "e", RobotGenerals(k)[0], "f", RobotGenerals(k)[1], "g", 0, "h", HuntChance(k), "i", 1, "j", 1)))));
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
            // falls (each snatch with the robot's chance of the rival list): "a" each ("a" which, "b" silver,
            // "c" exp), "b" gifts ("a" id, "b" count: an exp pill a snatch), "c" how many, "d" chips got.
            t[SERVERMESSAGE.G_INDIANA_LOOT_10] = R((r, role) =>
            {
                int robot = r.N("a");
                if (robot < 1 || robot > 3 || !Combat.Rows("b_treasure_mix_tb").Any(m => m[1] == r.A("b"))) return r.Fail(1, "对手不存在");
                if (role.I("pati") < 2) return r.Fail(2, "耐力不足");
                int level = role.I("level", 1), n = 0, got = 0;
                while (n < 10 && role.I("pati") >= 2 && got == 0)
                {
                    n++;
                    role["pati"] = role.I("pati") - 2;
                    if (r.State.Dice.NextDouble() < HuntChance(robot)) got = 1;
                }
                Vip.CountTask(role, 3, n);
                if (got == 1)
                {
                    JsonObject held = role.Objs("chips").FirstOrDefault(p => p.I("id") == r.N("b"));
                    if (held == null) role.Arr("chips").Add(held = new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = r.N("b"), ["num"] = 0 });
                    held["num"] = held.I("num") + 1;
                }
                r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", -2 * n))));
                Vip.Grant(r, role, new[] { (24001, 10 * level * n), (24005, level * n), (20001, n) });
                return J.O("a", J.A(Enumerable.Range(1, n).Select(i => (JsonNode)J.O("a", i, "b", 10 * level, "c", level))), "b", new JsonArray(J.O("a", 20001, "b", n)), "c", n, "d", got);
            });
            t[SERVERMESSAGE.G_INDIANA_INIT] = R((r, role) => J.O("a", J.A(HuntChips(role).Skip(Math.Max(0, r.N("a") - 1)).Take(Math.Max(1, r.N("b")))
                .Select(c => (JsonNode)J.O("a", c.chip, "b", c.equip, "c", c.num)))));
            // World boss: open 12:00-12:30 and 20:00-20:30 (by the state's clock). Closed ("a" 2): "b" level,
            // "c"/"d"/"e" the last top three, "f" the last blow, "g" seconds to the opening, "h" the opening times.
            // Open ("a" 1): "b" level, "c" health, "d" seconds left, "e" bonus, "f" revive gold,
            // "g" attacks, "h" damage, "i" rank, "j" revive seconds, "k" 1 while the revive runs, "l" health left.
            t[SERVERMESSAGE.G_WORLDBOSS_INIT] = R((r, role) =>
            {
                DateTime now = r.State.Now;
                JsonObject boss = Boss(r.State);
                if (boss != null)
                    return J.O("a", 1, "b", boss.I("level"), "c", boss.I("full"), "d", (int)(BossOpening(now).AddMinutes(30) - now).TotalSeconds,
                        "e", Bonus(r.State, role), "f", RevivePrice(r.State, role), "g", Tally(boss, "attacks", role), "h", Tally(boss, "damage", role),
                        "i", BossRank(boss, role), "j", Revive(r.State, role), "k", Revive(r.State, role) > 0 ? 1 : 0, "l", boss.I("hp"));
                JsonObject last = r.State.Root["worldBoss"] as JsonObject;
                List<string> top = last == null ? new List<string>() : BossTable(last).Select(x => r.State.RoleById(x.id)?.S("name")).ToList();
                return J.O("a", 2, "b", last?.I("level", 1) ?? 1, "c", top.ElementAtOrDefault(0) ?? "", "d", top.ElementAtOrDefault(1) ?? "",
                    "e", top.ElementAtOrDefault(2) ?? "", "f", last?.S("killerName") ?? "", "g", (int)(BossOpening(now) - now).TotalSeconds, "h", "12:00-12:30_20:00-20:30");
            });
            // Before a strike: open, alive, no revive running.
            t[SERVERMESSAGE.G_WORLDBOSS_CHECK] = R(BossRefusal);
            Combat.Kinds[COMBATTYPE_Fiend] = R(BossFight);
            // A strike without a fight (VIP 5): the line-up's fight power as damage. "a" revive seconds,
            // "b" attacks, "c" damage, "d" rank.
            t[SERVERMESSAGE.G_WORLDBOSS_AUTOHIT] = R((r, role) =>
            {
                if (role.I("vip") < 5) return r.Fail(5, "VIP5开启自动攻击");
                JsonNode refused = BossRefusal(r, role);
                if (refused != null || r.Cd != "0") return refused;
                JsonObject boss = Boss(r.State);
                BossHit(r, role, Game.Fight(r.State, role));
                return J.O("a", Revive(r.State, role), "b", Tally(boss, "attacks", role), "c", Tally(boss, "damage", role), "d", BossRank(boss, role));
            });
            // Revive ("a" the next price): ends the revive wait for its price in gold (10 more each time).
            t[SERVERMESSAGE.G_WORLDBOSS_RESURRECTION] = R((r, role) =>
            {
                JsonObject boss = Boss(r.State);
                if (boss == null) return r.Fail(1, "活动未开启");
                if (Revive(r.State, role) <= 0) return r.Fail(2, "无需复活");
                int price = RevivePrice(r.State, role);
                if (role.I("gold") < price) return r.Fail(3, "元宝不足");
                Vip.Grant(r, role, new[] { (24002, -price) });
                Tally(boss, "revives", role, 1);
                role["bossReviveUntil"] = 0;
                return J.O("a", RevivePrice(r.State, role));
            });
            // Inspire ("a" 0 for silver, 30 seconds apart; 1 for 10 gold): the bonus rises by 5 (silver) or
            // 10 (gold) percent. "a" the kind, "b" the bonus, "c" the silver kind's wait. Code 6: silver short.
            t[SERVERMESSAGE.G_WORLDBOSS_INSPIRE] = R((r, role) =>
            {
                JsonObject boss = Boss(r.State);
                int kind = r.N("a"), cost = kind == 0 ? InspireSilver : 10;
                if (boss == null) return r.Fail(1, "活动未开启");
                if (kind == 0 && role.L("bossInspireUntil") > Seconds(r.State)) return r.Fail(7, "鼓舞冷却中");
                if (role.I(kind == 0 ? "silver" : "gold") < cost) return kind == 0 ? r.Fail(6, "铜币不足") : r.Fail(3, "元宝不足");
                Vip.Grant(r, role, new[] { (kind == 0 ? 24001 : 24002, -cost) });
                Tally(boss, "bonus", role, kind == 0 ? 5 : 10);
                if (kind == 0) role["bossInspireUntil"] = Seconds(r.State) + 30;
                return J.O("a", kind, "b", Bonus(r.State, role), "c", kind == 0 ? 30 : 0);
            });
            // The damage ranking of the fight: "a" id, "b" level, "c" name, "d" damage, "e" corps, "f" place.
            t[SERVERMESSAGE.G_WORLDBOSS_RANK] = R((r, role) =>
            {
                JsonObject boss = r.State.Root["worldBoss"] as JsonObject;
                return J.A(boss == null ? Enumerable.Empty<JsonNode>() : BossTable(boss).Take(10).Select((x, i) => (JsonNode)J.O("a", x.id,
                    "b", r.State.RoleById(x.id)?.I("level", 1) ?? 1, "c", r.State.RoleById(x.id)?.S("name") ?? "", "d", x.damage,
                    "e", r.State.RoleById(x.id) is JsonObject o ? ArmyCorp.CorpName(r.State, o) : "", "f", i + 1)));
            });
            // The fight's end for the role, once: "a" the last blow, "b" damage, "c" place, "d"/"e" the place's
            // silver and prestige, "f"/"g" the last blow's (to its striker).
            t[SERVERMESSAGE.G_WORLDBOSS_CLOSEACCOUNTS] = R((r, role) =>
            {
                JsonObject boss = r.State.Root["worldBoss"] as JsonObject;
                int place = boss == null ? 0 : BossRank(boss, role);
                if (place == 0 || Tally(boss, "rewarded", role) > 0) return r.Fail(1, "没有可领取的奖励");
                Tally(boss, "rewarded", role, 1);
                int tier = Math.Min(place, 4) - 1, silver = new[] { 50000, 30000, 20000, 10000 }[tier], prestige = new[] { 500, 300, 200, 100 }[tier];
                bool blow = boss.L("killer") == role.L("id");
                Vip.Grant(r, role, new[] { (24001, silver + (blow ? 20000 : 0)), (24006, prestige + (blow ? 200 : 0)) });
                return J.O("a", boss.S("killerName"), "b", Tally(boss, "damage", role), "c", place, "d", silver, "e", prestige,
                    "f", blow ? 20000 : 0, "g", blow ? 200 : 0);
            });
            // The treasure dig (activity 93019 of the seed): "a"/"b" its start and end ("yyyy-MM-dd_HH-mm"),
            // "c" seconds to its end, "d" free digs left today, "e" digs left today.
            t[SERVERMESSAGE.G_SEARCHTREASURE_INIT] = R((r, role) =>
            {
                JsonObject dig = r.State.Root.Objs("activities").FirstOrDefault(a => a.I("id") == 93019);
                if (dig == null || !DateTime.TryParse(dig.S("start"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start)
                    || !DateTime.TryParse(dig.S("end"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end)) return r.Fail(1, "活动未开启");
                return J.O("a", start.ToString("yyyy-MM-dd_HH-mm", CultureInfo.InvariantCulture), "b", end.ToString("yyyy-MM-dd_HH-mm", CultureInfo.InvariantCulture),
                    "c", (int)Math.Max(0, (end - r.State.Now).TotalSeconds), "d", Math.Max(0, DigFree - Digs(r.State, role)), "e", DigDaily - Digs(r.State, role));
            });
            // Digs ("a" 1 or 5): the free ones first, then 20 gold each; each brings the next of the pool
            // (in turn) to the role. "a" the goods ("PropId", "IconID").
            t[SERVERMESSAGE.G_SEARCHTREASURE_DIG] = R((r, role) =>
            {
                int n = r.N("a"), used = Digs(r.State, role), cost = 20 * Math.Max(0, n - Math.Max(0, DigFree - used));
                if (n != 1 && n != 5) return r.Fail(1, "寻宝次数不正确");
                if (used + n > DigDaily) return r.Fail(2, "今日寻宝次数已用完");
                if (role.I("gold") < cost) return r.Fail(3, "元宝不足");
                int[] got = Enumerable.Range(used, n).Select(i => DigPool[i % DigPool.Length]).ToArray();
                role["digDay"] = r.State.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                role["digs"] = used + n;
                Vip.Grant(r, role, new[] { (24002, -cost) }.Where(g => g.Item2 != 0).Concat(got.Select(id => (id, 1))));
                return J.O("a", J.A(got.Select(id => (JsonNode)J.O("PropId", id, "IconID", Combat.Row("b_equipment_tb", id.ToString(CultureInfo.InvariantCulture))?[34] ?? ""))));
            });
            // The pool a dig draws from: "PropId" each.
            t[SERVERMESSAGE.G_SEARCHTREASURE_SHOW] = R((r, role) => J.A(DigPool.Select(id => (JsonNode)J.O("PropId", id))));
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
            // Buying a challenge once the day's are used, for (times bought + 1) x 10 gold: "a" times bought.
            t[SERVERMESSAGE.G_TRIALTOWER_BUY_CHGCOUNT] = R((r, role) =>
            {
                int cost = (role.I("towerBuys") + 1) * 10;
                if (role.I("towerTimes", 3) > 0) return r.Fail(1, "还有挑战次数");
                if (role.I("gold") < cost) return r.Fail(2, "元宝不足");
                role["towerBuys"] = role.I("towerBuys") + 1;
                role["towerTimes"] = 1;
                Vip.Grant(r, role, new[] { (24002, -cost) });
                return J.O("a", role.I("towerBuys"));
            });
        }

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
            Vip.CountTask(role, 4);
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

        static int RefreshWait(ServerState st, JsonObject role) => (int)Math.Max(0, role.L("contestRefreshAt") + 10 - Seconds(st));

        /// <summary>The three robot rivals of the role's draw: "a" name, "b" level, "c" their points against the role's
        /// as HRSceneContest names them (1 lower, 2 about the same: within 50, 3 higher, 4 far higher: over 200 more),
        /// "d" id, "e" star, "f" sex, "g" slot.</summary>
        static JsonArray Rivals(JsonObject role) => J.A(Enumerable.Range(1, 3).Select(k => 5 + (role.I("contestDraw") * 3 + k - 1) % 9)
            .Select((id, i) => (JsonNode)J.O("a", RobotNames[id], "b", 21 + id, "c", PointsTier(1000 + 50 * (id - 4) - role.I("contestPoints", 1000)),
                "d", id, "e", 1, "f", 1, "g", 3 - i)));

        static int PointsTier(int more) => more < -50 ? 1 : more <= 50 ? 2 : more <= 200 ? 3 : 4;

        /// <summary>A tournament fight ("c" a role's id or a rival's, 5-13; "f" 1 a revenge): costs one stamina and 2 pati;
        /// a win gives 30 points (goods "a" 7) and the settlement's boxes.</summary>
        static JsonNode Contest(Req r, JsonObject role)
        {
            if (role.I("contestStamina", 10) < 1) return r.Fail(3, "今日挑战次数已用完");
            if (role.I("pati") < 2) return r.Fail(4, "耐力不足");
            long id = r.Args.L("c");
            JsonObject foe = r.State.RoleById(id);
            if (foe == null && (id < 5 || id > 13)) return r.Fail(1, "对手不存在");
            foe ??= J.O("generals", J.A(RobotGenerals((int)id).Select((g, i) => (JsonNode)J.O("uid", i + 1, "id", g, "lv", 21 + (int)id, "pos", i + 1))));
            role["contestStamina"] = role.I("contestStamina", 10) - 1;
            role["pati"] = role.I("pati") - 2;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", -2))));
            return Combat.Versus(r, role, foe, won =>
            {
                JsonArray goods = new JsonArray();
                if (!won) return (0, 0, goods);
                role["contestPoints"] = role.I("contestPoints", 1000) + 30;
                if (foe["id"] != null && !foe.Arr("contestEnemies").Any(e => e.ToString() == role.S("id"))) foe.Arr("contestEnemies").Add(role.S("id"));
                if (r.N("f") == 1) role["contestEnemies"] = J.A(role.Arr("contestEnemies").Where(e => e.ToString() != id.ToString(CultureInfo.InvariantCulture)).Select(e => (JsonNode)e.ToString()));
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

        /// <summary>The chance a snatch from robot k takes the chip.</summary>
        static double HuntChance(int k) => k == 1 ? 0.35 : k == 2 ? 0.2 : 0.05;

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
            Vip.CountTask(role, 3);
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

        /// <summary>What the treasure dig brings, in turn (b_equipment_tb), and its daily digs.</summary>
        static readonly int[] DigPool = { 11002, 11003, 14001, 14002 };
        const int DigFree = 1, DigDaily = 50;

        static int Digs(ServerState st, JsonObject role) => role.S("digDay") == st.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ? role.I("digs") : 0;

        const int COMBATTYPE_Fiend = 4, BossMonster = 70103, BossHealth = 100000, ReviveSeconds = 60, InspireSilver = 2000;

        static long Seconds(ServerState st) => new DateTimeOffset(st.Now).ToUnixTimeSeconds();

        /// <summary>The next opening not over at <paramref name="now"/> (its start may be past).</summary>
        static DateTime BossOpening(DateTime now) => new[] { now.Date.AddHours(12), now.Date.AddHours(20), now.Date.AddDays(1).AddHours(12) }
            .First(o => o.AddMinutes(30) > now);

        /// <summary>The boss of the opening running, null when closed; each opening brings a new one, a level
        /// up after a killed one (health 100000 a level).</summary>
        static JsonObject Boss(ServerState st)
        {
            DateTime open = BossOpening(st.Now);
            if (open > st.Now) return null;
            string key = open.ToString("yyyy-MM-dd HH", CultureInfo.InvariantCulture);
            JsonObject boss = st.Root["worldBoss"] as JsonObject;
            if (boss?.S("opening") != key)
            {
                int level = boss == null ? 1 : boss.I("level", 1) + (boss.I("hp") == 0 ? 1 : 0);
                st.Root["worldBoss"] = boss = J.O("opening", key, "level", level, "full", BossHealth * level, "hp", BossHealth * level, "killer", 0, "killerName", "");
            }
            return boss;
        }

        /// <summary>The role's count under <paramref name="key"/> of this boss, raised by <paramref name="add"/>.</summary>
        static int Tally(JsonObject boss, string key, JsonObject role, int add = 0)
        {
            if (!(boss[key] is JsonObject o)) boss[key] = o = new JsonObject();
            string id = role.S("id");
            if (add != 0) o[id] = o.I(id) + add;
            return o.I(id);
        }

        static List<(long id, int damage)> BossTable(JsonObject boss) => (boss["damage"] as JsonObject ?? new JsonObject())
            .Select(p => (id: long.Parse(p.Key, CultureInfo.InvariantCulture), damage: int.Parse(p.Value.ToString(), CultureInfo.InvariantCulture)))
            .OrderByDescending(x => x.damage).ThenBy(x => x.id).ToList();

        static int BossRank(JsonObject boss, JsonObject role) => BossTable(boss).FindIndex(x => x.id == role.L("id")) + 1;

        static int Bonus(ServerState st, JsonObject role) => Boss(st) is JsonObject b ? Tally(b, "bonus", role) : 0;

        static int RevivePrice(ServerState st, JsonObject role) => 10 + 10 * (Boss(st) is JsonObject b ? Tally(b, "revives", role) : 0);

        static int Revive(ServerState st, JsonObject role) => (int)Math.Max(0, role.L("bossReviveUntil") - Seconds(st));

        static JsonNode BossRefusal(Req r, JsonObject role)
        {
            JsonObject boss = Boss(r.State);
            if (boss == null) return r.Fail(1, "活动未开启");
            if (boss.I("hp") <= 0) return r.Fail(2, "BOSS已被击杀");
            if (Revive(r.State, role) > 0) return r.Fail(3, "复活冷却中");
            return null;
        }

        /// <summary>A strike's fight: five rounds of the line-up against the boss; the harm, raised by the
        /// bonus, comes off its health (reply "o"), with a tenth of it in silver and a hundredth in prestige.</summary>
        static JsonNode BossFight(Req r, JsonObject role)
        {
            JsonNode refused = BossRefusal(r, role);
            if (refused != null) return refused;
            int hp = Boss(r.State).I("hp"), done = 0;
            JsonNode reply = Combat.Strike(r, role, BossMonster, hp, 5, harm =>
            {
                done = BossHit(r, role, harm);
                Vip.Grant(r, role, new[] { (24001, done / 10), (24006, done / 100) });
                return (done / 10, new JsonArray(J.O("a", 0, "b", 24006, "c", done / 100)));
            });
            reply["o"] = done.ToString(CultureInfo.InvariantCulture);
            return reply;
        }

        /// <summary>Takes the harm (with the bonus, at most the health left) off the boss, counts the attack,
        /// starts the revive wait and pushes the health (G_WORLD_BOSS_HP_SEND "a" left, "b" harm, "c" striker);
        /// the last blow ends the fight (G_WORLDBOSS_END "a" its striker). Returns the harm.</summary>
        static int BossHit(Req r, JsonObject role, int harm)
        {
            JsonObject boss = Boss(r.State);
            int done = Math.Min(boss.I("hp"), harm * (100 + Tally(boss, "bonus", role)) / 100);
            boss["hp"] = boss.I("hp") - done;
            Tally(boss, "damage", role, done);
            Tally(boss, "attacks", role, 1);
            role["bossReviveUntil"] = Seconds(r.State) + ReviveSeconds;
            r.Conn?.Push((SERVERMESSAGE.G_WORLD_BOSS_HP_SEND, J.O("a", boss.I("hp"), "b", done, "c", role.S("name"))));
            if (boss.I("hp") > 0) return done;
            boss["killer"] = role.L("id");
            boss["killerName"] = role.S("name");
            r.Conn?.Push((SERVERMESSAGE.G_WORLDBOSS_END, J.O("a", role.L("id"))));
            return done;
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
