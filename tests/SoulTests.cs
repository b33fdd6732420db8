/*
 * These tests drive the game client through a GameSession and check the result in two places: UI
 * dumps from s.Run and the role JSON held by the test server. State such as level, silver or the
 * souls array is set on s.Role before the home scene is entered. OpenHall raises the role to level
 * 36, enters home and opens the soul hall, then waits for a given list cell so clicks land on a
 * built list. The forum test follows a similar path from the home scene to the astrology forum at
 * level 35. Most clicks are followed by a Game.Wait so the server reply is applied before the next
 * assertion.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // The astrology forum (home, from level 35) with its rewards and explanation, and the soul screens.
    public class SoulTests
    {
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild";
        const string Forum = "GameRoot/UIParent/HRSceneAstrologyForum/PanelAstrologyForum/AnchorCenter";

        /// <summary>
        /// Joins the role's current star ids with underscores, giving strings such as
        /// "92009_92010_92011_92012_92001" that are compared in order.
        /// </summary>
        static string Stars(GameSession s) => string.Join("_", s.Role["astrology"]["stars"].AsArray());

        [Fact]
        public void ADrawPaysTheRealmsSilverAndAddsItsSoulAndTenDrawsAddTenSouls()
        {
            using (GameSession s = new GameSession())
            {
                // 304000 is one realm-1 draw (4000) plus exactly the 300000 a ten-draw needs.
                s.Role["silver"] = 304000;
                OpenHall(s);

                // Realm 1 (4000 silver) gives its first soul, 破军法则, and moves on to realm 2.
                s.Run("click " + Hall + "/AnchorCenterBottom/GroupBack/BtnClifford1");
                s.Game.Wait(2);
                // Last is taken as the newest soul, the one this draw added.
                JsonObject soul = s.Role.Objs("souls").Last();
                Assert.Equal(17001, soul.I("id"));
                Assert.Equal(300000, s.Role.I("silver"));
                Assert.Equal(2, s.Role.I("realm"));
                // Hall list cells are addressed as row index and then soul uid.
                Assert.Contains("LabelRuleName label=\"[b]破军法则\"", s.Run("dump " + Hall + "/AnchorCenterTop/Group1/PanelList/Items/0/" + soul.I("uid")));

                // The soul's details open from its cell.
                s.Run("click " + Hall + "/AnchorCenterTop/Group1/PanelList/Items/0/" + soul.I("uid") + "/BtnListRule");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulInformation/PanelSoulInformation/LabelRuleName", 5));
                Assert.Contains("LabelRuleName label=\"破军法则\"", s.Run("dump GameRoot/UIParent/HRSceneSoulInformation"));
                s.Run("click GameRoot/UIParent/HRSceneSoulInformation/PanelSoulInformation/GroupCanWrite/BtnRight");
                s.Game.Wait(1);
                // FindPath returns null once the information screen is gone, which shows the
                // right-hand button closed it.
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneSoulInformation"));

                // Ten draws (300000 silver needed) pay realms 2..5, 1..5 and add ten souls, each its own.
                s.Run("click " + Hall + "/AnchorCenterBottom/GroupBack/BtnRealizate10Times");
                s.Game.Wait(2);
                // Distinct uids are counted so that a repeated uid would fail. The 14 is made up
                // of the eleven drawn souls and three the role already held.
                Assert.Equal(14, s.Role.Objs("souls").Select(x => x.I("uid")).Distinct().Count());
                // The ten draws cost 148000 in total: 300000 minus 152000.
                Assert.Equal(152000, s.Role.I("silver"));
                // The hall lists five a row: the fourteenth soul ends the third row.
                Assert.Contains("Items/2/" + s.Role.Objs("souls").Last().I("uid") + "/BtnListRule", s.Run("dump " + Hall + "/AnchorCenterTop/Group1/PanelList/Items"));
                // With 152000 left, below the 300000 a ten-draw asks for, the second ten-draw
                // changes nothing: souls and silver both stay the same.
                s.Run("click " + Hall + "/AnchorCenterBottom/GroupBack/BtnRealizate10Times");
                s.Game.Wait(2);
                Assert.Equal(14, s.Role.Objs("souls").Count());
                Assert.Equal(152000, s.Role.I("silver"));
            }
        }

        [Fact]
        public void AChosenSoulFillsASlotAndOneKeyEquipFillsTheNextOpenOneWithAnotherKind()
        {
            using (GameSession s = new GameSession())
            {
                const string Slots = "GameRoot/UIParent/HRSceneSoulReplacing/PanelReplacingSoul/AnchorCenter/GroupSoul";
                const string Choice = "GameRoot/UIParent/HRSceneSoulReplace/PanelSoulReplace/PanelList/Items";
                // Level 40 opens two slots; the label on the third slot is checked below.
                s.Role["level"] = 40;
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnSermon", 5));
                s.Game.Wait(1);
                s.Run("click " + Home + "/BtnSermon");
                // Waiting for cell 0/103 ensures the hall list is built before leaving it.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulClifford/PanelSoulClifford/AnchorCenterTop/Group1/PanelList/Items/0/103", 10));
                s.Game.Wait(1);
                // The cloned top tab leads to the slot screen; BtnSoul[2] addresses the third slot
                // by position.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                Assert.True(s.WaitFor(Slots + "/BtnSoul[2]/LabelLevel", 10));
                s.Game.Wait(1);
                // At level 40 the first two slots are open; the third opens at 45.
                Assert.Contains("label=\"45级开启\"", s.Run("dump " + Slots + "/BtnSoul[2]"));

                // The first seat's first slot takes the chosen 坚守法则 (defence).
                s.Run("click " + Slots + "/BtnSoul");
                Assert.True(s.WaitFor(Choice + "/103/BtnCheck", 5));
                Assert.Contains("LabelName label=\"坚守法则\"", s.Run("dump " + Choice + "/103"));
                // Checking the soul and then pressing the bottom centre button confirms the choice
                // and returns to the slots.
                s.Run("click " + Choice + "/103/BtnCheck");
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                Assert.True(s.WaitFor(Slots + "/BtnSoul/LabelLevel", 5));
                s.Game.Wait(1);
                Assert.Contains("坚守法则", s.Run("dump " + Slots + "/BtnSoul"));

                // One soul a kind: 破军法则 (attack) goes to the second slot.
                s.Run("click GameRoot/UIParent/HRSceneSoulReplacing/PanelReplacingSoul/AnchorCenter/BtnEquip");
                s.Game.Wait(2);
                // Sorted by uid, the first and third souls sit with general 1 in places 2 and 1,
                // and the middle soul is unequipped with place 0 and general 0.
                JsonObject[] souls = s.Role.Objs("souls").OrderBy(x => x.I("uid")).ToArray();
                Assert.Equal(new[] { 2, 0, 1 }, souls.Select(x => x.I("place")));
                Assert.Equal(new[] { 1, 0, 1 }, souls.Select(x => x.I("general")));
                Assert.Contains("破军法则", s.Run("dump " + Slots + "/BtnSoul[1]"));
            }
        }

        /// <summary>
        /// The default cell is row 0, uid 103. The extra second after the wait lets the hall finish
        /// opening before the caller clicks.
        /// </summary>
        static void OpenHall(GameSession s, string cell = "0/103")
        {
            s.Role["level"] = 36;
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(Home + "/BtnSermon", 5));
            s.Game.Wait(1);
            s.Run("click " + Home + "/BtnSermon");
            Assert.True(s.WaitFor(Hall + "/AnchorCenterTop/Group1/PanelList/Items/" + cell, 10));
            s.Game.Wait(1);
        }

        /// <summary>
        /// A const can be declared after its uses in the class, so OpenHall and the tests above can
        /// already refer to Hall.
        /// </summary>
        const string Hall = "GameRoot/UIParent/HRSceneSoulClifford/PanelSoulClifford";

        [Fact]
        public void TheIntroductionShowsEachRealmsSoulsAndOneOpensItsDetails()
        {
            using (GameSession s = new GameSession())
            {
                const string Intro = "GameRoot/UIParent/HRSceneSoulIntroduction/PanelSoulIntroduction";
                OpenHall(s);
                s.Run("click " + Hall + "/AnchorCenterBottom/GroupBack/BtnIntroduction");
                Assert.True(s.WaitFor(Intro + "/PanelMove/Items/17001/LabelRuleName", 5));
                // Realm 1 (b_soul_realm_1_tb): 破军法则 and 坚守法则.
                string shown = s.Run("dump " + Intro);
                // The list opens on the first realm, labelled 真, which holds 17001 and 17002.
                Assert.Contains("LabelCurrentPearlName label=\"真\"", shown);
                Assert.Contains("17002/LabelRuleName label=\"坚守法则\"", shown);
                s.Game.Wait(0.5f);
                // Switching to the 虚仙 realm rebuilds the list: 17004 appears and 17001 is no
                // longer present anywhere in the dump.
                s.Run("click " + Intro + "/PanelMenu/BtnVirtualCents");
                s.Game.Wait(0.5f);
                shown = s.Run("dump " + Intro);
                Assert.Contains("LabelCurrentPearlName label=\"虚仙\"", shown);
                Assert.Contains("17004/LabelRuleName label=\"长生法则\"", shown);
                Assert.DoesNotContain("17001", shown);
                // A soul in the introduction list opens the same information screen that a hall
                // cell opens.
                s.Run("click " + Intro + "/PanelMove/Items/17003/BtnRule");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulInformation/PanelSoulInformation/LabelRuleName", 5));
                Assert.Contains("LabelRuleName label=\"玄甲法则\"", s.Run("dump GameRoot/UIParent/HRSceneSoulInformation"));
            }
        }

        [Fact]
        public void AFullBagStopsADrawAndItsPromptLeadsToTheBag()
        {
            using (GameSession s = new GameSession())
            {
                const string Prompt = "GameRoot/UIParent/HRScenePromptSoulSystem/PanelPromptSoulSystem";
                JsonArray souls = s.Role.Arr("souls");
                // New souls start at uid 1000 and stop at 150 in total. With the role's three own
                // souls listed first, uid 1137 is the 141st soul, which at five a row begins row
                // 28.
                for (int uid = 1000; souls.Count < 150; uid++) souls.Add(new JsonObject { ["uid"] = uid, ["id"] = 17017, ["lv"] = 1 });
                // The list opens on its last rows.
                OpenHall(s, "28/1137");
                s.Run("click " + Hall + "/AnchorCenterBottom/GroupBack/BtnClifford1");
                Assert.True(s.WaitFor(Prompt + "/LabelText", 5));
                Assert.Contains("label=\"魄包已满，请先清理\"", s.Run("dump " + Prompt));
                // The draw is refused before paying: the bag stays at 150 and silver stays at the
                // role's starting 32000.
                Assert.Equal(150, souls.Count);
                Assert.Equal(32000, s.Role.I("silver"));
                s.Game.Wait(0.5f);
                // The prompt's arrange button closes the prompt and opens the soul bag, whose
                // count reads 150 of 150.
                s.Run("click " + Prompt + "/BtnArrange");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulBag/PanelSoulBag/PanelList/Items/101/BtnUpgrade", 5));
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRScenePromptSoulSystem"));
                Assert.Contains("魂魄数量：150/150", s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene"));
            }
        }

        [Fact]
        public void ReadingTheFourTargetStarsFillsTheBarAndOpensAChest()
        {
            using (GameSession s = new GameSession())
            {
                // 35 is the lowest level at which the forum opens.
                s.Role["level"] = 35;
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnAstrologyForum", 5));
                s.Game.Wait(1);
                s.Run("click " + Home + "/BtnAstrologyForum");
                Assert.True(s.WaitFor(Forum + "/LabelNowStarNum", 10));
                s.Game.Wait(1);
                string shown = s.Run("dump " + Forum);
                // A fresh day starts with ten readings.
                Assert.Contains("LabelTodayAstrologyNum label=\"今日观星：10\"", shown);
                Assert.Contains("LabelAdditionalReward label=\"额外奖励：10\"", shown);

                // Targets 92001, 92003, 92005, 92007; shown 92001-92005, a read star is replaced by the next not shown.
                foreach (int star in new[] { 1, 3, 5, 3 })
                {
                    // Each read waits two seconds so the replacement star is in place before the
                    // next click on a slot.
                    s.Run("click " + Forum + "/GroupStar/BtnStar" + star);
                    s.Game.Wait(2);
                }
                shown = s.Run("dump " + Forum);
                // Four readings take the day's count from 10 to 6. Reading the four targets
                // reaches 10 stars, enough for the first chest, which the superscript shows as 1.
                Assert.Contains("LabelNowStarNum label=\"当前星数：10\"", shown);
                Assert.Contains("LabelTodayAstrologyNum label=\"今日观星：6\"", shown);
                Assert.Contains("AstrologySuperscriptLabelNum label=\"1\"", shown);

                // A refresh while a shown star is an unread target asks first; the first is free.
                s.Run("click " + Forum + "/BtnRefresh");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRScenePrompt/PanelPromptText/BtnEnter", 5));
                s.Run("click GameRoot/UIParent/HRScenePrompt/PanelPromptText/BtnEnter");
                s.Game.Wait(2);
                // The refresh replaced the shown stars, and because it was free the role's gold
                // stays at 500.
                Assert.Equal("92009_92010_92011_92012_92001", Stars(s));
                Assert.Contains("LabelFreeRefreshNum label=\"免费刷新：0\"", s.Run("dump " + Forum));
                Assert.Equal(500, s.Role.I("gold"));

                // The first chest (10 stars) gives 5 小经验丹.
                const string Award = "GameRoot/UIParent/HRSceneAstrologyForumAward/PanelAstrologyForumAward/AnchorCenter";
                s.Run("click " + Forum + "/BtnAwards");
                Assert.True(s.WaitFor(Award + "/GroupAwards/20001/LabelStar1", 10));
                Assert.Contains("LabelAwardsName1 label=\"小经验丹5\"", s.Run("dump " + Award + "/GroupAwards/20001"));
                s.Run("click " + Award + "/BtnAwards");
                s.Game.Wait(2);
                Assert.Contains("LabelHaveReceived1 label=\"已领取\"", s.Run("dump " + Award + "/GroupAwards/20001"));
                // 10 is the 5 小经验丹 the role already held plus the chest's 5.
                Assert.Equal(10, s.Role.Objs("props").Single(p => p.I("id") == 20001).I("num"));

                // With no reading left a star is not read.
                s.Run("click " + Award + "/BtnClose");
                s.Game.Wait(1);
                s.Run("click " + Forum + "/BtnExplanation");
                Assert.True(s.WaitFor("GameRoot/UIParent/HrSceneAstrologyForumExplanation/PanelAstrologyForumSay/AnchorCenter/LabelSceneName", 5));
                Assert.Contains("label=\"观星说明\"", s.Run("dump GameRoot/UIParent/HrSceneAstrologyForumExplanation"));
                s.Run("click GameRoot/UIParent/HrSceneAstrologyForumExplanation/PanelAstrologyForumSay/AnchorCenter/BtnClose");
                s.Game.Wait(1);
                // Readings are zeroed directly in the server's role; the stars string is then
                // checked to be unchanged after the click.
                s.Role["astrology"]["readings"] = 0;
                s.Run("click " + Forum + "/GroupStar/BtnStar2");
                s.Game.Wait(2);
                Assert.Equal("92009_92010_92011_92012_92001", Stars(s));
            }
        }
    }
}
