// Stands in for the game's servers: the bag (props, treasures) and equipment actions of HRLogicBag and
// HRLogicEquipment and the wearing of HRLogicArray: use and sell props, sell treasures and equipment,
// strengthen equipment and treasures, wear and take off; fashion (HRLogicFashion): wear, level up.
// Tables of the seed's "bag" section: "use" (what using one of a prop gives), "pairs" (props used
// together, one of each), "value" (sell price), "strengthenPay" (silver per level by equipment star),
// "equipStar", "treasureExp" (experience a treasure gives when eaten), "fashionLevelUp"; treasure
// advancing follows b_treasure_refine_tb of the shipped tables. The refining furnace (HRLogicRefinFurnace)
// breaks generals, equipment and treasures down. Equipment refining (washing) rolls its bonuses within
// the limits of b_equipment_sophistication_tb; an item's "wash" holds them under the keys of
// G_EQUIPMENT_BAG_INIT: "h".."m" kept (hp, atk, def, mdef, final damage, final reduction), "n".."s" rolled.
// The bags grow for gold; equipment fragments (b_props_tb) combine into their FinishedProductID; the furnace
// also breaks fashions down and gives generals, equipment and fashions rebirth.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Bag
    {
        // Result codes; the client shows the "dt" text of any non-zero code.
        public const int NotFound = 1, NotEnough = 2, NotUsable = 3, NoSilver = 4, Worn = 5, MaxLevel = 6, NoGold = 7;

        /// <summary>ROLEDATATYPE of the client (G_ROLE_DATA_UPDATE "a") for the role keys that rewards change.</summary>
        static readonly Dictionary<string, int> RoleTypes = new Dictionary<string, int>
        {
            { "exp", 1 }, { "phy", 2 }, { "pati", 3 }, { "gold", 4 }, { "silver", 5 }, { "generSoul", 6 }, { "jadeSoul", 7 }, { "popular", 8 },
        };

        /// <summary>Currency props (b_props_tb type 6): the role key each one adds to.</summary>
        internal static readonly Dictionary<int, string> Currencies = new Dictionary<int, string>
        {
            { 24001, "silver" }, { 24002, "gold" }, { 24003, "generSoul" }, { 24004, "phy" }, { 24005, "exp" }, { 24006, "popular" },
        };

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_PROPS_USE] = Use;
            t[SERVERMESSAGE.G_PROPS_SELL] = r => Sell(r, "props", r.A("a"), (role, p) => PropValue(r, p.I("id")) * p.I("num", 1));
            t[SERVERMESSAGE.G_TREASURE_SELL] = r => Sell(r, "treasures", r.A("a"), (role, x) => r.State.Catalog("equipment", x.I("id")).I("value"));
            // Equipment: what the sell screen shows, the value plus the silver spent strengthening ("g" of G_EQUIPMENT_BAG_INIT).
            t[SERVERMESSAGE.G_EQUIPMENT_SELL] = r => Sell(r, "equipment", r.A("b"), (role, e) => r.State.Catalog("equipment", e.I("id")).I("value") + Spent(r.State, e));
            t[SERVERMESSAGE.G_EQUIPMENT_STRENG] = Strengthen;
            t[SERVERMESSAGE.G_EQUIPMENT_AU_STRENG] = StrengthenAll;
            t[SERVERMESSAGE.G_TREASURE_STRENG] = TreasureStrengthen;
            t[SERVERMESSAGE.G_TREASURE_REFINE] = TreasureAdvance;
            t[SERVERMESSAGE.G_REFINFURNACE_INIT] = Refine;
            t[SERVERMESSAGE.G_EQUIPMENT_WASH] = Wash;
            t[SERVERMESSAGE.G_EQUIPMENT_WASH_CH] = r => WashEnd(r, "b", true);
            t[SERVERMESSAGE.G_EQUIPMENT_WASH_CANCEL] = r => WashEnd(r, "a", false);
            t[SERVERMESSAGE.G_EQUIPMENT_CHANGE] = r => Wear(r, "equipment");
            t[SERVERMESSAGE.G_EQUIPMENT_KEY] = r => Wear(r, "equipment");
            t[SERVERMESSAGE.G_TREASURE_CHANGE] = r => Wear(r, "treasures");
            t[SERVERMESSAGE.G_EQUIPMENT_OFF] = r => TakeOff(r, "equipment");
            t[SERVERMESSAGE.G_TREASURE_OFF] = r => TakeOff(r, "treasures");
            t[SERVERMESSAGE.G_FASHION_TOBODY] = FashionWear;
            t[SERVERMESSAGE.G_FASHION_LEVELUP] = FashionLevelUp;
            t[SERVERMESSAGE.G_FASHION_REBORN] = FashionReborn;
            t[SERVERMESSAGE.G_FASHION_RESOLVE] = FashionResolve;
            t[SERVERMESSAGE.G_REFINFURNACE_REBIRTH] = Rebirth;
            t[SERVERMESSAGE.G_EQUIPMENT_MIX] = Mix;
            // The bags' sizes as G_PROPS_INIT1, G_TREASURE_BAG_INIT1, G_EQUIPMENT_BAG_INIT1 and G_EQUIPMENT_SHRED_INIT1 give them.
            t[SERVERMESSAGE.G_PROPS_BAG_EXPAND] = r => Expand(r, "bagSize", 100, 30);
            t[SERVERMESSAGE.G_TREASURE_EXPAND] = r => Expand(r, "treasureSize", 50, 30);
            t[SERVERMESSAGE.G_EQUIPMENT_EXPAND] = r => Expand(r, "equipSize", 100, 30);
            t[SERVERMESSAGE.G_EQUIPMENT_SD_EXPAND] = r => Expand(r, "chipSize", 100, 50);
        }

        static JsonNode Tables(Req r) => Tables(r.State);
        static JsonNode Tables(ServerState st) => st.Root["bag"] ?? new JsonObject();

        static int PropValue(Req r, int id) => Tables(r)["value"]?.I(id.ToString(CultureInfo.InvariantCulture)) ?? 0;

        /// <summary>"a" prop uid, "b" how many (none: 1). Paired props use as many of the partner.
        /// Reply {"a": [{"a" id, "b" number, "c" props type}]}: what the use gave; the gained props and
        /// role values are pushed (G_PROPS_UPDATE, G_ROLE_DATA_UPDATE) before the reply.</summary>
        static JsonNode Use(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int num = r.Args.ContainsKey("b") ? r.N("b") : 1;
            JsonObject prop = role.Objs("props").FirstOrDefault(p => p.I("uid") == r.N("a"));
            if (prop == null) return r.Fail(NotFound, "道具不存在");
            if (num < 1 || prop.I("num", 1) < num) return r.Fail(NotEnough, "道具数量不足");
            string id = prop.I("id").ToString(CultureInfo.InvariantCulture);
            JsonArray gives = Tables(r)["use"]?[id] as JsonArray;
            if (gives == null) return r.Fail(NotUsable, "该道具无法直接使用");
            JsonObject partner = null;
            int partnerId = Tables(r)["pairs"]?.I(id) ?? 0;
            if (partnerId > 0)
            {
                partner = role.Objs("props").FirstOrDefault(p => p.I("id") == partnerId && p.I("num", 1) >= num);
                if (partner == null) return r.Fail(NotEnough, "道具数量不足");
            }
            Take(role, prop, num);
            if (partner != null) Take(role, partner, num);

            JsonArray reply = new JsonArray(), props = new JsonArray(), values = new JsonArray();
            foreach (JsonObject g in gives.OfType<JsonObject>())
            {
                int gid = g.I("id"), gnum = g.I("num", 1) * num;
                reply.Add(J.O("a", gid, "b", gnum, "c", g.I("type", 1)));
                if (Currencies.TryGetValue(gid, out string key))
                {
                    values.Add(AddRole(role, key, gnum));
                }
                else if (gid >= 20000 && gid < 30000)
                {
                    props.Add(AddProp(role, gid, gnum));
                }
            }
            Push(r, props, values);
            return J.O("a", reply);
        }

        static void Take(JsonObject role, JsonObject prop, int num)
        {
            prop["num"] = prop.I("num", 1) - num;
            if (prop.I("num") <= 0) role.Arr("props").Remove(prop);
        }

        /// <summary>Adds to the stack of that prop (or a new one) and returns its push entry.</summary>
        internal static JsonObject AddProp(JsonObject role, int id, int num)
        {
            JsonObject p = role.Objs("props").FirstOrDefault(x => x.I("id") == id);
            if (p == null)
            {
                p = J.O("uid", ServerState.NextUid(role), "id", id, "num", 0);
                role.Arr("props").Add(p);
            }
            p["num"] = p.I("num") + num;
            return J.O("a", p.I("uid"), "b", id, "c", p.I("num"));
        }

        /// <summary>How many of that prop the role holds, over all its stacks.</summary>
        public static int PropNum(JsonObject role, int id) => role.Objs("props").Where(p => p.I("id") == id).Sum(p => p.I("num"));

        /// <summary>Adds delta to a role value and returns its G_ROLE_DATA_UPDATE entry (stamina
        /// regained so far is counted first, so its timer runs from now once it falls below full).</summary>
        internal static JsonObject AddRole(JsonObject role, string key, int delta)
        {
            if (key == "phy") Login.Regen(role, key, 360);
            if (key == "gold" && delta < 0) Spend(role, -delta);
            role[key] = role.I(key) + delta;
            return J.O("a", RoleTypes[key], "b", role.I(key), "c", delta);
        }

        /// <summary>Counts gold spent into the role's "spent" and today's "spentToday" (on the date "today"; a new day
        /// starts its daily totals at 0).</summary>
        static void Spend(JsonObject role, int gold)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("today") != today)
            {
                role["today"] = today;
                role["topUpToday"] = 0;
                role["spentToday"] = 0;
            }
            role["spent"] = role.I("spent") + gold;
            role["spentToday"] = role.I("spentToday") + gold;
        }

        /// <summary>Pushes to the caller's socket (or the role's, for a request over HTTP) the other messages, then the
        /// changed props (G_PROPS_UPDATE) and role values (G_ROLE_DATA_UPDATE, with the stamina timers where stamina changed).</summary>
        internal static void Push(Req r, JsonArray props, JsonArray values, params (SERVERMESSAGE, JsonNode)[] others)
        {
            JsonObject role = r.Role;
            Session s = r.Conn ?? r.Host.Sessions.Keys.FirstOrDefault(x => x.RoleId == role?.L("id"));
            if (s == null) return;
            Login.PhyTimers(role, values);
            List<(SERVERMESSAGE, JsonNode)> items = new List<(SERVERMESSAGE, JsonNode)>(others);
            if (props.Count > 0) items.Add((SERVERMESSAGE.G_PROPS_UPDATE, props));
            if (values.Count > 0) items.Add((SERVERMESSAGE.G_ROLE_DATA_UPDATE, values));
            if (items.Count > 0) s.Push(items.ToArray());
        }

        /// <summary>Sells the items of the role list whose uids are joined with "-": each must be there
        /// and not worn ("on" 0); the silver they are worth is added and pushed. Empty reply.</summary>
        static JsonNode Sell(Req r, string list, string uids, Func<JsonObject, JsonObject, int> worth)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            List<JsonObject> sold = new List<JsonObject>();
            foreach (string s in (uids ?? "").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject item = role.Objs(list).FirstOrDefault(x => x.S("uid") == s.Trim());
                if (item == null || sold.Contains(item)) return r.Fail(NotFound, "物品不存在");
                if (item.I("on") != 0) return r.Fail(Worn, "穿戴中的物品不能出售");
                sold.Add(item);
            }
            if (sold.Count == 0) return r.Fail(NotFound, "请选择要出售的物品");
            int silver = sold.Sum(x => worth(role, x));
            foreach (JsonObject item in sold) role.Arr(list).Remove(item);
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", silver)));
            return null;
        }

        static int Place(Req r, JsonObject item) => r.State.Catalog("equipment", item.I("id")).I("place");

        /// <summary>"a" item uid (the one-key equip: uids joined by "_"), "b" line-up slot (1..): each worn
        /// there ("on"), replacing what was worn in the same place at that slot. Empty reply.</summary>
        static JsonNode Wear(Req r, string list)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            List<JsonObject> items = r.A("a").Split('_').Select(s => role.Objs(list).FirstOrDefault(x => x.S("uid") == s)).ToList();
            if (items.Contains(null)) return r.Fail(NotFound, "物品不存在");
            int slot = r.N("b");
            if (slot < 1 || !role.Objs("generals").Any(g => g.I("pos") == slot)) return r.Fail(NotFound, "该位置没有武将");
            foreach (JsonObject item in items)
            {
                foreach (JsonObject worn in role.Objs(list).Where(x => x.I("on") == slot && Place(r, x) == Place(r, item)).ToList()) worn["on"] = 0;
                item["on"] = slot;
            }
            return null;
        }

        /// <summary>"a" item uid: no longer worn. Empty reply.</summary>
        static JsonNode TakeOff(Req r, string list)
        {
            JsonObject item = r.Role?.Objs(list).FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (item == null) return r.Fail(NotFound, "物品不存在");
            item["on"] = 0;
            return null;
        }

        /// <summary>Silver for one level of the equipment at level lv.</summary>
        static int StrengthenCost(ServerState st, JsonObject e, int lv)
        {
            JsonNode tables = Tables(st);
            string star = (tables["equipStar"]?.I(e.S("id")) ?? 2).ToString(CultureInfo.InvariantCulture);
            return (tables["strengthenPay"]?.I(star) ?? 100) * Math.Max(1, lv);
        }

        /// <summary>Silver spent strengthening the equipment from level 0 to its level.</summary>
        internal static int Spent(ServerState st, JsonObject e) => Enumerable.Range(0, Math.Max(0, e.I("lv"))).Sum(lv => StrengthenCost(st, e, lv));

        /// <summary>"b" equipment uid: level after level while the silver lasts, at most 5 and up to the
        /// cap. Reply {"a": [{"a" level reached, "b" levels gained}], "b" silver spent}.</summary>
        static JsonNode StrengthenAll(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject e = role.Objs("equipment").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (e == null) return r.Fail(NotFound, "装备不存在");
            if (e.I("lv") >= role.I("level", 1) * 2) return r.Fail(MaxLevel, "装备等级已达上限");
            if (role.I("silver") < StrengthenCost(r.State, e, e.I("lv"))) return r.Fail(NoSilver, "铜币不足");
            JsonArray steps = new JsonArray();
            int spent = 0;
            for (int i = 0; i < 5 && e.I("lv") < role.I("level", 1) * 2; i++)
            {
                int cost = StrengthenCost(r.State, e, e.I("lv"));
                if (role.I("silver") - spent < cost) break;
                spent += cost;
                e["lv"] = e.I("lv") + 1;
                steps.Add(J.O("a", e.I("lv"), "b", 1));
            }
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", -spent)));
            return J.O("a", steps, "b", spent);
        }

        /// <summary>Experience a treasure gives when eaten: its table experience plus what it gathered.</summary>
        static int TreasureExp(Req r, JsonObject x) => (Tables(r)["treasureExp"]?.I(x.S("id")) ?? 0) + x.I("exp");

        /// <summary>"a" treasure uid, "b" uids of the treasures it eats ("-" joined, none worn). Silver:
        /// the eaten experience times 15 (5 stars), 10 (4 stars) or 5. Levels as b_treasure_streng_tb
        /// (level L to L+1 takes 100 x star x (L+1)). Reply "a" level, "b" experience gathered.</summary>
        static JsonNode TreasureStrengthen(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject main = role.Objs("treasures").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (main == null) return r.Fail(NotFound, "宝物不存在");
            List<JsonObject> eaten = new List<JsonObject>();
            foreach (string s in r.A("b").Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject x = role.Objs("treasures").FirstOrDefault(t => t.S("uid") == s.Trim());
                if (x == null || x == main || eaten.Contains(x)) return r.Fail(NotFound, "宝物不存在");
                if (x.I("on") != 0) return r.Fail(Worn, "穿戴中的宝物不能作为材料");
                eaten.Add(x);
            }
            if (eaten.Count == 0) return r.Fail(NotFound, "请选择强化材料");
            int star = Tables(r)["equipStar"]?.I(main.S("id")) ?? 4;
            int exp = eaten.Sum(x => TreasureExp(r, x));
            int cost = exp * (star == 5 ? 15 : star == 4 ? 10 : 5);
            if (role.I("silver") < cost) return r.Fail(NoSilver, "铜币不足");
            foreach (JsonObject x in eaten) role.Arr("treasures").Remove(x);
            main["exp"] = main.I("exp") + exp;
            int lv = 0;
            for (int need = 100 * star; main.I("exp") >= need && lv < 40; need += 100 * star * (lv + 1)) lv++;
            main["lv"] = Math.Max(main.I("lv"), lv);
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", -cost)));
            return J.O("a", main.I("lv"), "b", main.I("exp"));
        }

        /// <summary>"a" treasure uid: one refine level up as row (id, refine + 1) of b_treasure_refine_tb,
        /// eating "Numb" spare treasures of "EquipID1" (not worn, level 0, never refined) and "Gold"
        /// silver. Reply {"a": [{"a" uid eaten}]}; the silver is pushed.</summary>
        static JsonNode TreasureAdvance(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject main = role.Objs("treasures").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (main == null) return r.Fail(NotFound, "宝物不存在");
            string[] row = Combat.Rows("b_treasure_refine_tb").FirstOrDefault(x => x[0] == main.S("id") && x[1] == (main.I("refine") + 1).ToString(CultureInfo.InvariantCulture));
            if (row == null) return r.Fail(MaxLevel, "宝物已进阶到最高");
            int need = int.Parse(row[3], CultureInfo.InvariantCulture), silver = int.Parse(row[4], CultureInfo.InvariantCulture);
            List<JsonObject> eaten = role.Objs("treasures").Where(x => x != main && x.S("id") == row[2]
                && x.I("on") == 0 && x.I("lv") <= 0 && x.I("refine") <= 0).Take(need).ToList();
            if (eaten.Count < need) return r.Fail(NotEnough, "材料不足");
            if (role.I("silver") < silver) return r.Fail(NoSilver, "银币不足");
            foreach (JsonObject x in eaten) role.Arr("treasures").Remove(x);
            main["refine"] = main.I("refine") + 1;
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", -silver)));
            return J.O("a", J.A(eaten.Select(x => (JsonNode)J.O("a", x.I("uid")))));
        }

        /// <summary>"a" kind (1 generals, 2 equipment, 3 treasures), "b" their uids joined with "_", none in
        /// the line-up or worn: they are broken down. A general gives 20 军魂 (24003) a star; equipment its
        /// sell worth in silver (24001) and a 精炼石 (20062) a star; a treasure two 精炼石 a star.
        /// Reply {"a" kind, "b": [{"a" id, "b" number}]}; the gains are pushed.</summary>
        static JsonNode Refine(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int kind = r.N("a");
            string list = kind == 1 ? "generals" : kind == 2 ? "equipment" : kind == 3 ? "treasures" : null;
            if (list == null) return r.Fail(NotFound, "请先选择炼化类型");
            List<JsonObject> items = new List<JsonObject>();
            foreach (string s in r.A("b").Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject x = role.Objs(list).FirstOrDefault(o => o.S("uid") == s.Trim());
                if (x == null || items.Contains(x)) return r.Fail(NotFound, "物品不存在");
                if (x.I(kind == 1 ? "pos" : "on") != 0) return r.Fail(Worn, "上阵或穿戴中的不能炼化");
                items.Add(x);
            }
            if (items.Count == 0) return r.Fail(NotFound, "请先添加要炼化的物品");
            Dictionary<int, int> gains = new Dictionary<int, int>();
            void Gain(int id, int num) => gains[id] = (gains.TryGetValue(id, out int had) ? had : 0) + num;
            foreach (JsonObject x in items)
            {
                int star = kind == 1 ? x.I("star", r.State.Catalog("generals", x.I("id")).I("star", 1)) : Tables(r)["equipStar"]?.I(x.S("id")) ?? 1;
                if (kind == 1) Gain(24003, 20 * star);
                if (kind == 2) Gain(24001, r.State.Catalog("equipment", x.I("id")).I("value") + Spent(r.State, x));
                Gain(20062, kind == 2 ? star : kind == 3 ? 2 * star : 0);
                role.Arr(list).Remove(x);
            }
            return J.O("a", kind, "b", Give(r, role, gains.Select(g => (g.Key, g.Value)), new JsonArray()));
        }

        /// <summary>Adds the gains (currencies to the role, the rest as props) and pushes them with the role
        /// values already changed; returns them as the furnace's replies list them ({"a" id, "b" number}).</summary>
        static JsonArray Give(Req r, JsonObject role, IEnumerable<(int id, int num)> gains, JsonArray values)
        {
            JsonArray reply = new JsonArray(), props = new JsonArray();
            foreach (IGrouping<int, (int id, int num)> g in gains.GroupBy(g => g.id).Where(g => g.Sum(x => x.num) > 0))
            {
                int num = g.Sum(x => x.num);
                reply.Add(J.O("a", g.Key, "b", num));
                if (Currencies.TryGetValue(g.Key, out string key)) values.Add(AddRole(role, key, num));
                else props.Add(AddProp(role, g.Key, num));
            }
            Push(r, props, values);
            return reply;
        }

        /// <summary>"a" kind (1 general, 2 equipment), "b" its uid: out of the line-up and not worn, of four stars
        /// or more (equipment five) and strengthened (a general above level 1), it is reborn for the gold the
        /// furnace shows: a general (1 + advanced levels) x 10 at four stars, x 20 at five; equipment 50. What
        /// its levels took comes back: a general's as Generals.Reborn says; equipment's strengthening silver,
        /// the piece coming back new at level 0 (the client drops the old one). The furnace offers no treasures.
        /// Reply {"b": [{"a" id, "b" number}]}; the gold and the gains are pushed.</summary>
        static JsonNode Rebirth(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int kind = r.N("a");
            string list = kind == 1 ? "generals" : kind == 2 ? "equipment" : null;
            JsonObject x = list == null ? null : role.Objs(list).FirstOrDefault(o => o.I("uid") == r.N("b"));
            if (x == null) return r.Fail(NotFound, "物品不存在");
            if (x.I(kind == 1 ? "pos" : "on") != 0) return r.Fail(Worn, "上阵或穿戴中的不能重生");
            int star = kind == 1 ? x.I("star", r.State.Catalog("generals", x.I("id")).I("star", 1)) : Tables(r)["equipStar"]?.I(x.S("id")) ?? 1;
            if (star < (kind == 1 ? 4 : 5) || (kind == 1 ? x.I("lv", 1) < 2 : x.I("lv") < 1) || x.I("id") >= 99990) return r.Fail(NotUsable, "该物品无法重生");
            int gold = kind == 1 ? (1 + x.I("adv")) * (star == 5 ? 20 : 10) : 50;
            if (role.I("gold") < gold) return r.Fail(NoGold, "元宝不足");
            List<(int, int)> back;
            if (kind == 1) back = Generals.Reborn(r, role, x);
            else
            {
                back = new List<(int, int)> { (24001, Spent(r.State, x)) };
                role.Arr("equipment").Remove(x);
                Vip.Grant(r, role, new[] { (x.I("id"), 1) });
            }
            return J.O("b", Give(r, role, back, new JsonArray(AddRole(role, "gold", -gold))));
        }

        /// <summary>What a fashion's levels took, rows 1 to its level of b_1_fashion_levelup_tb: the silver
        /// (Numb2) and the fashion essences (Numb1), which the furnace gives back as 精炼石 (20062).</summary>
        static (int silver, int stones) FashionLevels(JsonObject f)
        {
            List<int[]> rows = Combat.Rows("b_1_fashion_levelup_tb").Select(x => x.Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .Where(x => x[0] <= f.I("lv", 1)).ToList();
            return (rows.Sum(x => x[4]), rows.Sum(x => x[3]));
        }

        /// <summary>"a" fashion uid, not worn, above level 0: back to level 0 for 20 gold a level, its levels'
        /// silver and 精炼石 given back. Reply "a" silver, "b" 精炼石; the gold and the gains are pushed.</summary>
        static JsonNode FashionReborn(Req r)
        {
            JsonObject role = r.Role;
            JsonObject f = role?.Objs("fashions").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (f == null) return r.Fail(NotFound, "时装不存在");
            if (f.I("on") != 0) return r.Fail(Worn, "穿戴中的时装不能重生");
            if (f.I("lv", 1) <= 0) return r.Fail(NotUsable, "该时装无需重生");
            int gold = 20 * f.I("lv", 1);
            if (role.I("gold") < gold) return r.Fail(NoGold, "元宝不足");
            (int silver, int stones) = FashionLevels(f);
            f["lv"] = 0;
            Give(r, role, new[] { (24001, silver), (20062, stones) }, new JsonArray(AddRole(role, "gold", -gold)));
            return J.O("a", silver, "b", stones);
        }

        /// <summary>"a" fashion uids joined with "_", none worn: they are broken down, each giving its levels'
        /// silver and 精炼石 (as a rebirth) and a 精炼石 a star (b_1_fashion_attr_tb Stars).
        /// Reply "a" silver, "b" 精炼石; the gains are pushed.</summary>
        static JsonNode FashionResolve(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            List<JsonObject> items = new List<JsonObject>();
            foreach (string s in r.A("a").Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject f = role.Objs("fashions").FirstOrDefault(o => o.S("uid") == s.Trim());
                if (f == null || items.Contains(f)) return r.Fail(NotFound, "时装不存在");
                if (f.I("on") != 0) return r.Fail(Worn, "穿戴中的时装不能炼化");
                items.Add(f);
            }
            if (items.Count == 0) return r.Fail(NotFound, "请先添加要炼化的物品");
            int silver = 0, stones = 0;
            foreach (JsonObject f in items)
            {
                (int s, int n) = FashionLevels(f);
                silver += s;
                stones += n + int.Parse(Combat.Row("b_1_fashion_attr_tb", f.S("id"))?[19] ?? "0", CultureInfo.InvariantCulture);
                role.Arr("fashions").Remove(f);
            }
            Give(r, role, new[] { (24001, silver), (20062, stones) }, new JsonArray());
            return J.O("a", silver, "b", stones);
        }

        /// <summary>Five more places in the bag under the role key (size until expanded: size0) for gold:
        /// 25 for the first five above size1 (30; the fragment bag 50) and for a bag smaller than that, 25 more
        /// for each five after, as the client's prompts say. Empty reply; the gold is pushed.</summary>
        static JsonNode Expand(Req r, string key, int size0, int size1)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            int size = role.I(key, size0), cost = Math.Max(25, (size - size1) / 5 * 25 + 25);
            if (role.I("gold") < cost) return r.Fail(NoGold, "元宝不足");
            role[key] = size + 5;
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "gold", -cost)));
            return null;
        }

        /// <summary>"a" equipment fragment uid (the role's "chips", b_props_tb rows): 5 of it (three stars or
        /// fewer, its Quality) or 10 combine into its FinishedProductID, a new piece or treasure of the role,
        /// pushed, as are the fragments left (G_EQUIPMENT_SD_UPDATE "a" uid, "b" id, "c" number, 0 when none). Empty reply.</summary>
        static JsonNode Mix(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject chip = role.Objs("chips").FirstOrDefault(x => x.I("uid") == r.N("a"));
            string[] row = chip == null ? null : Combat.Row("b_props_tb", chip.S("id"));
            int product = row == null ? 0 : int.Parse(row[11], CultureInfo.InvariantCulture), need = row != null && int.Parse(row[3], CultureInfo.InvariantCulture) <= 3 ? 5 : 10;
            if (r.State.Catalog("equipment", product) == null) return r.Fail(NotFound, "碎片不存在");
            if (chip.I("num") < need) return r.Fail(NotEnough, "碎片数量不足");
            chip["num"] = chip.I("num") - need;
            if (chip.I("num") <= 0) role.Arr("chips").Remove(chip);
            r.Conn?.Push((SERVERMESSAGE.G_EQUIPMENT_SD_UPDATE, new JsonArray(J.O("a", chip.I("uid"), "b", chip.I("id"), "c", chip.I("num")))));
            Vip.Grant(r, role, new[] { (product, 1) });
            return null;
        }

        const int WashStone = 20013;
        static readonly Random Dice = new Random();

        /// <summary>"b" equipment uid (four stars or more), "c" way (1: 2 stones and 3000 silver a roll; 2: a
        /// stone; 3: a stone and 5 gold), "d" rolls. Each roll draws every bonus between 0 and its limit
        /// (ways 2 and 3 keep the better of two draws); the best roll in total is kept as the new values.
        /// Reply "a".."f": new value minus kept value, as the client shows them; silver and gold are pushed.</summary>
        static JsonNode Wash(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject e = role.Objs("equipment").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (e == null) return r.Fail(NotFound, "装备不存在");
            int way = r.N("c"), rolls = Math.Max(1, r.N("d")), lv = e.I("lv");
            string place = Place(r, e).ToString(CultureInfo.InvariantCulture), star = (Tables(r)["equipStar"]?.I(e.S("id")) ?? 1).ToString(CultureInfo.InvariantCulture);
            string[] row = Combat.Rows("b_equipment_sophistication_tb").FirstOrDefault(x => x[0] == place && x[1] == star
                && int.Parse(x[2], CultureInfo.InvariantCulture) <= lv && lv <= int.Parse(x[3], CultureInfo.InvariantCulture));
            if (row == null || way < 1 || way > 3) return r.Fail(NotUsable, "该装备无法洗练");
            int stones = (way == 1 ? 2 : 1) * rolls, silver = way == 1 ? 3000 * rolls : 0, gold = way == 3 ? 5 * rolls : 0;
            JsonObject stack = role.Objs("props").FirstOrDefault(p => p.I("id") == WashStone && p.I("num", 1) >= stones);
            if (stack == null) return r.Fail(NotEnough, "洗练石不足");
            if (role.I("silver") < silver) return r.Fail(NoSilver, "铜币不足");
            if (role.I("gold") < gold) return r.Fail(NoSilver, "元宝不足");
            int[] best = null;
            for (int i = 0; i < rolls; i++)
            {
                int[] roll = Enumerable.Range(4, 6).Select(k => Draw(int.Parse(row[k], CultureInfo.InvariantCulture), way > 1)).ToArray();
                if (best == null || roll.Sum() > best.Sum()) best = roll;
            }
            JsonObject wash = e["wash"] as JsonObject ?? new JsonObject();
            e["wash"] = wash;
            for (int k = 0; k < 6; k++) wash["nopqrs"[k].ToString()] = best[k] - wash.I("hijklm"[k].ToString());
            e["washType"] = rolls;
            Take(role, stack, stones);
            JsonArray values = new JsonArray();
            if (silver > 0) values.Add(AddRole(role, "silver", -silver));
            if (gold > 0) values.Add(AddRole(role, "gold", -gold));
            // The client takes the stones from its bag itself.
            Push(r, new JsonArray(), values);
            return J.O("a", wash.I("n"), "b", wash.I("o"), "c", wash.I("p"), "d", wash.I("q"), "e", wash.I("r"), "f", wash.I("s"));
        }

        static int Draw(int limit, bool better)
        {
            lock (Dice)
            {
                int v = Dice.Next(limit + 1);
                return better ? Math.Max(v, Dice.Next(limit + 1)) : v;
            }
        }

        /// <summary>uid under key: the rolled values are kept (added to the kept ones) or dropped. Empty reply.</summary>
        static JsonNode WashEnd(Req r, string key, bool keep)
        {
            JsonObject e = r.Role?.Objs("equipment").FirstOrDefault(x => x.I("uid") == r.N(key));
            if (e == null) return r.Fail(NotFound, "装备不存在");
            if (e.I("washType") == 0 || !(e["wash"] is JsonObject wash)) return r.Fail(NotFound, "没有洗练结果");
            for (int k = 0; k < 6; k++)
            {
                string now = "hijklm"[k].ToString(), add = "nopqrs"[k].ToString();
                if (keep) wash[now] = wash.I(now) + wash.I(add);
                wash[add] = 0;
            }
            e["washType"] = 0;
            return null;
        }

        /// <summary>"a" fashion uid: worn ("on" 1), the one worn before taken off. Empty reply.</summary>
        static JsonNode FashionWear(Req r)
        {
            JsonObject role = r.Role;
            JsonObject f = role?.Objs("fashions").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (f == null) return r.Fail(NotFound, "时装不存在");
            foreach (JsonObject x in role.Objs("fashions")) x["on"] = x == f ? 1 : 0;
            return null;
        }

        /// <summary>"a" fashion uid: one level up for the seed's "fashionLevelUp" (reaching level L takes
        /// L x "itemPerLevel" of prop "item" and L x "silverPerLevel" silver, as row L of
        /// b_1_fashion_levelup_tb), up to "maxLevel". Reply "a" the new level; the prop and silver are pushed.</summary>
        static JsonNode FashionLevelUp(Req r)
        {
            JsonObject role = r.Role;
            JsonObject f = role?.Objs("fashions").FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (f == null) return r.Fail(NotFound, "时装不存在");
            JsonNode t = Tables(r)["fashionLevelUp"] ?? new JsonObject();
            int lv = f.I("lv", 1);
            if (lv >= t.I("maxLevel", 5)) return r.Fail(MaxLevel, "时装等级已达上限");
            int itemId = t.I("item", 20004), items = t.I("itemPerLevel", 5) * (lv + 1), silver = t.I("silverPerLevel", 10000) * (lv + 1);
            JsonObject stack = role.Objs("props").FirstOrDefault(p => p.I("id") == itemId && p.I("num", 1) >= items);
            if (stack == null) return r.Fail(NotEnough, "材料不足");
            if (role.I("silver") < silver) return r.Fail(NoSilver, "铜币不足");
            Take(role, stack, items);
            f["lv"] = lv + 1;
            Push(r, new JsonArray(J.O("a", stack.I("uid"), "b", itemId, "c", stack.I("num"))), new JsonArray(AddRole(role, "silver", -silver)));
            return J.O("a", lv + 1);
        }

        /// <summary>"b" equipment uid: one level up for silver (the seed's "strengthenPay" for the
        /// equipment's star, times its level), up to twice the role's level. Reply "a" new level, "b" levels gained.</summary>
        static JsonNode Strengthen(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject e = role.Objs("equipment").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (e == null) return r.Fail(NotFound, "装备不存在");
            int lv = e.I("lv");
            if (lv >= role.I("level", 1) * 2) return r.Fail(MaxLevel, "装备等级已达上限");
            int cost = StrengthenCost(r.State, e, lv);
            if (role.I("silver") < cost) return r.Fail(NoSilver, "铜币不足");
            e["lv"] = lv + 1;
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", -cost)));
            return J.O("a", lv + 1, "b", 1);
        }
    }
}
