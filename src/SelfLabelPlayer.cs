/*
 * Shows one floating combat popup (a red damage number with an optional caption sprite, a green
 * heal number, or a rage up/down caption) and then destroys its own GameObject. Each public Show
 * method picks a label, sets its bitmap font and text, and ends in one of two animations. One is a
 * position tween that drifts the object 40 units and destroys it when done. The other is a scale
 * pop chain on the label, driven by NGUI tween callbacks named as strings. The hurt and heal
 * variants wait in a coroutine first, and each Show method returns a time in seconds built from
 * its delay or mTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SelfLabelPlayer : MonoBehaviour {
    /// <summary>
    /// Label currently in use; the scale tweens and the final shrink read it, so it must be set
    /// before any of them run.
    /// </summary>
    protected UILabel mUILabelPublic;
    public UILabel mUILabelPublic1;
    public UILabel mUILabelPublic2;
    public UISprite mSpritePublic;
    public int mKey;
    public int mType;

    /// <summary>
    /// Duration in seconds of the 40-unit drift tween and the value the drift paths return; the
    /// scale path's destroy backstop also adds mTime/5, which is 0.1 s at the default 0.5.
    /// </summary>
    public float mTime = 0.5f;

    void Start() {
        if (mSpritePublic == null) {
            // Falls back to the first child sprite, since every caption step in the Show methods
            // writes to mSpritePublic.
            mSpritePublic = GetComponentInChildren<UISprite>();
        }
        NGUITools.SetActive(this.gameObject, true);
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Rage-up caption: empties the number label, shows the caption sprite centered, then drifts up
    /// 40 units and returns mTime.
    /// </summary>
    public float ShowBloodRedAngerUp() {
        mUILabelPublic = mUILabelPublic1;
        NGUITools.SetActive(this.gameObject, true);
        if (mUILabelPublic == null) {
            mUILabelPublic = GetComponentInChildren<UILabel>();
        }
        if (mUILabelPublic != null) {
            mUILabelPublic.bitmapFont = ZalveFen.GTResourceManager.GetCombatNumFont("1");
            mUILabelPublic.text = string.Empty;
            mSpritePublic.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_2");
            mSpritePublic.MakePixelPerfect();
            mSpritePublic.transform.localPosition = Vector3.zero;
            // Depth 44 keeps the caption below the number labels, which the hurt and heal paths
            // put at depth 50.
            mSpritePublic.depth = 35 + 9;
        }
        return AddSelfDestoryUp();
    }
    /// <summary>
    /// Same as ShowBloodRedAngerUp with a different caption sprite and a downward drift.
    /// </summary>
    public float ShowBloodRedAngerDown() {
        mUILabelPublic = mUILabelPublic1;
        NGUITools.SetActive(this.gameObject, true);
        if (mUILabelPublic == null) {
            mUILabelPublic = GetComponentInChildren<UILabel>();
        }
        if (mUILabelPublic != null) {
            mUILabelPublic.bitmapFont = ZalveFen.GTResourceManager.GetCombatNumFont("1");
            mUILabelPublic.text = string.Empty;
            mSpritePublic.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_1");
            mSpritePublic.MakePixelPerfect();
            mSpritePublic.transform.localPosition = Vector3.zero;
            mSpritePublic.depth = 35 + 9;
        }
        return AddSelfDestoryDown();
    }

    /// <summary>
    /// Damage popup: records Type for the coroutine and returns timewait plus mTime, e.g. timewait
    /// 0.3 with the default mTime gives 0.8.
    /// </summary>
    public float ShowBloodRedHurtOnce(int Num, float timewait,int Type) {
        mType = Type;
        NGUITools.SetActive(this.gameObject, true);
        StartCoroutine(WaitShowBloodRedHurtOnce(Num.ToString(),timewait));
        return mTime+timewait;
    }
    /// <summary>
    /// After timewait, writes "-Num" and picks caption and animation by mType: 0 hides the sprite,
    /// 1 and 2 show a caption, and all three use the scale pop; 3 and 4 show a caption and drift
    /// up; 5 and 6 blank the number so only the caption drifts up.
    /// </summary>
    IEnumerator WaitShowBloodRedHurtOnce(string Num ,float timewait)
    {
        yield return new WaitForSeconds(timewait);

        mUILabelPublic = mUILabelPublic1;

        if (mUILabelPublic == null)
        {
            mUILabelPublic = GetComponentInChildren<UILabel>();
        }
        if (mUILabelPublic != null)
        {
            // Type 1 uses font "1" at size 40; every other type uses font "3" at the label's
            // existing size.
            if (mType == 1)
            {
                mUILabelPublic.bitmapFont = ZalveFen.GTResourceManager.GetCombatNumFont("1");
                mUILabelPublic.fontSize = 40;
            }
            else
            {
                mUILabelPublic.bitmapFont = ZalveFen.GTResourceManager.GetCombatNumFont("3");
            }
            mUILabelPublic.text = "-" + Num.ToString();
            mUILabelPublic.depth = 50;
        }

        // The animation and teardown start only inside this block, and only for mType 0 to 6.
        if (mSpritePublic != null)
        {
            if (mType == 0)//普通
            {
                mSpritePublic.enabled = false;
                AddSelfBigShow2();
            }
            else if (mType == 1)//暴击
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_9");
                AddSelfBigShow2();
            }
            else if (mType == 2)//愤怒
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_3");
                AddSelfBigShow2();
            }
            else if (mType == 3)//延伸
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_6");
                AddSelfDestoryUp();
            }
            else if (mType == 4)//暴击延伸
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_8");
                AddSelfDestoryUp();
            }
            else if (mType == 5)//反击
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_5");
                mUILabelPublic.text = string.Empty;
                AddSelfDestoryUp();
            }
            else if (mType == 6)//反击延伸
            {
                mSpritePublic.enabled = true;
                HRSceneManager.GetInstance().SetUISpriteName(mSpritePublic, "text_336_7");
                mUILabelPublic.text = string.Empty;
                AddSelfDestoryUp();
            }
            // Resizes the sprite to its new atlas image; this runs for every type, including 0
            // where the sprite is hidden.
            mSpritePublic.MakePixelPerfect();
        }
    }
    /// <summary>
    /// Heal popup: switches to the second label now and returns time0 alone, without adding mTime.
    /// </summary>
    public float ShowBloodGreenAdd(int Num, float time0)
    {
        mUILabelPublic = mUILabelPublic2;
        NGUITools.SetActive(this.gameObject, true);
        StartCoroutine(WaitShowBloodGreenAdd(Num, time0));
        return time0;
    }
    /// <summary>
    /// If mUILabelPublic2 is unassigned, falls back to the first child label and points
    /// mUILabelPublic at it too, so the scale chain animates the same label that shows "+Num".
    /// </summary>
    IEnumerator WaitShowBloodGreenAdd(int Num, float time0)
    {
        yield return new WaitForSeconds(time0);
        if (mUILabelPublic2 == null)
        {
            mUILabelPublic2 = GetComponentInChildren<UILabel>();
            mUILabelPublic = mUILabelPublic2;
        }
        if (mUILabelPublic2 != null)
        {
            mUILabelPublic.bitmapFont = ZalveFen.GTResourceManager.GetCombatNumFont("2");
            mUILabelPublic2.enabled = true;
            mUILabelPublic2.text = "+" + Num.ToString();
            mUILabelPublic2.depth = 50;
        }
        AddSelfBigShow();
    }
    /// <summary>
    /// Tweens this object's own TweenPosition, which must already exist on it, from the current
    /// local position to 40 units higher over mTime; NGUI then sends SelfDestoryLabel to this
    /// object when it finishes.
    /// </summary>
    private float AddSelfDestoryUp() {
        TweenPosition mTweenPositionT = this.gameObject.GetComponent<TweenPosition>();
        Vector3 V1 = this.transform.localPosition;
        mTweenPositionT.from = V1;
        mTweenPositionT.to = new Vector3(V1.x, V1.y + 40, V1.z);
        mTweenPositionT.ResetToBeginning();
        mTweenPositionT.duration = mTime;
        mTweenPositionT.callWhenFinished = "SelfDestoryLabel";
        mTweenPositionT.eventReceiver = gameObject;
        mTweenPositionT.Play(true);
        return mTime;
    }

    /// <summary>
    /// Same drift as AddSelfDestoryUp with y decreasing by 40.
    /// </summary>
    private float AddSelfDestoryDown() {
        TweenPosition mTweenPositionT = this.gameObject.GetComponent<TweenPosition>();
        Vector3 V1 = this.transform.localPosition;
        mTweenPositionT.from = V1;
        mTweenPositionT.to = new Vector3(V1.x, V1.y - 40, V1.z);
        mTweenPositionT.ResetToBeginning();
        mTweenPositionT.duration = mTime;
        mTweenPositionT.callWhenFinished = "SelfDestoryLabel";
        mTweenPositionT.eventReceiver = gameObject;
        mTweenPositionT.Play(true);
        return mTime;
    }

    /// <summary>
    /// Scale pop for the heal label: grows from 1 to 2 over 0.05 s, then the callbacks run
    /// SelfSmallLabelWaitTime, SelfSmallLabelRigthNow (shrink back over 0.1 s),
    /// SelfDestoryLabelWaitTime (wait GetmFast() seconds), SelfDestoryLabelWaitTime0 (shrink to
    /// 0.01) and finally SelfDestoryLabel.
    /// </summary>
    private float AddSelfBigShow() {
        TweenScale mTweenScaleT = mUILabelPublic.gameObject.GetComponent<TweenScale>();
        mTweenScaleT.from = new Vector3(1, 1, 1);
        mTweenScaleT.to = new Vector3(2,2, 1);
        mTweenScaleT.ResetToBeginning();
        mTweenScaleT.duration = 0.05f;
        mTweenScaleT.callWhenFinished = "SelfSmallLabelWaitTime";
        mTweenScaleT.ResetToBeginning();
        mTweenScaleT.eventReceiver = gameObject;
        mTweenScaleT.Play(true);

        // Backstop destroy: with GetmFast() returning 1 and mTime 0.5 this fires at 2.0 + 0.1 =
        // 2.1 s, while the callback chain ends near 0.05 + 0.1 + 1 + 0.06 = 1.21 s.
        Destroy(this.gameObject, 2.0f * HRLogicCombat.GetInstance().GetmFast() + mTime / 5);
        return mTime;
    }
    /// <summary>
    /// Same pop as AddSelfBigShow, but the grow step takes 0.1 s; the damage types 0, 1 and 2 use
    /// it.
    /// </summary>
    private float AddSelfBigShow2()
    {
        TweenScale mTweenScaleT = mUILabelPublic.gameObject.GetComponent<TweenScale>();
        mTweenScaleT.from = new Vector3(1, 1, 1);
        mTweenScaleT.to = new Vector3(2, 2, 1);
        mTweenScaleT.ResetToBeginning();
        mTweenScaleT.duration = 0.1f;
        mTweenScaleT.callWhenFinished = "SelfSmallLabelWaitTime";
        mTweenScaleT.eventReceiver = gameObject;
        mTweenScaleT.Play(true);

        Destroy(this.gameObject, 2.0f * HRLogicCombat.GetInstance().GetmFast() + mTime / 5);
        return mTime;
    }

    private void AddSelfBigShow3()
    {
        StartCoroutine(SelfDestoryLabelWaitTime0(0.5f * HRLogicCombat.GetInstance().GetmFast()));
    }
    /// <summary>
    /// Target of the tween callbacks, which reach it through the name string, so renaming it breaks
    /// the chain.
    /// </summary>
    void SelfDestoryLabel()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Holds the label at normal size for GetmFast() seconds before the final shrink.
    /// </summary>
    void SelfDestoryLabelWaitTime()
    {
        StartCoroutine(SelfDestoryLabelWaitTime0(1.0f * HRLogicCombat.GetInstance().GetmFast()));
    }

    void SelfDestoryLabelWaitTimeNoSmall()
    {
        StartCoroutine(SelfDestoryLabelWaitTime1(1.0f * HRLogicCombat.GetInstance().GetmFast()));
    }

    IEnumerator SelfDestoryLabelWaitTime1(float time0)
    {
        yield return new WaitForSeconds(time0);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Final step: shrinks the label from 1 to 0.01 over 0.3·GetmFast()/5 seconds (0.06 s when
    /// GetmFast() is 1), then destroys the object through SelfDestoryLabel.
    /// </summary>
    IEnumerator SelfDestoryLabelWaitTime0(float time0)
    {
        yield return new WaitForSeconds(time0);
        TweenScale script = mUILabelPublic.gameObject.GetComponent<TweenScale>();
        script.to = new Vector3(0.01f, 0.01f, 0.01f);
        script.from = new Vector3(1.0f, 1.0f, 1.0f);
        script.ResetToBeginning();
        script.duration = 0.3f * HRLogicCombat.GetInstance().GetmFast() / 5;
        script.callWhenFinished = "SelfDestoryLabel";
        script.eventReceiver = gameObject;
        script.Play(true);
    }

    void SelfSmallLabelWaitTime()
    {
        SelfSmallLabelRigthNow();
    }
    /// <summary>
    /// Shrinks the label from 2 back to 1 over 0.1 s, then hands off to SelfDestoryLabelWaitTime.
    /// </summary>
    void SelfSmallLabelRigthNow()
    {
        TweenScale mTweenScaleT = mUILabelPublic.gameObject.GetComponent<TweenScale>();
        mTweenScaleT.to = new Vector3(1, 1, 1);
        mTweenScaleT.from = new Vector3(2, 2, 1);
        mTweenScaleT.ResetToBeginning();
        mTweenScaleT.duration = 0.1f;
        mTweenScaleT.callWhenFinished = "SelfDestoryLabelWaitTime";
        mTweenScaleT.eventReceiver = gameObject;
        mTweenScaleT.Play(true);
    }

}
