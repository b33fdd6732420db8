/*
 * The static game tables are read through the client's table singletons, and exact values are
 * checked against the shipped database rows. GTXml.OpenDB must run first, because the HRXml
 * readers below take their rows from it. Each assertion pins one row or a derived list, so a
 * change to the shipped data shows up here as a failed value.
 */
using System.Collections.Generic;
using PublicClass;
using Xunit;

namespace Tests
{
    // The campaign, VIP and trial tower readers return the rows shipped in Assets/StreamingAssets/gamedata.sql.
    public class TableReadersTests
    {
        [Fact]
        public void DuplicateAndVipReadersReturnTheShippedRows()
        {
            GTXml.GetInstance().OpenDB(false);
            HRXmlDuplicate dup = HRXmlDuplicate.GetInstance();
            Assert.Equal("黄巾之乱", dup.GetDuplicateCommonUnlockInfoByDuplicateId(87000).Name);
            // An id with no row gives null rather than throwing.
            Assert.Null(dup.GetDuplicateCommonUnlockInfoByDuplicateId(87002));
            // Pass ids are compared as ordered lists, so both their order and their count must
            // match.
            Assert.Equal(new List<int> { 80001, 80002, 80003 }, dup.GetListPassDataByDuplicateId(87000));
            Assert.Equal(80006, dup.GetMaxPassDataIdByDuplicateId(87001));
            // The total of 9 stars is consistent with three passes at three stars each.
            Assert.Equal(9, dup.GetDuplicateAllStarByDuplicateId(87000));
            Assert.Equal(new List<int> { 20001, 21001 }, dup.GetDuplicatePassDataByPassId(80002).ListGoods);
            // Two location rows exist for pass 80001 at wave 1.
            Assert.Equal(2, dup.GetListDuplicatePassLocationDataWaveNum(80001, 1).Count);
            Assert.Equal(70103, dup.GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(80003, 3, 1).Location2);
            Assert.Equal(87001, dup.GetDuplicateEliteUnlockInfoById(88001).UnlockDuplicateId);
            Assert.Equal(3, dup.GetActivitesDuplicateDataByID(89001).ListMonsterInfo.Count);
            // Reverse lookup: every campaign whose drops include prop 20002, in ascending order.
            Assert.Equal(new List<int> { 87000, 87001 }, dup.GetListDuplicateIdByPropsId(20002));

            List<VipDic> vip = HRXmlVip.GetInstance().GetVipDic();
            Assert.Equal(10, vip.Count);
            Assert.Equal(200000, vip[9].LevelsExp);
            // The recharge labels are asserted separately from the ten VIP rows and come to 11
            // entries.
            Assert.Equal(11, HRXmlVip.GetInstance().GetReachargeLable().Count);
            Assert.Equal(3, HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(1).AllRankNum);
            Assert.Equal(24002, HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(100).DailyTasksGiftList[0].Goodsid);
            Assert.Equal(3600, HRXmlGiftPack.GetInstance().GetRwardDataeDicnums(7).Time);
            Assert.Equal(3, HRXmlFamousGeneral.GetInstance().GetPropertyByGeneralID(60001).Count);
            Assert.Equal(2, HRXmlNoviceGuide.GetInstance().GetNoviceGuideDataByEventId(1001).ListBaseData.Count);

            XmlTrialTowerData floor = HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(5);
            Assert.Equal("张角", floor.BossName);
            Assert.Equal(30, floor.JadeSoulRew);
            Assert.Equal(4, floor.Quality);
            // DicTrialTowerReward maps a goods id to its amount, so each floor-5 reward is looked
            // up by goods id.
            Assert.Equal(2, floor.DicTrialTowerReward[21001]);
            Assert.Equal(5000, floor.DicTrialTowerReward[24001]);
            Assert.Equal(5, floor.DicTrialTowerReward[22001]);
        }
    }
}
