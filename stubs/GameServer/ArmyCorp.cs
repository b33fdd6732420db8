// Stands in for the game's servers: army corps (list, search, apply, create, the own corps' data, buildings, temple, log, management, the corps duplicate's teams, invitations, their order and the team's fight).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class ArmyCorp
    {
        const int PageSize = 10;
        /// <summary>Creating costs 500000 silver ("a" 1) or 500 gold ("a" 2) and needs level 20.</summary>
        const int SilverCost = 500000, GoldCost = 500, OpenLevel = 20;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            t[SERVERMESSAGE.G_ARMY_INIT] = R(Init);
            // List page "a" (1-based): "a" the page's corps, "b" the corps the role applied to, "c" how many corps.
            t[SERVERMESSAGE.G_ARMY_LIST] = R((r, role) => J.O("a", Page(r, Ranked(r.State), r.N("a")),
                "b", J.A(Ranked(r.State).Where(c => c.Has("applies", role.L("id"))).Select(c => (JsonNode)Entry(r, c))),
                "c", Corps(r.State).Count()));
            // Search "a" part of the name, page "b": "a" the page's matches, "b" how many match.
            t[SERVERMESSAGE.G_ARMY_SEARCH] = R((r, role) =>
            {
                List<JsonObject> found = Ranked(r.State).Where(c => c.S("name").Contains(r.A("a"))).ToList();
                return J.O("a", Page(r, found, r.N("b")), "b", found.Count);
            });
            t[SERVERMESSAGE.G_ARMY_APPLY] = R(Apply);
            t[SERVERMESSAGE.G_ARMY_CANCEL] = R((r, role) =>
            {
                JsonObject corp = ById(r.State, r.N("a"));
                if (corp == null || !corp.Has("applies", role.L("id"))) return r.Fail(1, "没有申请该军团");
                Remove(corp.Arr("applies"), role.L("id"));
                return null;
            });
            t[SERVERMESSAGE.G_ARMY_CREATE] = R(Create);
            // Construction hall: the corps' last five builds, "a" role id, "b" name, "c" construction.
            t[SERVERMESSAGE.G_ARMY_HALL_INIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.A(corp.Objs("builds").Reverse().Take(5).Reverse().Select(b => (JsonNode)J.O("a", b.L("id"), "b", b.S("name"), "c", b.I("c"))));
            });
            t[SERVERMESSAGE.G_ARMY_CONSTRUCT] = R(Construct);
            // Members: "a" [{"a" id, "b" name, "c" level, "d" fight, "e" 0 online / 1 offline, "f" rank,
            // "g" contribution, "h" post, "i" inscription, "j" 1 when built today, "k" joined, "l" seconds offline, "m" seconds since the last build (0 if none), "n" sex, "o" star}].
            t[SERVERMESSAGE.G_ARMY_MEMBER_LIST] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                List<JsonObject> members = Members(r.State, corp).OrderByDescending(m => m.I("corpPost")).ThenByDescending(m => m.I("legionContr")).ToList();
                return J.O("a", J.A(members.Select((m, i) =>
                {
                    bool online = r.Host.Sessions.Keys.Any(x => x.RoleId == m.L("id"));
                    DateTime.TryParse(m.S("lastLogin"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime last);
                    bool built = DateTime.TryParse(m.S("corpBuilt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime build);
                    return (JsonNode)J.O("a", m.L("id"), "b", m.S("name"), "c", m.I("level", 1), "d", Game.Fight(r.State, m), "e", online ? 0 : 1,
                        "f", i + 1, "g", m.I("legionContr"), "h", m.I("corpPost"), "i", 0, "j", m.S("corpBuildDay") == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ? 1 : 0, "k", m.S("corpJoined", corp.S("created")),
                        "l", online ? 0 : (long)Math.Max(0, (DateTime.Now - last).TotalSeconds), "m", built ? (long)Math.Max(0, (DateTime.Now - build).TotalSeconds) : 0, "n", m.I("sex", 1), "o", Star(m));
                })));
            });
            // Applications to the role's corps: [{"a" id, "b" level, "c" applied, "d" name, "e" fight, "f" rank, "g" sex, "h" star}].
            t[SERVERMESSAGE.G_ARMY_APPLY_LIST] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.A(corp.Arr("applies").Select(v => long.TryParse(v.ToString(), out long id) ? r.State.RoleById(id) : null).Where(x => x != null)
                    .Select((m, i) => (JsonNode)J.O("a", m.L("id"), "b", m.I("level", 1), "c", J.Now(), "d", m.S("name"), "e", Game.Fight(r.State, m),
                        "f", i + 1, "g", m.I("sex", 1), "h", Star(m))));
            });
            t[SERVERMESSAGE.G_ARMY_AGREE_APPLY] = R((r, role) => Answer(r, role, true));
            // Note board, newest first, page "a" (1-based): "a" the page ("a" id, "b" name, "c" level, "d" sex,
            // "e" star, "f" post, "g" text, "h" time, "i" VIP), "b" how many, "c" notes the role has left today.
            t[SERVERMESSAGE.G_ARMY_MESSAGE_INIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                List<JsonObject> notes = corp.Objs("notes").Reverse().ToList();
                return J.O("a", J.A(notes.Skip(Math.Max(0, r.N("a") - 1) * PageSize).Take(PageSize).Select(n =>
                {
                    JsonObject from = r.State.RoleById(n.L("from")) ?? new JsonObject();
                    return (JsonNode)J.O("a", n.L("from"), "b", from.S("name"), "c", from.I("level", 1), "d", from.I("sex", 1), "e", Star(from),
                        "f", from.I("corpPost"), "g", n.S("text"), "h", n.S("time"), "i", from.I("vip"));
                })), "b", notes.Count, "c", NotesLeft(role));
            });
            // A note "a" (not empty, at most NotesPerDay a day): replies "a" the notes left today.
            t[SERVERMESSAGE.G_ARMY_MESSAGE] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                if (r.A("a").Trim().Length == 0) return r.Fail(2, "留言不能为空");
                if (NotesLeft(role) < 1) return r.Fail(3, "今日留言次数已用完");
                role["corpNotes"] = role.I("corpNotes") + 1;
                corp.Arr("notes").Add(J.O("from", role.L("id"), "text", r.A("a"), "time", J.Now()));
                return J.O("a", NotesLeft(role));
            });
            // Corps shop (today's stock for the role): "a" treasures ("a" stock id, "b" "id_count", "c" left),
            // "b" goods "id-count-left" by '_', "c" seconds to the next refresh (midnight).
            t[SERVERMESSAGE.G_ARMY_SHOP_INIT] = R((r, role) =>
            {
                if (Own(r.State, role) == null) return r.Fail(1, "你还没有加入军团");
                return J.O("a", J.A(Treasures.Select((x, i) => (JsonNode)J.O("a", i + 1, "b", x.id + "_" + x.num, "c", Left(role, x.id + "_" + x.num, 1)))),
                    "b", string.Join("_", Goods.Select(x => x.id + "-" + x.num + "-" + Left(role, x.id + "_" + x.num, x.stock))),
                    "c", (int)(DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds);
            });
            // Treasure "a" stock id / goods "a" "id_count": paid in contribution (pushed), one of the
            // day's stock used, the item to the bag; replies "a" the item, "b" the count.
            t[SERVERMESSAGE.G_ARMY_SHOP_BUY_TRE] = R((r, role) =>
            {
                int i = r.N("a") - 1;
                if (i < 0 || i >= Treasures.Length) return r.Fail(2, "商品不存在");
                return Buy(r, role, Treasures[i].id, Treasures[i].num, Treasures[i].cost, 1, 0);
            });
            t[SERVERMESSAGE.G_ARMY_SHOP_BUY_PRO] = R((r, role) =>
            {
                var g = Goods.FirstOrDefault(x => x.id + "_" + x.num == r.A("a"));
                if (g.id == 0) return r.Fail(2, "商品不存在");
                return Buy(r, role, g.id, g.num, g.cost, g.stock, g.level);
            });
            // Leaving: not the head; the role waits 12 hours before joining again.
            t[SERVERMESSAGE.G_ARMY_LEAVE] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                if (role.I("corpPost") == 2) return r.Fail(2, "团长不能退出军团");
                Remove(corp.Arr("members"), role.L("id"));
                Log(corp, role, role.S("name") + "_离开了军团-");
                role["corp"] = 0;
                role["corpPost"] = 0;
                role["corpCdUntil"] = DateTimeOffset.Now.ToUnixTimeSeconds() + 43200;
                return null;
            });
            t[SERVERMESSAGE.G_ARMY_REF_APPLY] = R((r, role) => Answer(r, role, false));
            // Notice ("a" the text): head and deputies only.
            t[SERVERMESSAGE.G_ARMY_MODIFY_NOTICE] = R((r, role) => Edit(r, role, "notice"));
            t[SERVERMESSAGE.G_ARMY_MODIFY_MANIF] = R((r, role) => Edit(r, role, "manifesto"));
            t[SERVERMESSAGE.G_ARMY_BUILD_UP] = R(UpLevel);
            // Temple (also asked at login): "a" visits left to the role today, "b" 1 when it has visited
            // today or has no corps.
            t[SERVERMESSAGE.G_ARMY_TEMPLE_INIT] = R((r, role) =>
            {
                if (Own(r.State, role) == null) return J.O("a", 0, "b", 1);
                bool visited = role.S("corpVisitDay") == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return J.O("a", visited ? 0 : 1, "b", visited ? 1 : 0);
            });
            t[SERVERMESSAGE.G_ARMY_TEMPLE_PAY] = R(Visit);
            // Corps log, newest first: [{"a" id, "b" level, "c" time, "d" text ('_' opens, '-' closes a white part), "e" sex, "f" star}].
            t[SERVERMESSAGE.G_ARMY_LOG_INIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.A(corp.Objs("logs").Reverse().Take(30).Select(l =>
                {
                    JsonObject who = r.State.RoleById(l.L("id")) ?? new JsonObject();
                    return (JsonNode)J.O("a", l.L("id"), "b", who.I("level", 1), "c", l.S("time"), "d", l.S("text"), "e", who.I("sex", 1), "f", Star(who));
                }));
            });
            // Password "a" new, "b" old: the head only.
            t[SERVERMESSAGE.G_ARMY_MODIFY_PWD] = R((r, role) =>
            {
                JsonObject corp = Head(r, role, r.A("b"));
                if (corp == null) return null;
                corp["password"] = r.A("a");
                return null;
            });
            // Disbanding ("a" password): every member leaves and waits as after leaving; those online are told.
            t[SERVERMESSAGE.G_ARMY_DISBAND] = R((r, role) =>
            {
                JsonObject corp = Head(r, role, r.A("a"));
                if (corp == null) return null;
                foreach (JsonObject m in Members(r.State, corp).ToList())
                {
                    Quit(m);
                    if (m != role) r.Host.Sessions.Keys.FirstOrDefault(x => x.RoleId == m.L("id"))?.Push((SERVERMESSAGE.G_ARMY_DISBAND_UPDATE, J.O()));
                }
                r.State.Root.Arr("corps").Remove(corp);
                return null;
            });
            // Handing over ("a" member, "b" password): the member becomes head, the head a member.
            t[SERVERMESSAGE.G_ARMY_TRANSFER] = R((r, role) =>
            {
                JsonObject corp = Head(r, role, r.A("b"));
                if (corp == null) return null;
                JsonObject who = Member(r, corp, r.Args.L("a"));
                if (who == null || who == role) return r.Fail(6, "该成员不在军团中");
                who["corpPost"] = 2;
                role["corpPost"] = 0;
                corp["head"] = who.L("id");
                Log(corp, who, role.S("name") + "_将军团移交给-" + who.S("name"));
                return null;
            });
            // Appointing a member deputy / a deputy back to member ("a" id): the head only.
            t[SERVERMESSAGE.G_ARMY_POST_UP] = R((r, role) => Post(r, role, 0, 1, "_被任命为副团长-"));
            t[SERVERMESSAGE.G_ARMY_POST_DOWN] = R((r, role) => Post(r, role, 1, 0, "_被免去副团长-"));
            // Expelling "a": only a member of a lower post than the role.
            t[SERVERMESSAGE.G_ARMY_KICKET_OUT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                JsonObject who = Member(r, corp, r.Args.L("a"));
                if (who == null) return r.Fail(2, "该成员不在军团中");
                if (who.I("corpPost") >= role.I("corpPost")) return r.Fail(3, "权限不足");
                Remove(corp.Arr("members"), who.L("id"));
                Quit(who);
                Log(corp, who, who.S("name") + "_被请出了军团-");
                return null;
            });
            // Impeaching the head "a", offline for ImpeachDays: the role takes the head's place.
            t[SERVERMESSAGE.G_ARMY_IMPEACH] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                JsonObject head = Member(r, corp, r.Args.L("a"));
                if (head == null || head.I("corpPost") != 2) return r.Fail(2, "只能弹劾团长");
                DateTime.TryParse(head.S("lastLogin"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime last);
                if (r.Host.Sessions.Keys.Any(x => x.RoleId == head.L("id")) || (DateTime.Now - last).TotalDays < ImpeachDays)
                    return r.Fail(3, "团长离线" + ImpeachDays + "天后才能弹劾");
                head["corpPost"] = 0;
                role["corpPost"] = 2;
                corp["head"] = role.L("id");
                Log(corp, role, role.S("name") + "_弹劾了团长-");
                return null;
            });
            // Refusing every application: head and deputies.
            t[SERVERMESSAGE.G_ARMY_ONEKEY_REF] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null || role.I("corpPost") < 1) return r.Fail(1, "只有团长和副团长可以处理申请");
                corp.Arr("applies").Clear();
                return null;
            });
            // Duplicate ("a" corps id): "a" challenges left today, "b" assists left, "c" the copies
            // [{"CopyID", "State" 135 open / 136 passed / 100 duplicate level too low / 30 the one before not passed, "TeamNum"}].
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_INIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.O("a", Math.Max(0, 1 - DayCount(role, "corpFbDay", "corpFbs")), "b", 2, "c", J.A(Copies.Select(c => (JsonNode)J.O("CopyID", c,
                    "State", corp.Has("fbPassed", c) ? 136 : corp.I("fbLevel") < c ? 100 : c > 1 && !corp.Has("fbPassed", c - 1) ? 30 : 135,
                    "TeamNum", Teams(corp, c).Count()))));
            });
            // The copy "a"'s teams: "a" [{"TeamID", "CreaterName", "CreateTime", "TeamerNum", "Sex", "ArmyName"}].
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_ENTERINSTANCE] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.O("a", J.A(Teams(corp, r.N("a")).Select(tm =>
                {
                    JsonObject leader = r.State.RoleById(tm.L("leader")) ?? new JsonObject();
                    return (JsonNode)J.O("TeamID", tm.I("id"), "CreaterName", leader.S("name"), "CreateTime", tm.S("created"),
                        "TeamerNum", tm.Arr("members").Count, "Sex", leader.I("sex", 1), "ArmyName", corp.S("name"));
                })));
            });
            // Creating a team ("a" corps id, "b" copy) in an open copy, the role in no team: replies "b" copy,
            // "c"/"d" leader id and name, "e" team id, "f" members, "g" corps name, "i" 1 (leader), "j" sex, "k" star.
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_CREATETEAM] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                int copy = r.N("b");
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                if (!Copies.Contains(copy) || corp.I("fbLevel") < copy) return r.Fail(2, "该关卡暂未开放");
                if (TeamOf(corp, role) != null) return r.Fail(3, "你已在队伍中");
                int id = (int)r.State.NextId("teams", 1);
                corp.Arr("teams").Add(J.O("id", id, "copy", copy, "leader", role.L("id"), "members", new JsonArray(role.L("id")), "created", J.Now()));
                return J.O("b", copy, "c", role.L("id"), "d", role.S("name"), "e", id, "f", 1, "g", corp.S("name"), "i", 1, "j", role.I("sex", 1), "k", Star(role));
            });
            // Joining team "b" of copy "c" (not full): replies "a" its members (pushed to the others: "b" team,
            // "c" id, "d" 0 (not leader), "e" place, "f" level, "g" fight, "h" corps, "i" name, "j" members, "k" sex, "m" leader).
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_JOINTEAM] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("b"));
                if (team == null) return r.Fail(1, "队伍不存在");
                if (TeamOf(corp, role) != null) return r.Fail(3, "你已在队伍中");
                if (team.Arr("members").Count >= TeamSize) return r.Fail(4, "队伍已满");
                team.Arr("members").Add(role.L("id"));
                // The team's other members online see the newcomer.
                Func<JsonObject> joined = () => J.O("b", team.I("id"), "c", role.L("id"), "d", 0, "e", team.Arr("members").Count, "f", role.I("level", 1),
                    "g", Game.Fight(r.State, role), "h", corp.S("name"), "i", role.S("name"), "j", team.Arr("members").Count, "k", role.I("sex", 1), "m", team.L("leader"));
                foreach (Session to in r.Host.Sessions.Keys.Where(x => x.RoleId != role.L("id") && team.Has("members", x.RoleId)).ToList())
                    to.Push((SERVERMESSAGE.G_ARMYCORPDUPLICATE_JOINTEAM_UPDATE, joined()));
                return J.O("a", TeamMembers(r, corp, team));
            });
            // A team "a": its members with "TeamerNum".
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_TEAMEREFRESH] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                return team == null ? r.Fail(1, "队伍不存在") : TeamMembers(r, corp, team);
            });
            // The leader disbands team "a"; a member leaves it.
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_DISBANDTEAM] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                if (team == null) return r.Fail(1, "队伍不存在");
                if (team.L("leader") != role.L("id")) return r.Fail(2, "只有队长可以解散队伍");
                corp.Arr("teams").Remove(team);
                return null;
            });
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_LEAVETEAM] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                if (team == null || !team.Has("members", role.L("id")) || team.L("leader") == role.L("id")) return r.Fail(1, "你不在该队伍中");
                Remove(team.Arr("members"), role.L("id"));
                return null;
            });
            // The leader kicks "b" out of team "a" (of copy "c"): pushed to the team online, the leader and the one
            // kicked too (G_ARMYCORPDUPLICATE_KICK_UPDATE "a" the one kicked, "b" team, "c" members left).
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_KICK] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                long who = r.Args.L("b");
                if (team == null) return r.Fail(1, "队伍不存在");
                if (team.L("leader") != role.L("id")) return r.Fail(2, "只有队长可以踢人");
                if (who == role.L("id") || !team.Has("members", who)) return r.Fail(3, "该成员不在队伍中");
                List<Session> to = r.Host.Sessions.Keys.Where(x => team.Has("members", x.RoleId)).ToList();
                Remove(team.Arr("members"), who);
                foreach (Session x in to)
                    x.Push((SERVERMESSAGE.G_ARMYCORPDUPLICATE_KICK_UPDATE, J.O("a", who, "b", team.I("id"), "c", team.Arr("members").Count)));
                return null;
            });
            // Members who may be invited to team "b" of copy "a": the corps' members in no team,
            // "a" [{"RoleID", "RoleName", "RoleLev", "Fight", "ArmyID", "ArmyName", "Sex", "Star"}].
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITEINIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.O("a", J.A(Members(r.State, corp).Where(m => TeamOf(corp, m) == null || m == role).Select(m => (JsonNode)J.O("RoleID", m.L("id"),
                    "RoleName", m.S("name"), "RoleLev", m.I("level", 1), "Fight", Game.Fight(r.State, m), "ArmyID", corp.L("id"), "ArmyName", corp.S("name"),
                    "Sex", m.I("sex", 1), "Star", Star(m)))));
            });
            // Inviting "b" to team "a" of copy "c": the invite is kept for "b" and pushed to it when online.
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITE] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                JsonObject who = corp == null ? null : Member(r, corp, r.Args.L("b"));
                if (team == null || !team.Has("members", role.L("id"))) return r.Fail(1, "队伍不存在");
                if (who == null) return r.Fail(2, "该成员不在军团中");
                who.Arr("corpInvites").Add(team.I("id"));
                Session to = r.Host.Sessions.Keys.FirstOrDefault(x => x.RoleId == who.L("id"));
                to?.Push((SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITE_UPDATE, J.O("a", role.L("id"), "b", role.S("name"), "c", role.I("level", 1),
                    "d", Game.Fight(r.State, role), "e", corp.L("id"), "f", corp.S("name"), "g", team.I("copy"), "h", team.I("id"),
                    "i", team.Arr("members").Count, "j", role.I("sex", 1), "k", Star(role))));
                return null;
            });
            // The teams the role is invited to that are still there: [{"TeamID"}].
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_ACCEPTINVITEINIT] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                if (corp == null) return r.Fail(1, "你还没有加入军团");
                return J.A(role.Arr("corpInvites").Select(v => v.GetValue<int>()).Distinct()
                    .Where(id => corp.Objs("teams").Any(x => x.I("id") == id)).Select(id => (JsonNode)J.O("TeamID", id)));
            });
            // The leader sets the order of team "a": "b" its members' ids joined by "-", the leader first. The new
            // order is pushed to the members online (G_ARMYCORPDUPLICATE_CHANGEPOSITION_UPDATE "a": the members).
            t[SERVERMESSAGE.G_ARMYCORPDUPLICATE_CHANGEPOSITION] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("a"));
                if (team == null) return r.Fail(1, "队伍不存在");
                if (team.L("leader") != role.L("id")) return r.Fail(2, "只有队长可以调整顺序");
                List<long> order = r.A("b").Split('-').Select(x => long.TryParse(x, out long v) ? v : 0).ToList();
                if (order.FirstOrDefault() != role.L("id") || order.Count != team.Arr("members").Count || !order.All(id => team.Has("members", id)))
                    return r.Fail(3, "队伍成员已变化");
                team["members"] = new JsonArray(order.Select(id => (JsonNode)id).ToArray());
                foreach (Session to in r.Host.Sessions.Keys.Where(x => team.Has("members", x.RoleId)).ToList())
                    to.Push((SERVERMESSAGE.G_ARMYCORPDUPLICATE_CHANGEPOSITION_UPDATE, J.O("a", TeamMembers(r, corp, team))));
                return null;
            });
            // The leader starts the copy "d" for full team "c" whose members have a challenge left today: the fight
            // is computed (Combat.People), each member's challenge used and the copy's silver given on a win, the
            // copy passed and the team gone. Reply empty; the fight is pushed to the team's members online
            // (G_MANY_COMBAT_UPDATE): "a" combat id, "b" type, "c"/"d" card rows and a page, "e"/"f" report rows
            // and a page, "h" the team's corps, "i" the copy, "j" 1 won, "k" the monsters, "l" exp, "m" silver, "g" goods.
            t[SERVERMESSAGE.G_MANY_COMBAT_BEGIN] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                JsonObject team = corp?.Objs("teams").FirstOrDefault(x => x.I("id") == r.N("c"));
                if (team == null || team.I("copy") != r.N("d")) return r.Fail(1, "队伍不存在");
                if (team.L("leader") != role.L("id")) return r.Fail(2, "只有队长可以开始战斗");
                List<JsonObject> members = team.Arr("members").Select(v => r.State.RoleById(long.Parse(v.ToString(), CultureInfo.InvariantCulture))).Where(m => m != null).ToList();
                if (members.Count < TeamSize) return r.Fail(4, "队伍人数不足");
                JsonObject tired = members.FirstOrDefault(m => DayCount(m, "corpFbDay", "corpFbs") >= 1);
                if (tired != null) return r.Fail(5, tired.S("name") + "今日挑战次数已用完");
                int id = Combat.People(r.State, members, team.I("copy"), out bool won, out int monsters);
                string[] copy = Combat.Row("b_army_duplicate_tb", team.S("copy"));
                int silver = won && copy != null ? int.Parse(copy[6], CultureInfo.InvariantCulture) : 0;
                string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                foreach (JsonObject m in members)
                {
                    m["corpFbs"] = DayCount(m, "corpFbDay", "corpFbs") + 1;
                    m["corpFbDay"] = today;
                    m["silver"] = m.I("silver") + silver;
                }
                if (won && !corp.Has("fbPassed", team.I("copy"))) corp.Arr("fbPassed").Add(team.I("copy"));
                corp.Arr("teams").Remove(team);
                JsonObject fight = J.O("a", id, "b", r.N("e"), "c", Combat.PeopleRows(id, 0), "d", PageSize, "e", Combat.PeopleRows(id, 1), "f", PageSize,
                    "h", corp.S("name"), "i", team.S("copy"), "j", won ? 1 : 0, "k", monsters, "l", 0, "m", silver, "g", new JsonArray());
                foreach (Session to in r.Host.Sessions.Keys.Where(x => members.Any(m => m.L("id") == x.RoleId)).ToList())
                    to.Push((SERVERMESSAGE.G_MANY_COMBAT_UPDATE, fight.DeepClone()));
                return null;
            });
            // Applications waiting for the role's corps (head and deputies see them).
            t[SERVERMESSAGE.G_ARMY_APPLY_NUM] = R((r, role) =>
            {
                JsonObject corp = Own(r.State, role);
                return J.O("a", corp != null && role.I("corpPost") > 0 ? corp.Arr("applies").Count : 0);
            });
        }

        static IEnumerable<JsonObject> Corps(ServerState st) => st.Root.Objs("corps");

        static JsonObject ById(ServerState st, long id) => Corps(st).FirstOrDefault(c => c.L("id") == id);

        static JsonObject Own(ServerState st, JsonObject role) => role.L("corp") > 0 ? ById(st, role.L("corp")) : null;

        /// <summary>The name of the role's corps, or "".</summary>
        public static string CorpName(ServerState st, JsonObject role) => Own(st, role)?.S("name") ?? "";

        /// <summary>Corps by level, then construction, then age.</summary>
        static List<JsonObject> Ranked(ServerState st) =>
            Corps(st).OrderByDescending(c => c.I("level", 1)).ThenByDescending(c => c.I("build")).ThenBy(c => c.L("id")).ToList();

        static void Remove(JsonArray a, long id)
        {
            foreach (JsonNode v in a.Where(v => v.ToString() == id.ToString(CultureInfo.InvariantCulture)).ToList()) a.Remove(v);
        }

        static JsonArray Page(Req r, List<JsonObject> corps, int page) =>
            J.A(corps.Skip(Math.Max(0, page - 1) * PageSize).Take(PageSize).Select(c => (JsonNode)Entry(r, c)));

        static IEnumerable<JsonObject> Members(ServerState st, JsonObject corp) =>
            corp.Arr("members").Select(v => long.TryParse(v.ToString(), out long id) ? st.RoleById(id) : null).Where(x => x != null);

        static int Online(Req r, JsonObject corp) =>
            Members(r.State, corp).Count(m => r.Host.Sessions.Keys.Any(s => s.RoleId == m.L("id")));

        /// <summary>A corps in a list: "a" id, "b" name, "c" level, "d" members, "e" online, "f" manifesto,
        /// "g" construction, "h" founded, "i"/"j"/"k" head's id, name, level, "l" rank, "m" total fight value.</summary>
        static JsonObject Entry(Req r, JsonObject corp)
        {
            JsonObject head = r.State.RoleById(corp.L("head"));
            return J.O("a", corp.L("id"), "b", corp.S("name"), "c", corp.I("level", 1), "d", corp.Arr("members").Count,
                "e", Online(r, corp), "f", corp.S("manifesto"), "g", corp.I("build"), "h", corp.S("created"),
                "i", corp.L("head"), "j", head?.S("name") ?? "", "k", head?.I("level", 1) ?? 1,
                "l", Ranked(r.State).IndexOf(corp) + 1, "m", Members(r.State, corp).Sum(m => Game.Fight(r.State, m)));
        }

        /// <summary>The role's corps: "a" id (0: none), "b" name, "c" level, "d" construction, "e" members,
        /// "f" notice, "g" post (0 member, 1 deputy, 2 head), "h" contribution, "j" online, "k" seconds
        /// before the role may join again, "l" manifesto, "m" password, "n"/"o"/"q" temple, shop and
        /// duplicate levels, "p" builds today.</summary>
        static JsonNode Init(Req r, JsonObject role)
        {
            JsonObject corp = Own(r.State, role);
            long cd = Math.Max(0, role.L("corpCdUntil") - DateTimeOffset.Now.ToUnixTimeSeconds());
            if (corp == null) return J.O("a", 0, "b", "", "c", 0, "d", 0, "e", 0, "f", "", "g", 0, "h", 0, "j", 0, "k", cd,
                "l", "", "m", "", "n", 0, "o", 0, "p", 0, "q", 0);
            return J.O("a", corp.L("id"), "b", corp.S("name"), "c", corp.I("level", 1), "d", corp.I("build"), "e", corp.Arr("members").Count,
                "f", corp.S("notice"), "g", role.I("corpPost"), "h", role.I("legionContr"), "j", Online(r, corp), "k", cd,
                "l", corp.S("manifesto"), "m", corp.S("password"), "n", corp.I("templeLevel"), "o", corp.I("shopLevel"),
                "p", role.S("corpBuildDay") == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ? 1 : 0, "q", corp.I("fbLevel"));
        }

        /// <summary>The construction kinds ("a" 1..3): cost in silver or gold, construction (and contribution) gained.</summary>
        static readonly (string key, int type, int cost, int gain)[] Builds =
        {
            ("silver", 5, 20000, 200), ("gold", 4, 20, 600), ("gold", 4, 200, 1000),
        };

        /// <summary>Once a day a member builds: pays (pushed), the corps gains construction and the
        /// role contribution. Replies "a" the corps' construction, "b" the role's contribution.</summary>
        static JsonNode Construct(Req r, JsonObject role)
        {
            JsonObject corp = Own(r.State, role);
            int kind = r.N("a");
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (kind < 1 || kind > Builds.Length) return r.Fail(2, "建设类型不存在");
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("corpBuildDay") == today) return r.Fail(3, "今日已建设");
            var b = Builds[kind - 1];
            if (role.I(b.key) < b.cost) return r.Fail(4, b.key == "gold" ? "元宝不足" : "银币不足");
            Bag.AddRole(role, b.key, -b.cost);
            role["corpBuildDay"] = today;
            role["corpBuilt"] = J.Now();
            role["legionContr"] = role.I("legionContr") + b.gain;
            corp["build"] = corp.I("build") + b.gain;
            corp.Arr("builds").Add(J.O("id", role.L("id"), "name", role.S("name"), "c", b.gain));
            Log(corp, role, role.S("name") + "_建设军团，建设度+" + b.gain + "-");
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", b.type, "b", role.I(b.key), "c", -b.cost),
                J.O("a", 9, "b", role.I("legionContr"), "c", b.gain))));
            return J.O("a", corp.I("build"), "b", role.I("legionContr"));
        }

        /// <summary>The shop's stock: the rows of b_army_shop_treasure_tb and b_army_shop_props_tb
        /// (gamedata.sql): item, count, contribution; goods also their daily stock (5) and shop level.</summary>
        static readonly (int id, int num, int cost)[] Treasures = Combat.Rows("b_army_shop_treasure_tb")
            .Select(x => (Combat.Int(x[0]), Combat.Int(x[1]), Combat.Int(x[2]))).ToArray();
        static readonly (int id, int num, int cost, int stock, int level)[] Goods = Combat.Rows("b_army_shop_props_tb")
            .Select(x => (Combat.Int(x[0]), Combat.Int(x[1]), Combat.Int(x[3]), 5, Combat.Int(x[2]))).ToArray();

        static JsonObject ShopBuys(JsonObject role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("corpShopDay") != today || !(role["corpShop"] is JsonObject))
            {
                role["corpShopDay"] = today;
                role["corpShop"] = new JsonObject();
            }
            return (JsonObject)role["corpShop"];
        }

        static int Left(JsonObject role, string key, int stock) => Math.Max(0, stock - ShopBuys(role).I(key));

        static JsonNode Buy(Req r, JsonObject role, int id, int num, int cost, int stock, int level)
        {
            JsonObject corp = Own(r.State, role);
            string key = id + "_" + num;
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (corp.I("shopLevel") < level) return r.Fail(3, "军团商店等级不足");
            if (Left(role, key, stock) < 1) return r.Fail(4, "今日已售完");
            if (role.I("legionContr") < cost) return r.Fail(5, "贡献不足");
            role["legionContr"] = role.I("legionContr") - cost;
            ShopBuys(role)[key] = ShopBuys(role).I(key) + 1;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 9, "b", role.I("legionContr"), "c", -cost))));
            if (id / 1000 == 23)
            {
                // Equipment fragments stack in the fragment bag, treasures join the treasure bag.
                JsonObject chip = role.Objs("chips").FirstOrDefault(c => c.I("id") == id);
                if (chip == null) role.Arr("chips").Add(chip = new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = id, ["num"] = 0 });
                chip["num"] = chip.I("num") + num;
            }
            else if (r.State.Catalog("equipment", id) != null)
                role.Arr("treasures").Add(new JsonObject { ["uid"] = ServerState.NextUid(role), ["id"] = id, ["lv"] = 1, ["on"] = 0, ["exp"] = 0 });
            else Vip.Grant(r, role, new[] { (id, num) });
            return J.O("a", id, "b", num);
        }

        /// <summary>Construction spent to raise a building ("a" 1 corps, 2 shop, 3 temple, 4 duplicate) to a
        /// level: the rows of b_army_upgrade_tb (gamedata.sql).</summary>
        static int UpCost(int id, int level) =>
            Combat.Int(Combat.Rows("b_army_upgrade_tb").FirstOrDefault(x => Combat.Int(x[0]) == id && Combat.Int(x[1]) == level)?[2]);

        static readonly string[] UpKeys = { "", "level", "shopLevel", "templeLevel", "fbLevel" };

        /// <summary>Head or deputy raises a building one level for its cost in construction; the corps
        /// up to level 20, the others up to the corps' level. Replies "a" the construction left.</summary>
        static JsonNode UpLevel(Req r, JsonObject role)
        {
            JsonObject corp = Own(r.State, role);
            int id = r.N("a");
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (role.I("corpPost") < 1) return r.Fail(2, "只有团长和副团长可以升级");
            if (id < 1 || id > 4) return r.Fail(3, "建筑不存在");
            int level = id == 1 ? corp.I("level", 1) : corp.I(UpKeys[id]);
            int cost = UpCost(id, level + 1);
            if (cost == 0 || (id == 1 ? level >= 20 : level >= corp.I("level", 1))) return r.Fail(4, "已达最高等级");
            if (corp.I("build") < cost) return r.Fail(5, "建设度不足");
            corp["build"] = corp.I("build") - cost;
            corp[UpKeys[id]] = level + 1;
            Log(corp, role, role.S("name") + "_将军团建筑升至" + (level + 1) + "级-");
            return J.O("a", corp.I("build"));
        }

        const int VisitCost = 50;

        /// <summary>Once a day a member visits the temple (built, level 1 up) for VisitCost contribution
        /// (pushed) and gets the temple level's reward of b_army_temple_tb (prestige, silver, stamina).
        /// Replies "a" visits left today, "b" the contribution.</summary>
        static JsonNode Visit(Req r, JsonObject role)
        {
            JsonObject corp = Own(r.State, role);
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (corp.I("templeLevel") < 1) return r.Fail(2, "武庙尚未建成");
            if (role.S("corpVisitDay") == today) return r.Fail(3, "今日已参拜");
            if (role.I("legionContr") < VisitCost) return r.Fail(4, "贡献不足");
            int level = Math.Min(5, corp.I("templeLevel"));
            role["corpVisitDay"] = today;
            role["legionContr"] = role.I("legionContr") - VisitCost;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 9, "b", role.I("legionContr"), "c", -VisitCost))));
            Vip.Grant(r, role, new[] { (24006, 50 * level), (24001, 5000 * level), (24004, 5 * level) });
            return J.O("a", 0, "b", role.I("legionContr"));
        }

        static void Log(JsonObject corp, JsonObject role, string text) =>
            corp.Arr("logs").Add(J.O("id", role.L("id"), "text", text, "time", J.Now()));

        /// <summary>The copies of b_army_duplicate_tb (gamedata.sql), each for three.</summary>
        static readonly int[] Copies = { 1, 2 };
        const int TeamSize = 3;

        static IEnumerable<JsonObject> Teams(JsonObject corp, int copy) => corp.Objs("teams").Where(x => x.I("copy") == copy);

        static JsonObject TeamOf(JsonObject corp, JsonObject role) => corp.Objs("teams").FirstOrDefault(x => x.Has("members", role.L("id")));

        static JsonArray TeamMembers(Req r, JsonObject corp, JsonObject team)
        {
            JsonArray ids = team.Arr("members");
            return J.A(ids.Select((v, i) => (r.State.RoleById(long.Parse(v.ToString(), CultureInfo.InvariantCulture)), i)).Where(x => x.Item1 != null)
                .Select(x => (JsonNode)J.O("TeamID", team.I("id"), "RoleName", x.Item1.S("name"), "RoleID", x.Item1.L("id"), "ArmyName", corp.S("name"),
                    "IsLeader", x.Item1.L("id") == team.L("leader") ? 1 : 0, "RoleLev", x.Item1.I("level", 1), "Fight", Game.Fight(r.State, x.Item1),
                    "Sex", x.Item1.I("sex", 1), "OrderId", x.i + 1, "OrderID", x.i + 1, "TeamerNum", ids.Count)));
        }

        /// <summary>How many times today the role has done what dayKey/countKey count.</summary>
        static int DayCount(JsonObject role, string dayKey, string countKey) =>
            role.S(dayKey) == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ? role.I(countKey) : 0;

        const int ImpeachDays = 7;

        /// <summary>The role's corps when the role is its head and password is the corps' password;
        /// otherwise null, the request refused.</summary>
        static JsonObject Head(Req r, JsonObject role, string password)
        {
            JsonObject corp = Own(r.State, role);
            if (corp == null) r.Fail(1, "你还没有加入军团");
            else if (role.I("corpPost") != 2) r.Fail(2, "只有团长可以操作");
            else if (password != corp.S("password")) r.Fail(3, "密码错误");
            else return corp;
            return null;
        }

        static JsonObject Member(Req r, JsonObject corp, long id) => corp.Has("members", id) ? r.State.RoleById(id) : null;

        /// <summary>The role leaves its corps and waits 12 hours before joining again.</summary>
        static void Quit(JsonObject role)
        {
            role["corp"] = 0;
            role["corpPost"] = 0;
            role["corpCdUntil"] = DateTimeOffset.Now.ToUnixTimeSeconds() + 43200;
        }

        static JsonNode Post(Req r, JsonObject role, int from, int to, string text)
        {
            JsonObject corp = Own(r.State, role);
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (role.I("corpPost") != 2) return r.Fail(2, "只有团长可以任免");
            JsonObject who = Member(r, corp, r.Args.L("a"));
            if (who == null || who.I("corpPost") != from) return r.Fail(3, "该成员职位已变");
            who["corpPost"] = to;
            Log(corp, who, who.S("name") + text);
            return null;
        }

        const int NotesPerDay = 5;

        static int NotesLeft(JsonObject role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (role.S("corpNoteDay") != today)
            {
                role["corpNoteDay"] = today;
                role["corpNotes"] = 0;
            }
            return Math.Max(0, NotesPerDay - role.I("corpNotes"));
        }

        static int Star(JsonObject role) => role.Objs("generals").FirstOrDefault(g => g.I("id") >= 99990)?.I("star", 1) ?? 1;

        /// <summary>"b" the applicant: head or deputy only; agreeing takes a role without a corps in
        /// as a member (20 + level / 2 places), either way the application is gone.</summary>
        static JsonNode Answer(Req r, JsonObject role, bool agree)
        {
            JsonObject corp = Own(r.State, role);
            long id = r.Args.L("b");
            JsonObject who = r.State.RoleById(id);
            if (corp == null || role.I("corpPost") < 1) return r.Fail(1, "只有团长和副团长可以处理申请");
            if (who == null || !corp.Has("applies", id)) return r.Fail(2, "申请不存在");
            Remove(corp.Arr("applies"), id);
            if (!agree) return null;
            if (Own(r.State, who) != null) return r.Fail(3, "对方已加入其他军团");
            if (corp.Arr("members").Count >= 20 + corp.I("level", 1) / 2) return r.Fail(4, "军团人数已满");
            corp.Arr("members").Add(id);
            who["corp"] = corp.L("id");
            who["corpPost"] = 0;
            who["corpJoined"] = J.Now();
            Log(corp, who, who.S("name") + "_加入了军团-");
            foreach (JsonObject c in Corps(r.State)) Remove(c.Arr("applies"), id);
            return null;
        }

        static JsonNode Edit(Req r, JsonObject role, string key)
        {
            JsonObject corp = Own(r.State, role);
            if (corp == null) return r.Fail(1, "你还没有加入军团");
            if (role.I("corpPost") < 1) return r.Fail(2, "只有团长和副团长可以修改");
            corp[key] = r.A("a");
            return null;
        }

        /// <summary>"a" corps id: the role has no corps and has not applied there yet.</summary>
        static JsonNode Apply(Req r, JsonObject role)
        {
            JsonObject corp = ById(r.State, r.N("a"));
            if (corp == null) return r.Fail(1, "军团不存在");
            if (Own(r.State, role) != null) return r.Fail(2, "你已加入军团");
            if (corp.Has("applies", role.L("id"))) return r.Fail(3, "已申请该军团");
            corp.Arr("applies").Add(role.L("id"));
            return null;
        }

        /// <summary>"a" 1 silver / 2 gold, "b" name: a role of level 20 without a corps founds one
        /// under a name not taken, paying (pushed); it becomes the head. Replies "a" the new id.</summary>
        static JsonNode Create(Req r, JsonObject role)
        {
            string name = r.A("b").Trim();
            bool gold = r.N("a") == 2;
            if (name.Length == 0) return r.Fail(1, "军团名称不能为空");
            if (role.I("level", 1) < OpenLevel) return r.Fail(2, "等级不足");
            if (Own(r.State, role) != null) return r.Fail(3, "你已加入军团");
            if (Corps(r.State).Any(c => c.S("name") == name)) return r.Fail(4, "军团名称已存在");
            string key = gold ? "gold" : "silver";
            int cost = gold ? GoldCost : SilverCost;
            if (role.I(key) < cost) return r.Fail(5, gold ? "元宝不足" : "铜币不足");
            Bag.AddRole(role, key, -cost);
            long id = r.State.NextId("corps", 1);
            JsonArray members = new JsonArray { role.L("id") };
            r.State.Root.Arr("corps").Add(new JsonObject
            {
                ["id"] = id, ["name"] = name, ["level"] = 1, ["build"] = 0, ["head"] = role.L("id"), ["members"] = members,
                ["applies"] = new JsonArray(), ["notice"] = "", ["manifesto"] = "", ["password"] = "", ["created"] = J.Now(),
            });
            role["corp"] = id;
            role["corpPost"] = 2;
            foreach (JsonObject c in Corps(r.State)) Remove(c.Arr("applies"), role.L("id"));
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", gold ? 4 : 5, "b", role.I(key), "c", -cost))));
            return J.O("a", id);
        }
    }
}
