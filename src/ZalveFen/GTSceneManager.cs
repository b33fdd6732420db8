/*
 * Opens, reuses and closes UI screens, each a GameObject carrying a GTScene component, in four
 * layers chosen by panel type. ShowScene and GotoScene first check level unlocks and server
 * permission. They then reuse an open scene of the same type or create and register a new one, and
 * queue a request naming the scenes to load and the scenes to destroy; GotoScene also queues every
 * open scene outside the network layer for destruction. Update, driven from outside, folds all
 * queued requests into the newest one and starts DelayShowScene on HRSceneManager. DelayShowScene
 * loads the scenes one by one with UI input off, then destroys the old ones and renumbers depths.
 * mLoadingSceneFlag keeps batches from overlapping, and each GroupSceneData keeps its scenes in
 * its own z range and its UIPanels in its own depth band.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZalveFen
{
    /// <summary>
    /// Reached through the lazily created object from GetInstance; the constructor is public, so an
    /// object made directly would have its own groups and its own queue.
    /// </summary>
    public class GTSceneManager
    {
        public static bool pSwitchResType = false;

        private static GTSceneManager mInstance = null;
        /// <summary>
        /// One group per layer. The scene group also takes any panel type not routed elsewhere, and
        /// the box group takes both PanelBox and PanelBoxNoEffect.
        /// </summary>
        private GroupSceneData mGroupPanelSceneData;
        private GroupSceneData mGroupPanelMainUIData;
        private GroupSceneData mGroupPanelBoxData;
        private GroupSceneData mGroupPanelNetworkData;

        /// <summary>
        /// Pending show requests in queue order. Update takes the last one and folds every other
        /// one into it, so the list is empty again once a batch starts.
        /// </summary>
        private List<SceneData> mListShowScene = new List<SceneData>();

        /// <summary>
        /// Set from the start of DelayShowScene to its end; while it is true, Update leaves the
        /// queue alone, so only one batch loads at a time.
        /// </summary>
        private bool mLoadingSceneFlag = false;

        /// <summary>
        /// UICamera of the main camera, found and cached by SetUICameraEventEnable.
        /// </summary>
        private UICamera mMainUICamera = null;

        public GTSceneManager()
        {
            mGroupPanelSceneData = new GroupSceneData(PANELTYPE.PanelScene);
            mGroupPanelMainUIData = new GroupSceneData(PANELTYPE.PanelMainUI);
            mGroupPanelBoxData = new GroupSceneData(PANELTYPE.PanelBox);
            mGroupPanelNetworkData = new GroupSceneData(PANELTYPE.PanelNetwork);
        }

        /// <summary>
        /// Z distance between two stacked scenes in a group. Group z bases are multiples of it (10
        /// × 150 = 1500 for the box group), and new objects start at twice it, 20, until AddScene
        /// places them.
        /// </summary>
        public static float pLayerSizeZ = 10.0f;
        /// <summary>
        /// Creates the manager on the first call and returns that same object afterwards.
        /// </summary>
        public static GTSceneManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new GTSceneManager();
            }
            return mInstance;
        }

        /// <summary>
        /// Starts the first screen the same way GotoScene does, so any open scenes outside the
        /// network group are queued for destruction; the returned scene is discarded.
        /// </summary>
        public void InitData(System.Type sceneType, PANELTYPE panelType)
        {
            GotoScene(sceneType, panelType);
        }

        /// <summary>
        /// Creates the scene's GameObject and adds the component. The object is named after the
        /// type's short Name, which is the key GetGTSceneByType matches, and tagged with the panel
        /// type's name, which the effect methods of GroupSceneData read. Returns null for a null
        /// type or when the component is not a GTScene; the object is not added to any group here.
        /// </summary>
        private GTScene LoadScene(System.Type sceneType, PANELTYPE panelType)
        {
            if (sceneType == null) return null;

            GameObject go = new GameObject(sceneType.Name);
            go.tag = panelType.ToString();
            // Only PanelScene objects go under the scene parent; every other panel type is placed
            // under the UI parent.
            if (panelType == PANELTYPE.PanelScene)
            {
                go.transform.parent = HRSceneManager.GetInstance().GetSceneParent();
            }
            else
            {
                go.transform.parent = HRSceneManager.GetInstance().GetUIParent();
            }
            // This positive z is temporary; AddScene replaces it with the group's next free slot.
            go.transform.localPosition = new Vector3(0, 0, pLayerSizeZ * 2);
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;

            // If the added component is not a GTScene the cast yields null, and the new object is
            // destroyed again below.
            GTScene ret = go.AddComponent(sceneType) as GTScene;

            if (ret == null)
            {
                MonoBehaviour.Destroy(go);
            }

            return ret;

        }

        /// <summary>
        /// Finds an open scene by comparing GameObject names with the type's short Name. It
        /// searches the scene, main UI, box and network groups in that order and returns the first
        /// match, or null. Because only the short name is compared, a same-named type from another
        /// namespace would match too. Entries Unity has already destroyed compare equal to null and
        /// are skipped.
        /// </summary>
        public GTScene GetGTSceneByType(System.Type sceneType)
        {
            if (mGroupPanelSceneData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelSceneData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelSceneData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null
                        && scene.gameObject.name == sceneType.Name)
                    {
                        return scene;
                    }
                }
            }

            if (mGroupPanelMainUIData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelMainUIData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelMainUIData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null
                        && scene.gameObject.name == sceneType.Name)
                    {
                        return scene;
                    }
                }
            }

            if (mGroupPanelBoxData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelBoxData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelBoxData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null
                        && scene.gameObject.name == sceneType.Name)
                    {
                        return scene;
                    }
                }
            }
            if (mGroupPanelNetworkData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelNetworkData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelNetworkData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null
                         && scene.gameObject.name == sceneType.Name)
                    {
                        return scene;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the live scenes of the scene, main UI and box groups, in that group order. The
        /// network group is not read, so GotoScene and DestoryAllOpenScene leave network scenes
        /// open.
        /// </summary>
        public List<GTScene> GetOpenSceneList(GTScene currentScene = null)
        {
            List<GTScene> ret = new List<GTScene>();
            if (mGroupPanelSceneData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelSceneData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelSceneData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null)
                    {
                        ret.Add(scene);
                    }
                }
            }

            if (mGroupPanelMainUIData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelMainUIData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelMainUIData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null)
                    {
                        ret.Add(scene);
                    }
                }
            }

            if (mGroupPanelBoxData.ListOpenScene.Count > 0)
            {
                for (int i = 0, max = mGroupPanelBoxData.ListOpenScene.Count; i < max; i++)
                {
                    GTScene scene = mGroupPanelBoxData.ListOpenScene[i];
                    if (scene != null && scene.gameObject != null)
                    {
                        ret.Add(scene);
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Runs the scene's OnDestroyBack callback and destroys it at once, outside any queued
        /// batch and without checking GetAllowDestoryFlag. The group list keeps the dead entry
        /// until the next ArrangeScene prunes it.
        /// </summary>
        public void DestoryScene(GTScene scene)
        {
            if (scene != null && scene.gameObject != null)
            {
                scene.OnDestroyBack();
                MonoBehaviour.Destroy(scene.gameObject);
            }
        }

        /// <summary>
        /// Immediately destroys every scene GetOpenSceneList returns, calling OnDestroyBack on each
        /// first. Unlike the batch path, it does not consult GetAllowDestoryFlag, and network
        /// scenes stay open.
        /// </summary>
        public void DestoryAllOpenScene()
        {
            List<GTScene> openScene = new List<GTScene>();
            openScene = GetOpenSceneList(null);
            for (int i = 0, max = openScene.Count; i < max; i++)
            {
                GTScene scene = openScene[i];
                if (scene != null && scene.gameObject != null)
                {
                    scene.OnDestroyBack();
                    MonoBehaviour.Destroy(scene.gameObject);
                }
            }
        }

        /// <summary>
        /// Convenience overloads that wrap one type into the list form of ShowScene; this one
        /// passes no destroy list and no repeat.
        /// </summary>
        public GTScene ShowScene(System.Type sceneType, PANELTYPE type)
        {
            return ShowScene(sceneType, type, null, false);
        }

        public GTScene ShowScene(System.Type sceneType, PANELTYPE type, bool allowRepeat)
        {
            return ShowScene(sceneType, type, null, allowRepeat);
        }

        /// <summary>
        /// The given scene is put into a new list, so it is closed only after the new scene has
        /// finished loading.
        /// </summary>
        public GTScene ShowScene(System.Type sceneType, GTScene destoryScene, PANELTYPE type)
        {
            List<GTScene> destoryListScene = new List<GTScene>();
            destoryListScene.Add(destoryScene);
            return ShowScene(sceneType, type, destoryListScene, false);
        }

        /// <summary>
        /// Returns the first element of the list form, which is null when the request was refused
        /// or the scene could not be created. The destroyListScene passed in is stored in the
        /// queued request as the same list object and can later be changed in place by
        /// KeepFromQueuedDestroy and Update.
        /// </summary>
        public GTScene ShowScene(System.Type sceneType, PANELTYPE type, List<GTScene> destoryListScene, bool allowRepeat)
        {
            List<System.Type> listType = new List<System.Type>();
            List<PANELTYPE> listPanelType = new List<PANELTYPE>();

            listType.Add(sceneType);
            listPanelType.Add(type);

            List<GTScene> ret = ShowScene(listType, listPanelType, destoryListScene, allowRepeat);

            if (ret != null && ret.Count > 0)
            {
                return ret[0];
            }

            return null;
        }

        /// <summary>
        /// listPanelType is read with the same index as listType, so it needs at least as many
        /// entries. Every type is checked for unlock before anything is created, so one locked type
        /// refuses the whole request with null; a refused server check does the same. New scenes
        /// are created and registered at once but only loaded later, through Update. The returned
        /// list can hold null for a type that could not be created.
        /// </summary>
        public List<GTScene> ShowScene(System.Collections.Generic.List<System.Type> listType, System.Collections.Generic.List<PANELTYPE> listPanelType, List<GTScene> destoryListScene = null, bool allowRepeat = false)
        {
            List<GTScene> ret = new List<GTScene>();

            for (int i = 0; i < listType.Count; i++)
            {
                System.Type sceneType = listType[i];

                if (JudgeMoudleIfUnlock(sceneType) == false)
                {
                    return null;
                }
            }

            if (HRServerManager.GetInstance().JudgeAllowExchangeScene() == false)
            {
                return null;
            }

            if (listType != null && listType.Count > 0)
            {
                List<GTScene> listCreateNewScene = new List<GTScene>();
                for (int i = 0; i < listType.Count; i++)
                {
                    System.Type sceneType = listType[i];
                    PANELTYPE type = listPanelType[i];
                    GTScene scene = null;
                    // With allowRepeat true, a second instance of an open type is created;
                    // GetGTSceneByType then returns whichever instance it meets first.
                    if (allowRepeat == false)
                    {
                        scene = GetGTSceneByType(sceneType);
                        // An already open scene is reused instead of loaded again. It is taken out
                        // of this and every queued destroy list so that no pending request closes it.
                        if (scene != null)
                        {
                            ret.Add(scene);
                            if (destoryListScene != null && destoryListScene.Contains(scene))
                            {
                                destoryListScene.Remove(scene);
                            }
                            KeepFromQueuedDestroy(scene);
                            continue;
                        }
                    }
                    // The new scene joins its group right away, so a second request in the same
                    // frame finds it through GetGTSceneByType even though it has not loaded yet.
                    scene = LoadScene(sceneType, type);
                    if (scene != null)
                    {
                        if (type == PANELTYPE.PanelMainUI)
                        {
                            mGroupPanelMainUIData.AddScene(scene);
                        }
                        else if (type == PANELTYPE.PanelBox || type == PANELTYPE.PanelBoxNoEffect)
                        {
                            mGroupPanelBoxData.AddScene(scene);
                        }
                        else if (type == PANELTYPE.PanelNetwork)
                        {
                            mGroupPanelNetworkData.AddScene(scene);
                        }
                        else
                        {
                            mGroupPanelSceneData.AddScene(scene);
                        }
                    }
                    // A failed creation still puts null into both lists; the later loops skip null
                    // entries.
                    ret.Add(scene);
                    listCreateNewScene.Add(scene);
                }
                // Reused scenes are left out of the queued request because they are already
                // loaded. The request is queued even when every scene was reused, so its destroy
                // list is still carried out.
                AddSceneToListShowScene(listCreateNewScene, destoryListScene, false);
            }

            return ret;
        }

        /// <summary>Takes a reused scene out of every queued request's destroy list, so no pending request closes it.</summary>
        private void KeepFromQueuedDestroy(GTScene scene)
        {
            // Only requests still waiting in mListShowScene are touched; a batch that
            // DelayShowScene is already running was taken off the queue and keeps its own destroy
            // list.
            for (int k = 0; k < mListShowScene.Count; k++)
            {
                if (mListShowScene[k] != null && mListShowScene[k].DestoryListScene != null)
                {
                    mListShowScene[k].DestoryListScene.Remove(scene);
                }
            }
        }

        /// <summary>
        /// The lists are stored by reference, not copied. Any caller can queue its own batch here,
        /// and Update handles it like the others.
        /// </summary>
        public void AddSceneToListShowScene(List<GTScene> listScene, List<GTScene> destoryListScene, bool isGotoScene)
        {
            mListShowScene.Add(new SceneData(listScene, destoryListScene, isGotoScene));
        }

        /// <summary>
        /// True while a DelayShowScene batch is running.
        /// </summary>
        public bool GetLoadingSceneFlag()
        {
            return mLoadingSceneFlag;
        }

        /// <summary>
        /// This class is not a MonoBehaviour, so this must be called regularly from outside;
        /// nothing queued by ShowScene or GotoScene loads until it runs. A null request at the end
        /// is removed on its own, and the rest wait for the next call.
        /// </summary>
        public void Update()
        {
            if (mLoadingSceneFlag == false)
            {
                int sceneListCount = mListShowScene.Count;
                if (sceneListCount > 0)
                {
                    // Take the newest request. Earlier queued requests are folded into it, so all their scenes load in one batch.
                    SceneData data = mListShowScene[sceneListCount - 1];
                    if (data == null)
                    {
                        mListShowScene.RemoveAt(sceneListCount - 1);
                    }
                    else
                    {
                        if (data.DestoryListScene == null)
                        {
                            // A request queued with a null destroy list gets an empty one, so the
                            // merge below can add to it.
                            data.DestoryListScene = new List<GTScene>();
                        }
                        // Every queued request is dropped, but its destroy list and the scenes it
                        // created are merged into the newest request. This way scenes that earlier requests meant to close are
                        // still destroyed. A scene the newest request shows is never added, so it
                        // is not destroyed right after loading.
                        for (int i = sceneListCount - 1; i >= 0; i--)
                        {
                            SceneData oldData = mListShowScene[i];
                            if (oldData != null && oldData.DestoryListScene != null && oldData.DestoryListScene.Count > 0)
                            {
                                for (int j = 0; j < oldData.DestoryListScene.Count; j++)
                                {
                                    GTScene oldScene = oldData.DestoryListScene[j];
                                    // The newest request's own entries are already present, so its
                                    // own pass adds nothing. data.ListScene grows as older lists
                                    // are merged in, so any scene a newer request shows is kept
                                    // out of the destroy list.
                                    if (oldScene != null && !data.DestoryListScene.Contains(oldScene) && !data.ListScene.Contains(oldScene))
                                    {
                                        data.DestoryListScene.Add(oldScene);
                                    }
                                }
                            }
                            // Inserting at index 0 while walking each older list backwards keeps
                            // that list's order, and older requests are handled later, so their
                            // scenes end up first. Example: queued A {s1, s2}, B {s3}, newest C
                            // {s4}: after B the list is {s3, s4}, after A it is {s1, s2, s3, s4}.
                            if (i < sceneListCount - 1 && oldData != null && oldData.ListScene != null)
                            {
                                for (int j = oldData.ListScene.Count - 1; j >= 0; j--)
                                {
                                    GTScene newScene = oldData.ListScene[j];
                                    // A scene that a newer request scheduled for destruction is
                                    // not loaded at all; it is still destroyed with the batch.
                                    if (newScene != null && !data.ListScene.Contains(newScene) && !data.DestoryListScene.Contains(newScene))
                                    {
                                        data.ListScene.Insert(0, newScene);
                                    }
                                }
                            }
                            // Removing at i while counting down leaves the lower indices valid;
                            // after the loop the queue is empty.
                            mListShowScene.RemoveAt(i);
                        }

                        // StartCoroutine runs DelayShowScene up to its first yield before it
                        // returns, so mLoadingSceneFlag is already true and another Update in the
                        // same frame starts no second batch. IsGotoScene comes from the newest
                        // request only.
                        HRSceneManager.GetInstance().StartCoroutine(DelayShowScene(data.ListScene, data.DestoryListScene, data.IsGotoScene));
                    }
                }
            }
        }

        /// <summary>
        /// Loads the scenes one after another, each time waiting for its LoadSceneAsync coroutine,
        /// while UI camera events are off. The old scenes are destroyed only after every new one
        /// has loaded, so they stay in place during the loading.
        /// </summary>
        private IEnumerator DelayShowScene(List<GTScene> listScene, List<GTScene> destoryListScene, bool isGotoScene)
        {
            mLoadingSceneFlag = true;
            SetUICameraEventEnable(false);

            int modify = 0;// 0：未处理 1：控制主城UI摄像机切换 2：显示背景图片
            if (listScene != null && listScene.Count > 0)
            {
                for (int i = 0; i < listScene.Count; i++)
                {
                    GTScene scene = listScene[i];
                    if (scene != null)
                    {
                        yield return HRSceneManager.GetInstance().StartCoroutine(scene.LoadSceneAsync());

                        // When both HRSceneMainUI and HRSceneLoginBg are in one batch, whichever
                        // loads later decides the camera handling below.
                        if (scene.gameObject.name == typeof(HRSceneMainUI).Name)
                        {
                            modify = 1;
                        }
                        else if (scene.gameObject.name == typeof(HRSceneLoginBg).Name)
                        {
                            modify = 2;
                        }
                    }
                }
            }

            // The second-page flag is used once: when it is set it is cleared and the main camera
            // is moved to the second-page position; otherwise the camera returns to zero.
            if (modify == 1)
            {
                if (HRLogicMainUI.GetInstance().GetSecondPage())
                {
                    // 控制摄像机切换
                    HRLogicMainUI.GetInstance().SetSecondPage(false);
                    HRSceneManager.GetInstance().GetMainCamera().transform.localPosition = new Vector3(760, 0, 0);
                }
                else
                {
                    // 回归到第一屏
                    HRSceneManager.GetInstance().GetMainCamera().transform.localPosition = Vector3.zero;
                }
            }
            else if (modify == 2)
            {
                // 回归到第一屏
                HRSceneManager.GetInstance().GetMainCamera().transform.localPosition = Vector3.zero;
            }

            // Destruction and the depth refresh come after all loads, because RefreshSceneDepth
            // only places the panels of scenes whose GetLoadOverFlag is set.
            HRSceneManager.GetInstance().ResetScreenPosition();
            DestoryOldSceneAndInitNewScene(destoryListScene, isGotoScene);
            // GotoScene turned camera modification off before creating its scene; it is turned
            // back on only when a batch marked as goto finishes, and only then are unused assets
            // released.
            if (isGotoScene)
            {
                HRSceneManager.GetInstance().SetAllowModifyCameraPosition(true);
                HRSceneManager.GetInstance().ReleaseUnUsedAssets();
            }
                            
            // Input and the loading flag are restored last, so the next queued batch can start on
            // a later Update.
            SetUICameraEventEnable(true);
            mLoadingSceneFlag = false;
        }
        
        /// <summary>
        /// Queued scenes whose GetAllowDestoryFlag is false stay open. OnDestroyBack runs before
        /// each Destroy. All four groups are refreshed afterwards, not only those that changed.
        /// </summary>
        private void DestoryOldSceneAndInitNewScene(List<GTScene> destoryListScene, bool isAll)
        {
            if (destoryListScene != null)
            {
                for (int i = 0, max = destoryListScene.Count; i < max; i++)
                {
                    GTScene scene = destoryListScene[i];
                    if (scene != null && scene.gameObject != null && scene.GetAllowDestoryFlag())
                    {
                        scene.OnDestroyBack();
                        MonoBehaviour.Destroy(scene.gameObject);
                    }
                }
            }

            // Each group does work here only while it has scenes waiting for depth assignment.
            mGroupPanelMainUIData.RefreshSceneDepth();
            mGroupPanelBoxData.RefreshSceneDepth();
            mGroupPanelNetworkData.RefreshSceneDepth();
            mGroupPanelSceneData.RefreshSceneDepth();

            // 刷新主界面
            HRSceneManager.GetInstance().RefreshMainUIData();
        }

        /// <summary>
        /// Switches to a new main screen. Unlike ShowScene, every open scene outside the network
        /// group is queued for destruction, to happen once the new scene has loaded.
        /// </summary>
        public GTScene GotoScene(System.Type sceneType, PANELTYPE type)
        {
            return GotoScene(sceneType, type, false);
        }

        public GTScene GotoScene(System.Type sceneType, PANELTYPE type, bool allowRepeat)
        {
            GTScene ret = null;
            if (JudgeMoudleIfUnlock(sceneType) == false)
            {
                return ret;
            }

            if (HRServerManager.GetInstance().JudgeAllowExchangeScene() == false)
            {
                return ret;
            }


            // If the type is already open, nothing is closed: the existing scene is returned and
            // taken out of pending destroy lists.
            if (allowRepeat == false)
            {
                ret = GetGTSceneByType(sceneType);
                if (ret != null)
                {
                    KeepFromQueuedDestroy(ret);
                    return ret;
                }
            }
            // Turned off before loading and turned on again by DelayShowScene when this goto batch
            // finishes.
            HRSceneManager.GetInstance().SetAllowModifyCameraPosition(false);

            ret = LoadScene(sceneType, type);
            if (ret != null)
            {
                // The open list is taken before the new scene joins its group, so the new scene is
                // not in its own destroy list. Scenes registered by earlier, still queued
                // ShowScene calls are included; the merge in Update then skips loading them and
                // destroys them with the batch.
                List<GTScene> destoryListScene = GetOpenSceneList(null);

                if (type == PANELTYPE.PanelMainUI)
                {
                    mGroupPanelMainUIData.AddScene(ret);
                }
                else if (type == PANELTYPE.PanelBox || type == PANELTYPE.PanelBoxNoEffect)
                {
                    mGroupPanelBoxData.AddScene(ret);
                }
                else if (type == PANELTYPE.PanelNetwork)
                {
                    mGroupPanelNetworkData.AddScene(ret);
                }
                else
                {
                    mGroupPanelSceneData.AddScene(ret);
                }

                List<GTScene> listCreateNewScene = new List<GTScene>();
                listCreateNewScene.Add(ret);
                AddSceneToListShowScene(listCreateNewScene, destoryListScene, true);
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Looks up the UICamera on the main camera once and caches it. If no camera or component
        /// is found yet, the call does nothing, and the lookup is tried again on the next call.
        /// </summary>
        public void SetUICameraEventEnable(bool enable)
        {
            if (mMainUICamera == null)
            {
                Camera mainUICamera = HRSceneManager.GetInstance().GetMainCamera();
                if (mainUICamera != null)
                {
                    mMainUICamera = mainUICamera.gameObject.GetComponent<UICamera>();
                }
            }

            if (mMainUICamera != null)
            {
                mMainUICamera.SetEventEnable(enable);
            }
        }

        /// <summary>
        /// Must be run as a coroutine. Blocks UI events for the given number of seconds through the
        /// cached camera; if none has been cached yet, it only waits.
        /// </summary>
        public IEnumerator DelayAllowClick(float delay)
        {
            if (mMainUICamera != null)
            {
                mMainUICamera.SetEventEnable(false);
            }

            yield return new WaitForSeconds(delay);
            if (mMainUICamera != null)
            {
                mMainUICamera.SetEventEnable(true);
            }
        }

        /// <summary>
        /// Compares the main role's level with a fixed minimum per scene type, matched by exact
        /// type equality. On a miss it hides the waiting scene, shows a localized warning and
        /// returns false. Any type not listed, HRSceneVip included, passes. Example: at level 15
        /// HRSceneArena (14) opens, while HRSceneRefinFurnace (16) is refused.
        /// </summary>
        public bool JudgeMoudleIfUnlock(System.Type sceneType)
        {
            // The level is read before any type check, so the main role data must be present even
            // for types without a minimum.
            int level = HRLogicRole.GetInstance().GetMainRoleData().Level;
            if (sceneType == typeof(HRSceneIndiana))
            {
                if (level < 10)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    // Some warnings fill the level into a localized template; others show a fixed
                    // localized text.
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIActivityLevelDetail10"), "10"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneArena))
            {
                if (level < 14)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIActivityLevelDetail14"), "14"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneRefinFurnace))
            {
                if (level < 16)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickRefiningFurnace"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneMysteryShop))
            {
                if (level < 16)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickMysteryShop"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneFamousGeneral))
            {
                if (level < 18)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickImmortals"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneDestiny))
            {
                if (level < 22)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickHarlingen"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneTrialTower))
            {
                if (level < 28)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIActivityLevelDetail28"), "28"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneWordBoss))
            {
                if (level < 27)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    // This template is filled by replacing the literal {0} instead of using
                    // string.Format, so other braces in the text are left as they are.
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIActivityLevelDetail27").Replace("{0}", "27"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneContest))
            {
                if (level < 30)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIActivityLevelDetail30"), "30"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneDailyTasks))
            {
                if (level < 31)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickEveryDay"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneAstrologyForum))
            {
                if (level < 35)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickTreasureHunt"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneSoulClifford))
            {
                if (level < 35)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickSermon"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneShop))
            {
                if (level < 5)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickShop"));
                    return false;
                }
            }
            else if (sceneType == typeof(HRSceneVip))
            {
               
            }

            return true;
        }

        /// <summary>
        /// Tracks the open scenes of one layer. Scene z positions are spaced pLayerSizeZ apart
        /// above pLayerSizeZ × MaxDepthBase, and UIPanel depths are numbered upward from
        /// MaxDepthBase + 1. A positive z marks a scene that has been added but has no panel depths
        /// yet; RefreshSceneDepth flips it to negative once that is done.
        /// </summary>
        public class GroupSceneData
        {
            public PANELTYPE SceneType;
            /// <summary>
            /// Kept sorted by absolute z by ArrangeScene; since each new scene gets the next slot,
            /// this is also the order in which they were added.
            /// </summary>
            public List<GTScene> ListOpenScene = new List<GTScene>();
            /// <summary>
            /// Every panel this group has numbered; ArrangePanleDepth compacts these before new
            /// panels are placed above them.
            /// </summary>
            private List<UIPanel> mListOpenPanel = new List<UIPanel>();
            /// <summary>
            /// Highest panel depth in use after the last refresh; the next scene's panels are
            /// numbered above it.
            /// </summary>
            private int MaxDepth = 0;
            private int MaxDepthBase = 0;
            public static int MaxDepthLimit = 300;

            private bool mModify = false;
            /// <summary>
            /// Scenes added but not yet handled by RefreshSceneDepth, for example because they had
            /// not finished loading.
            /// </summary>
            private List<GTScene> mTempScene = new List<GTScene>();
            /// <summary>
            /// Leaves SceneType at its default and MaxDepthBase at 0.
            /// </summary>
            public GroupSceneData()
            {
            }

            /// <summary>
            /// Bases are 50 for PanelScene and any unlisted type, 100 for main UI, 150 for both box
            /// types and 250 for network. With pLayerSizeZ at 10, the z ranges start at 500, 1000,
            /// 1500 and 2500.
            /// </summary>
            public GroupSceneData(PANELTYPE type)
            {
                SceneType = type;
                if (SceneType == PANELTYPE.PanelNetwork)
                {
                    MaxDepthBase = 250;

                }
                else if (SceneType == PANELTYPE.PanelBox || SceneType == PANELTYPE.PanelBoxNoEffect)
                {
                    MaxDepthBase = 150;

                }
                else if (SceneType == PANELTYPE.PanelMainUI)
                {
                    MaxDepthBase = 100;
                }
                else
                {
                    MaxDepthBase = 50;
                }
            }

            /// <summary>
            /// ArrangeScene re-spaces the existing scenes and returns the last slot it used, and
            /// the new scene takes the next one. Example: an empty box group returns 1500 and the
            /// scene gets z 1510; with one scene already at -1510 it returns 1510 and the new one
            /// gets 1520. The positive z keeps the scene pending until RefreshSceneDepth.
            /// </summary>
            public void AddScene(GTScene scene)
            {
                if (scene != null && scene.gameObject != null)
                {
                    float z = ArrangeScene() + GTSceneManager.pLayerSizeZ;
                    scene.transform.localPosition = new Vector3(scene.transform.localPosition.x, scene.transform.localPosition.y, z);
                    mTempScene.Add(scene);
                    ListOpenScene.Add(scene);
                    mModify = true;
                }
                
            }

            /// <summary>
            /// First compacts the depths of panels already placed, then gives each pending, loaded
            /// scene a block of depths above them. Inside a scene, panels are sorted by their own
            /// depth and renumbered one after another, with equal depths sharing a number: depths
            /// 0, 0, 3 after MaxDepth 152 become 153, 153, 154. Scenes not yet loaded stay in
            /// mTempScene and mModify stays true, so a later refresh picks them up.
            /// </summary>
            public void RefreshSceneDepth()
            {
                if (mModify)
                {
                    MaxDepth = ArrangePanleDepth();
                    List<int> removeIndexList = new List<int>();
                    for (int i = 0, max = mTempScene.Count; i < max; i++)
                    {
                        GTScene scene = mTempScene[i];
                        if (scene != null && scene.transform != null)
                        {
                            // The z > 0 test picks out scenes that AddScene marked as pending.
                            if (scene.transform.localPosition.z > 0 && scene.GetLoadOverFlag())
                            {
                                // Inactive panels are included, so they get depths too.
                                UIPanel[] panels = scene.gameObject.GetComponentsInChildren<UIPanel>(true);
                                if (panels != null && panels.Length > 0)
                                {
                                    List<UIPanel> sortPanel = new List<UIPanel>();
                                    for (int j = 0, max2 = panels.Length; j < max2; j++)
                                    {
                                        sortPanel.Add(panels[j]);
                                    }
                                    sortPanel.Sort(delegate(UIPanel a, UIPanel b)
                                    {
                                        return a.depth.CompareTo(b.depth);
                                    });
                                    int cacheOldDepth = -1000000;
                                    for (int j = 0, max2 = sortPanel.Count; j < max2; j++)
                                    {
                                        if (sortPanel[j].depth != cacheOldDepth)
                                        {
                                            cacheOldDepth = sortPanel[j].depth;
                                            MaxDepth += 1;
                                        }
                                        sortPanel[j].depth = MaxDepth;
                                        mListOpenPanel.Add(sortPanel[j]);

                                        // Fading, like the slide below, depends on the GameObject
                                        // tag being exactly PanelBox, so scenes tagged
                                        // PanelBoxNoEffect get neither.
                                        AddPanelBoxAlphaEffect(scene, sortPanel[j]);
                                    }
                                }
                                // The negative z marks the scene as done; ArrangeScene keeps this
                                // sign when it re-spaces.
                                scene.transform.localPosition = new Vector3(scene.transform.localPosition.x, scene.transform.localPosition.y, (-1.0f) * scene.transform.localPosition.z);
                                removeIndexList.Add(i);
                                // Called after the flip, so the slide tween ends at the negative z
                                // position.
                                AddPanelBoxPosEffect(scene);
                                AddSceneAnchorPosEffect(scene);
                            }
                        }
                    }

                    // Indices were collected in ascending order; removing the highest first keeps
                    // the remaining ones valid.
                    for (int i = removeIndexList.Count - 1; i >= 0; i--)
                    {
                        int removeIndex = removeIndexList[i];
                        if (removeIndex >= 0 && removeIndex < mTempScene.Count)
                        {
                            mTempScene.RemoveAt(removeIndex);
                        }
                    }

                    if (mTempScene.Count <= 0)
                    {
                        mModify = false;
                    }

                }
            }

            /// <summary>
            /// Only for scenes tagged PanelScene or PanelMainUI. Each bottom-anchored UIAnchor is
            /// moved 100 units down and each top-anchored one 100 units up, then sprung back to its
            /// current position with strength 10; anchors on other sides stay where they are.
            /// </summary>
            private void AddSceneAnchorPosEffect(GTScene scene)
            {
                if (scene != null)
                {
                    if (scene.gameObject.tag.Equals(PANELTYPE.PanelScene.ToString()) ||
                        scene.gameObject.tag.Equals(PANELTYPE.PanelMainUI.ToString()))
                    {
                        UIAnchor[] anchors = scene.gameObject.GetComponentsInChildren<UIAnchor>(true);
                        if (anchors != null && anchors.Length > 0)
                        {
                            for (int i = 0, max = anchors.Length; i < max; i++)
                            {
                                UIAnchor anchor = anchors[i];
                                bool addEffect = false;
                                Vector3 tempFrom = anchor.gameObject.transform.localPosition;
                                Vector3 tempTo = anchor.gameObject.transform.localPosition;
                                if (anchor.side == UIAnchor.Side.Bottom)
                                {
                                    addEffect = true;
                                    tempFrom = anchor.gameObject.transform.localPosition + new Vector3(0.0f, -100, 0.0f);
                                }
                                else if (anchor.side == UIAnchor.Side.Top)
                                {
                                    addEffect = true;
                                    tempFrom = anchor.gameObject.transform.localPosition + new Vector3(0.0f, 100, 0.0f);
                                }

                                if (addEffect)
                                {
                                    anchor.gameObject.transform.localPosition = tempFrom;
                                    SpringPosition.Begin(anchor.gameObject, tempTo, 10);
                                }
                            }
                        }
                    }

                }
            }

            /// <summary>
            /// Only for PanelBox-tagged scenes. The scene starts 100 units lower and tweens up to
            /// its place over 0.2 seconds after a 0.1 second delay, then calls the scene's
            /// PlayFinishEffect.
            /// </summary>
            private void AddPanelBoxPosEffect(GTScene scene)
            {
                if (scene != null && scene.gameObject.tag.Equals(PANELTYPE.PanelBox.ToString()))
                {
                    Vector3 tempFrom = scene.gameObject.transform.localPosition - new Vector3(0.0f, 100, 0.0f);
                    Vector3 tempTo = scene.gameObject.transform.localPosition;
                    scene.gameObject.transform.localPosition = tempFrom;
                    TweenPosition tween = TweenPosition.Begin(scene.gameObject, 0.2f, tempTo);
                    if (tween != null)
                    {
                        tween.from = tempFrom;
                        tween.to = tempTo;
                        tween.style = UITweener.Style.Once;
                        tween.delay = 0.1f;
                        tween.AddOnFinished(scene.PlayFinishEffect);
                    }
                }
            }

            /// <summary>
            /// Fades the panel from 0 to its previous alpha, with the same 0.2 second duration and
            /// 0.1 second delay as the slide, so the fade and the slide run together.
            /// </summary>
            private void AddPanelBoxAlphaEffect(GTScene scene, UIPanel panel)
            {
                if (panel != null && scene.gameObject.tag.Equals(PANELTYPE.PanelBox.ToString()))
                {
                    float tempFrom = 0.0f;
                    float tempTo = panel.alpha;
                    panel.alpha = tempFrom;
                    PTweenPanelAlpha tween = PTweenPanelAlpha.Begin(panel.gameObject, 0.2f, tempTo);
                    if (tween != null)
                    {
                        tween.from = tempFrom;
                        tween.to = tempTo;
                        tween.style = UITweener.Style.Once;
                        tween.delay = 0.1f;
                    }
                }
            }

            /// <summary>
            /// Drops destroyed panels, sorts the rest by absolute depth and renumbers them from
            /// MaxDepthBase + 1 upward, keeping ties together and each panel's sign. Example: base
            /// 150 with depths 153, 153, 160, -170 gives 151, 151, 152, -153, and 153 is returned.
            /// With no panels it returns the base itself.
            /// </summary>
            private int ArrangePanleDepth()
            {
                int ret = MaxDepthBase;
                if (mListOpenPanel != null && mListOpenPanel.Count > 0)
                {
                    for (int i = mListOpenPanel.Count - 1; i >= 0; i--)
                    {
                        UIPanel panel = mListOpenPanel[i];
                        if (panel == null)
                        {
                            mListOpenPanel.RemoveAt(i);
                        }
                    }

                    if (mListOpenPanel.Count > 0)
                    {
                        // 按深度排序
                        mListOpenPanel.Sort(delegate(UIPanel a, UIPanel b)
                        {
                            return Mathf.Abs(a.depth).CompareTo(Mathf.Abs(b.depth));
                        });


                        int cacheOldDepth = -1000000;

                        for (int i = 0; i < mListOpenPanel.Count; i++)
                        {
                            UIPanel panel = mListOpenPanel[i];
                            if (panel != null)
                            {
                                if (panel.depth != cacheOldDepth)
                                {
                                    cacheOldDepth = panel.depth;
                                    ret += 1;
                                }
                                // A depth of exactly 0 falls into the negative branch and becomes
                                // -ret.
                                if (panel.depth > 0)
                                {
                                    panel.depth = 1 * ret;
                                }
                                else
                                {
                                    panel.depth = (-1) * ret;
                                }
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Removes destroyed scenes, sorts the rest by absolute z and gives them consecutive
            /// slots pLayerSizeZ apart above pLayerSizeZ × MaxDepthBase, keeping each z's sign. It
            /// returns the last slot used, or the base alone for an empty group, so AddScene can
            /// stack the next scene on top.
            /// </summary>
            public float ArrangeScene()
            {
                float ret = GTSceneManager.pLayerSizeZ * MaxDepthBase;
                if (ListOpenScene != null && ListOpenScene.Count > 0)
                {
                    for (int i = ListOpenScene.Count - 1; i >= 0; i--)
                    {
                        GTScene scene = ListOpenScene[i];
                        if (scene == null)
                        {
                            ListOpenScene.RemoveAt(i);
                        }
                    }

                    if (ListOpenScene.Count > 0)
                    {
                        ListOpenScene.Sort(delegate(GTScene a, GTScene b)
                        {
                            Vector3 temp = a.gameObject.transform.localPosition;
                            return Mathf.Abs(temp.z).CompareTo(Mathf.Abs(b.gameObject.transform.localPosition.z));
                        });

                        for (int i = 0; i < ListOpenScene.Count; i++)
                        {
                            GTScene scene = ListOpenScene[i];
                            if (scene.transform != null)
                            {

                                ret += GTSceneManager.pLayerSizeZ;
                                if (scene.transform.localPosition.z > 0)
                                {
                                    scene.transform.localPosition = new Vector3(scene.transform.localPosition.x, scene.transform.localPosition.y, 1.0f * ret);
                                }
                                else
                                {
                                    scene.transform.localPosition = new Vector3(scene.transform.localPosition.x, scene.transform.localPosition.y, (-1.0f) * ret);
                                }
                            }
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// One queued request: the scenes to load, the scenes to destroy afterwards, and whether it
        /// came from GotoScene. The three-argument constructor keeps the given lists themselves, so
        /// changes made through the request show up in the caller's lists and the other way round;
        /// either list may be null.
        /// </summary>
        public class SceneData
        {
            public List<GTScene> ListScene;
            public List<GTScene> DestoryListScene;
            public bool IsGotoScene;
            public SceneData()
            {
                ListScene = new List<GTScene>();
                DestoryListScene = new List<GTScene>();
                IsGotoScene = false;
            }

            public SceneData(List<GTScene> listScene, List<GTScene> destoryListScene, bool isGotoScene)
            {
                ListScene = new List<GTScene>();
                DestoryListScene = new List<GTScene>();
                ListScene = listScene;
                DestoryListScene = destoryListScene;
                IsGotoScene = isGotoScene;
            }

        }
    }
}
