/*
 * Drives the game client through GameSession by clicking, dragging and dumping named UI paths,
 * then checks both the dumped labels and the role's JSON state on the server. The tests cover
 * treasures, equipment, fragments and the refining furnace. Every test opens its own session, so
 * changes to state never carry over. Some tests write to s.Role before the screens load, so that
 * login or the list shows those values. Others write to it after the client has shown a screen,
 * which makes the server refuse an action the client already offered. The refusal's message and
 * the unchanged state are checked before the state is restored and the action is retried.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // Treasures (strengthen, advance) and equipment on a general; fragments combined, the
    // furnace's rebirth of a general and a fashion, a fashion refined.
    public class EquipmentTests
    {
        /// <summary>
        /// Root of the home scene's building buttons. The furnace and line-up tests wait on buttons
        /// under it to know that home has loaded.
        /// </summary>
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild";
        /// <summary>
        /// Rows of the bag's list, numbered by position. The same list holds the treasures tab and
        /// the fragments tab, so the fragment test also indexes rows from here.
        /// </summary>
        const string Treasures = "GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/PanelView/Items";
        const string Strengthen = "GameRoot/UIParent/HRSceneBagTreasureStrengthen/PanelBagTreasureStrengthen/PanelBg2";
        /// <summary>
        /// Material picker opened from the strengthen screen. Its rows are numbered in list order.
        /// </summary>
        const string Choose = "GameRoot/UIParent/HRSceneBagTreasureStrengthenChoose/PanelBagTreasureStrengthenChoose";

        // The bag's third top tab lists the treasures by star: row 1 is 太平要术 (uid 25, level 1), row 3
        // the Art of War (uid 6, level 1).
        static void OpenTreasures(GameSession s)
        {
            // The wait on row 3's level label makes sure the tab's list is built before it is
            // dumped. The name check makes sure later clicks on row 3 really reach the Art of War.
            Assert.True(s.OpenBag());
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[1]");
            Assert.True(s.WaitFor(Treasures + "/3/TreasureData1/LabelLv1", 5));
            Assert.Contains("LabelName label=\"孙子兵法\"", s.Run("dump " + Treasures + "/3"));
        }

        /// <summary>
        /// Strengthens the Art of War with the two spare copies. First nothing is chosen, then
        /// silver is one short, and finally silver is enough.
        /// </summary>
        [Fact]
        public void StrengtheningATreasureEatsTheChosenOnesForSilverAndRaisesItsLevel()
        {
            using (GameSession s = new GameSession())
            {
                OpenTreasures(s);
                s.Run("click " + Treasures + "/3/TreasureData1/BtnStrengthen1");
                Assert.True(s.WaitFor(Strengthen + "/LabelLevel1", 5));
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                // With no material chosen, the strengthen button only shows this prompt, and no
                // request changes the role.
                Assert.Contains("请选择强化材料", s.Run("dump GameRoot/UIParent"));
                // Lets the prompt pass before the picker is opened.
                s.Game.Wait(0.5f);

                // After the 5-star books come the two spare copies (1000 experience each): both chosen.
                s.Run("click " + Strengthen + "/BtnOpenCardStrengthenChoose");
                // The wait on row 3's experience label ensures the picker's rows exist before they
                // are clicked.
                Assert.True(s.WaitFor(Choose + "/PanelMove/Items/3/LabelExp", 5));
                Assert.Contains("Items/3/LabelExp label=\"1000\"", s.Run("dump " + Choose));
                s.Run("click " + Choose + "/PanelMove/Items/2/BtnChooseCase");
                s.Run("click " + Choose + "/PanelMove/Items/3/BtnChooseCase");
                // Two of at most four picked: 1000 + 1000 = 2000 experience shown.
                Assert.Contains("LabelText1 label=\"已选2/4  获得经验2000\"", s.Run("dump " + Choose));
                s.Run("click " + Choose + "/BtnBack");
                // Back on the strengthen screen, the cost label is refreshed from the pick.
                s.Game.Wait(1);
                Assert.Contains("LabelCoseGold label=\"20000\"", s.Run("dump " + Strengthen));

                // Set after the client has shown a cost of 20000, so the server sees 19999 and
                // refuses.
                s.Role["silver"] = 19999;
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                s.Game.Wait(1);
                Assert.Contains("铜币不足", s.Run("dump GameRoot/UIParent"));
                // All six treasures are still held: a refused strengthen eats no material.
                Assert.Equal(6, s.Role.Objs("treasures").Count());

                // 32000 covers the 20000 cost.
                s.Role["silver"] = 32000;
                s.Run("click " + Strengthen + "/BtnCardStrengthen");
                s.Game.Wait(3);
                // One dump serves both label checks, taken after the longer wait for the
                // strengthen to finish.
                string screen = s.Run("dump " + Strengthen);
                Assert.Contains("LabelLevel1 label=\"Lv.2\"", screen);
                // The cost drops to 0 because the eaten copies no longer count as chosen.
                Assert.Contains("LabelCoseGold label=\"0\"", screen);
                // 32000 − 20000 = 12000.
                Assert.Equal(12000, s.Role.I("silver"));
                // Uids 6 and 25 stay and two spare copies are gone: 6 − 2 = 4 treasures. They are
                // sorted, so the order of the role's array does not matter.
                Assert.Equal(new[] { 6, 7, 25, 26 }, s.Role.Objs("treasures").Select(x => x.I("uid")).OrderBy(u => u));
            }
        }
        /// <summary>
        /// Advances 太平要术 from +0 to +1 with its single spare copy, then is refused at +1, which
        /// needs two.
        /// </summary>
        [Fact]
        public void AdvancingATreasureEatsASpareCopyUntilNoneIsLeft()
        {
            using (GameSession s = new GameSession())
            {
                const string Advance = "GameRoot/UIParent/HRSceneBagTreasureAdvanced/PanelBagTreasureAdvanced";
                // Level 34 is set before the bag is opened, so the advance screen is reached with
                // that level.
                s.Role["level"] = 34;
                OpenTreasures(s);
                // The Art of War's quality is too low to advance.
                s.Run("click " + Treasures + "/3/TreasureData1/BtnRefining1");
                // A warning is all that appears; no advance screen opens for row 3.
                Assert.Contains("PanelWarming(Clone) label=\"该宝物无法进阶\"", s.Run("dump GameRoot/UIParent"));
                // Lets the warning pass before row 1 is clicked.
                s.Game.Wait(0.5f);
                s.Run("click " + Treasures + "/1/TreasureData1/BtnRefining1");
                Assert.True(s.WaitFor(Advance + "/LabelCose", 5));
                // The screen before the advance shows the +1 target, one copy out of one needed in
                // green, and a cost of 8000.
                string before = s.Run("dump " + Advance);
                Assert.Contains("SpriteCardQulityLast/LabelName label=\"太平要术[00FF00]+1\"", before);
                Assert.Contains("LabelIcon label=\"[00FF00]1/1[-]\"", before);
                Assert.Contains("LabelCose label=\"消耗银币：8000\"", before);

                s.Run("click " + Advance + "/BtnAdvanced");
                s.Game.Wait(1);
                string after = s.Run("dump " + Advance);
                // After the advance, the current card (First) is +1 and the next level needs two
                // copies; none is left, so it shows red 0/2.
                Assert.Contains("SpriteCardQulityFirst/LabelName label=\"太平要术[00FF00]+1\"", after);
                Assert.Contains("LabelIcon label=\"[FF0000]0/2[-]\"", after);
                // 32000 − 8000 = 24000.
                Assert.Equal(24000, s.Role.I("silver"));
                // The spare copy, uid 26, was eaten.
                Assert.DoesNotContain(s.Role.Objs("treasures"), x => x.I("uid") == 26);

                // The next level takes two more copies: refused.
                s.Run("click " + Advance + "/BtnAdvanced");
                // Lets the refusal message appear.
                s.Game.Wait(1);
                Assert.Contains("材料不足", s.Run("dump GameRoot/UIParent"));
                // The refusal leaves the refine level at 1.
                Assert.Equal(1, s.Role.Objs("treasures").Single(x => x.I("uid") == 25).I("refine"));
            }
        }

        /// <summary>
        /// Breaks 张飞 down in the furnace. An empty furnace is refused first, then the general is
        /// added from the slot's list.
        /// </summary>
        [Fact]
        public void TheRefiningFurnaceBreaksAGeneralDownIntoSoul()
        {
            using (GameSession s = new GameSession())
            {
                // After OpenFurnace, the refining tab is shown, with IcoButton1 as its first slot.
                OpenFurnace(s);
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                Assert.Contains("请先添加要炼化的物品", s.Run("dump GameRoot/UIParent"));
                // Lets the prompt pass before the slot is clicked.
                s.Game.Wait(0.5f);

                // A slot opens the list: the only general out of the line-up with four stars or more is 张飞 (uid 11).
                const string List = "GameRoot/UIParent/HRSceneRefinFunraceListAll/PanelRefinFurnaceListAll/PanelMove/Items/0";
                s.Run("click " + Furnace + "/IcoButton1");
                Assert.True(s.WaitFor(List + "/GeneralData/Name", 5));
                Assert.Contains("Name label=\"张飞\"", s.Run("dump " + List));
                // SelectAll picks the row. The centre bottom button confirms the pick and puts the
                // general into the slot.
                s.Run("click " + List + "/SelectAll");
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                s.Game.Wait(1);
                Assert.Contains("IcoButton1/Name label=\"张飞\"", s.Run("dump " + Furnace + "/IcoButton1"));
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                // The reward row keyed 24003 shows 80.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/24003/LabelNum", 5));
                Assert.Contains("24003/LabelNum label=\"80\"", s.Run("dump GameRoot/UIParent/HRSceneGetRewardList"));
                // The role had 200 soul (see the generals strengthen test): 200 + 80 = 280.
                Assert.Equal(280, s.Role.I("generSoul"));
                // The general with uid 11 is removed from the role's generals.
                Assert.DoesNotContain(s.Role.Objs("generals"), g => g.I("uid") == 11);
            }
        }

        /// <summary>
        /// Root of the furnace. ChooseRebirth checks whether it exists to decide whether the
        /// furnace must be opened.
        /// </summary>
        const string Furnace = "GameRoot/UIParent/HRSceneRefinFurnace/PanelRefinFurnace";
        /// <summary>
        /// First row of the furnace's item list, shared by the rebirth and refining pickers.
        /// </summary>
        const string FurnaceList = "GameRoot/UIParent/HRSceneRefinFunraceListAll/PanelRefinFurnaceListAll/PanelMove/Items/0";
        /// <summary>
        /// Public top tabs and bottom buttons of the main UI. Their meaning depends on which screen
        /// is open.
        /// </summary>
        const string Tabs = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene";
        /// <summary>
        /// Prefix for reward rows, which are keyed by the number shown.
        /// </summary>
        const string Rewards = "GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/";

        /// <summary>tester01, at level 16 where it opens, at the refining furnace from home.</summary>
        static void OpenFurnace(GameSession s)
        {
            // Level 16 is set before EnterHome, so the home scene shows the furnace button.
            s.Role["level"] = 16;
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(Home + "/BtnRefinFurnace", 5));
            s.Run("click " + Home + "/BtnRefinFurnace");
            // The wait on the first slot's name label proves the furnace screen is up.
            Assert.True(s.WaitFor(Furnace + "/IcoButton1/Name", 5));
        }

        /// <summary>The furnace's rebirth tab, the first of the list's tab (none: generals) chosen for its slot.</summary>
        static void ChooseRebirth(GameSession s, string tab)
        {
            // The furnace is opened and switched to rebirth only on the first call. Rebirth's
            // second call finds it still open on the rebirth tab and goes straight to the slot.
            if (Player.GamePlayer.FindPath(Furnace) == null)
            {
                OpenFurnace(s);
                // The first public top tab switches the furnace to rebirth. The wait on
                // RebirthButton confirms the switch.
                s.Run("click " + Tabs + "/TopButton(Clone)");
                Assert.True(s.WaitFor(Furnace + "/RebirthButton", 5));
            }
            // IcoButton is the rebirth slot; IcoButton1 is the refining tab's first slot.
            s.Run("click " + Furnace + "/IcoButton");
            Assert.True(s.WaitFor(FurnaceList + "/Select", 5));
            // A null tab keeps the list's default tab, which lists generals. Otherwise the named
            // public tab is clicked, such as TopButton(Clone)[1] for fashions, and a wait lets the
            // list rebuild.
            if (tab != null)
            {
                s.Run("click " + Tabs + "/" + tab);
                s.Game.Wait(1);
            }
            // Selects the first row and confirms with the centre bottom button, which fills the
            // slot.
            s.Run("click " + FurnaceList + "/Select");
            s.Run("click " + Tabs + "/BottomBtnCenter");
            s.Game.Wait(1);
        }

        /// <summary>Rebirth of the tab's first: refused by the server once refuse() has run (the client still plays
        /// the rebirth and empties the slot), then chosen again after undo() and granted; the rewards shown.</summary>
        static string Rebirth(GameSession s, string tab, string cost, System.Action refuse, string refused, System.Action undo, int shown)
        {
            // Confirm button of the reward list. It must be clicked before the furnace slot can be
            // used again.
            const string Close = "GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelBg/BtnEnter";
            ChooseRebirth(s, tab);
            // The cost is checked before refuse() runs, so the label reflects the state the client
            // loaded.
            Assert.Contains("GoldNums label=\"" + cost + "\"", s.Run("dump " + Furnace));
            // The server state changes only after the client has chosen the item. The server
            // therefore refuses a rebirth the client still offers.
            refuse();
            s.Run("click " + Furnace + "/RebirthButton");
            s.Game.Wait(1);
            Assert.Contains(refused, s.Run("dump GameRoot/UIParent"));
            // The client plays the rebirth and shows the reward list even though it was refused,
            // so the list has to be closed.
            Assert.True(s.WaitFor(Close, 8));
            s.Run("click " + Close);
            s.Game.Wait(1);
            // Restores the server state. Because the refused rebirth emptied the slot, the item is
            // chosen again.
            undo();
            ChooseRebirth(s, tab);
            s.Run("click " + Furnace + "/RebirthButton");
            // Waits on the reward row named by shown and returns the dump of the whole reward list
            // for the caller to check.
            Assert.True(s.WaitFor(Rewards + shown + "/LabelNum", 8));
            return s.Run("dump GameRoot/UIParent/HRSceneGetRewardList");
        }

        // Rebirth takes 张飞 (four stars, level 5, not advanced) back to level 1 for 10 gold and gives back the
        // soul his levels 2 to 5 took (300 x (2 + 3 + 4 + 5)); refused while the server's gold is short.
        [Fact]
        public void RebirthBringsAGeneralBackToLevelOneAndGivesBackHisSoul()
        {
            using (GameSession s = new GameSession())
            {
                // A cost of 10 gold: 5 gold is refused and 500 is granted. Reward row 24003 is
                // awaited.
                string rewards = Rebirth(s, null, "10", () => s.Role["gold"] = 5, "元宝不足", () => s.Role["gold"] = 500, 24003);
                // 300 × (2 + 3 + 4 + 5) = 300 × 14 = 4200.
                Assert.Contains("24003/LabelNum label=\"4200\"", rewards);
                // 张飞 is looked up by id 60002, because rebirth gives him a new uid.
                JsonObject zhang = s.Role.Objs("generals").Single(g => g.I("id") == 60002);
                Assert.Equal(1, zhang.I("lv"));
                // The general kept has a uid other than 11.
                Assert.NotEqual(11, zhang.I("uid"));
                // 200 + 4200 = 4400.
                Assert.Equal(4400, s.Role.I("generSoul"));
                // 500 − 10 = 490.
                Assert.Equal(490, s.Role.I("gold"));
            }
        }

        // A strengthened fashion (level 1) is reborn to level 0 for 20 gold, giving back its level's 10000 silver
        // and its 5 essences as 精炼石; refused while the server has it worn.
        [Fact]
        public void RebirthTakesAFashionBackToLevelZero()
        {
            using (GameSession s = new GameSession())
            {
                // The robe's JSON object is held directly, so the refuse and undo lambdas change
                // its on flag in place.
                JsonObject robe = s.Role.Objs("fashions").Single(f => f.I("uid") == 21);
                // TopButton(Clone)[1] switches the list to fashions. Wearing the robe makes the
                // server refuse; taking it off lets the retry through.
                string rewards = Rebirth(s, "TopButton(Clone)[1]", "20", () => robe["on"] = 1, "穿戴中的时装不能重生", () => robe["on"] = 0, 20062);
                Assert.Contains("24001/LabelNum label=\"10000\"", rewards);
                Assert.Contains("20062/LabelNum label=\"5\"", rewards);
                Assert.Equal(0, robe.I("lv"));
                // 500 − 20 = 480.
                Assert.Equal(480, s.Role.I("gold"));
                // 32000 + 10000 = 42000.
                Assert.Equal(42000, s.Role.I("silver"));
                // The role ends with 5 of prop 20062, the essences given back.
                Assert.Equal(5, s.Role.Objs("props").Single(p => p.I("id") == 20062).I("num"));
            }
        }

        // The refining tab's fashion button fills the slots with the fashions not worn; refining the robe
        // (four stars, level 1) gives its level's silver and 5 + 4 精炼石. Refused once the server has it worn.
        [Fact]
        public void RefiningAFashionGivesItsLevelsSilverAndStones()
        {
            using (GameSession s = new GameSession())
            {
                OpenFurnace(s);
                // AddFashionButton fills the slots with unworn fashions; the only one is 金甲战袍.
                s.Run("click " + Furnace + "/AddFashionButton");
                s.Game.Wait(1);
                Assert.Contains("IcoButton1/Name label=\"金甲战袍\"", s.Run("dump " + Furnace + "/IcoButton1"));
                JsonObject robe = s.Role.Objs("fashions").Single(f => f.I("uid") == 21);
                // Worn only after the robe is already in the slot, so the client sends the refine
                // and the server refuses it.
                robe["on"] = 1;
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                s.Game.Wait(1);
                Assert.Contains("穿戴中的时装不能炼化", s.Run("dump GameRoot/UIParent"));

                robe["on"] = 0;
                // Lets the refusal pass before the retry.
                s.Game.Wait(1);
                s.Run("click " + Furnace + "/RefinFurnaceButton");
                Assert.True(s.WaitFor(Rewards + "20062/LabelNum", 8));
                string rewards = s.Run("dump GameRoot/UIParent/HRSceneGetRewardList");
                Assert.Contains("24001/LabelNum label=\"10000\"", rewards);
                // 5 essences plus 4 stones: 5 + 4 = 9.
                Assert.Contains("20062/LabelNum label=\"9\"", rewards);
                // The role has no fashion left.
                Assert.Empty(s.Role.Objs("fashions"));
                // 32000 + 10000 = 42000.
                Assert.Equal(42000, s.Role.I("silver"));
                Assert.Equal(9, s.Role.Objs("props").Single(p => p.I("id") == 20062).I("num"));
            }
        }

        /// <summary>
        /// Rolls a bonus with the first way of refining and applies it, then a second roll is
        /// refused because only one stone is left.
        /// </summary>
        [Fact]
        public void RefiningEquipmentRollsBonusesThatAreKeptUntilTheStonesRunOut()
        {
            using (GameSession s = new GameSession())
            {
                const string Bag = "GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/PanelView/Items";
                const string Wash = "GameRoot/UIParent/HRSceneEquipmentSuccinct/PanelEquipmentSuccinct";
                // Refining opens at level 26 for equipment of four stars: a spear and three stones.
                s.Role["level"] = 26;
                // The spear (uid 27) and three stones (uid 28) are appended to the role's arrays
                // before the bag is opened, so the list shows them.
                s.Role.Arr("equipment").Add(J.O("uid", 27, "id", 11003, "lv", 10, "on", 0));
                s.Role.Arr("props").Add(J.O("uid", 28, "id", 20013, "num", 3));
                Assert.True(s.OpenBag());
                // The first public tab lists equipment; the spear is row 2.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)");
                Assert.True(s.WaitFor(Bag + "/2/LabelName", 5));
                Assert.Contains("LabelName label=\"龙胆枪\"", s.Run("dump " + Bag + "/2"));
                s.Run("click " + Bag + "/2/TreasureData/BtnRefining");
                Assert.True(s.WaitFor(Wash + "/LabelNum", 5));
                // All 3 stones are shown as held.
                Assert.Contains("LabelNum label=\"×3\"", s.Run("dump " + Wash));

                s.Run("click " + Wash + "/BtnSuccinct1");
                s.Game.Wait(1);
                // Holds the spear's wash object. The later checks read it again, and the test
                // expects the server to have updated this same object.
                JsonObject wash = (JsonObject)s.Role.Objs("equipment").Single(e => e.I("uid") == 27)["wash"];
                string rolled = s.Run("dump " + Wash);
                // 3 − 2 = 1 stone left.
                Assert.Contains("LabelNum label=\"×1\"", rolled);
                // The pending label shows +0 kept and the rolled value stored under o.
                Assert.Contains("LabelPropertyWill2 label=\"[00FF02](+0   [00FF01]+" + wash.I("o") + ")\"", rolled);
                // 32000 − 3000 = 29000.
                Assert.Equal(29000, s.Role.I("silver"));

                s.Run("click " + Wash + "/BtnSuccinctDo");
                s.Game.Wait(1);
                // After BtnSuccinctDo, the label shows the value under i, and o is reset to 0.
                Assert.Contains("LabelPropertyWill2 label=\"[00FF02](+" + wash.I("i") + ")\"", s.Run("dump " + Wash));
                Assert.Equal(0, wash.I("o"));

                // A roll of the first way takes two stones: one is left.
                s.Run("click " + Wash + "/BtnSuccinct1");
                s.Game.Wait(1);
                // One stone is short of the two a roll needs, so the roll is refused.
                Assert.Contains("洗练石不足", s.Run("dump GameRoot/UIParent"));
                // The stone count stays 1, so nothing was taken.
                Assert.Equal(1, s.Role.Objs("props").Single(p => p.I("uid") == 28).I("num"));
            }
        }

        /// <summary>
        /// The helmet slot of the role, which is the line-up's seat 1, is filled from the select
        /// list. Sending without a pick is refused first.
        /// </summary>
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
                // The line-up button on the main UI's bottom bar. The team's equipment button then
                // opens the slots.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment", 10));
                s.Run("click GameRoot/UIParent/HRSceneTeam/PanelTeam/GroupButton/BtnEquipment");
                // The first slot is the helmet's: the role (slot 1) wears none.
                Assert.True(s.WaitFor(Slots + "/BtnEquipment[0]/Label", 10));
                Assert.Contains("Label label=\"头盔\"", s.Run("dump " + Slots + "/BtnEquipment[0]"));
                s.Run("click " + Slots + "/BtnEquipment[0]");
                // Select rows are keyed 14, the same as the helmet's uid checked below.
                Assert.True(s.WaitFor(Select + "/14/LabelName", 5));
                Assert.Contains("LabelName label=\"铁盔\"", s.Run("dump " + Select + "/14"));

                // Nothing picked yet: nothing is sent.
                s.Run("click " + Send);
                // Lets the warning appear.
                s.Game.Wait(1);
                Assert.Contains("请先选择武将", s.Run("dump GameRoot/UIParent"));
                // The helmet is still not worn: on stays 0.
                Assert.Equal(0, s.Role.Objs("equipment").Single(e => e.I("uid") == 14).I("on"));

                s.Run("click " + Select + "/14/BtnToggle");
                // Lets the toggle register before send.
                s.Game.Wait(0.5f);
                s.Run("click " + Send);
                // LabelLevel exists only in a filled slot, so waiting on it shows the slot was
                // filled.
                Assert.True(s.WaitFor(Slots + "/BtnEquipment[0]/LabelLevel", 5));
                Assert.Contains("Label label=\"铁盔\"", s.Run("dump " + Slots + "/BtnEquipment[0]"));
                // The helmet's on flag is now 1 on the server.
                Assert.Equal(1, s.Role.Objs("equipment").Single(e => e.I("uid") == 14).I("on"));
            }
        }

        /// <summary>
        /// One click on BtnEquip fills the role's empty slots and swaps the sword.
        /// </summary>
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
                // The one-key equip button sits in the bottom group of the team equipment screen.
                s.Run("click GameRoot/UIParent/HRSceneTeamEquip/PanelTeamEquip/AnchorCenterBottom/GroupBottom/BtnEquip");
                // Waits long enough for every slot to refresh.
                s.Game.Wait(2);
                // The free helmet and boots fill the empty slots; the better sword replaces the worn one.
                string shown = s.Run("dump " + Slots);
                // All three names are checked in one assert, so a failure prints the whole dump.
                Assert.True(shown.Contains("Label label=\"铁盔\"") && shown.Contains("Label label=\"铁靴\"") && shown.Contains("Label label=\"青钢剑\""), shown);
                // Uids 13 to 16, sorted, are the only equipment worn afterwards.
                Assert.Equal(new[] { 13, 14, 15, 16 }, s.Role.Objs("equipment").Where(e => e.I("on") == 1).Select(e => e.I("uid")).OrderBy(u => u));
            }
        }

        // The fragments tab (the bag's fourth): ten of thirteen pages of the Art of War (four stars) combine into
        // the book, the three left still listed; refused while the server holds nine.
        [Fact]
        public void TenFragmentsCombineIntoTheirTreasure()
        {
            // Combines ten pages after a refused attempt, then checks both the fragments row and
            // the treasures tab.
            using (GameSession s = new GameSession())
            {
                const string Fragment = Treasures + "/0/GoodData/BtnUseing";
                // The pages (uid 17) are held by reference so their count can be changed between
                // clicks.
                JsonObject pages = s.Role.Objs("chips").Single(c => c.I("uid") == 17);
                // Set to 13 before the bag opens, so the list shows 13.
                pages["num"] = 13;
                Assert.True(s.OpenBag());
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[2]");
                Assert.True(s.WaitFor(Fragment, 5));
                Assert.Contains("LabelNum label=\"数量：13\"", s.Run("dump " + Treasures + "/0"));
                // Lowered to 9 after the client has shown 13, so the client offers the combine and
                // the server refuses.
                pages["num"] = 9;
                s.Run("click " + Fragment);
                s.Game.Wait(1);
                Assert.Contains("碎片数量不足", s.Run("dump GameRoot/UIParent"));
                // Still six treasures after the refusal.
                Assert.Equal(6, s.Role.Objs("treasures").Count());

                // Restores 13 so the retry is granted.
                pages["num"] = 13;
                s.Run("click " + Fragment);
                s.Game.Wait(1);
                Assert.Contains("LabelName label=\"赤兔马鞍\"", s.Run("dump " + Treasures + "/0"));
                Assert.Contains("LabelNum label=\"数量：3\"", s.Run("dump " + Treasures + "/1"));
                // 13 − 10 = 3 pages left on the server.
                Assert.Equal(3, pages.I("num"));
                // The role holds four treasures with id 14001.
                Assert.Equal(4, s.Role.Objs("treasures").Count(x => x.I("id") == 14001));

                // The treasures tab shows the new book.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton(Clone)[1]");
                // Row 6 of the treasures tab must exist, counting rows from 0.
                Assert.True(s.WaitFor(Treasures + "/6/LabelName", 5));
                Assert.Contains("LabelHave label=\"容量：6/50\"", s.Run("dump GameRoot/UIParent/HRSceneEquipment"));
            }
        }
    }
}
