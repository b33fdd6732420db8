// Stands in for the game's servers: daily tasks and their activity chests, VIP, gift packs, souls and the rebate activities.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Vip
    {
        /// <summary>The activity chests: the rows of b_daily_tasks_reward_tb (gamedata.sql), tier -> (item, count).</summary>
        static readonly Dictionary<int, (int id, int num)[]> TaskChests = Combat.Rows("b_daily_tasks_reward_tb").GroupBy(x => Combat.Int(x[0]))
            .ToDictionary(g => g.Key, g => g.Select(x => (Combat.Int(x[1]), Combat.Int(x[3]))).ToArray());

        /// <summary>The daily tasks' targets (the number in b_daily_tasks_tb's "Types" text): each is reported, at the
        /// role's progress (none yet: 0).</summary>
        static readonly Dictionary<int, int> TaskTargets = Combat.Rows("b_daily_tasks_tb").ToDictionary(x => Combat.Int(x[0]), x => Combat.Int(Regex.Match(x[2], @"\d+").Value));

        /// <summary>Counts <paramref name="times"/> more of daily task <paramref name="id"/>'s action (as the task
        /// list's buttons lead: 1 elite fights, 2 campaign fights and sweeps, 3 snatches, 4 arena fights,
        /// 5 activity fights), up to its target; reaching it adds the task's points (b_daily_tasks_tb Integration).</summary>
        public static void CountTask(JsonObject role, int id, int times = 1)
        {
            if (role == null || times <= 0 || !TaskTargets.TryGetValue(id, out int target)) return;
            JsonObject x = role.Objs("tasks").FirstOrDefault(o => o.I("id") == id);
            if (x == null) role.Arr("tasks").Add(x = J.O("id", id, "target", target, "progress", 0));
            target = x.I("target", target);
            if (x.I("progress") >= target) return;
            x["progress"] = Math.Min(target, x.I("progress") + times);
            if (x.I("progress") == target)
                role["activity"] = role.I("activity") + int.Parse(Combat.Row("b_daily_tasks_tb", id.ToString(CultureInfo.InvariantCulture))[3], CultureInfo.InvariantCulture);
        }

        /// <summary>The level gifts: the rows of b_gift_level_tb, level -> goods.</summary>
        internal static readonly Dictionary<int, (int id, int num)[]> LevelGifts = Gifts("b_gift_level_tb");

        /// <summary>The open-server gifts: the rows of b_gift_login_tb, day -> goods.</summary>
        internal static readonly Dictionary<int, (int id, int num)[]> OpenGifts = Gifts("b_gift_login_tb");

        /// <summary>A gift table's rows: the key (level or day), then three goods (ID, Numb; ID 0 none).</summary>
        static Dictionary<int, (int id, int num)[]> Gifts(string table) => Combat.Rows(table).ToDictionary(x => Combat.Int(x[0]),
            x => Enumerable.Range(0, 3).Select(i => (id: Combat.Int(x[1 + 2 * i]), num: Combat.Int(x[2 + 2 * i]))).Where(g => g.id > 0).ToArray());

        /// <summary>The souls (b_soul_attribute_tb): id -> (type, star); the experience a soul gives when
        /// eaten (b_soul_start_exp_tb: by star, the experience souls 17017-17019 by id); the experience
        /// of each level (b_soul_up_exp_tb, type 1: level -> stars 1-2, 3, 4, 5).</summary>
        static readonly Dictionary<int, (int type, int star)> Souls = new Dictionary<int, (int, int)>
        {
            [17001] = (1, 3), [17002] = (2, 3), [17003] = (2, 4), [17004] = (3, 4), [17017] = (4, 1), [17018] = (4, 2), [17019] = (4, 3),
        };
        static readonly Dictionary<int, int> SoulStartExp = new Dictionary<int, int>
        {
            [1] = 100, [2] = 200, [3] = 400, [4] = 800, [5] = 1600, [17017] = 500, [17018] = 1000, [17019] = 2000,
        };

        static int SoulLevelExp(int type, int level, int star)
        {
            if (type != 1 || level < 1 || level > 10) return 0;
            int[] row = { 50, 80, 120, 200 };
            return row[star <= 2 ? 0 : Math.Min(star, 5) - 2] * level;
        }

        /// <summary>The destiny levels (b_destiny_tb, from its HP column): hp, atk, def, mdef, command, strength, intelligence
        /// gained, then the stars (of the campaign) and silver the level needs.</summary>
        static readonly int[][] Destiny = Combat.Rows("b_destiny_tb").Select(x => x.Skip(3).Select(Combat.Int).ToArray()).ToArray();

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            // Destiny: "a" the next level to activate, "b" the campaign's stars not yet spent, "c".."i" the sums
            // of the activated levels (hp, atk, def, mdef, command, strength, intelligence).
            t[SERVERMESSAGE.G_DESTINY_INIT] = R((r, role) =>
            {
                int next = role.I("destiny", 1);
                JsonObject o = J.O("a", next, "b", DestinyStars(role));
                for (int k = 0; k < 7; k++) o[((char)('c' + k)).ToString()] = Destiny.Take(next - 1).Sum(row => row[k]).ToString(CultureInfo.InvariantCulture);
                return o;
            });
            // Activating the next level: its stars and silver paid.
            t[SERVERMESSAGE.G_DESTINY_ACTIVATING] = R((r, role) =>
            {
                int next = role.I("destiny", 1);
                if (next > Destiny.Length) return r.Fail(1, "命运之轮已满级");
                int[] row = Destiny[next - 1];
                if (DestinyStars(role) < row[7]) return r.Fail(2, "星数不足");
                if (role.I("silver") < row[8]) return r.Fail(3, "铜币不足");
                Grant(r, role, new[] { (24001, -row[8]) });
                role["destinyStarsSpent"] = role.I("destinyStarsSpent") + row[7];
                role["destiny"] = next + 1;
                return null;
            });
            // Souls: "a" page size, "b" how many, "c" realm; pages from "a" (0-based) of "a" uid, "b" soul
            // id, "c" general, "d" place, "e" level, "f" all experience, "g" experience in the level.
            t[SERVERMESSAGE.G_SOUL_NEEDTIME] = R((r, role) => J.O("a", 10, "b", role.Objs("souls").Count(), "c", role.I("realm", 1)));
            t[SERVERMESSAGE.G_SOUL_INIT_LIST] = R((r, role) => J.A(role.Objs("souls").Skip(Math.Max(0, r.N("a"))).Take(r.N("b") > 0 ? r.N("b") : 10)
                .Select(x => (JsonNode)J.O("a", x.I("uid"), "b", x.I("id"), "c", x.I("general"), "d", x.I("place"), "e", x.I("lv", 1),
                    "f", x.I("allExp"), "g", x.I("nowExp"), "h", 0))));
            t[SERVERMESSAGE.G_SOUL_UPEXP] = R(SoulUpExp);
            // The reward centre: "a" id, "b" type, "c" text, "d" goods ("id-count" joined by '_'), "e" the
            // day given (yyyy-MM-dd), "f" seconds left; claiming one ("b" id) or all gives their goods.
            t[SERVERMESSAGE.G_AWARD_CENTER_INIT] = R((r, role) => J.A(role.Objs("awards").Select(a => (JsonNode)J.O("a", a.I("id"),
                "b", a.S("type"), "c", a.S("des"), "d", a.S("goods"), "e", a.S("date", "2024-01-01"), "f", a.I("left")))));
            t[SERVERMESSAGE.G_AWARD_CENTER_RECEIVE] = R((r, role) => ClaimAwards(r, role, role.Objs("awards").Where(a => a.I("id") == r.N("b")).ToList()));
            t[SERVERMESSAGE.G_AWARD_CENTER_RECEIVE_ALL] = R((r, role) => ClaimAwards(r, role, role.Objs("awards").ToList()));
            // Level gifts ("level_state" joined by '-') and open-server gifts ("day_state"): state 1
            // claimed, 2 claimable (level reached / day since the role's creation reached), 0 not yet.
            t[SERVERMESSAGE.G_GIFTPACK_DJ_INIT] = R((r, role) => J.O("a", string.Join("-", LevelGifts.Keys.Select(lv =>
                lv + "_" + (role.Has("levelGifts", lv) ? 1 : role.I("level", 1) >= lv ? 2 : 0)))));
            t[SERVERMESSAGE.G_GIFTPACK_DJ_RECEIVE] = R((r, role) => Claim(r, role, "levelGifts", r.N("b"), LevelGifts, role.I("level", 1), "等级不足"));
            t[SERVERMESSAGE.G_GIFTPACK_KF_INIT] = R((r, role) => J.O("a", string.Join("-", OpenGifts.Keys.Select(d =>
                d + "_" + (role.Has("openGifts", d) ? 1 : DaysSince(role) >= d ? 2 : 0)))));
            t[SERVERMESSAGE.G_GIFTPACK_ZX_RECEIVE] = R(OnlineGift);
            t[SERVERMESSAGE.G_GIFTPACK_KF_RECEIVE] = R((r, role) => Claim(r, role, "openGifts", r.N("b"), OpenGifts, DaysSince(role), "时间未到"));
            // Daily tasks: "a" "id-target-progress" joined by '_', "c"/"d"/"e" the 30/60/100 chests
            // (0 not reached, 1 claimed, 2 claimable), "f" activity points.
            t[SERVERMESSAGE.G_DAILYTASKS_LIST] = R((r, role) => J.O("a", string.Join("_", TaskTargets.Select(p =>
            {
                JsonObject x = role.Objs("tasks").FirstOrDefault(o => o.I("id") == p.Key);
                return p.Key + "-" + (x?.I("target", p.Value) ?? p.Value) + "-" + (x?.I("progress") ?? 0);
            })), "c", Chest(role, 30), "d", Chest(role, 60),
                "e", Chest(role, 100), "f", role.I("activity")));
            t[SERVERMESSAGE.G_DAILYTASKS_GIFT] = R(TaskChest);
            // VIP: "a" level, "b" experience, "c" the offers (seed "vipOffers"; the first is the month
            // card, its "e" minus the days left once bought).
            t[SERVERMESSAGE.G_VIP_INIT] = R((r, role) => J.O("a", role.I("vip"), "b", role.I("vipExp"), "c", J.A(Offers(r).Select((o, i) =>
            {
                JsonObject c = (JsonObject)J.Strings(o);
                if (i == 0 && CardDays(role) > 0) c["e"] = (-CardDays(role)).ToString(CultureInfo.InvariantCulture);
                return (JsonNode)c;
            }))));
            // An order for an offer ("a" gold, "b" type): kept unpaid; only the payment server's
            // confirmation would credit it, and none comes.
            t[SERVERMESSAGE.G_REQUEST_ORDERID] = R((r, role) =>
            {
                string id = role.L("id") + "-" + (role.Arr("orders").Count + 1);
                role.Arr("orders").Add(J.O("id", id, "gold", r.N("a"), "type", r.A("b"), "state", "unpaid"));
                return J.O("a", id);
            });
            // The month card's daily gold (120, as its offer says): "a" 0 no card, 1 taken today, 2 to take.
            t[SERVERMESSAGE.G_REQUEST_CARD_INIT] = R((r, role) => J.O("a", CardDays(role) <= 0 ? 0 : role.S("cardTaken") == Day() ? 1 : 2));
            t[SERVERMESSAGE.G_REQUEST_CARD_CLICK] = R((r, role) =>
            {
                if (CardDays(role) <= 0) return r.Fail(1, "未购买月卡");
                if (role.S("cardTaken") == Day()) return r.Fail(2, "今日已领取");
                role["cardTaken"] = Day();
                Grant(r, role, new[] { (24002, 120) });
                return null;
            });
            // The VIP daily welfare (G_VIPDAILYWELFARE_INIT reads "vipWelfare"): once a day for a VIP.
            t[SERVERMESSAGE.G_VIPDAILYWELFARE_CLICK] = R((r, role) =>
            {
                if (role.I("vip") <= 0) return r.Fail(1, "VIP才能领取");
                if (role.S("vipWelfare").StartsWith(Day(), StringComparison.Ordinal)) return r.Fail(2, "今日已领取");
                role["vipWelfare"] = J.Now();
                return null;
            });
            // The month card is a purchase: no payment ever reaches this stand-in, so it is refused.
            t[SERVERMESSAGE.G_RECHARGE_BUY_CARD] = R((r, role) => r.Fail(1, "未付款"));
            // A top-up is a payment too: refused as unpaid.
            t[SERVERMESSAGE.G_RECHARGE_PAY] = R((r, role) => r.Fail(1, "未付款"));
            // Operating activities (the state's "activities": "id", "start"/"end" "yyyy-MM-dd HH:mm",
            // "tiers" of "gold" and "goods" "id-num_..."): those open now, "a" the id.
            t[SERVERMESSAGE.G_OPTACTVT_INIT] = R((r, role) => J.A(r.State.Root.Objs("activities").Where(Open).Select(a => (JsonNode)J.O("a", a.I("id")))));
            // The top-up rebate (93013, the role's gold topped up in it: "topUp") and the spending
            // rebate (93012, gold spent: "spent").
            t[SERVERMESSAGE.G_TOPUPPRIZE_INIT] = R((r, role) => Rebate(r, role, TopUpRebate, "topUp"));
            t[SERVERMESSAGE.G_TOPUPPRIZE_AWARD] = R((r, role) => ClaimRebate(r, role, TopUpRebate, "topUp"));
            t[SERVERMESSAGE.G_SUMCONSUME_INIT] = R((r, role) => Rebate(r, role, SpendRebate, "spent"));
            t[SERVERMESSAGE.G_SUMCONSUME_AWARD] = R((r, role) => ClaimRebate(r, role, SpendRebate, "spent"));
            // The daily rebates: top up (93043) or spend (93042) an activity's "days" ("day", "gold",
            // "goods") one a day; the role's gold of today is "topUpToday"/"spentToday" on the date "today".
            t[SERVERMESSAGE.G_DAIlYSUMTOPUP_INIT] = R((r, role) => DailyRebate(r, role, DailyTopUp, "topUpToday"));
            t[SERVERMESSAGE.G_DAIlYSUMTOPUP_GETPRIZE] = R((r, role) => ClaimDailyRebate(r, role, DailyTopUp, "topUpToday"));
            t[SERVERMESSAGE.G_DAIlYSUMCOMSUME_INIT] = R((r, role) => DailyRebate(r, role, DailySpend, "spentToday"));
            t[SERVERMESSAGE.G_DAIlYSUMCOMSUME_GETPRIZE] = R((r, role) => ClaimDailyRebate(r, role, DailySpend, "spentToday"));
            t[SERVERMESSAGE.G_REPEATTOPUP_INIT] = R((r, role) => RepeatRebate(r, role, RepeatTopUp, "topUp", false));
            t[SERVERMESSAGE.G_REPEATTOPUP_GETPRIZE] = R((r, role) => RepeatRebate(r, role, RepeatTopUp, "topUp", true));
            t[SERVERMESSAGE.G_REPEATCOMSUME_INI] = R((r, role) => RepeatRebate(r, role, RepeatSpend, "spent", false));
            t[SERVERMESSAGE.G_REPEATCOMSUME_GETPRIZE] = R((r, role) => RepeatRebate(r, role, RepeatSpend, "spent", true));
        }

        const int DailyTopUp = 93043, DailySpend = 93042, RepeatTopUp = 93045, RepeatSpend = 93044;

        /// <summary>The repeat rebates: each "base" gold of the role's total ("topUp"/"spent", the open
        /// activities' common window) claims "goods" once ("rebates" keeps "id-xN", N the claims).
        /// "a" goods, "b" base, "c" total, "d" the total not yet claimed, "e" seconds left, "f"/"g" name, text.</summary>
        static JsonNode RepeatRebate(Req r, JsonObject role, int id, string total, bool claim)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == id);
            if (a == null || !Open(a) || a.I("base") <= 0) return r.Fail(1, "活动未开启");
            JsonNode entry = role.Arr("rebates").FirstOrDefault(v => v.ToString().StartsWith(id + "-x", StringComparison.Ordinal));
            int claims = entry == null ? 0 : int.Parse(entry.ToString().Substring(id.ToString(CultureInfo.InvariantCulture).Length + 2), CultureInfo.InvariantCulture);
            int left = role.I(total) - claims * a.I("base");
            if (!claim)
                return J.O("a", a.S("goods"), "b", a.I("base"), "c", role.I(total), "d", left,
                    "e", SecondsLeft(a), "f", a.S("name"), "g", a.S("text"));
            if (left < a.I("base")) return r.Fail(2, "额度不足");
            if (entry != null) role.Arr("rebates").Remove(entry);
            role.Arr("rebates").Add(id + "-x" + (claims + 1));
            Grant(r, role, a.S("goods").Split('_').Select(g => g.Split('-'))
                .Select(g => (int.Parse(g[0], CultureInfo.InvariantCulture), int.Parse(g[1], CultureInfo.InvariantCulture))));
            return null;
        }

        static int SecondsLeft(JsonObject a) =>
            (int)Math.Min(int.MaxValue, (DateTime.Parse(a.S("end"), CultureInfo.InvariantCulture) - DateTime.Now).TotalSeconds);

        /// <summary>The day of the activity today, from 1 on its start date.</summary>
        static int ActivityDay(JsonObject a) => (DateTime.Now.Date - DateTime.Parse(a.S("start"), CultureInfo.InvariantCulture).Date).Days + 1;

        static int Today(JsonObject role, string key) => role.S("today") == Day() ? role.I(key) : 0;

        /// <summary>A day's state: 2 claimed, 1 today's gold reached it, 0 not (a past day missed).</summary>
        static int DayState(JsonObject role, JsonObject a, JsonObject day, string key) =>
            role.Arr("rebates").Any(v => v.ToString() == a.I("id") + "-day" + day.I("day")) ? 2
            : day.I("day") == ActivityDay(a) && Today(role, key) >= day.I("gold") ? 1 : 0;

        /// <summary>"a" the days ("Day", "LimitGolds", "PrizeStr"), "b" today's day, "c" today's gold,
        /// "d" "day-state" joined by '_', "e" seconds to the end, "f"/"g" the activity's name and text.</summary>
        static JsonNode DailyRebate(Req r, JsonObject role, int id, string key)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == id);
            if (a == null || !Open(a)) return r.Fail(1, "活动未开启");
            List<JsonObject> days = a.Objs("days").ToList();
            return J.O("a", J.A(days.Select(d => (JsonNode)J.O("Day", d.I("day"), "LimitGolds", d.I("gold"), "PrizeStr", d.S("goods")))),
                "b", ActivityDay(a), "c", Today(role, key), "d", string.Join("_", days.Select(d => d.I("day") + "-" + DayState(role, a, d, key))),
                "e", SecondsLeft(a), "f", a.S("name"), "g", a.S("text"));
        }

        /// <summary>"a" the day: today's, once its gold is reached, once.</summary>
        static JsonNode ClaimDailyRebate(Req r, JsonObject role, int id, string key)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == id);
            JsonObject day = a?.Objs("days").FirstOrDefault(x => x.I("day") == r.N("a"));
            if (a == null || !Open(a)) return r.Fail(1, "活动未开启");
            if (day == null) return r.Fail(2, "奖励不存在");
            int state = DayState(role, a, day, key);
            if (state == 2) return r.Fail(3, "奖励已领取");
            if (state == 0) return r.Fail(4, "未达成");
            role.Arr("rebates").Add(id + "-day" + day.I("day"));
            Grant(r, role, day.S("goods").Split('_').Select(g => g.Split('-'))
                .Select(g => (int.Parse(g[0], CultureInfo.InvariantCulture), int.Parse(g[1], CultureInfo.InvariantCulture))));
            return null;
        }

        const int TopUpRebate = 93013, SpendRebate = 93012;

        /// <summary>The online gifts, as HRLogicGiftPack counts them: with n claimed (0-7) the next opens
        /// b_gift_online_tb's Time of row n (row 1 for the first) seconds after the later of the login and
        /// the last claim ("onlineClaimedAt"); seconds left (0 once all eight are claimed).</summary>
        public static int OnlineWait(JsonObject role)
        {
            string[] next = Combat.Row("b_gift_online_tb", Math.Max(1, role.I("onlineClaimed")).ToString(CultureInfo.InvariantCulture));
            if (role.I("onlineClaimed") > 7) return 0;
            if (next == null) return 0;
            DateTime.TryParse(role.S("lastLogin"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime login);
            DateTime.TryParse(role.S("onlineClaimedAt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime claimed);
            DateTime from = claimed > login ? claimed : login;
            return Math.Max(0, int.Parse(next[1], CultureInfo.InvariantCulture) - (int)(DateTime.Now - from).TotalSeconds);
        }

        /// <summary>"b" the gifts claimed so far: the next one, once its wait is over, gives 2000 silver
        /// a gift number (the tables hold no goods for them).</summary>
        static JsonNode OnlineGift(Req r, JsonObject role)
        {
            int n = role.I("onlineClaimed") + 1;
            if (r.N("b") != n - 1 || n > 8) return r.Fail(1, "礼包不存在");
            if (OnlineWait(role) > 0) return r.Fail(2, "时间未到");
            role["onlineClaimed"] = n;
            role["onlineClaimedAt"] = J.Now();
            Grant(r, role, new[] { (24001, 2000 * n) });
            return null;
        }

        static bool Open(JsonObject activity) =>
            DateTime.TryParse(activity.S("start"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start)
            && DateTime.TryParse(activity.S("end"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end)
            && DateTime.Now >= start && DateTime.Now <= end;

        static bool RebateClaimed(JsonObject role, int id, int gold) => role.Arr("rebates").Any(v => v.ToString() == id + "-" + gold);

        /// <summary>A rebate while it is open: "a"/"b" its start and end ("yyyy-MM-dd_HH-mm"), "c" the
        /// role's total, "d" each tier ("a" its gold, "b" 1 claimed, 0 not), "h" the tiers ("BaseGolds", "PrizeStr").</summary>
        static JsonNode Rebate(Req r, JsonObject role, int id, string total)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == id);
            if (a == null || !Open(a)) return r.Fail(1, "活动未开启");
            List<JsonObject> tiers = a.Objs("tiers").ToList();
            return J.O("a", Shop.Stamp(a, "start").ToString("yyyy-MM-dd_HH-mm", CultureInfo.InvariantCulture),
                "b", Shop.Stamp(a, "end").ToString("yyyy-MM-dd_HH-mm", CultureInfo.InvariantCulture), "c", role.I(total),
                "d", J.A(tiers.Select(x => (JsonNode)J.O("a", x.I("gold"), "b", RebateClaimed(role, id, x.I("gold")) ? 1 : 0))),
                "h", J.A(tiers.Select(x => (JsonNode)J.O("BaseGolds", x.I("gold"), "PrizeStr", x.S("goods")))));
        }

        /// <summary>"a" the tier's gold: once the role's total reaches it, its goods, once.</summary>
        static JsonNode ClaimRebate(Req r, JsonObject role, int id, string total)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == id);
            JsonObject tier = a?.Objs("tiers").FirstOrDefault(x => x.I("gold") == r.N("a"));
            if (a == null || !Open(a)) return r.Fail(1, "活动未开启");
            if (tier == null) return r.Fail(2, "奖励不存在");
            if (RebateClaimed(role, id, tier.I("gold"))) return r.Fail(3, "奖励已领取");
            if (role.I(total) < tier.I("gold")) return r.Fail(4, "额度不足");
            role.Arr("rebates").Add(id + "-" + tier.I("gold"));
            Grant(r, role, tier.S("goods").Split('_').Select(g => g.Split('-'))
                .Select(g => (int.Parse(g[0], CultureInfo.InvariantCulture), int.Parse(g[1], CultureInfo.InvariantCulture))));
            return null;
        }

        /// <summary>"a" the soul to raise, "b" the souls it eats ('_'-joined uids, not itself, none worn):
        /// each gives its start experience and all it had; levels follow b_soul_up_exp_tb (cap 50).
        /// Replies "b" experience in the level, "c" level, "d" all experience.</summary>
        static JsonNode SoulUpExp(Req r, JsonObject role)
        {
            JsonObject soul = role.Objs("souls").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (soul == null) return r.Fail(1, "法则不存在");
            List<JsonObject> eaten = new List<JsonObject>();
            foreach (string part in r.A("b").Split('_', StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject x = role.Objs("souls").FirstOrDefault(o => o.I("uid").ToString(CultureInfo.InvariantCulture) == part);
                if (x == null || x == soul || eaten.Contains(x)) return r.Fail(2, "法则不存在");
                if (x.I("general") > 0) return r.Fail(3, "法则已装备");
                eaten.Add(x);
            }
            if (eaten.Count == 0) return r.Fail(4, "请选择法则");
            Souls.TryGetValue(soul.I("id"), out (int type, int star) kind);
            int gain = eaten.Sum(x => (SoulStartExp.TryGetValue(x.I("id") is >= 17017 and <= 17019 ? x.I("id") : Souls.GetValueOrDefault(x.I("id")).star, out int e) ? e : 0) + x.I("allExp"));
            int lv = soul.I("lv", 1), now = soul.I("nowExp") + gain;
            for (int need = SoulLevelExp(kind.type, lv + 1, kind.star); need > 0 && now >= need && lv < 50; need = SoulLevelExp(kind.type, lv + 1, kind.star))
            {
                now -= need;
                lv++;
            }
            foreach (JsonObject x in eaten) role.Arr("souls").Remove(x);
            soul["lv"] = lv;
            soul["nowExp"] = now;
            soul["allExp"] = soul.I("allExp") + gain;
            return J.O("b", now, "c", lv, "d", soul.I("allExp"));
        }

        static string Day() => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        static int DestinyStars(JsonObject role) => role.Objs("duplicates").Sum(d => d.I("stars")) - role.I("destinyStarsSpent");

        static JsonNode ClaimAwards(Req r, JsonObject role, List<JsonObject> awards)
        {
            if (awards.Count == 0) return r.Fail(1, "奖励不存在");
            foreach (JsonObject a in awards)
            {
                role.Arr("awards").Remove(a);
                Grant(r, role, a.S("goods").Split('_').Select(g => g.Split('-')).Where(g => g.Length == 2)
                    .Select(g => (int.Parse(g[0], CultureInfo.InvariantCulture), int.Parse(g[1], CultureInfo.InvariantCulture))));
            }
            return null;
        }

        /// <summary>Days since the role was made, the first day being 1.</summary>
        static int DaysSince(JsonObject role) =>
            DateTime.TryParse(role.S("created"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? Math.Max(1, (DateTime.Now.Date - t.Date).Days + 1) : 1;

        /// <summary>A gift of a table (key: level or day) once reached and not yet claimed (kept in role[list]); replies "a" the key.</summary>
        static JsonNode Claim(Req r, JsonObject role, string list, int key, Dictionary<int, (int id, int num)[]> table, int reached, string notYet)
        {
            if (!table.TryGetValue(key, out (int id, int num)[] goods)) return r.Fail(1, "礼包不存在");
            if (role.Has(list, key)) return r.Fail(2, "礼包已领取");
            if (reached < key) return r.Fail(3, notYet);
            role.Arr(list).Add(key);
            Grant(r, role, goods);
            return J.O("a", key);
        }

        static IEnumerable<JsonNode> Offers(Req r) => (r.State.Root["vipOffers"] as JsonArray ?? new JsonArray()).ToList();

        static int CardDays(JsonObject role) =>
            DateTime.TryParse(role.S("monthCardUntil"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? Math.Max(0, (t - DateTime.Now.Date).Days) : 0;

        /// <summary>Claimed chests are kept per day ("taskChestDay"); a new day starts with none.</summary>
        static JsonArray Claimed(JsonObject role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("taskChestDay") != today)
            {
                role["taskChestDay"] = today;
                role["taskChests"] = new JsonArray();
            }
            return role.Arr("taskChests");
        }

        static int Chest(JsonObject role, int tier) =>
            Claimed(role).Any(v => v.ToString() == tier.ToString(CultureInfo.InvariantCulture)) ? 1 : role.I("activity") >= tier ? 2 : 0;

        /// <summary>"a" the tier (30, 60, 100): needs that many activity points and an unclaimed chest.</summary>
        static JsonNode TaskChest(Req r, JsonObject role)
        {
            int tier = r.N("a");
            if (!TaskChests.TryGetValue(tier, out (int id, int num)[] goods)) return r.Fail(1, "宝箱不存在");
            int state = Chest(role, tier);
            if (state == 0) return r.Fail(2, "活跃度不足");
            if (state == 1) return r.Fail(3, "宝箱已领取");
            Claimed(role).Add(tier);
            Grant(r, role, goods);
            return null;
        }

        /// <summary>Item ids 24001-24006 are the role's values (silver, gold, soul, stamina, exp,
        /// popularity; pushed as G_ROLE_DATA_UPDATE "a" ROLEDATATYPE, "b" value, "c" delta); other
        /// ids go to the bag, stacked by id (pushed as G_PROPS_UPDATE "a" uid, "b" id, "c" count).</summary>
        public static void Grant(Req r, JsonObject role, IEnumerable<(int id, int num)> goods)
        {
            JsonArray values = new JsonArray(), props = new JsonArray();
            List<(SERVERMESSAGE, JsonNode)> items = new List<(SERVERMESSAGE, JsonNode)>();
            foreach ((int id, int num) in goods)
            {
                if (Bag.Currencies.TryGetValue(id, out string key))
                {
                    values.Add(Bag.AddRole(role, key, num));
                    continue;
                }
                JsonNode equip = r.State.Catalog("equipment", id);
                if (equip != null || r.State.Catalog("generals", id) != null)
                {
                    // Equipment (slots 1-4 pushed one by one as G_EQUIPMENT_UPDATE "a" uid, "b" id,
                    // "c" slot, "f" suit), treasures (as G_TREASURE_UPDATE "a": "a" uid, "b" id, "c" place,
                    // "d" experience) and generals: new entries of the role.
                    int place = equip?.I("place") ?? 0;
                    for (int i = 0; i < num; i++)
                    {
                        int uid = ServerState.NextUid(role);
                        role.Arr(equip == null ? "generals" : place >= 5 ? "treasures" : "equipment").Add(equip == null
                            ? new JsonObject { ["uid"] = uid, ["id"] = id, ["lv"] = 1, ["pos"] = 0, ["exp"] = 0 }
                            : new JsonObject { ["uid"] = uid, ["id"] = id, ["lv"] = 0, ["on"] = 0 });
                        if (equip != null && place <= 4) items.Add((SERVERMESSAGE.G_EQUIPMENT_UPDATE, J.O("a", uid, "b", id, "c", place, "f", equip.I("suit"))));
                        else if (equip != null) items.Add((SERVERMESSAGE.G_TREASURE_UPDATE, J.O("a", new JsonArray(J.O("a", uid, "b", id, "c", place, "d", 0)))));
                    }
                    continue;
                }
                props.Add(Bag.AddProp(role, id, num));
            }
            Home.LevelUp(role, values);
            if (r.Conn == null) return;
            Login.PhyTimers(role, values);
            List<(SERVERMESSAGE, JsonNode)> push = new List<(SERVERMESSAGE, JsonNode)>();
            if (values.Count > 0) push.Add((SERVERMESSAGE.G_ROLE_DATA_UPDATE, values));
            if (props.Count > 0) push.Add((SERVERMESSAGE.G_PROPS_UPDATE, props));
            push.AddRange(items);
            if (push.Count > 0) r.Conn.Push(push.ToArray());
        }
    }
}
