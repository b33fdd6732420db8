// Stands in for the game's servers: the novice guide's first copy. A new role's first pass is played from the
// client's table (base_newhandcombat_tb); its waves that carry GetReward ask G_COMBAT_BEGIN with "e" 6
// (COMBATTYPE.Player) and "c" that wave (b_duplicate_location_tb), and the guided fight is won.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Guide
    {
        const int GuidedFight = 6;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            Handler begin = t[SERVERMESSAGE.G_COMBAT_BEGIN];
            t[SERVERMESSAGE.G_COMBAT_BEGIN] = r => r.N("e") == GuidedFight ? FirstCopy(r) : begin(r);
        }

        /// <summary>"c" the wave, "f" duplicate, "g" pass, "h" difficulty: only a pass not fought yet (the
        /// guide's first). The win costs the pass's vigor, uses one of its times, gives its stars, exp,
        /// silver and first goods (pushed) as a campaign win does. Reply as G_COMBAT_BEGIN's, "b" 0 rows
        /// (the client plays the wave from its table).</summary>
        static JsonNode FirstCopy(Req r)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            string[] wave = Combat.Row("b_duplicate_location_tb", r.A("c"));
            string[] pass = Combat.Row("b_duplicate_pass_tb", r.A("g"));
            if (wave == null || pass == null || wave[1] != pass[0] || pass[1] != r.A("f") || wave[2] != r.A("h"))
                return r.Fail(Combat.NoStage, "关卡不存在");
            if (role.Objs("duplicates").Any(d => d.S("pass") == pass[0])) return r.Fail(Combat.NoStage, "关卡不存在");
            int consume = Combat.Int(pass[3]), exp = consume * 10, silver = consume * 100;
            role.Arr("duplicates").Add(J.O("dup", Combat.Int(pass[1]), "pass", Combat.Int(pass[0]), "stars", Combat.Int(wave[2]), "times", Combat.Int(pass[4]) - 1));
            JsonArray values = new JsonArray(Bag.AddRole(role, "phy", -consume), Bag.AddRole(role, "exp", exp), Bag.AddRole(role, "silver", silver));
            JsonArray goods = new JsonArray(), props = new JsonArray();
            foreach (int g in pass[6].Split(',').Select(Combat.Int).Where(g => g > 0).Take(1))
            {
                goods.Add(J.O("a", 0, "b", g, "c", 1));
                props.Add(Bag.AddProp(role, g, 1));
            }
            Bag.Push(r, props, Home.LevelUp(role, values));

            JsonArray cards = new JsonArray();
            foreach (JsonObject g in role.Objs("generals").Where(g => g.I("pos") is >= 1 and <= 6))
                cards.Add(J.O("a", g.I("pos"), "b", 1, "c", 1000, "d", 0, "e", g.I("id"), "g", g.I("uid"), "h", 1, "i", g.I("star", 1), "j", role.I("sex"), "k", 0));
            for (int i = 0; i < 6; i++)
            {
                string[] m = Combat.Row("b_monster_attr_tb", wave[7 + i]);
                if (m != null) cards.Add(J.O("a", i + 1, "b", 2, "c", Combat.Int(m[5]), "d", 0, "e", Combat.Int(m[0]), "g", Combat.Int(m[0]), "h", 1, "i", Combat.Int(m[3]), "j", 0, "k", 0));
            }
            return J.O("a", cards, "b", 0, "c", 10, "d", 0, "e", goods.Count, "f", 0, "g", exp, "i", 0,
                "j", Game.Fight(r.State, role), "k", 0, "l", silver, "n", 1, "o", 0, "h", goods);
        }
    }
}
