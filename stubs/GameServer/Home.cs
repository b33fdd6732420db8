// Stands in for the game's servers: the home screen's settings (gift codes, the notice and guide pages), the role's daily sign-in and its level-up.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Home
    {
        public const int CodeUnknown = 1, CodeUsed = 2, SignedAlready = 1, SignNotYet = 2;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_PACKAGECON_INIT] = GiftCode;
            // Sign-in (HRLogicRwardCenter): "a" is "day-flag_..." for days 1-7, flag 1 signed, 2 the
            // day that can be signed today, 0 later; this takes over Game.cs's init, which had no 2.
            t[SERVERMESSAGE.G_REGISTRATION_INIT] = r => WithRole(r, role => J.O("a", string.Join("_", Enumerable.Range(1, 7)
                .Select(d => d + "-" + (d <= role.I("signDays") ? 1 : d == role.I("signDays") + 1 && !SignedToday(role) ? 2 : 0)))));
            t[SERVERMESSAGE.G_REGISTRATION_CLICK] = r => WithRole(r, role => SignIn(r, role));
            t[SERVERMESSAGE.G_ROLE_BROADCAST_DATA] = r => WithRole(r, role => Broadcasts(r, role));
            // The pages the notice and settings screens open in the device's web view (their URL is the
            // announcement server's, "a" the activity type): the state's "notices" and "raiders" lines.
            t[SERVERMESSAGE.G_SYSTEM_ANNOUNCEMENT] = r => J.A(r.State.Root.Arr("notices").Select(n => (JsonNode)J.O("a", n.ToString())));
            t[SERVERMESSAGE.G_SYSTEM_RAIDERS] = r => J.A(r.State.Root.Arr("raiders").Select(n => (JsonNode)J.O("a", n.ToString())));
        }

        static bool SignedToday(JsonObject role) =>
            role.S("signed").StartsWith(System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>Signs day "a": only the day after the last one signed, once a day (the same
        /// "signed" date G_REGISTRATION_CAN reads).</summary>
        static JsonNode SignIn(Req r, JsonObject role)
        {
            if (SignedToday(role)) return r.Fail(SignedAlready, "今日已签到");
            if (r.N("a") != role.I("signDays") + 1 || r.N("a") > 7) return r.Fail(SignNotYet, "还不能签到");
            role["signDays"] = role.I("signDays") + 1;
            role["signed"] = J.Now();
            return null;
        }

        /// <summary>The broadcast line (HRLogicRole polls it): the lines of the state's "broadcasts"
        /// the role hasn't had yet ({"a" type, "b" text}); none new: code 1, and the client scrolls
        /// its own lines.</summary>
        static JsonNode Broadcasts(Req r, JsonObject role)
        {
            List<JsonObject> all = r.State.Root.Objs("broadcasts").ToList();
            int seen = role.I("broadcastsSeen");
            if (seen >= all.Count) return r.Fail(1, "");
            role["broadcastsSeen"] = all.Count;
            return J.A(all.Skip(seen).Select(b => (JsonNode)J.O("a", b.I("type", 1), "b", b.S("text"))));
        }

        /// <summary>The role's level rises while its experience (kept within the level) reaches the next
        /// level's NeedExp (b_role_uplevel_tb); each level reached adds its row's GoldAdd gold and PatiAdd
        /// breath (pati), as HRSceneRoleUpLevel shows them. The experience entry of values (pushed as
        /// G_ROLE_DATA_UPDATE) gets the experience left; the level (ROLEDATATYPE 0), gold and pati are added. Returns values.</summary>
        public static JsonArray LevelUp(JsonObject role, JsonArray values)
        {
            if (role == null) return values;
            int old = role.I("level", 1), level = old, exp = role.I("exp"), gold = 0, pati = 0;
            for (string[] next = Combat.Row("b_role_uplevel_tb", (level + 1).ToString()); next != null && exp >= int.Parse(next[1]);
                next = Combat.Row("b_role_uplevel_tb", (level + 1).ToString()))
            {
                exp -= int.Parse(next[1]);
                level++;
                gold += int.Parse(next[2]);
                pati += int.Parse(next[3]);
            }
            if (level == old) return values;
            role["exp"] = exp;
            role["level"] = level;
            role["gold"] = role.I("gold") + gold;
            role["pati"] = role.I("pati") + pati;
            foreach (JsonObject e in values.OfType<JsonObject>().Where(e => e.I("a") == 1)) e["b"] = J.V(exp);
            values.Add(J.O("a", 0, "b", level, "c", level - old));
            values.Add(J.O("a", 4, "b", role.I("gold"), "c", gold));
            values.Add(J.O("a", 3, "b", role.I("pati"), "c", pati));
            return values;
        }

        /// <summary>A gift code ("a"): the seed's "giftCodes" map a code to its rewards
        /// ("id-num_id-num"), each code once a role; the reply's "b" lists the rewards.</summary>
        static JsonNode GiftCode(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string code = r.A("a").Trim();
            string rewards = r.State.Root["giftCodes"]?[code]?.ToString();
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(rewards)) return r.Fail(CodeUnknown, "兑换码无效");
            if (role.Arr("giftCodes").Any(c => c.ToString() == code)) return r.Fail(CodeUsed, "兑换码已使用");
            role.Arr("giftCodes").Add(code);
            Vip.Grant(r, role, rewards.Split('_').Select(x => x.Split('-')).Select(x => (int.Parse(x[0]), int.Parse(x[1]))));
            return J.O("a", code, "b", rewards);
        }
    }
}
