/*
 * Plays a card-draw animation on a panel loaded from "UI/Combat/PanelGetEffect.prefab".
 * OnInitSceneData caches named child objects into the public fields, then reads the effect type
 * from HRLogicCombat to pick a sequence. Type 4 runs InitData as a prelude, which then chains into
 * InitData2; types 1, 2, 3 and 5 start InitData2 directly. InitData2 ends in SetCardShowEffect,
 * which reveals ten cards for type 4 and one card otherwise. Every step is a coroutine that shares
 * the cached fields and NGUI tween components, so those fields must be filled before the
 * coroutines reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

public class HRSceneGetEffect : GTScene
{
	[HideInInspector]
	public bool mBegin;
	/// <summary>
	/// Filled by the name lookup in OnInitSceneData. A child with no matching name leaves its field
	/// null.
	/// </summary>
	[HideInInspector]
	public GameObject mSpriteBack;
    [HideInInspector]
    public GameObject mSpriteMove;
    [HideInInspector]
    public GameObject mSpriteStar01;
    [HideInInspector]
    public GameObject mSpriteStar02;
    [HideInInspector]
    public GameObject mSpriteStar1;
    [HideInInspector]
    public GameObject mSpriteStar2;
    [HideInInspector]
    public GameObject mSpriteStar3;
    [HideInInspector]
    public GameObject mSpriteStar4;
    [HideInInspector]
    public GameObject mSpriteStar5;
    [HideInInspector]
    public GameObject mSpriteStar6;
    [HideInInspector]
    public GameObject mSpriteStar66;
    [HideInInspector]
    public GameObject mSpriteStar7;
    [HideInInspector]
    public GameObject mSpriteStar8;
    [HideInInspector]
    public GameObject mSpriteStar9;
    [HideInInspector]
    public GameObject mSpriteStar10;
    [HideInInspector]
    public GameObject mGroupCard;

	/// <summary>
	/// Starts InitData2 directly, so the type-4 prelude in InitData is skipped. The scene registers
	/// for a "PlayEffectShow" message in RegisterMessage.
	/// </summary>
	private void PlayEffectShow()
	{
		StartCoroutine(InitData2());
	}
	protected override void OnStart()
	{
		base.OnStart();
		if (DebugLogSwitch)
		{
		}
	}

	/// <summary>
	/// Stopping coroutines here keeps pending WaitForSeconds steps from running against objects of
	/// a destroyed scene.
	/// </summary>
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		DealClickUIButton(click);
	}

	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Combat/PanelGetEffect.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
        // The parameterless GetComponentsInChildren skips inactive objects, so a child that is
        // inactive at this point is not cached. The search also includes this object itself. If
        // two children share a name, the one visited last wins.
        if (this.mUI != null)
        {
            foreach (Transform child in base.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject.name.Equals("SpriteBack"))
                {
                    this.mSpriteBack = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteMove"))
                {
                    this.mSpriteMove = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar01"))
                {
                    this.mSpriteStar01 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar02"))
                {
                    this.mSpriteStar02 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar1"))
                {
                    this.mSpriteStar1 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar2"))
                {
                    this.mSpriteStar2 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar3"))
                {
                    this.mSpriteStar3 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar4"))
                {
                    this.mSpriteStar4 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar5"))
                {
                    this.mSpriteStar5 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar6"))
                {
                    this.mSpriteStar6 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar66"))
                {
                    this.mSpriteStar66 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar7"))
                {
                    this.mSpriteStar7 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar8"))
                {
                    this.mSpriteStar8 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar9"))
                {
                    this.mSpriteStar9 = child.gameObject;
                }
                else if (child.gameObject.name.Equals("GroupCard"))
                {
                    this.mGroupCard = child.gameObject;
                }
                else if (child.gameObject.name.Equals("SpriteStar10"))
                {
                    this.mSpriteStar10 = child.gameObject;
                }
            }
        }

        // Any type other than 1 to 5 starts no coroutine, and the panel stays in its prefab state.
        int type = HRLogicCombat.GetInstance().GetEffectType();
        if (type == 1)
        {
            StartCoroutine(InitData2());
        }
        else if (type == 2)
        {
            StartCoroutine(InitData2());
        }
        else if (type == 3)
        {
            StartCoroutine(InitData2());
        }
        else if (type == 4)
        {
            StartCoroutine(InitData());
        }
        else if (type == 5)
        {
            StartCoroutine(InitData2());
        }
	}

    /// <summary>
    /// Prelude for type 4. It shows single frames of the "ChouPai" asset, sets up the moving and
    /// scaling sprites, and after one second hands off to InitData2.
    /// </summary>
    private IEnumerator InitData()
    {

        List<string> list = new List<string>();
        list.Add("ChouPai");
        // PlayEffect always names the "ChouPai" asset, so that asset has to finish loading before
        // any frame is shown.
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(list));
        
        // Start and end frames are equal (34 to 34), so each call here shows one fixed frame. The
        // last argument is the depth.
        PlayEffect(mSpriteBack, 0, 34, 34, 0);
        PlayEffect(mSpriteStar1, 0, 30, 30, 1);
        PlayEffect(mSpriteStar2, 0, 31, 31, 2);
        PlayEffect(mSpriteStar3, 0, 32, 32, 3);
        PlayEffect(mSpriteStar4, 0, 19, 19, 4);
        // Scaling the parent also scales every sibling under it, not only mSpriteBack.
        mSpriteBack.transform.parent.localScale = new Vector3(7, 7, 1);
        mSpriteStar1.transform.parent.localScale = new Vector3(5, 5, 1);
        PlayEffect(mSpriteMove, 0, 3, 3, 10);
        // With a zero wait the tween still starts one frame later, so the parent scale set two
        // lines below is applied before the slide from x = -90 to -50 begins.
        StartCoroutine(PlayEffectMove(mSpriteMove, new Vector3(-90, 0, 0), new Vector3(-50, 0, 0), 0, 1f));
        StartCoroutine(PlayEffectScale(mSpriteStar4, new Vector3(1, 1, 1), new Vector3(7, 8, 1), 0, 1));
        mSpriteMove.transform.parent.localScale = new Vector3(10, 7, 1);


        // Takes the first PFixParticle found under this scene. It is bound to mSpriteStar2's
        // UISprite when one exists, and its render queue is reset either way.
        PFixParticle script = transform.GetComponentInChildren<PFixParticle>();
        if (script != null)
        {
            UISprite sprite0 = mSpriteStar2.GetComponent<UISprite>();
            if (sprite0 != null)
            {
                script.widget = sprite0;
            }
            script.ResetRenderQueue();
        }
        // The one-second destroy delay matches the one-second wait below, so both stars disappear
        // just as InitData2 starts.
        GameObject.Destroy(mSpriteStar01, 1);
        GameObject.Destroy(mSpriteStar02, 1);
        yield return new WaitForSeconds(1f);
        // Started without yield, so InitData ends here while InitData2 runs on its own.
        StartCoroutine(InitData2());

    }
    /// <summary>
    /// Main sequence. It loads the effect and the three voice clips, resets objects that InitData
    /// may have changed, animates for 0.5 s plus 0.2 s, then calls SetCardShowEffect.
    /// </summary>
    private IEnumerator InitData2()
    {
        List<string> list = new List<string>();
        list.Add("ChouPai");
		
		List<string> musiclist = new List<string>();
        musiclist.Add("chouka1");
        musiclist.Add("chouka2");
        musiclist.Add("chouka3");
		
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(list));
		yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(musiclist));
		
        // In the type-4 path, InitData left mSpriteMove tweened and its parent scaled to (10,7,1).
        // Turning off the TweenPosition stops it from writing the old position back over this
        // reset.
        mSpriteMove.transform.localEulerAngles = new Vector3(0, 0, 0);
        mSpriteMove.transform.parent.localEulerAngles = new Vector3(0, 0, 0);
        mSpriteMove.transform.parent.localScale = new Vector3(10, 15, 0);
        mSpriteMove.transform.localPosition = new Vector3(0, 0, 0);
        TweenPosition tween = mSpriteMove.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.enabled = false;
        }
        PlayEffect(mSpriteMove, 0, 29, 29, 0);
        PlayEffect(mSpriteStar5, 0, 23, 23, 5);

        PlayEffect(mSpriteStar4, 0, 1, 1, 4);

        PlayEffect(mSpriteStar8, 0, 17, 17, 4);
        PlayEffect(mSpriteStar9, 0, 17, 17, 4);
        PlayEffect(mSpriteBack, 0, 18, 18, 4);
		
		
        // Auto-rotation is switched off before the angles are zeroed; if it stayed on, it would
        // keep turning the sprite.
        PAutoRotation rotation = mSpriteBack.GetComponent<PAutoRotation>();
        if (rotation != null)
        {
            rotation.enabled = false;
        }
        mSpriteBack.transform.localEulerAngles = new Vector3(0, 0, 0);
        mSpriteBack.transform.localScale = new Vector3(3, 3, 1);
        mSpriteBack.transform.parent.localScale = new Vector3(1, 1, 1);

        // The fade and the scale both run for 0.5 s, so mSpriteStar9 grows to double size while
        // fading from alpha 1 to 0.
        StartCoroutine(PlayEffectColor(mSpriteStar9, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0, 0.5f));
        StartCoroutine(PlayEffectScale(mSpriteStar9, new Vector3(1, 1, 1), new Vector3(2, 2, 1), 0, 0.5f));

        // Disabling TweenScale keeps the type-4 tween from InitData (toward (7,8,1)) from
        // overwriting this fixed scale of 6.
        mSpriteStar4.transform.localScale = new Vector3(6, 6, 1);
        TweenScale scale = mSpriteStar4.GetComponent<TweenScale>();
        if (scale != null)
        {
            scale.enabled = false;
        }
		
        // Both slides last 0.5 s, the same as the wait below, so the voice plays as they arrive.
        StartCoroutine(PlayEffectMove(mSpriteStar5, new Vector3(0,200,0), new Vector3(0,40,0), 0, 0.5f));
        StartCoroutine(PlayEffectMove(mSpriteBack, new Vector3(0,800,0), new Vector3(0,0,0), 0, 0.5f));
        yield return new WaitForSeconds(0.5f);

        HRMusicManager.GetInstance().PlayVoice("chouka3");

        // The two stars play frames 25 to 28 and are hidden 0.3 s later.
        StartCoroutine(SetPlayEnd(mSpriteStar6, 0.3f));
        StartCoroutine(SetPlayEnd(mSpriteStar66, 0.3f));
        PlayEffect(mSpriteStar6, 0, 25, 28, 6);
        PlayEffect(mSpriteStar66, 0, 25, 28, 7);
        PlayEffect(mSpriteStar10, 0, 4, 10, 10);
        StartCoroutine(PlayEffectScale(mSpriteStar10, new Vector3(1, 1, 1), new Vector3(5, 5, 1), 0, 0.2f));
        StartCoroutine(PlayEffectColor(mSpriteStar10, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0, 0.5f));
        mSpriteStar66.transform.localPosition = new Vector3(0, 50, 0);
        mSpriteStar6.transform.localPosition = new Vector3(0, 50, 0);
		
		// A zero delay still waits one frame before mSpriteBack is deactivated.
		StartCoroutine(SetPlayEnd(mSpriteBack, 0));

        PlayEffect(mSpriteStar7, 0, 13, 16, 6);
        StartCoroutine(PlayEffectColor(mSpriteStar5, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0, 0.5f));
        StartCoroutine(PlayEffectScale(mSpriteStar7, new Vector3(1, 1, 1), new Vector3(5, 5, 1), 0, 0.2f));
		StartCoroutine(SetPlayEnd(mSpriteStar7, 0.2f));
        // For types other than 4, the cards appear 0.7 s after the assets load (0.5 s plus 0.2 s).
        // mSpriteStar10 and mSpriteStar8 are hidden 0.3 s after the card reveal starts.
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(SetPlayEnd(mSpriteStar10, 0.3f));
        StartCoroutine(SetPlayEnd(mSpriteStar8, 0.3f));
        SetCardShowEffect();
    }
    /// <summary>
    /// Deactivates obj after time0 seconds. It is used to end effects whose frame ranges would
    /// otherwise stay on screen.
    /// </summary>
    private IEnumerator SetPlayEnd(GameObject obj ,float time0)
    {
        yield return new WaitForSeconds(time0);
        NGUITools.SetActive(obj, false);
    }
    /// <summary>
    /// Activates the target, then reuses or adds one PPlaySkillEffect on it. Each call sets the
    /// frame interval to 0.08 s and plays frames start to end of "ChouPai" at the given depth.
    /// </summary>
    private void PlayEffect(GameObject tager ,int PlayNum, int start, int end, int depth)
    {
        NGUITools.SetActive(tager, true);
        PPlaySkillEffect script = tager.GetComponent<PPlaySkillEffect>();
        if (script == null)
        {
            script = tager.AddComponent<PPlaySkillEffect>();
        }
        script.PlayDeltaTime = 0.08f;
        script.PlayEffect(tager, "ChouPai", PlayNum, start, end, depth);
    }
    /// <summary>
    /// The tween component is reused, so a later call on the same object replaces the settings of
    /// an earlier one. ResetToBeginning before Play(true) restarts the tween from 'from' even if it
    /// had already finished.
    /// </summary>
    private IEnumerator PlayEffectScale(GameObject tager, Vector3 start, Vector3 end, float wait, float time)
    {
        yield return new WaitForSeconds(wait);

        NGUITools.SetActive(tager, true);
        TweenScale script = tager.GetComponent<TweenScale>();
        if (script == null)
        {
            script = tager.AddComponent<TweenScale>();
        }

        script.from = start;
        script.to = end;
        script.duration = time;
        script.ResetToBeginning();
        script.Play(true);
    }
    /// <summary>
    /// Same wait, activate, reuse and restart pattern as PlayEffectScale, applied to local
    /// position.
    /// </summary>
    private IEnumerator PlayEffectMove(GameObject tager, Vector3 start, Vector3 end, float wait, float time)
    {
        yield return new WaitForSeconds(wait);
        NGUITools.SetActive(tager, true);
        TweenPosition script = tager.GetComponent<TweenPosition>();
        if (script == null)
        {
            script = tager.AddComponent<TweenPosition>();
        }
        script.from = start;
        script.to = end;
        script.duration = time;
        script.ResetToBeginning();
        script.Play(true);
    }
    /// <summary>
    /// Same pattern for color. The callers here all tween alpha from 1 to 0, which fades the target
    /// out.
    /// </summary>
    private IEnumerator PlayEffectColor(GameObject tager, Color start, Color end, float wait, float time)
    {
        yield return new WaitForSeconds(wait);
        NGUITools.SetActive(tager, true);
        TweenColor script = tager.GetComponent<TweenColor>();
        if (script == null)
        {
            script = tager.AddComponent<TweenColor>();
        }
        script.from = start;
        script.to = end;
        script.duration = time;
        script.ResetToBeginning();
        script.Play(true);
    }
	/// <summary>
    /// 抽出卡牌效果
    /// </summary>
    private void SetCardShowEffect()
    {
        // The type is read again here, so the branch taken matches the sequence that
        // OnInitSceneData chose.
        int type = HRLogicCombat.GetInstance().GetEffectType();
        if (type == 4)
        {
            // Builds a two-row, five-column grid. For i = 0: x = 65 and y = -(15 + 75) = -90. For
            // i = 7: x = 2*130 + 65 = 325 and y = -(150 + 45 + 75) = -270. After the shift by
            // (-325, 650) below, the columns sit at -260, -130, 0, 130, 260 and the rows at y =
            // 560 and 380.
            List<Vector2> list = GetTablePosition(10, 2, 5, new Vector2(0, 15), new Vector2(130, 150),true);
            // Looks up Card0 to Card9 under mGroupCard. A card that is missing is skipped, and its
            // grid slot goes unused.
            for (int i = 0; i < 10; i++)
            {
                GameObject card = PublicFunction.FindChildByNameInTager(mGroupCard, "Card" + i.ToString());
                if (card != null)
                {
                    PlayEffect(card, 0, 20, 20, 7);
                    // Fans the cards out on an ellipse with radii 200 by 150, placed 36 degrees
                    // apart: i = 0 goes to (200,0) and i = 5 to about (-200,0). Each start is
                    // staggered by 0.01 s per card, and each move lasts 0.1 s.
                    StartCoroutine(PlayEffectMove(card, new Vector3(0, 0, 0), new Vector3(Mathf.Cos(i * 36 * Mathf.PI / 180) * 200, Mathf.Sin(i * 36 * Mathf.PI / 180) * 150, 0), 0.01f * i, 0.1f));
                    card.transform.localEulerAngles = new Vector3(0, 0, 36 * i);
                    // Starts at 0.1*i + 0.2 s, after the fan-out has finished. The Vector2 slot
                    // converts to a Vector3 with z = 0.
                    StartCoroutine(PlayEffectMove2(card, new Vector3(0, 0, 0), list[i] + new Vector2(-325, 650), 0.1f * i + 0.2f, 0.3f));
                    // The fade and the flip to frame 2 both start at 0.1*i + 0.5 s, which is the
                    // moment that card's 0.3 s move to the grid ends.
                    StartCoroutine(PlayEffectColor(card, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0.1f * i + 0.5f, 0.3f));
                    StartCoroutine(PlayEffectMove3( card, 0.1f * i + 0.5f));
                    // Posted right away, once for each card found, so up to ten notifications are
                    // sent before any card lands.
                    NotificationCenter.DefaultCenter().PostNotification(this, HRLogicCombat.GetInstance().GetmFunctionName());
                }
            }
        }
        else
        {
            // Single-card reveal. The card rises to (0,251,0) over 0.3 s while auto-rotating. The
            // no-argument PlayEffectMove2 then stops the rotation at 0.3 s, while the fade also
            // begins.
            GameObject card = PublicFunction.FindChildByNameInTager(mGroupCard, "Card0");
            PlayEffect(card, 0, 20, 20, 7);
            StartCoroutine(PlayEffectMove2(card, new Vector3(0, 0, 0), new Vector3(0, 251, 0), 0, 0.3f));
            PAutoRotation rotation = card.GetComponent<PAutoRotation>();
            if (rotation == null)
            {
                rotation = card.AddComponent<PAutoRotation>();
            }
            rotation.Vectory = 0.1f;
            StartCoroutine(PlayEffectMove2(card));
            StartCoroutine(PlayEffectColor(card, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0.3f, 0.3f));
        }
    }
    /// <summary>
    /// Runs after the single card's 0.3 s rise. It squares the card, shows frame 2, and posts the
    /// notification once the card has landed.
    /// </summary>
    private IEnumerator PlayEffectMove2(GameObject tager)
    {
        yield return new WaitForSeconds(0.3f);
        PAutoRotation script = tager.GetComponent<PAutoRotation>();
        if (script != null)
        {
            script.enabled = false;
        }
        tager.transform.localEulerAngles = new Vector3(0, 0, 0);
        PlayEffect(tager, 0, 2, 2, 7);
        NotificationCenter.DefaultCenter().PostNotification(this, HRLogicCombat.GetInstance().GetmFunctionName());
    }
	/// <summary>
	/// Same as the one-argument PlayEffectMove2 but without the notification, because the type-4
	/// path already posted it when the cards started moving.
	/// </summary>
	private IEnumerator PlayEffectMove3( GameObject tager, float time)
    {
        yield return new WaitForSeconds(time);
        PAutoRotation script = tager.GetComponent<PAutoRotation>();
        if (script != null)
        {
            script.enabled = false;
        }
        tager.transform.localEulerAngles = new Vector3(0, 0, 0);
        PlayEffect(tager, 0, 2, 2, 7);
    }
    /// <summary>
    /// Tweens position, rotation and scale together over 'time'. The start parameter is ignored.
    /// </summary>
    private IEnumerator PlayEffectMove2(GameObject tager, Vector3 start, Vector3 end, float wait, float time)
    {
        yield return new WaitForSeconds(wait);
        TweenPosition script = tager.GetComponent<TweenPosition>();
        if (script == null)
        {
            script = tager.AddComponent<TweenPosition>();
        }
        // Starting from the current position lets the card continue from wherever the fan-out
        // tween left it.
        script.from = tager.transform.localPosition;
        script.to = end;
        script.duration = time;
        script.ResetToBeginning();
        script.Play(true);

        TweenRotation script1 = tager.GetComponent<TweenRotation>();
        if (script1 == null)
        {
            script1 = tager.AddComponent<TweenRotation>();
        }
        // Rotation goes to zero from the current angle. In the type-4 path that undoes the 36*i
        // tilt set in SetCardShowEffect.
        script1.from =  tager.transform.localEulerAngles;
        script1.to = Vector3.zero;
        script1.duration = time;
        script1.ResetToBeginning();
        script1.Play(true);

        TweenScale script3 = tager.GetComponent<TweenScale>();
        if (script3 == null)
        {
            script3 = tager.AddComponent<TweenScale>();
        }
        script3.from = tager.transform.localScale;
        // The grid cards grow to 1.5 and the single card grows to 3.
        int type = HRLogicCombat.GetInstance().GetEffectType();
        if (type == 4)
        {
            script3.to = new Vector3(1.5f, 1.5f, 1f);
        }
        else
        {
            script3.to = new Vector3(3, 3, 1);
        }

        script3.duration = time;
        script3.ResetToBeginning();
        script3.Play(true);
		// The voice plays when the tweens finish. In the type-4 path this happens once per card,
		// 0.1 s apart.
		yield return new WaitForSeconds(time);

        HRMusicManager.GetInstance().PlayVoice("chouka3");

    }
    private void RegisterMessage() { NotificationCenter.DefaultCenter().AddObserver(this, "PlayEffectShow"); }

    void ReturnUILoadingBack(Notification ev)
    {
    }

    void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnTrainingWillBe"))
        {
        }
    }
    /// <summary>
    /// 获取UITable的位置，可以指定是横排或者是竖排，并且得到的制定的顺序刚好是UITab显示的顺序
    /// </summary>
    /// <param name="allNum">总数量</param>
    /// <param name="lineCount">行数</param>
    /// <param name="perLineCount">每行数量</param>
    /// <param name="offset">padding</param>
    /// <param name="size">sprite每个单个Item的大小</param>
    /// <param name="dir">方向 true横排，false竖排</param>
    public List<Vector2> GetTablePosition(int allNum, int lineCount, int perLineCount, Vector2 offset, Vector2 size, bool dir)
    {
        // Returns one centre per item, with y negated so that rows run downward. Items wrap into
        // further pages once lineCount * perLineCount items are placed.
        List<Vector2> positions = new List<Vector2>();
        positions.Clear();
        Vector2 key = Vector2.zero;
        // Without this guard, the division and modulo below would divide by zero. The caller
        // receives an empty list.
        if (lineCount == 0 || perLineCount == 0)
        {
            Debug.LogError("lineCount == 0 || perCount == 0");
            return positions;
        }

        // 放置位置
        for (int i = 0; i < allNum; i++)
        {
            // 计算当前index对应的那一页数
            int nowPageNum = i / (lineCount * perLineCount);
            // nowIndex is the position inside the page. With 2*5 = 10 cells per page, items 0 to 9
            // are all on page 0.
            int nowIndex = i % (lineCount * perLineCount);

            if (dir)
            {
                // 横排规则
                // X
                int nowx = nowIndex % perLineCount;
                // Each cell has offset.x padding on both sides, so one page is
                // perLineCount*(size.x + 2*offset.x) wide. The item's centre adds nowx whole
                // cells, one left padding, and half a width.
                key.x = (size.x * perLineCount + offset.x * perLineCount * 2) * nowPageNum + size.x * nowx +
                    offset.x * (2 * nowx + 1) + size.x / 2;
                // Y
                int nowy = nowIndex / perLineCount;
                key.y = size.y * nowy + offset.y * (2 * nowy + 1) + size.y / 2;
                // NGUI's y axis points up, so the value is negated to make later rows appear
                // lower.
                key.y *= -1;
            }
            else
            {
                // 竖排规则
                // X
                int nowx = nowIndex % perLineCount;
                key.x = size.x * nowx + offset.x * (2 * nowx + 1) + size.x / 2;
                // Y
                int nowy = nowIndex / perLineCount;
                // In vertical mode, pages stack along y using the same padded-cell arithmetic as
                // the x formula in horizontal mode.
                key.y = (size.y * lineCount + offset.y * lineCount * 2) * nowPageNum + size.y * nowy +
                    offset.y * (2 * nowy + 1) + size.y / 2;
                key.y *= -1;
            }


            // Vector2 is a struct, so Add stores a copy, and reusing key on the next pass does not
            // change earlier entries.
            positions.Add(key);
        }
        return positions;
    }

}
