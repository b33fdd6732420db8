// Stands in for the game's servers: the home screen's settings (gift codes) and the role's daily sign-in.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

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
        }

        static JsonNode WithRole(Req r, System.Func<JsonObject, JsonNode> f)
        {
            JsonObject role = r.Role;
            return role == null ? r.Fail(1, "角色未登录") : f(role);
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
