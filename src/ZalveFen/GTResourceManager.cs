using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZalveFen
{/// <summary>
    /// 资源统一从这里加载
    /// </summary>
    public class GTResourceManager
    {
        #region 资源加载
        /// <summary>
        ///  已加载资源哈希表
        /// </summary>
        private static Dictionary<string, UnityEngine.Object> mCachedObject = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// 资源管理器锁
        /// </summary>
        private static bool mLock = false;

        /// <summary>
        /// 最后一次加载时间
        /// </summary>
        private static float mLastLoadTime = 0f;

        /// <summary>
        /// 动画播放加速系数（容许50%）
        /// </summary>
        protected static float mAnimSpeedUpFactor = 1f;

        /// <summary>
        /// 调试日志（true：开/false：关）
        /// </summary>
        private static bool mDebugLogSwitch = false;
        /// <summary>
        /// No code in this class assigns the factor after its initial value of 1, so callers get 1
        /// unless a subclass changes it.
        /// </summary>
        public static float GetAnimSpeedUpFactor() { return mAnimSpeedUpFactor; }
        /// <summary>
        /// Flips the flag that gates the verbose Debug.Log output of the bundle loader,
        /// UnloadAssetBundle and the atlas and effect loaders. Two calls restore the previous
        /// state.
        /// </summary>
        public static void ExchangeDebugLogSwitch()
        {
            mDebugLogSwitch = !mDebugLogSwitch;
        }

        /// <summary>
        /// 资源加载开关（true：使用AB加载/false：本地加载）
        /// </summary>
        private static bool mAssetLoadFromBundleSwitch = false;

        /// <summary>
        /// 切换资源加载开关
        /// </summary>
        /// <param name="loadFromBundle"></param>
        public static void SetAssetLoadFromBundleSwitch(bool loadFromBundle)
        {
            // Only ResourcesLoadAsyncAssetBundle reads this switch. ResourcesLoadResources, and so
            // CreateUIGameObjectAsync, always load through Resources.Load whatever its value.
            mAssetLoadFromBundleSwitch = loadFromBundle;
        }

        /// <summary>
        /// 获取资源加载开关
        /// </summary>
        /// <returns>Y：使用Bundle资源加载/N：使用本地资源加载</returns>
        public static bool GetAssetLoadFromBundleSwitch()
        {
            // True means the next ResourcesLoadAsync goes through WWW and the bundle cache; false
            // means it loads from the editor asset path and skips the cache.
            return mAssetLoadFromBundleSwitch;
        }

        /// <summary>
        ///  已Resources加载资源哈希表
        /// </summary>
        private static Dictionary<string, UnityEngine.Object> mCachedResourcesObject = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Loads synchronously through Resources and memoizes the result by the full name,
        /// extension included, in a cache separate from the bundle cache. Nothing in this class
        /// removes entries from this cache.
        /// </summary>
        public static void ResourcesLoadResources(ObjectHolder holder, string name, System.Type type)
        {
            // Name is set before the cache check, so the holder carries the name even when the
            // object comes from the cache.
            holder.Name = name;
            //先检查该对象是否已经存在,存在就直接返回
            if (mCachedResourcesObject.ContainsKey(name))
            {
                UnityEngine.Object obj;
                mCachedResourcesObject.TryGetValue(name, out obj);
                holder.obj = obj;
                return;
            }
            //修改路径
            string pathRelative = string.Format("Res/{0}", name.Substring(0,name.LastIndexOf('.')));
            holder.obj = Resources.Load(pathRelative, type);
            // The result is cached even when Resources.Load returns null. A missing asset
            // therefore keeps coming back as null from the cache branch and is not looked up
            // again.
            mCachedResourcesObject.Add(name, holder.obj);
        }
        /// <summary>
        /// Wraps the synchronous load in a coroutine: the object is already set before the first
        /// yield, and the null check and error log run one step later.
        /// </summary>
        private static IEnumerator ResourcesLoadAsyncResources(ObjectHolder holder, string name, System.Type type, List<string> dependencies)
        {
            ResourcesLoadResources(holder, name, type);
            yield return 1;
            if (holder.obj == null)
            {
                Debug.LogError(string.Format("ResourcesLoad Null/Name={0}", name));
            }
        }




        /// <summary>
        /// Convenience overload that passes a null scene, so labels and sprites are rebound but not
        /// registered with any scene.
        /// </summary>
        public static IEnumerator CreateUIGameObjectAsync(GameObjectHolder holder, string assetBundleName, bool cacheResource, Transform parent, bool relevance)
        {
            // Runs the full overload as a nested coroutine, so the caller's yield waits until the
            // instance is created and, if requested, rebound.
            yield return HRSceneManager.GetInstance().StartCoroutine(CreateUIGameObjectAsync(holder, assetBundleName, cacheResource, parent, relevance, null));
        }
        /// <summary>
        /// Loads the prefab through the Resources path, so cacheResource and the bundle switch have
        /// no effect here. When the prefab is missing, holder.obj is left untouched and no error is
        /// raised beyond the log in ResourcesLoadAsyncResources.
        /// </summary>
        public static IEnumerator CreateUIGameObjectAsync(GameObjectHolder holder, string assetBundleName, bool cacheResource, Transform parent, bool relevance, GTScene scene)
        {
            ObjectHolder objHolder = new ObjectHolder();
            // The prefab itself stays in the Resources cache; only the instance is handed to the
            // caller.
            yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsyncResources(objHolder, assetBundleName, typeof(UnityEngine.GameObject), null));
            if (objHolder.obj != null)
            {
                // Instantiate gives the clone a "(Clone)" suffix, which the name assignment below
                // replaces with the prefab's own name.
                holder.obj = UnityEngine.Object.Instantiate(objHolder.obj) as GameObject;
                if (parent != null)
                {
                    // Assigning Transform.parent keeps the world pose, which is why the local
                    // position, rotation and scale are reset right after.
                    holder.obj.transform.parent = parent;
                }
                holder.obj.name = objHolder.obj.name;
                // Puts the instance at the parent's origin with no rotation and unit scale. When
                // there is no parent, these values apply in world space.
                holder.obj.transform.localPosition = Vector3.zero;
                holder.obj.transform.localEulerAngles = Vector3.zero;
                holder.obj.transform.localScale = Vector3.one;
                if (relevance)
                {
                    // Waits one frame after instantiation before rebinding labels and sprites to
                    // the shared fonts and atlases.
                    yield return 1;
                    RestoryRelevancePublicAsset(holder.obj, scene);
                }
            }
        }




        /// <summary>
        /// 专属动态字体（会随着文本改变而自动加载）
        /// </summary>
        private static UnityEngine.Font mDynamicFontTTF;

        /// <summary>
        /// 加载的资源暂时存放
        /// </summary>
        private static Transform mParentTemp;
        /// <summary>
        ///  获取动态字体资源
        /// </summary>
        /// <returns></returns>
        public static Font GetDynamicFontTTF()
        {
            return mDynamicFontTTF;
        }
        /// <summary>
        /// 延时加载（临时）公用对象（本地资源）
        /// </summary>
        /// <returns></returns>
        public static IEnumerator DelayLoadLocalPublicFontAsset()
        {
            // Lazily creates one scene object that parents all runtime-built atlas and font
            // objects. The public UI loader repeats the same check, so whichever of the two runs
            // first creates it.
            if (mParentTemp == null)
            {
                GameObject go = new GameObject("ParentTemp");
                mParentTemp = go.transform;
            }
            // startTime is only used to log how long the font load took.
            float startTime = Time.time;
            // Loads the font only once; later calls find it set and do nothing.
            if (mDynamicFontTTF == null)
            {
                ObjectHolder holder = new ObjectHolder();
                // Goes through the locked bundle or editor loader. The font path includes the .ttf
                // extension, and the bundle path appends .unity3d to it.
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holder, "Font/DynamicFont/DynamicFont1.ttf", typeof(Font)));
                if (holder.obj != null)
                {
                    mDynamicFontTTF = holder.obj as Font;
                    holder.obj = null;
                    // Unload(false) releases the bundle record but keeps the font object alive.
                    // The cache entry is also kept, because isAll is false.
                    UnloadAssetBundle(holder.Name, false);
                }
                float deltaTime = (Time.time - startTime);
                startTime = Time.time;
                Debug.Log(string.Format("Load DynamicFontTTF T={0}", deltaTime.ToString()));
            }
        }

        /// <summary>
        /// 公用图集对象
        /// </summary>
        private static Dictionary<string, UIAtlas> mDicPublicUI = new Dictionary<string, UIAtlas>();
        public static bool GetPublicUIEnable()
        {
            // True once at least one public UI sprite has been registered, that is, after
            // DelayLoadLocalPublicUIAsset has built at least one atlas.
            if (mDicPublicUI != null && mDicPublicUI.Count > 0)
            {
                return true;
            }
            return false;
        }
        public static List<string> GetListPublicUISpriteName()
        {
            // Returns a new list of the registered sprite names, so a caller can change the list
            // without touching the dictionary.
            List<string> list = new List<string>();
            foreach (string name in mDicPublicUI.Keys)
            {
                list.Add(name);
            }
            return list;
        }

        /// <summary>
        /// PublicUI2上战斗字体图片素材
        /// </summary>
        private static Dictionary<string, UIFont> mDicCombatNumFont = new Dictionary<string, UIFont>();

        /// <summary>
        /// 战斗数字
        /// </summary>
        /// <param name="startKey"></param>
        /// <returns></returns>
        public static UIFont GetCombatNumFont(string startKey)
        {
            // Keys are "1" to "4", as set by DelayLoadCombatNumFont. Returns null before that load
            // finishes or for any other key.
            if (mDicCombatNumFont.ContainsKey(startKey))
            {
                return mDicCombatNumFont[startKey];
            }
            return null;
        }

        /// <summary>
        /// 延时加载（临时）公用对象（本地资源）
        /// </summary>
        /// <returns></returns>
        public static IEnumerator DelayLoadLocalPublicUIAsset()
        {
            // Same lazy creation of the shared parent as in the font loader. The atlas and font
            // loaders that run later only parent their objects when it already exists.
            if (mParentTemp == null)
            {
                GameObject go = new GameObject("ParentTemp");
                mParentTemp = go.transform;
            }
            float startTime = Time.time;
            // The whole public UI build runs only while no sprite is registered. A run that
            // registers nothing, for example because the border file is missing, leaves the count
            // at 0, and the next call tries again.
            if (mDicPublicUI.Count < 1)
            {
                ObjectHolder holderPublicUITxt = new ObjectHolder();
                // The border data file lists every public atlas texture to build, along with
                // nine-slice borders per sprite.
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderPublicUITxt, "Public/PublicUIBorderData.txt", typeof(TextAsset)));
                if (holderPublicUITxt.obj != null)
                {
                    Dictionary<string, Vector4> dicBorderData = new Dictionary<string, Vector4>();
                    Dictionary<string, string> dicTexture = new Dictionary<string, string>();
                    // LoadBorderData fills dicTexture through the out parameter. Only its keys are
                    // used, as atlas names, and the returned border map is passed on to each
                    // atlas's sprite data.
                    dicBorderData = PNGUIJson.LoadBorderData(holderPublicUITxt.obj as TextAsset, out dicTexture);
                    // Each atlas needs its PNG and its sprite text file, loaded one after the
                    // other through the locked loader. An atlas whose PNG or text file fails to
                    // load is skipped silently.
                    foreach (string texName in dicTexture.Keys)
                    {
                        ObjectHolder holderTex = new ObjectHolder();
                        // The name "Public/X.png" becomes "Assets/AssetBundle/Res/Public/X.png" in
                        // editor mode or "/Res/Public/X.png.unity3d" in bundle mode.
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTex, string.Format("Public/{0}.png", texName), typeof(Texture)));
                        ObjectHolder holderTxt = new ObjectHolder();
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTxt, string.Format("Public/{0}.txt", texName), typeof(TextAsset)));
                        // Both assets are required. If either is null, no atlas is built, but both
                        // are still unloaded below.
                        if (holderTex.obj != null && holderTxt.obj != null)
                        {
                            GameObject go = new GameObject(texName);
                            if (mParentTemp != null)
                            {
                                go.transform.parent = mParentTemp;
                            }
                            UIAtlas atlas = go.AddComponent<UIAtlas>();
                            // Every public atlas gets a fresh material with the plain transparent
                            // colored shader, wrapping the loaded texture.
                            Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
                            mat.mainTexture = holderTex.obj as Texture;
                            atlas.spriteMaterial = mat;
                            PNGUIJson.LoadSpriteData(atlas, holderTxt.obj as TextAsset, dicBorderData);
                            for (int i = 0; i < atlas.spriteList.Count; i++)
                            {
                                UISpriteData spriteData = atlas.spriteList[i];
                                // A sprite name maps to the first atlas that defines it. A later
                                // atlas with the same sprite name only logs a warning, so the
                                // order of dicTexture's keys decides which atlas wins.
                                if (!mDicPublicUI.ContainsKey(spriteData.name))
                                {
                                    mDicPublicUI.Add(spriteData.name, atlas);
                                }
                                else
                                {
                                    Debug.LogWarning(string.Format("Dic Exist={0}/TexName={1}", spriteData.name, texName));
                                }
                            }
                            //PublicUI2上战斗字体图片素材加载
                            if (texName.Equals("PublicUI2"))
                            {
                                // Started without being awaited: the combat fonts load in parallel
                                // with the remaining atlases, and the two sequences interleave
                                // through the shared load lock.
                                HRSceneManager.GetInstance().StartCoroutine(DelayLoadCombatNumFont(atlas));
                            }
                        }
                        // The texture's bundle is unloaded with false, so the texture that the
                        // material still uses stays alive.
                        holderTex.obj = null;
                        UnloadAssetBundle(holderTex.Name, false);
                        holderTxt.obj = null;
                        // The sprite text has already been parsed into the atlas, so its bundle
                        // and cache entry are released completely with true.
                        UnloadAssetBundle(holderTxt.Name, true);
                    }
                }
                float deltaTime = (Time.time - startTime);
                startTime = Time.time;
                Debug.Log(string.Format("Load PublicUI T={0}", deltaTime.ToString()));
            }
            //加载公共图标图集对象
            if (mDicPublicIconTrue.Count < 1)
            {
                // Starts the icon atlas build without waiting. It runs even when the public UI
                // atlases were already loaded, provided no icons are registered yet.
                HRSceneManager.GetInstance().StartCoroutine(DelayLoadAdditionalPublicAsset());
            }
        }
        /// <summary>
        /// Builds the four battle number fonts on top of the PublicUI2 atlas. It does nothing if
        /// any font is already registered, so a partly failed earlier run is not retried.
        /// </summary>
        private static IEnumerator DelayLoadCombatNumFont(UIAtlas atlas)
        {
            if (mDicCombatNumFont.Count > 0)
            {
                yield break;
            }
            // Loads BattleNumFont1.txt to BattleNumFont4.txt in order. A missing file skips that
            // index, and GetCombatNumFont then returns null for its key.
            for (int i = 1; i <= 4; i++)
            {
                ObjectHolder holderFontTxt = new ObjectHolder();
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderFontTxt, string.Format("Public/BattleNumFont{0}.txt", i.ToString()), typeof(TextAsset)));
                if (holderFontTxt.obj != null)
                {
                    TextAsset data = holderFontTxt.obj as TextAsset;
                    GameObject go = new GameObject(string.Format("BattleNumFontFont{0}", i.ToString()));
                    if (mParentTemp != null)
                    {
                        go.transform.parent = mParentTemp;
                    }
                    UIFont font = go.AddComponent<UIFont>();
                    // The glyphs are drawn from the PublicUI2 atlas texture, so every font shares
                    // that atlas's material rather than owning a texture.
                    font.material = atlas.spriteMaterial;
                    // Parses the text's bytes into the font's bitmap data. MarkAsChanged is then
                    // called so the font's users see the new glyph data.
                    PNGUIJson.Load(font.bmFont, NGUITools.GetHierarchy(font.gameObject), data.bytes);
                    font.MarkAsChanged();
                    // Keyed by the loop index as a string, "1" to "4", which is the key
                    // GetCombatNumFont expects.
                    if (!mDicCombatNumFont.ContainsKey(i.ToString()))
                    {
                        mDicCombatNumFont.Add(i.ToString(), font);
                    }
                    //释放临时加载的资源，并移除加载记录
                    UnloadAssetBundle(holderFontTxt.Name, true);
                }
            }
        }

        /// <summary>
        /// 父对象设置图集里的图片
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="spriteName"></param>
        public static bool SetSpriteIcon(UISprite sprite, string spriteName, bool enable)
        {
            // A null sprite returns false without logging. A name missing from the chosen
            // dictionary logs a warning and also returns false.
            if (sprite != null)
            {
                // enable picks the colored icon atlas; false picks the gray atlas built from the
                // same texture with a gray shader. Both dictionaries hold the same sprite names
                // when both builds succeeded.
                if (enable)
                {
                    if (mDicPublicIconTrue.ContainsKey(spriteName))
                    {
                        //内存等价对象允许存在重复赋值
                        sprite.atlas = mDicPublicIconTrue[spriteName];
                        sprite.spriteName = spriteName;
                        return true;
                    }
                    // Reached only when the colored icon atlases do not contain the name,
                    // including before DelayLoadAdditionalPublicAsset has finished.
                    Debug.LogWarning(string.Format("SetSpriteIcon Image not exist={0}", spriteName));
                }
                else
                {
                    // Same lookup against the gray atlases, which were built with the
                    // "Unlit/Transparent Colored Gray" shader.
                    if (mDicPublicIconFalse.ContainsKey(spriteName))
                    {
                        //内存等价对象允许存在重复赋值
                        sprite.atlas = mDicPublicIconFalse[spriteName];
                        sprite.spriteName = spriteName;
                        return true;
                    }
                    Debug.LogWarning(string.Format("SetSpriteIcon Image not exist={0}", spriteName));
                }
            }
            // Every failure path ends here with false; true is returned only after an atlas and
            // sprite name were assigned.
            return false;
        }

        /// <summary>
        /// 公共图标图集对象（大图）
        /// </summary>
        private static Dictionary<string, UIAtlas> mDicPublicIconTrue = new Dictionary<string, UIAtlas>();

        /// <summary>
        /// 公共图标图集对象（灰阶）
        /// </summary>
        private static Dictionary<string, UIAtlas> mDicPublicIconFalse = new Dictionary<string, UIAtlas>();
        /// <summary>
        /// 获取中立使用的特效图片对象
        /// </summary>
        /// <returns></returns>
        public static UIAtlas GetPublicIconFlashEffectAtlas()
        {
            // Holds the colored atlas of the last icon texture processed, or null before the icon
            // build has made one.
            return mPublicIconFlashEffectAtlas;
        }

        /// <summary>
        /// 特效图集
        /// </summary>
        private static UIAtlas mPublicIconFlashEffectAtlas;
        /// <summary>
        /// 延时加载（临时）公用对象（本地资源）
        /// </summary>
        /// <returns></returns>
        private static IEnumerator DelayLoadAdditionalPublicAsset()
        {
            // Started by DelayLoadLocalPublicUIAsset, so it runs after the public UI atlases. It
            // follows the same border file, PNG and text pattern, but builds two atlases per
            // texture.
            float startTime = Time.time;
            // Checked again here because the caller's check happened earlier, and the icons may
            // have been built in between.
            if (mDicPublicIconTrue.Count < 1)
            {
                ObjectHolder holderPublicIconTxt = new ObjectHolder();
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderPublicIconTxt, "Public/PublicIconBorderData.txt", typeof(TextAsset)));
                if (holderPublicIconTxt.obj != null)
                {
                    Dictionary<string, Vector4> dicBorderData = new Dictionary<string, Vector4>();
                    Dictionary<string, string> dicTexture = new Dictionary<string, string>();
                    dicBorderData = PNGUIJson.LoadBorderData(holderPublicIconTxt.obj as TextAsset, out dicTexture);
                    // For each texture, the colored and gray atlases share one loaded texture but
                    // use separate materials and separate parsed sprite lists.
                    foreach (string texName in dicTexture.Keys)
                    {
                        ObjectHolder holderTex = new ObjectHolder();
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTex, string.Format("Public/{0}.png", texName), typeof(Texture)));
                        ObjectHolder holderTxt = new ObjectHolder();
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTxt, string.Format("Public/{0}.txt", texName), typeof(TextAsset)));
                        if (holderTex.obj != null && holderTxt.obj != null)
                        {
                            //彩色
                            GameObject goTrue = new GameObject(string.Format("{0}True", texName));
                            if (mParentTemp != null)
                            {
                                goTrue.transform.parent = mParentTemp;
                            }
                            // The colored atlas uses the normal shader; its sprites register in
                            // the enabled-icon dictionary with first-wins handling of duplicates.
                            // mPublicIconFlashEffectAtlas is set to this atlas on every pass, so
                            // it ends up as the colored atlas of the last texture in the loop.
                            UIAtlas atlasTrue = goTrue.AddComponent<UIAtlas>();
                            Material matTrue = new Material(Shader.Find("Unlit/Transparent Colored"));
                            matTrue.mainTexture = holderTex.obj as Texture;
                            atlasTrue.spriteMaterial = matTrue;
                            PNGUIJson.LoadSpriteData(atlasTrue, holderTxt.obj as TextAsset, dicBorderData);
                            for (int i = 0; i < atlasTrue.spriteList.Count; i++)
                            {
                                UISpriteData spriteData = atlasTrue.spriteList[i];
                                if (!mDicPublicIconTrue.ContainsKey(spriteData.name))
                                {
                                    mDicPublicIconTrue.Add(spriteData.name, atlasTrue);
                                }
                                else
                                {
                                    Debug.LogWarning(string.Format("Dic Exist={0}/TexName={1}", spriteData.name, texName));
                                }
                            }
                            //中立使用的特效用
                            mPublicIconFlashEffectAtlas = atlasTrue;
                            //灰色
                            GameObject goFalse = new GameObject(string.Format("{0}False", texName));
                            if (mParentTemp != null)
                            {
                                goFalse.transform.parent = mParentTemp;
                            }
                            UIAtlas atlasFalse = goFalse.AddComponent<UIAtlas>();
                            // The gray variant differs only in its shader. Its sprite list is
                            // parsed from the same text and border data, so the same names map to
                            // gray atlases.
                            Material matFalse = new Material(Shader.Find("Unlit/Transparent Colored Gray"));
                            matFalse.mainTexture = holderTex.obj as Texture;
                            atlasFalse.spriteMaterial = matFalse;
                            PNGUIJson.LoadSpriteData(atlasFalse, holderTxt.obj as TextAsset, dicBorderData);
                            for (int i = 0; i < atlasFalse.spriteList.Count; i++)
                            {
                                UISpriteData spriteData = atlasFalse.spriteList[i];
                                if (!mDicPublicIconFalse.ContainsKey(spriteData.name))
                                {
                                    mDicPublicIconFalse.Add(spriteData.name, atlasFalse);
                                }
                                else
                                {
                                    Debug.LogWarning(string.Format("Dic Exist={0}/TexName={1}", spriteData.name, texName));
                                }
                            }
                        }
                        // The texture is unloaded with false so both materials keep it. The text
                        // is unloaded with true after both sprite lists have been parsed from it.
                        holderTex.obj = null;
                        UnloadAssetBundle(holderTex.Name, false);
                        holderTxt.obj = null;
                        UnloadAssetBundle(holderTxt.Name, true);
                    }
                }
                float deltaTime = (Time.time - startTime);
                startTime = Time.time;
                Debug.Log(string.Format("Load PublicIcon T={0}", deltaTime.ToString()));
            }
        }
        /// <summary>
        /// Rebinds a freshly instantiated UI tree to the shared public assets by tag, and
        /// optionally registers every label and sprite with the scene. A null root returns at once.
        /// </summary>
        public static void RestoryRelevancePublicAsset(GameObject go, GTScene scene)
        {
            if (go == null)
            {
                return;
            }
            // The true argument includes inactive children, so hidden panels in the prefab are
            // rebound as well.
            UILabel[] arrayLabel = go.GetComponentsInChildren<UILabel>(true);
            if (arrayLabel != null && arrayLabel.Length > 0)
            {
                for (int i = 0, imax = arrayLabel.Length; i < imax; i++)
                {
                    UILabel label = arrayLabel[i];
                    // Both dynamic font tags resolve to the same loaded font. A label carrying
                    // neither tag keeps its font. If the font has not been loaded yet, tagged
                    // labels get null.
                    if (label.gameObject.tag == PublicClass.PUBLICASSETTYPE.DynamicFont1.ToString())
                    {
                        label.trueTypeFont = mDynamicFontTTF;
                    }
                    else if (label.gameObject.tag == PublicClass.PUBLICASSETTYPE.DynamicFont2.ToString())
                    {
                        label.trueTypeFont = mDynamicFontTTF;
                    }
                    // Every label is registered with the scene, whether or not it carried a font
                    // tag.
                    if (scene != null)
                    {
                        scene.AddLabelToList(label);
                    }
                }
            }
            // Sprites are also collected with inactive children included.
            UISprite[] arraySp = go.GetComponentsInChildren<UISprite>(true);
            if (arraySp != null && arraySp.Length > 0)
            {
                for (int i = 0, imax = arraySp.Length; i < imax; i++)
                {
                    UISprite sp = arraySp[i];
                    // Only sprites tagged PublicUI are pointed at the shared public atlases,
                    // looked up by their current sprite name.
                    if (sp.gameObject.tag == PublicClass.PUBLICASSETTYPE.PublicUI.ToString())
                    {
                        // If the name is not registered yet, SetSpriteName leaves the sprite
                        // unchanged.
                        SetSpriteName(sp, sp.spriteName);
                    }
                    if (scene != null)
                    {
                        scene.AddSpritToList(sp);
                    }
                }
            }
        }

        /// <summary>
        /// 父对象设置图集里的图片
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="spriteName"></param>
        public static bool SetSpriteName(UISprite sprite, string spriteName)
        {
            // Does nothing unless the sprite exists and its name is registered in the public UI
            // atlases.
            if (sprite != null && mDicPublicUI.ContainsKey(spriteName))
            {
                //内存等价对象允许存在重复赋值
                sprite.atlas = mDicPublicUI[spriteName];
                sprite.spriteName = spriteName;
                // Rounds odd sizes up to even: a 35 by 20 sprite becomes 36 by 20, and a 20 by 20
                // sprite is unchanged.
                if (sprite.width % 2 == 1)
                {
                    sprite.width++;
                }
                if (sprite.height % 2 == 1)
                {
                    sprite.height++;
                }
                // Only Simple sprites get PMakePixelPerfect; sliced, tiled and other types keep
                // the even-rounded size.
                if (sprite.type == UIBasicSprite.Type.Simple)
                {
                    sprite.PMakePixelPerfect();
                }
            }
            // The value returned is false on every path, including after the atlas and name have
            // been assigned.
            return false;
        }

        /// <summary>
        /// Result slot for the coroutines that instantiate prefabs: obj is the created instance, or
        /// null when the load failed.
        /// </summary>
        public class GameObjectHolder
        {
            public GameObject obj;
            public string Name;
        }

        /// <summary>
        /// Result slot for loader coroutines: obj is the loaded asset, and Name is set to the
        /// requested name so the caller can later pass it to UnloadAssetBundle.
        /// </summary>
        public class ObjectHolder
        {
            public UnityEngine.Object obj;
            public string Name;
        }
        /// <summary>
        /// Short form with cacheResource false and no dependencies, run as a nested coroutine so
        /// the caller's yield covers the whole load.
        /// </summary>
        public static IEnumerator ResourcesLoadAsync(ObjectHolder holder, string name, System.Type type)
        {
            yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holder, name, type, false, null));
        }
        /// <summary>
        /// cacheResource and dependencies are passed along or ignored; caching is decided only by
        /// the bundle switch.
        /// </summary>
        public static IEnumerator ResourcesLoadAsync(ObjectHolder holder, string name, System.Type type, bool cacheResource, List<string> dependencies)
        {
            // An empty name logs an error and returns without touching the holder or the lock, so
            // holder.obj keeps whatever it held before.
            if (string.IsNullOrEmpty(name))
            {
                Debug.LogError("ResourcesLoadAsync Name is Null");
                yield break;
            }
            //自旋	
            while (mLock && Time.realtimeSinceStartup - mLastLoadTime < 2f)
            {
                // Polls once per frame while another load holds the lock. The wait ends after 2
                // seconds measured from the holder's start: a load that took the lock at 10.0 s
                // blocks waiters until 12.0 s, after which they proceed even if it is still
                // running.
                yield return 0;
            }
            // Takes the lock and stamps the time that the wait timeout above is measured from.
            // This runs in the same step that the loop exits, so no other coroutine can slip in
            // between.
            mLock = true;
            mLastLoadTime = Time.realtimeSinceStartup;
            yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsyncAssetBundle(holder, name, type, dependencies));
            // The lock is released only when the nested load finishes. If this coroutine is
            // stopped first, the lock stays set, and later loads get through only through the
            // 2-second timeout.
            mLock = false;
        }
        /// <summary>
        /// Performs one load, choosing between the editor path and a bundle. Only the bundle branch
        /// consults or fills mCachedObject.
        /// </summary>
        private static IEnumerator ResourcesLoadAsyncAssetBundle(ObjectHolder holder, string name, System.Type type, List<string> dependencies)
        {
            if (string.IsNullOrEmpty(name))
            {
                Debug.LogError("ResourcesLoadAsyncAssetBundle Name is Null");
                yield break;
            }
            // The holder gets the name before any path is chosen, so the unload calls work with it
            // even after a failed load.
            holder.Name = name;
            // Editor mode: loads directly from the project folder with the name used as a relative
            // asset path, extension included. Nothing is cached, so each call loads again.
            if (!mAssetLoadFromBundleSwitch)
            {
                // LoadAssetAtPath resolves paths only inside the editor; in a player build it
                // returns null.
                holder.obj = Resources.LoadAssetAtPath(string.Format("Assets/AssetBundle/Res/{0}", name), type);
                if (holder.obj == null)
                {
                    Debug.LogWarning(string.Format("GTR:LoadAssetAtPath Fail={0}", name));
                }
                yield break;
            }
            // Recorded before the cache check, but only the successful bundle load logs the
            // elapsed time.
            float beginloadtime = Time.realtimeSinceStartup;
            //检测是否已存在
            if (mCachedObject.ContainsKey(name))
            {
                UnityEngine.Object obj;
                // A cache hit returns the same object instance that an earlier load produced;
                // callers that need their own copy instantiate it.
                mCachedObject.TryGetValue(name, out obj);
                holder.obj = obj;
                if (mDebugLogSwitch)
                {
                    Debug.Log(string.Format("GTR:LoadFinshFromCache={0}", name));
                }
                yield break;
            }
            //开始加载
            string bundlePath = ABResource.GetWWWLoadPathByRelativePath(string.Format("/Res/{0}.unity3d", name));
            // An empty path from ABResource falls through to the failure log with holder.obj set
            // to null.
            if (string.IsNullOrEmpty(bundlePath) == false)
            {
                // The name keeps its own extension, so "Public/A.png" is fetched as
                // "/Res/Public/A.png.unity3d" relative to the ABResource base.
                WWW www = new WWW(bundlePath);
                yield return www;
                // Yielding the WWW resumes after the download, so isDone is normally true here. A
                // download that yields no bundle falls through to the failure branch.
                if (www.isDone)
                {
                    AssetBundle assetBundle = www.assetBundle;
                    if (assetBundle != null)
                    {
                        //绑定记录
                        if (mDicAssetBundle.ContainsKey(name) == false)
                        {
                            // Records the bundle under the asset name so UnloadAssetBundle can
                            // find it. An existing record for the same name is kept, not replaced.
                            mDicAssetBundle.Add(name, assetBundle);
                        }
                        //加载的资源与当前资源包是1：1关系
                        UnityEngine.Object assetObject = assetBundle.mainAsset;
                        // The bundle is expected to contain one asset as its main asset. A null
                        // main asset logs a warning, and holder.obj keeps its earlier value.
                        if (assetObject != null)
                        {
                            // The lock wait can time out, so another load of the same name may
                            // have cached it meanwhile; the entry is assigned rather than added.
                            mCachedObject[name] = assetObject;
                            holder.obj = assetObject;
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("GTR2:assetBundle.mainAsset is null/Name={0}/Path={1}", name, bundlePath));
                        }
                        //关闭源资源包
                        assetBundle.Unload(false);
                        // Unload(false) has just closed the bundle's data but kept its loaded
                        // objects, so the cached asset stays usable after this point.
                        if (mDebugLogSwitch)
                        {
                            Debug.Log(string.Format("GTR:LoadFinshAssetBundle={0}(T={1})", bundlePath, (Time.realtimeSinceStartup - beginloadtime).ToString()));
                        }
                        yield break;
                    }
                }
            }
            // Reached when the path is empty, the download failed or no bundle came back; the
            // holder is cleared so the caller sees null.
            Debug.LogWarning(string.Format("GTR:Load Fail#name={0}#bundlePath={1}", name, bundlePath));
            holder.obj = null;
        }

        /// <summary>
        ///  已加载资源包哈希表
        /// </summary>
        private static Dictionary<string, AssetBundle> mDicAssetBundle = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="name">资源</param>
        /// <param name="isAll">是否强制释放.True/false（卸载包相关资源）</param>
        public static void UnloadAssetBundle(string name, bool isAll = false)
        {
            // Releases the records for one asset name. Names that were never loaded through the
            // bundle branch, such as editor-mode loads, are ignored because both dictionaries lack
            // them.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            //0.清除引用相关加载的健康（主场景的公共资源优先释放）
            if (isAll && mCachedObject.ContainsKey(name))
            {
                // Only a full release drops the cached object, so a later load of the same name
                // downloads the bundle again. With false, the cache keeps serving the object.
                mCachedObject.Remove(name);
            }
            //1.注意卸载某个额外资源时，要清除包对该健康的引用记录
            if (mDicAssetBundle.ContainsKey(name))
            {
                // A full release also destroys every object loaded from the bundle. With false,
                // loaded objects, such as a texture still bound to a material, survive.
                AssetBundle obj = mDicAssetBundle[name];
                if (obj != null)
                {
                    obj.Unload(isAll);
                }
                // The bundle record is always dropped, so calling this again for the same name
                // only affects the cache.
                mDicAssetBundle.Remove(name);
                if (mDebugLogSwitch)
                {
                    Debug.Log(string.Format("UnloadAssetBundle={0}/isAll={1}", name, isAll.ToString()));
                }
            }
        }

        /// <summary>
        /// 清除当前场景之前缓存的数据
        /// </summary>
        public static void ClearCachedResource()
        {
            //清除缓存
            mCachedObject.Clear();
            // Every recorded bundle is unloaded with true, destroying the objects loaded from it.
            // The combat effect atlases and role images are then released with no exclusions.
            foreach (AssetBundle obj in mDicAssetBundle.Values)
            {
                if (obj != null)
                {
                    obj.Unload(true);
                }
            }
            //卸载战斗特效资源
            UnloadCombatEffectAsset();
        }
        #endregion 资源加载
        #region 预制加载
        /// <summary>
        /// Returns the full overload's enumerator directly, so the caller runs that coroutine
        /// itself instead of through a nested StartCoroutine.
        /// </summary>
        public static IEnumerator CreateAnimGameObjectAsync(GameObjectHolder holder, string assetBundleName, bool cacheResource)
        {
            return CreateAnimGameObjectAsync(holder, assetBundleName, cacheResource, null);
        }
        /// <summary>
        /// Loads a prefab through the locked loader and hands back a new instance. Unlike the UI
        /// path, it uses the bundle switch and the bundle cache.
        /// </summary>
        public static IEnumerator CreateAnimGameObjectAsync(GameObjectHolder holder, string assetBundleName, bool cacheResource, List<string> dependencies)
        {
            if (string.IsNullOrEmpty(assetBundleName))
            {
                Debug.LogError("CreateAnimGameObjectAsync Name is Null");
                yield break;
            }
            ObjectHolder objHolder = new ObjectHolder();
            // In bundle mode the prefab stays in mCachedObject, so later calls instantiate from
            // the cache without downloading again.
            yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(objHolder, assetBundleName, typeof(UnityEngine.GameObject), cacheResource, dependencies));
            if (objHolder.obj != null)
            {
                // The instance keeps Instantiate's default name and transform; nothing is
                // reparented or reset here.
                holder.obj = UnityEngine.Object.Instantiate(objHolder.obj) as GameObject;
            }
            else
            {
                // Setting null explicitly lets callers tell a failed load apart from a holder
                // reused from an earlier call.
                holder.obj = null;
            }
        }
        #endregion 预制加载
        /// <summary>
        /// Builds one uncached atlas from "name.png" plus "name.txt" without border data and
        /// returns it through holder. The atlas is not stored in any dictionary.
        /// </summary>
        public static IEnumerator DelayLoadAtlas(string name, ObjectHolder holder)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // startTime is read only for the debug timing log below.
                float startTime = Time.time;
                ObjectHolder holderTex = new ObjectHolder();
                // The name is used as given, with no folder prefix, so the caller supplies the
                // full path under Res.
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTex, string.Format("{0}.png", name), typeof(Texture)));
                ObjectHolder holderTxt = new ObjectHolder();
                yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTxt, string.Format("{0}.txt", name), typeof(TextAsset)));
                // If either asset is missing, holder.obj is not set and keeps its previous value.
                if (holderTex.obj != null && holderTxt.obj != null)
                {
                    GameObject go = new GameObject(name);
                    if (mParentTemp != null)
                    {
                        go.transform.parent = mParentTemp;
                    }
                    UIAtlas atlas = go.AddComponent<UIAtlas>();
                    Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
                    mat.mainTexture = holderTex.obj as Texture;
                    atlas.spriteMaterial = mat;
                    // A null border map means the sprites get no nine-slice borders from a border
                    // file.
                    PNGUIJson.LoadSpriteData(atlas, holderTxt.obj as TextAsset, null);
                    holder.obj = atlas;
                }
                if (mDebugLogSwitch)
                {
                    float deltaTime = (Time.time - startTime);
                    Debug.Log(string.Format("DelayLoadCombatEffectAsset Over={0}/DT={1}/", name, deltaTime.ToString()));
                }
                holderTex.obj = null;
                // holder.Name becomes the PNG's name, the key under which the texture's bundle was
                // recorded.
                holder.Name = holderTex.Name;
                // Unloaded with false, so the texture used by the atlas material survives.
                UnloadAssetBundle(holderTex.Name, false);
                holderTxt.obj = null;
                // The sprite text has been parsed, so its bundle and cache entry are released
                // completely.
                UnloadAssetBundle(holderTxt.Name, true);
                yield break;
            }
            // Reached only for a null or empty name; the error log shows it.
            holder.obj = null;
            Debug.LogError(string.Format("DelayLoadAtlas Error/Name={0}", name));
        }

        /// <summary>
        /// 角色头像图集（不分组，容量大不可合并）
        /// </summary>
        private static Dictionary<string, Texture> mDicCombatRoleImageEffect = new Dictionary<string, Texture>();

        /// <summary>
        /// 获取角色头像资源
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Texture GetCombatRoleImageEffect(string name)
        {
            // Returns null both for unknown names and for names whose load is still running or has
            // failed, since those keep a null placeholder.
            if (mDicCombatRoleImageEffect.ContainsKey(name))
            {
                return mDicCombatRoleImageEffect[name];
            }
            return null;
        }
        /// <summary>
        /// Loads role textures one by one in list order. Null or empty names log an error and are
        /// skipped, without stopping the rest of the list.
        /// </summary>
        public static IEnumerator DelayCombatRoleImageEffect(List<string> listId)
        {
            // A null or empty list ends the coroutine before any load.
            if (listId == null || listId.Count < 1)
            {
                yield break;
            }
            for (int i = 0, imax = listId.Count; i < imax; i++)
            {
                string name = listId[i];
                if (string.IsNullOrEmpty(name))
                {
                    Debug.LogError("DelayCombatRoleImageEffect Name is Null");
                }
                else
                {
                    //先存记录防止重复加载
                    if (!mDicCombatRoleImageEffect.ContainsKey(name))
                    {
                        // The null placeholder is stored before the first yield, so a second call
                        // with the same name skips it instead of loading twice. A failed load
                        // keeps the null entry, and that name is not retried until
                        // UnloadCombatEffectAsset clears the dictionary.
                        mDicCombatRoleImageEffect.Add(name, null);
                        float startTime = Time.time;
                        ObjectHolder holderTex = new ObjectHolder();
                        // Role textures share the CombatEffect folder and naming with the effect
                        // atlases below.
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTex, string.Format("Texture/CombatEffect/{0}.png", name), typeof(Texture)));
                        if (holderTex.obj != null)
                        {
                            // The key normally still holds the placeholder, so the indexer
                            // replaces it; the Add branch covers a clear that happened while
                            // loading.
                            if (!mDicCombatRoleImageEffect.ContainsKey(name))
                            {
                                mDicCombatRoleImageEffect.Add(name, holderTex.obj as Texture);
                            }
                            else
                            {
                                mDicCombatRoleImageEffect[name] = holderTex.obj as Texture;
                            }
                        }
                        if (mDebugLogSwitch)
                        {
                            float deltaTime = (Time.time - startTime);
                            Debug.Log(string.Format("DelayCombatRoleImageEffect Over={0}/DT={1}/", name, deltaTime.ToString()));
                        }
                        holderTex.obj = null;
                        // Unloaded with false so the returned texture stays valid while the bundle
                        // record is dropped.
                        UnloadAssetBundle(holderTex.Name, false);
                    }
                }
            }
        }

        /// <summary>
        /// 战斗特效图集（不分组，容量大不可合并）
        /// </summary>
        private static Dictionary<string, UIAtlas> mDicCombatEffectAsset = new Dictionary<string, UIAtlas>();

        /// <summary>
        /// 获取战斗中使用的特效资源
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static UIAtlas GetCombatEffectAtlas(string name)
        {
            // Returns null for unknown names and for names still loading or failed, since those
            // keep a null placeholder.
            if (mDicCombatEffectAsset.ContainsKey(name))
            {
                return mDicCombatEffectAsset[name];
            }
            return null;
        }

        /// <summary>
        /// 延时加载战斗特效资源
        /// </summary>
        /// <param name="listId"></param>
        /// <returns></returns>
        public static IEnumerator DelayLoadCombatEffectAsset(List<string> listId)
        {
            // A null or empty list ends the coroutine before any load; empty names inside the list
            // are logged and skipped.
            if (listId == null || listId.Count < 1)
            {
                yield break;
            }
            for (int i = 0, imax = listId.Count; i < imax; i++)
            {
                string name = listId[i];
                if (string.IsNullOrEmpty(name))
                {
                    Debug.LogError("DelayCombatRoleImageEffect Name is Null");
                }
                else
                {
                    //先存记录防止重复加载
                    if (!mDicCombatEffectAsset.ContainsKey(name))
                    {
                        // Same placeholder scheme as the role images: the name is reserved before
                        // yielding, so overlapping calls load each effect once.
                        mDicCombatEffectAsset.Add(name, null);
                        float startTime = Time.time;
                        ObjectHolder holderTex = new ObjectHolder();
                        // Texture and sprite text come from "Texture/CombatEffect/name.png" and
                        // "name.txt", loaded in sequence through the shared lock.
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTex, string.Format("Texture/CombatEffect/{0}.png", name), typeof(Texture)));
                        ObjectHolder holderTxt = new ObjectHolder();
                        yield return HRSceneManager.GetInstance().StartCoroutine(ResourcesLoadAsync(holderTxt, string.Format("Texture/CombatEffect/{0}.txt", name), typeof(TextAsset)));
                        // The GameObject is named after the key; UnloadCombatEffectAsset depends
                        // on this to match the exclusion list and to remove entries.
                        if (holderTex.obj != null && holderTxt.obj != null)
                        {
                            GameObject go = new GameObject(name);
                            if (mParentTemp != null)
                            {
                                go.transform.parent = mParentTemp;
                            }
                            UIAtlas atlas = go.AddComponent<UIAtlas>();
                            Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
                            mat.mainTexture = holderTex.obj as Texture;
                            atlas.spriteMaterial = mat;
                            // Effect atlases get no border data, so their sprites have no
                            // nine-slice borders from a border file.
                            PNGUIJson.LoadSpriteData(atlas, holderTxt.obj as TextAsset, null);
                            // Replaces the placeholder. Add is used only if the entry disappeared
                            // during the load, for example through UnloadCombatEffectAsset.
                            if (!mDicCombatEffectAsset.ContainsKey(name))
                            {
                                mDicCombatEffectAsset.Add(name, atlas);
                            }
                            else
                            {
                                mDicCombatEffectAsset[name] = atlas;
                            }
                        }
                        if (mDebugLogSwitch)
                        {
                            float deltaTime = (Time.time - startTime);
                            Debug.Log(string.Format("DelayLoadCombatEffectAsset Over={0}/DT={1}/", name, deltaTime.ToString()));
                        }
                        holderTex.obj = null;
                        // The texture bundle is unloaded with false to keep the material's
                        // texture, and the text bundle with true to drop both the bundle and its
                        // cache entry.
                        UnloadAssetBundle(holderTex.Name, false);
                        holderTxt.obj = null;
                        UnloadAssetBundle(holderTxt.Name, true);
                    }
                }
            }
        }
        /// <summary>
        /// 释放战斗特效资源
        /// </summary>
        /// <param name="expectListName">排除列表</param>
        public static void UnloadCombatEffectAsset(List<string> expectListName)
        {
            // Destroys every loaded combat effect atlas whose object name is not in
            // expectListName, then removes those keys. Placeholder entries with a null atlas, from
            // loads still running or failed, are left in place.
            if (mDicCombatEffectAsset != null && mDicCombatEffectAsset.Count > 0)
            {
                List<string> listKey = new List<string>();
                // Keys to remove are collected first because the dictionary cannot be changed
                // while its values are being enumerated.
                foreach (UIAtlas att in mDicCombatEffectAsset.Values)
                {
                    if (att != null && att.gameObject != null)
                    {
                        // Matching uses the GameObject name, which equals the dictionary key
                        // because the loader creates the object with that name.
                        if (expectListName != null && expectListName.Contains(att.gameObject.name))
                        {
                            continue;
                        }
                        // Object.Destroy takes effect at the end of the frame, so reading
                        // gameObject.name on the next line still works.
                        UnityEngine.Object.Destroy(att.gameObject);
                        // Collected only after the Destroy call, so excluded atlases are never
                        // removed from the dictionary.
                        listKey.Add(att.gameObject.name);
                    }
                }
                for (int i = 0, imax = listKey.Count; i < imax; i++)
                {
                    mDicCombatEffectAsset.Remove(listKey[i]);
                }
            }
            if (mDicCombatRoleImageEffect != null && mDicCombatRoleImageEffect.Count > 0)
            {
                // Role textures are cleared regardless of the exclusion list, so placeholders for
                // failed loads go as well and those names can load again.
                mDicCombatRoleImageEffect.Clear();
            }
            // Temporary voice assets are released together with the effects, before the
            // unused-asset sweep.
            HRMusicManager.GetInstance().UnloadTempVoiceAsset();
            // Unloads assets nothing references any more, such as the textures of destroyed
            // atlases, and then forces a garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        /// <summary>
        /// Releases all combat effect atlases with no exclusions; ClearCachedResource uses this
        /// form.
        /// </summary>
        public static void UnloadCombatEffectAsset()
        {
            UnloadCombatEffectAsset(null);
        }
    }
}
