using Player;
using Xunit;

namespace Tests
{
    // The test-server screen (HRSceneTestData).
    // The novice guide and the story dialogue run in AccountTests' new-role test.
    public class GuideTests
    {
        const string UI = "GameRoot/UIParent/";

        // Started with --modify-ip (the startup scene's mModifyIP), the test-server screen opens first with
        // the account server's address; an empty address keeps it, and Enter goes on to the usual start.
        [Fact]
        public void TheTestServerScreenComesFirstWhenTheAddressMayBeChanged()
        {
            using (GameSession s = new GameSession("--modify-ip"))
            {
                const string Panel = UI + "HRSceneTestData/PanelTestData";
                Assert.True(s.WaitFor(Panel + "/InputIP", 10));
                Assert.Contains("input=\"" + s.Server.AccountUrl + "\"", s.Run("dump " + Panel));
                Assert.Null(GamePlayer.FindPath(GameSession.SetAccount));
                s.Run("type " + Panel + "/InputIP ");
                s.Run("click " + Panel + "/BtnEnter");
                Assert.True(s.WaitFor(GameSession.SetAccount, 10));
                s.Game.Wait(1);
                Assert.True(s.LogIn("tester01", "123456"));
                Assert.Null(GamePlayer.FindPath(UI + "HRSceneTestData"));
            }
        }
    }
}
