using Xunit;

namespace Tests
{
    // The start boots the game against the server stand-in; typed commands reach the login
    // screen, the server choice and the home screen.
    public class StartTests
    {
        [Fact]
        public void TypedCommandsLogInAndReachTheHomeScreen()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.LogIn("tester01", "123456"));
                Assert.Contains("LabelAccount label=\"tester01\"", s.Run("dump " + GameSession.LoginMain));
                s.Run("click " + GameSession.LoginMain + "/BtnEnter");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMainUI", 20));
                s.Game.Wait(2);
                string top = s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop");
                Assert.Contains("LabelName label=\"赵子龙\"", top);
                Assert.Contains("LabelLevel label=\"12\"", top);
            }
        }

        [Fact]
        public void AWrongPasswordStaysOnTheAccountScreen()
        {
            using (GameSession s = new GameSession())
            {
                Assert.False(s.LogIn("tester01", "wrong"));
                Assert.NotNull(Player.GamePlayer.FindPath(GameSession.SetAccount + "/BtnLogin"));
            }
        }
    }
}
