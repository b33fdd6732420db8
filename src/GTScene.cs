using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Auto Load Scene Utility Class
/// </summary>
public class GTScene : MonoBehaviour
{
    public bool DebugLogSwitch = false;

	/// <summary>
	/// UI Root GameObject
	/// </summary>
    protected GameObject mUI = null;

	/// <summary>
	/// whether over load scene
	/// </summary>
	private bool mLoadOverFlag = false;

	/// <summary>
	/// whether over load all ui
	/// </summary>
    private bool mLoadUIFlag = false;

	/// <summary>
	/// whether the message is finish
	/// </summary>
	private bool mMsgOverFlag = false;

	/// <summary>
	/// false show whether allow the scene over
	/// </summary>
	private bool mAllowOverFlag = true;

	/// <summary>
	/// whther awake the object that auto load scene to job
	/// </summary>
	private bool mAwakeFlag = false;

	/// <summary>
	/// ignore the animation scale and so on.
	/// </summary>
	public bool IgnoreTimeScale = true;

	/// <summary>
	/// scene resources path
	/// </summary>
    private string mScenePath = string.Empty;

	/// <summary>
	/// scene list that contain all scenes path need to be load
	/// </summary>
	private List<string> mListScenePath = new List<string>();

	/// <summary>
	/// whether relevance the scene
	/// if relevance, you can use ResourceManager.ReleaseGameObject method to destory all the resources
	/// exclude the recycled game object except.
	/// </summary>
	private bool mRelevance = true;

	/// <summary>
	/// Seconds gathered toward the next OnSecondUpdate.
	/// </summary>
	private float mLocalTimeCount = 0;

	/// <summary>
	/// whether allow another click event 300 millisecond after last click
	/// </summary>
	public bool DelayClickEvent = true;

	/// <summary>
	/// click time.
	/// </summary>
	private float mClickBtnTime = 0;

	/// <summary>
	/// false show whether allow the scene destory when scene is changed 
	/// </summary>
	private bool mAllowDestoryFlag = true;

	/// <summary>
	/// ui sprites added to the list by user.
	/// </summary>
	private List<UISprite> mListSprite = new List<UISprite>();

	/// <summary>
	/// ui labels added to the list by user.
	/// </summary>
	private List<UILabel> mListLabel = new List<UILabel>();

	/// <summary>
	/// all box collider is get and add to the list when the scene ui is loaded.
	/// </summary>
	private List<BoxCollider> mListBoxCollider = new List<BoxCollider>();

	/// <summary>
	/// Called from both Start and LoadSceneAsync. Only the first call has any effect.
	/// </summary>
	void AwakeInit()
	{
		if(!mAwakeFlag)
		{
			mAwakeFlag = true;
			mLoadOverFlag = false;
            NotificationCenter.DefaultCenter().AddObserver(this, "RefreshSceneData");
			InitMsgData();
		}
	}

	void Start()
	{
		AwakeInit();
		OnStart();
    }

	public void OnDestroyBack()
	{
		OnOnDestroy();
		// The subclass cleans up first, then coroutines stop, including any load still running.
		StopAllCoroutines();
	}

	void Update()
	{
		if(mLoadOverFlag)
		{
			//normal update
			OnUpdate();
			
			//second update
			float fTime = IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
			mLocalTimeCount += fTime;
			// Subtracting 1 rather than resetting keeps the leftover time. For example, 0.98 +
			// 0.05 = 1.03 fires once and keeps 0.03. At most one tick fires per frame, so a long
			// frame carries its extra into later frames.
			if(mLocalTimeCount > 1)
			{
				mLocalTimeCount = mLocalTimeCount - 1;
				OnSecondUpdate();
			}
		}
	}

	void LateUpdate()
	{
		if(mLoadOverFlag)
		{
			//last update
			OnLateUpdate();
		}
	}

	public void ClickUIButton(GameObject click)
	{
		if(DelayClickEvent)
		{
			// A click within 0.3 s of the last accepted one is dropped without moving the window.
			// For example, clicks at 5.0, 5.2 and 5.31 give 5.0 and 5.31.
			if(RealTime.time - mClickBtnTime < 0.3f)
			{
				return;
			}
			else
			{
				// The window restarts even if loading has not finished and the click is ignored
				// below.
				mClickBtnTime = RealTime.time;
			}
		}
		
		if (mLoadOverFlag)
		{
			OnClickUIButton(click);
		}
	}

    private void RefreshSceneData(Notification ev)
	{
		if(mLoadOverFlag)
		{
			OnRefreshData();
		}
	}

	private void InitMsgData()
	{
		OnInitMsgData();
	}

	/// <summary>
	/// init scene resources path.
	/// </summary>
	private void InitScenePath()
	{
		OnInitScenePath();
	}

	/// <summary>
	/// init scene data.
	/// </summary>
	private void InitSceneData()
	{
		OnInitSceneData();
	}

	/// <summary>
	/// Plays the finish effect.
	/// </summary>
	public void PlayFinishEffect()
	{
		OnPlayFinishEffect();
		TweenPosition move = GetComponent<TweenPosition>();
		if(move != null)
		{
			// The position tween is removed once the finish effect has been started.
			Destroy(move);
		}
	}
	
	/******Interface******/
	protected virtual void OnStart(){ }
	protected virtual void OnOnDestroy(){ }
	protected virtual void OnUpdate(){	}
	protected virtual void OnLateUpdate(){	}
	protected virtual void OnSecondUpdate(){}
	protected virtual void OnClickUIButton(GameObject click){}
	protected virtual void OnRefreshData(){}
	protected virtual void OnInitMsgData(){}
	protected virtual void OnInitScenePath() { }
	protected virtual void OnInitSceneData(){}
	protected virtual void OnPlayFinishEffect(){}
	
	/******Method******/
	/// <summary>
	/// get the scene load ok flag show whether ok
	/// </summary>
	/// <returns>The load over flag.</returns>
	public bool GetLoadOverFlag()
	{
		return mLoadOverFlag;
	}
	
	/// <summary>
	/// get the scene ui load ok flag show whether ok
	/// </summary>
	/// <returns><c>true</c>, if load ui flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetLoadUIFlag()
	{
		return mLoadUIFlag;
	}

	/// <summary>
	/// get the msg init is ok flag
	/// </summary>
	/// <returns><c>true</c>, if msg over flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetMsgOverFlag()
	{
		return mMsgOverFlag;
	}
	
	/// <summary>
	/// set the msg init is ok flag by user
	/// </summary>
	public void SetMsgOverFlag(bool flag)
	{
		mMsgOverFlag = flag;
	}
	
	/// <summary>
	/// let the scene no load over .
	/// </summary>
	public void SetAllowOverFlag(bool flag)
	{
		mAllowOverFlag = flag;
	}
	
	/// <summary>
	/// set the flag destory the scene when the scene changed
	/// </summary>
	public void SetAllowDestoryFlag(bool flag)
	{
		mAllowDestoryFlag = flag;
	}
	
	/// <summary>
	/// get the flag whether the scene would destory when scene changed
	/// </summary>
	/// <returns><c>true</c>, if allow destory flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetAllowDestoryFlag()
	{
		return mAllowDestoryFlag;
	}

	/// <summary>
	/// Sets the scene path.
	/// </summary>
	/// <param name="path">Path.</param>
	public void SetScenePath(string path)
	{
		SetScenePath(path, true);
	}

	/// <summary>
	/// Sets the scene path.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="relevance">If set to <c>true</c> relevance.</param>
	public void SetScenePath(string path, bool relevance)
	{
		// This path is used only when no paths have been added to the list.
		mScenePath = path;
		mRelevance = relevance;
	}

	/// <summary>
	/// Adds the scene path.
	/// if relevance, you can use ResourceManager.ReleaseGameObject method to destory all the resources 
	/// exclude the recycled game object except.
	/// </summary>
	/// <param name="path">Path.</param>
	public void AddScenePath(string path)
	{
		mListScenePath.Add(path);
		mRelevance = true;
	}

	/// <summary>
	/// Adds the scene path.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="relevance">If set to <c>true</c> relevance.</param>
	public void AddScenePath(string path, bool relevance)
	{
		mListScenePath.Add(path);
		// mRelevance is shared by all paths, so the last Add or Set call decides it for every
		// layout.
		mRelevance = relevance;
	}
	
	/// <summary>
	/// add sprite to list by usr
	/// </summary>
	/// <param name="sprite">sprite</param>
	public void AddSpritToList(UISprite sprite)
	{
		mListSprite.Add(sprite);
	}
	
	/// <summary>
	/// add label to list by user
	/// </summary>
	/// <param name="label">label</param>
	public void AddLabelToList(UILabel label)
	{
		mListLabel.Add(label);
	}
	
	/// <summary>
	/// add box collider to list by user
	/// </summary>
	/// <param name="box">box collider</param>
	public void AddBoxColliderToList(BoxCollider box)
	{
		mListBoxCollider.Add(box);
	}
	
	/// <summary>
	/// Gets the sprite list with out state.
	/// </summary>
	/// <returns>The list sprite.</returns>
	public List<UISprite> GetListSprite()
	{
		// This is the live list, so changes made by a caller affect the stored list.
		return mListSprite;
	}
	
	/// <summary>
	/// Gets the label list with out state.
	/// </summary>
	/// <returns>The list label.</returns>
	public List<UILabel> GetListLabel()
	{
		return mListLabel;
	}
	
	/// <summary>
	/// Gets the box collider list.
	/// </summary>
	/// <returns>The list box collider.</returns>
	public List<BoxCollider> GetListBoxCollider()
	{
		return mListBoxCollider;
	}
	
	/// <summary>
	/// when scene changed, delete all the stored data
	/// </summary>
	void ClearListSpriteAndLabelAndBoxCollider()
	{
		mListSprite.Clear();
		mListLabel.Clear();
		mListBoxCollider.Clear();
	}

	/// <summary>
	/// Loads the scene async.
	/// </summary>
    /// <returns>The scene async.</returns>
	public IEnumerator LoadSceneAsync()
	{
		// LoadSceneAsync may run before Start, so it runs the one-time setup itself. The
		// mAwakeFlag guard keeps the observer from being registered twice and InitMsgData from
		// running twice.
		AwakeInit();
		InitScenePath();

		//init scene resources path
		//if mListScenePath is empty,use mScenePath directly
        if (mListScenePath.Count > 0)
        {
            // Several layouts share this one container, which is reset to the parent's origin,
            // rotation and scale.
            mUI = new GameObject("UI");

            mUI.transform.parent = gameObject.transform;
            mUI.transform.localPosition = Vector3.zero;
            mUI.transform.localEulerAngles = Vector3.zero;
            mUI.transform.localScale = Vector3.one;

            for(int i=0, max=mListScenePath.Count ; i<max ; ++i)
            {
                string path = mListScenePath[i];

                ZalveFen.GTResourceManager.GameObjectHolder holder = new ZalveFen.GTResourceManager.GameObjectHolder();
                // Layouts load one after another, in list order. The holder is not kept, so mUI
                // refers only to the container.
                yield return StartCoroutine(ZalveFen.GTResourceManager.CreateUIGameObjectAsync(holder, path, true, mUI.transform, mRelevance, this));
            }
        }
        else
        {
            ZalveFen.GTResourceManager.GameObjectHolder holder = new ZalveFen.GTResourceManager.GameObjectHolder();
            yield return StartCoroutine(ZalveFen.GTResourceManager.CreateUIGameObjectAsync(holder, mScenePath, true, transform, mRelevance, this));
            // If the layout fails to load, mUI stays null, and texture loading and button wiring
            // are skipped.
            if (holder != null && holder.obj != null)
            {
                mUI = holder.obj;
            }
        }
		
		//UI is loaded completely
		mLoadUIFlag = true;
		
		//wait until the message data is ready
		while(!mMsgOverFlag)
		{
			// Waits one frame at a time until SetMsgOverFlag(true) is called. If that never
			// happens, loading never finishes and no update, click or refresh hook ever runs.
			yield return 1;
		}
		
		if (mUI != null)
		{
            PAutoUITexture[] autoTexs = mUI.GetComponentsInChildren<PAutoUITexture>(true);
            for (int i = 0, max = autoTexs.Length; i < max; ++i)
            {
                PAutoUITexture autoTex = autoTexs[i];
                // Textures with no path are skipped. The rest load one at a time, so each one adds
                // to the total load time.
                if(!string.IsNullOrEmpty(autoTex.TexPath))
                {
                    yield return StartCoroutine(autoTex.InitData(true));
                }
            }
            
            BoxCollider[] triggers = mUI.GetComponentsInChildren<BoxCollider>(true);
            for(int i=0, max=triggers.Length ; i<max ; ++i)
            {
                BoxCollider trigger = triggers[i];
                // Only objects whose name starts with "Btn" get the click handler, but every
                // collider still goes into the list.
                if (trigger.gameObject.name.StartsWith("Btn"))
                {
                    UIEventListener listener = UIEventListener.Get(trigger.gameObject);
                    listener.onClick = ClickUIButton;
                }

                //add all the box collider to list for other operation such as with state
                AddBoxColliderToList(trigger);

                UIButtonScale btnScale = trigger.gameObject.GetComponent<UIButtonScale>();
                if(btnScale != null)
                {
                    // Hover scale of one means hovering never scales the button.
                    btnScale.hover = Vector3.one;
                }
            }
		}

		//user init data
		InitSceneData();
		// Set only after InitSceneData, so the update, click and refresh hooks never see the
		// screen before its data is initialised.
		mLoadOverFlag = true;
		
		//stop loading until user allow
		while(!mAllowOverFlag)
		{
			yield return 1;
		}
	}
}
