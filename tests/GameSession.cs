using System;
using System.Text.Json.Nodes;
using GameServer;
using Player;
using UnityEngine;

namespace Tests
{
    /// <summary>The server stand-in and the game, driven by the start's typed commands.</summary>
    public sealed class GameSession : IDisposable
    {
        public const string SetAccount = "GameRoot/UIParent/HRSceneLoginSetAccount/PanelSetAccount";
        public const string LoginMain = "GameRoot/UIParent/HRSceneLoginMain/PanelLoginMain/Anchor";

        public readonly GameServerHost Server;
        public readonly GamePlayer Game = new GamePlayer();

        /// <summary>options are the start's, as on its command line (--download, --modify-ip, --active-code).</summary>
        public GameSession(params string[] options)
        {
            // A new player: no saved account or settings.
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
            Server = GameServerHost.Start(0, 0, null);
            Server.Logger = null;
            Game.Boot(Server.AccountUrl, options);
        }

        public string Run(string command)
        {
            return Game.Execute(command);
        }

        /// <summary>Runs frames until the object at path is there and active, for at most seconds.</summary>
        public bool WaitFor(string path, float seconds)
        {
            for (float waited = 0; waited < seconds; waited += 0.25f)
            {
                GameObject go = GamePlayer.FindPath(path);
                if (go != null && go.activeInHierarchy)
                {
                    return true;
                }
                Game.Wait(0.25f);
            }
            return false;
        }

        /// <summary>Logs in from the account screen and waits for the server choice.</summary>
        public bool LogIn(string account, string password)
        {
            if (!WaitFor(SetAccount, 20))
            {
                return false;
            }
            // The screen takes no click until it has loaded, which may come after its panel shows.
            Game.Wait(1);
            Run("type " + SetAccount + "/InputAccount " + account);
            Run("type " + SetAccount + "/InputPassword " + password);
            Run("click " + SetAccount + "/BtnLogin");
            bool shown = WaitFor(LoginMain + "/BtnAccount/LabelAccount", 10);
            Game.Wait(1);
            return shown;
        }

        /// <summary>Logs in, enters the server and waits for the home screen.</summary>
        public bool EnterHome(string account, string password)
        {
            if (!LogIn(account, password))
            {
                return false;
            }
            Run("click " + LoginMain + "/BtnEnter");
            return WaitFor("GameRoot/UIParent/HRSceneMainUI", 20);
        }

        /// <summary>The seed's tester01 role as the server stand-in holds it.</summary>
        public JsonObject Role => Server.State.RoleById(100001);

        /// <summary>Enters tester01's home, waits for the home screen, then settle seconds for its loading to end.</summary>
        public bool EnterHome(float settle)
        {
            bool shown = EnterHome("tester01", "123456") && WaitFor("GameRoot/SceneParent/HRSceneHome/PanelHome", 15);
            Game.Wait(settle);
            return shown;
        }

        /// <summary>tester01, raised to level, enters home and opens the activity list's row.</summary>
        public bool OpenActivity(int level, int row)
        {
            const string Items = "GameRoot/UIParent/HRSceneActivity/PanelActivity/PanelMove/Items/";
            Role["level"] = level;
            bool home = EnterHome("tester01", "123456");
            Game.Wait(1);
            Run("click GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnActivity");
            bool listed = home && WaitFor(Items + row + "/BtnActivity", 5);
            Run("click " + Items + row + "/BtnActivity");
            return listed;
        }

        /// <summary>Enters tester01's home and opens the bag from its equipment building; its rows are named
        /// after the prop's uid (4: the seed's copper box).</summary>
        public bool OpenBag()
        {
            const string Building = "GameRoot/SceneParent/HRSceneHome/PanelHome/PanelButtonGroup/DragBGGroup/GroupBuild/BtnEquipment";
            bool home = EnterHome("tester01", "123456") && WaitFor(Building, 5);
            Run("click " + Building);
            return home && WaitFor("GameRoot/UIParent/HRSceneBag/UI/PanelMilitaryGeneral1/GroupBag/PanelView/Items/4/GoodDatas/LabelNum", 5);
        }

        public void Dispose()
        {
            Game.Execute("quit");
            Game.Wait(0);
            EngineLoop.Reset();
            Server.Dispose();
        }
    }
}
