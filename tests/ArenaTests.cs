/*
 * Drives the game client end to end through a GameSession to check the arena, trial tower,
 * tournament, world boss and army corps screens against server state. Each test opens its own
 * session in a using block, may seed role or server records first, then opens a screen by activity
 * or home button. It steps through the UI with Run commands ("click", "type", "dump"), WaitFor
 * timeouts and Game.Wait pauses. Checks read the returned dump text for node labels, then the
 * server's stored records (Role, Server.State) to confirm the change was saved and not only drawn.
 */
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Arena, trial tower and army corps, opened from the activity list and the home screen.
    public class ArenaTests
    {
        /// <summary>
        /// Every screen path is built from this prefix, so each constant must match the node
        /// hierarchy exactly as the dump command prints it, or WaitFor and click find nothing.
        /// </summary>
        const string UI = "GameRoot/UIParent/";
        const string Arena = UI + "HRSceneArena/PanelArenaMain";
        const string CorpList = UI + "HRSceneArmyCorpList/PanelArmycorpList";
        const string Create = UI + "HRSceneArmyCorpCreate/PanelArmyCorpCreate";
        /// <summary>
        /// Shared bottom centre button of the main UI; its action depends on the open screen:
        /// OpenCreate uses it to open the create box, and the member roster test uses it to leave
        /// the corps.
        /// </summary>
        const string Center = UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter";
        /// <summary>
        /// Top gold label, read after a purchase to check the client-side amount and not just the
        /// server record.
        /// </summary>
        const string Gold = UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop/MoveTopGroup/LabelGold";

        /// <summary>The seed's tester01 raised to the given level, then at home.</summary>
        static void Home(GameSession s, int level)
        {
            // The level is written before EnterHome so the session starts with it; a failed login
            // fails the test at once, and the one-second wait lets the home scene settle before
            // the first click.
            s.Role["level"] = level;
            Assert.True(s.EnterHome("tester01", "123456"));
            s.Game.Wait(1);
        }

        /// <summary>
        /// The role sits at rank 20, so the challenge list shows its own row (key 100001) plus the
        /// four rows above it, keyed 16 to 19.
        /// </summary>
        [Fact]
        public void TheArenaShowsTheRoleAndTheFourRanksAboveIt()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.OpenActivity(20, 3));
                // The role's own row is the wait target, since it is among the last to appear; the
                // dump is read only after it exists.
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/100001", 8));
                string arena = s.Run("dump " + Arena);
                Assert.Contains("LabelRankingNum label=\"20\"", arena);
                Assert.Contains("Items/100001/LabelName label=\"赵子龙\"", arena);
                Assert.Contains("Items/16/LabelRanking label=\"排名：16\"", arena);
                Assert.Contains("Items/19/LabelName label=\"周泰\"", arena);
                // Cross-checks the shown rank against the server role record, so a label drawn
                // from stale data would fail here.
                Assert.Equal(20, s.Role.I("arenaRank"));

                // The ranking tab lists the top ten.
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                // Waits for the rank 1 row, which shows the tab switch has finished before the
                // dump is read.
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/1/BtnArray", 5));
                Assert.Contains("Items/1/LabelName label=\"吕布\"", s.Run("dump " + Arena));
                // Its lucky ranks: yesterday's winners and today's ranks with their gold.
                s.Run("click " + Arena + "/GroupTop/BtnLucky");
                // The wait targets the first gold label, so the rows exist before the lucky screen
                // is dumped.
                Assert.True(s.WaitFor(UI + "HRSceneArenaLucky/PanelArenaLucky/Group/0/LabelGold", 5));
                string lucky = s.Run("dump " + UI + "HRSceneArenaLucky");
                Assert.Contains("Group/0/LabelName label=\"许褚\"", lucky);
                Assert.Contains("Group/2/LabelGold label=\"30\"", lucky);
                s.Game.Wait(0.5f);
                s.Run("click " + UI + "HRSceneArenaLucky/PanelArenaLucky/BtnClose");
                // Clicking the button without the "(Clone)" suffix goes back to the challenge
                // list; waiting for row 19's challenge button confirms the return before the next
                // click.
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton");
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/19/BtnChallenge", 5));

                // A challenge of the rank above is accepted and starts the cooldown.
                s.Run("click " + Arena + "/PanelMove/Items/19/BtnChallenge");
                s.Game.Wait(2);
                // arenaCdUntil is compared with the current Unix time in seconds, so this passes
                // only if the server stored a cooldown end in the future.
                Assert.True(s.Role.L("arenaCdUntil") > System.DateTimeOffset.Now.ToUnixTimeSeconds());
            }
        }

        [Fact]
        public void NoChallengeWhileTheCooldownRuns()
        {
            using (GameSession s = new GameSession())
            {
                // The cooldown end is set 300 seconds ahead before the screen opens. Shown as
                // hours:minutes:seconds, the remaining time is 00:05:00 or 00:04:5x, and the
                // checked prefix "00:0" matches both.
                s.Role["arenaCdUntil"] = System.DateTimeOffset.Now.ToUnixTimeSeconds() + 300;
                Assert.True(s.OpenActivity(20, 3));
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/19/BtnChallenge", 8));
                Assert.Contains("LabelTime label=\"挑战冷却：00:0", s.Run("dump " + Arena));
                s.Run("click " + Arena + "/PanelMove/Items/19/BtnChallenge");
                s.Game.Wait(1);
                // The refusal appears as a warning panel under UIParent, so the whole UI root is
                // dumped rather than the arena.
                Assert.Contains("PanelWarming(Clone) label=\"挑战冷却中\"", s.Run("dump GameRoot/UIParent"));
            }
        }

        [Fact]
        public void ACorpsFoundByNameTakesTheApplication()
        {
            using (GameSession s = new GameSession())
            {
                // Level 30 is set for this corps test.
                Home(s, 30);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor(CorpList + "/GroupTop/InputName", 8));
                s.Run("type " + CorpList + "/GroupTop/InputName 青州");
                s.Run("click " + CorpList + "/GroupTop/BtnFind");
                s.Game.Wait(1);
                // The find result is keyed 1, the same key the seeded corps uses in OpenCreate's
                // list check.
                Assert.True(s.WaitFor(CorpList + "/PanelMove/Items/1/BtnAdd", 5));
                string found = s.Run("dump " + CorpList);
                Assert.Contains("Items/1/BtnLabelArmyChiefName label=\"貂蝉\"", found);
                Assert.Contains("Items/1/BtnAdd/Label label=\"申请\"", found);
                // No row path may begin with "Items/Item", so the list holds only the keyed search
                // result.
                Assert.DoesNotContain("Items/Item", found);
                s.Run("click " + CorpList + "/PanelMove/Items/1/BtnAdd");
                s.Game.Wait(2);
                // The applies entries are compared through ToString, so the role id matches
                // whether the server stores it as a number or as text.
                Assert.Contains(s.Server.State.Root.Objs("corps").Single().Arr("applies"), v => v.ToString() == "100001");
            }
        }

        // The tower is opened at its top floor: below it the screen waits for the floors' card
        // pictures, which this checkout does not ship, and never finishes loading.
        [Fact]
        public void ResettingTheClearedTrialTowerBringsBackTheFirstFloor()
        {
            using (GameSession s = new GameSession())
            {
                // With towerLayer at 5 the screen opens at its top floor; the existing comment
                // above explains why lower floors are avoided.
                s.Role["towerLayer"] = 5;
                Assert.True(s.OpenActivity(28, 5));
                const string Tower = UI + "HRSceneTrialTower/PanelTrialTower/PanelShow";
                Assert.True(s.WaitFor(Tower + "/AnchorBottom/BtnReset", 8));
                s.Game.Wait(1);
                // One reset is left before the reset; after it the same label must read 0.
                Assert.Contains("LabelRemainAgainTimes label=\"剩余重置次数：1\"", s.Run("dump " + Tower));

                // The ranking puts the role first with its five floors.
                const string Ranking = UI + "HRSceneTrialTowerRankingList/PanelTrialTowerRankingLsit";
                s.Run("click " + Tower + "/BtnRanking");
                Assert.True(s.WaitFor(Ranking + "/PanelMove/Items/100001/LabelRoleName", 5));
                string ranking = s.Run("dump " + Ranking);
                Assert.Contains("LabelRanking label=\"[b][F5F57D]第1名[-]\"", ranking);
                Assert.Contains("100001/LabelItemLayers label=\"5层\"", ranking);
                s.Run("click " + Ranking + "/PanelBack/BtnClose");
                s.Game.Wait(1);
                // The reset goes through a confirmation prompt, so nothing changes until BtnEnter
                // is clicked.
                s.Run("click " + Tower + "/AnchorBottom/BtnReset");
                Assert.True(s.WaitFor(UI + "HRScenePrompt/PanelPromptText/BtnEnter", 5));
                s.Run("click " + UI + "HRScenePrompt/PanelPromptText/BtnEnter");
                s.Game.Wait(2);
                string tower = s.Run("dump " + Tower);
                Assert.Contains("LabelMonterEven label=\"第1层\"", tower);
                Assert.Contains("LabelVictoryCondition label=\"击败所有敌人\"", tower);
                Assert.Contains("LabelRewardSilverCoins label=\"1000\"", tower);
                Assert.Contains("LabelRemainAgainTimes label=\"剩余重置次数：0\"", tower);
                // Worked case: before the reset towerLayer 5 and one reset left; after it
                // towerLayer 0 with the first floor shown, the reset count 0, and towerBest still
                // 5.
                Assert.Equal(0, s.Role.I("towerLayer"));
                Assert.Equal(5, s.Role.I("towerBest"));
            }
        }

        // With the day's challenges used, the next floor's challenge offers one more for 10 gold: refused
        // while the server's gold is short (the client still shows 500), then bought.
        [Fact]
        public void AChallengeOfTheTrialTowerIsBoughtForGold()
        {
            using (GameSession s = new GameSession())
            {
                const string Prompt = UI + "HRScenePrompt/PanelPromptText";
                const string Challenge = UI + "HRSceneTrialTower/PanelTrialTower/PanelShow/MoveBG/AnchorCenter/BtnChallageMain/BtnChallage";
                // towerTimes 0 means the day's challenges are used; towerLayer 2 picks the floor
                // whose challenge button is clicked.
                s.Role["towerLayer"] = 2;
                s.Role["towerTimes"] = 0;
                Assert.True(s.OpenActivity(28, 5));
                Assert.True(s.WaitFor(UI + "HRSceneTrialTower/PanelTrialTower/PanelShow/AnchorBottom/BtnReset", 8));
                s.Game.Wait(1);
                // Gold is lowered only after the screen has loaded, so the server holds 5 while
                // the client still shows its earlier amount.
                s.Role["gold"] = 5;
                s.Run("click " + Challenge);
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                Assert.Contains("是否花费10元宝购买一次挑战次数？", s.Run("dump " + Prompt));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Contains("元宝不足", s.Run("dump " + UI));
                // The refused purchase must leave the challenge count at 0.
                Assert.Equal(0, s.Role.I("towerTimes"));

                // Second attempt with enough gold. Worked numbers: towerTimes 0 to 1, towerBuys 0
                // to 1, and the top label 500 minus 10 gives 490.
                s.Role["gold"] = 500;
                s.Run("click " + Challenge);
                Assert.True(s.WaitFor(Prompt + "/BtnEnter", 5));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                Assert.Equal(1, s.Role.I("towerTimes"));
                Assert.Equal(1, s.Role.I("towerBuys"));
                Assert.Contains("label=\"490\"", s.Run("dump " + Gold));
            }
        }

        [Fact]
        public void TheTrialTowerStaysShutBelowLevel28()
        {
            using (GameSession s = new GameSession())
            {
                // Differs from the other trial tower openings only in 27 against 28, and expects a
                // refusal warning instead of the tower screen.
                Assert.True(s.OpenActivity(27, 5));
                s.Game.Wait(2);
                Assert.Contains("PanelWarming(Clone) label=\"主角28级开启\"", s.Run("dump GameRoot/UIParent"));
                // FindPath returning null shows the tower scene was never created, not merely
                // hidden.
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneTrialTower"));
            }
        }

        [Fact]
        public void TheHeadEditsTheNoticeAndBuildsTheHallOnceADay()
        {
            using (GameSession s = new GameSession())
            {
                const string Hall = UI + "HRSceneArmyCorpHall/PanelArmyCorpConstructionHall";
                // The checks below read server role 100002 for this login, the role the member
                // roster test shows as the head.
                Assert.True(s.EnterHome("tester02", "654321"));
                s.Game.Wait(1);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorBottom/GroupBg/LabelName", 8));
                Assert.Contains("LabelName label=\"青州军\"", s.Run("dump GameRoot/SceneParent/HRSceneArmyCorpMainScene"));

                // The head rewrites the notice.
                const string Editor = UI + "HRSceneArmyAnnouncementEditor/PanelArmyCorpAnnouncementEditor";
                s.Run("click GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/BtnChange");
                Assert.True(s.WaitFor(Editor + "/InputNotice", 5));
                s.Run("type " + Editor + "/InputNotice 今晚八点打世界BOSS");
                s.Run("click " + Editor + "/BtnDetermine");
                s.Game.Wait(2);
                Assert.Contains("LabelNotice label=\"今晚八点打世界BOSS\"", s.Run("dump GameRoot/SceneParent/HRSceneArmyCorpMainScene"));
                // The new notice must be stored in the single server corps record, not just shown
                // on screen.
                Assert.Equal("今晚八点打世界BOSS", s.Server.State.Root.Objs("corps").Single().S("notice"));

                s.Run("click GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/BtnHall");
                Assert.True(s.WaitFor(Hall + "/GroupBuild/BtnPrimaryConstruction", 5));
                Assert.Contains("LabelTitle label=\"[b]军团大厅\"", s.Run("dump " + UI + "HRSceneMainUI"));
                // Worked numbers: the hall starts at 1500 and one primary build raises it to 1700,
                // the 200 the build log line reports, and the silver shown must match the server
                // role's 34000.
                Assert.Contains("LabelContributionNum label=\"1500\"", s.Run("dump " + Hall));
                s.Run("click " + Hall + "/GroupBuild/BtnPrimaryConstruction");
                s.Game.Wait(2);
                string hall = s.Run("dump " + Hall);
                Assert.Contains("LabelContributionNum label=\"1700\"", hall);
                Assert.Contains("LabelSilverNums label=\"34000\"", hall);
                Assert.Contains("Item label=\"貂蝉 贡献建设度 200", hall);
                // Built today: the other kinds are shut.
                Assert.StartsWith("not clickable", s.Run("click " + Hall + "/GroupBuild/BtnIntermediateConstruction"));
                // Both server checks confirm the build and the silver were saved, not only drawn
                // by the client.
                Assert.Equal(1700, s.Server.State.Root.Objs("corps").Single().I("build"));
                Assert.Equal(34000, s.Server.State.RoleById(100002).I("silver"));
            }
        }

        [Fact]
        public void TheTournamentShowsThreeRivals()
        {
            using (GameSession s = new GameSession())
            {
                const string Contest = UI + "HRSceneContest/PanelContest/ContestGroup";
                Assert.True(s.OpenActivity(30, 6));
                // The third rival's name is the wait target, so all three rival slots are filled
                // before the dump.
                Assert.True(s.WaitFor(Contest + "/NotClosetGroup/BtnRival3/LabelName3", 8));
                s.Game.Wait(1);
                string contest = s.Run("dump " + Contest);
                // Labels keep their inline colour tags, so the expected strings include them.
                Assert.Contains("LabelEndurance label=\"[ff0000]10/10\"", contest);
                Assert.Contains("LabelRank label=\"[00ffff]4\"", contest);
                Assert.Contains("LabelName1 label=\"太史慈\"", contest);
                Assert.Contains("Labellevel3 label=\"LV.28\"", contest);
            }
        }

        [Fact]
        public void TheWorldBossBeforeItsFirstHoursShowsNoFightYet()
        {
            using (GameSession s = new GameSession())
            {
                const string Boss = UI + "HRSceneWordBoss/PanelWordBoss/PanelBg/AnchorBottm/Group1";
                // The server clock is set to 11:00 today before opening, so the next fight is one
                // hour away.
                s.Server.State.Clock = System.DateTime.Today.AddHours(11);
                Assert.True(s.OpenActivity(27, 4));
                Assert.True(s.WaitFor(Boss + "/LabelKill", 8));
                string boss = s.Run("dump " + Boss);
                Assert.Contains("LabelKill label=\"击杀者：暂无\"", boss);
                Assert.Contains("LabelRoleName label=\"暂无,暂无,暂无\"", boss);
                // The pattern accepts 01:00:00 or 00:59:50 to 00:59:59, so a few seconds passing
                // between setting the clock and the dump do not fail the test.
                Assert.Matches("LabelRemainingTime label=\"(01:00:00|00:59:5)", boss);
            }
        }

        [Fact]
        public void TheHeadTakesAnApplicantIn()
        {
            using (GameSession s = new GameSession())
            {
                const string Members = UI + "HRSceneArmyMember/PanelArmycorpMember/PanelMove/Items";
                // Seeds the server with role 100001 in the applies list, the state
                // ACorpsFoundByNameTakesTheApplication leaves after applying.
                s.Server.State.Root.Objs("corps").Single().Arr("applies").Add(100001);
                Assert.True(s.EnterHome("tester02", "654321"));
                s.Game.Wait(1);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorTop", 8));
                s.Run("click GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorTop/BtnManger");
                Assert.True(s.WaitFor(UI + "HRSceneArmyManager", 5));
                // The pause after the manager screen appears comes before the examine click.
                s.Game.Wait(1);
                s.Run("click " + UI + "HRSceneArmyManager/PanelArmyCorpManager/BtnExamine");
                // The applicant's row is keyed 100001_0; its agree button is the wait target.
                Assert.True(s.WaitFor(Members + "/100001_0/GroupApply/BtnAgree", 5));
                Assert.Contains("100001_0/LabelName label=\"赵子龙\"", s.Run("dump " + Members));
                s.Run("click " + Members + "/100001_0/GroupApply/BtnAgree");
                s.Game.Wait(2);
                Assert.DoesNotContain("赵子龙", s.Run("dump " + Members));
                // Worked numbers: after agreeing, the applicant's row is gone, the role's corp is
                // 1, and the corps members list grows from the head alone to 2.
                Assert.Equal(1, s.Role.I("corp"));
                Assert.Equal(2, s.Server.State.Root.Objs("corps").Single().Arr("members").Count);
            }
        }

        [Fact]
        public void AMemberSeesTheRosterAndLeaves()
        {
            using (GameSession s = new GameSession())
            {
                const string Members = UI + "HRSceneArmyMember/PanelArmycorpMember/PanelMove/Items";
                // Membership is set on both sides, in the corps members list and in the role's
                // corp field. The value 1 matches the seeded corps key in the corps list.
                s.Server.State.Root.Objs("corps").Single().Arr("members").Add(100001);
                s.Role["corp"] = 1;
                Home(s, 30);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorTop", 8));
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomGroupArmyCorp/BtnMember");
                // Rows are keyed by role id plus a suffix; the head's row (100002_1) is the wait
                // target.
                Assert.True(s.WaitFor(Members + "/100002_1/GroupMember/LabelTitle", 5));
                string roster = s.Run("dump " + Members);
                Assert.Contains("100002_1/GroupMember/LabelTitle label=\"会长\"", roster);
                Assert.Contains("100001_0/GroupMember/LabelOnline label=\"在线\"", roster);
                string chrome = s.Run("dump " + UI + "HRSceneMainUI");
                Assert.Contains("LabelTitle label=\"军团成员\"", chrome);
                Assert.Contains("label=\"退出军团\"", chrome);
                // On this screen the centre button is the leave button whose label the chrome dump
                // checked above; leaving still needs the prompt's confirmation.
                s.Run("click " + Center);
                Assert.True(s.WaitFor(UI + "HRScenePrompt/PanelPromptText/BtnEnter", 5));
                Assert.Contains("label=\"确定退出军团吗？\"", s.Run("dump " + UI + "HRScenePrompt"));
                s.Run("click " + UI + "HRScenePrompt/PanelPromptText/BtnEnter");
                s.Game.Wait(2);
                // After confirming, the role's corp is 0 and the server list drops back to its one
                // remaining member.
                Assert.Equal(0, s.Role.I("corp"));
                Assert.Single(s.Server.State.Root.Objs("corps").Single().Arr("members"));
            }
        }

        [Fact]
        public void ContributionBuysTheDaysTreasureInTheCorpsShop()
        {
            using (GameSession s = new GameSession())
            {
                const string Shop = UI + "HRSceneArmyCorpShop/PanelArmycorpShop";
                // The head's contribution is set to 500 on the server before login, so the shop
                // opens with that amount.
                s.Server.State.RoleById(100002)["legionContr"] = 500;
                Assert.True(s.EnterHome("tester02", "654321"));
                s.Game.Wait(1);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorTop", 8));
                s.Run("click GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/BtnShop");
                Assert.True(s.WaitFor(Shop + "/PanelMove/Items/23001_1/BtnConvert", 5));
                Assert.Contains("23001_1/LabelSurplusNum label=\"剩余1个\"", s.Run("dump " + Shop));
                s.Run("click " + Shop + "/PanelMove/Items/23001_1/BtnConvert");
                Assert.True(s.WaitFor(UI + "HRScenePrompt/PanelPromptText/BtnEnter", 5));
                s.Run("click " + UI + "HRScenePrompt/PanelPromptText/BtnEnter");
                s.Game.Wait(2);
                string shop = s.Run("dump " + Shop);
                // Worked numbers: contribution 500 becomes 300, so the exchange cost 200; the
                // stock label goes from 1 to 0 and the server role gains one chip 23001.
                Assert.Contains("LabelContribution label=\"300\"", shop);
                Assert.Contains("23001_1/LabelSurplusNum label=\"剩余0个\"", shop);
                Assert.Equal(1, s.Server.State.RoleById(100002).Objs("chips").Single(c => c.I("id") == 23001).I("num"));
                // Sold out for today.
                s.Run("click " + Shop + "/PanelMove/Items/23001_1/BtnConvert");
                Assert.Contains("PanelWarming(Clone) label=\"该物品已兑换完\"", s.Run("dump GameRoot/UIParent"));
            }
        }

        [Fact]
        public void ANoteLeftOnTheBoardShowsAtItsTop()
        {
            using (GameSession s = new GameSession())
            {
                const string Note = UI + "HRSceneArmyNote/PanelArmycorpNote";
                Assert.True(s.EnterHome("tester02", "654321"));
                s.Game.Wait(1);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene/PanelArmyCorpMainScene/AnchorTop", 8));
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomGroupArmyCorp/BtnLeaveMessage");
                Assert.True(s.WaitFor(Note + "/GroupBottom/BtnSend", 5));
                // The board starts with 5 notes left for the day and must show 4 after one is
                // sent.
                Assert.Contains("LabelRemain label=\"今日还可留言5次\"", s.Run("dump " + Note));
                s.Run("click " + Note + "/GroupBottom/BtnSend");
                // An empty send is refused with a warning, read without a wait; the following
                // pause comes before typing.
                Assert.Contains("PanelWarming(Clone) label=\"留言内容不能为空\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                s.Run("type " + Note + "/GroupBottom/InputContent 大家好");
                s.Run("click " + Note + "/GroupBottom/BtnSend");
                // The board dump is the assertion message, so on a timeout the test output shows
                // what the board held.
                Assert.True(s.WaitFor(Note + "/PanelMove/Items/100002_0/LabelContent", 5), s.Run("dump " + Note));
                string board = s.Run("dump " + Note);
                Assert.Contains("100002_0/LabelContent label=\"大家好\"", board);
                Assert.Contains("100002_0/LabelTitle label=\"会长\"", board);
                Assert.Contains("LabelRemain label=\"今日还可留言4次\"", board);
                // The note must be the single entry in the server corps record's notes.
                Assert.Equal("大家好", s.Server.State.Root.Objs("corps").Single().Objs("notes").Single().S("text"));
            }
        }

        /// <summary>
        /// Shared setup for the create tests: level 30 at home, the corps list showing the seeded
        /// corps (key 1), then the centre button opening the create box. A "clicked" reply is
        /// required so a disabled button fails here rather than later.
        /// </summary>
        static void OpenCreate(GameSession s)
        {
            Home(s, 30);
            s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
            Assert.True(s.WaitFor(CorpList + "/PanelMove/Items/1", 8));
            Assert.Contains("Items/1/LabelName label=\"青州军\"", s.Run("dump " + CorpList));
            s.Game.Wait(1);
            Assert.StartsWith("clicked", s.Run("click " + Center));
            Assert.True(s.WaitFor(Create + "/InputName", 5));
        }

        [Fact]
        public void CreatingACorpsForGoldOpensItsMainScene()
        {
            using (GameSession s = new GameSession())
            {
                OpenCreate(s);
                s.Run("type " + Create + "/InputName 虎豹骑营");
                // Worked numbers: gold goes from 500
                // (ACorpsIsRefusedWithoutTheSilverOrUnderATakenName shows this amount) to 0 on
                // both the top label and the server.
                s.Run("click " + Create + "/BtnGold");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneArmyCorpMainScene", 8));
                s.Game.Wait(1);
                Assert.Contains("LabelName label=\"虎豹骑营\"", s.Run("dump GameRoot/SceneParent/HRSceneArmyCorpMainScene"));
                Assert.Contains("label=\"0\"", s.Run("dump " + Gold));
                Assert.Equal(0, s.Role.I("gold"));
                // The new corps is looked up by the id stored in the role's corp field, so this
                // also proves the role was linked to it.
                Assert.Equal("虎豹骑营", s.Server.State.Root.Objs("corps").Single(c => c.L("id") == s.Role.L("corp")).S("name"));
            }
        }

        [Fact]
        public void ACorpsIsRefusedWithoutTheSilverOrUnderATakenName()
        {
            using (GameSession s = new GameSession())
            {
                OpenCreate(s);
                s.Run("type " + Create + "/InputName 青州军");
                // The silver route is refused at once with a warning, so no wait comes before the
                // dump.
                s.Run("click " + Create + "/BtnSilver");
                Assert.Contains("PanelWarming(Clone) label=\"银币不足\"", s.Run("dump GameRoot/UIParent"));
                s.Run("click " + Create + "/BtnGold");
                s.Game.Wait(2);
                // The server refuses the taken name: the create box stays open.
                Assert.NotNull(GamePlayer.FindPath(Create + "/InputName"));
                // The taken name leaves gold at 500 and the server with only the seeded corps.
                Assert.Equal(500, s.Role.I("gold"));
                Assert.Single(s.Server.State.Root.Objs("corps"));
            }
        }
    }
}
