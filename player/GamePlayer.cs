// The start: does the host's part. It builds what the startup scene holds, runs the Unity
// stand-in's frames, and carries out typed commands (click, drag, hold, type, dump, wait, quit).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public class GamePlayer
    {
        const float FrameSeconds = 1f / 30f;

        readonly Stopwatch mClock = Stopwatch.StartNew();
        double mLastFrame;
        Camera mCamera;

        public bool Quit { get; private set; }

        /// <summary>
        /// Builds the startup scene: a root holding HRServerManager, the HRSceneManager object and
        /// its siblings UIParent, SceneParent, CameraRig and PanelFlash; the Camera sits two levels
        /// below the rig (CameraRig/CameraMount/Camera), whose Rigidbody the line-up screen removes.
        /// accountUrl, when given, points the account server (set by HRServerManager.InitServerType)
        /// at this machine. The options set the scene's switches on HRServerManager: --download
        /// (mDownloadAssetBundleFlag, the resource pack), --modify-ip (mModifyIP, the test-server
        /// screen) and --active-code (mSetActiveCode, the activation code).
        /// </summary>
        public void Boot(string accountUrl, params string[] options)
        {
            EngineLoop.Reset();
            GameObject root = new GameObject("GameRoot");
            GameObject server = new GameObject("HRServerManager");
            server.transform.parent = root.transform;
            HRServerManager manager = server.AddComponent<HRServerManager>();
            manager.mDownloadAssetBundleFlag = Array.IndexOf(options, "--download") >= 0;
            manager.mModifyIP = Array.IndexOf(options, "--modify-ip") >= 0;
            manager.mSetActiveCode = Array.IndexOf(options, "--active-code") >= 0;
            if (!string.IsNullOrEmpty(accountUrl))
            {
                TpNetSpace.TpNetPublic.PHPLinkAccount = accountUrl;
            }
            // The game's log (LogManager) goes to the console, as a player built with logging would print it.
            LogManager.flag = true;
            new GameObject("UIParent").transform.parent = root.transform;
            new GameObject("SceneParent").transform.parent = root.transform;
            GameObject rig = new GameObject("CameraRig");
            rig.transform.parent = root.transform;
            rig.AddComponent<Rigidbody>();
            new GameObject("CameraMount").transform.parent = rig.transform;
            GameObject camera = new GameObject("Camera");
            camera.transform.parent = rig.transform.GetChild(0);
            mCamera = camera.AddComponent<Camera>();
            GameObject flash = new GameObject("PanelFlash");
            flash.transform.parent = root.transform;
            flash.AddComponent<UIPanel>();
            GameObject scene = new GameObject("HRSceneManager");
            scene.transform.parent = root.transform;
            scene.AddComponent<HRSceneManager>();
            mLastFrame = mClock.Elapsed.TotalSeconds;
        }

        /// <summary>Runs frames, paced by the clock, for the given seconds.</summary>
        public void Wait(float seconds)
        {
            double end = mClock.Elapsed.TotalSeconds + seconds;
            do
            {
                Frame();
            }
            while (!Quit && mClock.Elapsed.TotalSeconds < end);
        }

        public void Frame()
        {
            double now = mClock.Elapsed.TotalSeconds;
            double wait = mLastFrame + FrameSeconds - now;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
                now = mClock.Elapsed.TotalSeconds;
            }
            EngineLoop.RunFrame((float)Math.Min(now - mLastFrame, 0.25));
            mLastFrame = now;
            if (EngineLoop.QuitRequested)
            {
                Quit = true;
            }
        }

        /// <summary>Carries out one typed command and returns what it prints.</summary>
        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return string.Empty;
            }
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : null;
            switch (parts[0])
            {
                case "click":
                    {
                        GameObject go = FindClickTarget(arg);
                        if (go == null)
                        {
                            return "no object " + arg;
                        }
                        WireMissingButton(go);
                        return UICamera.Click(go) ? "clicked " + arg : "not clickable " + arg;
                    }
                case "drag":
                    {
                        // A finger down on FROM, moved over the screen to TO and lifted there; the
                        // screen points are where the camera shows the two objects.
                        GameObject from = FindClickTarget(arg);
                        GameObject to = parts.Length > 2 ? FindClickTarget(parts[2]) : null;
                        if (from == null || to == null)
                        {
                            return "no object " + (from == null ? arg : parts.Length > 2 ? parts[2] : "TO");
                        }
                        bool dragged = UICamera.Drag(from, mCamera.WorldToScreenPoint(from.transform.position),
                            mCamera.WorldToScreenPoint(to.transform.position), to, 5, Frame);
                        return dragged ? "dragged " + arg + " to " + parts[2] : "not draggable " + arg;
                    }
                case "hold":
                    {
                        // A finger down on PATH, held there while frames run for the seconds and lifted:
                        // press and release as NGUI delivers them, as drag does without moving.
                        GameObject go = FindClickTarget(arg);
                        float seconds;
                        if (parts.Length < 3 || !float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        {
                            return "usage: hold PATH SECONDS";
                        }
                        if (go == null)
                        {
                            return "no object " + arg;
                        }
                        Vector3 at = mCamera.WorldToScreenPoint(go.transform.position);
                        return UICamera.Drag(go, at, at, null, 0, () => Wait(seconds)) ? "held " + arg : "not holdable " + arg;
                    }
                case "type":
                    {
                        GameObject go = FindPath(arg);
                        UIInput input = go == null ? null : go.GetComponent<UIInput>();
                        if (input == null)
                        {
                            return "no input " + arg;
                        }
                        input.value = parts.Length > 2 ? parts[2] : string.Empty;
                        input.Submit();
                        return "typed " + arg;
                    }
                case "dump":
                    return Dump(arg);
                case "wait":
                    {
                        float seconds;
                        if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        {
                            return "usage: wait SECONDS";
                        }
                        Wait(seconds);
                        return string.Empty;
                    }
                case "quit":
                    Quit = true;
                    Application.Quit();
                    return string.Empty;
                default:
                    return "commands: click PATH | drag FROM TO | hold PATH SECONDS | type PATH TEXT | dump [PATH] | wait SECONDS | quit";
            }
        }

        static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    roots.Add(t.gameObject);
                }
            }
            return roots;
        }

        /// <summary>
        /// A button of a screen whose prefab is a blank placeholder did not exist when the screen
        /// gave each "Btn" collider of its prefab its click handler (GTScene's load), so it is
        /// given that handler now, as the prefab would have had it.
        /// </summary>
        static void WireMissingButton(GameObject go)
        {
            if (!go.isPlaceholder || !go.name.StartsWith("Btn") || go.GetComponents<UIEventListener>().Length > 0)
            {
                return;
            }
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                GTScene[] scenes = t.gameObject.GetComponents<GTScene>();
                if (scenes.Length > 0)
                {
                    UIEventListener.Get(go).onClick = scenes[0].ClickUIButton;
                    return;
                }
            }
        }

        /// <summary>The object at a slash path from a root object, e.g. GameRoot/UIParent/X or
        /// .../Tabs/TopButton(Clone)[1] for the second of that name; null
        /// when it isn't there (nothing is made on the way).</summary>
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject root in Roots())
            {
                if (root.name != names[0])
                {
                    continue;
                }
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    // "Name[2]" is the third of the children that share the name.
                    string name = names[i];
                    int index = 0;
                    int bracket = name.LastIndexOf('[');
                    if (bracket > 0 && name.EndsWith("]") && int.TryParse(name.Substring(bracket + 1, name.Length - bracket - 2), out index))
                    {
                        name = name.Substring(0, bracket);
                    }
                    Transform next = null;
                    for (int c = 0; c < t.childCount && next == null; c++)
                    {
                        if (t.GetChild(c).name == name && index-- == 0)
                        {
                            next = t.GetChild(c);
                        }
                    }
                    t = next;
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The object to click: below a screen whose prefab is a blank placeholder, a widget the
        /// screen's code hasn't looked up yet is made on the spot, as the prefab would hold it.
        /// </summary>
        static GameObject FindClickTarget(string path)
        {
            GameObject go = FindPath(path);
            if (go != null || string.IsNullOrEmpty(path))
            {
                return go;
            }
            string[] names = path.Trim('/').Split('/');
            for (int i = names.Length - 1; i > 0; i--)
            {
                GameObject above = FindPath(string.Join("/", names, 0, i));
                if (above != null)
                {
                    if (!above.isPlaceholder)
                    {
                        return null;
                    }
                    Transform made = above.transform.Find(string.Join("/", names, i, names.Length - i));
                    return made == null ? null : made.gameObject;
                }
            }
            return null;
        }

        /// <summary>The active objects under path (all roots when none) with each label's text,
        /// sprite name and input value.</summary>
        public static string Dump(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in Roots())
                {
                    DumpObject(sb, root.transform, root.name);
                }
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null)
                {
                    return "no object " + path;
                }
                DumpObject(sb, go.transform, path.Trim('/'));
            }
            return sb.ToString().TrimEnd('\n');
        }

        // Looks a component up without making one on a placeholder object.
        static T First<T>(Transform t) where T : Component
        {
            T[] found = t.gameObject.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        static void DumpObject(StringBuilder sb, Transform t, string path)
        {
            if (!t.gameObject.activeSelf || t.name == "(placeholder)")
            {
                return;
            }
            sb.Append(path);
            UILabel label = First<UILabel>(t);
            if (label != null)
            {
                sb.Append(" label=\"").Append(label.text).Append('"');
            }
            UISprite sprite = First<UISprite>(t);
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                sb.Append(" sprite=").Append(sprite.spriteName);
            }
            UIInput input = First<UIInput>(t);
            if (input != null)
            {
                sb.Append(" input=\"").Append(input.value).Append('"');
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                DumpObject(sb, child, path + "/" + child.name);
            }
        }
    }
}
