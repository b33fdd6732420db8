// Stands in for the game's servers: one request, the handler table keyed by SERVERMESSAGE (with the wrapper of handlers that
// need the caller's role), and the reply envelopes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A handler returns the reply's "da" (null: empty object) and may set Cd/Dt through Fail.</summary>
    public delegate JsonNode Handler(Req r);

    /// <summary>One request: the envelope the client sent ("pd","ad","rd","sd","ld","sid","json").</summary>
    public sealed class Req
    {
        public SERVERMESSAGE Msg;
        public JsonObject Env = new JsonObject();
        public JsonObject Args = new JsonObject();
        public Session Conn;
        public GameServerHost Host;
        /// <summary>The voice address's clip (G_RADIO_VOICE_SEND).</summary>
        public byte[] Body;
        public string Cd = "0";
        public string Dt = "";

        public ServerState State => Host.State;
        public string A(string key) => Args.S(key);
        public int N(string key) => Args.I(key);

        public JsonNode Fail(int code, string detail)
        {
            Cd = code.ToString(CultureInfo.InvariantCulture);
            Dt = detail ?? "";
            return null;
        }

        /// <summary>The caller's account: "ad" of the envelope, else the socket's registration.</summary>
        public long AccountId
        {
            get
            {
                long id = Env.L("ad");
                return id > 0 ? id : Conn?.AccountId ?? 0;
            }
        }

        /// <summary>The caller's role: "rd" of the envelope, else the socket's logged-in role.</summary>
        public JsonObject Role
        {
            get
            {
                JsonObject role = State.RoleById(Env.L("rd"));
                if (role == null && Conn != null) role = State.RoleById(Conn.RoleId);
                if (role == null && Conn != null) role = State.RoleOf(Conn.AccountId, Conn.ServerIndex);
                return role;
            }
        }

        /// <summary>A request for another message, same caller, no arguments (used by batches).</summary>
        public Req Sub(SERVERMESSAGE msg) => new Req { Msg = msg, Env = Env, Conn = Conn, Host = Host };
    }

    public static class Handlers
    {
        /// <summary>Every handled message; the area files (Login.cs, Game.cs) fill it.</summary>
        public static readonly Dictionary<SERVERMESSAGE, Handler> Table = new Dictionary<SERVERMESSAGE, Handler>();

        static Handlers()
        {
            Login.Register(Table);
            Game.Register(Table);
            Arena.Register(Table); ArmyCorp.Register(Table);
            Social.Register(Table);
            Shop.Register(Table);
            Bag.Register(Table);
            Vip.Register(Table);
            Home.Register(Table);
            Combat.Register(Table);
            Guide.Register(Table);
            Generals.Register(Table);
            Souls.Register(Table);
        }

        /// <summary>A handler that needs the caller's logged-in role (none: code 1).</summary>
        public static Handler R(Func<Req, JsonObject, JsonNode> f) => r => WithRole(r, role => f(r, role));

        public static JsonNode WithRole(Req r, Func<JsonObject, JsonNode> f)
        {
            JsonObject role = r.Role;
            return role == null ? r.Fail(1, "角色未登录") : f(role);
        }

        /// <summary>Runs the handler (unknown ids: refused, a log line) and
        /// returns {"st":{"cd":..,"dt":..},"da":..}.</summary>
        public static JsonObject Result(Req r)
        {
            JsonNode da = null;
            lock (r.State.Sync)
            {
                if (Table.TryGetValue(r.Msg, out Handler h))
                {
                    try
                    {
                        da = h(r);
                    }
                    catch (Exception e)
                    {
                        r.Host.Log("error in " + r.Msg + ": " + e.Message);
                        r.Fail(99, "服务器错误");
                    }
                }
                else
                {
                    r.Host.Log(string.Format("unhandled message {0} ({1}): refused", r.Msg, (int)r.Msg));
                    r.Fail(98, "不支持的请求");
                }
            }
            return J.O("st", J.O("cd", r.Cd, "dt", r.Dt), "da", da ?? new JsonObject());
        }

        /// <summary>{"bid":"00","sid":"<id>","json":{st,da}} as sent to the client.</summary>
        public static JsonObject Envelope(SERVERMESSAGE msg, JsonNode json) =>
            J.O("bid", "00", "sid", (int)msg, "json", json);

        /// <summary>A batch entry: message id in "a", Base64 of the JSON in "b".</summary>
        public static JsonObject BatchEntry(SERVERMESSAGE msg, JsonNode json) =>
            J.O("a", (int)msg, "b", Convert.ToBase64String(Encoding.UTF8.GetBytes(J.Text(json))));

        /// <summary>Parses the client's request text (already unescaped): the JSON starts at the
        /// first '{' (the socket form is prefixed with the server's PhpLink).</summary>
        public static Req Parse(string text, GameServerHost host, Session conn)
        {
            int start = text.IndexOf('{');
            if (start < 0) return null;
            JsonObject env = JsonNode.Parse(text.Substring(start)).AsObject();
            Req r = new Req { Env = env, Host = host, Conn = conn };
            r.Msg = (SERVERMESSAGE)env.I("sid");
            if (env["json"] is JsonObject args) r.Args = args;
            return r;
        }
    }
}
