/*
 * Plays the campaign through the client with GameSession: the main UI's campaign button, the
 * chapter and elite lists, the line-up, fights, sweeps, resets, star boxes and activities. After
 * each step it checks both the drawn labels and the role's JSON. OpenChapter, OpenElite and
 * OpenActivities each log in and leave a list open; tests edit the role before calling them so the
 * client loads the changed state. Fights are waited on with long limits because the client plays
 * them out, and the revive tests poll role fields and component state rather than trusting fixed
 * waits. The sums asserted follow from a starting 32000 silver, 500 gold and 60 stamina, with a
 * stage costing 6 stamina.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // The campaign and its fights: the main UI's campaign button opens the chapters, a
    // chapter its stages with their stars and star boxes; a stage is fought from the line-up to its
    // settlement (the server stand-in computes the fight, the client plays it), a passed stage is
    // swept, a stage out of times is reset for a 体力丹 or gold, and an open elite passes the server's check; a general
    // fallen in an elite's wave is revived for gold, as is one fallen in a panda activity's.
    public class CombatTests
    {
        /// <summary>
        /// Paths of the chapter list, a chapter's stage list, the settlement, the elite lists, the
        /// star box, the shared text prompt and the sweep's reward list; tests append item ids or
        /// child names to them.
        /// </summary>
        const string Chapters = "GameRoot/UIParent/HRSceneNormalDuplicate/PanelOrdinaryDuplicate/PanelList/Items/111";
        const string Pass = "GameRoot/UIParent/HRSceneNormalDuplicatePass/PanelDuplicatePass";
        const string Settlement = "GameRoot/UIParent/HRSceneCombatSettlementCopy/PanelCombatSettlementCopy";
        const string Elites = "GameRoot/UIParent/HRSceneEliteDuplicate/PanelEliteDuplicate/PanelList/Items/111";
        const string Elite = "GameRoot/UIParent/HRSceneEliteDuplicatePass/PanelEliteDuplicatePass";
        const string Box = "GameRoot/UIParent/HRSceneNormalDuplicateUIReward/PanelDuplicateReward";
        const string Prompt = "GameRoot/UIParent/HRScenePrompt/PanelPromptText";
        const string Sweep = "GameRoot/UIParent/HRSceneContinuousCombatReward/PanelContinuousCombatReward/Panel";

        /// <summary>
        /// Logs in and gives the main UI 3 seconds, then opens the campaign. It checks that chapter
        /// 87000 is 黄巾之乱, opens it, and waits for stage 80001's row, so tests start on the stage
        /// list.
        /// </summary>
        static void OpenChapter(GameSession s)
        {
            Assert.True(s.EnterHome("tester01", "123456"));
            s.Game.Wait(3);
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
            Assert.True(s.WaitFor(Chapters + "/87000", 10));
            Assert.Contains("LabelName label=\"黄巾之乱\"", s.Run("dump " + Chapters + "/87000"));
            s.Run("click " + Chapters + "/87000");
            Assert.True(s.WaitFor(Pass + "/PanelList/Items/80001", 10));
            s.Game.Wait(1);
        }

        /// <summary>Logs in at level 15 and opens the elite 88000's stage list from the campaign's elite tab.</summary>
        static void OpenElite(GameSession s)
        {
            s.Role["level"] = 15;
            OpenChapter(s);
            // The first TopButton(Clone) is the elite tab; the activities tab is the second one,
            // [1].
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
            Assert.True(s.WaitFor(Elites + "/88000", 10));
            s.Run("click " + Elites + "/88000");
            Assert.True(s.WaitFor(Elite + "/PanelList/Items/88000", 10));
            s.Game.Wait(1);
        }

        /// <summary>
        /// Stage 80001 has 5 times left, and a sweep fights all five. 5 × 600 = 3000 silver takes
        /// 32000 to 35000, 5 × 6 stamina takes 60 to 30, and the stage's times drop to 0.
        /// </summary>
        [Fact]
        public void SweepingAPassedStageSpendsVigorAndShowsEachFightsRewards()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["vip"] = 1; // sweeping needs VIP1 or level 30: the test's own paid role
                OpenChapter(s);
                // 5/9 is the chapter's star count before anything is fought; the star box tests
                // build on it.
                Assert.Contains("LabelCurrentNum label=\"5/9\"", s.Run("dump " + Pass + "/PanelReward"));
                Assert.Contains("LabelNum label=\"剩余次数：5\"", s.Run("dump " + Pass + "/PanelList/Items/80001"));

                s.Run("click " + Pass + "/PanelList/Items/80001/BtnCheck");
                // Sweep/4 is the fifth fight's entry, so waiting on it waits until the whole list
                // is drawn.
                Assert.True(s.WaitFor(Sweep + "/4", 10));
                string fifth = s.Run("dump " + Sweep + "/4");
                Assert.Contains("LabelNum label=\"第5场\"", fifth);
                Assert.Contains("LabelSilver label=\"600\"", fifth);
                Assert.Contains("LabelExp label=\"60\"", fifth);
                Assert.Contains("GroupReaw/20001_1", fifth);
                Assert.Contains("LabelNum label=\"剩余次数：0\"", s.Run("dump " + Pass + "/PanelList/Items/80001"));
                // The top bar's stamina label must agree with the role's 30.
                Assert.Contains("LabelEndurance label=\"30/100\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop"));

                JsonObject role = s.Role;
                Assert.Equal(30, role.I("phy"));
                Assert.Equal(35000, role.I("silver"));
                Assert.Equal(0, role.Objs("duplicates").First(d => d.I("pass") == 80001).I("times"));
                Assert.Equal(10, role.Objs("props").First(p => p.I("id") == 20001).I("num"));
            }
        }

        /// <summary>
        /// Stage 80003 has no entry in the role yet. Winning it with the default line-up earns one
        /// star, takes 6 stamina (60 to 54), gives 600 silver (32000 to 32600) and a 关羽碎片, and
        /// creates its entry with stars 1 and times 4.
        /// </summary>
        [Fact]
        public void FightingANewStageRunsTheFightToItsSettlementAndKeepsItsStar()
        {
            using (GameSession s = new GameSession())
            {
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80003");
                // Waiting for 60001 under BtnLocation2 waits until the line-up's cards are placed,
                // so the begin button acts on a full line-up.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // The combat scene's TopGroup node shows that the fight has begun; the settlement
                // then gets up to 90 seconds while the client plays the fight out.
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneCombat/PanelCombat/PanelPlay/Top/TopGroup/2/0", 15));
                Assert.True(s.WaitFor(Settlement + "/GroupShow/BtnOK", 90));
                s.Game.Wait(3);
                string shown = s.Run("dump " + Settlement + "/GroupShow");
                Assert.Contains("LabelName label=\"黄巾头目\"", shown);
                Assert.Contains("LabelLevel label=\"一星通关\"", shown);
                Assert.Contains("LabelExp label=\"60\"", shown);
                Assert.Contains("LabelGold label=\"600\"", shown);
                Assert.Contains("Items/0/Label label=\"关羽碎片\"", s.Run("dump " + Settlement + "/PanelShow"));

                JsonObject role = s.Role;
                Assert.Equal(54, role.I("phy"));
                // The stamina comes with its timers: 46 points to full, one each 6 minutes.
                Assert.InRange(HRLogicRole.GetInstance().GetMainRoleData().PhyBackFullTime, 45 * 360 - 60, 46 * 360);
                Assert.Equal(32600, role.I("silver"));
                JsonObject passed = role.Objs("duplicates").First(d => d.I("pass") == 80003);
                Assert.Equal(1, passed.I("stars"));
                Assert.Equal(4, passed.I("times"));
                Assert.Equal(13, role.Objs("props").First(p => p.I("id") == 22001).I("num"));

                // OK returns to the stage list, where the stage now has its sweep button and shows
                // 4 times left.
                s.Run("click " + Settlement + "/GroupShow/BtnOK");
                Assert.True(s.WaitFor(Pass + "/PanelList/Items/80003/BtnCheck", 15));
                Assert.Contains("LabelNum label=\"剩余次数：4\"", s.Run("dump " + Pass + "/PanelList/Items/80003"));
            }
        }

        /// <summary>
        /// Stage 80001, fought in two waves, still costs 6 stamina only once (60 to 54) and gives
        /// 600 silver. Its stored 3 stars are kept whatever this fight earned, and its times drop
        /// from 5 to 4.
        /// </summary>
        [Fact]
        public void AStageOfTwoWavesCostsItsVigorOnceAndKeepsItsBestStars()
        {
            using (GameSession s = new GameSession())
            {
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80001");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterBottom/SpriteDuplicateType/Group1");
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // Two waves get a longer limit for the settlement than a one-wave stage.
                Assert.True(s.WaitFor(Settlement + "/GroupShow/BtnOK", 120));
                s.Game.Wait(3);
                string shown = s.Run("dump " + Settlement + "/GroupShow");
                Assert.Contains("LabelName label=\"黄巾前哨\"", shown);
                Assert.Contains("LabelGold label=\"600\"", shown);

                JsonObject role = s.Role;
                Assert.Equal(54, role.I("phy"));
                JsonObject passed = role.Objs("duplicates").First(d => d.I("pass") == 80001);
                Assert.Equal(3, passed.I("stars"));
                Assert.Equal(4, passed.I("times"));
            }
        }

        /// <summary>
        /// 5 stamina is under the stage's 6. The click opens no line-up, the stage list stays, the
        /// stamina stays 5, and no entry for 80003 is created.
        /// </summary>
        [Fact]
        public void AStageWithoutTheVigorItCostsIsNotFought()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["phy"] = 5;
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80003");
                s.Game.Wait(2);
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneEmbattle"));
                Assert.NotNull(Player.GamePlayer.FindPath(Pass + "/PanelList/Items/80003"));
                Assert.Equal(5, s.Role.I("phy"));
                Assert.DoesNotContain(s.Role.Objs("duplicates"), d => d.I("pass") == 80003);
            }
        }

        /// <summary>
        /// Stages 80001 and 80002 are emptied and one 体力丹 (20007) is added. The reset of 80002 is
        /// paid by the pill, leaving gold at 500; the reset of 80001 then costs 10 gold (500 to
        /// 490). Each reset restores 10 times and opens no line-up.
        /// </summary>
        [Fact]
        public void AStageWithoutTimesLeftIsResetForAVigorPillThenForGold()
        {
            using (GameSession s = new GameSession())
            {
                s.Role.Objs("duplicates").First(d => d.I("pass") == 80001)["times"] = 0;
                s.Role.Objs("duplicates").First(d => d.I("pass") == 80002)["times"] = 0;
                s.Role.Arr("props").Add(J.O("uid", 90, "id", 20007, "num", 1));
                // Resets the pass out of times through its prompt, which names the 体力丹 held.
                void Reset(int pass, int pills)
                {
                    // Clicking a stage with no times left opens the reset prompt in place of the
                    // line-up.
                    s.Run("click " + Pass + "/PanelList/Items/" + pass);
                    Assert.True(s.WaitFor(Prompt + "/BtnEnter", 10));
                    Assert.Contains("label=\"是否花费10元宝重置挑战次数？（拥有体力丹" + pills + "个）\"", s.Run("dump " + Prompt));
                    s.Run("click " + Prompt + "/BtnEnter");
                    s.Game.Wait(3);
                    Assert.Contains("LabelNum label=\"剩余次数：10\"", s.Run("dump " + Pass + "/PanelList/Items/" + pass));
                }
                OpenChapter(s);
                // The 体力丹 held pays the first reset instead of gold.
                Reset(80002, 1);
                // The pill is spent: the role holds no 20007, gold is untouched, and 80001 still
                // shows 0 until its own reset.
                Assert.Equal(0, Bag.PropNum(s.Role, 20007));
                Assert.Equal(500, s.Role.I("gold"));
                Assert.Contains("LabelNum label=\"剩余次数：0\"", s.Run("dump " + Pass + "/PanelList/Items/80001"));
                Reset(80001, 0);
                // The paid reset, like the first, leaves the player on the stage list rather than
                // sending them to fight.
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneEmbattle"));

                JsonObject role = s.Role;
                Assert.Equal(490, role.I("gold"));
                JsonObject pass = role.Objs("duplicates").First(d => d.I("pass") == 80001);
                Assert.Equal(10, pass.I("times"));
                // The role's stage entry records cd 1 after the gold reset, alongside its restored
                // 10 times.
                Assert.Equal(1, pass.I("cd"));
            }
        }

        /// <summary>
        /// Adding stage 80003 with 1 star lifts the chapter from 5 to 6 of 9, which reaches the
        /// second box. Receiving it gives 10000 silver (32000 to 42000), 10 gold (500 to 510) and
        /// one more 21001 (2 to 3), records the box in starBoxes and closes the box screen.
        /// </summary>
        [Fact]
        public void AStarBoxReachedOpensOnceAndGivesItsRewards()
        {
            using (GameSession s = new GameSession())
            {
                s.Role.Arr("duplicates").Add(J.O("dup", 87000, "pass", 80003, "stars", 1, "times", 5));
                OpenChapter(s);
                Assert.Contains("LabelCurrentNum label=\"6/9\"", s.Run("dump " + Pass + "/PanelReward"));
                s.Run("click " + Pass + "/PanelReward/Anchor/Item0/StarGroup2/BtnReward2");
                Assert.True(s.WaitFor(Box + "/BtnReceive", 10));
                s.Game.Wait(1);
                // The box screen shows the 6 stars it asks for before the receive button is
                // pressed.
                Assert.Contains("LabelStarNum label=\"6\"", s.Run("dump " + Box));
                s.Run("click " + Box + "/BtnReceive");
                s.Game.Wait(3);
                Assert.Null(Player.GamePlayer.FindPath(Box));

                JsonObject role = s.Role;
                Assert.Equal(42000, role.I("silver"));
                Assert.Equal(510, role.I("gold"));
                Assert.Equal(3, role.Objs("props").First(p => p.I("id") == 21001).I("num"));
                Assert.Contains(role.Objs("starBoxes"), b => b.I("dup") == 87000 && b.I("stars") == 6);
            }
        }

        /// <summary>
        /// With 5 of 9 stars, the same box still opens for viewing, but receiving gives nothing:
        /// the screen stays, the silver stays 32000, and no box at 6 is recorded.
        /// </summary>
        [Fact]
        public void AStarBoxNotReachedIsNotOpened()
        {
            using (GameSession s = new GameSession())
            {
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelReward/Anchor/Item0/StarGroup2/BtnReward2");
                Assert.True(s.WaitFor(Box + "/BtnReceive", 10));
                s.Game.Wait(1);
                s.Run("click " + Box + "/BtnReceive");
                s.Game.Wait(2);
                Assert.NotNull(Player.GamePlayer.FindPath(Box));
                Assert.Equal(32000, s.Role.I("silver"));
                Assert.DoesNotContain(s.Role.Objs("starBoxes"), b => b.I("stars") == 6);
            }
        }

        /// <summary>
        /// At level 15 the elite tab lists 88000 as 黄巾精锐 with 3000 silver, 20 soul and 3 times
        /// left. Clicking it passes the server's check and opens the line-up.
        /// </summary>
        [Fact]
        public void AnOpenEliteShowsItsRewardsAndPassesTheServersCheckToTheLineUp()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["level"] = 15;
                OpenChapter(s);
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                Assert.True(s.WaitFor(Elites + "/88000", 10));
                Assert.Contains("LabelName label=\"黄巾精锐\"", s.Run("dump " + Elites + "/88000"));
                s.Run("click " + Elites + "/88000");
                Assert.True(s.WaitFor(Elite + "/PanelList/Items/88000", 10));
                s.Game.Wait(1);
                string item = s.Run("dump " + Elite + "/PanelList/Items/88000");
                Assert.Contains("LabelSliverNum label=\"3000\"", item);
                Assert.Contains("LabelSoulNum label=\"20\"", item);
                Assert.Contains("LabelSurplusNum label=\"剩余次数：3\"", item);
                s.Run("click " + Elite + "/PanelList/Items/88000");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                // The line-up holds the screen until its cards are loaded, then takes the elite list's place.
                s.Game.Wait(1);
                Assert.Null(Player.GamePlayer.FindPath(Elite));
            }
        }

        /// <summary>
        /// The elite fight gives 3000 silver (32000 to 35000) and a 关羽碎片, and uses one of its 3
        /// times, leaving eliteTimes at 2.
        /// </summary>
        [Fact]
        public void AnEliteIsFoughtToItsSettlementAndGivesItsSilverAndSoul()
        {
            using (GameSession s = new GameSession())
            {
                OpenElite(s);
                s.Run("click " + Elite + "/PanelList/Items/88000");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                Assert.True(s.WaitFor(Settlement + "/GroupShow/BtnOK", 120));
                s.Game.Wait(3);
                string shown = s.Run("dump " + Settlement + "/GroupShow");
                Assert.Contains("LabelGold label=\"3000\"", shown);
                Assert.Contains("Items/0/Label label=\"关羽碎片\"", s.Run("dump " + Settlement + "/PanelShow"));

                JsonObject role = s.Role;
                Assert.Equal(2, role.I("eliteTimes"));
                Assert.Equal(35000, role.I("silver"));
            }
        }

        // With the elite 88000 cleared, winning 汜水关's stage 80005 leaves the elite 88001 shut; winning its
        // last stage, 80006, opens it.
        [Fact]
        public void WinningADuplicatesLastStageOpensTheEliteItUnlocks()
        {
            using (GameSession s = new GameSession())
            {
                // Tab with (Clone) is the elite tab and Tab without it the normal one; each pass
                // clicks the first to inspect the elites and the second to return.
                const string Tab = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton";
                s.Role["level"] = 15;
                // 88000 is recorded as cleared, and 87001's stages up to 80005 are given, with
                // 80005 at 0 stars, so 80005 and 80006 are the wins still missing.
                s.Role.Arr("elites").Add(88000);
                s.Role.Arr("duplicates").Add(J.O("dup", 87000, "pass", 80003, "stars", 1, "times", 5));
                s.Role.Arr("duplicates").Add(J.O("dup", 87001, "pass", 80004, "stars", 1, "times", 10));
                s.Role.Arr("duplicates").Add(J.O("dup", 87001, "pass", 80005, "stars", 0, "times", 10));
                Assert.True(s.EnterHome("tester01", "123456"));
                s.Game.Wait(3);
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
                // Each pass wins one stage and then inspects the elite list: 88001 must be absent
                // after 80005 and present after 80006.
                foreach (int pass in new[] { 80005, 80006 })
                {
                    Assert.True(s.WaitFor(Chapters + "/87001", 10));
                    s.Run("click " + Chapters + "/87001");
                    Assert.True(s.WaitFor(Pass + "/PanelList/Items/" + pass, 10));
                    s.Game.Wait(1);
                    s.Run("click " + Pass + "/PanelList/Items/" + pass);
                    Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                    s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                    Assert.True(s.WaitFor(Settlement + "/GroupShow/BtnOK", 120));
                    s.Game.Wait(3);
                    s.Run("click " + Settlement + "/GroupShow/BtnOK");
                    // Waiting for the stage's sweep button shows that the settlement has closed
                    // and the win is drawn on the list.
                    Assert.True(s.WaitFor(Pass + "/PanelList/Items/" + pass + "/BtnCheck", 15));
                    s.Run("click " + Tab + "(Clone)");
                    Assert.True(s.WaitFor(Elites + "/88000", 10));
                    s.Game.Wait(1);
                    Assert.Equal(pass == 80006, Player.GamePlayer.FindPath(Elites + "/88001") != null);
                    s.Run("click " + Tab);
                }
                // Back on the normal tab, the chapter list is shown again.
                Assert.True(s.WaitFor(Chapters + "/87001", 10));
            }
        }

        /// <summary>
        /// Baby is the first card of the own side's combat buttons. Its BackShow child carries the
        /// revive collider, and its 0 child carries the card's SelfCombatPlayer.
        /// </summary>
        const string UI = "GameRoot/UIParent/HRSceneCombatUI/PanelCombatUI/PanelUI/";
        const string Baby = "GameRoot/SceneParent/HRSceneCombat/PanelCombat/PanelPlay/Button/ButtonGroup/1/";

        // The exp baby (1 blood) in front falls in the elite's first wave; with the auto fight off, before the
        // second wave its card offers a revive for 200 gold: refused while the server's gold is short (the
        // client still shows 500), then granted, the baby back for the waves to come.
        [Fact]
        public void AGeneralFallenInAnElitesFirstWaveIsRevivedForGold()
        {
            using (GameSession s = new GameSession())
            {
                // These two position changes set up the front line that the comment above
                // describes.
                s.Role.Objs("generals").Single(g => g.I("uid") == 8)["pos"] = 4;
                s.Role.Objs("generals").Single(g => g.I("uid") == 41)["pos"] = 1;
                OpenElite(s);
                s.Run("click " + Elite + "/PanelList/Items/88000");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // Once the first wave is fought the auto fight is turned off: the second waits for the begin
                // button, the fallen card's revive button on.
                for (int i = 0; i < 60 && s.Role["fallen"] == null; i++) s.Game.Wait(0.5f);
                s.Run("click " + UI + "BtnTrust");
                UnityEngine.BoxCollider revive = Player.GamePlayer.FindPath(Baby + "BackShow").GetComponent<UnityEngine.BoxCollider>();
                SelfCombatPlayer baby = Player.GamePlayer.FindPath(Baby + "0").GetComponent<SelfCombatPlayer>();
                // Polls for up to 60 seconds until the card shows as down (IsLive 2) with its
                // revive collider enabled; at the end of the test, 1 marks the card alive again.
                for (int i = 0; i < 120 && !(revive.enabled && baby.mCombatCard.IsLive == 2); i++) s.Game.Wait(0.5f);

                // Gold is cut to 100 on the role only, below the 200 price. The refusal therefore
                // comes from the role's side, and 20016 stays in fallen.
                s.Role["gold"] = 100;
                s.Run("click " + Baby + "BackShow");
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                Assert.Contains("花费200元宝复活", s.Run("dump " + Prompt));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Contains("元宝不足", s.Run("dump GameRoot/UIParent"));
                Assert.Equal(new[] { "20016" }, s.Role.Arr("fallen").Select(v => v.ToString()));

                // With 500 gold the revive goes through: 500 - 200 = 300, fallen empties and the
                // card is alive again.
                s.Role["gold"] = 500;
                s.Run("click " + Baby + "BackShow");
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Equal(300, s.Role.I("gold"));
                Assert.Empty(s.Role.Arr("fallen"));
                Assert.Equal(1, baby.mCombatCard.IsLive);
            }
        }

        /// <summary>
        /// With eliteTimes at 0 the row shows 剩余次数：0, and clicking it opens no line-up.
        /// </summary>
        [Fact]
        public void AnEliteWithoutTimesLeftIsRefusedBeforeTheLineUp()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["eliteTimes"] = 0;
                OpenElite(s);
                Assert.Contains("LabelSurplusNum label=\"剩余次数：0\"", s.Run("dump " + Elite + "/PanelList/Items/88000"));
                s.Run("click " + Elite + "/PanelList/Items/88000");
                s.Game.Wait(2);
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneEmbattle"));
            }
        }

        /// <summary>
        /// After sweeping 80001, sweeping 80002 meets the cooldown prompt at 190 gold. Paying
        /// leaves 500 - 190 = 310 gold and challenges at 19, with 80002's 5 times untouched. The
        /// next click sweeps 80002's five fights and uses the last 30 stamina (30 - 5 × 6 = 0).
        /// </summary>
        [Fact]
        public void TheSweepCooldownIsClearedForGoldBeforeTheNextSweepWhoseSurpriseIsShown()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["vip"] = 1; // sweeping needs VIP1 or level 30: the test's own paid role
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80001/BtnCheck");
                Assert.True(s.WaitFor(Sweep + "/4", 10));
                s.Run("click GameRoot/UIParent/HRSceneContinuousCombatReward/PanelContinuousCombatReward/BtnSpriteBlack");
                s.Game.Wait(1);
                // The first sweep's reward list must be closed before 80002's sweep button is
                // clicked.
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneContinuousCombatReward"));

                s.Run("click " + Pass + "/PanelList/Items/80002/BtnCheck");
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 10));
                Assert.Contains("label=\"是否花费190元宝清除扫荡冷却时间？\"", s.Run("dump " + Prompt));
                // The cooldown prompt comes before any fight, so 80002 still has its 5 times.
                Assert.Equal(5, s.Role.Objs("duplicates").First(d => d.I("pass") == 80002).I("times"));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(2);
                Assert.Equal(310, s.Role.I("gold"));
                Assert.Equal(19, s.Role.I("challenges"));

                s.Run("click " + Pass + "/PanelList/Items/80002/BtnCheck");
                s.Game.Wait(3);
                Assert.Equal(0, s.Role.I("phy"));
                Assert.Equal(0, s.Role.Objs("duplicates").First(d => d.I("pass") == 80002).I("times"));

                // The pass's second goods come as the sweep's surprise, shown once its rewards close.
                s.Run("click GameRoot/UIParent/HRSceneContinuousCombatReward/PanelContinuousCombatReward/BtnSpriteBlack");
                const string Surprise = "GameRoot/UIParent/HRSceneNormalDuplicateTreasures/PanelDuplicateTreasures";
                                Assert.True(s.WaitFor(Surprise + "/PanelList/Items/0/LabelName", 5));
                string shown = s.Run("dump " + Surprise);
                Assert.Contains("LabelName label=\"铜宝箱\"", shown);
                Assert.Contains("LabelNum label=\"x1\"", shown);
                // The surprise's copper box is already in the role: 21001 rises from 2 to 3.
                Assert.Equal(3, s.Role.Objs("props").First(p => p.I("id") == 21001).I("num"));
                s.Run("click " + Surprise + "/BtnCenter");
                s.Game.Wait(1);
                Assert.Null(Player.GamePlayer.FindPath(Surprise));
            }
        }

        const string Activities = "GameRoot/UIParent/HRSceneActivityDuplicatePass/PanelActivitiesDuplicatePass/PanelList/Items/";
        const string Tree = "GameRoot/UIParent/HRSceneActivitiesDuplicateMoneyTreeReward/PanelActivitiesDuplicateMoneyTree";

        /// <summary>
        /// Sets the level before login (25 by default; 30 and 35 where a test needs them), opens a
        /// chapter, then the second top tab, and waits for the money tree 89000's row.
        /// </summary>
        static void OpenActivities(GameSession s, int level = 25)
        {
            s.Role["level"] = level;
            OpenChapter(s);
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[1]");
            Assert.True(s.WaitFor(Activities + "89000", 10));
            s.Game.Wait(1);
        }

        /// <summary>
        /// The row shows 2 fights left today and 1 shake, and the tree's 5000 entry shows 200 extra
        /// gold. Striking the tree down gives 300 silver (32000 to 32300), and the row then drops
        /// to 1 left.
        /// </summary>
        [Fact]
        public void TheMoneyTreeIsStruckForItsRoundsAndPaysSilverByTheHarm()
        {
            using (GameSession s = new GameSession())
            {
                s.Role.Arr("props").Add(J.O("uid", 90, "id", 20065, "num", 1));
                OpenActivities(s);
                // Elite and activity fights left: both their tabs are marked.
                const string Tabs = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)";
                // Both tabs' marks must appear within a second of the list opening.
                Assert.True(s.WaitFor(Tabs + "[0]/SpritePoint", 1) && s.WaitFor(Tabs + "[1]/SpritePoint", 1));
                Assert.Contains("LabelNum label=\"今日剩余次数：2  摇钱次数：1\"", s.Run("dump " + Activities + "89000"));
                Assert.Contains("LabelNum label=\"今日剩余次数：2\"", s.Run("dump " + Activities + "89001"));
                s.Run("click " + Activities + "89000");
                Assert.True(s.WaitFor(Tree + "/5000", 10));
                Assert.Contains("LabelAdditionalGoldNum label=\"200\"", s.Run("dump " + Tree + "/5000"));
                s.Run("click " + Tree + "/BtnChallenge");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                const string Result = "GameRoot/UIParent/HRSceneCombatSettlementResult/PanelCombatSettlementResult";
                Assert.True(s.WaitFor(Result + "/BtnOK", 90));
                s.Game.Wait(0.5f);
                // The tree (2500 blood) falls within its rounds: 2500 / 10 + the 50 of harm 1000.
                string shown = s.Run("dump " + Result);
                // Label1 is the harm, 2500; Label2 is the silver, 2500 / 10 = 250 plus 50, which
                // makes 300.
                Assert.Contains("Label1 label=\"2500\"", shown);
                Assert.Contains("Label2 label=\"300\"", shown);
                Assert.Equal(32300, s.Role.I("silver"));

                s.Run("click " + Result + "/BtnOK");
                Assert.True(s.WaitFor(Activities + "89000", 15));
                s.Game.Wait(1);
                // Only the day's fights drop; the shake count stays 1.
                Assert.Contains("LabelNum label=\"今日剩余次数：1  摇钱次数：1\"", s.Run("dump " + Activities + "89000"));
            }
        }

        /// <summary>
        /// At level 30, 89001 is fought to its settlement and gives 3000 exp and 3000 silver (32000
        /// to 35000); the role's activityTimes then holds 1 under 89001.
        /// </summary>
        [Fact]
        public void AnActivityIsFoughtWaveByWaveToItsSettlement()
        {
            using (GameSession s = new GameSession())
            {
                OpenActivities(s, 30);
                s.Run("click " + Activities + "89001");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                Assert.True(s.WaitFor(Settlement + "/GroupShow/BtnOK", 120));
                s.Game.Wait(3);
                string shown = s.Run("dump " + Settlement + "/GroupShow");
                Assert.Contains("LabelExp label=\"3000\"", shown);
                Assert.Contains("LabelGold label=\"3000\"", shown);
                Assert.Equal(35000, s.Role.I("silver"));
                Assert.Equal(1, s.Role["activityTimes"].I("89001"));
            }
        }

        // The panda activity (89002, three waves, the client's list ids 5-7): the baby fallen in its first wave (played
        // from the server's rounds) starts the second down ("h" 2 in the wave's cards); with the auto fight off, before
        // the second its card offers the revive for 200 gold.
        [Fact]
        public void AGeneralFallenInAPandaActivityIsRevivedBeforeItsSecondWave()
        {
            using (GameSession s = new GameSession())
            {
                s.Role.Objs("generals").Single(g => g.I("uid") == 8)["pos"] = 4;
                s.Role.Objs("generals").Single(g => g.I("uid") == 41)["pos"] = 1;
                OpenActivities(s, 35);
                s.Run("click " + Activities + "89002");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // Polls for up to 60 seconds until the role's activityWave for 89002 reads 1. The
                // ?. keeps the loop running while that field is still absent.
                for (int i = 0; i < 120 && s.Role["activityWave"]?.I("89002") != 1; i++) s.Game.Wait(0.5f);
                s.Run("click " + UI + "BtnTrust");
                UnityEngine.BoxCollider revive = Player.GamePlayer.FindPath(Baby + "BackShow").GetComponent<UnityEngine.BoxCollider>();
                SelfCombatPlayer baby = Player.GamePlayer.FindPath(Baby + "0").GetComponent<SelfCombatPlayer>();
                for (int i = 0; i < 120 && !(revive.enabled && baby.mCombatCard.IsLive == 2); i++) s.Game.Wait(0.5f);

                s.Run("click " + Baby + "BackShow");
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                Assert.Contains("花费200元宝复活", s.Run("dump " + Prompt));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                // The revive is paid at once here: 500 - 200 = 300 gold, fallen is empty and the
                // card is alive again.
                Assert.Equal(300, s.Role.I("gold"));
                Assert.Empty(s.Role.Arr("fallen"));
                Assert.Equal(1, baby.mCombatCard.IsLive);
            }
        }

        /// <summary>
        /// With 0 tree fights left, clicking 89000 opens no tree screen and raises 摇钱树今日次数已用完.
        /// </summary>
        [Fact]
        public void TheMoneyTreeWithoutTimesOrItsGoodsIsNotOpened()
        {
            using (GameSession s = new GameSession())
            {
                // The whole activityTimes object is replaced, so 89000 is its only key.
                s.Role["activityTimes"] = J.O("89000", 0);
                OpenActivities(s);
                s.Run("click " + Activities + "89000");
                s.Game.Wait(1);
                Assert.Null(Player.GamePlayer.FindPath(Tree));
                Assert.Contains("PanelWarming(Clone) label=\"摇钱树今日次数已用完\"", s.Run("dump GameRoot/UIParent"));
            }
        }

        /// <summary>
        /// 20 stamina is short of the 30 that five fights of 6 each would take, so no sweep list
        /// opens and the stamina and times stay unchanged.
        /// </summary>
        [Fact]
        public void ASweepWithoutTheVigorOfAllItsFightsIsNotSent()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["phy"] = 20;
                s.Role["vip"] = 1; // sweeping needs VIP1 or level 30: the test's own paid role
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80001/BtnCheck");
                s.Game.Wait(2);
                Assert.Null(Player.GamePlayer.FindPath(Sweep));
                Assert.Contains("LabelNum label=\"剩余次数：5\"", s.Run("dump " + Pass + "/PanelList/Items/80001"));
                Assert.Equal(20, s.Role.I("phy"));
                Assert.Equal(5, s.Role.Objs("duplicates").First(d => d.I("pass") == 80001).I("times"));
            }
        }

        /// <summary>
        /// With 20 stamina, the sweep button opens the pill tips instead. Using a pill with none
        /// held is refused with 没有体力丹. Buying one costs 20 gold and shows 拥有：1, and using it closes
        /// the tips and raises the stamina from 20 to 80.
        /// </summary>
        [Fact]
        public void WithoutVigorThePillBoxBuysAPillAndUsesIt()
        {
            using (GameSession s = new GameSession())
            {
                const string Tips = "GameRoot/UIParent/HRSceneBagTipsGoods/PanelBagTipGoods/PanelBg";
                s.Role["phy"] = 20;
                // Gold is read first, so the pill's price is checked as a difference rather than
                // as a fixed total.
                int gold = s.Role.I("gold");
                s.Role["vip"] = 1; // sweeping needs VIP1 or level 30: the test's own paid role
                OpenChapter(s);
                s.Run("click " + Pass + "/PanelList/Items/80001/BtnCheck");
                Assert.True(s.WaitFor(Tips + "/BtnUse", 5));
                Assert.Contains("LabelTextAdd3 label=\"拥有：0\"", s.Run("dump " + Tips));
                s.Run("click " + Tips + "/BtnUse");
                Assert.Contains("label=\"没有体力丹\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                s.Run("click " + Tips + "/BtnBuy");
                s.Game.Wait(1);
                string bought = s.Run("dump " + Tips);
                Assert.Contains("LabelTextAdd3 label=\"拥有：1\"", bought);
                Assert.Contains("LabelTextAdd2 label=\"30\"", bought);
                Assert.Equal(gold - 20, s.Role.I("gold"));
                s.Run("click " + Tips + "/BtnUse");
                s.Game.Wait(1);
                Assert.Null(Player.GamePlayer.FindPath(Tips));
                Assert.Equal(80, s.Role.I("phy"));
            }
        }
    }
}
