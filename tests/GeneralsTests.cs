/*
 * Plays the generals screens through GameSession and checks the dumped labels against the role's
 * JSON state on the server. The screens covered are strengthen, advance, sell, souls, the line-up
 * and partners, the famous generals, the arena's view of another player and the illustrations.
 * OpenTeam and ChooseZhangFei bring a fresh session to the team screen or to the strengthen screen
 * with uid 11 chosen. General finds a general by uid, and tests use its null result to prove a
 * general is gone. Role fields are often set before login so that lists show them. Some are set
 * after a screen loaded, so that the server refuses and the unchanged state can be checked.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // The generals (list, tips, strengthen, advance, sell, souls), the line-up and partners (from the
    // main UI's line-up button), the famous generals (home) and the illustrations (settings).
    public class GeneralsTests
    {
        /// <summary>
        /// Team screen root. Its seat cards are GroupCard/BtnSpriteCardN, with N as the seat.
        /// </summary>
        const string Team = "GameRoot/UIParent/HRSceneTeam/PanelTeam";
        /// <summary>
        /// Public tabs and bottom buttons. The centre bottom button confirms a pick on several
        /// screens.
        /// </summary>
        const string Public = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene";
        const string Strengthen = "GameRoot/UIParent/HRSceneMilitaryGeneralStrengthen/PanelMilitaryGeneralStrengthen/PanelBg2";
        /// <summary>
        /// Rows of the strengthen screen's general picker, in list order.
        /// </summary>
        const string Choose = "GameRoot/UIParent/HRSceneMilitaryGeneralChoose1/PanelMilitaryGeneraChoose/PanelMove/Items";

        /// <summary>
        /// Returns the first general with the uid, or null when the role has none.
        /// </summary>
        static JsonObject General(GameSession s, int uid) => s.Role.Objs("generals").FirstOrDefault(g => g.I("uid") == uid);

        static void OpenTeam(GameSession s)
        {
            // Logs in as tester01 and opens the line-up. Seat 3's level label exists once the
            // cards are built, and the extra wait lets them settle.
            Assert.True(s.EnterHome("tester01", "123456"));
            s.Game.Wait(2);
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
            Assert.True(s.WaitFor(Team + "/GroupCard/BtnSpriteCard3/LabelLvevl", 10));
            s.Game.Wait(1);
        }

        // The strengthen screen with 张飞 (uid 11, level 5, 4 stars, not in the line-up) chosen.
        static void ChooseZhangFei(GameSession s)
        {
            OpenTeam(s);
            s.Run("click " + Team + "/GroupButton/BtnUpgrade");
            // BtnTagSwitch1 opens the picker for the general to strengthen.
            Assert.True(s.WaitFor(Strengthen + "/BtnTagSwitch1", 10));
            s.Run("click " + Strengthen + "/BtnTagSwitch1");
            // Rows: the line-up's 关羽 and 赵云 first, then 张飞.
            Assert.True(s.WaitFor(Choose + "/2/BtnMilitaryData/LabelName", 10));
            Assert.Contains("LabelName label=\"张飞\"", s.Run("dump " + Choose + "/2"));
            // Choosing row 2 loads 张飞 into the screen. The Lv.5 check confirms it.
            s.Run("click " + Choose + "/2/BtnMilitaryData");
            s.Game.Wait(1);
            Assert.Contains("LabelLevel label=\"Lv.5\"", s.Run("dump " + Strengthen + "/SpriteCardQulityLast"));
        }

        /// <summary>
        /// Two experience generals are fed to 张飞, raising him from level 5 to 11. Both are removed
        /// from the role.
        /// </summary>
        [Fact]
        public void FeedingTwoGeneralsRaisesTheChosenOnesLevel()
        {
            using (GameSession s = new GameSession())
            {
                ChooseZhangFei(s);
                // The quick pick takes the two 经验宝宝 (5000 experience each): level 5 becomes 11.
                s.Run("click " + Strengthen + "/BtnCardAdd");
                // The level label shows the level now and the level after, in turn.
                Assert.Equal("Lv.11", Player.GamePlayer.FindPath(Strengthen + "/LabelLv").GetComponent<PTweenColorLabel>().text2);
                s.Game.Wait(1);
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                // The longer wait covers the strengthen's effects.
                s.Game.Wait(3);

                Assert.Contains("LabelLevel label=\"Lv.11\"", s.Run("dump " + Strengthen + "/SpriteCardQulityLast"));
                Assert.Equal(11, General(s, 11).I("lv"));
                // The fed generals, uids 41 and 42, no longer exist.
                Assert.Null(General(s, 41));
                Assert.Null(General(s, 42));
            }
        }

        /// <summary>
        /// Without food, the next level would cost 2200 soul. The role has only 200, so nothing
        /// changes.
        /// </summary>
        [Fact]
        public void StrengtheningWithoutFoodNeedsMoreSoulThanTheRoleHas()
        {
            using (GameSession s = new GameSession())
            {
                ChooseZhangFei(s);
                // No food: the next level is bought with 将魂, 2200 of them; the role has 200.
                Assert.Contains("label=\"下一级：2200\"", s.Run("dump " + Strengthen + "/LabelNextSoul"));
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                s.Game.Wait(2);

                // The level is unchanged and no soul is taken.
                Assert.Contains("LabelLevel label=\"Lv.5\"", s.Run("dump " + Strengthen + "/SpriteCardQulityLast"));
                Assert.Equal(5, General(s, 11).I("lv"));
                Assert.Equal(200, s.Role.I("generSoul"));
            }
        }

        /// <summary>
        /// 张飞 is put into the empty seat 4. Both the server and a reloaded team screen show it.
        /// </summary>
        [Fact]
        public void AGeneralPutInAnEmptySeatStaysInTheLineUp()
        {
            using (GameSession s = new GameSession())
            {
                OpenTeam(s);
                // An empty seat's level label is empty.
                Assert.Contains("LabelLvevl label=\"\"", s.Run("dump " + Team + "/GroupCard/BtnSpriteCard4"));
                s.Run("click " + Team + "/GroupCard/BtnSpriteCard4");
                // The members row is keyed 11, the same as 张飞's uid.
                const string Row = "GameRoot/UIParent/HRSceneMembers/PanelMembers/PanelList/Items/11";
                Assert.True(s.WaitFor(Row + "/BtnToggle", 10));
                Assert.Contains("LabelName label=\"张飞\"", s.Run("dump " + Row));
                s.Run("click " + Row + "/BtnToggle");
                // Confirms the pick.
                s.Run("click " + Public + "/BottomBtnCenter");
                s.Game.Wait(3);

                // The server records seat 4.
                Assert.Equal(4, General(s, 11).I("pos"));
                // Waits for the team screen to rebuild seat 4's card.
                Assert.True(s.WaitFor(Team + "/GroupCard/BtnSpriteCard4/LabelLvevl", 10));
                s.Game.Wait(1);
                Assert.Contains("LabelLvevl label=\"Lv.5\"", s.Run("dump " + Team + "/GroupCard/BtnSpriteCard4"));
            }
        }

        /// <summary>
        /// The generals list and 关羽's tips, then 张飞 sold for silver.
        /// </summary>
        [Fact]
        public void TheGeneralsListShowsTheSeedsGeneralsAndSellingOneAddsItsWorth()
        {
            using (GameSession s = new GameSession())
            {
                const string List = "GameRoot/UIParent/HRSceneMilitaryGeneral/PanelMilitaryGeneral";
                const string Sell = "GameRoot/UIParent/HRSceneMilitaryGeneralSell/PanelMilitaryGeneralSell/PanelMove/Items";
                // 关羽 (uid 9) is set to +1 before login, so the login's list already includes the
                // advance.
                General(s, 9)["adv"] = 1;
                OpenTeam(s);
                s.Run("click " + Team + "/GroupButton/BtnDaimon");
                // Row 5's name means the list is fully built.
                Assert.True(s.WaitFor(List + "/PanelMove/Items/5/BtnMilitaryData/LabelName", 10));
                s.Game.Wait(1);
                string list = s.Run("dump " + List + "/PanelMove/Items");
                // Each name must appear somewhere in the list.
                foreach (string name in new[] { "赵子龙", "关羽", "赵云", "张飞", "经验宝宝" }) Assert.Contains("label=\"" + name + "\"", list);
                // The message argument prints the whole list on failure.
                Assert.True(list.Contains("label=\"Lv.10\""), list);
                // The row's text is the aptitude (b_military_general_info_tb Aptitude).
                Assert.Contains("Items/1/BtnMilitaryData/GoodData/LabelText label=\"资质：18\"", list);
                // The login's list counts 关羽's +1 (b_military_advanced_tb HPAdd 150), as the advance's push does.
                Assert.Contains("Items/1/BtnMilitaryData/BagData/GroupData/SpriteData2/LabelData2 label=\"1785\"", list);

                // A row opens the general's tips: 关羽's skills, talents and bonds from the tables.
                const string Tips = "GameRoot/UIParent/HRSceneMilitaryGeneraTips/PanelMilitaryGeneralTips";
                s.Run("click " + List + "/PanelMove/Items/1/BtnMilitaryData");
                Assert.True(s.WaitFor(Tips + "/Page0/A/LabelGeneralSkillName", 10));
                string tips = s.Run("dump " + Tips);
                Assert.Contains("LabelMilitaryGeneralNameA label=\"关羽", tips);
                Assert.Contains("LabelAptitude label=\"18\"", tips);
                Assert.Contains("LabelGeneralSkillName label=\"青龙斩\"", tips);
                Assert.Contains("LabelFettersName1 label=\"桃园结义\"", tips);
                // F_BtnReturn closes the tips, and their scene root is removed.
                s.Run("click " + Tips + "/F_BtnReturn");
                s.Game.Wait(1);
                Assert.Null(Player.GamePlayer.FindPath(Tips));

                s.Run("click " + List + "/BtnSell");
                // The sell list's first row is 张飞.
                Assert.True(s.WaitFor(Sell + "/0/LabelName", 10));
                Assert.Contains("LabelName label=\"张飞\"", s.Run("dump " + Sell + "/0"));
                // Toggles the row and confirms. A tip asks again and BtnYes sells.
                s.Run("click " + Sell + "/0/BtnGoodsData");
                s.Run("click " + Public + "/BottomBtnCenter");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/PanelBg/SpritePanelText/LabelSell2", 5));
                s.Run("click GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/PanelBg/BtnYes");
                s.Game.Wait(2);

                // 张飞 is worth 5000 silver (b_military_general_info_tb Value).
                Assert.Contains("label=\"37000\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop/MoveTopGroup/LabelSilver"));
                // 张飞 is removed from the role.
                Assert.Null(General(s, 11));
                // 张飞 is removed from the sell list.
                Assert.DoesNotContain("张飞", s.Run("dump " + Sell));
            }
        }

        /// <summary>
        /// 关羽 +1 takes 5 of each item and 10000 silver. +2 is refused with nothing taken. 赵云 +1
        /// uses the other 5 advance pills, and the screen moves on to his +2.
        /// </summary>
        [Fact]
        public void AdvancingTakesTheTablesItemsAndSilverAndRefusesWithoutEnough()
        {
            using (GameSession s = new GameSession())
            {
                const string Advanced = "GameRoot/UIParent/HRSceneMilitaryGeneralAdvanced/PanelMilitaryGeneralAdvanced";
                const string Pick = "GameRoot/UIParent/HRSceneMilitaryGeneralChoose/PanelMilitaryGeneraChoose/PanelMove/Items/";
                // 赵云 (uid 10) is raised to level 10 before login, so he is ready for his advance
                // later in the test.
                General(s, 10)["lv"] = 10;
                OpenTeam(s);
                s.Run("click " + Team + "/GroupButton/BtnReincarnate");
                Assert.True(s.WaitFor(Advanced + "/BtnTagSwitch1", 10));
                s.Run("click " + Advanced + "/BtnTagSwitch1");
                // Advance picker, row 1 being 关羽.
                Assert.True(s.WaitFor(Pick + "1/BtnMilitaryData/LabelName", 10));
                Assert.Contains("LabelName label=\"关羽\"", s.Run("dump " + Pick + "1"));
                s.Run("click " + Pick + "1/BtnMilitaryData");
                s.Game.Wait(1);
                // 关羽 +1 (b_military_advanced_tb): 5 进阶丹 of 10, 5 关羽碎片 of 12, 10000 silver.
                Assert.Contains("label=\"[00FF00]10/5[-]\"", s.Run("dump " + Advanced + "/BtnSpritePanelIcon1"));
                s.Run("click " + Advanced + "/BtnAdvanced");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMilitaryGeneralAdvancedTip/PanelMilitaryGeneralAdvancedTip/Label2Hps", 10));
                // The tip shows the new HP, 1785, the same as the list shows for +1.
                Assert.Contains("Label2Hps label=\"1785\"", s.Run("dump GameRoot/UIParent/HRSceneMilitaryGeneralAdvancedTip"));
                Assert.Equal(1, General(s, 9).I("adv"));
                // 32000 − 10000 = 22000.
                Assert.Equal(22000, s.Role.I("silver"));
                // Fragments (id 22001): 12 − 5 = 7.
                Assert.Equal(7, s.Role.Objs("props").Single(p => p.I("id") == 22001).I("num"));

                // +2 needs 10 of each: refused, nothing taken.
                s.Run("click GameRoot/UIParent/HRSceneMilitaryGeneralAdvancedTip/PanelMilitaryGeneralAdvancedTip/BtnBack");
                s.Game.Wait(1);
                // The +2 cost shows 5 held out of 10 needed, in red.
                Assert.Contains("label=\"[FF0000]5/10[-]\"", s.Run("dump " + Advanced + "/BtnSpritePanelIcon1"));
                s.Run("click " + Advanced + "/BtnAdvanced");
                // Lets the refusal finish before the checks.
                s.Game.Wait(2);
                Assert.Equal(1, General(s, 9).I("adv"));
                Assert.Equal(22000, s.Role.I("silver"));
                // The advance pills (id 20002) stay at 5.
                Assert.Equal(5, s.Role.Objs("props").Single(p => p.I("id") == 20002).I("num"));
                // The current card still reads +1.
                Assert.Contains("LabelName label=\"关羽[00FF00]+1\"", s.Run("dump " + Advanced + "/SpriteCardQulityFirst"));

                // 赵云 (level 10) +1 for the other 5 进阶丹 and 10000 silver; the screen then shows his +2 row.
                s.Run("click " + Advanced + "/BtnTagSwitch1");
                // Row 2 of the picker is 赵云.
                Assert.True(s.WaitFor(Pick + "2/BtnMilitaryData/LabelName", 10));
                s.Run("click " + Pick + "2/BtnMilitaryData");
                s.Game.Wait(1);
                s.Run("click " + Advanced + "/BtnAdvanced");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMilitaryGeneralAdvancedTip/PanelMilitaryGeneralAdvancedTip/Label2Hps", 10));
                // Closing the tip returns to the advance screen, now showing 赵云's next row.
                s.Run("click GameRoot/UIParent/HRSceneMilitaryGeneralAdvancedTip/PanelMilitaryGeneralAdvancedTip/BtnBack");
                s.Game.Wait(1);
                string shown = s.Run("dump " + Advanced);
                Assert.Contains("SpriteCardQulityLast/LabelName label=\"赵云[00FF00]+2\"", shown);
                // The +2 row costs 20000, and no advance pill is left: 0 of 10 in red.
                Assert.Contains("LabelCose label=\"消耗银币：20000\"", shown);
                Assert.Contains("LabelIcon label=\"[FF0000]0/10[-]\"", shown);
                // 22000 − 10000 = 12000.
                Assert.Equal(12000, s.Role.I("silver"));
            }
        }

        /// <summary>
        /// One advance pill is given to 关羽's famous general. Both the goodwill and the achievement
        /// counter rise by 10.
        /// </summary>
        [Fact]
        public void AGiftRaisesAFamousGeneralsGoodwillAndLevel()
        {
            using (GameSession s = new GameSession())
            {
                const string Famous = "GameRoot/UIParent/HRSceneFamousGeneral/PanelFamousMain";
                const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild";
                // The famous generals open at level 18.
                s.Role["level"] = 18;
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnFamousGeneral", 5));
                s.Game.Wait(1);
                s.Run("click " + Home + "/BtnFamousGeneral");
                // The gift row keyed 20002 exists once the screen's items are built.
                Assert.True(s.WaitFor(Famous + "/AchorCenterButom/PanelGiftMove/Items/20002", 10));
                s.Game.Wait(1);
                string shown = s.Run("dump " + Famous);
                Assert.True(shown.Contains("Items/60001/LabelName label=\"关羽\""), shown);
                // The screen starts at 0 out of 100 goodwill.
                Assert.Contains("LabelExp label=\"0/100\"", shown);
                Assert.Contains("Items/20002/LabelNum label=\"x10\"", shown);

                // 进阶丹 gives 10 goodwill (b_famous_gift_tb); level 1 needs 100 (b_famous_general_tb).
                s.Run("click " + Famous + "/AchorCenterButom/PanelGiftMove/Items/20002");
                // Lets the gift's reply update the screen.
                s.Game.Wait(2);
                shown = s.Run("dump " + Famous);
                Assert.Contains("LabelExp label=\"10/100\"", shown);
                Assert.Contains("Items/20002/LabelNum label=\"x9\"", shown);
                // The server stores 10 under exp for id 60001.
                Assert.Equal(10, s.Role.Objs("famous").Single(f => f.I("id") == 60001).I("exp"));
                // The advance pill count goes from 10 to 9.
                Assert.Equal(9, s.Role.Objs("props").Single(p => p.I("id") == 20002).I("num"));

                // The achievements count all goodwill given (b_famous_achievement_tb: the first needs 100).
                s.Run("click " + Famous + "/BtnAchievement");
                const string Row = "GameRoot/UIParent/HRSceneFamousAchievement/PanelFamousAchievement/PanelMove/Items/0";
                // Waiting for the achievement row's label, then a pause, lets the row fill in.
                Assert.True(s.WaitFor(Row + "/LabelExp", 5));
                s.Game.Wait(1);
                string row = s.Run("dump " + Row);
                Assert.Contains("LabelName label=\"初识\"", row);
                // Its counter shows the 10 goodwill just given out of 100.
                Assert.Contains("LabelExp label=\"10/100\"", row);
            }
        }

        /// <summary>
        /// The roster's camp tab lists 关羽 and 张飞. Clicking 张飞 opens his famous general page.
        /// </summary>
        [Fact]
        public void TheRostersCampListsItsFamousGeneralsAndOneOpensItsPage()
        {
            using (GameSession s = new GameSession())
            {
                const string Famous = "GameRoot/UIParent/HRSceneFamousGeneral/PanelFamousMain";
                const string Items = "GameRoot/UIParent/HRSceneRoster/PanelFamousGeneral/PanelMove/Items";
                s.Role["level"] = 18;
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnFamousGeneral", 5));
                s.Game.Wait(1);
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnFamousGeneral");
                Assert.True(s.WaitFor(Famous + "/AchorCenterButom/PanelGiftMove/Items/20002", 10));
                s.Game.Wait(1);
                // BtnDirectory opens the roster.
                s.Run("click " + Famous + "/BtnDirectory");
                Assert.True(s.WaitFor(Items, 10));
                s.Game.Wait(1);
                // 关羽 and 张飞 are of camp 1, the third tab's.
                s.Run("click " + Public + "/TopButton(Clone)[1]");
                // Lets the tab's list rebuild.
                s.Game.Wait(2);
                // Roster rows are named by list position, then an underscore, then the general's
                // id.
                Assert.True(s.WaitFor(Items + "/1_60002/LabelName", 5));
                string shown = s.Run("dump " + Items);
                Assert.Contains("0_60001/LabelName label=\"关羽\"", shown);
                Assert.Contains("1_60002/LabelName label=\"张飞\"", shown);

                s.Run("click " + Items + "/1_60002");
                // The famous general screen reopens, as its gift row shows.
                Assert.True(s.WaitFor(Famous + "/AchorCenterButom/PanelGiftMove/Items/20002", 10));
                s.Game.Wait(1);
                // The controller remembers the second row, index 1.
                Assert.Equal(1, HRLogicFamousGeneral.GetInstance().LastLocation);
                Assert.Contains("label=\"张飞\"", s.Run("dump " + Famous));
            }
        }

        /// <summary>
        /// tester02 is listed in the arena ranking, and its button opens that player's line-up.
        /// </summary>
        [Fact]
        public void AnotherPlayersLineUpOpensFromTheArenaRanking()
        {
            using (GameSession s = new GameSession())
            {
                const string Ranking = "GameRoot/UIParent/HRSceneArena/PanelArenaMain/PanelMove/Items/100002";
                const string Other = "GameRoot/UIParent/HRSceneOtherArray/PanelOtherArray";
                // The rank is set on tester02's server role before the arena opens, so its row is
                // shown under id 100002.
                s.Server.State.RoleById(100002)["arenaRank"] = 3;
                Assert.True(s.OpenActivity(20, 3));
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneArena/PanelArenaMain/PanelMove/Items/100001", 8));
                // The first public tab shows the ranking.
                s.Run("click " + Public + "/TopButton(Clone)");
                Assert.True(s.WaitFor(Ranking + "/BtnArray", 5));
                s.Run("click " + Ranking + "/BtnArray");
                Assert.True(s.WaitFor(Other + "/PanelBg/LabelName", 10));
                s.Game.Wait(1);
                // tester02's name, level and the general in its second seat.
                JsonObject other = s.Server.State.RoleById(100002);
                string shown = s.Run("dump " + Other);
                Assert.Contains("LabelName label=\"" + other.S("name") + "\"", shown);
                Assert.Contains("LabelLevel label=\"等级：" + other.I("level") + "\"", shown);
                Assert.Contains("LabelGang label=\"军团：青州军\"", shown);
                // The level shown on seat 2's card is that of the general tester02 has at pos 2.
                Assert.Contains("BtnSpriteCard2/LabelLvevl label=\"Lv." + other.Objs("generals").Single(g => g.I("pos") == 2).I("lv") + "\"", shown);
                s.Run("click " + Other + "/BtnLeft");
                s.Game.Wait(1);
                // BtnLeft closes the screen and removes its scene root.
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneOtherArray"));
            }
        }

        /// <summary>
        /// A 关羽 soul filled to 30 out of 30 is used and becomes a second 关羽 in the generals list.
        /// </summary>
        [Fact]
        public void AGatheredSoulBecomesAGeneral()
        {
            using (GameSession s = new GameSession())
            {
                const string List = "GameRoot/UIParent/HRSceneMilitaryGeneral/PanelMilitaryGeneral/PanelMove/Items";
                // The seed's 关羽 soul (uid 19) gathered to the 30 a 5-star general needs.
                s.Role.Objs("wuhun").Single(w => w.I("uid") == 19)["progress"] = 30;
                OpenTeam(s);
                s.Run("click " + Team + "/GroupButton/BtnDaimon");
                Assert.True(s.WaitFor(List + "/0/BtnMilitaryData/LabelName", 10));
                s.Game.Wait(1);
                // The first public tab switches the list to souls.
                s.Run("click " + Public + "/TopButton(Clone)");
                s.Game.Wait(1);
                Assert.Contains("LabelText label=\"进度：30/30\"", s.Run("dump " + List + "/0"));
                s.Run("click " + List + "/0/BtnMilitaryData/GoodData/BtnUseing");
                s.Game.Wait(2);

                // The soul entry is removed.
                Assert.Empty(s.Role.Objs("wuhun"));
                // A second 关羽 (id 60001) exists.
                Assert.Equal(2, s.Role.Objs("generals").Count(g => g.I("id") == 60001));
                // The unindexed TopButton goes back to the generals tab.
                s.Run("click " + Public + "/TopButton");
                s.Game.Wait(1);
                string list = s.Run("dump " + List);
                // Two occurrences split the dump into three pieces.
                Assert.True(list.Split("label=\"关羽\"").Length == 3, list);
            }
        }

        /// <summary>
        /// At level 25, 张飞 is chosen as a partner. He is stored with pos −1, and 桃园结义 joins the
        /// bonds.
        /// </summary>
        [Fact]
        public void APartnerChosenAtLevel25IsKept()
        {
            using (GameSession s = new GameSession())
            {
                const string Fatter = "GameRoot/UIParent/HRSceneFatter/PanelFatter/AnchorCenterTop/GroupTop/GroupAvatar";
                const string Row = "GameRoot/UIParent/HRSceneMembers/PanelMembers/PanelList/Items/11_60002";
                // One partner seat opens at level 25.
                s.Role["level"] = 25;
                OpenTeam(s);
                s.Run("click " + Team + "/AnchorCenterTop/BtnPartners");
                // SpriteAdd marks an empty partner seat.
                Assert.True(s.WaitFor(Fatter + "/BtnSpriteAvatar1/SpriteAdd", 10));
                s.Game.Wait(1);
                // The bonds the line-up (关羽, 赵云) completes (b_military_fetters_tb); 桃园结义 also needs 张飞.
                const string Bonds = "GameRoot/UIParent/HRSceneFatter/PanelFatter/PanelMove/Items";
                // 桃园结义 is missing while 张飞 is not a partner.
                Assert.DoesNotContain("桃园结义", s.Run("dump " + Bonds));
                Assert.Contains("0/LabelFettersName1 label=\"五虎上将\"", s.Run("dump " + Bonds));
                s.Run("click " + Fatter + "/BtnSpriteAvatar1");
                Assert.True(s.WaitFor(Row + "/BtnToggle", 10));
                s.Game.Wait(1);
                // Members rows here are keyed by uid, an underscore and id.
                Assert.Contains("LabelName label=\"张飞\"", s.Run("dump " + Row));
                s.Run("click " + Row + "/BtnToggle");
                s.Run("click " + Public + "/BottomBtnCenter");
                s.Game.Wait(3);

                // The server stores the partner with pos −1.
                Assert.Equal(-1, General(s, 11).I("pos"));
                Assert.True(s.WaitFor(Fatter + "/BtnSpriteAvatar1/SpriteFatter", 10));
                // The add icon is hidden once the seat is filled.
                Assert.False(Player.GamePlayer.FindPath(Fatter + "/BtnSpriteAvatar1/SpriteAdd").activeInHierarchy);
                Assert.Contains("label=\"桃园结义\"", s.Run("dump " + Bonds));
            }
        }

        /// <summary>
        /// Cards are dragged on the embattle screen. A line-up with seat 1 empty is refused. A
        /// swap, a drop outside any seat and a move to an empty seat are then saved, and the team
        /// and partner screens are checked.
        /// </summary>
        [Fact]
        public void ACardDraggedOntoAnotherSeatSwapsThemAndTheLineUpIsSaved()
        {
            using (GameSession s = new GameSession())
            {
                const string Front = "GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront";
                // 张飞 is the role's partner (one seat open at level 25).
                s.Role["level"] = 25;
                // 张飞 is made a partner before login.
                General(s, 11)["pos"] = -1;
                // The second of the two 经验宝宝 in seat 5.
                General(s, 42)["pos"] = 5;
                Assert.True(s.EnterHome("tester01", "123456"));
                s.Game.Wait(3);
                // The embattle screen is reached through a campaign chapter and stage.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
                const string Chapter = "GameRoot/UIParent/HRSceneNormalDuplicate/PanelOrdinaryDuplicate/PanelList/Items/111/87000";
                Assert.True(s.WaitFor(Chapter, 10));
                s.Run("click " + Chapter);
                const string Stage = "GameRoot/UIParent/HRSceneNormalDuplicatePass/PanelDuplicatePass/PanelList/Items/80003";
                Assert.True(s.WaitFor(Stage, 10));
                s.Game.Wait(1);
                s.Run("click " + Stage);
                // Seat 3 holds card 60003, 赵云.
                Assert.True(s.WaitFor(Front + "/BtnLocation3/60003", 10));
                // The line-up's start takes the Rigidbody off the camera rig (the camera's grandparent).
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/CameraRig").GetComponent<UnityEngine.Rigidbody>());
                s.Game.Wait(1);

                // The role dragged off seat 1 onto the empty seat 4: a line-up with seat 1 empty is refused and the
                // saved one stays; the role is dragged back.
                s.Run("drag " + Front + "/BtnLocation1 " + Front + "/BtnLocation4");
                // BottomBtnLeft saves the line-up.
                s.Run("click " + Public + "/BottomBtnLeft");
                s.Game.Wait(1);
                Assert.Contains("PanelWarming(Clone) label=\"第一个阵位不能为空\"", s.Run("dump GameRoot/UIParent"));
                // The refused save leaves the role (uid 8) at pos 1.
                Assert.Equal(1, General(s, 8).I("pos"));
                s.Run("drag " + Front + "/BtnLocation4 " + Front + "/BtnLocation1");

                // 赵云 (seat 3) dropped on the role's seat 1: the two cards change places.
                Assert.StartsWith("dragged", s.Run("drag " + Front + "/BtnLocation3 " + Front + "/BtnLocation1"));
                Assert.NotNull(Player.GamePlayer.FindPath(Front + "/BtnLocation1/60003"));
                // The role's card, 99999, is now in seat 3.
                Assert.NotNull(Player.GamePlayer.FindPath(Front + "/BtnLocation3/99999"));
                // Dropped outside any seat, a card goes back to its own.
                s.Run("drag " + Front + "/BtnLocation2 GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop");
                s.Game.Wait(1);
                // 关羽's card, 60001, is back in seat 2.
                Assert.NotNull(Player.GamePlayer.FindPath(Front + "/BtnLocation2/60001"));
                // 关羽 dropped on seat 4, open at level 12 and empty, takes it.
                s.Run("drag " + Front + "/BtnLocation2 " + Front + "/BtnLocation4");
                Assert.NotNull(Player.GamePlayer.FindPath(Front + "/BtnLocation4/60001"));
                s.Run("click " + Public + "/BottomBtnLeft");
                // Lets the save reach the server.
                s.Game.Wait(2);

                // Saved: 赵云 at 1, the role at 3 and 关羽 at 4. The partner and seat 5 are unchanged.
                Assert.Equal(1, General(s, 10).I("pos"));
                Assert.Equal(3, General(s, 8).I("pos"));
                Assert.Equal(4, General(s, 9).I("pos"));
                Assert.Equal(-1, General(s, 11).I("pos"));
                Assert.Equal(5, General(s, 42).I("pos"));
                // The team screen has the new seats at once; the partner keeps his seat and bond.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
                Assert.True(s.WaitFor(Team + "/GroupCard/BtnSpriteCard4/LabelLvevl", 10));
                s.Game.Wait(1);
                // 关羽 is level 10, as the list's Lv.10 shows.
                Assert.Contains("LabelLvevl label=\"Lv.10\"", s.Run("dump " + Team + "/GroupCard/BtnSpriteCard4"));
                s.Run("click " + Team + "/AnchorCenterTop/BtnPartners");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneFatter/PanelFatter/AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar1/SpriteFatter", 10));
                // The bond still appears after the save.
                Assert.Contains("label=\"桃园结义\"", s.Run("dump GameRoot/UIParent/HRSceneFatter/PanelFatter/PanelMove/Items"));
            }
        }

        /// <summary>
        /// The illustrations, opened from settings, count the held generals. Their equipment and
        /// treasure tabs are also checked.
        /// </summary>
        [Fact]
        public void TheIllustrationsLightTheGeneralsTheRoleHas()
        {
            using (GameSession s = new GameSession())
            {
                const string Setting = "GameRoot/UIParent/HRSceneSetting/PanelSetting/PanelMove1/Items/3/BtnIllustrated";
                const string Ill = "GameRoot/UIParent/HRSceneIllustrations/PanelIllustrations";
                Assert.True(s.EnterHome("tester01", "123456"));
                s.Game.Wait(2);
                // The settings button sits in the mail group of the main UI.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/GroupMail/MoveGroupMail/BtnSetting");
                Assert.True(s.WaitFor(Setting, 10));
                s.Game.Wait(1);
                s.Run("click " + Setting);
                Assert.True(s.WaitFor(Ill + "/PanelMove/Items/1/GroupIcons/60003/LabelIconName", 10));
                string shown = s.Run("dump " + Ill);
                // The 蜀 (camp 1) heroes of b_illustrations_hero_tb: 关羽 (5 stars), 张飞 and 赵云 (4 stars), all held.
                Assert.Contains("LabelCollect label=\"3/3\"", shown);
                Assert.Contains("Items/0/GroupIcons/60001/LabelIconName label=\"关羽\"", shown);
                // Row 1 groups the two 4-star heroes.
                Assert.Contains("Items/1/LabelItemCollect label=\"2/2\"", shown);

                // The equipment tab, then the treasure tab: each lists its highest star group first.
                s.Run("click " + Public + "/TopButton(Clone)");
                Assert.True(s.WaitFor(Ill + "/PanelMove/Items/0/GroupIcons/12001/LabelIconName", 10));
                Assert.Contains("12001/LabelIconName label=\"铁盔\"", s.Run("dump " + Ill));
                s.Run("click " + Public + "/TopButton(Clone)[1]");
                Assert.True(s.WaitFor(Ill + "/PanelMove/Items/0/GroupIcons/14001/LabelIconName", 10));
                Assert.Contains("14001/LabelIconName label=\"孙子兵法\"", s.Run("dump " + Ill));
            }
        }
    }
}
