// Stands in for the game's servers: chat (world, legion, private; text and voice), feedback to the staff, friends and mail actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Handlers;

namespace GameServer
{
    public static class Social
    {
        /// <summary>Lowest level that may speak in the world channel (reply code 4 below it).</summary>
        const int WorldChatLevel = 10;
        /// <summary>Lowest level for private chat (reply code 3 below it).</summary>
        const int PrivateChatLevel = 15;
        /// <summary>How many of the newest messages an init reply holds at most.</summary>
        const int ChatBacklog = 30;

        public static void Register(Dictionary<SERVERMESSAGE, Handler> t)
        {
            // Chat: "a" of an init is the newest message id the client has; the reply holds the later ones.
            t[SERVERMESSAGE.G_CHAT_WORLD_INIT] = R((r, role) => J.O("a", J.A(Later(r, "worldChat").Select(m => WorldEntry(r, m))), "b", role.I("horns")));
            t[SERVERMESSAGE.G_CHAT_LEGION_INIT] = R((r, role) => role.L("corp") == 0 ? J.O("a", new JsonArray())
                : J.O("a", J.A(Later(r, "legionChat").Where(m => m.L("legion") == role.L("corp")).Select(m => WorldEntry(r, m, true)))));
            t[SERVERMESSAGE.G_CHAT_WORLD_SEND] = r => WorldSend(r, r.A("b"), r.N("c") != 0, null);
            t[SERVERMESSAGE.G_CHAT_PRIVATE_INIT] = R((r, role) => J.O("a", J.A(Later(r, "privateChat")
                .Where(m => m.L("from") == role.L("id") || m.L("to") == role.L("id")).Select(m => PrivateEntry(r, m)))));
            t[SERVERMESSAGE.G_CHAT_PRIVATE_SEND] = r => PrivateSend(r, r.A("b"), r.A("c"), null);
            // Voice messages, through the voice address (Net.cs): "a" the chat tab (1 world, 2 private, 3 corps), "b" the
            // private receiver's name, "c" the seconds, the clip the request's body: sent as a message of that channel
            // without text. A clip fetched ("a" its id): "a" its bytes in Base64 (the voice address sends them as they are).
            t[SERVERMESSAGE.G_RADIO_VOICE_SEND] = r =>
            {
                JsonObject voice = J.O("clip", Convert.ToBase64String(r.Body ?? new byte[0]), "seconds", r.N("c"));
                return r.N("a") == 2 ? PrivateSend(r, r.A("b"), "", voice) : WorldSend(r, "", r.N("a") == 3, voice);
            };
            t[SERVERMESSAGE.G_RADIO_VOICE_GET] = R((r, role) =>
            {
                JsonObject clip = r.State.Root.Objs("voices").FirstOrDefault(v => v.L("id") == r.Args.L("a"));
                return clip == null ? r.Fail(1, "语音不存在") : J.O("a", clip.S("clip"));
            });
            // A player's card ("a" role id): "a" name, "b" level, "c" vip, "d" fight, "e" sex, "g" legion, "i" 1 if not yet a
            // friend (HRSceneChatInfo shows the add-friend button for 1, delete and message for 0),
            // "f" the line-up ("a" uid, "b" general id, "c" name, "d" slot (the card it fills), "e" level, "f" advance)
            t[SERVERMESSAGE.G_CHAT_ROLE_INFO] = R((r, role) =>
            {
                JsonObject x = r.State.RoleById(r.Args.L("a"));
                if (x == null) return r.Fail(1, "该玩家不存在");
                return J.O("a", x.S("name"), "b", x.I("level", 1), "c", x.I("vip"), "d", Game.Fight(r.State, x), "e", x.I("sex"),
                    "g", x.L("corp"), "i", IsFriend(role, x.L("id")) ? 0 : 1,
                    "f", J.A(x.Objs("generals").Where(g => g.I("pos") > 0).OrderBy(g => g.I("pos")).Select(g => (JsonNode)J.O(
                        "a", g.I("uid"), "b", g.I("id"), "c", g.I("id") >= 99990 ? x.S("name") : r.State.Catalog("generals", g.I("id")).S("name"),
                        "d", g.I("pos"), "e", g.I("lv", 1), "f", g.I("adv")))));
            });
            // Feedback to the staff (the chat screen's GM tab, sent to the GM address): "a" the text, "b" its kind (1-4),
            // kept with the role; the list gives each: "a" the staff's answer ("0": none yet), "b" the text.
            t[SERVERMESSAGE.G_BUG_SEND] = R((r, role) =>
            {
                role.Arr("feedback").Add(J.O("text", r.A("a"), "type", r.N("b"), "answer", "0", "time", J.Now()));
                return null;
            });
            t[SERVERMESSAGE.G_BUG_GET] = R((r, role) => J.A(role.Objs("feedback").Select(f => (JsonNode)J.O("a", f.S("answer", "0"), "b", f.S("text")))));
            // Mail attachments ("props": "id-num_id-num", "0" none): taking them fills the bag and removes the mail
            t[SERVERMESSAGE.G_Mail_EXTRACT_THE_ITEMS] = R((r, role) =>
            {
                JsonObject mail = role.Objs("mails").FirstOrDefault(m => m.I("id") == r.N("a"));
                if (mail == null || !HasAttachment(mail)) return r.Fail(1, "没有可领取的附件");
                TakeAttachments(r, role, new[] { mail });
                return null;
            });
            t[SERVERMESSAGE.G_Mail_EXTRACT_ALL_ITEMS] = R((r, role) =>
            {
                List<JsonObject> mails = role.Objs("mails").Where(m => m.I("menu") == 12 && HasAttachment(m)).ToList();
                if (mails.Count == 0) return r.Fail(1, "没有可领取的附件");
                return J.O("a", TakeAttachments(r, role, mails));
            });
            // Friends' endurance gifts ("staminaGifts" of the receiver: "id", "from", "date"); "friendGifts" counts them
            t[SERVERMESSAGE.G_FRIEND_PATI_INIT] = R((r, role) => J.O("a", J.A(role.Objs("staminaGifts").Select(g =>
            {
                JsonObject from = r.State.RoleById(g.L("from"));
                return (JsonNode)J.O("a", g.L("from"), "b", from?.S("name") ?? "", "c", from?.I("level", 1) ?? 1, "d", from == null ? 0 : Game.Fight(r.State, from),
                    "e", g.S("date"), "f", g.I("id"), "g", from?.I("sex") ?? 0);
            })), "b", TakenToday(role), "c", role.Objs("staminaGifts").Count()));
            t[SERVERMESSAGE.G_FRIEND_RECEIVE_PATI] = R((r, role) =>
            {
                JsonObject gift = role.Objs("staminaGifts").FirstOrDefault(g => g.I("id") == r.N("c"));
                if (gift == null) return r.Fail(1, "礼物不存在");
                if (TakenToday(role) >= StaminaPerDay) return r.Fail(2, "今日领取次数已满");
                TakeStamina(r, role, new List<JsonObject> { gift });
                return null;
            });
            t[SERVERMESSAGE.G_FRIEND_ALL_PATI] = R((r, role) =>
            {
                List<JsonObject> gifts = role.Objs("staminaGifts").Take(Math.Max(0, StaminaPerDay - TakenToday(role))).ToList();
                if (gifts.Count == 0) return r.Fail(1, role.Objs("staminaGifts").Any() ? "今日领取次数已满" : "没有可领取的耐力");
                TakeStamina(r, role, gifts);
                return J.O("a", gifts.Count);
            });
            // Friends: search by name, recommend, invite (a friend mail of type 20 to the other role), accept or refuse, delete, message
            t[SERVERMESSAGE.G_FRIEND_SEARCH] = R((r, role) =>
            {
                List<JsonObject> found = Strangers(r, role).Where(x => r.A("a").Length > 0 && x.S("name").Contains(r.A("a"))).ToList();
                return found.Count == 0 ? r.Fail(1, "该玩家不存在") : J.O("a", J.A(found.Select(x => Candidate(r, x))));
            });
            t[SERVERMESSAGE.G_FRIEND_RECOMMEND] = R((r, role) => J.O("a", J.A(Strangers(r, role)
                .OrderBy(x => Math.Abs(x.I("level", 1) - role.I("level", 1))).Take(10).Select(x => Candidate(r, x)))));
            t[SERVERMESSAGE.G_FRIEND_INVITE] = R((r, role) =>
            {
                JsonObject to = r.State.RoleById(r.Args.L("b"));
                if (to == null || to.L("id") == role.L("id")) return r.Fail(1, "该玩家不存在");
                if (IsFriend(role, to.L("id"))) return r.Fail(2, "对方已是你的好友");
                if (role.Arr("friends").Count >= MaxFriends) return r.Fail(3, "好友已达上限");
                if (to.Objs("mails").Any(m => m.I("menu") == 13 && m.I("type") == InviteMail && m.L("from") == role.L("id"))) return r.Fail(4, "已发送过邀请");
                SendMail(r, to, 13, InviteMail, role.S("name"), role.L("id"));
                return null;
            });
            t[SERVERMESSAGE.G_FRIEND_AGREE_INVITE] = R((r, role) => Answer(r, role, true));
            t[SERVERMESSAGE.G_FRIEND_REJECT_INVITE] = R((r, role) => Answer(r, role, false));
            t[SERVERMESSAGE.G_FRIEND_DELETE] = R((r, role) =>
            {
                List<JsonObject> gone = r.A("b").Split('_').Select(x => long.TryParse(x, out long id) ? Friend(r, role, id) : null).ToList();
                if (gone.Count == 0 || gone.Any(f => f == null)) return r.Fail(1, "对方不是你的好友");
                foreach (JsonObject f in gone) Unfriend(role, f);
                return null;
            });
            t[SERVERMESSAGE.G_FRIEND_MESSAGE] = R((r, role) =>
            {
                JsonObject to = Friend(r, role, r.Args.L("b"));
                if (to == null) return r.Fail(1, "对方不是你的好友");
                if (r.A("c").Trim().Length == 0) return r.Fail(2, "请输入内容");
                SendMail(r, to, 11, 1, r.A("c"), role.L("id"));
                return null;
            });
            t[SERVERMESSAGE.G_FRIEND_GET_PATI] = R((r, role) =>
            {
                JsonObject friend = Friend(r, role, r.Args.L("b"));
                if (friend == null) return r.Fail(1, "对方不是你的好友");
                string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                if (role.S("gaveStaminaDate") != today) { role["gaveStaminaDate"] = today; role["gaveStamina"] = new JsonArray(); }
                if (role.Arr("gaveStamina").Any(v => v.ToString() == friend.S("id"))) return r.Fail(2, "今日已赠送");
                role.Arr("gaveStamina").Add(friend.L("id"));
                long id = r.State.Roles.SelectMany(x => x.Objs("staminaGifts")).Select(g => g.L("id")).DefaultIfEmpty(0).Max() + 1;
                friend.Arr("staminaGifts").Add(J.O("id", id, "from", role.L("id"), "date", J.Now()));
                friend["friendGifts"] = friend.Objs("staminaGifts").Count();
                return null;
            });
        }

        /// <summary>A role as the client lists it when searching or recommending: "a" id, "b" name, "c" level, "d" fight, "e" sex.</summary>
        static JsonNode Candidate(Req r, JsonObject x) =>
            J.O("a", x.L("id"), "b", x.S("name"), "c", x.I("level", 1), "d", Game.Fight(r.State, x), "e", x.I("sex"));

        static bool IsFriend(JsonObject role, long id) => role.Arr("friends").Any(v => v.ToString() == id.ToString(CultureInfo.InvariantCulture));

        /// <summary>Other roles of the caller's server that are not yet friends.</summary>
        static IEnumerable<JsonObject> Strangers(Req r, JsonObject role) =>
            r.State.Roles.Where(x => x.L("id") != role.L("id") && x.I("server") == role.I("server") && !IsFriend(role, x.L("id")));

        static long NextMailId(Req r) => r.State.Roles.SelectMany(x => x.Objs("mails")).Select(m => m.L("id")).DefaultIfEmpty(0).Max() + 1;

        /// <summary>Puts a mail into the role's box: menu 11 messages, 12 system, 13 friends; type picks its b_mail_language_tb text.</summary>
        static JsonObject SendMail(Req r, JsonObject to, int menu, int type, string detail, long from)
        {
            JsonObject mail = J.O("id", NextMailId(r), "menu", menu, "type", type, "read", 0, "detail", detail, "props", "0", "date", J.Now(), "from", from);
            to.Arr("mails").Add(mail);
            return mail;
        }

        static void Befriend(JsonObject a, JsonObject b)
        {
            if (!IsFriend(a, b.L("id"))) a.Arr("friends").Add(b.L("id"));
            if (!IsFriend(b, a.L("id"))) b.Arr("friends").Add(a.L("id"));
        }

        static void Unfriend(JsonObject a, JsonObject b)
        {
            foreach (JsonNode v in a.Arr("friends").Where(v => v.ToString() == b.S("id")).ToList()) a.Arr("friends").Remove(v);
            foreach (JsonNode v in b.Arr("friends").Where(v => v.ToString() == a.S("id")).ToList()) b.Arr("friends").Remove(v);
        }

        /// <summary>Answers an invitation mail ("c" its id, type 20) of role "b": type 21 accepted, 22 refused.</summary>
        static JsonNode Answer(Req r, JsonObject role, bool accept)
        {
            JsonObject mail = role.Objs("mails").FirstOrDefault(m => m.I("id") == r.N("c") && m.I("menu") == 13);
            JsonObject from = r.State.RoleById(r.Args.L("b"));
            if (mail == null || mail.I("type") != InviteMail || from == null || mail.L("from") != from.L("id")) return r.Fail(1, "邀请不存在");
            if (accept)
            {
                if (role.Arr("friends").Count >= MaxFriends || from.Arr("friends").Count >= MaxFriends) return r.Fail(2, "好友已达上限");
                Befriend(role, from);
            }
            mail["type"] = accept ? 21 : 22;
            mail["read"] = 1;
            return null;
        }

        /// <summary>The invitation mail type (EMAILTYPE_ADDALLY) and the friend list's size. A message mail
        /// (menu 11) holds the text as sent, "sender：text" (HRSceneFriendMessage writes it, HRSceneMailMessage
        /// splits it at the full-width colon).</summary>
        const int InviteMail = 20, MaxFriends = 100;

        /// <summary>Endurance a friend's gift gives, and how many gifts a role may take a day.</summary>
        const int StaminaPerGift = 1, StaminaPerDay = 30;

        static JsonObject Friend(Req r, JsonObject role, long id) =>
            role.Arr("friends").Any(v => v.ToString() == id.ToString(CultureInfo.InvariantCulture)) ? r.State.RoleById(id) : null;

        static int TakenToday(JsonObject role) =>
            role.S("staminaTakenDate") == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ? role.I("staminaTaken") : 0;

        /// <summary>Removes the gifts, adds their endurance (pushed as G_ROLE_DATA_UPDATE type 3) and counts them for today.</summary>
        static void TakeStamina(Req r, JsonObject role, List<JsonObject> gifts)
        {
            role["staminaTaken"] = TakenToday(role) + gifts.Count;
            role["staminaTakenDate"] = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            foreach (JsonObject g in gifts) role.Arr("staminaGifts").Remove(g);
            role["friendGifts"] = role.Objs("staminaGifts").Count();
            int add = gifts.Count * StaminaPerGift;
            role["pati"] = role.I("pati") + add;
            r.Conn?.Push((SERVERMESSAGE.G_ROLE_DATA_UPDATE, new JsonArray(J.O("a", 3, "b", role.I("pati"), "c", add))));
        }

        static bool HasAttachment(JsonObject mail) => mail.S("props", "0") != "0" && mail.S("props") != "";

        /// <summary>Puts the mails' attachments into the bag (props by id, equipment and treasures by piece; currencies
        /// to the role, given and pushed by Vip.Grant), removes the mails, pushes G_PROPS_UPDATE, each piece of equipment
        /// (slots 1-4) as G_EQUIPMENT_UPDATE ("a" uid, "b" id, "c" slot, "f" suit) and each treasure as G_TREASURE_UPDATE
        /// ("a": "a" uid, "b" id, "c" place, "d" experience) and returns "id-num_id-num" of what was given.</summary>
        static string TakeAttachments(Req r, JsonObject role, IEnumerable<JsonObject> mails)
        {
            JsonArray pushed = new JsonArray();
            List<(SERVERMESSAGE, JsonNode)> items = new List<(SERVERMESSAGE, JsonNode)>();
            List<string> given = new List<string>();
            foreach (JsonObject mail in mails.ToList())
            {
                foreach (string part in mail.S("props").Split('_'))
                {
                    string[] idNum = part.Split('-');
                    if (!int.TryParse(idNum[0], out int id) || idNum.Length < 2 || !int.TryParse(idNum[1], out int num)) continue;
                    given.Add(id + "-" + num);
                    if (Bag.Currencies.ContainsKey(id))
                    {
                        Vip.Grant(r, role, new[] { (id, num) });
                        continue;
                    }
                    if (id >= 10000 && id < 20000)
                    {
                        string key = id < 14000 ? "equipment" : "treasures";
                        JsonNode equip = r.State.Catalog("equipment", id);
                        for (int i = 0; i < num; i++)
                        {
                            int uid = ServerState.NextUid(role);
                            role.Arr(key).Add(J.O("uid", uid, "id", id, "lv", 0, "on", 0));
                            if (id < 14000) items.Add((SERVERMESSAGE.G_EQUIPMENT_UPDATE, J.O("a", uid, "b", id, "c", equip.I("place"), "f", equip.I("suit"))));
                            else items.Add((SERVERMESSAGE.G_TREASURE_UPDATE, J.O("a", new JsonArray(J.O("a", uid, "b", id, "c", equip.I("place"), "d", 0)))));
                        }
                        continue;
                    }
                    pushed.Add(Bag.AddProp(role, id, num));
                }
                role.Arr("mails").Remove(mail);
            }
            if (pushed.Count > 0) items.Insert(0, (SERVERMESSAGE.G_PROPS_UPDATE, pushed));
            if (items.Count > 0) r.Conn?.Push(items.ToArray());
            return string.Join("_", given);
        }

        static int Sex(JsonObject role) => role?.I("sex") == 1 ? 1 : 2;

        static string ChatTime() => DateTime.Now.ToString("yyyy.M.d H:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>The channel's messages after id "a", at most the newest <see cref="ChatBacklog"/>.</summary>
        static IEnumerable<JsonObject> Later(Req r, string channel)
        {
            List<JsonObject> all = r.State.Root.Objs(channel).Where(m => m.L("id") > r.Args.L("a")).ToList();
            return all.Skip(Math.Max(0, all.Count - ChatBacklog));
        }

        static JsonObject Add(Req r, string channel, JsonObject msg)
        {
            long id = r.State.Root.Objs("worldChat").Concat(r.State.Root.Objs("legionChat")).Concat(r.State.Root.Objs("privateChat"))
                .Select(m => m.L("id")).DefaultIfEmpty(0).Max() + 1;
            msg["id"] = id;
            msg["time"] = ChatTime();
            r.State.Root.Arr(channel).Add(msg);
            return msg;
        }

        /// <summary>World/legion entry: "a" sender, "b" vip, "c" sex, "d" name, "e" text, "f" id, "g" voice id (legion: 0, its
        /// voice id "h"), "h" seconds (legion: "i"), "m" level, "n" time.</summary>
        static JsonNode WorldEntry(Req r, JsonObject m, bool legion = false)
        {
            JsonObject from = r.State.RoleById(m.L("from"));
            return J.O("a", m.L("from"), "b", from?.I("vip") ?? 0, "c", Sex(from), "d", from?.S("name") ?? "", "e", m.S("content"),
                "f", m.L("id"), "g", legion ? 0 : m.L("voice"), "h", legion ? m.L("voice") : m.I("seconds"), "i", m.I("seconds"),
                "m", from?.I("level", 1) ?? 1, "n", m.S("time"));
        }

        /// <summary>Private entry: "a" sender, "b" the other party, "c"/"d" sexes, "e"/"f" names, "g" text, "h" id, "i" voice id, "j" seconds, "n" time.</summary>
        static JsonNode PrivateEntry(Req r, JsonObject m)
        {
            JsonObject from = r.State.RoleById(m.L("from")), to = r.State.RoleById(m.L("to"));
            return J.O("a", m.L("from"), "b", r.Role.L("id") == m.L("from") ? m.L("to") : m.L("from"), "c", Sex(from), "d", Sex(to),
                "e", from?.S("name") ?? "", "f", to?.S("name") ?? "", "g", m.S("content"), "h", m.L("id"), "i", m.L("voice"), "j", m.I("seconds"), "n", m.S("time"));
        }

        /// <summary>"b" text, "c" channel (0 world, 2 legion); or a voice message (no text). Reply "a" text, "b" id,
        /// "c" channel, "d" legion post. Codes: 3 no legion, 4 level below <see cref="WorldChatLevel"/>.</summary>
        static JsonNode WorldSend(Req r, string text, bool legion, JsonObject voice)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            if (text.Length == 0 && voice == null) return r.Fail(1, "内容为空");
            if (legion && role.L("corp") == 0) return r.Fail(3, "未加入军团");
            if (!legion && role.I("level", 1) < WorldChatLevel) return r.Fail(4, "等级不足");
            JsonObject msg = Add(r, legion ? "legionChat" : "worldChat", J.O("from", role.L("id"), "content", text, "legion", role.L("corp")));
            return Voiced(r, msg, J.O("a", text, "b", msg.L("id"), "c", legion ? 2 : 0, "d", role.I("corpPost")), voice);
        }

        /// <summary>"b" receiver's name, "c" text; or a voice message (no text). Reply "a" text, "b" id, "c" receiver's
        /// sex, "d" name, "e" id. Codes: 1 no such role, 2 not online, 3 either side below <see cref="PrivateChatLevel"/>.</summary>
        static JsonNode PrivateSend(Req r, string name, string text, JsonObject voice)
        {
            JsonObject role = r.Role;
            if (role == null) return r.Fail(1, "角色未登录");
            JsonObject to = r.State.Roles.FirstOrDefault(x => x.S("name") == name && x.I("server") == role.I("server") && x.L("id") != role.L("id"));
            if (to == null) return r.Fail(1, "该玩家不存在");
            if (!r.Host.Sessions.Keys.Any(s => s.RoleId == to.L("id"))) return r.Fail(2, "该玩家不在线");
            if (role.I("level", 1) < PrivateChatLevel || to.I("level", 1) < PrivateChatLevel) return r.Fail(3, "等级不足");
            JsonObject msg = Add(r, "privateChat", J.O("from", role.L("id"), "to", to.L("id"), "content", text));
            return Voiced(r, msg, J.O("a", text, "b", msg.L("id"), "c", Sex(to), "d", to.S("name"), "e", to.L("id")), voice);
        }

        /// <summary>A voice message's clip kept (the state's "voices": "id", "clip" in Base64); the message gets "voice" its
        /// id and "seconds", the send's reply "a1" and "b1".</summary>
        static JsonObject Voiced(Req r, JsonObject msg, JsonObject reply, JsonObject voice)
        {
            if (voice == null) return reply;
            long id = r.State.NextId("voices", 1);
            r.State.Root.Arr("voices").Add(J.O("id", id, "clip", voice.S("clip")));
            msg["voice"] = id;
            msg["seconds"] = voice.I("seconds");
            reply["a1"] = id.ToString(CultureInfo.InvariantCulture);
            reply["b1"] = voice.S("seconds");
            return reply;
        }
    }
}
