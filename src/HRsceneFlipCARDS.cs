/*
 * Runs a six-card flip draw panel. On open it registers for server replies, requests the flip data
 * and shows a waiting screen. InitXmlData then finds the cards and controls by object name and
 * starts a looping pulse over the cards. A card click, when flips remain and the bag has room,
 * sends a flip request. The reply reveals that card through a SelfCARDS component, turns the other
 * five a second later and refreshes the remaining count. Continue turns every revealed card back
 * and restarts the pulse. clickObj, set on each card click, is shared by the reply handlers, the
 * light placement and the reveal order.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using System;

public class HRsceneFlipCARDS : GTScene
{
    private UILabel mLabelNums;

    private GameObject mGroup1;

    private GameObject mGroup2;
    
    private GameObject mGroup3;

    private GameObject mGroup4;

    private GameObject mGroup5;

    private GameObject mGroup6;

    /// <summary>
    /// Cards in the order GetComponentsInChildren finds them, which follows the hierarchy rather
    /// than the numbers in the names. InitXmlData fills it, and the reveal and reset passes use it.
    /// </summary>
    private List<GameObject> mListGroup = new List<GameObject>();

    private UILabel mLabelTheme;

    private JALTENORImageButton mBtnContinue;

    private GameObject mMask;

    private GameObject mLight;

	/// <summary>
	/// Pulse scales: a card grows from mSize1 to mSize2, 20% larger in x and y, and then back.
	/// </summary>
	private Vector3 mSize1 = new Vector3(1f,1f,1f);
	
	private Vector3 mSize2 = new Vector3(1.2f,1.2f,1f);

    /// <summary>
    /// Seconds for each half of a pulse, so one card takes 0.6 s to grow and shrink.
    /// </summary>
    private float mTime = 0.3f;

    /// <summary>
    /// Card last clicked; it is read when the flip reply arrives, so it must be set before
    /// SendClickInfo.
    /// </summary>
    private GameObject clickObj;

    /// <summary>
    /// KeepPlayEffect checks this after each shrink, and true ends its loop.
    /// </summary>
    private bool StopKeepPlayEffect = false;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        

        // Stops the endless KeepPlayEffect loop and any reveal or reset still waiting when the
        // scene is destroyed.
        base.StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        this.DealClickUIButton(click); 
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/MysteryShop/PanelFlipCARDS.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Observers are added before the init request so that its reply reaches ReturnFlipCARDS.
        this.RegisterMessage();

        // The waiting screen stays up until ReturnFlipCARDS hides it.
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        HRLogicMysteryShop.GetInstance().SendFlipCARDSInit("ReturnFlipCARDS");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // The true argument includes inactive children, so hidden buttons also get the handler.
        // Every collider under the panel, the cards included, routes to DealClickUIButton through
        // ClickUIButton.
        BoxCollider[] Boxcolliders = mUI.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider boxcoller in Boxcolliders)
        {
            UIEventListener ListenerButton = UIEventListener.Get(boxcoller.gameObject);
            ListenerButton.onClick = ClickUIButton;
        }
		InitXmlData(mUI);
    }

    private void RegisterMessage()
    {
		// Each message name matches a handler method below, and the request calls pass the same
		// names as their replies.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFlipCARDS");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnClickInfo");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCARDSaActivities");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSetLight");
    }

    private void ReturnCARDSaActivities(Notification ev)
    {
        if (this.mLabelNums != null)
        {
            this.mLabelNums.text = PLocalization.Localize("UIFlipCARDSNums");

            // The localized text holds a {0} slot; with 3 flips left, 3 takes its place.
            this.mLabelNums.text = this.mLabelNums.text.Replace("{0}",HRLogicMysteryShop.GetInstance().mFlipCARDSNums.ToString());
        }
    }

    private void ReturnFlipCARDS(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        SetMsgOverFlag(true);
    }

    private void SendClickInfo()
    {
        // With no flips left, only a warning shows and nothing is sent.
        if (HRLogicMysteryShop.GetInstance().mFlipCARDSNums > 0)
        {
            // The mask stays on until RemainingRotating or ResetAll turns it off.
            this.mMask.SetActive(true);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicMysteryShop.GetInstance().SendFlipCARDS("ReturnClickInfo");

            // Ends the pulse once its current card has shrunk, so the cards are still when
            // revealed.
            this.StopKeepPlayEffect = true;
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFlipCARDSNowNumsError2"));
        }
    }

    private void ReturnSetLight(Notification ev)
    {
        // Moves the light under the clicked card and zeroes its local transform, so it sits
        // centred there at unit scale. Every revealed card posts this message, and each time the
        // light goes to clickObj.
        this.mLight.transform.parent = clickObj.transform;

        this.mLight.transform.localPosition = Vector3.zero;

        this.mLight.transform.localEulerAngles = Vector3.zero;

        this.mLight.transform.localScale = Vector3.one;

        this.mLight.SetActive(true);
    }

    private void ReturnClickInfo(Notification ev)
    {        
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData data = (ResultData)ev.data;
        // Only Result 0 reveals cards; any other result only hides the waiting screen.
        if (data.Result == 0)
        {
            if (this.mLabelTheme != null)
            {
                this.mLabelTheme.text = PLocalization.Localize("UIFlipCARDSTitle");
            }
            // The clicked card shows entry 0 of the flip data list and its glow; RemainingRotating
            // gives the other cards entries 1 to 5.
            DrawLots(clickObj, true, 0);
            StartCoroutine(RemainingRotating());
            // Requests fresh flip data so that ReturnCARDSaActivities can update the remaining
            // count.
            HRLogicMysteryShop.GetInstance().SendFlipCARDSInit("ReturnCARDSaActivities");
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnReturn"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
		else if (click.name.Equals("BtnContinue"))
        {
            // A full bag stops the action before anything changes; card clicks check this as well.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            mMask.SetActive(true);
            // Hides the light placed by ReturnSetLight before the cards turn back.
            mLight.SetActive(false);
            StartCoroutine(ResetAll());
            if (mLabelTheme != null)
            {
                mLabelTheme.text = PLocalization.Localize("UIFlipCARDSTitle3");
            }
		}
        else if (click.name.Equals("Group-0"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            // Each of the six card names stores the clicked card and requests a flip in the same
            // way.
            clickObj = click;
            SendClickInfo();
        }
        else if (click.name.Equals("Group-1"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            clickObj = click;
            SendClickInfo();
        }
        else if (click.name.Equals("Group-2"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            clickObj = click;
            SendClickInfo();
        }
        else if (click.name.Equals("Group-3"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            clickObj = click;
            SendClickInfo();
        }
        else if (click.name.Equals("Group-4"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            clickObj = click;
            SendClickInfo();
        }
        else if (click.name.Equals("Group-5"))
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            clickObj = click;
            SendClickInfo();
        }
    }

	private void InitXmlData(GameObject ui)
    {
        // Clearing first keeps a second scan from adding every card twice.
        this.mListGroup.Clear();

        // Includes inactive objects. Every match is by exact object name, and a name missing from
        // the prefab leaves its field null.
        Transform[] Allobj = ui.GetComponentsInChildren<Transform>(true);

        foreach (Transform each in Allobj)
        {
            if (each.gameObject.name == "LabelNums")
            {
                this.mLabelNums = each.gameObject.GetComponent<UILabel>();
            }
            else if (each.gameObject.name == "Group-0")
            {
                this.mGroup1 = each.gameObject;
                this.mListGroup.Add(this.mGroup1);
            }
            else if (each.gameObject.name == "Group-1")
            {
                this.mGroup2 = each.gameObject;
                this.mListGroup.Add(this.mGroup2);
            }
            else if (each.gameObject.name == "Group-2")
            {
                this.mGroup3 = each.gameObject;
                this.mListGroup.Add(this.mGroup3);
            }
            else if (each.gameObject.name == "Group-3")
            {
                this.mGroup4 = each.gameObject;
                this.mListGroup.Add(this.mGroup4);
            }
            else if (each.gameObject.name == "Group-4")
            {
                this.mGroup5 = each.gameObject;
                this.mListGroup.Add(this.mGroup5);
            }
            else if (each.gameObject.name == "Group-5")
            {
                this.mGroup6 = each.gameObject;
                this.mListGroup.Add(this.mGroup6);
            }
            else if (each.gameObject.name == "BtnContinue")
            {
                this.mBtnContinue = each.gameObject.GetComponent<JALTENORImageButton>();
                if (this.mBtnContinue != null)
                {
                    // Continue starts disabled; RemainingRotating enables it after a reveal.
                    this.mBtnContinue.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                }
            }
            else if (each.gameObject.name == "Mask")
            {
                this.mMask = each.gameObject;
            }
            else if (each.gameObject.name == "Light")
            {
                this.mLight = each.gameObject;
            }
            else if (each.gameObject.name == "LabelTheme")
            {
                this.mLabelTheme = each.gameObject.GetComponent<UILabel>();
            }
        }
        if (this.mLabelNums != null)
        {
            this.mLabelNums.text = PLocalization.Localize("UIFlipCARDSNums");
            this.mLabelNums.text = this.mLabelNums.text.Replace("{0}",HRLogicMysteryShop.GetInstance().mFlipCARDSNums.ToString());
        }
        // The pulse starts only after the groups are found, since KeepPlayEffect reads mGroup1 to
        // mGroup6.
        StartCoroutine(KeepPlayEffect());
    }

    private void DrawLots(GameObject click, bool bl, int index)
    {
        // The component is added on first use and then kept, so ResetAll finds it only on cards
        // revealed at least once.
        SelfCARDS seCard = click.GetComponent<SelfCARDS>();
        if (seCard == null)
        {
            seCard = click.AddComponent<SelfCARDS>();
        }
        if (seCard != null)
        {
            seCard.clickObj = this.clickObj;
            seCard.DrawLots(click, bl, index);
        }
    }

    private IEnumerator RemainingRotating()
    {
        // The one-second wait lets the clicked card turn before the rest.
        yield return new WaitForSeconds(1f);

        // Puts the clicked card first, then the others in list order. For a click on Group-2 with
        // the groups found in name order, the list is Group-2, Group-0, Group-1, Group-3, Group-4,
        // Group-5, and the others take data entries 1 to 5 in that order.
        List<GameObject> LIist0 = new List<GameObject>();
        for (int i = 0; i < this.mListGroup.Count; i++)
        {
            if (mListGroup[i].gameObject == this.clickObj)
            {
                LIist0.Add(mListGroup[i].gameObject);
            }
        }
        for (int i = 0; i < this.mListGroup.Count; i++)
        {
            if (mListGroup[i].gameObject != this.clickObj)
            {
                LIist0.Add(mListGroup[i].gameObject);
            }
        }
        for (int i = 0; i < LIist0.Count; i++)
        {
            // Index 0 is the clicked card, already revealed with entry 0, so it is skipped here.
            if (LIist0[i].gameObject != this.clickObj)
            {
                DrawLots(LIist0[i].gameObject, false,i);
            }
        }
        yield return new WaitForSeconds(1f); 
        mMask.SetActive(false);
        // After a further second the mask lifts and Continue becomes usable.
        this.mBtnContinue.currentType = JALTENORImageButton.BTNTYPE.Normal;
    }

    private IEnumerator ResetAll()
    {
        for (int i = 0; i < this.mListGroup.Count; i++)
        {
            // Cards never revealed have no SelfCARDS and are left as they are.
            SelfCARDS sc = this.mListGroup[i].GetComponent<SelfCARDS>();
            if (sc != null)
            {
                sc.Reset(this.mListGroup[i].gameObject);
                
            }

        }
        // Waits one second for the reverse turns, then disables Continue again and restarts the
        // pulse.
        yield return new WaitForSeconds(1f);
        mBtnContinue.currentType = JALTENORImageButton.BTNTYPE.Disabled;
        mMask.SetActive(false);


        // The flag is cleared first; otherwise the new pulse would end after one card.
        this.StopKeepPlayEffect = false;
        StartCoroutine(KeepPlayEffect());
    }

    private IEnumerator KeepPlayEffect()
    {
        // Pulses mGroup1 to mGroup6 in name order, not the hierarchy order of mListGroup.
        int i = 1;

        List<GameObject> list = new List<GameObject>();

        list.Add(mGroup1);

        list.Add(mGroup2);

        list.Add(mGroup3);

        list.Add(mGroup4);

        list.Add(mGroup5);

        list.Add(mGroup6);

        for (i = 0; i < 7; i++)
        {
            // Wraps i from 6 back to 0, so the loop never ends on its own. After i = 5 the next
            // pass sees 6 and resets to 0; only StopKeepPlayEffect or the coroutine being stopped
            // ends it.
            if (i >= 6)
            {
                i = 0;
            }

            yield return new WaitForSeconds(mTime);

            this.mGroupBigShow(list[i]);

            yield return new WaitForSeconds(mTime);

            this.mGroupSmallShow(list[i]);

            // The flag is read only after a full grow and shrink, so stopping can take up to 0.6
            // s.
            if (this.StopKeepPlayEffect)
            {
                break;
            }
        }
    }

    private void mGroupBigShow(GameObject obj)
    {
        // The tween is added if missing and reused after that. ResetToBeginning before Play
        // restarts it from mSize1 each time.
        TweenScale ts = obj.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = obj.AddComponent<TweenScale>();
        }
        ts.from = this.mSize1;
        ts.to = this.mSize2;
        ts.ResetToBeginning();
        ts.duration = this.mTime;
        // The empty callback name means nothing is called when the tween ends.
        ts.callWhenFinished = string.Empty;
        ts.eventReceiver = this.gameObject;
        ts.Play(true);
    }

    private void mGroupSmallShow(GameObject obj)
    {
        TweenScale ts = obj.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = obj.AddComponent<TweenScale>();
        }
        // Uses the same tween as mGroupBigShow with from and to swapped, returning the card to
        // mSize1.
        ts.to = this.mSize1;
        ts.from = this.mSize2;
        ts.ResetToBeginning();
        ts.duration = this.mTime;
        ts.callWhenFinished = string.Empty;
        ts.eventReceiver = this.gameObject;
        ts.Play(true);
    }

    private void NetworkErrorConnect()
    {
        // Repeats the init request with the same reply name, so ReturnFlipCARDS ends the wait
        // again.
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        HRLogicMysteryShop.GetInstance().SendFlipCARDSInit("ReturnFlipCARDS");
    }
}
