// Stands in for the game's servers: the shop of HRLogicShop (props bought for gold with a daily
// limit by VIP level, gift packs bought once) and the mystery shop of HRLogicMysteryShop with its kin (growth plan, roast
// chicken, welfare, time-limited god recruit, card flipping).
// The goods are the rows of b_shop_tb, b_shop_gift_tb and b_mysteryshop_tb (Assets/StreamingAssets/gamedata.sql).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Shop
    {
        // Result codes; the client shows the "dt" text.
        public const int NotSold = 1, NoGold = 2, Limit = 3, NoVip = 4, Bought = 5;

        /// <summary>b_shop_tb: id, base gold price, the daily limit by VIP level 0..10 (0: no limit).</summary>
        static readonly (int id, int basic, int[] limits)[] Goods =
        {
            (20001, 10, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (20007, 20, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (20008, 20, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (20002, 50, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (20015, 50, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (20016, 50, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
            (21001, 20, new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }),
        };

        /// <summary>b_shop_gift_tb: id (a prop id, 20031 + VIP level as HRSceneVipRward reads them), VIP level needed, gold (the "Value" the client charges), contents (id, number).</summary>
        static readonly (int id, int vip, int gold, (int id, int num)[] items)[] Gifts = Combat.Rows("b_shop_gift_tb").Select(x => (Combat.Int(x[0]), Combat.Int(x[2]),
            Combat.Int(x[4]), Enumerable.Range(0, 6).Select(i => (id: Combat.Int(x[5 + 2 * i]), num: Combat.Int(x[6 + 2 * i]))).Where(g => g.id > 0).ToArray())).ToArray();

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            // The shop's init: "a"/"c" the free-recruit countdowns, "b"/"d" general and god recruits so far (as a recruit's
            // reply gives them), "e" 0, "f" the recruit tokens (prop 20012, the one a token recruit takes), the goods:
            // "g" "id-bought today", "h" "gift id-status" (1 on sale, 2 bought).
            t[SERVERMESSAGE.G_SHOP_PUB_INIT] = R((r, role) => J.O("a", FreeIn(role, 2), "b", role.I("generalTimes"), "c", FreeIn(role, 3),
                "d", role.I("godTimes"), "e", 0, "f", Bag.PropNum(role, RecruitToken),
                "g", string.Join("_", Goods.Select(g => g.id + "-" + BoughtToday(role, g.id))),
                "h", string.Join("_", Gifts.Select(g => g.id + "-" + (role.Has("giftsBought", g.id) ? 2 : 1)))));
            t[SERVERMESSAGE.G_SHOP_PUB_DRAW] = Recruit;
            t[SERVERMESSAGE.G_SHOP_PUB_TEN] = R((r, role) =>
            {
                if (role.I("gold") < TenGold) return r.Fail(NoGold, "元宝不足");
                JsonArray values = new JsonArray(Bag.AddRole(role, "gold", -TenGold)), props = new JsonArray();
                List<int> drawn = Enumerable.Range(0, 10).Select(i => Draw(i == 0 ? 1 : 2)).ToList();
                foreach (int id in drawn) Give(role, id, 1, props, values);
                role["godTimes"] = role.I("godTimes") + 10;
                Bag.Push(r, props, values);
                return J.O("a", J.A(drawn.Select(id => (JsonNode)J.O("a", id))), "b", role.I("godTimes"));
            });
            t[SERVERMESSAGE.G_SHOP_PROPS_BUY] = BuyProps;
            RegisterGrowthPlan(t);
            RegisterRoastChicken(t);
            t[SERVERMESSAGE.G_WELFARE_INIT] = R(Welfare);
            RegisterGodWill(t);
            RegisterFlipCards(t);
            t[SERVERMESSAGE.G_SHOP_GITE_BUY] = BuyGift;
            // The mystery shop (replaces Game.cs's empty init): "a" goods ("a" place 1.., "b" id, "c" bought, "d" 1 jade
            // or 2 gold, "e" number), "b" jade, "c" seconds to the next restock, "d" refresh tokens (prop 20017)
            t[SERVERMESSAGE.G_MYSHOP_INIT] = R((r, role) =>
            {
                JsonObject shop = MysteryShop(role);
                return J.O("a", MysteryGoods(shop), "b", role.I("jadeSoul"), "c", MysterySecondsLeft(shop), "d", Bag.PropNum(role, RefreshToken));
            });
            // "a" 1: a token pays, 2: gold pays. Reply "a" the new goods, "b" tokens left.
            t[SERVERMESSAGE.G_MYSHOP_REFRESH] = R((r, role) =>
            {
                JsonArray values = new JsonArray();
                if (r.N("a") == 1)
                {
                    JsonObject token = role.Objs("props").FirstOrDefault(p => p.I("id") == RefreshToken);
                    if (token == null) return r.Fail(1, "刷新令不足");
                    token["num"] = token.I("num") - 1;
                    if (token.I("num") <= 0) role.Arr("props").Remove(token);
                }
                else
                {
                    if (role.I("gold") < RefreshGold) return r.Fail(NoGold, "元宝不足");
                    values.Add(Bag.AddRole(role, "gold", -RefreshGold));
                }
                JsonObject shop = Restock(role);
                Bag.Push(r, new JsonArray(), values);
                return J.O("a", MysteryGoods(shop), "b", Bag.PropNum(role, RefreshToken));
            });
            // "a" the goods' place: pays its jade or gold once and puts it in the bag; reply "a" jade left.
            t[SERVERMESSAGE.G_MYSHOP_EXCHANGE] = R((r, role) =>
            {
                JsonObject item = MysteryShop(role).Objs("goods").FirstOrDefault(g => g.I("place") == r.N("a"));
                if (item == null) return r.Fail(NotSold, "商品不存在");
                if (item.I("bought") > 0) return r.Fail(Bought, "已兑换");
                bool jade = item.I("typ") == 1;
                string key = jade ? "jadeSoul" : "gold";
                if (role.I(key) < item.I("price")) return r.Fail(NoGold, jade ? "碎玉不足" : "元宝不足");
                item["bought"] = 1;
                JsonArray values = new JsonArray(Bag.AddRole(role, key, -item.I("price"))), props = new JsonArray();
                Give(role, item.I("id"), item.I("num"), props, values);
                Bag.Push(r, props, values);
                return J.O("a", role.I("jadeSoul"));
            });
        }

        /// <summary>The meal times (hour from, hour to) and the endurance ("phy", G_ROLE_DATA_UPDATE type 2) a meal gives.</summary>
        static readonly (int from, int to)[] Meals = { (12, 14), (18, 20) };
        const int MealPhy = 50;

        /// <summary>The meal under way now ("yyyy-MM-dd HH" of its start), or null between meals.</summary>
        static string Meal(Req r) => Meals.Where(m => r.State.Now.Hour >= m.from && r.State.Now.Hour < m.to)
            .Select(m => r.State.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + m.from.ToString("00", CultureInfo.InvariantCulture)).FirstOrDefault();

        /// <summary>The roast chicken: init code 0 while a meal is on and not yet eaten ("chickenEaten"
        /// the meal taken), 1 otherwise, "a" the meal times; eating gives <see cref="MealPhy"/> endurance once a meal.</summary>
        static void RegisterRoastChicken(Dictionary<SERVERMESSAGE, Handler> t)
        {
            string times = string.Join("_", Meals.Select(m => m.from + ":00-" + m.to + ":00"));
            t[SERVERMESSAGE.G_EAT_CHICKEN_INIT] = R((r, role) =>
            {
                if (Meal(r) == null || role.S("chickenEaten") == Meal(r)) r.Fail(1, "");
                return J.O("a", times);
            });
            t[SERVERMESSAGE.G_EAT_CHICKEN] = R((r, role) =>
            {
                if (Meal(r) == null) return r.Fail(1, "现在不是领取时间");
                if (role.S("chickenEaten") == Meal(r)) return r.Fail(Bought, "已领取");
                role["chickenEaten"] = Meal(r);
                Bag.Push(r, new JsonArray(), new JsonArray(Bag.AddRole(role, "phy", MealPhy)));
                return null;
            });
        }

        /// <summary>The welfare activity (an open one of ids 93021..93027 in the state's "activities": "type", "title", "lines"):
        /// "a"/"b" its start and end as "yyyy-MM-dd_HH-mm-ss", "c" type, "d" title, "e" its lines ("b" each).</summary>
        static JsonNode Welfare(Req r, JsonObject role)
        {
            JsonObject a = r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") >= 93021 && x.I("id") <= 93027
                && Stamp(x, "start") <= DateTime.Now && DateTime.Now <= Stamp(x, "end"));
            if (a == null) return r.Fail(1, "活动未开启");
            return J.O("a", Stamp(a, "start").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture),
                "b", Stamp(a, "end").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture), "c", a.I("type"), "d", a.S("title"),
                "e", J.A(a.Arr("lines").Select(l => (JsonNode)J.O("b", l.ToString()))));
        }

        /// <summary>An activity's "start" or "end" (key) as a time; unreadable: DateTime.MinValue.</summary>
        internal static DateTime Stamp(JsonObject a, string key) =>
            DateTime.TryParse(a.S(key), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? t : DateTime.MinValue;

        /// <summary>The time-limited god recruit: an open activity of ids 93031..93038 ("generals" "id_id", the first the one every
        /// <see cref="GodSure"/>th draw gives, "gold" a draw's price, "rewards" the rank rewards "key:ids,key:ids", keys 1, 2, 4 and 21 for ranks 1, 2, 3 and 4-10 as the screen reads them); the role's
        /// "godWill" ("points", "draws", "freeAt").</summary>
        const int GodSure = 10, GodPoints = 10, GodFreeSeconds = 86400;

        static JsonObject GodActivity(Req r) => r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") >= 93031 && x.I("id") <= 93038
            && Stamp(x, "start") <= DateTime.Now && DateTime.Now <= Stamp(x, "end"));

        static JsonObject GodWill(JsonObject role) => role["godWill"] as JsonObject ?? (JsonObject)(role["godWill"] = J.O("points", 0, "draws", 0));

        static int GodFreeIn(JsonObject will) =>
            DateTime.TryParse(will.S("freeAt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t)
                ? Math.Max(0, GodFreeSeconds - (int)(DateTime.Now - t).TotalSeconds) : 0;

        /// <summary>The roles with points, most first.</summary>
        static List<JsonObject> GodRanks(Req r) => r.State.Roles.Where(x => x["godWill"] is JsonObject w && w.I("points") > 0)
            .OrderByDescending(x => GodWill(x).I("points")).ToList();

        static int GodRank(Req r, JsonObject role) => GodRanks(r).IndexOf(role) + 1;

        /// <summary>A draw ("a" general, "b" points, "c" rank, "d" draws to the sure one, "e" free gold draws: none here).</summary>
        static JsonNode GodDraw(Req r, JsonObject role, JsonObject activity, bool free)
        {
            JsonObject will = GodWill(role);
            JsonArray values = new JsonArray(), props = new JsonArray();
            if (free)
            {
                if (GodFreeIn(will) > 0) return r.Fail(2, "免费次数未到");
                will["freeAt"] = J.Now();
            }
            else
            {
                if (role.I("gold") < activity.I("gold")) return r.Fail(NoGold, "元宝不足");
                values.Add(Bag.AddRole(role, "gold", -activity.I("gold")));
            }
            int[] ids = activity.S("generals").Split('_').Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            will["draws"] = will.I("draws") + 1;
            will["points"] = will.I("points") + GodPoints;
            int id = will.I("draws") % GodSure == 0 ? ids[0] : ids[Rnd.Next(ids.Length)];
            Give(role, id, 1, props, values);
            Bag.Push(r, props, values);
            return J.O("a", id, "b", will.I("points"), "c", GodRank(r, role), "d", GodSure - will.I("draws") % GodSure, "e", 0);
        }

        static void RegisterGodWill(Dictionary<SERVERMESSAGE, Handler> t)
        {
            // "a"/"b" start and end, "c" seconds left, "d" seconds to the free draw, "e" gold a draw, "f" generals, "g" rank,
            // "h" points, "i" draws to the sure general, "j" rank rewards ("a" rank, "c" general ids), "k" free gold draws
            t[SERVERMESSAGE.G_TIMELIMITGOD_INIT] = R((r, role) =>
            {
                JsonObject a = GodActivity(r);
                if (a == null) return r.Fail(1, "活动未开启");
                JsonObject will = GodWill(role);
                return J.O("a", Stamp(a, "start").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture),
                    "b", Stamp(a, "end").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture),
                    "c", (int)Math.Min(int.MaxValue, (Stamp(a, "end") - DateTime.Now).TotalSeconds), "d", GodFreeIn(will), "e", a.I("gold"),
                    "f", a.S("generals"), "g", GodRank(r, role), "h", will.I("points"), "i", GodSure - will.I("draws") % GodSure,
                    "j", J.A(a.S("rewards").Split(',').Select(x => x.Split(':')).Select(x => (JsonNode)J.O("a", x[0], "c", x[1]))), "k", 0);
            });
            t[SERVERMESSAGE.G_TIMELIMITGOD_FREE] = R((r, role) => GodActivity(r) is JsonObject a ? GodDraw(r, role, a, true) : r.Fail(1, "活动未开启"));
            t[SERVERMESSAGE.G_TIMELIMITGOD_GOLD] = R((r, role) => GodActivity(r) is JsonObject a ? GodDraw(r, role, a, false) : r.Fail(1, "活动未开启"));
            t[SERVERMESSAGE.G_TIMELIMITGOD_RANK] = R((r, role) => J.A(GodRanks(r).Take(10).Select((x, i) => (JsonNode)J.O(
                "a", i + 1, "b", x.S("name"), "c", GodWill(x).I("points")))));
        }

        /// <summary>Card flipping (an open activity 93014: "per" gold topped up ("topUp" of the role) for each flip, "cards" the six
        /// "id-num" it deals, "title" and "detail" its texts; the role's "flipsUsed", "flipPoints"): init "a" points, "b" flips left,
        /// "c"/"d" start and end, "e" the title, "f" the text; a flip gives one of the cards ("a" id, "b" number, "c" 1 the one given, first).</summary>
        const int FlipPoints = 10;

        static void RegisterFlipCards(Dictionary<SERVERMESSAGE, Handler> t)
        {
            Func<Req, JsonObject> activity = r => r.State.Root.Objs("activities").FirstOrDefault(x => x.I("id") == 93014
                && Stamp(x, "start") <= DateTime.Now && DateTime.Now <= Stamp(x, "end"));
            Func<JsonObject, JsonObject, int> left = (a, role) => Math.Max(0, role.I("topUp") / Math.Max(1, a.I("per")) - role.I("flipsUsed"));
            t[SERVERMESSAGE.G_TURNOVERPOINTS_INIT] = R((r, role) =>
            {
                JsonObject a = activity(r);
                if (a == null) return r.Fail(1, "活动未开启");
                return J.O("a", role.I("flipPoints"), "b", left(a, role), "c", Stamp(a, "start").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture),
                    "d", Stamp(a, "end").ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture), "e", a.S("title"), "f", a.S("detail"));
            });
            t[SERVERMESSAGE.G_TURNOVERPOINTS_AWARD] = R((r, role) =>
            {
                JsonObject a = activity(r);
                if (a == null) return r.Fail(1, "活动未开启");
                if (left(a, role) <= 0) return r.Fail(2, "次数不足");
                List<(int id, int num)> cards = a.S("cards").Split('_').Select(x => x.Split('-'))
                    .Select(x => (int.Parse(x[0], CultureInfo.InvariantCulture), int.Parse(x[1], CultureInfo.InvariantCulture))).ToList();
                int pick = Rnd.Next(cards.Count);
                role["flipsUsed"] = role.I("flipsUsed") + 1;
                role["flipPoints"] = role.I("flipPoints") + FlipPoints;
                JsonArray values = new JsonArray(), props = new JsonArray();
                Give(role, cards[pick].id, cards[pick].num, props, values);
                Bag.Push(r, props, values);
                return J.A(cards.Select((c, i) => (i, c)).OrderBy(x => x.i == pick ? 0 : 1)
                    .Select(x => (JsonNode)J.O("a", x.c.id, "b", x.c.num, "c", x.i == pick ? 1 : 0)));
            });
        }

        /// <summary>b_growth_plan_tb: plan id, the level it opens at, the gold it gives; the plan costs <see cref="GrowthGold"/> once.</summary>
        static readonly (int id, int level, int gold)[] GrowthPlan = Combat.Rows("b_growth_plan_tb").Select(x => (Combat.Int(x[2]), Combat.Int(x[0]), Combat.Int(x[1]))).ToArray();
        const int GrowthGold = 1000;

        /// <summary>The growth plan ("growthPlan" 1 once bought, "growthClaimed" the plan ids taken): init "a" the plans
        /// ("a" id, "b" 2 taken), "c" 2 bought / 1 not; buy; receive "b" a plan id, its gold pushed.</summary>
        static void RegisterGrowthPlan(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_GROWTH_PLAN_INIT] = R((r, role) => J.O("a", J.A(GrowthPlan.Select(g => (JsonNode)J.O("a", g.id,
                "b", role.Has("growthClaimed", g.id) ? 2 : 0))), "c", role.I("growthPlan") == 1 ? 2 : 1));
            t[SERVERMESSAGE.G_GROWTH_PLAN_BUY] = R((r, role) =>
            {
                if (role.I("growthPlan") == 1) return r.Fail(Bought, "已购买成长计划");
                if (role.I("gold") < GrowthGold) return r.Fail(NoGold, "元宝不足");
                role["growthPlan"] = 1;
                r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(Bag.AddRole(role, "gold", -GrowthGold))));
                return null;
            });
            t[SERVERMESSAGE.G_GROWTH_PLAN_RECEIVE] = R((r, role) =>
            {
                var plan = GrowthPlan.FirstOrDefault(g => g.id == r.N("b"));
                if (plan.id == 0) return r.Fail(NotSold, "成长计划不存在");
                if (role.I("growthPlan") != 1) return r.Fail(NoVip, "未购买成长计划");
                if (role.I("level", 1) < plan.level) return r.Fail(Limit, "等级不足");
                if (role.Has("growthClaimed", plan.id)) return r.Fail(Bought, "已领取");
                role.Arr("growthClaimed").Add(plan.id);
                r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(Bag.AddRole(role, "gold", plan.gold))));
                return null;
            });
        }

        /// <summary>b_shop_pub_preview_tb: what each pool (HeroType) may give; a recruit of type t draws from pool 4 - t
        /// (1 token: pool 3, 2 general: pool 2, 3 god: pool 1); a ten-draw gives one from pool 1 and nine from pool 2.</summary>
        static readonly (int id, int pool)[] Preview = { (60001, 1), (60004, 1), (60002, 2), (60003, 2), (60002, 3), (20016, 3) };

        /// <summary>The recruit token prop, gold of a paid general/god recruit and of ten, and the free recruits' periods.</summary>
        const int RecruitToken = 20012, TenGold = 2680;
        static readonly Dictionary<int, (int gold, int period)> RecruitCost = new Dictionary<int, (int, int)> { { 2, (80, 600) }, { 3, (280, 86400) } };

        static readonly Random Rnd = new Random();

        static int Draw(int pool)
        {
            int[] ids = Preview.Where(p => p.pool == pool).Select(p => p.id).ToArray();
            return ids[Rnd.Next(ids.Length)];
        }

        /// <summary>Seconds until recruit type 2 or 3 is free again ("freeAt2"/"freeAt3": when it was last free).</summary>
        static int FreeIn(JsonObject role, int type) =>
            DateTime.TryParse(role.S("freeAt" + type), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t)
                ? Math.Max(0, RecruitCost[type].period - (int)(DateTime.Now - t).TotalSeconds) : 0;

        /// <summary>"a" type (1 token, 2 general, 3 god). Type 1 takes a token; 2 and 3 are free when their countdown is
        /// over, else cost gold. Reply "a" the general, "b"/"c" the countdowns, "d" god recruits so far, "e" 0, "f" general recruits.</summary>
        static JsonNode Recruit(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int type = r.N("a");
            if (type < 1 || type > 3) return r.Fail(1, "招募类型错误");
            JsonArray values = new JsonArray(), props = new JsonArray();
            if (type == 1)
            {
                JsonObject token = role.Objs("props").FirstOrDefault(p => p.I("id") == RecruitToken);
                if (token == null) return r.Fail(1, "招募令不足");
                // The client takes the token from its bag itself.
                token["num"] = token.I("num") - 1;
                if (token.I("num") <= 0) role.Arr("props").Remove(token);
            }
            else if (FreeIn(role, type) == 0) role["freeAt" + type] = J.Now();
            else
            {
                if (role.I("gold") < RecruitCost[type].gold) return r.Fail(NoGold, "元宝不足");
                values.Add(Bag.AddRole(role, "gold", -RecruitCost[type].gold));
            }
            int id = Draw(4 - type);
            Give(role, id, 1, props, values);
            string times = type == 3 ? "godTimes" : "generalTimes";
            role[times] = role.I(times) + 1;
            Bag.Push(r, props, values);
            return J.O("a", id, "b", FreeIn(role, 2), "c", FreeIn(role, 3), "d", role.I("godTimes"), "e", 0, "f", role.I("generalTimes"));
        }

        /// <summary>b_mysteryshop_tb: item id, number, jade price, gold price (0: not sold for it). Its treasure row
        /// (14001) is left out: the shop screen shows props, generals and equipment only.</summary>
        static readonly (int id, int num, int jade, int gold)[] MysteryTable =
        {
            (20001, 5, 20, 0), (22001, 5, 50, 0), (11002, 1, 0, 20000), (60003, 1, 300, 0),
        };

        /// <summary>The prop a token refresh takes, the gold a paid one costs, and the restock period.</summary>
        const int RefreshToken = 20017, RefreshGold = 20, RestockSeconds = 3 * 3600;

        /// <summary>The role's mystery shop ("myShop": "goods", "stocked"), restocked when its period is over.</summary>
        static JsonObject MysteryShop(JsonObject role)
        {
            JsonObject shop = role["myShop"] as JsonObject;
            return shop == null || MysterySecondsLeft(shop) <= 0 ? Restock(role) : shop;
        }

        static int MysterySecondsLeft(JsonObject shop) =>
            DateTime.TryParse(shop.S("stocked"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t)
                ? Math.Max(0, RestockSeconds - (int)(DateTime.Now - t).TotalSeconds) : 0;

        /// <summary>Every row of the table, in order, each at its place (1..), unbought.</summary>
        static JsonObject Restock(JsonObject role)
        {
            JsonObject shop = J.O("stocked", J.Now(), "goods", J.A(MysteryTable.Select((g, i) => (JsonNode)J.O(
                "place", i + 1, "id", g.id, "num", g.num, "typ", g.jade > 0 ? 1 : 2, "price", g.jade > 0 ? g.jade : g.gold, "bought", 0))));
            role["myShop"] = shop;
            return shop;
        }

        static JsonArray MysteryGoods(JsonObject shop) => J.A(shop.Objs("goods").Select(g => (JsonNode)J.O(
            "a", g.I("place"), "b", g.I("id"), "c", g.I("bought"), "d", g.I("typ"), "e", g.I("num"))));

        /// <summary>Puts an item into the role's lists: currencies, generals (and 20016, a general card as the client counts
        /// it), equipment/treasures by piece, else props.</summary>
        static void Give(JsonObject role, int id, int num, JsonArray props, JsonArray values)
        {
            if (Bag.Currencies.TryGetValue(id, out string key)) values.Add(Bag.AddRole(role, key, num));
            else if (id >= 60000 && id < 70000 || id == 20016) for (int i = 0; i < num; i++) role.Arr("generals").Add(J.O("uid", ServerState.NextUid(role), "id", id, "lv", 1, "star", 1, "pos", 0, "exp", 0));
            else if (id >= 10000 && id < 20000) for (int i = 0; i < num; i++) role.Arr(id < 14000 ? "equipment" : "treasures").Add(J.O("uid", ServerState.NextUid(role), "id", id, "lv", 0, "on", 0));
            else props.Add(Bag.AddProp(role, id, num));
        }

        static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>How many of the goods the role bought today ("shopBought": {"date", id: count}).</summary>
        static int BoughtToday(JsonObject role, int id) =>
            role["shopBought"] is JsonObject b && b.S("date") == Today ? b.I(id.ToString(CultureInfo.InvariantCulture)) : 0;

        /// <summary>Gold for the n-th purchase of the day (1-based), as the client prices it.</summary>
        static int Price(int id, int basic, int n) =>
            id == 20015 || id == 20016 ? basic * n : id == 20007 || id == 20008 ? basic + (n - 1) * (basic / 2) : basic;

        /// <summary>"a" goods id, "b" how many. Reply "a": bought today after this; gold and the props are pushed.</summary>
        static JsonNode BuyProps(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            var goods = Goods.FirstOrDefault(g => g.id == r.N("a"));
            int num = Math.Max(1, r.N("b"));
            if (goods.id == 0) return r.Fail(NotSold, "商品不存在");
            int bought = BoughtToday(role, goods.id);
            int limit = goods.limits[Math.Max(0, Math.Min(10, role.I("vip")))];
            if (limit > 0 && bought + num > limit) return r.Fail(Limit, "今日购买次数已用完");
            int cost = Enumerable.Range(bought + 1, num).Sum(n => Price(goods.id, goods.basic, n));
            if (role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            if (!(role["shopBought"] is JsonObject b) || b.S("date") != Today) role["shopBought"] = b = J.O("date", Today);
            b[goods.id.ToString(CultureInfo.InvariantCulture)] = bought + num;
            JsonArray values = new JsonArray(Bag.AddRole(role, "gold", -cost));
            Bag.Push(r, new JsonArray(Bag.AddProp(role, goods.id, num)), values);
            r.Dt = "购买成功";
            return J.O("a", bought + num);
        }

        /// <summary>"a" gift id: once per role, needs its VIP level and gold; its contents go to the bag.</summary>
        static JsonNode BuyGift(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            var gift = Gifts.FirstOrDefault(g => g.id == r.N("a"));
            if (gift.id == 0) return r.Fail(NotSold, "礼包不存在");
            if (role.Has("giftsBought", gift.id)) return r.Fail(Bought, "礼包已购买");
            if (role.I("vip") < gift.vip) return r.Fail(NoVip, "VIP等级不足");
            if (role.I("gold") < gift.gold) return r.Fail(NoGold, "元宝不足");
            role.Arr("giftsBought").Add(gift.id);
            JsonArray props = new JsonArray(), values = new JsonArray(Bag.AddRole(role, "gold", -gift.gold));
            foreach ((int id, int num) in gift.items) Give(role, id, num, props, values);
            Bag.Push(r, props, values);
            r.Dt = "购买成功";
            return null;
        }

    }
}
