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
            JsonObject role = s.Server.State.RoleById(100001);
            role["level"] = level;
            role["activity"] = activity;
            return role;
        }

        /// <summary>Enters the home screen and waits for its loading to end.</summary>
        static void EnterHome(GameSession s)
        {
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(Home, 10));
            s.Game.Wait(5);
        }

        static int PropNum(JsonObject role, int id) => role.Objs("props").Where(p => p.I("id") == id).Sum(p => p.I("num"));

        [Fact]
        public void ClaimingTheThirtyPointChestGivesItsSilverAndProps()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = Role(s, 36, 40);
                EnterHome(s);
                s.Run("click " + Home + "/BtnEveryDay");
                Assert.True(s.WaitFor(DailyTasks + "/PanelList/Items/0/BtnSpritePanel/LabelSchedule", 5));
                string list = s.Run("dump " + DailyTasks);
                Assert.Contains("label=\"挑战普通副本3次\"", list);
                Assert.Contains("label=\"进度：1/3\"", list);
                Assert.Contains("LabelCurrentCredit label=\"[00FF00]40/[-][FFFF00]100[-]\"", list);

                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                Assert.Contains("label=\"铜币\"", s.Run("dump " + TaskRward));
                s.Run("click " + TaskRward + "/PanelBack/BtnGetTask");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneGetRewardList/PanelGetRewardList/PanelMove/Items/24001", 5));
                s.Game.Wait(1);

                Assert.Equal(52000, role.I("silver"));
                Assert.Equal(7, PropNum(role, 20001));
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
                EnterHome(s);
                s.Run("click " + Home + "/BtnEveryDay");
                Assert.True(s.WaitFor(DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived1", 5));
                s.Run("click " + DailyTasks + "/PanelBack/AchorTop/BtnPointsReceived1");
                Assert.True(s.WaitFor(TaskRward + "/PanelBack/BtnGetTask", 5));
                Assert.Contains("label=\"积分达到60可领取\"", s.Run("dump " + TaskRward));
                // Below the tier the claim button stays disabled: no request goes out.
                Assert.StartsWith("not clickable", s.Run("click " + TaskRward + "/PanelBack/BtnGetTask"));
                s.Game.Wait(1);

                Assert.NotNull(GamePlayer.FindPath(TaskRward));
                Assert.Equal(32000, role.I("silver"));
                Assert.Empty(role.Arr("taskChests"));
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
                JsonObject role = s.Server.State.RoleById(100001);
                EnterHome(s);
                s.Run("click " + MailGroup + "/BtnLevelReward");
                Assert.True(s.WaitFor(RankGift + "/0/BtnSpritePanel/LabelName", 5));
                Assert.Contains("LabelName label=\"10级礼包\"", s.Run("dump " + RankGift + "/0"));
                s.Run("click " + RankGift + "/0/BtnSpritePanel");
                Assert.True(s.WaitFor(RewardList + "/20015", 5));
                s.Game.Wait(1);

                Assert.Equal(52000, role.I("silver"));
                Assert.Equal(5, PropNum(role, 20015));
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
                JsonObject role = s.Server.State.RoleById(100001);
                EnterHome(s);
                s.Run("click " + MailGroup + "/BtnLevelReward");
                Assert.True(s.WaitFor(RankGift + "/1/BtnSpritePanel/LabelName", 5));
                Assert.Contains("LabelName label=\"15级礼包\"", s.Run("dump " + RankGift + "/1"));
                s.Run("click " + RankGift + "/1/BtnSpritePanel");
                s.Game.Wait(1);

                Assert.Contains("label=\"等级不足\"", s.Run("dump GameRoot/UIParent"));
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
                JsonObject role = s.Server.State.RoleById(100001);
                EnterHome(s);
                s.Run("click " + MailGroup + "/BtnServerReward");
                string list = "GameRoot/UIParent/HRSceneOpenGift/PanelRegistration/PanelList/Items";
                Assert.True(s.WaitFor(list + "/0/BtnSpritePanel/LabelName", 5));
                s.Run("click " + list + "/0/BtnSpritePanel");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                s.Game.Wait(1);

                Assert.Equal(37000, role.I("silver"));
                Assert.Equal(7, PropNum(role, 20001));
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
                EnterHome(s);
                s.Run("click " + Home + "/BtnSermon");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneSoulClifford/PanelSoulClifford/AnchorCenterTop/Group1/PanelList/Items/0/101", 5));
                ClickTopButton(s, 2);
                string bag = "GameRoot/UIParent/HRSceneSoulBag/PanelSoulBag/PanelList/Items";
                Assert.True(s.WaitFor(bag + "/101/BtnUpgrade", 5));
                s.Run("click " + bag + "/101/BtnUpgrade");
                string up = "GameRoot/UIParent/HRSceneSoulUpLevel/PanelSoulUpLevel/AnchorCenterTop/GroupTop";
                Assert.True(s.WaitFor(up + "/PanelMove/Items/0/1/BtnSelect", 5));
                Assert.Contains("LabelRuleName label=\"坚守法则\"", s.Run("dump " + up + "/PanelMove/Items/0/1"));
                s.Run("click " + up + "/PanelMove/Items/0/1/BtnSelect");
                Assert.Contains("LabelpExp label=\"经验：[09F709]400[-]/160\"", s.Run("dump " + up + "/PanelShow/AnchorCenter"));
                s.Run("click " + PublicScene + "/BottomBtnCenter");
                s.Game.Wait(2);

                // 400 experience: level 1 to 2 takes 160, 2 to 3 takes 240.
                JsonObject soul = role.Objs("souls").First(x => x.I("uid") == 101);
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
                JsonObject role = s.Server.State.RoleById(100001);
                EnterHome(s);
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop");
                s.Game.Wait(3);
                ClickTopButton(s, 3);
                string vip = "GameRoot/UIParent/HRSceneVip/PanelVip";
                Assert.True(s.WaitFor(vip + "/PanelList/Items/2/LabelName", 5));
                string shown = s.Run("dump " + vip);
                Assert.Contains("LabelVIPLevel label=\"VIP1\"", shown);
                Assert.Contains("LabelVIPExp label=\"100/300\"", shown);
                Assert.Contains("LabelText label=\"再充值200元宝即可成为VIP2\"", shown);
                Assert.Contains("LabelName label=\"月卡\"", shown);
                Assert.Contains("LabelName label=\"300元宝\"", shown);

                s.Run("click " + vip + "/PanelList/Items/1");
                s.Game.Wait(2);
                // The order is made, the payment goes to the device-less SDK: nothing is paid.
                JsonObject order = Assert.Single(role.Objs("orders"));
                Assert.Equal("unpaid", order.S("state"));
                Assert.Equal(60, order.I("gold"));
                Assert.Equal(500, role.I("gold"));
                Assert.Equal(1, HRLogicVip.GetInstance().GetVIPLevel());
            }
        }

        [Fact]
        public void TheRewardCentresRewardsAreAllClaimed()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = s.Server.State.RoleById(100001);
                EnterHome(s);
                s.Run("click " + MailGroup + "/BtnDayTask");
                string list = "GameRoot/UIParent/HRSceneRegistration/PanelRegistration/PanelList/Items";
                Assert.True(s.WaitFor(list + "/0/BtnSpritePanel/LabelName", 5));
                ClickTopButton(s, 1);
                s.Game.Wait(1);
                Assert.Contains("LabelName label=\"竞技场排名奖励\"", s.Run("dump " + list + "/0"));
                s.Run("click " + PublicScene + "/BottomBtnCenter");
                Assert.True(s.WaitFor(RewardList + "/24001", 5));
                s.Game.Wait(1);

                Assert.Empty(role.Arr("awards"));
                Assert.Equal(42000, role.I("silver"));
                Assert.Equal(6, PropNum(role, 20001));
                Assert.Contains("LabelSilver label=\"42000\"", s.Run("dump GameRoot/UIParent/HRSceneMainUI"));
            }
        }

        [Fact]
        public void ActivatingTheFirstDestinyLevelSpendsItsStarAndSilver()
        {
            using (GameSession s = new GameSession())
            {
                JsonObject role = Role(s, 36, 0);
                EnterHome(s);
                s.Run("click " + Home + "/BtnDestiny");
                string show = "GameRoot/UIParent/HRSceneDestiny/PanelDestiny/PanelShow";
                Assert.True(s.WaitFor(show + "/BtnActivateStar1", 5));
                Assert.Contains("LabelEctypeStarAmount label=\"[b]x5[/b]\"", s.Run("dump " + show));
                s.Run("click " + show + "/BtnActivateStar1");
                s.Game.Wait(3);

                Assert.Equal(2, role.I("destiny"));
                Assert.Equal(27000, role.I("silver"));
                string shown = s.Run("dump " + show);
                Assert.Contains("LabelEctypeStarAmount label=\"[b]x4[/b]\"", shown);
                Assert.Contains("LabelLife label=\"+100\"", shown);
            }
        }
    }
}
