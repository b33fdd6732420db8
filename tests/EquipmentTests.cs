using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // Issue 15: treasures (strengthen, advance) and equipment on a general.
    public class EquipmentTests
    {
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild";
        const string Treasures = "GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/PanelView/Items";
        const string Strengthen = "GameRoot/UIParent/HRSceneBagTreasureStrengthen/PanelBagTreasureStrengthen/PanelBg2";
        const string Choose = "GameRoot/UIParent/HRSceneBagTreasureStrengthenChoose/PanelBagTreasureStrengthenChoose";

        static JsonObject Role(GameSession s) => s.Server.State.RoleById(100001);

        // The bag's third top tab lists the treasures by star: row 1 is 太平要术 (uid 25, level 1), row 3
        // the Art of War (uid 6, level 1).
        static void OpenTreasures(GameSession s)
        {
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
            s.Run("click " + Home + "/BtnEquipment");
            Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneBag/UI/PanelMilitaryGeneral1/GroupBag/PanelView/Items/4/GoodDatas/LabelNum", 5));
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[1]");
            Assert.True(s.WaitFor(Treasures + "/3/TreasureData1/LabelLv1", 5));
            Assert.Contains("LabelName label=\"孙子兵法\"", s.Run("dump " + Treasures + "/3"));
        }

        [Fact]
        public void StrengtheningATreasureEatsTheChosenOnesForSilverAndRaisesItsLevel()
        {
            using (GameSession s = new GameSession())
            {
                OpenTreasures(s);
                s.Run("click " + Treasures + "/3/TreasureData1/BtnStrengthen1");
                Assert.True(s.WaitFor(Strengthen + "/LabelLevel1", 5));
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                Assert.Contains("请选择强化材料", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);

                // After the 5-star books come the two spare copies (1000 experience each): both chosen.
                s.Run("click " + Strengthen + "/BtnOpenCardStrengthenChoose");
                Assert.True(s.WaitFor(Choose + "/PanelMove/Items/3/LabelExp", 5));
                Assert.Contains("Items/3/LabelExp label=\"1000\"", s.Run("dump " + Choose));
                s.Run("click " + Choose + "/PanelMove/Items/2/BtnChooseCase");
                s.Run("click " + Choose + "/PanelMove/Items/3/BtnChooseCase");
                Assert.Contains("LabelText1 label=\"已选2/4  获得经验2000\"", s.Run("dump " + Choose));
                s.Run("click " + Choose + "/BtnBack");
                s.Game.Wait(1);
                Assert.Contains("LabelCoseGold label=\"20000\"", s.Run("dump " + Strengthen));

                Role(s)["silver"] = 19999;
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                s.Game.Wait(1);
                Assert.Contains("铜币不足", s.Run("dump GameRoot/UIParent"));
                Assert.Equal(6, Role(s).Objs("treasures").Count());

                Role(s)["silver"] = 32000;
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                s.Game.Wait(3);
                string screen = s.Run("dump " + Strengthen);
                Assert.Contains("LabelLevel1 label=\"Lv.2\"", screen);
                Assert.Contains("LabelCoseGold label=\"0\"", screen);
                Assert.Equal(12000, Role(s).I("silver"));
                Assert.Equal(new[] { 6, 7, 25, 26 }, Role(s).Objs("treasures").Select(x => x.I("uid")).OrderBy(u => u));
            }
        }
        [Fact]
        public void AdvancingATreasureEatsASpareCopyUntilNoneIsLeft()
        {
            using (GameSession s = new GameSession())
            {
                const string Advance = "GameRoot/UIParent/HRSceneBagTreasureAdvanced/PanelBagTreasureAdvanced";
                Role(s)["level"] = 34;
                OpenTreasures(s);
                // The Art of War's quality is too low to advance.
                s.Run("click " + Treasures + "/3/TreasureData1/BtnRefining1");
                Assert.Contains("PanelWarming(Clone) label=\"该宝物无法进阶\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                s.Run("click " + Treasures + "/1/TreasureData1/BtnRefining1");
                Assert.True(s.WaitFor(Advance + "/LabelCose", 5));
                string before = s.Run("dump " + Advance);
                Assert.Contains("SpriteCardQulityLast/LabelName label=\"太平要术[00FF00]+1\"", before);
                Assert.Contains("LabelIcon label=\"[00FF00]1/1[-]\"", before);
                Assert.Contains("LabelCose label=\"消耗银币：8000\"", before);

                s.Run("click " + Advance + "/BtnAdvanced");
                s.Game.Wait(1);
                string after = s.Run("dump " + Advance);
                Assert.Contains("SpriteCardQulityFirst/LabelName label=\"太平要术[00FF00]+1\"", after);
                Assert.Contains("LabelIcon label=\"[FF0000]0/2[-]\"", after);
                Assert.Equal(24000, Role(s).I("silver"));
                Assert.DoesNotContain(Role(s).Objs("treasures"), x => x.I("uid") == 26);

                // The next level takes two more copies: refused.
                s.Run("click " + Advance + "/BtnAdvanced");
                s.Game.Wait(1);
                Assert.Contains("材料不足", s.Run("dump GameRoot/UIParent"));
                Assert.Equal(1, Role(s).Objs("treasures").Single(x => x.I("uid") == 25).I("refine"));
            }
        }

        [Fact]
        public void TheRefiningFurnaceBreaksAGeneralDownIntoSoul()
        {
            using (GameSession s = new GameSession())
            {
                const string Furnace = "GameRoot/UIParent/HRSceneRefinFurnace/PanelRefinFurnace";
                Role(s)["level"] = 16;
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnRefinFurnace", 5));
                s.Run("click " + Home + "/BtnRefinFurnace");
                Assert.True(s.WaitFor(Furnace + "/IcoButton1/Name", 5));
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                Assert.Contains("请先添加要炼化的物品", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);

                // A slot opens the list: the only general out of the line-up with four stars or more is 张飞 (uid 11).
                const string List = "GameRoot/UIParent/HRSceneRefinFunraceListAll/PanelRefinFurnaceListAll/PanelMove/Items/0";
                s.Run("click " + Furnace + "/IcoButton1");
                Assert.True(s.WaitFor(List + "/GeneralData/Name", 5));
                Assert.Contains("Name label=\"张飞\"", s.Run("dump " + List));
                s.Run("click " + List + "/SelectAll");
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                s.Game.Wait(1);
                Assert.Contains("IcoButton1/Name label=\"张飞\"", s.Run("dump " + Furnace + "/IcoButton1"));
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/24003/LabelNum", 5));
                Assert.Contains("24003/LabelNum label=\"80\"", s.Run("dump GameRoot/UIParent/HRSceneGetRewardList"));
                Assert.Equal(280, Role(s).I("generSoul"));
                Assert.DoesNotContain(Role(s).Objs("generals"), g => g.I("uid") == 11);
            }
        }

        [Fact]
        public void RefiningEquipmentRollsBonusesThatAreKeptUntilTheStonesRunOut()
        {
            using (GameSession s = new GameSession())
            {
                const string Bag = "GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/PanelView/Items";
                const string Wash = "GameRoot/UIParent/HRSceneEquipmentSuccinct/PanelEquipmentSuccinct";
                // Refining opens at level 26 for equipment of four stars: a spear and three stones.
                Role(s)["level"] = 26;
                Role(s).Arr("equipment").Add(J.O("uid", 27, "id", 11003, "lv", 10, "on", 0));
                Role(s).Arr("props").Add(J.O("uid", 28, "id", 20013, "num", 3));
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
                s.Run("click " + Home + "/BtnEquipment");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneBag/UI/PanelMilitaryGeneral1/GroupBag/PanelView/Items/4/GoodDatas/LabelNum", 5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                Assert.True(s.WaitFor(Bag + "/2/LabelName", 5));
                Assert.Contains("LabelName label=\"龙胆枪\"", s.Run("dump " + Bag + "/2"));
                s.Run("click " + Bag + "/2/TreasureData/BtnRefining");
                Assert.True(s.WaitFor(Wash + "/LabelNum", 5));
                Assert.Contains("LabelNum label=\"×3\"", s.Run("dump " + Wash));

                s.Run("click " + Wash + "/BtnSuccinct1");
                s.Game.Wait(1);
                JsonObject wash = (JsonObject)Role(s).Objs("equipment").Single(e => e.I("uid") == 27)["wash"];
                string rolled = s.Run("dump " + Wash);
                Assert.Contains("LabelNum label=\"×1\"", rolled);
                Assert.Contains("LabelPropertyWill2 label=\"[00FF02](+0   [00FF01]+" + wash.I("o") + ")\"", rolled);
                Assert.Equal(29000, Role(s).I("silver"));

                s.Run("click " + Wash + "/BtnSuccinctDo");
                s.Game.Wait(1);
                Assert.Contains("LabelPropertyWill2 label=\"[00FF02](+" + wash.I("i") + ")\"", s.Run("dump " + Wash));
                Assert.Equal(0, wash.I("o"));

                // A roll of the first way takes two stones: one is left.
                s.Run("click " + Wash + "/BtnSuccinct1");
                s.Game.Wait(1);
                Assert.Contains("洗练石不足", s.Run("dump GameRoot/UIParent"));
                Assert.Equal(1, Role(s).Objs("props").Single(p => p.I("uid") == 28).I("num"));
            }
        }

        [Fact]
        public void AGeneralWearsTheEquipmentChosenForAnEmptySlot()
        {
            using (GameSession s = new GameSession())
            {
                const string Slots = "GameRoot/UIParent/HRSceneTeamEquip/PanelTeamEquip/GroupButtons";
                const string Select = "GameRoot/UIParent/HRSceneSelectEquip/PanelSelectEquip/PanelList/Items";
                const string Send = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter";
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment", 10));
                s.Run("click GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment");
                // The first slot is the helmet's: the role (slot 1) wears none.
                Assert.True(s.WaitFor(Slots + "/BtnEquipment[0]/Label", 10));
                Assert.Contains("Label label=\"头盔\"", s.Run("dump " + Slots + "/BtnEquipment[0]"));
                s.Run("click " + Slots + "/BtnEquipment[0]");
                Assert.True(s.WaitFor(Select + "/14/LabelName", 5));
                Assert.Contains("LabelName label=\"铁盔\"", s.Run("dump " + Select + "/14"));

                // Nothing picked yet: nothing is sent.
                s.Run("click " + Send);
                s.Game.Wait(1);
                Assert.Contains("请先选择武将", s.Run("dump GameRoot/UIParent"));
                Assert.Equal(0, Role(s).Objs("equipment").Single(e => e.I("uid") == 14).I("on"));

                s.Run("click " + Select + "/14/BtnToggle");
                s.Game.Wait(0.5f);
                s.Run("click " + Send);
                Assert.True(s.WaitFor(Slots + "/BtnEquipment[0]/LabelLevel", 5));
                Assert.Contains("Label label=\"铁盔\"", s.Run("dump " + Slots + "/BtnEquipment[0]"));
                Assert.Equal(1, Role(s).Objs("equipment").Single(e => e.I("uid") == 14).I("on"));
            }
        }

        [Fact]
        public void OneKeyEquipPutsTheBestFreeEquipmentOnTheGeneral()
        {
            using (GameSession s = new GameSession())
            {
                const string Slots = "GameRoot/UIParent/HRSceneTeamEquip/PanelTeamEquip/GroupButtons";
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment", 10));
                s.Run("click GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment");
                Assert.True(s.WaitFor(Slots + "/BtnEquipment[0]/Label", 10));
                s.Run("click GameRoot/UIParent/HRSceneTeamEquip/PanelTeamEquip/AnchorCenterBottom/GroupBottom/BtnEquip");
                s.Game.Wait(2);
                // The free helmet and boots fill the empty slots; the better sword replaces the worn one.
                string shown = s.Run("dump " + Slots);
                Assert.True(shown.Contains("Label label=\"铁盔\"") && shown.Contains("Label label=\"铁靴\"") && shown.Contains("Label label=\"青钢剑\""), shown);
                Assert.Equal(new[] { 13, 14, 15, 16 }, Role(s).Objs("equipment").Where(e => e.I("on") == 1).Select(e => e.I("uid")).OrderBy(u => u));
            }
        }
    }
}
