/*
 * Drives the running game through a GameSession to check the home screen, settings, the gift-code
 * panel, daily sign-in, level-up and the online reward. Each test works in the same order: it
 * edits the server's role record, enters the home screen, then clicks and dumps scene objects by
 * path and compares the dumped labels. The asserts read both the server state (s.Role,
 * s.Server.State) and the client's logic singletons, so a change to either side shows up here.
 * WaitForText and RowOf are the shared helpers for polling a dump and for finding a list row by
 * its label.
 */
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The home screen, settings and notices, the prompts.
    public class HomeTests
    {
        /// <summary>
        /// Scene paths as the session's dump and click commands address them; Top holds the name,
        /// level and money labels and the role-tips button.
        /// </summary>
        const string Top = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorTop/MoveTopGroup";
        /// <summary>
        /// SideButtons holds the setting, day-task and reward icons that several tests click.
        /// </summary>
        const string SideButtons = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/GroupMail/MoveGroupMail";
        const string Setting = "GameRoot/UIParent/HRSceneSetting/PanelSetting";

        /// <summary>Runs frames until the dump of path holds text (for at most seconds); returns the last dump.</summary>
        static string WaitForText(GameSession s, string path, string text, float seconds)
        {
            // The first dump is taken before any wait, so text that is already shown returns
            // without running a frame.
            string dump = s.Run("dump " + path);
            // Polls every quarter second, so seconds = 25 allows at most 100 waits; when the text
            // never appears, the last dump is still returned and becomes the failure message of
            // the caller's Assert.Contains.
            for (float waited = 0; waited < seconds && !dump.Contains(text); waited += 0.25f)
            {
                s.Game.Wait(0.25f);
                dump = s.Run("dump " + path);
            }
            return dump;
        }

        [Fact]
        public void TheHomeScreenShowsTheRolesLevelNameAndMoney()
        {
            using (GameSession s = new GameSession())
            {
                // Every open-server gift claimed, level gifts left: only the level reward icon shows.
                s.Role["openGifts"] = new JsonArray(1, 2, 3, 4, 5, 6, 7);
                // EnterHome(1) logs in role 1 with the openGifts edit above already in place,
                // because the role is changed before login.
                Assert.True(s.EnterHome(1));
                string side = s.Run("dump " + SideButtons);
                // The dump is passed as the assert message, so a failure shows which icons were
                // present.
                Assert.True(side.Contains("/BtnLevelReward") && !side.Contains("/BtnServerReward"), side);
                string top = s.Run("dump " + Top);
                Assert.Contains("LabelName label=\"赵子龙\"", top);
                Assert.Contains("LabelLevel label=\"12\"", top);
                Assert.Contains("LabelSilver label=\"32000\"", top);
                Assert.Contains("LabelGold label=\"500\"", top);
                Assert.Contains("LabelVIP label=\"[b]0\"", top);

                // The role's details: the next level's experience comes from the level table.
                s.Run("click " + Top + "/BtnMainRoleTips");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMainUIRoleTips/PanelMainUIRoleDataTips/SpritePanel", 15));
                string tips = s.Run("dump GameRoot/UIParent/HRSceneMainUIRoleTips");
                // 350 is the current experience and 16900 is the level 12 to 13 requirement, the
                // same threshold the level-up test depends on.
                Assert.Contains("LabelExpNum label=\"350/16900\"", tips);
                Assert.Contains("LabelPhy label=\"体力：60/100\"", tips);

                // The broadcast line scrolls the stand-in's announcement (polled every 15 s).
                const string Line = "LabelBroadcast label=\"系统公告：桃园结义服今晚20:00开启群雄逐鹿活动\"";
                // 25 seconds covers one 15-second poll plus the time the line takes to appear in
                // the scroll.
                Assert.Contains(Line, WaitForText(s, Top + "/GroupBroadcast", Line, 25));
            }
        }

        [Fact]
        public void MusicTurnedOffInTheSettingsStaysOffAfterARestart()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome(1));
                s.Run("click " + SideButtons + "/BtnSetting");
                // The music button is only dumped after the panel has built its first row;
                // otherwise the label is missing.
                Assert.True(s.WaitFor(Setting + "/PanelMove1/Items/0/BtnMusic", 15));
                // Music starts on, so the click below is what turns it off.
                Assert.Contains("BtnMusic/Label label=\"开\"", s.Run("dump " + Setting + "/PanelMove1/Items/0"));
                // The shared frame shows the three tabs; the first opens the system list.
                string frame = s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene");
                Assert.Contains("GroupPublicScene/TopButton label=\"系统\"", frame);
                Assert.Contains("GroupPublicScene/TopButton(Clone) label=\"公告\"", frame);
                // Run reports its outcome as text; "clicked" means the tab took the click, while a
                // disabled control yields "not clickable", as in the online reward test.
                Assert.StartsWith("clicked", s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/TopButton"));
                // Gives the tab switch time to rebuild the list before the music button is
                // clicked.
                s.Game.Wait(0.5f);
                s.Run("click " + Setting + "/PanelMove1/Items/0/BtnMusic");
                Assert.Contains("BtnMusic/Label label=\"关\"", s.Run("dump " + Setting + "/PanelMove1/Items/0"));
                // A volume of 0 proves the setting reaches the AudioSource at once, not only the
                // label.
                Assert.Equal(0f, Player.GamePlayer.FindPath("HRMusicManager/Music").GetComponent<AudioSource>().volume);

                // The game starts again on the same device: the saved account logs in by itself
                // (a new process has HRSceneLoginBg's first-start flag set).
                typeof(HRSceneLoginBg).GetField("mFirstAutoLoginFlag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
                // Booting again only logs in automatically because the static flag was set just
                // before this call.
                s.Game.Boot(s.Server.AccountUrl);
                Assert.True(s.WaitFor(GameSession.LoginMain + "/BtnAccount/LabelAccount", 20));
                // The system announcement opens over the server choice; its button closes it.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneNotice/PanelNotice", 15));
                s.Game.Wait(1);
                s.Run("click GameRoot/UIParent/HRSceneNotice/PanelNotice/BtnEnter");
                s.Game.Wait(1);
                // Null means the notice scene object was destroyed, not just hidden.
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneNotice"));
                // BtnEnter enters the chosen server with the account that logged in by itself.
                s.Run("click " + GameSession.LoginMain + "/BtnEnter");
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneHome/PanelHome", 20));
                s.Game.Wait(1);
                s.Run("click " + SideButtons + "/BtnSetting");
                Assert.True(s.WaitFor(Setting + "/PanelMove1/Items/0/BtnMusic", 15));
                string row = s.Run("dump " + Setting + "/PanelMove1/Items");
                Assert.Contains("BtnMusic/Label label=\"关\"", row);
                Assert.Contains("BtnVoices/Label label=\"开\"", row);
                // After the restart the saved setting is applied to the AudioSource again, while
                // the voices setting stays on.
                Assert.Equal(0f, Player.GamePlayer.FindPath("HRMusicManager/Music").GetComponent<AudioSource>().volume);
            }
        }
        [Fact]
        public void AWrongGiftCodeIsRefusedAndTheWarningShown()
        {
            const string Gift = "GameRoot/UIParent/HRSceneGiftExchange/PanelGiftExchange";
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome(1));
                s.Run("click " + SideButtons + "/BtnSetting");
                Assert.True(s.WaitFor(Setting + "/PanelMove1/Items/2/BtnGiftExchange", 15));
                s.Run("click " + Setting + "/PanelMove1/Items/2/BtnGiftExchange");
                Assert.True(s.WaitFor(Gift + "/InputExcahgne", 15));
                s.Run("click " + Gift + "/BtnExchange");
                // The empty code is refused straight away, so the warning is checked without
                // waiting.
                Assert.Contains("PanelWarming(Clone) label=\"兑换码不能为空\"", s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                s.Run("type " + Gift + "/InputExcahgne WRONGCODE");
                s.Run("click " + Gift + "/BtnExchange");
                // The wrong code is refused only after a round trip, so the warning is polled for
                // up to 10 seconds.
                string shown = WaitForText(s, "GameRoot/UIParent", "PanelWarming(Clone) label=\"兑换码无效\"", 10);
                Assert.Contains("PanelWarming(Clone) label=\"兑换码无效\"", shown);
                // The input keeps the typed code after it is refused.
                Assert.Contains("input=\"WRONGCODE\"", shown);
            }
        }
        [Fact]
        public void SigningInClaimsTheNextDayOnce()
        {
            const string Items = "GameRoot/UIParent/HRSceneRegistration/PanelRegistration/PanelList/Items";
            using (GameSession s = new GameSession())
            {
                // tester02 (level 20) has signed 5 days, not today.
                Assert.True(s.EnterHome("tester02", "654321"));
                // This overload logs in by account and password, so the home panel is awaited
                // here.
                Assert.True(s.WaitFor("GameRoot/SceneParent/HRSceneHome/PanelHome", 15));
                s.Game.Wait(1);
                s.Run("click " + SideButtons + "/BtnDayTask");
                Assert.True(s.WaitFor(Items + "/0/BtnSpritePanel", 15));
                // RowOf reads the rows' labels, so the list gets time to fill before the dump.
                s.Game.Wait(1.5f);
                string row = RowOf(s.Run("dump " + Items), "签到第6天");
                Assert.NotNull(row);
                s.Run("click " + Items + "/" + row + "/BtnSpritePanel");
                Assert.Contains("PanelWarming(Clone) label=\"领取成功\"", WaitForText(s, "GameRoot/UIParent", "PanelWarming(Clone) label=\"领取成功\"", 10));
                // The server's record for role 100002 moves from 5 signed days to 6.
                Assert.Equal(6, s.Server.State.RoleById(100002).I("signDays"));

                // Signed: day 6 is no longer offered among the rows to claim.
                s.Game.Wait(2);
                string after = RowOf(s.Run("dump " + Items), "签到第6天");
                Assert.NotNull(after);
                // The day-6 label is still listed but at another row index, so the claimed day has
                // moved within the list.
                Assert.NotEqual(row, after);
            }
        }

        [Fact]
        public void ExperienceFromAFightRaisesTheLevelAndTheLevelUpShowsOverTheSettlement()
        {
            // Stage 80003 in the chapter opened by item 111/87000.
            const string Pass = "GameRoot/UIParent/HRSceneNormalDuplicatePass/PanelDuplicatePass/PanelList/Items/80003";
            const string Up = "GameRoot/UIParent/HRSceneRoleUpLevel/PanelRoleUpLevel2";
            using (GameSession s = new GameSession())
            {
                // Level 12 to 13 takes 16900; the stage gives 60.
                JsonObject role = s.Role;
                // Set before login: 16850 plus the stage's 60 is 16910, which passes 16900 and
                // leaves 10, the values asserted below.
                role["exp"] = 16850;
                Assert.True(s.EnterHome(1));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneNormalDuplicate/PanelOrdinaryDuplicate/PanelList/Items/111/87000", 10));
                s.Run("click GameRoot/UIParent/HRSceneNormalDuplicate/PanelOrdinaryDuplicate/PanelList/Items/111/87000");
                Assert.True(s.WaitFor(Pass, 10));
                s.Game.Wait(1);
                s.Run("click " + Pass);
                // The hero in slot 2 shows that the line-up screen has loaded; BottomBtnCenter
                // then starts the fight.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneEmbattle/PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation2/60001", 10));
                s.Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene/BottomBtnCenter");
                // 120 seconds leaves time for the whole fight to play out before the level-up
                // panel appears.
                Assert.True(s.WaitFor(Up + "/BtnEnter", 120));
                string shown = s.Run("dump " + Up);
                Assert.Contains("LabelLevelOld label=\"Lv.12\"", shown);
                Assert.Contains("LabelLevelNew label=\"Lv.13\"", shown);
                Assert.Contains("LabelRewardNum2 label=\"13000\"", shown);
                Assert.Equal(13, role.I("level"));
                Assert.Equal(10, role.I("exp"));
                // 13500 is the 500 gold seen on the home screen plus the 13000 reward shown on the
                // panel.
                Assert.Equal(13500, role.I("gold"));

                // Its button, once the show has played, closes it and lets the settlement go on.
                s.Game.Wait(3.5f);
                // The button only works once the show has played, hence the wait above it.
                s.Run("click " + Up + "/BtnEnter");
                s.Game.Wait(0.5f);
                Assert.NotNull(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneCombatSettlementCopy/PanelCombatSettlementCopy/GroupShow/BtnOK"));
                Assert.Null(Player.GamePlayer.FindPath("GameRoot/UIParent/HRSceneRoleUpLevel"));
                // The client's role data agrees with the server's: level 13 with 10 experience
                // left over.
                Assert.Equal(13, HRLogicRole.GetInstance().GetMainRoleData().Level);
                Assert.Equal(10, HRLogicRole.GetInstance().GetMainRoleData().Exp);
            }
        }

        [Fact]
        public void TheOnlineRewardIsClaimedOnceItsWaitIsOverAndTheNextWaitStarts()
        {
            const string Items = "GameRoot/UIParent/HRSceneRegistration/PanelRegistration/PanelList/Items";
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome(1));
                // Online for ten minutes: the first gift's five are over.
                JsonObject role = s.Role;
                // Set after login on the live record the server reads, so lastLogin lies ten
                // minutes back and the first five-minute wait is already over.
                role["lastLogin"] = System.DateTime.Now.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss");
                s.Run("click " + SideButtons + "/BtnDayTask");
                Assert.True(s.WaitFor(Items + "/0/BtnSpritePanel", 15));
                s.Game.Wait(1);
                string row = RowOf(s.Run("dump " + Items), "在线奖励");
                Assert.NotNull(row);
                s.Run("click " + Items + "/" + row + "/BtnSpritePanel");
                Assert.Contains("PanelWarming(Clone) label=\"领取成功\"", WaitForText(s, "GameRoot/UIParent", "PanelWarming(Clone) label=\"领取成功\"", 10));
                Assert.Equal(1, role.I("onlineClaimed"));
                // Silver goes from 32000 to 34000, so this gift gives 2000.
                Assert.Equal(34000, role.I("silver"));
                // The client's countdown restarts at 300 seconds, the next five-minute wait.
                Assert.Equal(300, HRLogicGiftPack.GetInstance().GetLessTime());

                // The second gift waits its five minutes from the claim: not offered.
                s.Game.Wait(1);
                row = RowOf(s.Run("dump " + Items), "在线奖励");
                // The row is looked up again in a fresh dump; its button now refuses the click,
                // and onlineClaimed stays at 1.
                Assert.StartsWith("not clickable", s.Run("click " + Items + "/" + row + "/BtnSpritePanel"));
                Assert.Equal(1, role.I("onlineClaimed"));
            }
        }

        /// <summary>The row (its index name) whose LabelName shows text, in a dump of the list.</summary>
        static string RowOf(string dump, string text)
        {
            // Dump lines are separated by '\n', one object per line.
            foreach (string line in dump.Split('\n'))
            {
                // Only the LabelName under a row's BtnSpritePanel counts, and the first row that
                // matches is returned.
                if (line.EndsWith("/BtnSpritePanel/LabelName label=\"" + text + "\""))
                {
                    string[] parts = line.Split('/');
                    // In ".../Items/3/BtnSpritePanel/LabelName label=..." the last part is the
                    // label, then BtnSpritePanel, so the third part from the end is the row index
                    // "3".
                    return parts[parts.Length - 3];
                }
            }
            // Null means no row shows the text; callers assert NotNull on it.
            return null;
        }
    }
}
