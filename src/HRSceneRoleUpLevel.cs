/*
 * Shows the main role's level-up panel: old and new level, old and new Pati, soldier count and
 * gold reward, with the reward values taken from HRXmlTips for the current level. OnInitScenePath
 * captures the level before the prefab is set. InitData then fills the labels, finds the animated
 * widgets by name among the children, and starts both animation paths. PlayShow fades in the label
 * rows from 2.5 seconds onward. Meanwhile the PlayLevelUp coroutine loads and plays a sound and an
 * effect, opens and closes a banner, and finally sets End. BtnEnter is ignored until End is true,
 * so the panel stays until the animation has run.
 */
using System;
using UnityEngine;
using PublicClass;
using System.Collections.Generic;
using ZalveFen;
using System.Collections;

public class HRSceneRoleUpLevel : GTScene
{
    #region 控件变量
    /// <summary>
    /// These public references are overwritten in InitData by name lookups among the panel's
    /// children, so a matching child replaces any value set earlier.
    /// </summary>
    public GameObject mLabel1 = null;
    public GameObject mLabel2 = null;
    public GameObject mLabel3 = null;
    public GameObject mLabel4 = null;
    public GameObject mLabelLevelOld = null;
    public GameObject mLabelLevelNew = null;
    public GameObject mLabelPatiOld = null;
    public GameObject mLabelPatiNew = null;
    public GameObject mLabelSoliderNum2 = null;
    public GameObject mLabelRewardNum2 = null;
    public GameObject mSprite1 = null;
    public GameObject mSprite2 = null;
    public GameObject mSprite3 = null;
    public GameObject mSprite4 = null;
    public GameObject mSprite5 = null;
    public GameObject mSprite6 = null;
    public GameObject mGroup1 = null;
    public GameObject mGroup2 = null;
    public GameObject mGroup3 = null;
    public GameObject mGroup4 = null;
    public GameObject mGroup5 = null;
    public GameObject mGroupBg = null;
    public GameObject mSpriteBack = null;
    /// <summary>
    /// Set true by PlayLevelUp 3.1 seconds after the effects start (2 s wait plus 1.1 s); BtnEnter
    /// does nothing until then.
    /// </summary>
    public bool End = false;
    #endregion

    #region 内部参数
    /// <summary>
    /// Level captured in OnInitScenePath. The old level shown is this value minus one, so level 12
    /// displays 11 and 12.
    /// </summary>
    private int mCurrentRoleLevel;
    #endregion

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops PlayLevelUp and any delayed PlayEffect2 or PlayEffect3 if the panel is destroyed
        // mid-animation.
        StopAllCoroutines();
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
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Read before the prefab path is set, so the value is ready when InitData fills the
        // labels.
        mCurrentRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
        SetScenePath("UI/Role/PanelRoleUpLevel2.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    private void InitData(GameObject ui)
    {
        if (ui != null)
        {
            // When a combat settlement scene is open, the panel moves down: 20 units for the copy
            // settlement and 50 for PVP. If both scenes exist the shifts add up to 70.
            GTScene copycombatsettlementscene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementCopy));
            if (copycombatsettlementscene != null)
            {
                mUI.transform.localPosition = mUI.transform.localPosition + new Vector3(0, -20, 0);
            }
            GTScene pvpcombatsettlementscene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementPVP));
            if (pvpcombatsettlementscene != null)
            {
                mUI.transform.localPosition = mUI.transform.localPosition + new Vector3(0, -50, 0);
            }
            RoleMessage mRoleMessage = HRLogicRole.GetInstance().GetMainRoleData();
            // A default reward object is kept when there is no main role data; otherwise it is
            // replaced by the entry for the role's level.
            RoleUplevelReward data = new RoleUplevelReward();
            if (mRoleMessage != null)
            {
                data = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(mRoleMessage.Level);
            }
            // Labels are matched by exact name. Each match sets its text, stores its GameObject
            // for the fades in PlayShow, or both.
            UILabel[] labels = ui.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels)
            {
                if (label.name.Equals("LabelLevel1"))
                {
                    label.text = PLocalization.Localize("UIRoleLevelLable2").Replace("{0}", mCurrentRoleLevel.ToString());
                }
                else if (label.name.Equals("LabelRewardNum2"))
                {
                    label.text = data.GoldAdd.ToString();
                    mLabelRewardNum2 = label.gameObject;
                }
                else if (label.name.Equals("LabelSoliderNum1"))
                {
                    label.text = PLocalization.Localize("UIRoleLevelLable3").Replace("{0}", data.LinGenNum.ToString());
                }
                else if (label.name.Equals("LabelLevelNew"))
                {
                    label.text = PLocalization.Localize("UIRoleLevelLable6").Replace("{0}", mCurrentRoleLevel.ToString());
                    mLabelLevelNew = label.gameObject;
                }
                else if (label.name.Equals("LabelLevelOld"))
                {
                    // The old level is derived, not stored; for level 12 this label formats
                    // "UIRoleLevelLable6" with 11.
                    label.text = PLocalization.Localize("UIRoleLevelLable6").Replace("{0}", (mCurrentRoleLevel - 1).ToString());
                    mLabelLevelOld = label.gameObject;
                }
                else if (label.name.Equals("LabelPatiNew"))
                {
                    label.text = mRoleMessage.Pati.ToString();
                    mLabelPatiNew = label.gameObject;
                }
                else if (label.name.Equals("LabelPatiOld"))
                {
                    // Old Pati is found by subtracting this level's PatiAdd from the current
                    // value, so Pati 150 with PatiAdd 20 shows 130.
                    label.text = (mRoleMessage.Pati - data.PatiAdd).ToString();
                    mLabelPatiOld = label.gameObject;
                }
                else if (label.name.Equals("Label1"))
                {
                    mLabel1 = label.gameObject;
                }
                else if (label.name.Equals("Label2"))
                {
                    mLabel2 = label.gameObject;
                }
                else if (label.name.Equals("Label3"))
                {
                    mLabel3 = label.gameObject;
                }
                else if (label.name.Equals("Label4"))
                {
                    mLabel4 = label.gameObject;
                }
                else if (label.name.Equals("LabelSoliderNum2"))
                {
                    label.text = data.LinGenNum.ToString();
                    mLabelSoliderNum2 = label.gameObject;
                }
            }
            // Sprites 1 to 3 get the scale pop-ins in PlayLevelUp, sprite 6 fades in with row four
            // of PlayShow, and sprites 4 and 5 lead rows five and six.
            UISprite[] sprites = ui.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                if (sprite.name.Equals("Sprite1"))
                {
                    mSprite1 = sprite.gameObject;
                }
                else if (sprite.name.Equals("Sprite2"))
                {
                    mSprite2 = sprite.gameObject;
                }
                else if (sprite.name.Equals("Sprite3"))
                {
                    mSprite3 = sprite.gameObject;
                }
                else if (sprite.name.Equals("Sprite4"))
                {
                    mSprite4 = sprite.gameObject;
                }
                else if (sprite.name.Equals("Sprite5"))
                {
                    mSprite5 = sprite.gameObject;
                }
                else if (sprite.name.Equals("Sprite6"))
                {
                    mSprite6 = sprite.gameObject;
                }
            }

            // Every object has a Transform, so this pass finds the groups and the back sprite
            // whatever widgets they carry.
            Transform[] trans = ui.GetComponentsInChildren<Transform>();
            foreach (Transform tran in trans)
            {
                if (tran.gameObject.name.Equals("Group1"))
                {
                    mGroup1 = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("Group2"))
                {
                    mGroup2 = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("Group3"))
                {
                    mGroup3 = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("Group4"))
                {
                    mGroup4 = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("Group5"))
                {
                    mGroup5 = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("GroupBg"))
                {
                    mGroupBg = tran.gameObject;
                }
                else if (tran.gameObject.name.Equals("SpriteBack"))
                {
                    mSpriteBack = tran.gameObject;
                }
            }

            // The back sprite and the background moved to y 200 are used only when no combat
            // settlement scene is open.
            NGUITools.SetActive(mSpriteBack, false);
            if (copycombatsettlementscene == null && pvpcombatsettlementscene == null)
            {
                mGroupBg.transform.localPosition = new Vector3(0, 200, 0);
                NGUITools.SetActive(mSpriteBack, true);
            }

        }

        // The unlock update runs once per panel, and then both animation paths start together.
        // PlayShow's fades are timed by tween delay, while PlayLevelUp advances as its asset loads
        // finish.
        HRLogicDuplicate.GetInstance().UplevelUpdataDuplicateUnlock();
        PlayShow();
        StartCoroutine(PlayLevelUp());

    }

    /// <summary>
    /// Loads and plays the "lv-up" voice, then squashes the banner parent and sprites 1 to 3 to x
    /// scale 0.01 and hides those sprites. Next it loads the LevelUP effect, plays it on the first
    /// child of groups 1 to 4, and stretches the banner open over 0.2 s. It then schedules the
    /// sprite pop-ins, waits 2 s, shrinks the banner and destroys it, and 1.1 s later sets End.
    /// </summary>
    private IEnumerator PlayLevelUp()
    {
        List<string> listMusicName = new List<string>();
        listMusicName.Add("lv-up");
        yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(listMusicName));
        HRMusicManager.GetInstance().PlayVoice("lv-up");

        List<string> listEffectName = new List<string>();
        listEffectName.Add("LevelUP");
        mGroup1.transform.parent.localScale = new Vector3(0.01f, 1f, 1f);
        // Sprites are hidden and squashed before the effect load yields, so they never show at
        // full size while it loads.
        NGUITools.SetActive(mSprite1, false);
        NGUITools.SetActive(mSprite3, false);
        NGUITools.SetActive(mSprite2, false);
        mSprite1.transform.localScale = new Vector3(0.01f, 1f, 1f);
        mSprite2.transform.localScale = new Vector3(0.01f, 1f, 1f);
        mSprite3.transform.localScale = new Vector3(0.01f, 1f, 1f);
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));

        PlayEffect(mGroup1.transform.GetChild(0).gameObject, 11, 11, 18);
        PlayEffect(mGroup2.transform.GetChild(0).gameObject, 2, 9, 22);
        PlayEffect(mGroup3.transform.GetChild(0).gameObject, 12, 16, 21);
        PlayEffect(mGroup4.transform.GetChild(0).gameObject, 11, 11, 20);
        // Reuses the banner parent's TweenScale or adds one. ResetToBeginning before Play(true)
        // restarts it from its from value.
        TweenScale script = mGroup1.transform.parent.GetComponent<TweenScale>();
        if (script == null)
        {
            script = mGroup1.transform.parent.gameObject.AddComponent<TweenScale>();
        }

        if (script != null)
        {
            script.from = new Vector3(0.01f, 1f, 1f);
            script.to = new Vector3(1, 1f, 1f);
            script.duration = 0.2f;
            script.ResetToBeginning();
            script.Play(true);
        }

        // These coroutines run apart from this one, with delays counted from here: sprite 1 at 1.5
        // s, sprite 2 at 1.65 s and sprite 3 at 1.8 s.
        StartCoroutine(PlayEffect2(mSprite1, 1.5f));
        StartCoroutine(PlayEffect2(mSprite3, 1.8f));
        StartCoroutine(PlayEffect3(mSprite2, 1.65f));

        yield return new WaitForSeconds(2f);
        if (script != null)
        {
            script.to = new Vector3(0.01f, 1f, 1f);
            script.from = new Vector3(1, 1f, 1f);
            script.duration = 0.3f;
            script.ResetToBeginning();
            script.Play(true);
            // The banner parent is destroyed 0.2 s after the 0.3 s close tween starts.
            Destroy(mGroup1.transform.parent.gameObject, 0.2f);
        }

        yield return new WaitForSeconds(1.1f);
        // From the start of the effects to this line takes 2 + 1.1 = 3.1 s.
        End = true;
    }

    /// <summary>
    /// Makes sure the target has a PPlaySkillEffect, sets its step time to 0.07 s, and plays the
    /// "LevelUP" effect with the given start, end and depth.
    /// </summary>
    private void PlayEffect(GameObject tager, int start, int end, int depth)
    {
        PPlaySkillEffect script = tager.GetComponent<PPlaySkillEffect>();
        if (script == null)
        {
            script = tager.AddComponent<PPlaySkillEffect>();
        }
        script.PlayDeltaTime = 0.07f;
        script.PlayEffect(tager, "LevelUP", 0, start, end, depth);
    }

    /// <summary>
    /// After time0 seconds, activates the sprite and shrinks it from three times its size to normal
    /// in 0.1 s.
    /// </summary>
    private IEnumerator PlayEffect2(GameObject tager, float time0)
    {
        yield return new WaitForSeconds(time0);

        NGUITools.SetActive(tager, true);

        TweenScale script = tager.GetComponent<TweenScale>();
        if (script == null)
        {
            script = tager.AddComponent<TweenScale>();
        }
        script.duration = 0.1f;
        script.from = new Vector3(3, 3, 1f);
        // from is set before ResetToBeginning so the reset starts the sprite at 3×.
        script.ResetToBeginning();
        script.to = new Vector3(1, 1, 1f);
        script.enabled = true;
    }

    /// <summary>
    /// Same as PlayEffect2, except the sprite stretches out horizontally from x scale 0.01 instead
    /// of shrinking from 3×.
    /// </summary>
    private IEnumerator PlayEffect3(GameObject tager, float time0)
    {
        yield return new WaitForSeconds(time0);
        NGUITools.SetActive(tager, true);

        TweenScale script = tager.GetComponent<TweenScale>();
        if (script == null)
        {
            script = tager.AddComponent<TweenScale>();
        }
        script.duration = 0.1f;
        script.from = new Vector3(0.01f, 1f, 1f);
        script.ResetToBeginning();
        script.to = new Vector3(1, 1, 1f);
        script.enabled = true;

    }

    /// <summary>
    /// Puts the widgets into six rows that fade in one after another. Row start times step by 0.2 s
    /// from 2.5 s (2.5, 2.7, 2.9, 3.1, 3.3, 3.5), and all objects in a row share one delay.
    /// </summary>
    private void PlayShow()
    {
        List<GameObject> list1 = new List<GameObject>();
        list1.Add(mLabel1);
        list1.Add(mLabelLevelOld);

        List<GameObject> list2 = new List<GameObject>();
        list2.Add(mLabel2);
        list2.Add(mLabelPatiOld);

        List<GameObject> list3 = new List<GameObject>();
        list3.Add(mLabel3);
        list3.Add(mLabelSoliderNum2);

        List<GameObject> list4 = new List<GameObject>();
        list4.Add(mLabel4);
        list4.Add(mLabelRewardNum2);
        list4.Add(mSprite6);

        List<GameObject> list5 = new List<GameObject>();
        list5.Add(mSprite4);
        list5.Add(mLabelLevelNew);

        List<GameObject> list6 = new List<GameObject>();
        list6.Add(mSprite5);
        list6.Add(mLabelPatiNew);


        List<List<GameObject>> list = new List<List<GameObject>>();
        list.Add(list1);
        list.Add(list2);
        list.Add(list3);
        list.Add(list4);
        list.Add(list5);
        list.Add(list6);

        float time0 = 0;
        for (int i = 0; i < list.Count; i++)
        {
            List<GameObject> objList = list[i];
            for (int j = 0; j < objList.Count; j++)
            {
                SetObjShow(objList[j], time0 + 2.5f);
            }

            time0 += 0.2f;
        }

    }
    /// <summary>
    /// Fades the object over 0.1 s after time0 seconds. Null objects are skipped, and an object
    /// without a UIWidget gets a TweenColor that is left unset.
    /// </summary>
    private void SetObjShow(GameObject obj, float time0)
    {
        if (obj != null)
        {
            TweenColor script = obj.GetComponent<TweenColor>();
            if (script == null)
            {
                script = obj.AddComponent<TweenColor>();
            }

            UIWidget widget = obj.GetComponent<UIWidget>();
            if (widget != null)
            {
                // from keeps the widget's own RGB with alpha 0, so only opacity changes and the
                // widget ends at its designed color.
                script.from = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
                script.to = widget.color;
                script.ResetToBeginning();
                script.enabled = true;
                script.delay = time0;
                script.duration = 0.1f;
            }


        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);

        }
        // BtnEnter acts only once End is set. It shows the next new-system guide, destroys this
        // scene, and posts "OnRoleUpLevelClicked" for listeners.
        if (click.name.Equals("BtnEnter"))
        {
            if (!End)
            {
                return;
            }
            HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide();
            GTSceneManager.GetInstance().DestoryScene(this);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnRoleUpLevelClicked");
        }

        else if (click.name.Equals("BtnSport"))
        {
            // BtnSport, BtnContest and BtnSnatch share this handling. The loop stops at the first
            // guide call that returns true, and if none does, one more call follows.
            bool showed = false;
            for (int i = (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Personal_Go_Mail; i <= (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Praise_Go_Return; i++)
            {
                if (HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide())
                {
                    showed = true;
                    break;
                }
            }
            if (!showed)
            {
                HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide();
            }
        }
        else if (click.name.Equals("BtnContest"))
        {
            bool showed = false;
            for (int i = (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Personal_Go_Mail; i <= (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Praise_Go_Return; i++)
            {
                if (HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide())
                {
                    showed = true;
                    break;
                }
            }
            if (!showed)
            {
                HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide();
            }
        }
        else if (click.name.Equals("BtnSnatch"))
        {
            bool showed = false;
            for (int i = (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Personal_Go_Mail; i <= (int)PublicClass.NOVICE_GROUP_INDEX.NewSystem_Praise_Go_Return; i++)
            {
                if (HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide())
                {
                    showed = true;
                    break;
                }
            }
            if (!showed)
            {
                HRLogicNoviceGuide.GetInstance().ShowNewSystemNoviceGuide();
            }
        }
    }
}
