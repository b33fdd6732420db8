/*
 * Drives the game client through its screens against the server state in s.Server.State, and
 * checks that the mystery shop, the recruit screens, the meal-time endurance claim and the reward
 * hub's activities change the role's data. Each test opens its own GameSession and may edit s.Role
 * before EnterHome, so the client loads with those values. It then alternates "click" commands
 * sent through s.Run with WaitFor or Game.Wait pauses, which give the client time to open a screen
 * and handle the server's reply. Assertions compare the role's JSON (I, Objs) with "dump" text,
 * where each UI object appears as its path followed by label="…". Most failure messages carry a
 * dump of the UI tree, so a screen that never opened shows what was there instead.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace Tests
{
    // The mystery shop and its kin.
    public class ShopTests
    {
        /// <summary>
        /// Root paths of the home panel, the mystery shop panel and the bottom button bar; the
        /// tests append child object names to them.
        /// </summary>
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome";
        const string Mystery = "GameRoot/UIParent/HRSceneMysteryShop/PanelMySterShop";
        const string Bottom = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup";

        [Fact]
        public void ARefreshOfTheMysteryShopTakesATokenAndJadeBuysItsGoods()
        {
            // The role edits below are made before EnterHome, so the client's first load already
            // sees level 36 and 300 topped up.
            using (GameSession s = new GameSession())
            {
                // At level 12 the novice guide holds the home screen's buttons.
                s.Role["level"] = 36;
                s.Role["topUp"] = 300;
                Assert.True(s.EnterHome(5));
                s.Run("click " + Home + "/BtnMysteryShop");
                // Goods rows are named S<slot>_<goods id>, so the first slot holding prop 20001
                // shows that the stock has loaded.
                Assert.True(s.WaitFor(Mystery + "/PanelMove/Items/S0_20001", 10), s.Run("dump GameRoot/UIParent"));
                // Lets the shop finish building before the refresh button is pressed.
                s.Game.Wait(1);
                s.Run("click " + Mystery + "/PanelContent/CeterTop/BtnRefreshGo");
                s.Game.Wait(2);
                // The refresh is paid from prop 20017, the token of the test's name, and the stack
                // holds 3 afterwards.
                Assert.Equal(3, s.Role.Objs("props").Single(p => p.I("id") == 20017).I("num"));
                string top = s.Run("dump " + Mystery + "/PanelContent/CeterTop");
                // Both labels are checked in one dump so that a failure prints the whole top bar:
                // 3 refreshes left and 50 jade.
                Assert.True(top.Contains("HaveRefreshLabel label=\"剩余刷新次数：3\"") && top.Contains("SoulOfJadeNumsLabel label=\"碎玉：50\""), top);
                Assert.Contains("NameLabel label=\"小经验丹\"", s.Run("dump " + Mystery + "/PanelMove/Items/S0_20001"));
                // The restock lists the table's goods in order: 5 of prop 20001 for 20 jade first, a general for 300 jade
                // fourth and last (the table's treasure is not stocked: the screen can't show one).
                Assert.DoesNotContain("Items/S4", s.Run("dump " + Mystery + "/PanelMove/Items"));
                // The buy dialog opens as a scene of its own, beside the shop rather than inside
                // it.
                const string Buy = "GameRoot/UIParent/HRSceneMysteryShopBuy/PanelMySterShopBuy";
                // The general in the fourth slot is tried first; its confirm button carries the
                // same 300 that appears in the list button's name.
                s.Run("click " + Mystery + "/PanelMove/Items/S3_60003/Sprite/BtnBuyTo_4_1_300_1");
                Assert.True(s.WaitFor(Buy + "/BtnShop_1_300", 5), s.Run("dump GameRoot/UIParent"));
                s.Run("click " + Buy + "/BtnShop_1_300");
                s.Game.Wait(1);
                // 300 jade is more than the 50 held, so the dialog shows the shortage text and
                // nothing is bought.
                Assert.Contains("碎玉不足", s.Run("dump GameRoot/UIParent"));
                s.Run("click " + Buy + "/BtnClose");
                s.Game.Wait(0.5f);
                // The 20-jade goods are affordable, so this buy goes through.
                s.Run("click " + Mystery + "/PanelMove/Items/S0_20001/Sprite/BtnBuyTo_1_1_20_5");
                Assert.True(s.WaitFor(Buy + "/BtnShop_1_20", 5));
                s.Run("click " + Buy + "/BtnShop_1_20");
                s.Game.Wait(2);
                // 50 jade less the price of 20 leaves 30.
                Assert.Equal(30, s.Role.I("jadeSoul"));
                // The stack of prop 20001 goes from 5 to 10 with the five bought.
                Assert.Equal(10, s.Role.Objs("props").Single(p => p.I("id") == 20001).I("num"));
                // The shop's own label follows the server, not only the role data.
                Assert.Contains("SoulOfJadeNumsLabel label=\"碎玉：30\"", s.Run("dump " + Mystery + "/PanelContent/CeterTop"));
            }
        }

        /// <summary>
        /// Opens the tavern's preview and checks each pool, then shows that a ten-recruit is
        /// refused for gold and that the single recruit costs nothing.
        /// </summary>
        [Fact]
        public void TheGodRecruitScreenRecruitsOnceForFreeAndThePreviewListsEachPool()
        {
            using (GameSession s = new GameSession())
            {
                // The tavern item, the preview scene and the god-recruit scene, each reached from
                // the shop.
                const string Tavern = "GameRoot/UIParent/HRSceneShop/PanelMall/PanelTavern/Item";
                const string Preview = "GameRoot/UIParent/HRScenePrevie/PanelPreview";
                const string God = "GameRoot/UIParent/HRSceneShopGeneral/PanelShopGeneral/PanelBack";
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(Bottom + "/BtnShop", 10));
                s.Run("click " + Bottom + "/BtnShop");
                Assert.True(s.WaitFor(Tavern + "/BtnPreview", 10));
                s.Game.Wait(0.5f);
                s.Run("click " + Tavern + "/BtnPreview");
                // The preview lists one name per numbered row under Items.
                Assert.True(s.WaitFor(Preview + "/PanelMove/Items/0/LabelName", 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                // The preview opens on its default pool, whose first row is 张飞.
                Assert.Contains("Items/0/LabelName label=\"张飞\"", s.Run("dump " + Preview));
                s.Run("click " + Preview + "/BtnGod");
                s.Game.Wait(0.5f);
                string gods = s.Run("dump " + Preview + "/PanelMove/Items");
                // After BtnGod the same rows list the god pool: 关羽 first and 曹操 second.
                Assert.True(gods.Contains("0/LabelName label=\"关羽\"") && gods.Contains("1/LabelName label=\"曹操\""), gods);
                s.Run("click " + Preview + "/BtnClose");
                s.Game.Wait(0.5f);
                s.Run("click " + Tavern + "/BtnGod");
                // The god-recruit scene is open once its single-recruit button exists.
                Assert.True(s.WaitFor(God + "/BtnGeneral", 5), s.Run("dump GameRoot/UIParent"));
                Assert.Contains("LabelNum label=\"再招募9", s.Run("dump " + God));
                // Ten recruits cost 2680 gold, 500 had: the recharge box opens, nothing is sent.
                s.Run("click " + God + "/BtnGod");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneVipRward", 5));
                // godTimes stays 0, which shows that the refused ten-recruit never reached the
                // server.
                Assert.Equal(0, s.Role.I("godTimes"));
                s.Run("click GameRoot/UIParent/HRSceneVipRward/PanelRward/PanelBack/BtnClose");
                s.Game.Wait(0.5f);
                // The count is taken before the draw, so the added general can be found as Last().
                int generals = s.Role.Objs("generals").Count();
                s.Run("click " + God + "/BtnGeneral");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMerchants", 5), s.Run("dump GameRoot/UIParent"));
                Assert.Equal(generals + 1, s.Role.Objs("generals").Count());
                int drawn = s.Role.Objs("generals").Last().I("id");
                // The single recruit draws only from 60001 or 60004.
                Assert.Contains(drawn, new[] { 60001, 60004 });
                const string Once = "GameRoot/UIParent/HRSceneMerchants/PanelShopGeneralWill/PanelOnce";
                Assert.True(s.WaitFor(Once + "/LabelName", 5));
                // The name shown comes from the server's generals catalog entry for the id drawn.
                Assert.Contains("LabelName label=\"" + s.Server.State.Catalog("generals", drawn)["name"] + "\"", s.Run("dump " + Once));
                Assert.Equal(1, s.Role.I("godTimes"));
                // Gold is still 500 and godTimes has reached 1: the recruit was free.
                Assert.Equal(500, s.Role.I("gold"));
            }
        }

        [Fact]
        public void AtMealTimeTheRoastChickenGivesEnduranceOnce()
        {
            using (GameSession s = new GameSession())
            {
                // 12:30 today falls inside the first window, 12:00-14:00, that the dialog lists,
                // so the claim is open.
                s.Server.State.Clock = System.DateTime.Today.AddHours(12.5);
                const string Items = "GameRoot/UIParent/HRSceneRegistration/PanelRegistration/PanelList/Items";
                const string Chicken = "GameRoot/UIParent/HRSceneRoastChicken/PanelRoastChicken";
                Assert.True(s.EnterHome(1));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/GroupMail/MoveGroupMail/BtnDayTask");
                Assert.True(s.WaitFor(Items + "/0/BtnSpritePanel", 10));
                s.Game.Wait(1);
                string rows = s.Run("dump " + Items);
                // Finds the task row by its label rather than by a fixed index. For the line
                // ".../Items/3/BtnSpritePanel/LabelName label=\"领取体力\"", split on '/' and
                // reversed, the elements are LabelName…, BtnSpritePanel and 3, so ElementAt(2)
                // yields "3".
                string row = rows.Split('\n').First(l => l.EndsWith("/BtnSpritePanel/LabelName label=\"领取体力\"")).Split('/').Reverse().ElementAt(2);
                s.Run("click " + Items + "/" + row + "/BtnSpritePanel");
                Assert.True(s.WaitFor(Chicken + "/BtnRkoastChicenYes", 5), s.Run("dump GameRoot/UIParent"));
                string before = s.Run("dump " + Chicken);
                // The window text and the claim button are checked together before the click.
                Assert.True(before.Contains("Instructions label=\"12:00-14:00_18:00-20:00\"") && before.Contains("BtnRkoastChicenYes"), before);
                s.Run("click " + Chicken + "/BtnRkoastChicenYes");
                s.Game.Wait(1.5f);
                // The success text says +50, so the role held 60 before and now holds 110.
                Assert.Equal(110, s.Role.I("phy"));
                string shown = s.Run("dump GameRoot/UIParent");
                // The claim button is gone after use, which makes the claim once only.
                Assert.True(shown.Contains("label=\"领取成功，体力+50\"") && !shown.Contains("BtnRkoastChicenYes"), shown);
            }
        }

        /// <summary>
        /// Walks the reward hub's rows: the growth plan, the welfare text, card flipping and the
        /// time-limited god recruit. Each is reached by going back to the hub with BottomBtnLeft.
        /// </summary>
        [Fact]
        public void TheGrowthPlanPaysByLevelOnceBoughtAndTheWelfareFlipAndGodRecruitActivitiesRun()
        {
            using (GameSession s = new GameSession())
            {
                // 1500 gold pays for the plan and leaves room to see each change in gold.
                s.Role["gold"] = 1500;
                s.Role["level"] = 36;
                s.Role["topUp"] = 300;
                Assert.True(s.EnterHome("tester01", "123456"));
                // The hub's rows are numbered; 2 is the growth plan, 6 welfare, 9 card flipping
                // and 5 the god recruit.
                const string Hub = "GameRoot/UIParent/HRSceneReward/PanelRward/PanelList/Items";
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward");
                Assert.True(s.WaitFor(Hub + "/2/BtnSpritePanel", 5), s.Run("dump GameRoot/UIParent/HRSceneReward"));
                s.Run("click " + Hub + "/2/BtnSpritePanel");
                const string Growth = "GameRoot/UIParent/HRSceneMysteryGrowth/PanelGrowth";
                Assert.True(s.WaitFor(Growth + "/PanelMove/Items/0/BtnBuyTo", 5), s.Run("dump GameRoot/UIParent"));
                // Not bought yet: the level-10 plan is refused.
                s.Run("click " + Growth + "/PanelMove/Items/0/BtnBuyTo");
                s.Game.Wait(1);
                // Gold unchanged, so the refused claim took nothing.
                Assert.Equal(1500, s.Role.I("gold"));
                s.Run("click " + Growth + "/BtnBuy");
                s.Game.Wait(1);
                // Buying the plan costs 1000: 1500 becomes 500.
                Assert.Equal(500, s.Role.I("gold"));
                Assert.Contains("BtnBuy/Label label=\"已购买\"", s.Run("dump " + Growth));
                s.Run("click " + Growth + "/PanelMove/Items/0/BtnBuyTo");
                s.Game.Wait(1);
                // The level-10 plan pays 100 gold: 500 becomes 600.
                Assert.Equal(600, s.Role.I("gold"));
                // The row's button label turns to the claimed text, so the same plan cannot be
                // taken twice from this screen.
                Assert.Contains("BtnBuyToLabel label=\"已领取\"", s.Run("dump " + Growth + "/PanelMove/Items/0"));
                // Level 36: the level-40 plan's button stays off.
                Assert.StartsWith("not clickable", s.Run("click " + Growth + "/PanelMove/Items/3/BtnBuyTo"));
                // Back through the hub: the welfare activity's text.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/6/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/6/BtnSpritePanel");
                const string Welfare = "GameRoot/UIParent/HRSceneWelfareActivities/PanelWelfareActivities";
                Assert.True(s.WaitFor(Welfare + "/TitleLabel", 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                string welfare = s.Run("dump " + Welfare);
                // Title and body are checked in one dump so a failure prints both.
                Assert.True(welfare.Contains("TitleLabel label=\"充值送好礼\"") && welfare.Contains("ContentLabel2 label=\"活动期间累计充值满300元宝，可翻牌一次\""), welfare);
                // Card flipping: 300 gold topped up gives one flip.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/9/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/9/BtnSpritePanel");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneIntoers/PanelIntoer/BtnGoFlipCARDS", 5));
                s.Game.Wait(0.5f);
                // A topUp of 300 yields one flip.
                Assert.Contains("NowNums label=\"剩余次数：1\"", s.Run("dump GameRoot/UIParent/HRSceneIntoers"));
                s.Run("click GameRoot/UIParent/HRSceneIntoers/PanelIntoer/BtnGoFlipCARDS");
                const string Cards = "GameRoot/UIParent/HRsceneFlipCARDS/PanelFlipCARDS";
                Assert.True(s.WaitFor(Cards + "/Group-2", 5));
                // Group-2 is one of the face-down cards; clicking it uses the flip.
                s.Run("click " + Cards + "/Group-2");
                // The flip animation runs before the result is recorded.
                s.Game.Wait(3);
                Assert.Equal(1, s.Role.I("flipsUsed"));
                // The card flipped lights up once the result is shown.
                Assert.True(s.WaitFor(Cards + "/Group-2/Light", 2));
                // With the single flip spent, the counter reads 0.
                Assert.Contains("LabelNums label=\"剩余翻牌次数：0\"", s.Run("dump " + Cards));
                s.Run("click " + Cards + "/BtnReturn");
                // The time-limited god recruit: the free draw gives a general and points.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/5/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/5/BtnSpritePanel");
                const string God = "GameRoot/UIParent/HRSceneGodWill/PanelGodWill/PanelFront/CenterButtom";
                Assert.True(s.WaitFor(God + "/BtnFree", 5), s.Run("dump GameRoot/UIParent"));
                // Gives the rank list and countdown time to fill in before they are dumped.
                s.Game.Wait(1.5f);
                // The rank rewards of the seed, one line a tier.
                string tiers = s.Run("dump " + God);
                // Tier 3 is a single rank and tier 4 covers ranks 4-10, each on its own label.
                Assert.True(tiers.Contains("N03 label=\"第3名：曹操\"") && tiers.Contains("N04 label=\"第4-10名：张飞\""), tiers);
                // The countdown (whole seconds in an int) runs to the seed's end, hours not wrapped.
                string end = s.Server.State.Root.Objs("activities").Single(a => a.I("id") == 93031).S("end");
                // Whole hours left, truncated. The label check accepts this value or the next, so
                // rounding the same remaining time either way still passes: 49.6 hours left gives
                // 49 here, and the label may start "49:" or "50:".
                int hours = (int)(System.DateTime.Parse(end) - System.DateTime.Now).TotalHours;
                string count = s.Run("dump GameRoot/UIParent/HRSceneGodWill/PanelGodWill/PanelFront/CenterTop/ActivityTimeCountTitle");
                Assert.True(count.Contains("ActivityTimeCount label=\"[b]" + hours + ":") || count.Contains("ActivityTimeCount label=\"[b]" + (hours + 1) + ":"), count);
                // The explanation panel is opened and closed before the draw, so the draw button
                // is pressed after the panel has gone.
                s.Run("click GameRoot/UIParent/HRSceneGodWill/PanelGodWill/BtnInstructions");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGllodWillExplain/PanelGodWillExplain/BtnCloseExplain", 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(0.5f);
                s.Run("click GameRoot/UIParent/HRSceneGllodWillExplain/PanelGodWillExplain/BtnCloseExplain");
                s.Game.Wait(0.5f);
                // The count is taken just before the free draw, so exactly one added general is
                // expected.
                int generals = s.Role.Objs("generals").Count();
                s.Run("click " + God + "/BtnFree");
                s.Game.Wait(2);
                Assert.Equal(generals + 1, s.Role.Objs("generals").Count());
                // The free draw adds 10 points to the role's godWill object.
                Assert.Equal(10, ((JsonObject)s.Role["godWill"]).I("points"));
                const string Drawn = "GameRoot/UIParent/HRSceneGodWillRecruitReturn/PanelGodWillRecruitReturn";
                Assert.True(s.WaitFor(Drawn + "/PanelMain2/LabelNowPoints", 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                string drawn = s.Run("dump " + Drawn);
                // With 10 points this role ranks first in the result screen.
                Assert.True(drawn.Contains("LabelNowPoints label=\"当前积分：10\"") && drawn.Contains("LabelTopPoints label=\"当前排名：1\""), drawn);
            }
        }
    }
}
