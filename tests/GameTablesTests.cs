using PublicClass;
using Xunit;

namespace Tests
{
    // The shipped tables (Assets/StreamingAssets/gamedata.sql) load through GTXml and are read by the real readers.
    public class GameTablesTests
    {
        [Fact]
        public void TrialTowerFloorComesFromTheShippedDatabase()
        {
            GTXml.GetInstance().OpenDB(false);
            XmlTrialTowerData floor = HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(5);
            Assert.Equal(1005, floor.TrialTowerId);
            Assert.Equal("张角", floor.BossName);
            Assert.Equal("1", floor.PassCond);
            Assert.Equal(2500, floor.SliverRew);
            Assert.Equal(30, floor.JadeSoulRew);
            Assert.Equal(4, floor.Quality);
            Assert.Equal(2, floor.DicTrialTowerReward[21001]);
            Assert.Equal(5000, floor.DicTrialTowerReward[24001]);
            Assert.Equal(5, floor.DicTrialTowerReward[22001]);
            Assert.Equal(5, HRXmlTrialTower.GetInstance().GetTrialTowerData().Count);
            Assert.Equal("剩余血量不低于", HRXmlTrialTower.GetInstance().GetPassdContentById("2"));
        }
    }
}
