using System.IO;
using Xunit;

namespace Tests
{
    // The start boots the game against the server stand-in; what comes before the login screen.
    public class StartTests
    {
        // Started with --download (the startup scene's download flag), a first start (no GTGamePackage.xml
        // yet) asks the file server for the pack, offers its download and unzips it (DotNetZip) before the login.
        [Fact]
        public void AFirstStartDownloadsTheResourcePackAndUnzipsIt()
        {
            using (GameSession s = new GameSession("--download"))
            {
                const string Text = "GameRoot/SceneParent/HRSceneLoadResource/PanelLoadResource/GroupText";
                Assert.True(s.WaitFor(Text + "/BtnEnter", 10));
                Assert.Contains("LabelText label=\"需要下载0.216KB更新资源\"", s.Run("dump " + Text));
                Assert.Null(Player.GamePlayer.FindPath(GameSession.SetAccount));
                s.Run("click " + Text + "/BtnEnter");
                Assert.True(s.WaitFor(GameSession.SetAccount, 10));
                string dir = (string)typeof(HRServerManager).Assembly.GetType("ABResource").GetMethod("GetExternalAssetPath").Invoke(null, null);
                Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "Res", "version.txt")));
                Assert.Contains("downloaded=\"true\"", File.ReadAllText(Path.Combine(dir, "GTGamePackage.xml")));
            }
        }

        // Started with --active-code (the startup scene's mSetActiveCode), the login waits for an activation
        // code; the stand-in refuses every code, so the box stays and the account screen never comes.
        [Fact]
        public void AnActivationCodeIsAskedForAndARefusedOneKeepsTheLoginShut()
        {
            using (GameSession s = new GameSession("--active-code"))
            {
                const string Box = "GameRoot/UIParent/HRSceneLoginActiveCode/PanelActiveCode";
                Assert.True(s.WaitFor(Box + "/InputCode", 15));
                s.Run("type " + Box + "/InputCode ABC123");
                s.Run("click " + Box + "/BtnEnter");
                s.Game.Wait(2);
                Assert.Contains("PanelWarming(Clone) label=\"激活码无效\"", s.Run("dump GameRoot/UIParent"));
                Assert.NotNull(Player.GamePlayer.FindPath(Box + "/BtnEnter"));
                Assert.Null(Player.GamePlayer.FindPath(GameSession.SetAccount));
            }
        }

        // A client older than the server's lowest version gets the forced-update prompt, which comes
        // back after each click: there is no way on to the login.
        [Fact]
        public void AnOldVersionIsHeldAtTheForcedUpdatePrompt()
        {
            using (GameSession s = new GameSession())
            {
                const string Prompt = "GameRoot/UIParent/HRScenePrompt/PanelPromptText";
                lock (s.Server.State.Sync)
                {
                    s.Server.State.Root["version"]["min"] = "1.1.0";
                }
                Assert.True(s.WaitFor(Prompt + "/SpritePanelText/LabelText", 15));
                Assert.Contains("LabelText label=\"发现新版本，请更新后进入游戏\"", s.Run("dump " + Prompt));
                s.Run("click " + Prompt + "/BtnEnter");
                s.Game.Wait(1);
                Assert.True(s.WaitFor(Prompt + "/SpritePanelText/LabelText", 2));
                Assert.Null(Player.GamePlayer.FindPath(GameSession.SetAccount));
            }
        }
    }
}
