/*
 * Drives the game through its login screens with text commands ("click", "type", "dump", "quit").
 * It then checks each outcome two ways: in a dump of a UI branch or by GamePlayer.FindPath, and in
 * the server's stored accounts and roles read through s.Server.State. Each test makes its own
 * GameSession in a using block, so the session is disposed when the test ends. Click pauses after
 * every click so the next one on the same screen isn't dropped. SetLineCapacity and LogInElsewhere
 * act from outside the game: one edits server state under its lock, the other plays a second
 * device on the game socket.
 */
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using Player;
using Xunit;

namespace Tests
{
    // Start, account and role creation: register, the server list, role creation,
    // password change, the saved account, logout and a lost connection.
    public class AccountTests
    {
        /// <summary>
        /// Ends in a slash so panel names can be appended straight on; dumps of the whole UI tree
        /// use it with the slash trimmed off.
        /// </summary>
        const string UI = "GameRoot/UIParent/";
        const string Register = UI + "HRSceneLoginRegesterAccount/PanelRegesterAccount";
        const string ModifyPassword = UI + "HRSceneLoginModifyPassword/PanelModifyPassword";
        const string RoleSex = UI + "HRSceneRoleCreate/PanelRoleCreate/AnchorBottom/GroupRoleSex";
        const string RoleName = UI + "HRSceneRoleCreate/PanelRoleCreate/AnchorBottom/GroupRoleName";
        const string ServerItems = UI + "HRSceneLoginServerList/PanelServerList/PanelAll/Items";

        // A click within 0.3 s of the screen's last one is dropped (GTScene.ClickUIButton).
        static string Click(GameSession s, string path)
        {
            string result = s.Run("click " + path);
            // Half a second puts the next click past that 0.3 s window, so Click calls made back
            // to back all land.
            s.Game.Wait(0.5f);
            return result;
        }

        /// <summary>
        /// One new account's whole first session, in order, each step starting from the screen the
        /// last one left: register after a refused duplicate, pick server 2, create a role after a
        /// refused name, play the scripted first battle, and reach home with the novice guide.
        /// </summary>
        [Fact]
        public void ANewAccountChoosesTheSecondServerCreatesItsRoleAndGoesThroughTheFirstBattleToHome()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.WaitFor(GameSession.SetAccount, 10));
                Click(s, GameSession.SetAccount + "/BtnRegester");
                Assert.True(s.WaitFor(Register + "/InputAccount", 5));
                Click(s, Register + "/BtnAgreement");
                Assert.True(s.WaitFor(UI + "HRSceneLoginRegesterAgreement/PanelRegesterAgreement", 5));
                Click(s, UI + "HRSceneLoginRegesterAgreement/PanelRegesterAgreement/BtnClose");
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneLoginRegesterAgreement"));

                // A name already taken is refused by the server and the form stays.
                s.Run("type " + Register + "/InputAccount tester01");
                s.Run("type " + Register + "/InputPassword pass123");
                s.Run("type " + Register + "/InputEnsurePassword pass123");
                Click(s, Register + "/BtnEnter");
                s.Game.Wait(1);
                // tester01 is already in the server's data, so the request is refused with the
                // "account already exists" warning and the form stays open for a second try.
                Assert.Contains("PanelWarming(Clone) label=\"账号已存在\"", s.Run("dump " + UI.TrimEnd('/')));
                Assert.NotNull(GamePlayer.FindPath(Register + "/BtnEnter"));
                // The refusal must change nothing on the server: tester01 keeps the 123456 it
                // already had, not the pass123 just typed.
                Assert.Equal("123456", s.Server.State.AccountByName("tester01").S("password"));

                s.Run("type " + Register + "/InputAccount newbie01");
                s.Run("type " + Register + "/InputPassword pass123");
                s.Run("type " + Register + "/InputEnsurePassword pass123");
                Click(s, Register + "/BtnEnter");
                // The unused name succeeds and the game goes straight to the login main screen
                // with that account shown, with no separate login step.
                Assert.True(s.WaitFor(GameSession.LoginMain + "/BtnAccount/LabelAccount", 10));
                Assert.Contains("LabelAccount label=\"newbie01\"", s.Run("dump " + GameSession.LoginMain));
                Assert.Equal("pass123", s.Server.State.AccountByName("newbie01").S("password"));

                s.Game.Wait(1);
                Click(s, GameSession.LoginMain + "/BtnSelectServer");
                // S2 is the item for the second server; choosing it is what later makes the
                // account's lastServer 2.
                Assert.True(s.WaitFor(ServerItems + "/S2", 5));
                Assert.Contains("S2 label=\"2区 三顾茅庐", s.Run("dump " + ServerItems));
                Click(s, ServerItems + "/S2");
                Assert.Contains("LabelServerName label=\"2区 三顾茅庐\"", s.Run("dump " + GameSession.LoginMain));

                // No role on that server: entering leads to role creation.
                Click(s, GameSession.LoginMain + "/BtnEnter");
                Assert.True(s.WaitFor(RoleSex + "/BtnGirl", 10));
                Click(s, RoleSex + "/BtnGirl");
                Click(s, RoleSex + "/BtnNext");
                s.Game.Wait(1);
                // After BtnNext the name field must come up already filled, so the dump may not
                // show an empty input.
                Assert.DoesNotContain("input=\"\"", s.Run("dump " + RoleName + "/InputRoleName"));

                // A name already in use is refused and the screen stays.
                s.Run("type " + RoleName + "/InputRoleName 赵子龙");
                // 赵子龙 must already be a role name in the server's data for this refusal to happen.
                Click(s, RoleName + "/BtnCreate");
                s.Game.Wait(1);
                Assert.Contains("PanelWarming(Clone) label=\"名字已被使用\"", s.Run("dump " + UI.TrimEnd('/')));
                Assert.NotNull(GamePlayer.FindPath(RoleName + "/BtnCreate"));
                s.Run("type " + RoleName + "/InputRoleName 小乔乔");
                Click(s, RoleName + "/BtnCreate");

                // A level-1 role with the novice guide goes from the loading to the first battle
                // (HRLogicCombat.GotoFirstCopy).
                Assert.True(s.WaitFor(UI + "HRSceneCombatUI", 20));
                // The account id is read back by name so the role can be looked up by account and
                // server: it must exist on server 2 and not on server 1.
                long accountId = s.Server.State.AccountByName("newbie01").L("id");
                Assert.Equal(2, s.Server.State.AccountById(accountId).I("lastServer"));
                var role = s.Server.State.RoleOf(accountId, 2);
                Assert.Equal("小乔乔", role.S("name"));
                // Choosing BtnGirl is stored as sex 0.
                Assert.Equal(0, role.I("sex"));
                Assert.Null(s.Server.State.RoleOf(accountId, 1));
                // The client's own role data must match what the server stored: the same name, at
                // level 1.
                Assert.Equal("小乔乔", HRLogicRole.GetInstance().GetMainRoleData().UName);
                Assert.Equal(1, HRLogicRole.GetInstance().GetMainRoleData().Level);

                // The first pass (80001) plays from base_newhandcombat_tb: its story dialogue
                // (CombatStart) goes on by clicks, and its last wave's win is the server's.
                const string Plot = UI + "HRScenePlotDialogue/PanelPlotDialogue";
                Assert.True(s.WaitFor(Plot + "/AnchorBottom/LabelText", 15));
                s.Game.Wait(1);
                Assert.Contains("label=\"又来一个送死的！\"", s.Run("dump " + Plot));
                Click(s, Plot + "/BtnNext");
                Assert.Contains("label=\"黄巾贼子，看招！\"", s.Run("dump " + Plot));
                Click(s, Plot + "/BtnNext");
                const string Result = UI + "HRSceneCombatSettlementCopy/PanelCombatSettlementCopy/GroupShow";
                // A longer wait than elsewhere, since the battle's waves play out before the
                // settlement opens.
                Assert.True(s.WaitFor(Result + "/BtnOK", 30));
                s.Game.Wait(1);
                Assert.Contains("LabelExp label=\"60\"", s.Run("dump " + Result));
                // Single fails unless exactly one duplicates entry has pass 80001, and that entry
                // must hold one star.
                Assert.Equal(1, role.Objs("duplicates").Single(d => d.I("pass") == 80001).I("stars"));
                Assert.Equal(94, role.I("phy"));

                // Home, on the campaign's passes, where the novice guide shows its steps by clicks.
                Click(s, Result + "/BtnOK");
                const string Guide = UI + "HRSceneNoviceGuide/PanelNoviceGuide";
                Assert.True(s.WaitFor(Guide + "/GroupText/LabelText", 10));
                Assert.NotNull(GamePlayer.FindPath(UI + "HRSceneMainUI"));
                Assert.Contains("label=\"主公首战告捷，黄巾营寨已经开启！\"", s.Run("dump " + Guide));
                Click(s, Guide + "/GroupText/BtnNext");
                // mCurrentDisplayType is private, so reflection reads it from the guide's
                // HRSceneNoviceGuide component; after BtnNext the guide must have moved from its
                // text step to a ClickPrompt step.
                Assert.Equal(PublicClass.GUIDEDISPLAYTYPE.ClickPrompt, typeof(HRSceneNoviceGuide).GetField("mCurrentDisplayType", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(GamePlayer.FindPath(UI + "HRSceneNoviceGuide").GetComponent<HRSceneNoviceGuide>()));
            }
        }

        /// <summary>
        /// The order matters: a wrong old password first, so the stored one can be checked
        /// unchanged, then the right one, then a login with the old password that must fail before
        /// the new one succeeds.
        /// </summary>
        [Fact]
        public void APasswordChangeNeedsTheOldPasswordAndTheNewOneLogsIn()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.LogIn("tester02", "654321"));
                Click(s, GameSession.LoginMain + "/BtnAccount");
                Assert.True(s.WaitFor(GameSession.SetAccount + "/InputPassword", 5));
                Click(s, GameSession.SetAccount + "/BtnModifyPassword");
                Assert.True(s.WaitFor(ModifyPassword + "/InputAccount", 5));
                // The change form opens with the logged-in account's name already filled in.
                Assert.Contains("input=\"tester02\"", s.Run("dump " + ModifyPassword + "/InputAccount"));

                s.Run("type " + ModifyPassword + "/InputOldPassword 111111");
                s.Run("type " + ModifyPassword + "/InputNewPassword newpw777");
                s.Run("type " + ModifyPassword + "/InputEnsureNewPassword newpw777");
                Click(s, ModifyPassword + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Contains("PanelWarming(Clone) label=\"原密码错误\"", s.Run("dump " + UI.TrimEnd('/')));
                Assert.NotNull(GamePlayer.FindPath(ModifyPassword + "/BtnEnter"));
                Assert.Equal("654321", s.Server.State.AccountByName("tester02").S("password"));

                // Only the old password is retyped: the two new-password fields still hold
                // newpw777 from the refused try.
                s.Run("type " + ModifyPassword + "/InputOldPassword 654321");
                Click(s, ModifyPassword + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Equal("newpw777", s.Server.State.AccountByName("tester02").S("password"));
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneLoginModifyPassword"));
                // After the change the login form's password box is empty, so each login below
                // types its own password.
                Assert.Contains("input=\"\"", s.Run("dump " + GameSession.SetAccount + "/InputPassword"));
                s.Run("type " + GameSession.SetAccount + "/InputPassword 654321");
                Click(s, GameSession.SetAccount + "/BtnLogin");
                s.Game.Wait(1);
                // The old password no longer logs in: the success flag stays false and the login
                // button stays on screen.
                Assert.False(HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag());
                Assert.NotNull(GamePlayer.FindPath(GameSession.SetAccount + "/BtnLogin"));
                s.Run("type " + GameSession.SetAccount + "/InputPassword newpw777");
                Click(s, GameSession.SetAccount + "/BtnLogin");
                s.Game.Wait(1);
                Assert.True(HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag());
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneLoginSetAccount"));
            }
        }

        /// <summary>
        /// Changes the lineCapacity in the account section of the server's live state; taking the
        /// Sync lock keeps this write from overlapping the server's own use of Root.
        /// </summary>
        static void SetLineCapacity(GameSession s, int capacity)
        {
            lock (s.Server.State.Sync)
            {
                s.Server.State.Root["account"]["lineCapacity"] = capacity;
            }
        }

        /// <summary>
        /// Two GamePlayer instances share one server here: the first logs tester01 in and quits,
        /// and the second plays the next start on the same device and finds the account saved.
        /// </summary>
        [Fact]
        public void TheSavedAccountLogsInAtTheNextStartQueuesWhenFullAndLogsOut()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.LogIn("tester01", "123456"));
                s.Run("quit");
                s.Game.Wait(0);

                // The next start, same device: a new process has HRSceneLoginBg's first-start flag set.
                typeof(HRSceneLoginBg).GetField("mFirstAutoLoginFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
                // Static fields outlive the first GamePlayer in this process, so the first-start
                // flag has to be set back by reflection before the second game boots against the
                // same account URL.
                GamePlayer game = new GamePlayer();
                game.Boot(s.Server.AccountUrl);
                game.Wait(5);
                // With nothing typed, the login main screen shows tester01, the account the first
                // game saved.
                Assert.Contains("LabelAccount label=\"tester01\"", game.Execute("dump " + GameSession.LoginMain));

                // A full server puts the player in a queue, which re-checks until there is room.
                SetLineCapacity(s, -1);
                // A capacity of -1 leaves no room at all, so BtnEnter puts the player in the queue
                // with one ahead; raising it to 1000 lets a later re-check through.
                game.Execute("click " + GameSession.LoginMain + "/BtnEnter");
                game.Wait(2);
                Assert.Contains("LabelText label=\"服务器繁忙，前方还有1人排队\"", game.Execute("dump " + UI + "HRSceneLoginLinePrompt"));
                SetLineCapacity(s, 1000);
                // Eight seconds gives the queue time to re-check after the capacity rises.
                game.Wait(8);
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneLoginLinePrompt"));
                Assert.NotNull(GamePlayer.FindPath(UI + "HRSceneMainUI"));
                // 100001 is tester01's role, and exactly one server session must hold it.
                Assert.Single(s.Server.Sessions.Keys, x => x.RoleId == 100001);

                game.Execute("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/GroupMail/MoveGroupMail/BtnSetting");
                game.Wait(2);
                game.Execute("click " + UI + "HRSceneSetting/PanelSetting/BtnLoginOut");
                game.Wait(3);
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneMainUI"));
                Assert.NotNull(GamePlayer.FindPath(UI + "HRSceneLoginBg"));
                // Logging out returns to the login background with the account name kept in the
                // form, and the server is left with no sessions.
                Assert.Contains("input=\"tester01\"", game.Execute("dump " + GameSession.SetAccount + "/InputAccount"));
                Assert.Empty(s.Server.Sessions.Keys);
            }
        }

        // Another device: registers on the game socket and logs the role in (G_ROLE_LOGIN).
        static void LogInElsewhere(GameSession s, string accountId, string serverIndex)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", s.Server.SocketPort))
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = 5000;
                // Frame 10001 registers the connection under serverIndex_accountId; frame 10000
                // then carries the role-login request as JSON with the same account and server.
                SendFrame(stream, 10001, serverIndex + "_" + accountId);
                SendFrame(stream, 10000, "{\"ad\":\"" + accountId + "\",\"sid\":\"10020\",\"json\":{\"a\":\"" + accountId + "\",\"d\":\"" + serverIndex + "\"}}");
                // The read waits for any reply, up to the 5 s ReadTimeout (past which it throws an
                // IOException), so the server has handled the login before the using block closes
                // the socket.
                Assert.True(stream.Read(new byte[4], 0, 4) > 0);
            }
        }

        static void SendFrame(NetworkStream stream, short protoId, string body)
        {
            byte[] frame = SocketFramingTests.Frame(protoId, body);
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// One game session meets two losses in turn: a dropped connection, which must offer a
        /// reconnect, then the same role logging in from another device, which must end at the
        /// login.
        /// </summary>
        [Fact]
        public void ALostConnectionReconnectsAndALoginElsewhereGoesBackToLogin()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome("tester01", "123456"));
                s.Game.Wait(3);
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneLoginBg"));
                // DropConnections must find exactly one connection to close, the game's own.
                Assert.Equal(1, Account.DropConnections(s.Server));
                Assert.True(s.WaitFor(UI + "HRScenePrompt/PanelPromptText/SpritePanelText/LabelText", 5));
                string prompt = s.Run("dump " + UI + "HRScenePrompt");
                Assert.Contains("LabelText label=\"与服务器断开连接\"", prompt);
                Assert.Contains("BtnCancel label=\"重新连接\"", prompt);

                // Reconnect: the saved account logs in again and the role's data is reloaded.
                Click(s, UI + "HRScenePrompt/PanelPromptText/BtnCancel");
                s.Game.Wait(5);
                Assert.Null(GamePlayer.FindPath(UI + "HRScenePrompt"));
                // Reconnecting must leave exactly one server session for role 100001, not one for
                // the old connection and one for the new.
                Assert.Single(s.Server.Sessions.Keys, x => x.RoleId == 100001);
                Assert.NotNull(GamePlayer.FindPath(UI + "HRSceneMainUI"));

                // The role logs in from elsewhere: this one is put offline and goes back to the login.
                LogInElsewhere(s, "10001", "1");
                // Account 10001 on server 1 has to be the account whose role this game holds, or
                // no "logged in elsewhere" prompt would appear.
                Assert.True(s.WaitFor(UI + "HRScenePrompt/PanelPromptText/SpritePanelText/LabelText", 5));
                Assert.Contains("在其他地方登录", s.Run("dump " + UI + "HRScenePrompt"));
                // BtnEnter confirms the prompt, and the game must go back to the login background
                // with the home screen gone.
                Click(s, UI + "HRScenePrompt/PanelPromptText/BtnEnter");
                s.Game.Wait(3);
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneMainUI"));
                Assert.NotNull(GamePlayer.FindPath(UI + "HRSceneLoginBg"));
            }
        }
    }
}
