/*
 * Drives the game through a GameSession in end-to-end tests of the contest features. Each test
 * starts its own session and may set fields on the role or the server state before opening a
 * screen. It then works only through text commands: "click" and "type" take a UI path, and "dump"
 * returns lines of the form path label="…". Assertions match substrings of those dumps, and the
 * role's numbers are read back directly. WaitFor only proves that a node exists, so a short
 * Game.Wait usually follows before a dump, giving labels time to fill.
 */
using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
    // Arena fights and shop, tournament, trial tower and treasure hunt beyond their first screens.
    public class ContestTests
    {
        /// <summary>
        /// Every path below is built from this root, so the same prefix serves the toasts
        /// ("PanelWarming(Clone)") that are dumped from the root instead of from a scene.
        /// </summary>
        const string UI = "GameRoot/UIParent/";
        /// <summary>
        /// Items are keyed by number; the boss screen is reopened through item 4 and the tower
        /// through item 5, matching the second argument those tests pass to OpenActivity.
        /// </summary>
        const string Activity = UI + "HRSceneActivity/PanelActivity/PanelMove/Items/";
        const string Arena = UI + "HRSceneArena/PanelArenaMain";
        /// <summary>
        /// The PVP settlement is shared by the arena, the tournament and the hunt; each reaches it
        /// by waiting up to 90 seconds for a button in it.
        /// </summary>
        const string Pvp = UI + "HRSceneCombatSettlementPVP/PanelCombatSettlementPVP/GroupShow";
        /// <summary>
        /// In the hunt test this button is the combine action, clicked before and after the chips
        /// are held.
        /// </summary>
        const string Center = UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter";

        // At 12:10 by the stand-in's clock the boss is up: a silver inspiration, a strike in a fight (its harm
        // off the health, a revive wait after), a revive for 10 gold; at 1 health left the auto attack (VIP 5)
        // deals the last blow, and the end shows the rewards.
        [Fact]
        public void TheWorldBossIsStruckRevivedAndKilled()
        {
            // The using block disposes the session when the test ends, even when an assertion
            // fails.
            using (GameSession s = new GameSession())
            {
                const string Boss = UI + "HRSceneWordBoss/PanelWordBoss/PanelBg";
                const string Result = UI + "HRSceneCombatSettlementResult/PanelCombatSettlementResult";
                // The server clock is set before the activity opens, so the boss screen is built
                // for 12:10.
                s.Server.State.Clock = System.DateTime.Today.AddHours(12).AddMinutes(10);
                s.Role["vip"] = 5;
                // OpenActivity returns false when it cannot reach the screen, and Assert.True then
                // fails at once.
                Assert.True(s.OpenActivity(27, 4));
                Assert.True(s.WaitFor(Boss + "/AnchorTopUp/Group3/LabelBlood", 8));
                s.Game.Wait(1);
                // The boss starts at full health, 100000, the base for the arithmetic after the
                // strike.
                Assert.Contains("Group3/LabelBlood label=\"100000/100000\"", s.Run("dump " + Boss));
                s.Run("click " + Boss + "/AnchorBottm/Group2/BtnSilver");
                s.Game.Wait(1);
                // The rank shown is 0 because the role has not struck yet.
                Assert.Contains("LabelRank label=\"伤害加成5%，当前排名0\"", s.Run("dump " + Boss));
                s.Run("click " + Boss + "/AnchorBottm/Group2/BtnAttack");
                // The whole fight plays out before the result's OK button exists, hence the long
                // wait.
                Assert.True(s.WaitFor(Result + "/BtnOK", 90));
                s.Game.Wait(1);
                // Splitting on the double quote and taking index 1 keeps the text inside the first
                // pair of quotes; for a dump of Label1 label="2345", harm becomes 2345.
                int harm = int.Parse(s.Run("dump " + Result + "/Label1").Split('"')[1]);
                // Label2 must equal harm / 100 in integer division, so 2345 gives "23".
                Assert.Contains("Label2 label=\"" + harm / 100 + "\"", s.Run("dump " + Result));
                s.Run("click " + Result + "/BtnOK");
                Assert.True(s.WaitFor(Boss + "/AnchorBottm/Group2/LabelNum", 10));
                s.Game.Wait(1);
                string shown = s.Run("dump " + Boss);
                // Health drops by exactly the harm read above: 100000 - 2345 shows as
                // "97655/100000".
                Assert.Contains("LabelBlood label=\"" + (100000 - harm) + "/100000\"", shown);
                // The pattern accepts either a fresh one-minute wait or one whose seconds have
                // begun to run, since some time passes between the settlement and this dump.
                Assert.Matches("BtnAttack/LabelAttack label=\"(00:01:00|00:00:5)", shown);
                // After one strike the role holds rank 1.
                Assert.Contains("LabelRank label=\"伤害加成5%，当前排名1\"", shown);
                s.Run("click " + Boss + "/AnchorBottm/Group2/BtnResurrection");
                s.Game.Wait(1);
                shown = s.Run("dump " + Boss);
                // The revive clears the wait, so the attack button reads its plain label again.
                Assert.Contains("BtnAttack/LabelAttack label=\"攻击\"", shown);
                // The revive label now asks 20 gold, so the next revive costs more than this one.
                Assert.Contains("LabelResurrection label=\"复活（20元宝）\"", shown);
                // 490 is the role's gold after the 10-gold revive.
                Assert.Equal(490, s.Role.I("gold"));

                ((System.Text.Json.Nodes.JsonObject)s.Server.State.Root["worldBoss"])["hp"] = 1;
                // Boss health was set to 1 directly in the server's worldBoss node, so the first
                // automatic blow kills it and the reward screen follows within seconds.
                s.Run("click " + Boss + "/AnchorBottm/Group2/BtnAutoAttack");
                Assert.True(s.WaitFor(UI + "HRSceneWordBossRward/PanelWordBossRward/PanelBg/BtnEnter", 5));
                s.Game.Wait(1);
                string reward = s.Run("dump " + UI + "HRSceneWordBossRward");
                // Reward amounts are read from the reward scene as a whole, by label name.
                Assert.Contains("LabelRewardNum label=\"700\"", reward);
                Assert.Contains("LabelSiver label=\"70000\"", reward);
                // The killer's name is the role's own, as shown here.
                Assert.Contains("LabelRoleName label=\"赵子龙\"", reward);

                // At 12:40 the boss is gone: the screen counts down to 20:00 and names the last blow.
                s.Server.State.Clock = System.DateTime.Today.AddHours(12).AddMinutes(40);
                // Leaving the reward screen lands on the activity list; the clock has already
                // moved on, so reopening the boss builds the screen for the over state.
                s.Run("click " + UI + "HRSceneWordBossRward/PanelWordBossRward/PanelBg/BtnEnter");
                Assert.True(s.WaitFor(Activity + "4/BtnActivity", 5));
                s.Game.Wait(0.5f);
                s.Run("click " + Activity + "4/BtnActivity");
                Assert.True(s.WaitFor(Boss + "/AnchorBottm/Group1/LabelKill", 8));
                s.Game.Wait(1);
                shown = s.Run("dump " + Boss);
                Assert.Contains("LabelKill label=\"击杀者：赵子龙\"", shown);
                // From 12:40 to 20:00 is 7 hours 20 minutes, so the countdown reads 07:20:00 or
                // has begun to tick into 07:19:5x.
                Assert.Matches("LabelRemainingTime label=\"(07:20:00|07:19:5)", shown);
                // The names list holds the killer followed by two placeholder entries.
                Assert.Contains("LabelRoleName label=\"赵子龙,暂无,暂无\"", shown);
            }
        }

        /// <summary>
        /// Shared by OpenDig and both dig tests; the scene name is kept as spelled in the UI.
        /// </summary>
        const string Dig = UI + "HRScenUnchartenTreaure/PanelUnchartedTreasure/PanelBg";

        /// <summary>Logs in and opens the dig screen from the rewards list.</summary>
        static void OpenDig(GameSession s)
        {
            // Unlike the other tests, this one logs in by name and password and takes the rewards
            // hub route, not OpenActivity.
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward", 10));
            s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward");
            // Entry 10 of the rewards list opens the dig screen.
            Assert.True(s.WaitFor(UI + "HRSceneReward/PanelRward/PanelList/Items/10/BtnSpritePanel", 5));
            s.Run("click " + UI + "HRSceneReward/PanelRward/PanelList/Items/10/BtnSpritePanel");
            // The remaining-count label shows that the dig screen is fully built.
            Assert.True(s.WaitFor(Dig + "/Centerdown/LabelNum", 5));
            s.Game.Wait(0.5f);
        }

        // The treasure dig from the rewards hub: five digs (one free, four for 20 gold each) bring the pool
        // in turn, listed on the gift screen; back on the dig screen the free dig is used, and the preview lists the pool.
        [Fact]
        public void FiveDigsBringTreasuresAndThePreviewListsThePool()
        {
            using (GameSession s = new GameSession())
            {
                const string Gifts = UI + "HRSceneIndiandTenGift/PanelIndianaTenGift/PanelMove/Items";
                // Role fields are set before OpenDig logs in, as in the other tests.
                s.Role["level"] = 30;
                // Gold is read before the digs so the cost can be checked as a difference: four
                // paid digs at 20 each take 80.
                int gold = s.Role.I("gold");
                OpenDig(s);
                string dig = s.Run("dump " + Dig);
                // 49 digs remain before any dig is made; after the five digs below this falls to
                // 45, four less, not five.
                Assert.Contains("LabelNum label=\"剩余次数：49\"", dig);
                Assert.Contains("LabelGold label=\"免费1次\"", dig);
                s.Run("click " + Dig + "/BtnDigFive");
                // Item 4 is the fifth gift, so its presence means all five digs were listed.
                Assert.True(s.WaitFor(Gifts + "/4", 5));
                s.Game.Wait(0.5f);
                string gifts = s.Run("dump " + Gifts);
                Assert.Contains("Items/0/LabelName label=\"青钢剑\"", gifts);
                Assert.Contains("Items/3/LabelName label=\"太平要术\"", gifts);
                // The fifth gift repeats the name of the first.
                Assert.Contains("Items/4/LabelName label=\"青钢剑\"", gifts);
                Assert.Equal(gold - 80, s.Role.I("gold"));
                s.Run("click " + UI + "HRSceneIndiandTenGift/PanelIndianaTenGift/BtnEnter");
                Assert.True(s.WaitFor(Dig + "/Centerdown/LabelNum", 5));
                s.Game.Wait(0.5f);
                dig = s.Run("dump " + Dig);
                Assert.Contains("LabelNum label=\"剩余次数：45\"", dig);
                // Once the free dig is spent, the label no longer offers it.
                Assert.Contains("LabelGold label=\"开启\"", dig);
                s.Run("click " + Dig + "/BtnGiftLook");
                // Item 5 is the sixth preview entry, so waiting on it lets the whole pool load.
                Assert.True(s.WaitFor(UI + "HRSceneLookGift/PanelIndianaTenGift/PanelMove/Items/5", 5));
                string look = s.Run("dump " + UI + "HRSceneLookGift");
                Assert.Contains("Items/1/LabelName label=\"龙胆枪\"", look);
                Assert.Contains("Items/5/LabelName label=\"金甲战袍\"", look);
            }
        }

        // A role without gold digs once on its free dig: the dig is made, and the gift screen lists the pool's first.
        [Fact]
        public void TheFreeDigIsMadeWithoutGold()
        {
            using (GameSession s = new GameSession())
            {
                s.Role["level"] = 30;
                // Gold is 0, so any dig that went through must have been the free one.
                s.Role["gold"] = 0;
                OpenDig(s);
                s.Run("click " + Dig + "/BtnDigOnce");
                Assert.True(s.WaitFor(UI + "HRSceneIndiandTenGift/PanelIndianaTenGift/PanelMove/Items/0", 5));
                s.Game.Wait(0.5f);
                // The single gift is matched at index 0.
                Assert.Contains("Items/0/LabelName label=\"青钢剑\"", s.Run("dump " + UI + "HRSceneIndiandTenGift"));
            }
        }

        // The role (rank 20, three generals) beats the robot of rank 19 (two): the fight runs to the
        // PVP settlement, a box is picked, and back in the arena the role holds rank 19.
        [Fact]
        public void WinningAnArenaFightTakesTheRankAbove()
        {
            using (GameSession s = new GameSession())
            {
                // The arena opens through activity item 3.
                Assert.True(s.OpenActivity(20, 3));
                // Challenge rows are keyed by rank; the role's own row appears later under key
                // 100001.
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/19/BtnChallenge", 8));
                s.Run("click " + Arena + "/PanelMove/Items/19/BtnChallenge");
                Assert.True(s.WaitFor(Pvp + "/Group1/Btn1", 90));
                s.Game.Wait(1);
                string shown = s.Run("dump " + Pvp);
                Assert.Contains("LabelName2 label=\"[b]周泰\"", shown);
                // The settlement shows +28000, and the role's silver ends at 60000, which is 32000
                // + 28000.
                Assert.Contains("LabelGold label=\"+28000\"", shown);
                // Btn1 picks a box in the win group; the tournament fight below uses Group2/Btn2.
                s.Run("click " + Pvp + "/Group1/Btn1");
                Assert.True(s.WaitFor(Pvp + "/BtnOK2", 5));
                // The extra two seconds let the box reveal fill in its prize label.
                s.Game.Wait(2);
                Assert.Contains("Group1/Group0/LabelPropName label=\"小经验丹\"", s.Run("dump " + Pvp));
                s.Run("click " + Pvp + "/BtnOK2");
                // Back in the arena, the wait is on the role's own row, which shows the list has
                // been rebuilt with the new rank.
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/100001", 10));
                s.Game.Wait(1);
                // The rank toast is a clone under the UI root, so the root is dumped, not the
                // arena.
                Assert.Contains("PanelWarming(Clone) label=\"排名上升至19\"", s.Run("dump " + UI));
                Assert.Contains("Items/100001/LabelRanking label=\"排名：19\"", s.Run("dump " + Arena));
                Assert.Equal(19, s.Role.I("arenaRank"));
                Assert.Equal(60000, s.Role.I("silver"));
                // The role's prestige, its "popular" field, is 134 after the win; the shop test
                // starts from 120.
                Assert.Equal(134, s.Role.I("popular"));
            }
        }

        // Prestige 120: the 200 exchange is refused on the client, the 100 one goes through.
        [Fact]
        public void PrestigeBuysGoodsInTheArenaShopWithinWhatItHas()
        {
            using (GameSession s = new GameSession())
            {
                const string Shop = UI + "HRSceneArenaShop/PanelArenaShop";
                const string Buy = UI + "HRSceneArenaBuy/PanelBuyArena";
                Assert.True(s.OpenActivity(20, 3));
                Assert.True(s.WaitFor(Arena + "/PanelMove/Items/19/BtnChallenge", 8));
                // This top button opens the arena shop, as the wait on the shop's buy button
                // shows.
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[1]");
                Assert.True(s.WaitFor(Shop + "/PanelMove/Items/20002_1/BtnBuy", 5));
                // Item 20002_1 costs 200 prestige, more than the role's 120.
                Assert.Contains("20002_1/ContentData/Sprite/LabelHonours label=\"200\"", s.Run("dump " + Shop));
                s.Run("click " + Shop + "/PanelMove/Items/20002_1/BtnBuy");
                Assert.True(s.WaitFor(Buy + "/BtnEnter", 5));
                s.Run("click " + Buy + "/BtnEnter");
                // The refusal toast is read straight after the click, with no wait.
                Assert.Contains("PanelWarming(Clone) label=\"声望不足\"", s.Run("dump " + UI));
                s.Game.Wait(0.5f);
                // The buy dialog is closed before another item is chosen, and the second purchase
                // reopens it.
                s.Run("click " + Buy + "/BtnClose");
                s.Game.Wait(1);
                s.Run("click " + Shop + "/PanelMove/Items/20001_5/BtnBuy");
                Assert.True(s.WaitFor(Buy + "/BtnEnter", 5));
                // Item 20001_5 can still be bought twice today.
                Assert.Contains("LabelBuyNum label=\"今日可购买：2\"", s.Run("dump " + Buy));
                s.Run("click " + Buy + "/BtnEnter");
                s.Game.Wait(2);
                // 120 - 100 leaves 20 prestige, shown in the shop and kept on the role.
                Assert.Contains("LabelPrestige label=\"当前声望：20\"", s.Run("dump " + Shop));
                Assert.Equal(20, s.Role.I("popular"));
                // Single fails unless the role holds exactly one prop entry with id 20001, whose
                // count must then be 10.
                Assert.Equal(10, s.Role.Objs("props").Single(p => p.I("id") == 20001).I("num"));
            }
        }

        // The ranking lists the role fourth behind the three rivals, the rewards list the tiers, and
        // a rival beaten brings 30 points and costs a stamina; a refresh draws other rivals and the enemies
        // tab lists who beat the role.
        [Fact]
        public void TheTournamentRanksRewardsAndFights()
        {
            using (GameSession s = new GameSession())
            {
                // The three scene paths are kept apart because the ranking and reward screens are
                // separate scenes dumped on their own.
                const string Contest = UI + "HRSceneContest/PanelContest/ContestGroup";
                const string Rank = UI + "HRSceneContestRank/PanelContestRank";
                const string Reward = UI + "HRSceneContestReward/PanelContestReward";
                Assert.True(s.OpenActivity(30, 6));
                // The third rival's name label shows that all three rivals have loaded.
                Assert.True(s.WaitFor(Contest + "/NotClosetGroup/BtnRival3/LabelName3", 8));
                s.Game.Wait(1);
                // The rivals' points (1050, 1150) against the role's 1000.
                string rivals = s.Run("dump " + Contest + "/NotClosetGroup");
                // The first rival's points are described as ordinary and the third's as high, each
                // compared with the role's 1000.
                Assert.Contains("LabelIntegration1 label=\"积分一般\"", rivals);
                Assert.Contains("LabelIntegration3 label=\"积分较高\"", rivals);
                s.Run("click " + Contest + "/BtnRanking");
                Assert.True(s.WaitFor(Rank + "/PanelContestRank/Items/100001", 5));
                s.Game.Wait(0.5f);
                string rank = s.Run("dump " + Rank);
                // "LanelName" is the label name as spelled in the ranking scene.
                Assert.Contains("Items/7/LanelName label=\"张辽\"", rank);
                // The role's own row is keyed 100001 and ranked fourth.
                Assert.Contains("Items/100001/LabelRank label=\"第4名\"", rank);
                // Row 100002 shows its union name in brackets.
                Assert.Contains("Items/100002/LanelUnion label=\"【青州军】\"", rank);
                s.Run("click " + Rank + "/BtnClose");
                s.Game.Wait(0.5f);
                s.Run("click " + Contest + "/BtnReward");
                Assert.True(s.WaitFor(Reward + "/BtnClose", 5));
                s.Game.Wait(0.5f);
                string reward = s.Run("dump " + Reward);
                Assert.Contains("Items/0/LabelRankReward label=\"第1名\"", reward);
                // The third tier covers ranks 3 to 10 in one entry.
                Assert.Contains("Items/2/LabelRankReward label=\"第3-10名\"", reward);
                // The first tier's first reward shows 15000.
                Assert.Contains("Items/0/Reward1/LanelGoodsNum1 label=\"15000\"", reward);
                s.Run("click " + Reward + "/BtnClose");
                s.Game.Wait(0.5f);
                s.Run("click " + Contest + "/NotClosetGroup/BtnRival1");
                // The tournament fight's settlement is reached through Group2/Btn2, not the
                // arena's Group1/Btn1.
                Assert.True(s.WaitFor(Pvp + "/Group2/Btn2", 90));
                s.Game.Wait(1);
                s.Run("click " + Pvp + "/Group2/Btn2");
                Assert.True(s.WaitFor(Pvp + "/BtnOK2", 5));
                s.Game.Wait(1);
                s.Run("click " + Pvp + "/BtnOK2");
                // Returning to the contest is detected by the third rival's name appearing again.
                Assert.True(s.WaitFor(Contest + "/NotClosetGroup/BtnRival3/LabelName3", 10));
                s.Game.Wait(1);
                Assert.Contains("PanelWarming(Clone) label=\"获得积分30\"", s.Run("dump " + UI));
                string contest = s.Run("dump " + Contest);
                Assert.Contains("LabelEndurance label=\"[ff0000]9/10\"", contest);
                // 1000 + 30 = 1030 points, shown in green and stored as contestPoints.
                Assert.Contains("LabelIntegration label=\"[00ff00]1030\"", contest);
                Assert.Equal(1030, s.Role.I("contestPoints"));
                // pati is 28 after this one fight, the same value it has after the first hunt
                // snatch.
                Assert.Equal(28, s.Role.I("pati"));

                // Other rivals drawn; the enemies tab lists 貂蝉, who beat the role.
                s.Role["contestEnemies"] = new System.Text.Json.Nodes.JsonArray("100002");
                // The enemies list is set on the role before the refresh, so the enemies tab
                // opened next reads it.
                s.Run("click " + Contest + "/BtnRefresh");
                s.Game.Wait(1);
                Assert.Contains("BtnRival1/LabelName1 label=\"徐晃\"", s.Run("dump " + Contest));
                // The unindexed top button here opens the enemies tab.
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                // Enemy rows are keyed by id; 100002 matches the id put into contestEnemies.
                Assert.True(s.WaitFor(UI + "HRSceneContest/PanelContest/EnemiesGroup/PanelContestEnemies/Items/100002/BtnRevenge", 5));
                Assert.Contains("Items/100002/LabelName label=\"貂蝉\"", s.Run("dump " + UI + "HRSceneContest/PanelContest/EnemiesGroup"));
            }
        }

        // Floor 1 is fought and cleared; the sweep refuses a floor above the best (3), runs to it,
        // and when the tower is opened again after the sweep's time the floors are cleared.
        [Fact]
        public void TheTowerIsClimbedByAFightAndASweep()
        {
            using (GameSession s = new GameSession())
            {
                // Four scenes take part: the tower itself, the fight settlement, the sweep prompt
                // and the box preview.
                const string Tower = UI + "HRSceneTrialTower/PanelTrialTower/PanelShow";
                const string Settlement = UI + "HRSceneCombatSettlementCopy/PanelCombatSettlementCopy/GroupShow";
                const string Sweep = UI + "HRSceneSweenpRequest/PanelSweenpRequest/PanelPromptText";
                const string Preview = UI + "HRSceneClimbTowerReward1/PanelClimbTowerReward";
                // The best floor is set before the tower opens, and it is the ceiling the sweep
                // enforces below.
                s.Role["towerBest"] = 3;
                Assert.True(s.OpenActivity(28, 5));
                Assert.True(s.WaitFor(Tower + "/AnchorBottom/BtnReset", 8));
                s.Game.Wait(1);
                // The boxes of every fifth floor.
                s.Run("click " + Tower + "/BtnTreasurePreview");
                // Preview entries nest an item id, 21001, under the box index.
                Assert.True(s.WaitFor(Preview + "/PanelMove/Items/0/21001", 5));
                Assert.Contains("Items/0/21001/LabelGoodsName label=\"铜宝箱\"", s.Run("dump " + Preview));
                s.Run("click " + Preview + "/BtnClose");
                s.Game.Wait(0.5f);
                s.Run("click " + Tower + "/AnchorBottom/BtnChallage");
                // The floor-1 fight ends on the copy settlement, not the PVP one.
                Assert.True(s.WaitFor(Settlement + "/BtnOK", 90));
                s.Game.Wait(2);
                string shown = s.Run("dump " + Settlement);
                Assert.Contains("LabelName label=\"黄巾兵\"", shown);
                // The settlement shows 1000, the first extra term in the silver sum checked at the
                // end.
                Assert.Contains("LabelGold label=\"1000\"", shown);
                s.Run("click " + Settlement + "/BtnOK");
                Assert.True(s.WaitFor(Tower + "/AnchorBottom/BtnSweep", 10));
                s.Game.Wait(2);
                // After clearing floor 1, the next monster label names floor 2, and towerLayer
                // becomes 1.
                Assert.Contains("LabelMonterOdd1 label=\"第2层\"", s.Run("dump " + Tower));
                Assert.Equal(1, s.Role.I("towerLayer"));
                // The role holds 60 jadeSoul after the floor-1 fight.
                Assert.Equal(60, s.Role.I("jadeSoul"));

                s.Run("click " + Tower + "/AnchorBottom/BtnSweep");
                Assert.True(s.WaitFor(Sweep + "/InputSweepLayers", 5));
                // "type" fills the input with 4, one floor above the best of 3.
                s.Run("type " + Sweep + "/InputSweepLayers 4");
                s.Run("click " + Sweep + "/BtnSure");
                // The refusal toast names the best floor as the limit.
                Assert.Contains("PanelWarming(Clone) label=\"最高可扫荡至第3层\"", s.Run("dump " + UI));
                s.Game.Wait(0.5f);
                s.Run("type " + Sweep + "/InputSweepLayers 3");
                s.Run("click " + Sweep + "/BtnSure");
                // BtnNotSweep replaces the sweep button while a sweep is running.
                Assert.True(s.WaitFor(Tower + "/AnchorBottom/BtnNotSweep", 5));
                // The prefix "00:01:0" matches only countdown readings from 00:01:00 to 00:01:09.
                Assert.Contains("LabelSweepTime label=\"00:01:0", s.Run("dump " + Tower));

                // The sweep's minute passes; the tower opened again finds it over.
                s.Role["towerSweepStart"] = s.Role.L("towerSweepStart") - 60;
                // The tower is reopened from the main UI's activity button so the sweep's end is
                // noticed on opening.
                s.Run("click " + UI + "HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnActivity");
                Assert.True(s.WaitFor(Activity + "5/BtnActivity", 5));
                s.Run("click " + Activity + "5/BtnActivity");
                // Four seconds allow the tower to load and settle the finished sweep.
                s.Game.Wait(4);
                // The sweep's silver reward is shown as 1800.
                Assert.Contains("LabelRewardSilverCoins label=\"1800\"", s.Run("dump " + Tower));
                Assert.Equal(3, s.Role.I("towerLayer"));
                // The role's silver ends at 32000 + 1000 + 1200 + 1500 = 35700.
                Assert.Equal(32000 + 1000 + 1200 + 1500, s.Role.I("silver"));
                // A finished sweep resets towerSweepStart to 0.
                Assert.Equal(0, s.Role.L("towerSweepStart"));
            }
        }

        // The hunt lists the horse, whose saddle the role holds; its stirrup is snatched from a robot
        // (a fight to the PVP settlement), then the two chips combine into the horse, after which a
        // second combine is refused; a truce is bought, and ten snatches of the saddle roll the robot's
        // chance until it falls, with an exp pill a snatch shown among the gifts.
        [Fact]
        public void TheTreasureHuntSnatchesAChipAndCombinesTheSet()
        {
            using (GameSession s = new GameSession())
            {
                const string Hunt = UI + "HRSceneIndiana/PanelIndiana";
                const string Rivals = UI + "HRSceneIndianaIng/PanelIndianaIng/PanelMove/Items";
                // The seeded dice are set before any snatch, so every roll in this test comes from
                // the same sequence.
                s.Server.State.Dice = new System.Random(1);
                Assert.True(s.OpenActivity(20, 2));
                Assert.True(s.WaitFor(Hunt + "/AnchorList/PanelMove/ItemsChird/0/LabelType", 8));
                s.Game.Wait(1);
                // The first hunt entry is the horse set.
                Assert.Contains("ItemsChird/0/LabelType label=\"赤兔马\"", s.Run("dump " + Hunt));
                s.Run("click " + Center);
                // Combining before the stirrup is held is refused with the shortage toast.
                Assert.Contains("PanelWarming(Clone) label=\"碎片不足，无法合成\"", s.Run("dump " + UI));
                s.Game.Wait(0.5f);
                // ObjType2 is the stirrup chip and ObjType1 the saddle chip, as the tips labels
                // and the chip ids checked below show.
                s.Run("click " + Hunt + "/AnchorList/PanelMove/ItemsChird/0/ObjType2/BtnChip");
                Assert.True(s.WaitFor(UI + "HRSceneIndianaTips/PanelIndianaTips/PanelBack/BtnGet", 5));
                s.Game.Wait(0.5f);
                Assert.Contains("LabelName label=\"赤兔马镫\"", s.Run("dump " + UI + "HRSceneIndianaTips"));
                s.Run("click " + UI + "HRSceneIndianaTips/PanelIndianaTips/PanelBack/BtnGet");
                // Rows are keyed by index; row 2 is waited on so the whole rival list is present.
                Assert.True(s.WaitFor(Rivals + "/2/BtnBattle", 5));
                s.Game.Wait(0.5f);
                Assert.Contains("LabelTitle label=\"战马\"", s.Run("dump " + UI + "HRSceneMainUI"));
                string rivals = s.Run("dump " + Rivals);
                Assert.Contains("Items/0/LabelName label=\"庞德\"", rivals);
                // Row 0 is a level-17 rival and is the one fought.
                Assert.Contains("Items/0/LabelLv label=\"Lv.17\"", rivals);
                s.Run("click " + Rivals + "/0/BtnBattle");
                Assert.True(s.WaitFor(Pvp + "/Group1/Btn1", 90));
                s.Game.Wait(1);
                // The settlement names the stirrup as won.
                Assert.Contains("LabelGet label=\"获得赤兔马镫\"", s.Run("dump " + Pvp));
                s.Run("click " + Pvp + "/Group1/Btn1");
                Assert.True(s.WaitFor(Pvp + "/BtnOK2", 5));
                s.Game.Wait(1);
                s.Run("click " + Pvp + "/BtnOK2");
                // Waiting on the first entry's type label shows the hunt list is back.
                Assert.True(s.WaitFor(Hunt + "/AnchorList/PanelMove/ItemsChird/0/LabelType", 10));
                s.Game.Wait(2);
                // One snatch leaves pati at 28.
                Assert.Equal(28, s.Role.I("pati"));
                // Chip 23005 is the stirrup, now held once.
                Assert.Equal(1, s.Role.Objs("chips").Single(c => c.I("id") == 23005).I("num"));

                s.Run("click " + Center);
                // Four seconds let the combine finish before the role is read.
                s.Game.Wait(4);
                // After the combine the role holds two treasures with id 15001, and the stirrup
                // count drops to 0.
                Assert.Equal(2, s.Role.Objs("treasures").Count(t => t.I("id") == 15001));
                Assert.Equal(0, s.Role.Objs("chips").Single(c => c.I("id") == 23005).I("num"));
                s.Run("click " + Center);
                // With the stirrup used up, a second combine is refused the same way.
                Assert.Contains("PanelWarming(Clone) label=\"碎片不足，无法合成\"", s.Run("dump " + UI));

                // A truce for 20 gold; without a truce token the other kind is refused.
                s.Game.Wait(0.5f);
                s.Run("click " + Hunt + "/PanelBottom/BtnFreeWar");
                Assert.True(s.WaitFor(UI + "HRSceneIndianaFreeWar/PanelIndianaFreeWar/PanelBack", 5));
                s.Game.Wait(0.5f);
                s.Run("click " + UI + "HRSceneIndianaFreeWar/PanelIndianaFreeWar/PanelBack/BtnGet1");
                // BtnGet1 needs a truce token the role lacks.
                Assert.Contains("PanelWarming(Clone) label=\"免战牌不足\"", s.Run("dump " + UI));
                s.Game.Wait(0.5f);
                s.Run("click " + UI + "HRSceneIndianaFreeWar/PanelIndianaFreeWar/PanelBack/BtnGet2");
                s.Game.Wait(2);
                // The truce's two hours have just begun, so the label has started to count down
                // from 01:59:5x.
                Assert.Contains("LabelFreeWarTime label=\"免战剩余：\n01:59:5", s.Run("dump " + Hunt));
                // The truce takes 20 gold, leaving 480.
                Assert.Equal(480, s.Role.I("gold"));

                // Ten snatches of the saddle from the first robot (a chance of 0.35 each): the seeded dice let it fall on the first.
                s.Game.Wait(0.5f);
                s.Run("click " + Hunt + "/AnchorList/PanelMove/ItemsChird/0/ObjType1/BtnChip");
                Assert.True(s.WaitFor(UI + "HRSceneIndianaTips/PanelIndianaTips/PanelBack/BtnGet", 5));
                s.Game.Wait(0.5f);
                s.Run("click " + UI + "HRSceneIndianaTips/PanelIndianaTips/PanelBack/BtnGet");
                // BtnBattleTen on row 0 starts up to ten snatches against that robot.
                Assert.True(s.WaitFor(Rivals + "/0/BtnBattleTen", 5));
                s.Game.Wait(0.5f);
                s.Run("click " + Rivals + "/0/BtnBattleTen");
                Assert.True(s.WaitFor(UI + "HRSceneIndianaTen/PanelIndianaTen/PanelMove/Items/0", 5));
                s.Game.Wait(0.5f);
                string ten = s.Run("dump " + UI + "HRSceneIndianaTen");
                Assert.Contains("LabelTips label=\"夺宝1次，获得1个赤兔马鞍\"", ten);
                Assert.Contains("Items/0/LabelViews label=\"第1次\"", ten);
                Assert.Contains("Items/0/LabelSiver label=\"200\"", ten);
                // No Items/1 entry means the run stopped after the first snatch.
                Assert.DoesNotContain("Items/1", ten);
                // That single snatch took pati from 28 to 26.
                Assert.Equal(26, s.Role.I("pati"));
                // Chip 23004 is the saddle, now held once.
                Assert.Equal(1, s.Role.Objs("chips").Single(c => c.I("id") == 23004).I("num"));
                s.Run("click " + UI + "HRSceneIndianaTen/PanelIndianaTen/BtnBack1");
                Assert.True(s.WaitFor(UI + "HRSceneIndiandTenGift/PanelIndianaTenGift/PanelMove/Items/0", 5));
                s.Game.Wait(0.5f);
                string gifts = s.Run("dump " + UI + "HRSceneIndiandTenGift");
                Assert.Contains("Items/0/LabelName label=\"小经验丹\"", gifts);
                // The one exp pill gift has a count of 1.
                Assert.Contains("Items/0/LabelNum label=\"1\"", gifts);
                s.Run("click " + UI + "HRSceneIndiandTenGift/PanelIndianaTenGift/BtnEnter");
                // Leaving the gift screen returns to the hunt list.
                Assert.True(s.WaitFor(Hunt + "/AnchorList/PanelMove/ItemsChird/0/LabelType", 5));
            }
        }
    }
}
