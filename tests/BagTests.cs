/*
 * Drives the game client through GameSession by clicking UI nodes at their scene paths, then reads
 * the "dump" text of those nodes to check the bag's props, equipment and fashion screens. Each
 * check covers both what is drawn and what the role's JSON holds afterwards. Each test opens its
 * own session inside a using block, so role edits made before a screen opens (silver, levels, bag
 * sizes, extra entries) set the state the client then loads. Helpers such as OpenStrengthen,
 * WearTheFashion and ExpandFullBag carry a test to a screen, asserting every step on the way, and
 * leave that screen open for the test's next clicks. The silver totals asserted below all follow
 * from a starting 32000 silver, and the gold totals from 500.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // The bag (use, sell, tips), equipment (strengthen, sell) and fashion (wear, strengthen);
    // a full bag grown for gold.
    public class BagTests
    {
        /// <summary>
        /// Root paths for the home screen's build group, the bag's group and the top bar's silver
        /// label. Tests join child names onto them, so each lookup depends on these exact node
        /// names in the client's scene tree.
        /// </summary>
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild";
        const string Bag = "GameRoot/UIParent/HRSceneBag/UI/PanelMilitaryGeneral1/GroupBag";
        const string Silver = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop/MoveTopGroup/LabelSilver";

        /// <summary>
        /// Row 4 holds the copper box with 2 in its stack. Using it through the confirm prompt
        /// leaves 1 and lists its rewards, with 20017 named 铜锭 and 500 under 24001. It also lifts
        /// row 20's stack to 6 and the silver from 32000 to 32500.
        /// </summary>
        [Fact]
        public void OpeningABoxTakesOneAndShowsWhatItGave()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.OpenBag());
                // The stack is read before the use, so the later 数量：1 shows that exactly one box
                // was spent.
                Assert.Contains("LabelNum label=\"数量：2\"", s.Run("dump " + Bag + "/PanelView/Items/4"));
                s.Run("click " + Bag + "/PanelView/Items/4/GoodDatas/BtnUseing");
                // Every WaitFor is asserted, so a screen that does not appear within its limit
                // fails the test here rather than at a later click on a missing node.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneBagUseGoods/PanelBagUseGoods/PanelBg/LabelMainNum", 5));
                s.Run("click GameRoot/UIParent/HRSceneBagUseGoods/PanelBagUseGoods/BtnYes");
                // The reward list is keyed by item id, so waiting on 20017 waits until the list is
                // filled, not merely opened.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/20017", 5));

                string reward = s.Run("dump GameRoot/UIParent/HRSceneGetRewardList");
                Assert.Contains("20017/LabelName label=\"铜锭\"", reward);
                Assert.Contains("24001/LabelNum label=\"500\"", reward);
                Assert.Contains("LabelNum label=\"数量：1\"", s.Run("dump " + Bag + "/PanelView/Items/4"));
                Assert.Contains("LabelNum label=\"数量：6\"", s.Run("dump " + Bag + "/PanelView/Items/20"));
                Assert.Contains("label=\"32500\"", s.Run("dump " + Silver));
                // The role's own entry for 21001 must also read 1, so the count the client draws
                // matches what the role keeps.
                Assert.Equal(1, s.Role.Objs("props").Single(p => p.I("id") == 21001).I("num"));
            }
        }

        /// <summary>
        /// With no row chosen, the confirm only raises a warning. After row 0, the copper ingots,
        /// is chosen, the sale goes through the sell tip and takes the silver from 32000 to 33200.
        /// </summary>
        [Fact]
        public void SellingAPropStackAddsItsPriceToTheSilver()
        {
            using (GameSession s = new GameSession())
            {
                // The sell list's first row; its choose button marks it for the sale.
                const string Sell = "GameRoot/UIParent/HRSceneBagSell/PanelBagSell/GroupBagSell/PanelView/Items/0";
                Assert.True(s.OpenBag());
                s.Run("click " + Bag + "/BtnSell");
                Assert.True(s.WaitFor(Sell + "/BtnChooseCase", 5));
                Assert.Contains("LabelName label=\"铜锭\"", s.Run("dump " + Sell));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // A confirm with nothing chosen is answered by the warning toast under UIParent,
                // and no sale reaches the role.
                Assert.Contains("PanelWarming(Clone) label=\"请先选择要出售的物品\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                s.Run("click " + Sell + "/BtnChooseCase");
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/PanelBg/SpritePanelText/LabelSell2", 5));
                s.Run("click GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/BtnYes");
                s.Game.Wait(2);

                // 4 copper ingots at 300 each.
                Assert.Contains("label=\"33200\"", s.Run("dump " + Silver));
                // The role keeps no 20017 entry at all, so the whole stack is sold rather than one
                // ingot, and the sell list stops offering it.
                Assert.DoesNotContain(s.Role.Objs("props"), p => p.I("id") == 20017);
                Assert.DoesNotContain("铜锭", s.Run("dump GameRoot/UIParent/HRSceneBagSell"));
            }
        }

        /// <summary>
        /// Tabs is the shared button group: its TopButton(Clone) is the bag's second tab, and its
        /// BottomBtnCenter is the confirm several screens use.
        /// </summary>
        const string Tabs = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene";
        const string Equipment = "GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/PanelView/Items";
        const string Strengthen = "GameRoot/UIParent/HRSceneEquipmentStrengthen/PanelEquipmentStrengthen/GroupStrengthen";

        // The bag's second top tab lists the equipment; row 4 is the iron helmet (uid 14, level 1, 2 stars).
        static void OpenHelmetStrengthen(GameSession s)
        {
            Assert.True(s.OpenBag());
            OpenStrengthen(s, 4, "铁盔", 100);
        }

        /// <summary>
        /// Opens the equipment tab, checks that the given row names the given piece, opens that
        /// piece's strengthening screen and checks the price shown. Rows follow the pieces' levels
        /// (the helmet is row 4 at level 1 and row 3 at level 20), so callers pass the row that
        /// matches the level they set.
        /// </summary>
        static void OpenStrengthen(GameSession s, int row, string name, int cost)
        {
            s.Run("click " + Tabs + "/TopButton(Clone)");
            // Waiting on the row's level label waits until the list is filled before its name is
            // read.
            Assert.True(s.WaitFor(Equipment + "/" + row + "/TreasureData/LabelLv", 5));
            Assert.Contains("LabelName label=\"" + name + "\"", s.Run("dump " + Equipment + "/" + row));
            s.Run("click " + Equipment + "/" + row + "/TreasureData/BtnStrengthen");
            Assert.True(s.WaitFor(Strengthen + "/LabelCose", 5));
            // The price is pinned before any click, so the silver totals asserted afterwards rest
            // on a known cost.
            Assert.Contains("LabelCose label=\"" + cost + "\"", s.Run("dump " + Strengthen));
        }

        /// <summary>
        /// Reads the helmet (uid 14) afresh from the role on each call; Single throws if the role
        /// holds no such entry or more than one.
        /// </summary>
        static JsonObject Helmet(GameSession s) => s.Role.Objs("equipment").Single(e => e.I("uid") == 14);

        /// <summary>
        /// The helmet's price grows by 100 per level: 100 at level 1, 2000 at 20 and 2100 at 21.
        /// One strengthen at level 20 takes 32000 to 30000 silver. The sword's 150 then takes 30000
        /// to 29850.
        /// </summary>
        [Fact]
        public void StrengtheningEquipmentCostsSilverAndRaisesItsLevel()
        {
            using (GameSession s = new GameSession())
            {
                // The helmet starts at level 20 (row 3 then): the role's level 12 lets it go on to 24.
                Helmet(s)["lv"] = 20;
                // The level is set before the bag opens, so the client loads the helmet at level
                // 20 and lists it in row 3.
                Assert.True(s.OpenBag());
                OpenStrengthen(s, 3, "铁盔", 2000);
                s.Run("click " + Strengthen + "/BtnStrengthen");
                s.Game.Wait(2);

                string screen = s.Run("dump " + Strengthen);
                // One click gives both Lv.21 and the next price of 2100, so each strengthen raises
                // exactly one level.
                Assert.Contains("LabelLvUp label=\"Lv.21\"", screen);
                Assert.Contains("LabelCose label=\"2100\"", screen);
                Assert.Contains("label=\"30000\"", s.Run("dump " + Silver));
                Assert.Equal(21, Helmet(s).I("lv"));

                // The green steel sword (row 2, 3 stars) is at level 0, as every piece is made: 150 to level 1.
                s.Run("click " + Strengthen + "/BtnClose");
                // Closing the strengthening screen lands on home. The equipment button there
                // reopens the bag, whose row 4 count proves it is back before the equipment tab is
                // clicked again.
                s.Game.Wait(1);
                s.Run("click " + Home + "/BtnEquipment");
                Assert.True(s.WaitFor(Bag + "/PanelView/Items/4/GoodDatas/LabelNum", 5));
                OpenStrengthen(s, 2, "青钢剑", 150);
                s.Run("click " + Strengthen + "/BtnStrengthen");
                s.Game.Wait(2);
                Assert.Contains("LabelLvUp label=\"Lv.1\"", s.Run("dump " + Strengthen));
                Assert.Contains("label=\"29850\"", s.Run("dump " + Silver));
                // uid 16 is the sword. Its level in the role, not only on its label, must now be
                // 1.
                Assert.Equal(1, s.Role.Objs("equipment").Single(e => e.I("uid") == 16).I("lv"));
            }
        }

        /// <summary>
        /// 50 silver is below the helmet's price of 100. The click is refused with 铜币不足, and the
        /// helmet stays at level 1 and the silver at 50, both on screen and in the role.
        /// </summary>
        [Fact]
        public void StrengtheningWithoutEnoughSilverIsRefused()
        {
            using (GameSession s = new GameSession())
            {
                // Set before the bag opens, so the client and the role both start from 50.
                s.Role["silver"] = 50;
                OpenHelmetStrengthen(s);
                s.Run("click " + Strengthen + "/BtnStrengthen");
                s.Game.Wait(2);

                Assert.Contains("铜币不足", s.Run("dump GameRoot/UIParent"));
                Assert.Contains("LabelLvUp label=\"Lv.1\"", s.Run("dump " + Strengthen));
                Assert.Equal(1, Helmet(s).I("lv"));
                Assert.Equal(50, s.Role.I("silver"));
            }
        }

        const string Fashion = "GameRoot/UIParent/HRSceneFashion/PanelFashion";
        const string FashionStrengthen = "GameRoot/UIParent/HRSceneFashionStrengthen/PanelFashionStrengthen/PanelBg";

        // The home screen's fashion button; the seed's fashion (uid 21) is not worn yet.
        static void WearTheFashion(GameSession s)
        {
            // Logs in and waits for home's equipment button as the sign that home is ready. It
            // then opens the fashion screen, toggles uid 21 in the select list and confirms.
            // Waiting on the worn slot's name label shows that the choice was applied.
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
            s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/BtnFashion");
            Assert.True(s.WaitFor(Fashion + "/PanelCard/AnchorCenter/BtnCard/LabelName", 5));
            s.Run("click " + Fashion + "/BtnEquipment");
            Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSelectFashion/PanelSelectFashion/PanelList/Items/21/LabelName", 5));
            s.Run("click GameRoot/UIParent/HRSceneSelectFashion/PanelSelectFashion/PanelList/Items/21/BtnToggle");
            s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
            Assert.True(s.WaitFor(Fashion + "/PanelShow/AnchorButtom/GroupButtom/Fashion/LabelName", 5));
        }

        /// <summary>
        /// Once worn, the fashion screen names 金甲战袍 in the worn slot with its +25 attack. The
        /// role's one fashion holds on = 1, and Single fails if the role has any other fashion.
        /// </summary>
        [Fact]
        public void AWornFashionShowsOnTheFashionScreen()
        {
            using (GameSession s = new GameSession())
            {
                WearTheFashion(s);
                string shown = s.Run("dump " + Fashion);
                Assert.Contains("Fashion/LabelName label=\"金甲战袍\"", shown);
                Assert.Contains("GroupAttribute/LabelAttack label=\"+25\"", shown);
                Assert.Equal(1, s.Role.Objs("fashions").Single().I("on"));
            }
        }

        /// <summary>
        /// Wearing first puts the fashion on the worn slot, whose tips offer strengthening. Level 2
        /// costs 10 essences and 20000 silver, leaving 12 - 10 = 2 essences and 32000 - 20000 =
        /// 12000 silver.
        /// </summary>
        [Fact]
        public void StrengtheningAFashionTakesEssencesAndSilverUntilTheyRunShort()
        {
            using (GameSession s = new GameSession())
            {
                WearTheFashion(s);
                s.Run("click " + Fashion + "/BtnEquipment");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneFashionTips/PanelFashionTips/PanelBg/GroupTableButton/C_BtnStrengthen", 5));
                s.Run("click GameRoot/UIParent/HRSceneFashionTips/PanelFashionTips/PanelBg/GroupTableButton/C_BtnStrengthen");
                Assert.True(s.WaitFor(FashionStrengthen + "/LabelNextSoul", 5));
                string before = s.Run("dump " + FashionStrengthen);
                // The three labels are read before the click, so the drop to 2 essences and 12000
                // silver can be traced to this one strengthen.
                Assert.Contains("LabelHaveSoul label=\"12\"", before);
                Assert.Contains("LabelNextSoul label=\"10\"", before);
                Assert.Contains("LabelNextGold label=\"20000\"", before);

                s.Run("click " + FashionStrengthen + "/BtnCardStrengthen");
                s.Game.Wait(2);
                string after = s.Run("dump " + FashionStrengthen);
                Assert.Contains("Labellevel2 label=\"Lv.2\"", after);
                Assert.Contains("LabelHaveSoul label=\"2\"", after);
                Assert.Contains("label=\"12000\"", s.Run("dump " + Silver));

                // Level 3 takes 15 essences: 2 are left.
                s.Run("click " + FashionStrengthen + "/BtnCardStrengthen");
                s.Game.Wait(2);
                // The second click is refused with 材料不足, and the level stays 2 both on the screen
                // and in the role.
                Assert.Contains("材料不足", s.Run("dump GameRoot/UIParent"));
                Assert.Contains("Labellevel2 label=\"Lv.2\"", s.Run("dump " + FashionStrengthen));
                Assert.Equal(2, s.Role.Objs("fashions").Single().I("lv"));
            }
        }

        /// <summary>
        /// Two fashions are given, with uid 21 worn. Pass 0 opens the replace list and confirms
        /// without toggling anything: nothing is sent, 金甲战袍 stays worn and uid 22 stays off. Pass 1
        /// toggles uid 22 and confirms, so 银翼战甲 is worn and uid 22 is on. After the loop uid 21 is
        /// off, so wearing one fashion takes the other off.
        /// </summary>
        [Fact]
        public void ReplacingTheWornFashionFromItsTipsTakesTheOldOneOffButConfirmingNoChoiceSendsNothing()
        {
            using (GameSession s = new GameSession())
            {
                const string Select = "GameRoot/UIParent/HRSceneSelectFashion/PanelSelectFashion/PanelList/Items/22/";
                const string Worn = Fashion + "/PanelShow/AnchorButtom/GroupButtom/Fashion/LabelName";
                const string Center = "click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter";
                // Replaces the role's fashion list before login, so the client loads both entries.
                // Each carries the uid, id, lv and on keys that the assertions read.
                s.Role["fashions"] = JsonNode.Parse("[{\"uid\":21,\"id\":25001,\"lv\":1,\"on\":1},{\"uid\":22,\"id\":25002,\"lv\":1,\"on\":0}]");
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Home + "/BtnEquipment", 5));
                s.Run("click GameRoot/SceneParent/HRSceneHome/PanelHome/BtnFashion");
                Assert.True(s.WaitFor(Worn, 5));
                // pick is also the expected on value of uid 22: 0 after the empty confirm and 1
                // after the real one.
                for (int pick = 0; pick < 2; pick++)
                {
                    s.Run("click " + Fashion + "/BtnEquipment");
                    Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneFashionTips/PanelFashionTips/PanelBg/GroupTableButton/A_BtnReplace", 5));
                    s.Run("click GameRoot/UIParent/HRSceneFashionTips/PanelFashionTips/PanelBg/GroupTableButton/A_BtnReplace");
                    Assert.True(s.WaitFor(Select + "LabelName", 5));
                    if (pick == 1) s.Run("click " + Select + "BtnToggle");
                    s.Game.Wait(0.5f);
                    s.Run(Center);
                    s.Game.Wait(1);
                    Assert.Contains("Fashion/LabelName label=\"" + (pick == 0 ? "金甲战袍" : "银翼战甲") + "\"", s.Run("dump " + Fashion));
                    // The role is read in the same pass as the screen, so the drawn name and the
                    // role's flag must agree after each confirm.
                    Assert.Equal(pick, s.Role.Objs("fashions").Single(f => f.I("uid") == 22).I("on"));
                }
                Assert.Equal(0, s.Role.Objs("fashions").Single(f => f.I("uid") == 21).I("on"));
            }
        }

        /// <summary>
        /// Row 4's icon opens the copper box's tips, showing its name, 拥有：2 and its description.
        /// </summary>
        [Fact]
        public void APropsTipsShowItsNameCountAndDescription()
        {
            using (GameSession s = new GameSession())
            {
                // A prop the tables don't know is left out of the bag, the others still load.
                s.Role.Arr("props").Add(J.O("uid", 90, "id", 29999, "num", 1));
                // The bag must still open with id 29999 among the role's props, and row 4 must
                // still be the copper box.
                Assert.True(s.OpenBag());
                s.Run("click " + Bag + "/PanelView/Items/4/GoodDatas/BtnSpriteGoods");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRScenePropsTips/PanelPropsTips/PanelBg/LabelPropsName", 5));
                string tips = s.Run("dump GameRoot/UIParent/HRScenePropsTips");
                Assert.Contains("LabelPropsName label=\"铜宝箱\"", tips);
                Assert.Contains("LabelPropsNum label=\"拥有：2\"", tips);
                Assert.Contains("LabelPropsSynopsis label=\"打开后随机获得道具\"", tips);
            }
        }

        /// <summary>
        /// The sword is set to level 2 before the bag opens. Its sale row shows 1800, and selling
        /// it takes the silver from 32000 to 33800 and removes uid 16 from the role.
        /// </summary>
        [Fact]
        public void SellingEquipmentAddsWhatTheListShowedToTheSilver()
        {
            using (GameSession s = new GameSession())
            {
                const string Sell = "GameRoot/UIParent/HRSceneEquipmentSell/PanelEquipmentSell/GroupEquipmentSell/PanelView/Items/0";
                s.Role.Objs("equipment").Single(e => e.I("uid") == 16)["lv"] = 2;
                Assert.True(s.OpenBag());
                s.Run("click " + Tabs + "/TopButton(Clone)");
                Assert.True(s.WaitFor(Equipment + "/0/LabelName", 5));
                // The equipment group's own sell button opens the equipment sale list, which is
                // separate from the props' sale list.
                s.Run("click GameRoot/UIParent/HRSceneEquipment/PanelEquipment1/GroupEquipment/BtnSell");
                // Worn equipment is not offered: the first row is the green steel sword (uid 16): its value
                // 1500 plus the 150 + 150 silver of strengthening it to level 2.
                Assert.True(s.WaitFor(Sell + "/LabelGolds", 5));
                Assert.Contains("LabelName label=\"青钢剑\"", s.Run("dump " + Sell));
                Assert.Contains("LabelGolds label=\"1800\"", s.Run("dump " + Sell));
                s.Run("click " + Sell + "/BtnChooseCase");
                // The same confirm that the prop sale clicks by its full path, reached here
                // through Tabs.
                s.Run("click " + Tabs + "/BottomBtnCenter");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/PanelBg/SpritePanelText/LabelSell2", 5));
                s.Run("click GameRoot/UIParent/HRSceneMilitaryGeneralSellTip/PanelMainSell/BtnYes");
                s.Game.Wait(2);

                Assert.Contains("label=\"33800\"", s.Run("dump " + Silver));
                Assert.DoesNotContain(s.Role.Objs("equipment"), e => e.I("uid") == 16);
            }
        }
        /// <summary>
        /// bagSize 7 with the seven stacks leaves no free place. Using row 1 is refused with the
        /// 道具背包已满 prompt, and the prompt's sell button closes it and opens the prop sale list.
        /// </summary>
        [Fact]
        public void AFullBagRefusesAUseAndLeadsToTheSellScreen()
        {
            using (GameSession s = new GameSession())
            {
                const string Prompt = "GameRoot/UIParent/HRScenePromptBagFull/PanelPromptBagFull";
                // The seed's seven prop stacks fill a bag of seven.
                s.Role["bagSize"] = 7;
                Assert.True(s.OpenBag());
                s.Run("click " + Bag + "/PanelView/Items/1/GoodDatas/BtnUseing");
                Assert.True(s.WaitFor(Prompt + "/LabelText", 5));
                Assert.Contains("道具背包已满", s.Run("dump " + Prompt));
                // uid 1's count stays at 5, so the refused use never reached the role.
                Assert.Equal(5, s.Role.Objs("props").Single(p => p.I("uid") == 1).I("num"));

                s.Run("click " + Prompt + "/BtnSell");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneBagSell/PanelBagSell/GroupBagSell/PanelView/Items/0/LabelName", 5));
                // The full-bag prompt must be gone once the sale list is up, not left underneath
                // it.
                Assert.DoesNotContain("HRScenePromptBagFull", s.Run("dump GameRoot/UIParent"));
            }
        }

        // A bag of places filled (the seed's own items plus copies of the given one): using a prop opens its full
        // prompt, whose expansion asks 25 gold for five places more (the fragment bag's price counts from 50
        // places, the others' from 30). Refused while the server's gold is short (the client still shows 500),
        // then granted.
        static void ExpandFullBag(string list, string size, int places, int have, JsonObject copy, string text)
        {
            // A new session per call, so each of the four tests that share this helper starts from
            // a fresh role.
            using (GameSession s = new GameSession())
            {
                const string Prompt = "GameRoot/UIParent/HRScenePromptBagFull/PanelPromptBagFull";
                const string Confirm = "GameRoot/UIParent/HRScenePrompt/PanelPromptText";
                s.Role[size] = places;
                // Adds places - have copies so the list's length equals its size. For props that
                // is 30 - 7 = 23 copies, with uids 300 to 322.
                for (int i = 0; i < places - have; i++)
                {
                    // Each copy is a DeepClone because a JsonNode already under one parent can't
                    // be added to another; each copy then gets its own uid.
                    JsonObject x = (JsonObject)copy.DeepClone();
                    x["uid"] = 300 + i;
                    s.Role.Arr(list).Add(x);
                }
                Assert.True(s.OpenBag());
                // Gold is lowered only after the bag has opened, so the client still shows 500
                // while the role holds 20, and the refusal has to come from the role's side.
                s.Role["gold"] = 20;
                // Two passes through the same steps. The first ends in 元宝不足 with the size
                // unchanged; gold is then raised to 500 and the second pass is granted.
                for (int tries = 0; tries < 2; tries++)
                {
                    s.Run("click " + Bag + "/PanelView/Items/1/GoodDatas/BtnUseing");
                    Assert.True(s.WaitFor(Prompt + "/BtnExpand", 5));
                    Assert.Contains(text + "背包已满", s.Run("dump " + Prompt));
                    s.Run("click " + Prompt + "/BtnExpand");
                    Assert.True(s.WaitFor(Confirm + "/BtnEnter", 5));
                    // The prompt's 25-gold price is the same for every bag here, whatever its
                    // places or starting count.
                    Assert.Contains("是否花费25元宝扩充" + text + "背包？", s.Run("dump " + Confirm));
                    s.Run("click " + Confirm + "/BtnEnter");
                    s.Game.Wait(1);
                    if (tries == 0)
                    {
                        Assert.Contains("元宝不足", s.Run("dump GameRoot/UIParent"));
                        Assert.Equal(places, s.Role.I(size));
                        s.Role["gold"] = 500;
                        s.Game.Wait(1);
                    }
                }
                // The grant adds five places and takes 25 gold, 500 - 25 = 475, on the role and on
                // the top bar's gold label alike.
                Assert.Equal(places + 5, s.Role.I(size));
                Assert.Equal(475, s.Role.I("gold"));
                Assert.Contains("label=\"475\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop/MoveTopGroup/LabelGold"));
            }
        }

        /// <summary>
        /// Props: 30 places with 7 held, so 23 copies of 20017.
        /// </summary>
        [Fact]
        public void AFullPropsBagGrowsForGold() => ExpandFullBag("props", "bagSize", 30, 7, J.O("id", 20017, "num", 1), "道具");

        /// <summary>
        /// Treasures: 30 places with 5 held, so 25 copies, named 宝物 in the prompt.
        /// </summary>
        [Fact]
        public void AFullTreasureBagGrowsForGold() => ExpandFullBag("treasures", "treasureSize", 30, 5, J.O("id", 14001, "lv", 0, "on", 0, "exp", 0), "宝物");

        /// <summary>
        /// Equipment: 30 places with 3 held, so 27 copies of 12001, named 装备.
        /// </summary>
        [Fact]
        public void AFullEquipmentBagGrowsForGold() => ExpandFullBag("equipment", "equipSize", 30, 3, J.O("id", 12001, "lv", 0, "on", 0), "装备");

        /// <summary>
        /// Fragments: 50 places with 2 held, so 48 copies of 23002, named 碎片.
        /// </summary>
        [Fact]
        public void AFullFragmentBagIsExpandedForGoldAndNotWithoutIt() => ExpandFullBag("chips", "chipSize", 50, 2, J.O("id", 23002, "num", 1), "碎片");
    }
}
