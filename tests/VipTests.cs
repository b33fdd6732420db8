/*
 * These tests drive the client through a GameSession across daily tasks and their activity chests,
 * level and open-server gifts, soul upgrading, the VIP shop, recharge rebates, the reward centre
 * and destiny. Role and Paid write starting fields onto the server's live role before EnterHome,
 * and return that same object so later reads see the server's changes. Results are checked in
 * three places that must agree: the role JSON, the client's logic singletons such as HRLogicRole
 * and HRLogicVip, and labels in s.Run dumps. The role starts with 32000 silver and 500 gold, and
 * most expected totals are that base plus a reward. A click on a disabled button returns text
 * starting with "not clickable", which several tests use to show that no request was sent.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Daily tasks (their activity chests), VIP and recharge, gift packs and souls.
    public class VipTests
    {
        const string Home = "GameRoot/SceneParent/HRSceneHome/PanelHome";
        const string DailyTasks = "GameRoot/UIParent/HRSceneDailyTasks/PanelDailyTasks";
        const string TaskRward = "GameRoot/UIParent/HRSceneTaskRward/PanelTaskRward";

        /// <summary>The seed's tester01 role, raised to the level where daily tasks open, with activity points.</summary>
        static JsonObject Role(GameSession s, int level, int activity)
        {
            // The writes go straight onto the server's role object without taking State.Sync.
            JsonObject role = s.Role;
            role["level"] = level;
            role["activity"] = activity;
            return role;
        }

        /// <summary>The seed's tester01 role as paid: VIP 1 at vipExp (if any), topUp gold topped up.</summary>
        static JsonObject Paid(GameSession s, int vipExp, int topUp)
        {
            // The three fields are written while holding State.Sync; the returned role is read
            // afterwards without it.
            lock (s.Server.State.Sync)
            {
                JsonObject role = s.Role;
                // Any positive vipExp puts the role at VIP 1; zero leaves it at VIP 0.
                role["vip"] = vipExp > 0 ? 1 : 0;
                role["vipExp"] = vipExp;
                role["topUp"] = topUp;
                return role;
            }
        }

        [Fact]
        public void ClaimingTheThirtyPointChestGivesItsSilverAndProps()
        {
            using (GameSession s = new GameSession())
            {
                // Forty points covers the first chest at 30 but not the second at 60.
                JsonObject role = Role(s, 36, 40);
                Assert.True(s.EnterHome(5));
                s.Run("click " + Home + "/BtnEveryDay");
                Assert.True(s.WaitFor(DailyTasks + "/PanelList/Items/0/BtnSpritePanel/LabelSchedule", 5));
                string list = s.Run("dump " + DailyTasks);
                Assert.Contains("label=\"挑战普通副本3次\"", list);
                // The seed role has already done one of the three campaign challenges.
                Assert.Contains("label=\"进度：1/3\"", list);
                Assert.Contains("LabelCurrentCredit label=\"[00FF00]40/[-][FFFF00]100[-]\"", list);

                // BtnPointsReceived opens the first chest tier, whose reward list includes 铜币.
                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                Assert.Contains("label=\"铜币\"", s.Run("dump " + TaskRward));
                s.Run("click " + TaskRward + "/PanelBack/BtnGetTask");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/24001", 5));
                s.Game.Wait(1);

                // The chest adds 20000 silver to the base 32000. The client's role data and the
                // main UI label must show the same total.
                Assert.Equal(52000, role.I("silver"));
                Assert.Equal(7, Bag.PropNum(role, 20001));
                Assert.Equal(52000, HRLogicRole.GetInstance().GetMainRoleData().Silver);
                Assert.Contains("LabelSilver label=\"52000\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI"));
            }
        }

        [Fact]
        public void AChestAboveThePointsIsNotClaimed()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = Role(s, 36, 40);
                Assert.True(s.EnterHome(5));
                s.Run("click " + Home + "/BtnEveryDay");
                // BtnPointsReceived1 is the 60-point tier.
                Assert.True(s.WaitFor(DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived1", 5));
                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived1");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                string chest = s.Run("dump " + TaskRward);
                Assert.Contains("label=\"积分达到60可领取\"", chest);
                // Its 20015 is the 小体力丹 (b_props_tb).
                Assert.Contains("Items/1/Group1/Group/LabelGoodsName label=\"小体力丹\"", chest);
                // Below the tier the claim button stays disabled: no request goes out.
                Assert.StartsWith("not clickable", s.Run("click " + TaskRward + "/PanelBack/BtnGetTask"));
                s.Game.Wait(1);

                // The chest screen stays open, no silver is added and taskChests stays empty.
                Assert.NotNull(GamePlayer.FindPath(TaskRward));
                Assert.Equal(32000, role.I("silver"));
                Assert.Empty(role.Arr("taskChests"));
            }
        }

        [Fact]
        public void SweepingFinishesTheCampaignTaskWhosePointsOpenTheChestOnce()
        {
            using (GameSession s = new GameSession())
            {
                // Starting at 20 points, the sweep's completed task should add the 10 that reach
                // the 30 chest.
                JsonObject role = Role(s, 36, 20);
                Assert.True(s.EnterHome(5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
                string chapters = "GameRoot/UIParent/HRSceneNormalDuplicate/PanelOrdinaryDuplicate/PanelList/Items/111/87000";
                string pass = "GameRoot/UIParent/HRSceneNormalDuplicatePass/PanelDuplicatePass/PanelList/Items/80001";
                Assert.True(s.WaitFor(chapters, 10));
                s.Run("click " + chapters);
                Assert.True(s.WaitFor(pass, 10));
                s.Game.Wait(1);
                s.Run("click " + pass + "/BtnCheck");
                // The fifth row of the sweep results appearing shows the sweep has finished.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneContinuousCombatReward/PanelContinuousCombatReward/Panel/4", 10));
                Assert.Equal(30, role.I("activity"));

                s.Run("click " + Home + "/BtnEveryDay");
                Assert.True(s.WaitFor(DailyTasks + "/PanelList/Items/4/BtnSpritePanel/LabelSchedule", 5));
                string list = s.Run("dump " + DailyTasks);
                // The sweep brings the campaign task to 3/3, and activity to 30.
                Assert.Contains("label=\"进度：3/3\"", list);
                Assert.Contains("LabelCurrentCredit label=\"[00FF00]30/[-][FFFF00]100[-]\"", list);
                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                s.Run("click " + TaskRward + "/PanelBack/BtnGetTask");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                s.Game.Wait(1);
                Assert.Equal(55000, role.I("silver"));

                // After one claim, the same chest's button is disabled.
                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                Assert.StartsWith("not clickable", s.Run("click " + TaskRward + "/PanelBack/BtnGetTask"));
            }
        }

        const string MailGroup = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/GroupMail/MoveGroupMail";
        const string RankGift = "GameRoot/UIParent/HRSceneRankGift/PanelRegistration/PanelList/Items";
        const string RewardList = "GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items";

        [Fact]
        public void TheLevelTenGiftIsClaimedFromTheLevelRewardList()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = s.Role;
                Assert.True(s.EnterHome(5));
                s.Run("click " + MailGroup + "/BtnLevelReward");
                // Row 0 of the level list is the lowest unclaimed gift.
                Assert.True(s.WaitFor(RankGift + "/0/BtnSpritePanel/LabelName", 5));
                Assert.Contains("LabelName label=\"10级礼包\"", s.Run("dump " + RankGift + "/0"));
                s.Run("click " + RankGift + "/0/BtnSpritePanel");
                Assert.True(s.WaitFor(RewardList + "/20015", 5));
                s.Game.Wait(1);

                // The level-10 gift adds 20000 silver and five 20015.
                Assert.Equal(52000, role.I("silver"));
                Assert.Equal(5, Bag.PropNum(role, 20015));
                Assert.Contains("LabelSilver label=\"52000\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI"));
                // The claimed gift leaves the list: the level 15 gift comes first.
                Assert.Contains("LabelName label=\"15级礼包\"", s.Run("dump " + RankGift + "/0"));
            }
        }

        [Fact]
        public void AGiftAboveTheRoleLevelIsRefused()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = s.Role;
                Assert.True(s.EnterHome(5));
                s.Run("click " + MailGroup + "/BtnLevelReward");
                Assert.True(s.WaitFor(RankGift + "/1/BtnSpritePanel/LabelName", 5));
                Assert.Contains("LabelName label=\"15级礼包\"", s.Run("dump " + RankGift + "/1"));
                // Row 1 is the level-15 gift, which is above the seed role's level.
                s.Run("click " + RankGift + "/1/BtnSpritePanel");
                s.Game.Wait(1);

                Assert.Contains("label=\"等级不足\"", s.Run("dump GameRoot/UIParent"));
                // The refusal shows a prompt and no reward list. Silver is unchanged and
                // levelGifts gains no 15.
                Assert.Null(GamePlayer.FindPath(RewardList));
                Assert.Equal(32000, role.I("silver"));
                Assert.DoesNotContain(role.Arr("levelGifts"), v => v.ToString() == "15");
            }
        }

        [Fact]
        public void TheFirstDaysGiftIsClaimedFromTheOpenServerList()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = s.Role;
                Assert.True(s.EnterHome(5));
                s.Run("click " + MailGroup + "/BtnServerReward");
                string list = "GameRoot/UIParent/HRSceneOpenGift/PanelRegistration/PanelList/Items";
                Assert.True(s.WaitFor(list + "/0/BtnSpritePanel/LabelName", 5));
                s.Run("click " + list + "/0/BtnSpritePanel");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                s.Game.Wait(1);

                // The day-one gift adds 5000 silver, and day 1 is recorded in openGifts.
                Assert.Equal(37000, role.I("silver"));
                Assert.Equal(7, Bag.PropNum(role, 20001));
                Assert.Contains(role.Arr("openGifts"), v => v.ToString() == "1");
            }
        }

        const string PublicScene = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene";

        /// <summary>Clicks the main UI's top button at index (the screen's tabs: the first is TopButton,
        /// the others its copies beside it).</summary>
        static void ClickTopButton(GameSession s, int index)
        {
            GameObject group = GamePlayer.FindPath(PublicScene);
            Assert.NotNull(group);
            GameObject[] tops = Enumerable.Range(0, group.transform.childCount).Select(i => group.transform.GetChild(i).gameObject)
                .Where(g => g.name.StartsWith("TopButton") && g.activeInHierarchy).ToArray();
            Assert.True(tops.Length > index, "top buttons shown: " + tops.Length);
            Assert.True(UICamera.Click(tops[index]));
        }

        [Fact]
        public void ASoulEatingAnotherGainsItsExperienceAndLevels()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = Role(s, 36, 0);
                Assert.True(s.EnterHome(5));
                s.Run("click " + Home + "/BtnSermon");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulClifford/PanelSoulClifford/AnchorCenterTop/Group1/PanelList/Items/0/101", 5));
                // Tab 2 of the soul screens is the soul bag.
                ClickTopButton(s, 2);
                string bag = "GameRoot/UIParent/HRSceneSoulBag/PanelSoulBag/PanelList/Items";
                Assert.True(s.WaitFor(bag + "/101/BtnUpgrade", 5));
                s.Run("click " + bag + "/101/BtnUpgrade");
                string up = "GameRoot/UIParent/HRSceneSoulUpLevel/PanelSoulUpLevel/AnchorCenterTop/GroupTop";
                Assert.True(s.WaitFor(up + "/PanelMove/Items/0/1/BtnSelect", 5));
                Assert.Contains("LabelRuleName label=\"坚守法则\"", s.Run("dump " + up + "/PanelMove/Items/0/1"));
                s.Run("click " + up + "/PanelMove/Items/0/1/BtnSelect");
                // Selecting soul 1 (坚守法则) as food offers 400 experience against the 160 needed for
                // the next level.
                Assert.Contains("LabelpExp label=\"经验：[09F709]400[-]/160\"", s.Run("dump " + up + "/PanelShow/AnchorCenter"));
                s.Run("click " + PublicScene + "/BottomBtnCenter");
                s.Game.Wait(2);

                // 400 experience: level 1 to 2 takes 160, 2 to 3 takes 240.
                JsonObject soul = role.Objs("souls").First(x => x.I("uid") == 101);
                // 160 plus 240 is exactly 400, so soul 101 ends at level 3 with nothing carried
                // over. The eaten soul 103 is removed, and the client's soul data agrees.
                Assert.Equal(3, soul.I("lv"));
                Assert.Equal(400, soul.I("allExp"));
                Assert.DoesNotContain(role.Objs("souls"), x => x.I("uid") == 103);
                Assert.Equal(3, HRLogicSoulSystem.GetInstance().GetDicSoulSystemData(101).Lv);
            }
        }

        [Fact]
        public void TheVipScreenShowsTheLevelAndTheOffersAndAnOfferStaysUnpaid()
        {
            using (GameSession s = new GameSession())
            {
                // A vipExp of 100 gives VIP 1. VIP 2 is at 300, which is the 200 the prompt asks
                // for.
                JsonObject role = Paid(s, 100, 0);
                Assert.True(s.EnterHome(5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop");
                s.Game.Wait(3);
                // Tab 3 of the shop is the VIP screen.
                ClickTopButton(s, 3);
                string vip = "GameRoot/UIParent/HRSceneVip/PanelVip";
                Assert.True(s.WaitFor(vip + "/PanelList/Items/2/LabelName", 5));
                string shown = s.Run("dump " + vip);
                Assert.Contains("LabelVIPLevel label=\"VIP1\"", shown);
                Assert.Contains("LabelVIPExp label=\"100/300\"", shown);
                Assert.Contains("LabelText label=\"再充值200元宝即可成为VIP2\"", shown);
                Assert.Contains("LabelName label=\"月卡\"", shown);
                Assert.Contains("LabelName label=\"300元宝\"", shown);

                // Offer row 1 creates a 60-gold order that stays unpaid.
                s.Run("click " + vip + "/PanelList/Items/1");
                s.Game.Wait(2);
                // The order is made, the payment goes to the device-less SDK: nothing is paid.
                JsonObject order = Assert.Single(role.Objs("orders"));
                Assert.Equal("unpaid", order.S("state"));
                Assert.Equal(60, order.I("gold"));
                // The store's receipt goes to the pay address, which refuses it as unpaid; so does a top-up.
                NotificationCenter.DefaultCenter().PostNotification(GTSdkInformation.GetInstance(), "ReturnGameSDKRechargeCallBack", "{\"receipt\":\"" + order.S("id") + "\"}");
                s.Game.Wait(2);
                Assert.Contains("label=\"充值失败\"", s.Run("dump GameRoot/UIParent"));
                HRLogicVip.GetInstance().SendRecharcePay("ReturnAPPRechargeByOnlyBack", "60");
                s.Game.Wait(2);
                Assert.Contains("label=\"未付款\"", s.Run("dump GameRoot/UIParent"));
                // Gold, vipExp and the client's VIP level are all unchanged.
                Assert.Equal(500, role.I("gold"));
                Assert.Equal(100, role.I("vipExp"));
                Assert.Equal(1, HRLogicVip.GetInstance().GetVIPLevel());
            }
        }

        [Fact]
        public void APacksGoodsArePreviewedAndBuyingItWithTooLittleGoldOffersTheNextVipLevel()
        {
            const string Items = "GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove/Items";
            const string Rward = "GameRoot/UIParent/HRSceneVipRward/PanelRward";
            using (GameSession s = new GameSession())
            {
                JsonObject role = Paid(s, 100, 0);
                Assert.True(s.EnterHome(5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop");
                s.Game.Wait(3);
                // Tab 2 of the shop lists the packs, including 20033, the VIP2 pack.
                ClickTopButton(s, 2);
                Assert.True(s.WaitFor(Items + "/20033/Packs/SpriteMain", 5));
                s.Run("click " + Items + "/20033/Packs/SpriteMain");
                string preview = "GameRoot/UIParent/HRSceneVIPPreview/PanelVIPPreview";
                Assert.True(s.WaitFor(preview + "/PanelShow/Items/20062", 5));
                string shown = s.Run("dump " + preview);
                Assert.Contains("LabelLv label=\"VIP2礼包\"", shown);
                Assert.Contains("20062/LabelName label=\"精炼石\"", shown);
                Assert.Contains("24001/LabelNum label=\"x200000\"", shown);
                s.Run("click " + preview + "/BtnEnter");
                s.Game.Wait(1);

                // 1000 gold asked, 500 had: the VIP reward box shows VIP2's gift instead.
                s.Run("click " + Items + "/20033/BtnBuy");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneBuyGift/PanelVipGift/BtnEnter", 5));
                s.Run("click GameRoot/UIParent/HRSceneBuyGift/PanelVipGift/BtnEnter");
                Assert.True(s.WaitFor(Rward + "/PanelBack/BtnGetTask", 5));
                shown = s.Run("dump " + Rward);
                Assert.Contains("LabelGift label=\"还需200经验升级\"", shown);
                Assert.Contains("LabelLastLevel label=\"VIP2\"", shown);
                Assert.Contains("20002-5/LabelGoodsName label=\"进阶丹\"", shown);
                Assert.Equal(500, role.I("gold"));
                // The reward box's button closes it and opens the VIP screen.
                s.Run("click " + Rward + "/PanelBack/BtnGetTask");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneVip/PanelVip/PanelList/Items/0/LabelName", 5));
                Assert.Null(GamePlayer.FindPath("GameRoot/UIParent/HRSceneVipRward"));
            }
        }

        [Fact]
        public void ARebateTierReachedIsClaimedOnceAndOneAboveTheTotalIsRefused()
        {
            const string Hub = "GameRoot/UIParent/HRSceneReward/PanelRward/PanelList/Items";
            using (GameSession s = new GameSession())
            {
                // A vipExp of 0 keeps VIP 0; 100 gold counts as topped up.
                JsonObject role = Paid(s, 0, 100);
                // The daily spending rebate, open from today: 150 gold a day.
                s.Server.State.Root.Arr("activities").Add(J.O("id", 93042, "start", System.DateTime.Now.ToString("yyyy-MM-dd 00:00"), "end", "2099-12-31 23:59",
                    "days", new JsonArray(J.O("day", 1, "gold", 150, "goods", "24002-20_20001-2"))));
                Assert.True(s.EnterHome(5));
                // 100 gold spent in the shop on two 进阶丹.
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneShop/PanelMall/PanelTavern", 5));
                // Tab 1 of the shop lists 进阶丹, 20002.
                ClickTopButton(s, 1);
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove/Items/20002/BtnBuy", 5));
                s.Run("click GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove/Items/20002/BtnBuy");
                const string Buy = "GameRoot/UIParent/HRSceneShopping/PanelBuyProps";
                Assert.True(s.WaitFor(Buy + "/BtnUp", 5));
                // BtnUp raises the quantity to two, so confirming spends 100 gold.
                s.Run("click " + Buy + "/BtnUp");
                s.Game.Wait(1);
                s.Run("click " + Buy + "/BtnEnter");
                s.Game.Wait(1);
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward");
                Assert.True(s.WaitFor(Hub + "/8/BtnSpritePanel", 5));
                // Hub row 7 is the top-up rebate, row 8 the spending rebate, row 12 the daily
                // rebate and row 13 the repeat rebate. BottomBtnLeft returns to the hub each time.
                s.Run("click " + Hub + "/7/BtnSpritePanel");
                // Topped up 100: the 60 tier can be claimed, the 300 one not yet.
                string tiers = "GameRoot/UIParent/HRSceneTopUpFeedback/PanelTopUpFeedback/PanelMove/Items";
                Assert.True(s.WaitFor(tiers + "/1/BtnBuyTo", 5));
                string shown = s.Run("dump " + tiers);
                Assert.Contains("0/ItemTiele label=\"累计充值60元宝（100/60）\"", shown);
                Assert.Contains("1/ContentData/ItemS/BtnId20015/Name label=\"小体力丹\"", shown);
                s.Run("click " + tiers + "/0/BtnBuyTo");
                Assert.True(s.WaitFor(RewardList + "/24002", 5));
                Assert.Contains("BtnBuyTo/Label label=\"已领取\"", s.Run("dump " + tiers + "/0"));
                Assert.StartsWith("not clickable", s.Run("click " + tiers + "/0/BtnBuyTo"));
                s.Run("click " + tiers + "/1/BtnBuyTo");
                s.Game.Wait(1);
                // Buying left 400 gold; the 30 more comes from the 60 tier. The 300 tier was
                // refused, so rebates holds only 93013-60.
                Assert.Equal(430, role.I("gold"));
                Assert.Equal(7, Bag.PropNum(role, 20001));
                Assert.Equal(3, Bag.PropNum(role, 20015));
                Assert.Equal(new[] { "93013-60" }, role.Arr("rebates").Select(v => v.ToString()));

                // The spending rebate, back through the hub: spent 150 and the shop's 100, the 100 tier.
                s.Run("click " + PublicScene + "/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/8/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/8/BtnSpritePanel");
                tiers = "GameRoot/UIParent/HRSceneCumulative/PanelCumulative/PanelMove/Items";
                Assert.True(s.WaitFor(tiers + "/0/BtnBuyTo", 5));
                // Spending counts 250 against the 100 tier, and claiming it adds 20000 silver.
                Assert.Contains("ItemTiele label=\"累计消费100元宝（250/100）\"", s.Run("dump " + tiers + "/0"));
                s.Run("click " + tiers + "/0/BtnBuyTo");
                s.Game.Wait(1);
                Assert.Equal(52000, role.I("silver"));
                Assert.Contains("93012-100", role.Arr("rebates").Select(v => v.ToString()));

                // The daily spending rebate counts the shop's 100 for today.
                s.Run("click " + PublicScene + "/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/12/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/12/BtnSpritePanel");
                string today = "GameRoot/UIParent/HRSceneContinuousRecharge/PanelContinuousRecharge/PanelMove/Items/0/LabelContent";
                Assert.True(s.WaitFor(today, 5));
                // Only the shop's 100 is counted as today's spending.
                Assert.Contains("今日已消费100/150", s.Run("dump " + today));

                // The repeat rebate: each 50 of the 100 topped up claims its prizes once.
                s.Run("click " + PublicScene + "/BottomBtnLeft");
                Assert.True(s.WaitFor(Hub + "/13/BtnSpritePanel", 5));
                s.Run("click " + Hub + "/13/BtnSpritePanel");
                string repeat = "GameRoot/UIParent/HRSceneReRecharge/PanelReRecharge/Panel/AnchorCenter";
                Assert.True(s.WaitFor(repeat + "/LabelNum", 5));
                shown = s.Run("dump " + repeat);
                // 100 topped up divided by 50 gives two claims. After both claims the button is
                // disabled, and silver rises by 5000 per claim, from 52000 to 62000.
                Assert.Contains("LabelNum label=\"可领取次数：2\"", shown);
                Assert.Contains("LabelNowGold label=\"累计充值：[0ff00f]100[-]\"", shown);
                s.Run("click GameRoot/UIParent/HRSceneReRecharge/PanelReRecharge/Panel/AnchorBottom/BtnEnter");
                s.Game.Wait(1);
                s.Run("click GameRoot/UIParent/HRSceneReRecharge/PanelReRecharge/Panel/AnchorBottom/BtnEnter");
                s.Game.Wait(1);
                Assert.Contains("LabelGetNum label=\"已领取次数：[0ff00f]2[-]\"", s.Run("dump " + repeat));
                Assert.StartsWith("not clickable", s.Run("click GameRoot/UIParent/HRSceneReRecharge/PanelReRecharge/Panel/AnchorBottom/BtnEnter"));
                Assert.Equal(62000, role.I("silver"));
            }
        }

        [Fact]
        public void TodaysTopUpRebateIsClaimedAndAMissedDayIsNot()
        {
            const string Days = "GameRoot/UIParent/HRSceneContinuousRecharge/PanelContinuousRecharge/PanelMove/Items";
            using (GameSession s = new GameSession())
            {
                // The three-day activity began yesterday; 60 gold topped up today.
                JsonObject daily = s.Server.State.Root.Objs("activities").First(a => a.I("id") == 93043);
                daily["start"] = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00");
                daily["end"] = System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 23:59");
                JsonObject role = s.Role;
                // Setting today together with topUpToday makes the server count the 60 as today's
                // top-up.
                role["today"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                role["topUpToday"] = 60;
                Assert.True(s.EnterHome(5));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneReward/PanelRward/PanelList/Items/11/BtnSpritePanel", 5));
                s.Run("click GameRoot/UIParent/HRSceneReward/PanelRward/PanelList/Items/11/BtnSpritePanel");
                Assert.True(s.WaitFor(Days + "/2/BtnEnter", 5));
                string shown = s.Run("dump GameRoot/UIParent/HRSceneContinuousRecharge");
                Assert.Contains("LabelNum label=\"当前第2天\"", shown);
                Assert.Contains("1/LabelContent label=\"活动期间每日充值满60元宝，连续2天可领取奖励。今日已充值60/60\"", shown);
                Assert.Contains("1/ScrollView/Items/1/LabelName label=\"小体力丹\"", shown);
                // Day 1, which was missed, cannot be claimed; day 2 can and is then marked as
                // claimed.
                Assert.StartsWith("not clickable", s.Run("click " + Days + "/0/BtnEnter"));
                s.Run("click " + Days + "/1/BtnEnter");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                Assert.Contains("BtnEnter/Label label=\"[b]已领取\"", s.Run("dump " + Days + "/1"));
                // The day-2 reward adds 10000 silver.
                Assert.Equal(42000, role.I("silver"));
                Assert.Equal(4, Bag.PropNum(role, 20015));
            }
        }

        [Fact]
        public void TheRewardCentresRewardsAreAllClaimed()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = s.Role;
                Assert.True(s.EnterHome(5));
                s.Run("click " + MailGroup + "/BtnDayTask");
                string list = "GameRoot/UIParent/HRSceneRegistration/PanelRegistration/PanelList/Items";
                Assert.True(s.WaitFor(list + "/0/BtnSpritePanel/LabelName", 5));
                // Tab 1 of the registration screens lists the reward centre, with the arena
                // ranking reward first. The bottom centre button claims every reward.
                ClickTopButton(s, 1);
                s.Game.Wait(1);
                Assert.Contains("LabelName label=\"竞技场排名奖励\"", s.Run("dump " + list + "/0"));
                s.Run("click " + PublicScene + "/BottomBtnCenter");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                s.Game.Wait(1);

                // After the claim awards is empty, and 10000 silver has been added.
                Assert.Empty(role.Arr("awards"));
                Assert.Equal(42000, role.I("silver"));
                Assert.Equal(6, Bag.PropNum(role, 20001));
                Assert.Contains("LabelSilver label=\"42000\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI"));
            }
        }

        [Fact]
        public void ActivatingTheFirstDestinyLevelSpendsItsStarAndSilver()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = Role(s, 36, 0);
                Assert.True(s.EnterHome(5));
                s.Run("click " + Home + "/BtnDestiny");
                string show = "GameRoot/UIParent/HRSceneDestiny/PanelDestiny/PanelShow";
                Assert.True(s.WaitFor(show + "/BtnActivateStar1", 5));
                // The role starts with five stars, and level one costs one star and 5000 silver.
                Assert.Contains("LabelEctypeStarAmount label=\"[b]x5[/b]\"", s.Run("dump " + show));
                s.Run("click " + show + "/BtnActivateStar1");
                s.Game.Wait(3);

                // Destiny becomes 2 and the panel moves on to the next level, which costs two
                // stars and 10000 silver.
                Assert.Equal(2, role.I("destiny"));
                Assert.Equal(27000, role.I("silver"));
                string shown = s.Run("dump " + show);
                Assert.Contains("LabelEctypeStarAmount label=\"[b]x4[/b]\"", shown);
                Assert.Contains("LabelLife label=\"+100\"", shown);
                Assert.Contains("LabelLeftNextAttributeValue label=\"物防  [b][00FF00]+20[-][/b]\"", shown);
                Assert.Contains("LabelRightNextAttributeValue label=\"法防  [b][00FF00]+20[-][/b]\"", shown);
                Assert.Contains("LabelNeedStarAmount label=\"x2\"", shown);
                Assert.Contains("LabelNeedSilverCoins label=\"10000\"", shown);
            }
        }
    }
}
