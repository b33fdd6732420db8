/*
 * The tests drive the game client through GameSession by clicking, typing and dumping scene paths,
 * and they read and seed the server's JSON state directly to set up a corps and to check what the
 * server stored. Each test opens a fresh session in a using block and edits the seeded corps or
 * roles before any screen reads them. It then goes through OpenCorps, and OpenTeam for copy tests,
 * so the head's client loads the prepared state. Ask runs a server handler directly under the
 * state lock to play another member's client, so flows with several players need only one real
 * client. Assertions match exact label text in dumps, and waits let the client finish its round
 * trip with the server before the next dump.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Player;
using Xunit;

namespace Tests
{
    // The corps' buildings, temple, log and its head's management, from the home screen's corps button.
    public class CorpsTests
    {
        /// <summary>
        /// Every path is absolute in the scene tree; Main lives under SceneParent because the corps
        /// main view is a scene, while the panels opened from it live under UIParent.
        /// </summary>
        const string UI = "GameRoot/UIParent/";
        const string Main = "GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene";
        /// <summary>
        /// Member rows are named by role id plus a suffix that follows the row's place in the list,
        /// as the sort test shows (100003_1 becomes 100003_0 once sorted to the top).
        /// </summary>
        const string Members = UI + "HRSceneArmyMember/PanelArmycorpMember/PanelMove/Items";
        const string Affairs = UI + "HRSceneArmyMilitaryAffairs/PanelArmyCorpMilitaryAffairs";
        const string Copies = UI + "HRSceneArmyCorpDuplicate/PanelArmyCorpDuplicate/PanelList/Items";
        const string Troops = UI + "HRSceneTroops/Paneltroops";

        /// <summary>
        /// Single throws unless exactly one corps exists, so tests that disband the corps read
        /// Objs("corps") instead of calling this afterwards. Tests seed the corps by writing
        /// through the returned object, so those writes come before OpenCorps loads the screen.
        /// </summary>
        static JsonObject Corps(GameSession s) => s.Server.State.Root.Objs("corps").Single();

        /// <summary>The seed's head of 青州军 (tester02) in the corps' main scene.</summary>
        static void OpenCorps(GameSession s)
        {
            // Logs in with the seed's head account. The one-second wait lets the home screen
            // settle before its corps button is clicked.
            Assert.True(s.EnterHome("tester02", "654321"));
            s.Game.Wait(1);
            s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
            // The longer timeout is because the main view loads as a whole scene; its name label
            // appearing marks the scene as ready.
            Assert.True(s.WaitFor(Main + "/AnchorBottom/GroupBg/LabelName", 8));
        }

        /// <summary>The head opens a team for the corps' first copy.</summary>
        static void OpenTeam(GameSession s)
        {
            // Callers set the corps' fbLevel first, as the copy tests do, so that the first copy
            // is open.
            OpenCorps(s);
            s.Run("click " + Main + "/BtnFB");
            // The order matters: copies list, then the first copy's troop panel, then its enter
            // button. A BtnBegin in row 0 means the server has made the team with the head as
            // leader.
            Assert.True(s.WaitFor(Copies + "/0/BtnSpritePanel", 5));
            s.Run("click " + Copies + "/0/BtnSpritePanel");
            Assert.True(s.WaitFor(Troops + "/PanelBack/BtnEnter", 5));
            s.Run("click " + Troops + "/PanelBack/BtnEnter");
            Assert.True(s.WaitFor(Troops + "/PanelMove/Items/0/BtnBegin", 5));
        }

        /// <summary>A request of another member's client (role id), answered by the server stand-in's handler.</summary>
        static Req Ask(GameSession s, long id, string msg, JsonObject args)
        {
            // Env's rd carries the role id that the handler treats as the requester. Args carry
            // the message's own fields as the tests name them.
            Req r = new Req { Host = s.Server, Env = new JsonObject { ["rd"] = id }, Args = args };
            // Holding State.Sync keeps this call from running at the same time as the server's own
            // request handling. Single throws if the message name matches no table key or more
            // than one. The handler leaves its answer on r, whose Cd the kick test reads.
            lock (s.Server.State.Sync) Handlers.Table.Single(h => h.Key.ToString() == msg).Value(r);
            return r;
        }

        [Fact]
        public void UpgradingTheShopSpendsConstructionAndShowsInTheLog()
        {
            using (GameSession s = new GameSession())
            {
                const string Box = UI + "HRSceneArmyCorpUpLevel/PanelArmyCorGuanGongTempleUpdate";
                // 4000 pays for the 2000 shop upgrade but leaves 2000, which is below the 3000
                // that the hall and temple each cost. The later asserts depend on this.
                Corps(s)["build"] = 4000;
                OpenCorps(s);
                // Each box names its building; cancelled, it sends nothing.
                s.Run("click " + Main + "/GroupBg/Hall/BtnHallUpLevel");
                Assert.True(s.WaitFor(Box + "/BG/Label", 5));
                Assert.Contains("label=\"消耗3000建设度，将军团大厅从2级升至3级\"", s.Run("dump " + Box));
                s.Run("click " + Box + "/BtnCancel");
                // All three boxes share one panel path, so the wait lets the cancelled box close
                // before the next WaitFor could match it.
                s.Game.Wait(0.5f);
                s.Run("click " + Main + "/GroupBg/GuanGongTemple/BtnGuanGongTempleUpLevel");
                Assert.True(s.WaitFor(Box + "/BG/Label", 5));
                Assert.Contains("label=\"消耗3000建设度，将关公庙从0级升至1级\"", s.Run("dump " + Box));
                s.Run("click " + Box + "/BtnCancel");
                s.Game.Wait(0.5f);
                s.Run("click " + Main + "/GroupBg/Shop/BtnShopUpLevel");
                Assert.True(s.WaitFor(Box + "/BG/Label", 5));
                Assert.Contains("label=\"消耗2000建设度，将军团商店从0级升至1级\"", s.Run("dump " + Box));
                // Only this confirm sends the upgrade; the two cancels above change nothing on the
                // server.
                s.Run("click " + Box + "/BtnDetermine");
                s.Game.Wait(2);
                string main = s.Run("dump " + Main);
                Assert.Contains("LabelShopLevel label=\" Lv.1\"", main);
                // 4000 minus the shop's 2000 leaves 2000 shown.
                Assert.Contains("LabelArmyCorpBuild label=\"2000\"", main);
                // 3000 more for the hall or the temple: their buttons are gone.
                Assert.DoesNotContain("BtnHallUpLevel", main);
                Assert.DoesNotContain("BtnGuanGongTempleUpLevel", main);
                Assert.Equal(1, Corps(s).I("shopLevel"));

                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomGroupArmyCorp/BtnDynamic");
                // The log row's name starts with the acting role's id, 100002, the head who
                // upgraded.
                Assert.True(s.WaitFor(UI + "HRSceneArmyDynamic/PanelArmycorpDynamic/PanelMove/Items/100002_0", 5));
                Assert.Contains("100002_0/LabelContent label=\"[ffff00]貂蝉[ffffff]将军团建筑升至1级[-][-]\"", s.Run("dump " + UI + "HRSceneArmyDynamic"));
            }
        }

        [Fact]
        public void TheTempleVisitPaysItsLevelsRewardOnceADay()
        {
            using (GameSession s = new GameSession())
            {
                const string Temple = UI + "HRSceneArmyCorpGuanGongTemple/PanelArmyCorpGuanGongTemple";
                // Temple level 1 sets the day reward shown as 1 and the 5000 silver paid below.
                Corps(s)["templeLevel"] = 1;
                JsonObject head = s.Server.State.RoleById(100002);
                // Contribution is seeded to 500, and after the visit the panel shows 450.
                head["legionContr"] = 500;
                // Silver is captured before the visit so the check below can compare the stored
                // role against it plus 5000.
                int silver = head.I("silver");
                OpenCorps(s);
                s.Run("click " + Main + "/BtnGuanGongTemple");
                Assert.True(s.WaitFor(Temple + "/BtnVisit", 5));
                Assert.Contains("LabelDayReward label=\"1\"", s.Run("dump " + Temple));
                s.Run("click " + Temple + "/BtnVisit");
                Assert.True(s.WaitFor(UI + "HRSceneGetRewardList", 5));
                string reward = s.Run("dump " + UI + "HRSceneGetRewardList");
                Assert.Contains("24001/LabelNum label=\"5000\"", reward);
                Assert.Contains("24006/LabelNum label=\"50\"", reward);
                Assert.Contains("LabelPersonalContributionNum label=\"450\"", s.Run("dump " + Temple));
                Assert.Equal(silver + 5000, head.I("silver"));
                // Visited today: the button is shut.
                Assert.StartsWith("not clickable", s.Run("click " + Temple + "/BtnVisit"));

                // The rewards by level, the temple's own first.
                s.Run("click " + UI + "HRSceneGetRewardList/PanelGetRewardList/PanelBg/BtnEnter");
                s.Game.Wait(1);
                s.Run("click " + Temple + "/BtnReward");
                // Waiting for Items/2 makes sure the list is built as far as the level-2 row
                // before it is dumped.
                Assert.True(s.WaitFor(UI + "HRSceneArmyCorpGuanGongTempleReward/PanelArmyCorpGuanGongTempleReward/MovePanel/Items/2", 5));
                string levels = s.Run("dump " + UI + "HRSceneArmyCorpGuanGongTempleReward");
                Assert.Contains("Items/0/LabelTitle label=\"当前奖励\"", levels);
                Assert.Contains("Items/2/LabelTitle label=\"2级奖励\"", levels);
                Assert.Contains("Items/2/LabelSilverCoinNum label=\"10000\"", levels);
            }
        }

        [Fact]
        public void TheHeadAppointsADeputyThenExpelsHim()
        {
            using (GameSession s = new GameSession())
            {
                // s.Role is 100001 (赵子龙). Adding it to the corps and setting its corp to 1 makes
                // both the corps list and the role agree on membership.
                Corps(s).Arr("members").Add(100001);
                s.Role["corp"] = 1;
                // Three days and one hour back keeps the time safely past the three-day mark, so
                // the row reads "3天前建设" and not a shorter span.
                s.Role["corpBuilt"] = System.DateTime.Now.AddDays(-3).AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
                OpenCorps(s);
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomGroupArmyCorp/BtnMember");
                Assert.True(s.WaitFor(Members + "/100001_1/GroupMember/BtnItem", 5));
                Assert.Contains("100001_1/GroupMember/LabelBulid label=\"3天前建设\"", s.Run("dump " + Members));
                s.Run("click " + Members + "/100001_1/GroupMember/BtnItem");
                Assert.True(s.WaitFor(Affairs + "/BtnPostUp", 5));
                s.Run("click " + Affairs + "/BtnPostUp");
                s.Game.Wait(2);
                Assert.Contains("100001_1/GroupMember/LabelTitle label=\"副会长\"", s.Run("dump " + Members));
                // Post 1 is what the member list shows as 副会长.
                Assert.Equal(1, s.Role.I("corpPost"));

                s.Run("click " + Members + "/100001_1/GroupMember/BtnItem");
                // The post-down button appearing confirms the panel now treats him as deputy
                // before the kick is clicked.
                Assert.True(s.WaitFor(Affairs + "/BtnPostDown", 5));
                s.Run("click " + Affairs + "/BtnKickOut");
                Assert.True(s.WaitFor(UI + "HRSceneArmyCorpMembersAdministration/PanelArmyCorpAdministrationExpelMembers/Label", 5));
                Assert.Contains("label=\"确定将赵子龙踢出军团吗？\"", s.Run("dump " + UI + "HRSceneArmyCorpMembersAdministration"));
                s.Run("click " + UI + "HRSceneArmyCorpMembersAdministration/PanelArmyCorpAdministrationExpelMembers/BtnDetermine");
                s.Game.Wait(2);
                Assert.DoesNotContain("赵子龙", s.Run("dump " + Members));
                // Expelling clears the role's corp, and the corps is left with only the head as
                // its member.
                Assert.Equal(0, s.Role.I("corp"));
                Assert.Single(Corps(s).Arr("members"));
            }
        }

        [Fact]
        public void AMemberOnlineIsToldOfTheDisband()
        {
            using (GameSession s = new GameSession())
            {
                const string Prompt = UI + "HRScenePrompt/PanelPromptText";
                Corps(s).Arr("members").Add(100001);
                s.Role["corp"] = 1;
                // The member's client is logged in before the disband, so the server's notice
                // reaches a live client.
                Assert.True(s.EnterHome(1));
                // The head disbands, as his client would ask.
                Ask(s, 100002, "G_ARMY_DISBAND", new JsonObject { ["a"] = "" });
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                Assert.Contains("LabelText label=\"军团已解散\"", s.Run("dump " + Prompt));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                // After the prompt is confirmed it is destroyed, and the client returns to home
                // because it no longer has a corps.
                Assert.Null(GamePlayer.FindPath(UI + "HRScenePrompt"));
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneHome/PanelHome", 5));
            }
        }

        [Fact]
        public void TheHeadChangesThePasswordAndDisbandsWithIt()
        {
            using (GameSession s = new GameSession())
            {
                const string Manager = UI + "HRSceneArmyManager/PanelArmyCorpManager";
                const string Cipher = UI + "HRSceneArmyCorpModifyPassworld/PanelArmyCorpModifyCipher";
                const string Box = UI + "HRSceneArmyCorpMessage/PanelArmyCorpCreateCipher";
                OpenCorps(s);
                s.Run("click " + Main + "/AnchorTop/BtnManger");
                Assert.True(s.WaitFor(Manager, 5));
                s.Run("click " + Manager + "/BtnCipher");
                Assert.True(s.WaitFor(Cipher, 5));
                s.Run("type " + Cipher + "/InputOriginalPassword 123");
                s.Run("type " + Cipher + "/InputNewPassword abc");
                s.Run("type " + Cipher + "/InputConfirmationPassword abc");
                s.Run("click " + Cipher + "/BtnDetermine");
                // A wrong original password only raises the warning; the panel stays open for
                // another try.
                Assert.Contains("PanelWarming(Clone) label=\"原密码错误\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                s.Run("type " + Cipher + "/InputOriginalPassword");
                s.Run("click " + Cipher + "/BtnDetermine");
                s.Game.Wait(2);
                // On success the modify panel closes, and the corps now stores the new password.
                Assert.Null(GamePlayer.FindPath(Cipher));
                Assert.Equal("abc", Corps(s).S("password"));

                s.Run("click " + Main + "/AnchorTop/BtnManger");
                Assert.True(s.WaitFor(Manager, 5));
                s.Run("click " + Manager + "/BtnDissolution");
                Assert.True(s.WaitFor(Box, 5));
                // Disbanding asks for the corps password again; the near miss abd must leave the
                // corps in place.
                s.Run("type " + Box + "/InputPassword abd");
                s.Run("click " + Box + "/BtnDetermine");
                s.Game.Wait(1);
                // Objs is used here rather than Corps so the count can be checked without Single
                // throwing later.
                Assert.Single(s.Server.State.Root.Objs("corps"));
                s.Run("type " + Box + "/InputPassword abc");
                s.Run("click " + Box + "/BtnDetermine");
                // Without a corps the list of corps opens.
                Assert.True(s.WaitFor(UI + "HRSceneArmyCorpList", 8));
                // The right password removes the corps from state and clears the head's corp
                // field.
                Assert.Empty(s.Server.State.Root.Objs("corps"));
                Assert.Equal(0, s.Server.State.RoleById(100002).I("corp"));
            }
        }
        [Fact]
        public void ATeamIsMadeForAnOpenCopyInvitesAndStartsOnlyWhenFull()
        {
            using (GameSession s = new GameSession())
            {
                const string Invite = UI + "HRSceneInvitedPlayers/PanelInvitedPlayers/PanelBg/PanelMove/Items";
                // Duplicate level 1 opens only the first copy; the second asks for level 2, as the
                // warning below shows.
                Corps(s)["fbLevel"] = 1;
                Corps(s).Arr("members").Add(100001);
                s.Role["corp"] = 1;
                OpenCorps(s);
                s.Run("click " + Main + "/BtnFB");
                Assert.True(s.WaitFor(Copies + "/1/BtnSpritePanel/LabelDuplicate", 5));
                Assert.Contains("0/BtnSpritePanel/LabelDuplicate label=\"黄巾之乱\"", s.Run("dump " + Copies));
                // The second copy waits for a higher duplicate level.
                s.Run("click " + Copies + "/1/BtnSpritePanel");
                Assert.Contains("PanelWarming(Clone) label=\"开启条件：军团等级达到2级\"", s.Run("dump GameRoot/UIParent"));
                s.Run("click " + Copies + "/0/BtnSpritePanel");
                Assert.True(s.WaitFor(Troops + "/PanelBack/BtnEnter", 5));
                // The copy's rewards.
                s.Run("click " + Troops + "/PanelBack/AchorTop/BtnLook");
                Assert.True(s.WaitFor(UI + "HRSceneArmyGift/PanelIndianaTenGift/PanelMove/Items/2/LabelName", 5));
                Assert.Contains("Items/2/LabelName label=\"青钢剑\"", s.Run("dump " + UI + "HRSceneArmyGift"));
                s.Run("click " + UI + "HRSceneArmyGift/PanelIndianaTenGift/BtnClose");
                s.Game.Wait(1);
                s.Run("click " + Troops + "/PanelBack/BtnEnter");
                Assert.True(s.WaitFor(Troops + "/PanelMove/Items/0/BtnBegin", 5));
                // "1/3" means the new team holds only its leader out of three places.
                Assert.Contains("LabelRanNums label=\"1/3\"", s.Run("dump " + Troops));
                Assert.Single(Corps(s).Objs("teams"));
                // A member of the corps is invited to the team.
                s.Game.Wait(1);
                s.Run("click " + Troops + "/PanelBack/AchorButton/BtnInvite");
                // Invite rows are named by role id, and only corps members not yet invited are
                // listed.
                Assert.True(s.WaitFor(Invite + "/100001/BtnInvited", 5));
                Assert.Contains("100001/LabelPlayerName label=\"赵子龙  Lv.12\"", s.Run("dump " + Invite));
                s.Run("click " + Invite + "/100001/BtnInvited");
                s.Game.Wait(1);
                // Once invited, the member's row leaves the list.
                Assert.DoesNotContain("赵子龙", s.Run("dump " + Invite));
                // The invite is stored on the invitee's role as the team's id, which ties the two
                // together.
                Assert.Equal(Corps(s).Objs("teams").Single().I("id"), s.Role.Arr("corpInvites").Single().GetValue<int>());
                s.Run("click " + UI + "HRSceneInvitedPlayers/PanelInvitedPlayers/BtnClose");
                s.Game.Wait(1);
                s.Run("click " + Troops + "/PanelMove/Items/0/BtnBegin");
                // Begin is refused while the team is short of three.
                Assert.Contains("PanelWarming(Clone) label=\"队伍人数不足\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                s.Run("click " + Troops + "/PanelBack/AchorButton/BtnDismiss");
                Assert.True(s.WaitFor(Troops + "/PanelBack/BtnEnter", 5));
                // Dismissing removes the team from the corps, and the panel goes back to its enter
                // button.
                Assert.Empty(Corps(s).Objs("teams"));
            }
        }
        [Fact]
        public void AFullTeamFightsTheCopyOnceADay()
        {
            using (GameSession s = new GameSession())
            {
                // A JSON round trip gives an independent copy of the session's role, which is then
                // renamed and given a new id to make a third player.
                JsonObject other = (JsonObject)JsonNode.Parse(s.Role.ToJsonString());
                other["id"] = 100003;
                other["account"] = 0;
                other["name"] = "张辽";
                s.Server.State.Root.Arr("roles").Add(other);
                s.Role["corp"] = 1;
                other["corp"] = 1;
                // Only the leader's one general fights, to keep the fight short.
                s.Role["generals"] = new JsonArray();
                other["generals"] = new JsonArray();
                Corps(s)["fbLevel"] = 1;
                Corps(s).Arr("members").Add(100001);
                Corps(s).Arr("members").Add(100003);
                OpenTeam(s);
                // The two others join, as their clients would.
                foreach (int id in new[] { 100001, 100003 })
                    Ask(s, id, "G_ARMYCORPDUPLICATE_JOINTEAM", new JsonObject { ["b"] = Corps(s).Objs("teams").Single().I("id"), ["c"] = 1 });
                s.Game.Wait(1);
                // The leader puts 张辽 before 赵子龙.
                const string Order = UI + "HRSceneSequencePlayers/PanelSequencePlayers/PanelBg/PanelMove/Items";
                s.Run("click " + Troops + "/PanelBack/AchorButton/BtnOut");
                Assert.True(s.WaitFor(Order + "/1/BtnDown", 5));
                // Moving row 1 (赵子龙) down swaps him with 张辽, so the stored order becomes
                // [100002,100003,100001], as checked below.
                s.Run("click " + Order + "/1/BtnDown");
                s.Game.Wait(0.5f);
                Assert.Contains("Items/1/LabelPlayerName label=\"张辽  Lv.12\"", s.Run("dump " + UI + "HRSceneSequencePlayers"));
                s.Run("click " + UI + "HRSceneSequencePlayers/PanelSequencePlayers/BtnClose");
                s.Game.Wait(1);
                Assert.Equal("[100002,100003,100001]", Corps(s).Objs("teams").Single().Arr("members").ToJsonString());
                s.Run("click " + Troops + "/PanelMove/Items/0/BtnBegin");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneCombatPeople", 8));
                // The fight runs on its own, so the settlement is given up to 60 seconds to
                // appear.
                Assert.True(s.WaitFor(UI + "HRSceneCombatPeopleSettlementCopy", 60));
                s.Game.Wait(3);
                string end = s.Run("dump " + UI + "HRSceneCombatPeopleSettlementCopy");
                Assert.Contains("LabelName2 label=\"黄巾之乱\"", end);
                Assert.Contains("TopGroup/1/02(Clone)/Card/Group/LabelNum label=\"胜场：2/2\"", s.Run("dump GameRoot/SceneParent/HRSceneCombatPeople"));
                // Every member, including the two who joined through Ask, has one copy challenge
                // counted for the day.
                Assert.All(new[] { 100001, 100002, 100003 }, id => Assert.Equal(1, s.Server.State.RoleById(id).I("corpFbs")));
                // The team is removed once the fight settles.
                Assert.Empty(Corps(s).Objs("teams"));
                // The report: a row a round.
                s.Run("click " + UI + "HRSceneCombatPeopleSettlementCopy/PanelCombatPeopleSettlementCopy/GroupShow/BtnReport");
                // Rows are renamed to their round's own combat id.
                string report = "";
                // Polls every 0.25 s for at most 20 tries, about 5 s, until the ninth round's row
                // has loaded.
                for (int i = 0; i < 20 && !report.Contains("第9轮"); i++)
                {
                    s.Game.Wait(0.25f);
                    report = s.Run("dump " + UI + "HRScenePeopleReport");
                }
                // Matches is used because rows take their round's combat id as their name, so the
                // index is not fixed.
                Assert.Matches("Items/\\d+/LabelRankReward label=\"第9轮\"", report);
                Assert.Matches("Items/\\d+/Card1/LanelGoodsName1 label=\"曹操\"", report);
                // Back from the report and the settlement to the corps' copies.
                s.Run("click " + UI + "HRScenePeopleReport/PanelPeopleReport/BtnClose");
                s.Game.Wait(1);
                s.Run("click " + UI + "HRSceneCombatPeopleSettlementCopy/PanelCombatPeopleSettlementCopy/GroupShow/BtnOK");
                Assert.True(s.WaitFor(UI + "HRSceneArmyCorpDuplicate/PanelArmyCorpDuplicate/PanelBack/Achor/LabelAssistanceNum", 10));
                s.Game.Wait(1);
                // After the day's one fight, the copies panel shows no challenges left.
                Assert.Contains("LabelAssistanceNum label=\"今日挑战次数：0\"", s.Run("dump " + UI + "HRSceneArmyCorpDuplicate"));
            }
        }
        [Fact]
        public void TheLeaderKicksAMemberOutOfTheTeamAndAMemberCannot()
        {
            using (GameSession s = new GameSession())
            {
                Corps(s)["fbLevel"] = 1;
                Corps(s).Arr("members").Add(100001);
                s.Role["corp"] = 1;
                OpenTeam(s);
                JsonObject team = Corps(s).Objs("teams").Single();
                // 赵子龙 joins, as his client would ask, and would kick the leader: only the leader kicks.
                Ask(s, 100001, "G_ARMYCORPDUPLICATE_JOINTEAM", new JsonObject { ["b"] = team.I("id"), ["c"] = 1 });
                // A kick from a member who is not the leader gets code "2", and the team keeps the
                // leader.
                Assert.Equal("2", Ask(s, 100001, "G_ARMYCORPDUPLICATE_KICK", new JsonObject { ["a"] = team.I("id"), ["b"] = 100002, ["c"] = 1 }).Cd);
                // The joined member shows on the leader's screen as row 1 with a kick button.
                Assert.True(s.WaitFor(Troops + "/PanelMove/Items/1/BtnShot", 5));
                Assert.Contains("Items/1/LabelRankName label=\"赵子龙\"", s.Run("dump " + Troops));

                s.Run("click " + Troops + "/PanelMove/Items/1/BtnShot");
                s.Game.Wait(1);
                // The leader's kick leaves only the leader in the stored team.
                Assert.Equal("[100002]", team.Arr("members").ToJsonString());
                Assert.DoesNotContain("赵子龙", s.Run("dump " + Troops + "/PanelMove"));
                // The leader's headcount falls with the kick.
                Assert.Contains("LabelRanNums label=\"1/3\"", s.Run("dump " + Troops + "/PanelBack"));
            }
        }

        [Fact]
        public void TheApplicationsSortByLevel()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject other = (JsonObject)JsonNode.Parse(s.Role.ToJsonString());
                other["id"] = 100003;
                other["account"] = 0;
                other["name"] = "张辽";
                // Level 30 puts 张辽 above 赵子龙, who shows as Lv.12 elsewhere, so sorting by level
                // reverses the order in which they applied.
                other["level"] = 30;
                s.Server.State.Root.Arr("roles").Add(other);
                // The two applications are seeded in this order, which the list first shows as is
                // (100003 second).
                Corps(s).Arr("applies").Add(100001);
                Corps(s).Arr("applies").Add(100003);
                OpenCorps(s);
                s.Run("click " + Main + "/AnchorTop/BtnManger");
                Assert.True(s.WaitFor(UI + "HRSceneArmyManager", 5));
                s.Game.Wait(1);
                s.Run("click " + UI + "HRSceneArmyManager/PanelArmyCorpManager/BtnExamine");
                Assert.True(s.WaitFor(Members + "/100003_1/GroupApply/BtnAgree", 5));
                // The applications title and the reject-all button belong to the shared main UI
                // bar, so that is what is dumped.
                string chrome = s.Run("dump " + UI + "HRSceneMainUI");
                Assert.Contains("LabelTitle label=\"申请列表\"", chrome);
                Assert.Contains("label=\"一键拒绝\"", chrome);
                s.Run("click " + UI + "HRSceneArmyMember/PanelArmycorpMember/BtnSort");
                Assert.True(s.WaitFor(UI + "HRSceneArmySort", 5));
                s.Game.Wait(1);
                s.Run("click " + UI + "HRSceneArmySort/PanelArmyCorpSort/BtnLevel");
                // After the level sort 张辽 takes row 0 and 赵子龙 moves to row 1.
                Assert.True(s.WaitFor(Members + "/100003_0/LabelName", 5));
                Assert.Contains("100001_1/LabelName label=\"赵子龙\"", s.Run("dump " + Members));
            }
        }
    }
}
