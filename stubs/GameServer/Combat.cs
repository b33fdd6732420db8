// Stands in for the game's servers: campaign, elite and activity duplicate fights of HRLogicCombat (G_COMBAT_BEGIN,
// then the fight's actions page by page with G_COMBAT_UPDATE), the campaign's sweep (G_DUPLICATE_CIMMOND_MANY),
// the activity duplicates' list (G_DUPLICATE_ACTIVITY_INIT), the revive of a card fallen in an elite's or activity's
// earlier waves (G_COMBAT_REVIVE) and the corps copy's many-player fight, its rounds and
// report page by page (G_MANY_COMBAT_BEGIN_COMBATID, G_MANY_COMBAT_REPORT_LIST) and a round of it replayed (G_COMBAT_BEGIN_COMBATID).
// Stages, waves, monsters and goods come from the shipped tables (Assets/StreamingAssets/gamedata.sql);
// the fight is computed here, turn by turn, from the role's line-up and the wave's monsters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Combat
    {
        // Result codes; the client shows the "dt" text of any non-zero code.
        // The client takes a revive's 5 for success: NotFallen is not 5.
        public const int NoStage = 2, NoPhy = 3, NoTimes = 4, NotPassed = 5, Claimed = 6, NoStars = 7, NoGold = 8, CoolingDown = 9, NotFallen = 10;

        const int PageSize = 10, MaxRounds = 20;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_COMBAT_BEGIN] = Begin;
            t[SERVERMESSAGE.G_COMBAT_UPDATE] = Update;
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_MANY] = Sweep;
            t[SERVERMESSAGE.G_DUPLICATE_ELITE_CHECK] = EliteCheck;
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX] = StarBox;
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_RETURN_FIGHT] = ResetTimes;
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_CLEAR_MANY] = ClearCooldown;
            t[SERVERMESSAGE.G_DUPLICATE_ACTIVITY_INIT] = Activities;
            t[SERVERMESSAGE.G_COMBAT_REVIVE] = Revive;
            t[SERVERMESSAGE.G_MANY_COMBAT_BEGIN_COMBATID] = r => PeoplePage(r, 0);
            t[SERVERMESSAGE.G_MANY_COMBAT_REPORT_LIST] = r => PeoplePage(r, 1);
            t[SERVERMESSAGE.G_COMBAT_BEGIN_COMBATID] = Replay;
            Kinds[TreeMonster] = Tree;
            Kinds[ActivityMonster] = r => Activity(r, 89001);
            Kinds[Panda] = r => Activity(r, 89002);
            // The passes' page ("w": seconds left of the sweep cooldown) as Game.cs gives it, the cooldown filled in.
            Handler page = t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT];
            t[SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT] = r =>
            {
                JsonNode da = page(r);
                if (da is JsonObject o && r.Role != null) o["w"] = Cooldown(r.Role).ToString(CultureInfo.InvariantCulture);
                return da;
            };
        }

        /// <summary>Fights computed so far, by combat id: their action rows.</summary>
        static readonly Dictionary<int, List<JsonObject>> Fights = new Dictionary<int, List<JsonObject>>();
        static int sNextFight = 1;

        sealed class Card
        {
            public int Pos, Camp, Show, Hp, Full, Atk, Def, Skill, Quality;
            public long Id;
            /// <summary>Down from the wave's start (fallen in an earlier wave of the run): "h" 2 in the reply's cards.</summary>
            public bool Down;
            public bool Alive => Hp > 0;
        }

        /// <summary>"c" the wave (b_duplicate_location_tb id), "e" COMBATTYPE (0 campaign), "f" duplicate,
        /// "g" pass, "h" difficulty. Reply: "a" the cards, "b" action rows, "c" rows a page, "d" combat id,
        /// "n" 1 won, "g" exp, "l" silver, "h" goods ({"a" type 0, "b" id, "c" number}). Winning the
        /// pass's last wave at that difficulty costs the pass's vigor (phy), uses one of its times,
        /// raises its stars, opens the next pass and gives the goods (pushed before the reply).</summary>
        static JsonNode Begin(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            if (r.N("e") == 1) return Elite(r, role);
            if (Kinds.TryGetValue(r.N("e"), out Handler kind)) return kind(r);
            string[] wave = Row("b_duplicate_location_tb", r.A("c"));
            if (r.N("e") != 0 || wave == null) return r.Fail(NoStage, "关卡不存在");
            string[] pass = Row("b_duplicate_pass_tb", wave[1]);
            if (pass == null || pass[1] != r.A("f")) return r.Fail(NoStage, "关卡不存在");
            int passId = Int(pass[0]), dupId = Int(pass[1]), difficulty = Int(wave[2]), consume = Int(pass[3]);
            JsonObject done = role.Objs("duplicates").FirstOrDefault(d => d.I("pass") == passId);
            if (done == null && !Opened(role, dupId, passId)) return r.Fail(NotPassed, "关卡未开启");
            if (done != null && done.I("times", Int(pass[4])) <= 0) return r.Fail(NoTimes, "今日挑战次数已用完");
            if (role.I("phy") < consume) return r.Fail(NoPhy, "体力不足");

            List<Card> cards = Cards(r.State, role, wave, 7);
            int id = Run(cards, out bool won);

            int lastWave = Rows("b_duplicate_location_tb").Where(w => w[1] == wave[1] && w[2] == wave[2]).Max(w => Int(w[3]));
            int exp = 0, silver = 0;
            JsonArray goods = new JsonArray(), props = new JsonArray(), values = new JsonArray();
            if (won && Int(wave[3]) == lastWave)
            {
                exp = consume * 10;
                silver = consume * 100;
                if (done == null)
                {
                    done = J.O("dup", dupId, "pass", passId, "stars", 0, "times", Int(pass[4]));
                    role.Arr("duplicates").Add(done);
                }
                done["times"] = done.I("times", Int(pass[4])) - 1;
                done["stars"] = Math.Max(done.I("stars"), difficulty);
                Vip.CountTask(role, 2);
                values.Add(Bag.AddRole(role, "phy", -consume));
                values.Add(Bag.AddRole(role, "exp", exp));
                values.Add(Bag.AddRole(role, "silver", silver));
                foreach (int g in Goods(pass).Take(1))
                {
                    goods.Add(J.O("a", 0, "b", g, "c", 1));
                    props.Add(Bag.AddProp(role, g, 1));
                }
                Bag.Push(r, props, Home.LevelUp(role, values));
            }
            return Reply(r.State, role, cards, id, won, exp, silver, 0, goods);
        }

        /// <summary>An elite's wave ("e" 1, "c" b_duplicate_elite_location_tb id, "f" the elite): needs
        /// elite times left and the elite open. Winning its last wave uses one time, marks the elite
        /// cleared and gives its silver, soul (generSoul) and first goods.</summary>
        static JsonNode Elite(Req r, JsonObject role)
        {
            string[] wave = Row("b_duplicate_elite_location_tb", r.A("c"));
            string[] elite = wave == null ? null : Row("b_duplicate_elite_tb", wave[1]);
            if (elite == null || elite[0] != r.A("f")) return r.Fail(NoStage, "关卡不存在");
            JsonNode refused = EliteRefusal(r, role, elite);
            if (refused != null || r.Cd != "0") return refused;
            List<Card> cards = Cards(r.State, role, wave, 4);
            List<int> waves = Rows("b_duplicate_elite_location_tb").Where(w => w[1] == wave[1]).Select(w => Int(w[2])).ToList();
            Carry(role, cards, Int(wave[2]) == waves.Min());
            int id = Run(cards, out bool won), lastWave = waves.Max();
            Fell(role, cards, won && Int(wave[2]) < lastWave);
            int silver = 0, soul = 0;
            JsonArray goods = new JsonArray(), props = new JsonArray(), values = new JsonArray();
            if (won && Int(wave[2]) == lastWave)
            {
                silver = Int(elite[7]);
                soul = Int(elite[8]);
                role["eliteTimes"] = role.I("eliteTimes", 3) - 1;
                if (!role.Arr("elites").Any(e => e.ToString() == elite[0])) role.Arr("elites").Add(Int(elite[0]));
                Vip.CountTask(role, 1);
                values.Add(Bag.AddRole(role, "silver", silver));
                values.Add(Bag.AddRole(role, "generSoul", soul));
                foreach (int g in Goods(elite[9]).Take(1))
                {
                    goods.Add(J.O("a", 0, "b", g, "c", 1));
                    props.Add(Bag.AddProp(role, g, 1));
                }
                Bag.Push(r, props, Home.LevelUp(role, values));
            }
            return Reply(r.State, role, cards, id, won, 0, silver, soul, goods);
        }

        /// <summary>Fights of other areas by COMBATTYPE ("e"), which their files register.</summary>
        public static readonly Dictionary<int, Handler> Kinds = new Dictionary<int, Handler>();

        /// <summary>The role's line-up against <paramref name="foe"/>'s (a role, or a robot's {"generals"}):
        /// <paramref name="settle"/> gives, from the outcome, the exp, silver and goods of the reply.</summary>
        public static JsonNode Versus(Req r, JsonObject role, JsonObject foe, Func<bool, (int exp, int silver, JsonArray goods)> settle)
        {
            List<Card> cards = Lineup(r.State, role);
            foreach (Card c in Lineup(r.State, foe)) { c.Camp = 2; cards.Add(c); }
            return Settle(r, role, cards, settle);
        }

        /// <summary>The role's line-up against a table row's monsters (from column <paramref name="first"/>), settled as <see cref="Versus"/>.</summary>
        public static JsonNode VersusWave(Req r, JsonObject role, string[] wave, int first, Func<bool, (int exp, int silver, JsonArray goods)> settle) =>
            Settle(r, role, Cards(r.State, role, wave, first), settle);

        /// <summary>The role's line-up strikes a boss (monster <paramref name="monster"/>, its attack, at
        /// <paramref name="hp"/> health) for <paramref name="rounds"/> rounds: <paramref name="settle"/> gives,
        /// from the harm done, the silver and goods; the reply's "o" is the harm.</summary>
        public static JsonNode Strike(Req r, JsonObject role, int monster, int hp, int rounds, Func<int, (int silver, JsonArray goods)> settle)
        {
            string[] m = Row("b_monster_attr_tb", monster.ToString(CultureInfo.InvariantCulture));
            List<Card> cards = Lineup(r.State, role);
            cards.Add(new Card { Pos = 2, Camp = 2, Show = monster, Id = monster, Hp = hp, Full = hp, Atk = Int(m[5]) / 5, Skill = Int(m[4]), Quality = Int(m[3]) });
            int id = Run(cards, out bool won, rounds);
            int harm = cards.Where(c => c.Camp == 2).Sum(c => c.Full - c.Hp);
            (int silver, JsonArray goods) = settle(harm);
            JsonObject reply = Reply(r.State, role, cards, id, won, 0, silver, 0, goods);
            reply["o"] = harm.ToString(CultureInfo.InvariantCulture);
            return reply;
        }

        static JsonNode Settle(Req r, JsonObject role, List<Card> cards, Func<bool, (int exp, int silver, JsonArray goods)> settle)
        {
            int id = Run(cards, out bool won);
            (int exp, int silver, JsonArray goods) = settle(won);
            return Reply(r.State, role, cards, id, won, exp, silver, 0, goods);
        }

        /// <summary>"a" the elite: refused (code NoTimes) without elite times left, (NotPassed) unless
        /// it is open: the first elite, or one whose previous elite is cleared and whose duplicate's
        /// last pass has stars.</summary>
        static JsonNode EliteCheck(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string[] elite = Row("b_duplicate_elite_tb", r.A("a"));
            if (elite == null) return r.Fail(NoStage, "关卡不存在");
            return EliteRefusal(r, role, elite);
        }

        static JsonNode EliteRefusal(Req r, JsonObject role, string[] elite)
        {
            if (role.I("eliteTimes", 3) <= 0) return r.Fail(NoTimes, "今日精英副本次数已用完");
            if (elite[3] == "0") return null;
            int lastPass = Rows("b_duplicate_pass_tb").Where(p => p[1] == elite[2]).Select(p => Int(p[0])).DefaultIfEmpty(0).Max();
            bool open = role.Arr("elites").Any(e => e.ToString() == elite[3])
                && role.Objs("duplicates").Any(d => d.I("pass") == lastPass && d.I("stars") > 0);
            return open ? null : r.Fail(NotPassed, "精英副本未开启");
        }

        /// <summary>The line-up and the wave's monsters (Location1..6 from column <paramref name="first"/>).</summary>
        static List<Card> Cards(ServerState st, JsonObject role, string[] wave, int first)
        {
            List<Card> cards = Lineup(st, role);
            for (int i = 0; i < 6; i++)
            {
                string[] m = Row("b_monster_attr_tb", wave[first + i]);
                if (m == null) continue;
                int hp = Int(m[5]);
                cards.Add(new Card { Pos = i + 1, Camp = 2, Show = Int(m[0]), Id = Int(m[0]), Hp = hp, Full = hp, Atk = hp / 5, Def = 0, Skill = Int(m[4]), Quality = Int(m[3]) });
            }
            return cards;
        }

        /// <summary>Fights it out and keeps the action rows for G_COMBAT_UPDATE; returns the combat id.</summary>
        static int Run(List<Card> cards, out bool won, int rounds = MaxRounds)
        {
            List<JsonObject> rows = Fight(cards, rounds);
            won = cards.Any(c => c.Camp == 1 && c.Alive) && !cards.Any(c => c.Camp == 2 && c.Alive);
            int id = sNextFight++;
            Fights[id] = rows;
            return id;
        }

        static JsonObject Reply(ServerState st, JsonObject role, List<Card> cards, int id, bool won, int exp, int silver, int soul, JsonArray goods) =>
            J.O("a", J.A(cards.Select(c => (JsonNode)J.O("a", c.Pos, "b", c.Camp, "c", c.Full, "d", 0, "e", c.Show,
                    "g", c.Id, "h", c.Down ? 2 : 1, "i", c.Quality, "j", role.I("sex"), "k", 0))),
                "b", Fights[id].Count, "c", PageSize, "d", id, "e", goods.Count, "f", soul, "g", exp, "i", 0,
                "j", Game.Fight(st, role), "k", cards.Where(c => c.Camp == 2).Sum(c => c.Full), "l", silver,
                "n", won ? 1 : 0, "o", 0, "h", goods);

        /// <summary>"a" combat id, "b".."c" the first and last row (0-based, inclusive): those action rows.</summary>
        static JsonNode Update(Req r)
        {
            if (!Fights.TryGetValue(r.N("a"), out List<JsonObject> rows)) return r.Fail(NoStage, "战斗不存在");
            int from = Math.Max(0, r.N("b")), to = Math.Min(rows.Count - 1, r.N("c"));
            return J.A(rows.Skip(from).Take(Math.Max(0, to - from + 1)).Select(x => (JsonNode)x.DeepClone()));
        }

        /// <summary>"a" duplicate, "b" pass, "c" difficulty: fights the pass as many times as it has left
        /// (at most its SweepTime); needs stars on it, no sweep cooldown and the vigor of them all, and
        /// starts the hour's cooldown. Reply "d": the goods of
        /// each fight ({"a" id, "b" number, "c" which fight, from 1}); silver 24001 and exp 24005 included;
        /// "e" the surprise: one of each of the pass's goods after its first ({"a" id, "b" number}).</summary>
        static JsonNode Sweep(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string[] pass = Row("b_duplicate_pass_tb", r.A("b"));
            JsonObject done = role.Objs("duplicates").FirstOrDefault(d => d.I("pass") == r.N("b"));
            if (pass == null || pass[1] != r.A("a")) return r.Fail(NoStage, "关卡不存在");
            if (done == null || done.I("stars") <= 0) return r.Fail(NotPassed, "通关后才能扫荡");
            int consume = Int(pass[3]), times = Math.Min(done.I("times", Int(pass[4])), Int(pass[5]));
            if (times <= 0) return r.Fail(NoTimes, "今日挑战次数已用完");
            if (Cooldown(role) > 0) return r.Fail(CoolingDown, "连战冷却中");
            if (role.I("phy") < consume * times) return r.Fail(NoPhy, "体力不足");
            role["sweepUntil"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + SweepCooldown;
            done["times"] = done.I("times", Int(pass[4])) - times;
            JsonArray list = new JsonArray(), props = new JsonArray();
            int n = 0;
            for (int i = 1; i <= times; i++)
            {
                list.Add(J.O("a", 24001, "b", consume * 100, "c", i));
                list.Add(J.O("a", 24005, "b", consume * 10, "c", i));
                foreach (int g in Goods(pass).Take(1))
                {
                    list.Add(J.O("a", g, "b", 1, "c", i));
                    props.Add(Bag.AddProp(role, g, 1));
                }
                n++;
            }
            Vip.CountTask(role, 2, n);
            JsonArray surprise = new JsonArray();
            foreach (int g in Goods(pass).Skip(1))
            {
                surprise.Add(J.O("a", g, "b", 1));
                props.Add(Bag.AddProp(role, g, 1));
            }
            Bag.Push(r, props, Home.LevelUp(role, new JsonArray(Bag.AddRole(role, "phy", -consume * n), Bag.AddRole(role, "exp", consume * 10 * n), Bag.AddRole(role, "silver", consume * 100 * n))));
            return J.O("d", list, "e", surprise);
        }

        /// <summary>"a" duplicate, "b" the box's stars (b_duplicate_reward_tb Star): needs that many stars
        /// over the duplicate's passes and the box not yet opened; gives its silver, gold and goods
        /// (pushed) and records it (G_DUPLICATE_CIMMOND_STARBOX_INIT lists it). Empty reply.</summary>
        static JsonNode StarBox(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string[] box = Rows("b_duplicate_reward_tb").FirstOrDefault(b => b[0] == r.A("a") && b[1] == r.A("b"));
            if (box == null) return r.Fail(NoStage, "宝箱不存在");
            int dup = Int(box[0]), stars = Int(box[1]);
            if (role.Objs("starBoxes").Any(b => b.I("dup") == dup && b.I("stars") == stars)) return r.Fail(Claimed, "宝箱已领取");
            if (role.Objs("duplicates").Where(d => d.I("dup") == dup).Sum(d => d.I("stars")) < stars) return r.Fail(NoStars, "星数不足");
            role.Arr("starBoxes").Add(J.O("dup", dup, "stars", stars));
            JsonArray props = new JsonArray(), values = new JsonArray();
            if (Int(box[2]) > 0) values.Add(Bag.AddRole(role, "silver", Int(box[2])));
            if (Int(box[3]) > 0) values.Add(Bag.AddRole(role, "gold", Int(box[3])));
            for (int i = 4; i + 1 < box.Length; i += 2)
            {
                if (Int(box[i]) > 0 && Int(box[i + 1]) > 0) props.Add(Bag.AddProp(role, Int(box[i]), Int(box[i + 1])));
            }
            Bag.Push(r, props, Home.LevelUp(role, values));
            return null;
        }

        /// <summary>体力丹 (MATERIAID.VIGOR of the client).</summary>
        const int Vigor = 20007;

        /// <summary>"a" duplicate, "b" pass: refills the pass's times to its Time for one 体力丹 if the role holds one
        /// (reply "a" 0, FIGHTTYPEENUM.CLEAR: the client takes the 体力丹 off itself), else for (resets so far "cd")
        /// * 10 + 10 gold (reply "a" 1: the client counts the reset).</summary>
        static JsonNode ResetTimes(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string[] pass = Row("b_duplicate_pass_tb", r.A("b"));
            JsonObject done = role.Objs("duplicates").FirstOrDefault(d => d.I("pass") == r.N("b"));
            if (pass == null || pass[1] != r.A("a") || done == null) return r.Fail(NoStage, "关卡不存在");
            int cost = done.I("cd") * 10 + 10;
            JsonObject vigor = role.Objs("props").FirstOrDefault(p => p.I("id") == Vigor && p.I("num") > 0);
            if (vigor == null && role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            done["times"] = Int(pass[4]);
            if (vigor != null)
            {
                vigor["num"] = vigor.I("num") - 1;
                if (vigor.I("num") <= 0) role.Arr("props").Remove(vigor);
                return J.O("a", 0);
            }
            done["cd"] = done.I("cd") + 1;
            Bag.Push(r, new JsonArray(), Home.LevelUp(role, new JsonArray(Bag.AddRole(role, "gold", -cost))));
            return J.O("a", 1);
        }

        /// <summary>Ends the sweep cooldown for (cooldowns ended so far "challenges" + 1) * 10 gold.</summary>
        static JsonNode ClearCooldown(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int cost = (role.I("challenges") + 1) * 10;
            if (role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            role["challenges"] = role.I("challenges") + 1;
            role["sweepUntil"] = 0;
            Bag.Push(r, new JsonArray(), Home.LevelUp(role, new JsonArray(Bag.AddRole(role, "gold", -cost))));
            return null;
        }

        /// <summary>COMBATTYPE values of the activity duplicates' fights; the money tree is activity 89000.</summary>
        const int ActivityMonster = 2, TreeMonster = 3, Panda = 5, MoneyTree = 89000, MoneyTreeGoods = 20065, ActivityTimes = 2, TreeRounds = 5;

        /// <summary>The activity duplicates (b_duplicate_activity_tb): "a" id, "b" times left (role
        /// "activityTimes" by id, ActivityTimes until used), "c" cost, "d" 1 closed (its Flag), "e"/"f"
        /// opening and play texts, "g" the money tree goods (20065) the role holds.</summary>
        static JsonNode Activities(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int goods = role.Objs("props").Where(p => p.I("id") == MoneyTreeGoods).Sum(p => p.I("num"));
            return J.A(Rows("b_duplicate_activity_tb").Select(a => (JsonNode)J.O("a", Int(a[0]), "b", TimesLeft(role, a[0]),
                "c", 0, "d", Int(a[3]), "e", "", "f", "", "g", goods)));
        }

        internal static int TimesLeft(JsonObject role, string activity) =>
            role["activityTimes"] is JsonObject left ? left.I(activity, ActivityTimes) : ActivityTimes;

        /// <summary>The money tree ("e" TreeMonster): the line-up strikes the tree (its wave of
        /// b_duplicate_activity_monster_tb) for TreeRounds rounds, using one of its times, else one of its
        /// goods (20065). Silver: the Gold of every b_duplicate_moneytree_tb Hurt the harm reaches, plus a
        /// tenth of the harm; the reply's "o" is the harm.</summary>
        static JsonNode Tree(Req r)
        {
            JsonObject role = r.Role;
            string[] wave = Rows("b_duplicate_activity_monster_tb").FirstOrDefault(w => Int(w[1]) == MoneyTree);
            if (wave == null) return r.Fail(NoStage, "关卡不存在");
            string key = MoneyTree.ToString(CultureInfo.InvariantCulture);
            int left = TimesLeft(role, key);
            JsonObject goods = role.Objs("props").FirstOrDefault(p => p.I("id") == MoneyTreeGoods && p.I("num") > 0);
            if (left <= 0 && goods == null) return r.Fail(NoTimes, "今日挑战次数已用完");
            List<Card> cards = Cards(r.State, role, wave, 3);
            int id = Run(cards, out bool won, TreeRounds);
            int harm = cards.Where(c => c.Camp == 2).Sum(c => c.Full - c.Hp);
            int silver = harm / 10 + Rows("b_duplicate_moneytree_tb").Where(m => harm >= Int(m[0])).Sum(m => Int(m[1]));
            JsonArray props = new JsonArray();
            Vip.CountTask(role, 5);
            if (left > 0)
            {
                if (!(role["activityTimes"] is JsonObject)) role["activityTimes"] = new JsonObject();
                role["activityTimes"][key] = left - 1;
            }
            else props.Add(Bag.AddProp(role, MoneyTreeGoods, -1));
            Bag.Push(r, props, Home.LevelUp(role, new JsonArray(Bag.AddRole(role, "silver", silver))));
            JsonObject reply = Reply(r.State, role, cards, id, won, 0, silver, 0, new JsonArray());
            reply["o"] = harm.ToString(CultureInfo.InvariantCulture);
            return reply;
        }

        /// <summary>An activity duplicate's fight: the client names no wave, so each fight is the role's next
        /// wave of the activity (b_duplicate_activity_monster_tb by WaveNumber; "activityWave" by id), back
        /// to the first after its last or a loss. Needs the activity's times left; winning its last wave
        /// uses one and gives 100 exp and 100 silver a role level.</summary>
        static JsonNode Activity(Req r, int activity)
        {
            JsonObject role = r.Role;
            List<string[]> waves = Rows("b_duplicate_activity_monster_tb").Where(w => Int(w[1]) == activity).OrderBy(w => Int(w[2])).ToList();
            string key = activity.ToString(CultureInfo.InvariantCulture);
            int left = TimesLeft(role, key);
            if (left <= 0) return r.Fail(NoTimes, "今日挑战次数已用完");
            if (!(role["activityWave"] is JsonObject progress)) role["activityWave"] = progress = new JsonObject();
            int index = Math.Min(progress.I(key), waves.Count - 1);
            List<Card> cards = Cards(r.State, role, waves[index], 3);
            Carry(role, cards, index == 0);
            int id = Run(cards, out bool won);
            Fell(role, cards, won && index < waves.Count - 1);
            int exp = 0, silver = 0;
            progress[key] = won && index < waves.Count - 1 ? index + 1 : 0;
            if (won && index == waves.Count - 1)
            {
                exp = silver = 100 * role.I("level", 1);
                if (!(role["activityTimes"] is JsonObject)) role["activityTimes"] = new JsonObject();
                role["activityTimes"][key] = left - 1;
                Vip.CountTask(role, 5);
                Bag.Push(r, new JsonArray(), Home.LevelUp(role, new JsonArray(Bag.AddRole(role, "exp", exp), Bag.AddRole(role, "silver", silver))));
            }
            return Reply(r.State, role, cards, id, won, exp, silver, 0, new JsonArray());
        }

        /// <summary>The waves of a run (an elite's, an activity's) carry their dead: a line-up card fallen in
        /// the run stays down in its next waves unless revived. A run's first wave starts with none fallen.</summary>
        static void Carry(JsonObject role, List<Card> cards, bool first)
        {
            if (first) Fell(role, cards, false);
            foreach (Card c in cards.Where(c => c.Camp == 1 && role.Has("fallen", c.Show))) { c.Hp = 0; c.Down = true; }
        }

        /// <summary>After a wave: the run's fallen line-up cards (by general id), while the run goes on; else
        /// the run's fallen and revives are forgotten.</summary>
        static void Fell(JsonObject role, List<Card> cards, bool goesOn)
        {
            role.Remove("fallen");
            if (goesOn) role["fallen"] = J.A(cards.Where(c => c.Camp == 1 && !c.Alive).Select(c => J.V(c.Show)));
            else role.Remove("revives");
        }

        /// <summary>"b" a line-up card (its general id) fallen in the run: back for its next waves for 200
        /// gold, 200 more for each revive of the run before, as the fight's prompt says. Reply "a" the card.</summary>
        static JsonNode Revive(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonNode fallen = role.Arr("fallen").FirstOrDefault(v => v.ToString() == r.N("b").ToString(CultureInfo.InvariantCulture));
            if (fallen == null) return r.Fail(NotFallen, "该武将未阵亡");
            int cost = (role.I("revives") + 1) * 200;
            if (role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            role.Arr("fallen").Remove(fallen);
            role["revives"] = role.I("revives") + 1;
            Bag.Push(r, new JsonArray(), new JsonArray(Bag.AddRole(role, "gold", -cost)));
            return J.O("a", r.N("b"));
        }

        const int SweepCooldown = 3600;

        static long Cooldown(JsonObject role) => Math.Max(0, role.L("sweepUntil") - DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        /// <summary>A pass not yet fought is open when it is its duplicate's first, or the pass before it
        /// (same duplicate) has stars; a duplicate's first pass also needs the previous duplicate cleared.</summary>
        static bool Opened(JsonObject role, int dupId, int passId)
        {
            List<int> passes = Rows("b_duplicate_pass_tb").Where(p => Int(p[1]) == dupId).Select(p => Int(p[0])).OrderBy(x => x).ToList();
            int index = passes.IndexOf(passId);
            if (index > 0) return role.Objs("duplicates").Any(d => d.I("pass") == passes[index - 1] && d.I("stars") > 0);
            List<int> before = Rows("b_duplicate_pass_tb").Where(p => Int(p[1]) == dupId - 1).Select(p => Int(p[0])).ToList();
            return before.Count == 0 || role.Objs("duplicates").Any(d => d.I("pass") == before.Max() && d.I("stars") > 0);
        }

        /// <summary>The line-up's generals (slots 1-6), stats from the catalog at their level.</summary>
        static List<Card> Lineup(ServerState st, JsonObject role)
        {
            List<Card> cards = new List<Card>();
            foreach (JsonObject g in role.Objs("generals").Where(g => g.I("pos") is >= 1 and <= 6).OrderBy(g => g.I("pos")))
            {
                JsonNode c = st.Catalog("generals", g.I("id")) ?? new JsonObject();
                int lv = g.I("lv", 1);
                int hp = (int)(c.D("hp") + c.D("ghp") * (lv - 1));
                string[] info = Row("b_military_general_info_tb", g.S("id"));
                cards.Add(new Card { Pos = g.I("pos"), Camp = 1, Show = g.I("id"), Id = g.I("uid"), Hp = hp, Full = hp,
                    Atk = (int)(c.D("atk") + c.D("gatk") * (lv - 1)), Def = (int)(c.D("def") + c.D("gdef") * (lv - 1)),
                    Skill = info != null ? Int(info[27]) : 30005, Quality = g.I("star", 1) });
            }
            return cards;
        }

        /// <summary>Rounds of turns: each living card, in slot order, the attackers' side first, strikes the
        /// first living card of the other side for its attack less half the defence (at least a tenth
        /// of its attack). One action is an attacker row ("j" 1) and the struck card's row, both under
        /// the action id "m": "a" slot, "b" side, "c" blood left, "d" hit kinds, "e" harms, "h" 1 alive /
        /// 2 dead, "k" round, "l" skill.</summary>
        static List<JsonObject> Fight(List<Card> cards, int rounds)
        {
            List<JsonObject> rows = new List<JsonObject>();
            int action = 0;
            for (int round = 1; round <= rounds; round++)
            {
                foreach (Card a in cards.OrderBy(c => c.Camp).ThenBy(c => c.Pos).ToList())
                {
                    if (!a.Alive) continue;
                    Card target = cards.Where(c => c.Camp != a.Camp && c.Alive).OrderBy(c => c.Pos).FirstOrDefault();
                    if (target == null) return rows;
                    int harm = Math.Max(a.Atk / 10, a.Atk - target.Def / 2);
                    target.Hp = Math.Max(0, target.Hp - harm);
                    action++;
                    rows.Add(J.O("a", a.Pos, "b", a.Camp, "c", a.Hp, "d", "", "e", "", "f", 0, "g", "", "h", 1, "i", 0,
                        "j", 1, "k", round, "l", a.Skill, "m", action, "n", "", "o", 0, "p", 0));
                    rows.Add(J.O("a", target.Pos, "b", target.Camp, "c", target.Hp, "d", "1", "e", harm, "f", 0, "g", "",
                        "h", target.Alive ? 1 : 2, "i", 0, "j", 0, "k", round, "l", a.Skill, "m", action, "n", "", "o", 0, "p", 0));
                }
            }
            return rows;
        }

        /// <summary>The rounds of many-player fights, by their own combat id (a report row's "k"): the two cards as they
        /// entered and whether ours won; their two action rows are in <see cref="Fights"/>.</summary>
        static readonly Dictionary<int, (List<Card> cards, bool won)> Duels = new Dictionary<int, (List<Card>, bool)>();

        /// <summary>"a" a round of a many-player fight (a report row's "k"): replayed as a fight of its two cards (the
        /// rows then page by page with G_COMBAT_UPDATE), nothing won; the reply as <see cref="Begin"/>'s.</summary>
        static JsonNode Replay(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            if (!Duels.TryGetValue(r.N("a"), out (List<Card> cards, bool won) duel)) return r.Fail(NoStage, "战斗不存在");
            return Reply(r.State, role, duel.cards, r.N("a"), duel.won, 0, 0, 0, new JsonArray());
        }

        /// <summary>Many-player fights by combat id: [0] the card rows of each round, [1] the duels' report.</summary>
        static readonly Dictionary<int, List<JsonObject>[]> PeopleFights = new Dictionary<int, List<JsonObject>[]>();

        /// <summary>The corps copy's fight: the team's line-ups, member by member, against the copy's monsters
        /// (b_army_duplicate_monster_tb, 91000 + copy; blood the copy's BossHP, attack a fifth of the monster's HP), one duel at a time on slot 1. Each round both strike
        /// (attack less half the defence, at least a tenth of the attack); a duel's winner walks off and
        /// comes back with the blood it has left against the other side's next card. Card rows: "a" round,
        /// "b" card id, "c" name, "d" side, "e" show, "f" quality, "h" slot, "i" slot before (0 entering),
        /// "j" wins, "k" cards of the other side, "l" harm taken, "m"/"n" blood full/left, "o" 1 won / 2 died.
        /// Report rows, one a round: "a" round, "b".."e" and "f".."i" the two cards (id, name, show, quality),
        /// "j" 1 the first won, "k" the round's own combat id (see <see cref="Replay"/>). Returns the combat id.</summary>
        public static int People(ServerState st, IEnumerable<JsonObject> members, int copy, out bool won, out int monsters)
        {
            List<Card> ours = members.SelectMany(m => Lineup(st, m)).ToList();
            List<Card> theirs = new List<Card>();
            foreach (string[] b in Rows("b_army_duplicate_monster_tb").Where(x => Int(x[0]) == 91000 + copy))
            {
                string[] m = Row("b_monster_attr_tb", b[1]);
                int hp = Int(Row("b_army_duplicate_tb", copy.ToString(CultureInfo.InvariantCulture))?[8] ?? "1"), atk = m == null ? 1 : Int(m[5]) / 5;
                theirs.Add(new Card { Camp = 2, Id = Int(b[0]), Show = Int(b[1]), Hp = hp, Full = hp, Atk = atk, Quality = m == null ? 1 : Int(m[3]) });
            }
            monsters = theirs.Count;
            int id = sNextFight++;
            List<JsonObject> rows = new List<JsonObject>(), report = new List<JsonObject>();
            Dictionary<Card, int> wins = new Dictionary<Card, int>();
            Card a = null, b2 = null;
            bool aNew = true, bNew = true;
            for (int round = 1; round <= MaxRounds * 5; round++)
            {
                a = a ?? ours.FirstOrDefault(c => c.Alive);
                b2 = b2 ?? theirs.FirstOrDefault(c => c.Alive);
                if (a == null || b2 == null) break;
                int toB = Math.Max(a.Atk / 10, a.Atk - b2.Def / 2), toA = Math.Max(b2.Atk / 10, b2.Atk - a.Def / 2);
                List<Card> pair = new List<Card> { a, b2 }.Select(c => new Card { Pos = 1, Camp = c.Camp, Show = c.Show, Id = c.Id, Hp = c.Hp, Full = c.Full, Atk = c.Atk, Def = c.Def, Skill = c.Skill, Quality = c.Quality }).ToList();
                b2.Hp = Math.Max(0, b2.Hp - toB);
                a.Hp = Math.Max(0, a.Hp - toA);
                int duel = sNextFight++;
                Fights[duel] = Fight(pair, 1);
                Duels[duel] = (pair, pair[0].Alive && !pair[1].Alive);
                foreach ((Card c, Card o, int harm, bool entering) in new[] { (a, b2, toA, aNew), (b2, a, toB, bNew) })
                {
                    if (!o.Alive && c.Alive) wins[c] = wins.GetValueOrDefault(c) + 1;
                    rows.Add(J.O("a", round, "b", c.Id, "c", PeopleName(st, c), "d", c.Camp, "e", c.Show, "f", c.Quality, "g", 0, "h", 1,
                        "i", entering ? 0 : 1, "j", wins.GetValueOrDefault(c), "k", (c.Camp == 1 ? theirs : ours).Count, "l", harm,
                        "m", c.Full, "n", c.Hp, "o", !c.Alive ? 2 : !o.Alive ? 1 : 0));
                }
                report.Add(J.O("a", round, "b", a.Id, "c", PeopleName(st, a), "d", a.Show, "e", a.Quality, "f", b2.Id, "g", PeopleName(st, b2),
                    "h", b2.Show, "i", b2.Quality, "j", a.Alive && !b2.Alive ? 1 : 0, "k", duel));
                // A duel over: both sides bring in a card (the winner again, from off the field).
                aNew = bNew = a.Alive != b2.Alive || !a.Alive;
                if (!a.Alive) a = null;
                if (!b2.Alive) b2 = null;
            }
            won = !theirs.Any(c => c.Alive);
            PeopleFights[id] = new[] { rows, report };
            return id;
        }

        public static int PeopleRows(int id, int which) => PeopleFights[id][which].Count;

        static string PeopleName(ServerState st, Card c) =>
            c.Camp == 1 ? st.Catalog("generals", c.Show)?["name"]?.ToString() ?? "" : Row("b_army_duplicate_tb", (c.Id - 91000).ToString(CultureInfo.InvariantCulture))?[4] ?? "";

        /// <summary>"a" combat id, "b".."c" the first and last row (1-based, inclusive) of its cards (which 0) or report (1).</summary>
        static JsonNode PeoplePage(Req r, int which)
        {
            if (!PeopleFights.TryGetValue(r.N("a"), out List<JsonObject>[] fight)) return r.Fail(NoStage, "战斗不存在");
            int from = Math.Max(1, r.N("b")), to = Math.Min(fight[which].Count, r.N("c"));
            return J.A(fight[which].Skip(from - 1).Take(Math.Max(0, to - from + 1)).Select(x => (JsonNode)x.DeepClone()));
        }

        static IEnumerable<int> Goods(string[] pass) => Goods(pass[6]);

        static IEnumerable<int> Goods(string list) =>
            list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Int).Where(g => g > 0);

        internal static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

        // ---- the shipped tables: gamedata.sql in StreamingAssets, loaded into SQLite as the game loads it; each row's fields as text ----

        static Dictionary<string, List<string[]>> sTables;

        internal static string[] Row(string table, string id) => Rows(table).FirstOrDefault(x => x[0] == id);

        internal static List<string[]> Rows(string table)
        {
            lock (typeof(Combat))
            {
                sTables ??= ReadTables();
            }
            return sTables.TryGetValue(table, out List<string[]> rows) ? rows : new List<string[]>();
        }

        static Dictionary<string, List<string[]>> ReadTables()
        {
            Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();
            string file = Path.Combine(UnityEngine.Application.streamingAssetsPath, "gamedata.sql");
            if (!File.Exists(file)) return tables;
            SQLiteDB db = new SQLiteDB();
            db.Open(":memory:");
            SQLiteQuery q = new SQLiteQuery(db, File.ReadAllText(file));
            q.Step();
            q.Release();
            List<string> names = new List<string>();
            q = new SQLiteQuery(db, "SELECT name FROM sqlite_master WHERE type = 'table';");
            while (q.Step()) names.Add(q.GetString("name"));
            foreach (string name in names)
            {
                List<string> columns = new List<string>();
                q = new SQLiteQuery(db, "PRAGMA table_info(" + name + ");");
                while (q.Step()) columns.Add(q.GetString("name"));
                List<string[]> rows = tables[name] = new List<string[]>();
                q = new SQLiteQuery(db, "SELECT * FROM " + name + ";");
                while (q.Step()) rows.Add(columns.Select(q.GetString).ToArray());
            }
            db.Close();
            return tables;
        }
    }
}
