// Stands in for the game's servers: the bag (props, treasures) and equipment actions of HRLogicBag and
// HRLogicEquipment and the wearing of HRLogicArray: use and sell props, sell treasures and equipment,
// strengthen equipment and treasures, wear and take off; fashion (HRLogicFashion): wear, level up.
// Tables of the seed's "bag" section: "use" (what using one of a prop gives), "pairs" (props used
// together, one of each), "value" (sell price), "strengthenPay" (silver per level by equipment star),
// "equipStar", "treasureExp" (experience a treasure gives when eaten), "fashionLevelUp".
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
        public const int NotFound = 1, NotEnough = 2, NotUsable = 3, NoSilver = 4, Worn = 5, MaxLevel = 6;

        /// <summary>ROLEDATATYPE of the client (G_ROLE_DATA_UPDATE "a") for the role keys that rewards change.</summary>
        static readonly Dictionary<string, int> RoleTypes = new Dictionary<string, int>
        {
            { "exp", 1 }, { "phy", 2 }, { "pati", 3 }, { "gold", 4 }, { "silver", 5 }, { "generSoul", 6 }, { "jadeSoul", 7 }, { "popular", 8 },
        };

        /// <summary>Currency props (b_props_tb type 6): the role key each one adds to.</summary>
        static readonly Dictionary<int, string> Currencies = new Dictionary<int, string>
        {
            { 24001, "silver" }, { 24002, "gold" }, { 24003, "generSoul" }, { 24004, "phy" }, { 24005, "exp" }, { 24006, "popular" },
        };

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_PROPS_USE] = Use;
            t[SERVERMESSAGE.G_PROPS_SELL] = r => Sell(r, "props", r.A("a"), (role, p) => PropValue(r, p.I("id")) * p.I("num", 1));
            t[SERVERMESSAGE.G_TREASURE_SELL] = r => Sell(r, "treasures", r.A("a"), (role, x) => r.State.Catalog("equipment", x.I("id")).I("value"));
            // Equipment: what the list showed ("g" of G_EQUIPMENT_BAG_INIT, value x (1 + level)) plus the value.
            t[SERVERMESSAGE.G_EQUIPMENT_SELL] = r => Sell(r, "equipment", r.A("b"), (role, e) => r.State.Catalog("equipment", e.I("id")).I("value") * (2 + e.I("lv")));
            t[SERVERMESSAGE.G_EQUIPMENT_STRENG] = Strengthen;
            t[SERVERMESSAGE.G_EQUIPMENT_AU_STRENG] = StrengthenAll;
            t[SERVERMESSAGE.G_TREASURE_STRENG] = TreasureStrengthen;
            t[SERVERMESSAGE.G_EQUIPMENT_CHANGE] = r => Wear(r, "equipment");
            t[SERVERMESSAGE.G_TREASURE_CHANGE] = r => Wear(r, "treasures");
            t[SERVERMESSAGE.G_EQUIPMENT_OFF] = r => TakeOff(r, "equipment");
            t[SERVERMESSAGE.G_TREASURE_OFF] = r => TakeOff(r, "treasures");
            t[SERVERMESSAGE.G_FASHION_TOBODY] = FashionWear;
            t[SERVERMESSAGE.G_FASHION_LEVELUP] = FashionLevelUp;
        }

        static JsonNode Tables(Req r) => r.State.Root["bag"] ?? new JsonObject();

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
        static JsonObject AddProp(JsonObject role, int id, int num)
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

        /// <summary>Adds delta to a role value and returns its G_ROLE_DATA_UPDATE entry.</summary>
        static JsonObject AddRole(JsonObject role, string key, int delta)
        {
            role[key] = role.I(key) + delta;
            return J.O("a", RoleTypes[key], "b", role.I(key), "c", delta);
        }

        static void Push(Req r, JsonArray props, JsonArray values)
        {
            if (r.Conn == null) return;
            List<(SERVERMESSAGE, JsonNode)> items = new List<(SERVERMESSAGE, JsonNode)>();
            if (props.Count > 0) items.Add((SERVERMESSAGE.G_PROPS_UPDATE, props));
            if (values.Count > 0) items.Add((SERVERMESSAGE.G_ROLE_DATA_UPDATE, values));
            if (items.Count > 0) r.Conn.Push(items.ToArray());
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

        /// <summary>"a" item uid, "b" line-up slot (1..): worn there ("on"), replacing what was worn
        /// in the same place at that slot. Empty reply.</summary>
        static JsonNode Wear(Req r, string list)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject item = role.Objs(list).FirstOrDefault(x => x.I("uid") == r.N("a"));
            if (item == null) return r.Fail(NotFound, "物品不存在");
            int slot = r.N("b");
            if (slot < 1 || !role.Objs("generals").Any(g => g.I("pos") == slot)) return r.Fail(NotFound, "该位置没有武将");
            foreach (JsonObject worn in role.Objs(list).Where(x => x.I("on") == slot && Place(r, x) == Place(r, item)).ToList()) worn["on"] = 0;
            item["on"] = slot;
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
        static int StrengthenCost(Req r, JsonObject e, int lv)
        {
            string star = (Tables(r)["equipStar"]?.I(e.S("id")) ?? 2).ToString(CultureInfo.InvariantCulture);
            return (Tables(r)["strengthenPay"]?.I(star) ?? 100) * Math.Max(1, lv);
        }

        /// <summary>"b" equipment uid: level after level while the silver lasts, at most 5 and up to the
        /// cap. Reply {"a": [{"a" level reached, "b" levels gained}], "b" silver spent}.</summary>
        static JsonNode StrengthenAll(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject e = role.Objs("equipment").FirstOrDefault(x => x.I("uid") == r.N("b"));
            if (e == null) return r.Fail(NotFound, "装备不存在");
            if (e.I("lv") >= role.I("level", 1) * 2) return r.Fail(MaxLevel, "装备等级已达上限");
            if (role.I("silver") < StrengthenCost(r, e, e.I("lv"))) return r.Fail(NoSilver, "铜币不足");
            JsonArray steps = new JsonArray();
            int spent = 0;
            for (int i = 0; i < 5 && e.I("lv") < role.I("level", 1) * 2; i++)
            {
                int cost = StrengthenCost(r, e, e.I("lv"));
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
            int cost = StrengthenCost(r, e, lv);
            if (role.I("silver") < cost) return r.Fail(NoSilver, "铜币不足");
            e["lv"] = lv + 1;
            Push(r, new JsonArray(), new JsonArray(AddRole(role, "silver", -cost)));
            return J.O("a", lv + 1, "b", 1);
        }
    }
}
