/*
 * Plays back a precomputed, round-by-round multi-card battle as an NGUI animation once the scene
 * prefab is loaded. OnInitMsgData shows the waiting screen and starts WiteLoadOver, which wires
 * click handlers and caches widgets by child name. It then loads the map textures, waits for
 * HRLogicCombat to finish loading, fetches the rounds, loads the PK effect and voice, and starts
 * PlayCombatShow. Each round brings cards in, moves them, attacks, applies damage, deaths and
 * winner exits, and the last round opens the settlement panel. Cards live as children of numbered
 * slot objects under the camp groups, and FindObj and CreatRole share that layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PublicClass;
using ZalveFen;

public class HRSceneCombatPeople : GTScene
{
    /// <summary>
    /// Slot container for camp 1; its children are named by position number, and each slot's first
    /// child is that position's card.
    /// </summary>
    protected GameObject mButtonGroup;
    /// <summary>
    /// Slot container for every camp other than 1, laid out the same way as mButtonGroup.
    /// </summary>
    protected GameObject mTopGroup;
    /// <summary>
    /// Dying or departing camp-1 cards are reparented into the same-numbered slot here, which frees
    /// their front slot for the next round.
    /// </summary>
    protected GameObject mButtonGroupBack;
    protected GameObject mTopGroupBack;
    /// <summary>
    /// Card templates cloned by CreatRole: camp 1 uses mPrefabRole1 and any other camp uses
    /// mPrefabRole2.
    /// </summary>
    protected GameObject mPrefabRole1;
    protected GameObject mPrefabRole2;
    /// <summary>
    /// Effect template cloned by PlayEffect; its grandparent is the root searched for the
    /// CenterGroup slots.
    /// </summary>
    protected GameObject mPrefabEffect;
    /// <summary>
    /// Floating damage-number template cloned by PlayObjHarm under this template's own parent.
    /// </summary>
    protected GameObject mPrefabLabel;
    protected GameObject mMap1;
    protected GameObject mMap0;
    /// <summary>
    /// Round banner widgets (sprite, three backgrounds, number label), enabled by PlayCount and
    /// hidden again before the attack step.
    /// </summary>
    protected UISprite mSprite0;
    protected UISprite mBackground;
    protected UISprite mBackground1;
    protected UISprite mBackground2;
    protected UILabel mLabelCount;
    /// <summary>
    /// Top-left counter that shows mNum over HRLogicCombat's mAllNum.
    /// </summary>
    protected UILabel mLabelNum;
    protected UILabel mLabelGold;
    protected UILabel mLabelProp;
    protected GameObject mPanelBack;
    /// <summary>
    /// Remaining count, set to mAllNum at setup and decremented once for each death of a card not
    /// in camp 1.
    /// </summary>
    protected int mNum;

    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
          
        }

    }

    //销毁时候释放数据
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops WiteLoadOver, PlayCombatShow and every per-card animation coroutine started on
        // this scene, so none of them keeps running against destroyed widgets.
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

    override protected void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);


        // Scene-specific handling runs after the base class has processed the same click.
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
    #region 初始化
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Combat/PanelCombatPeople.prefab");
       
    }

    protected override void OnInitMsgData()
    {
        // The waiting screen stays up through all asset and data loading; WiteLoadOver hides it
        // only when playback starts.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        base.OnInitMsgData();
        RegisterMessage();
        // All further setup is asynchronous, so the fields cached by name are null until
        // WiteLoadOver has passed its wait loop.
        StartCoroutine(WiteLoadOver());
    }
    //等待领取UI预制资源加载完成
    private IEnumerator WiteLoadOver()
    {
        SetMsgOverFlag(true);
        // The allow flag stays false until the round data has been fetched from HRLogicCombat
        // further down.
        SetAllowOverFlag(false);
        //等待UI加载完成
        while (!GetLoadUIFlag())
        {
            // A non-null yield resumes on the next frame, so this polls the UI load flag once per
            // frame.
            yield return 1;
        }

       
        // All wiring, loading and playback happen only when the loaded UI root exists.
        if (mUI != null)
        {
            //控件事件注册
            BoxCollider[] triggers = mUI.GetComponentsInChildren<BoxCollider>();

            // onClick is assigned rather than added, so each collider ends up with OnClickUIButton
            // as its only click handler from this listener.
            foreach (var trigger in triggers)
            {
                UIEventListener listener = UIEventListener.Get(trigger.gameObject);
                listener.onClick = OnClickUIButton;
            }
            // Walks every descendant of this scene and matches exact object names; in each
            // iteration the first matching branch wins.
            Transform[] trans = transform.GetComponentsInChildren<Transform>();
            foreach (Transform tran in trans)
            {
                GameObject obj = tran.gameObject;
                if (obj.name == "ButtonGroup")
                {
                    mButtonGroup = obj;
                }
                else if(obj.name == "TopGroup")
                {
                    mTopGroup = obj;
                }
                else if (obj.name == "PanelBack")
                {
                    mPanelBack = obj;
                }

                else if (obj.name == "TopGroupBack")
                {
                    mTopGroupBack = obj;
                }
                else if (obj.name == "ButtonGroupBack")
                {
                    mButtonGroupBack = obj;
                }
                else if (obj.name == "PanelSkillEffect")
                {
                    // PlayEffect climbs two parents from this template to reach the object that
                    // holds CenterGroup.
                    mPrefabEffect = PublicFunction.GetComponentByLocalPath<Transform>(obj, "BackGroup/2").gameObject;
                }
                else if (obj.name == "PanelLabel")
                {
                    mPrefabLabel = PublicFunction.GetComponentByLocalPath<Transform>(obj, "BackGroup/1").gameObject;
                }
                else if (obj.name == "PanelBack")
                {
                    mMap1 = PublicFunction.GetComponentByLocalPath<Transform>(obj, "BackGroup/1").gameObject;
                    mMap0 = PublicFunction.GetComponentByLocalPath<Transform>(obj, "BackGroup/0").gameObject;
                }
                else if (obj.name == "PanelPlay")
                {
                    mPrefabRole1 = PublicFunction.GetComponentByLocalPath<Transform>(obj, "01").gameObject;
                    // Templates are moved to local y 2000, the same offset CreatRole gives to each
                    // new clone before a move-in tween places it.
                    mPrefabRole1.transform.localPosition = new Vector3(0, 2000, 0);
                    mPrefabRole2 = PublicFunction.GetComponentByLocalPath<Transform>(obj, "02").gameObject;
                    mPrefabRole2.transform.localPosition = new Vector3(0, 2000, 0);
                }

                else if (obj.name == "PanelUI")
                {
                    mBackground = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Center/Background");
                    mBackground1 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Center/Background1");
                    mBackground2 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Center/Background2");
                    mSprite0 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Center/Sprite");
                    mLabelCount = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "Center/LabelCount");
                    mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LeftTop/LabelCount");
                    mLabelProp = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LeftTop/LabelProp");
                    mLabelGold = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LeftTop/LabelGold");

                    // Banner widgets start hidden; PlayCount shows them at the start of each
                    // round.
                    mSprite0.enabled = false;
                    mBackground.enabled = false;
                    mBackground1.enabled = false;
                    mBackground2.enabled = false;
                    mLabelCount.enabled = false;
                    mNum = HRLogicCombat.GetInstance().mAllNum;
                    // The counter starts full; for example, with mAllNum 5 it reads "5/5".
                    mLabelNum.text = HRLogicCombat.GetInstance().mAllNum.ToString() + "/" + HRLogicCombat.GetInstance().mAllNum.ToString();
                    mLabelProp.text = "0";
                    mLabelGold.text = "0";
                }

            }

            // This empty dictionary is replaced by the logic's round data once loading finishes.
            Dictionary<int, List<CombatCardPeople>> dic = new Dictionary<int, List<CombatCardPeople>>();
            // Map textures are loaded and awaited one after another before the combat data is
            // polled.
            yield return StartCoroutine(SetMapLoading());

          

            // Polls HRLogicCombat once per frame until its loading flag clears; the round data is
            // read only after that.
            while (HRLogicCombat.GetInstance().mIsLoading)
            {
                yield return 1;
            }
            // Keys are round numbers; PlayCombatShow reads Dic[1] through Dic[Count], so keys must
            // run from 1 with no gaps.
            dic = HRLogicCombat.GetInstance().GetmDicCombatPeopleNews();
          
            SetAllowOverFlag(true);
            HRSceneManager.GetInstance().ModifyCameraPosition(0f, 0f);

            //解决切屏适配屏幕失败    打开暂时无用界面  时找不到UIAnchor组件
            UIAnchor[] UIAs = transform.GetComponentsInChildren<UIAnchor>();
            // Each anchor is re-enabled and its x is reset to 0, while its y and z are kept.
            foreach (UIAnchor uia in UIAs)
            {
                uia.enabled = true;
                uia.transform.localPosition = new Vector3(0f, uia.transform.localPosition.y, uia.transform.localPosition.z);
            }

            //----特效图片资源部分----
            List<string> listEffectName = new List<string>();
            // The same PK name keys the effect sprite asset, the voice asset and the later
            // PlayVoice and PlayEffect calls.
            listEffectName.Add(move_EFFECT.PK.ToString());
            yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));

            //----特效音乐资源部分----
            yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(listEffectName));

            // Playback waits for the base class's load-over flag as well as for the assets above.
            while (!GetLoadOverFlag())
            {
                yield return 1;
            }

           // Playback is started without yield, so the waiting screen is hidden and the PK music
           // starts while round 1 begins.
           StartCoroutine(PlayCombatShow(dic));
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.PK);
            yield return new WaitForSeconds(0.1f);
        }
    }


    void RegisterMessage()
    {
        // Subscribes this scene to the OnPlayCombatClicked notification by name through
        // NotificationCenter.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnPlayCombatClicked");
    }

    #endregion
    // A. 点击处理
    /// <summary>
    /// 根据点击对象名 进行按钮点击逻辑处理
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {

        if (DebugLogSwitch)
        {
           
            Debug.Log(string.Format("Click={0}", clickBtn.name));
           
        }

        // BtnReport is the only button name handled here; it opens the report list with false.
        if (clickBtn.name.Equals("BtnReport"))
        {
            HRLogicCombat.GetInstance().OpenReprotList(false);
        }
    }
    /// <summary>
    /// Runs every round in key order, and each phase waits for the previous one through fixed
    /// WaitForSeconds pauses. Per-card animations are started as parallel coroutines, so the pause
    /// lengths must cover their tween durations.
    /// </summary>
    private IEnumerator PlayCombatShow(Dictionary<int, List<CombatCardPeople>> Dic)
    {
        // WaitForSeconds runs on scaled time, so resetting timeScale to 1 makes every pause below
        // last its stated length.
        Time.timeScale = 1;
        for (int i = 1; i <= Dic.Count; i++)
        {
            List<CombatCardPeople> list = Dic[i];
            bool wait = false;
            // If any card won in the previous round, that winner left through PlayObjMoveOut, so
            // this round also takes the 2.1-second entry pause.
            if (i != 1)
            {
                List<CombatCardPeople> list0 = Dic[i-1];
                for (int j = 0; j < list0.Count; j++)
                {
                    if (list0[j].End == ( int )PlayerHurtType.Win)
                    {
                        wait = true ;
                    }
                }
            }
            // First pass: each newcomer (OldPosion 0 with a nonzero Positon) is cloned and filled
            // in turn, and each fill waits for the card image to load.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].OldPosion == 0  && list[j].Positon != 0)
                {
                    GameObject obj = null;
                    obj = CreatRole(list[j].Camp, list[j].Positon);
                    yield return StartCoroutine(InitDataFindObj(obj, list[j]));
                    wait = true;
                }
               
            }
            // Second pass: all newcomers slide in together. FindObj returns the clone built in the
            // first pass because its slot now has a child. In round 1 each newcomer also speaks a
            // line for round ID 1.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].OldPosion == 0 && list[j].Positon != 0)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].Positon);
                    StartCoroutine(PlayObjMoveIn(obj, list[j].Camp));
                    if (i == 1)
                    {
                        StartCoroutine(PlayWord(obj, i));
                    }
                    wait = true;
                }
               
            }
           
            // Cards whose position changed are found under their old slot and faded over to the
            // new one.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].OldPosion != 0 && list[j].Positon != list[j].OldPosion)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].OldPosion);
                    StartCoroutine(PlayObjMovePosition(obj, list[j].Camp, list[j].OldPosion, list[j].Positon));
                    wait = true;
                }
                
            }
            if (wait)
            {
                // 2.1 seconds covers the 2-second move-in tween and the 0.5-second fade-out plus
                // 0.5-second fade-in of a position change.
                yield return new WaitForSeconds(2.1f);
            }

            // The round banner shows the round number for 1 second and is then hidden before the
            // attack.
            PlayCount(i);
            yield return new WaitForSeconds(1f);

            mSprite0.enabled = false;
            mBackground.enabled = false;
            mBackground1.enabled = false;
            mBackground2.enabled = false;
            mLabelCount.enabled = false;
            // Every card on the field (Positon not 0) lunges at the same time.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].Positon != 0)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].Positon);
                    StartCoroutine(PlayObjAttack(obj, list[j].Camp));
                }
                
            }
            // PlayObjAttack winds back in 0.3 seconds, waits 0.4 and then swings, so at 0.6
            // seconds the cards are near the end of the windup; the hit voice plays, and the
            // effects follow 0.1 seconds later.
            yield return new WaitForSeconds(0.6f);
            HRMusicManager.GetInstance().PlayVoice(move_EFFECT.PK.ToString());
            yield return new WaitForSeconds(0.1f);
            for (int j = 0; j < list.Count; j++)
            {
                // Hit effects spawn only at camp-1 positions, in the centre slot with the same
                // position number.
                if (list[j].Camp == 1)
                {
                    PlayEffect(list[j].Positon);
                }
                
            }
            yield return new WaitForSeconds(0.11f);
            // Each placed card gets its floating damage number and its blood bar and win label
            // refreshed from this round's data.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].Positon != 0)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].Positon);
                    PlayObjHarm(obj, list[j].Camp, list[j].Harm);
                    UpDataFindObj(obj, list[j]);
                }
                
            }
            // Position p of camp 1 faces position p of the other camp, so when a card dies the
            // opponent at the same position speaks the line chosen by WinTime.
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].End == ( int )PlayerHurtType.Die)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].Positon);
                    PlayObjDeath(obj, list[j].Camp, list[j].Positon );

                    if (list[j].Camp == 1)
                    {
                        GameObject objj = FindObj(2, list[j].Positon);
                        StartCoroutine(PlayWord(objj, list[j].WinTime));
                    }
                    else
                    {
                        GameObject objj = FindObj(1, list[j].Positon);
                        StartCoroutine(PlayWord(objj, list[j].WinTime));
                        // Only deaths outside camp 1 lower the counter; for example, with mAllNum
                        // 5, two such deaths give "3/5".
                        mNum--;
                        mLabelNum.text = mNum + "/" + HRLogicCombat.GetInstance().mAllNum.ToString();
                    }
                }

            }
            yield return new WaitForSeconds(0.5f);
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].End == ( int )PlayerHurtType.Die)
                {
                    GameObject obj = null;
                    obj = FindObj(list[j].Camp, list[j].Positon);
                    Destroy(obj);
                }

            }
            yield return new WaitForSeconds(0.51f);
            // After the last round there is an extra 0.51-second pause. The report scene is
            // destroyed and the settlement panel is shown, then the prop and gold labels are
            // filled.
            if (i == Dic.Count)
            {
                yield return new WaitForSeconds(0.51f);

                //销毁上一界面
                GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRScenePeopleReport));
                if (scene != null)
                {
                    Destroy(scene.gameObject);
                }

                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatPeopleSettlementCopy), PANELTYPE.PanelBox);

                List<CombatGet> list0 = new List<CombatGet>();
                // The prop label shows how many GETCOMBAT entries the logic holds under the PEOPLE
                // rule, not a sum of their amounts.
                list0 = HRLogicCombat.GetInstance().GetmListGetAllByType((int)HeroExpandTypes.GETCOMBAT, (int)COMBATRLUES.PEOPLE);
                int cont = list0.Count;
                mLabelProp.text = cont.ToString();
                mLabelGold.text = HRLogicCombat.GetInstance().GetmGold().ToString();
            }
            else
            {
                // In every round but the last, winners slide out into the back group and speak,
                // which leaves their front slots free for the next round's newcomers.
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].End == ( int )PlayerHurtType.Win)
                    {
                        GameObject obj = null;
                        obj = FindObj(list[j].Camp, list[j].Positon);
                        StartCoroutine(PlayObjMoveOut(obj, list[j].Camp, list[j].Positon));
                        StartCoroutine(PlayWord(obj, list[j].WinTime));
                    }

                }
            }
            // A short gap separates each round from the next.
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.1f);
    }
    //寻找对象
    private GameObject FindObj(int Camp , int position )
    {
        GameObject obj = null;
        if ( Camp == 1 )
        {
            obj = mButtonGroup;
        }
        else
        {
            obj = mTopGroup;
        }
      
        if ( PublicFunction.FindChildByNameInTager(obj, position.ToString()).transform.childCount > 0 )
        {
            return PublicFunction.FindChildByNameInTager(obj, position.ToString()).transform.GetChild(0).gameObject; 
        }
        return CreatRole(Camp, position);
    }

    /// <summary>
    /// Returns the first child in the position's slot that has no TweenPosition component, or null.
    /// Every call to AddTweenPosition adds that component, so this finds a card that has never been
    /// moved by a tween.
    /// </summary>
    private GameObject FindObj0(int Camp , int position)
    {
        GameObject obj = null;
        if (Camp == 1)
        {
            obj = mButtonGroup;
        }
        else
        {
            obj = mTopGroup;
        }

        Transform tran = PublicFunction.FindChildByNameInTager(obj, position.ToString()).transform;
        for (int i = 0; i < tran.childCount; i++)
        {
            TweenPosition script = tran.GetChild(i).gameObject.GetComponent<TweenPosition>();
            if (script == null)
            {
                return tran.GetChild(i).gameObject;
            }
        }
        return null;
    }
    //新对象进入
    private IEnumerator PlayObjMoveIn(GameObject obj,int Camp)
    {
        if ( Camp == 1 )
        {
            AddTweenPosition(obj, new Vector3(0f, -400, 0), new Vector3(0f, 0f, 0f), 2f);
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0f, 400, 0), new Vector3(0f, 0f, 0f), 2f);
        }

        for (int i = 0; i < 8; i++)
        {
            if (i % 2 == 0)
            {
                AddTweenScale(obj.transform.GetChild(0).GetChild(0).gameObject, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(1.1f, 1.1f, 1.1f), 0.25f);
            }
            else if (i % 2 == 1)
            {
                AddTweenScale(obj.transform.GetChild(0).GetChild(0).gameObject, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f);
            }
            
            yield return new WaitForSeconds(0.25f);
        }
    }
    //播放对话
    private IEnumerator PlayWord(GameObject obj0, int RoundID)
    {
        // Lines come from the combat XML for the round or win ID; if the lookup returns null,
        // nothing is shown and the coroutine only waits.
        List<string> list = HRXmlCombat.GetInstance().GetCardContentForID(RoundID);
        UILabel script1 = null;
        UISprite sprite1 = null;
        if (list != null)
        {
            // Picks a random line index between 0 and list.Count - 1.
            int index = NGUITools.RandomRange(0, list.Count - 1);
            Transform tran = obj0.transform.GetChild(0).GetChild(0);
            for (int i = 0, MAX = tran.childCount; i < MAX; ++i)
            {
                GameObject obj = tran.GetChild(i).gameObject;
                if (obj.name == "LabelContent")
                {
                    script1 = obj.GetComponent<UILabel>();
                    script1.text = list[index];
                    script1.enabled = true;
                }
                else if (obj.name == "Angry8")
                {
                    sprite1 = obj.GetComponent<UISprite>();
                    sprite1.enabled = true;
                }
            }
            // The bubble grows with the printed text height: a label printed 50 high gives 80 + 50
            // × 20 / 25 = 120.
            sprite1.height = ( int )(80f + script1.printedSize.y * 20f / 25f);
        }
        // The speech label and bubble stay visible for 1.8 seconds and are then disabled, not
        // destroyed.
        yield return new WaitForSeconds(1.8f);
        if (script1 != null)
        {
            script1.enabled = false;
        }
        if (sprite1 != null)
        {
            sprite1.enabled = false;
        }
    
    }
    //对象移除
    private IEnumerator PlayObjMoveOut( GameObject obj , int Camp , int position )
    {
        if (Camp == 1)
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, -500f, 0f), 2f);

           obj.transform.parent = PublicFunction.FindChildByNameInTager(mButtonGroupBack, position.ToString()).transform;
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, 500f, 0f), 2f);
            obj.transform.parent = PublicFunction.FindChildByNameInTager(mTopGroupBack, position.ToString()).transform;
        }

        // Includes inactive widgets. Lowering each depth by 10 draws the leaving card beneath the
        // front cards. Its LabelWin is fixed to yellow, its colour tween is removed and it is
        // centred.
        UIWidget[] wids = obj.GetComponentsInChildren<UIWidget>(true);
        foreach (var item in wids)
        {
            item.depth -= 10;
            if (item.name == "LabelWin")
            {
                UILabel script = item.GetComponent<UILabel>();
                script.color = new Color(1, 1, 0, 1);
                TweenColor scripttween = script.GetComponent<TweenColor>();
                if (scripttween != null)
                {
                    scripttween.enabled = false;
                    Destroy(scripttween);
                }
                script.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        for (int i = 0; i < 8; i++)
        {
            if (i % 2 == 0)
            {
                AddTweenScale(obj.transform.GetChild(0).GetChild(0).gameObject, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(1.1f, 1.1f, 1.1f), 0.25f);
            }
            else if (i % 2 == 1)
            {
                AddTweenScale(obj.transform.GetChild(0).GetChild(0).gameObject, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f);
            }

            yield return new WaitForSeconds(0.25f);
        }
        // The destroy comes 1.501 seconds after the 2-second pulse loop, about 3.5 seconds after
        // the exit began.
        Destroy(obj, 1.501f);


    }
    //对象死亡
    private void PlayObjDeath(GameObject obj, int Camp, int position)
    {
        // The spin loops from 0 to 359 degrees every 0.25 seconds; AddTweenRotation removes it
        // after 1.5 seconds.
        AddTweenRotation(obj, new Vector3(0, 0, 0), new Vector3(0, 0, 359), 0.25f);
        if (Camp == 1)
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, -300f, 0f), 0.5f);
            // The dying card is pushed 300 units away within 0.5 seconds and moved into the back
            // group's slot, which frees the front slot at once.
            obj.transform.parent = PublicFunction.FindChildByNameInTager(mButtonGroupBack, position.ToString()).transform;
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, 300f, 0f), 0.5f);
            obj.transform.parent = PublicFunction.FindChildByNameInTager(mTopGroupBack, position.ToString()).transform;
        }
        Destroy(obj, 0.49f);
    }
    /// <summary>
    /// Enables the round banner, sets the round number in the twinkle number font, and slides the
    /// sprite in from x -300 and the number in from x +300 over 0.3 seconds.
    /// </summary>
    private void PlayCount(int Count)
    {
        mBackground.enabled = true;
        mBackground1.enabled = true;
        mBackground2.enabled = true;
        mSprite0.enabled = true;
        mLabelCount.bitmapFont = GTResourceManager.GetCombatNumFont(((int)PUBLICUIEFFECT.TWINKLE).ToString());
        mLabelCount.text = Count.ToString();
        mLabelCount.enabled = true;

        AddTweenPosition(mSprite0.gameObject, new Vector3(-300, 0f, 0), new Vector3(0, 0, 0), 0.3f);
        AddTweenPosition(mLabelCount.gameObject, new Vector3(300, 0f, 0), new Vector3(0, 0, 0), 0.3f);
    }
    /// <summary>
    /// A three-step lunge: camp 1 draws back to y -200 and then swings to y +100, and other camps
    /// mirror this with +200 and -100. Both then return to 0 after 0.25 seconds, and the whole
    /// lunge ends about 0.95 seconds after it starts.
    /// </summary>
    private IEnumerator PlayObjAttack(GameObject obj , int Camp)
    {
        if (Camp == 1)
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, -200f, 0f), 0.3f);
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0, 0, 0), new Vector3(0f, 200f, 0f), 0.3f);
        }
        yield return new WaitForSeconds(0.4f);

        if (Camp == 1)
        {
            AddTweenPosition(obj, new Vector3(0, -200f, 0f), new Vector3(0f, 100f, 0f), 0.25f);
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0, 200f, 0f), new Vector3(0f, -100f, 0f), 0.25f);
        }

        yield return new WaitForSeconds(0.3f);
        
        if (Camp == 1)
        {
            AddTweenPosition(obj, new Vector3(0, 100f, 0f), new Vector3(0f, 0, 0), 0.25f);
        }
        else
        {
            AddTweenPosition(obj, new Vector3(0,- 100f, 0f), new Vector3(0f, 0, 0), 0.25f);
        }

    }

    private void PlayObjHarm(GameObject obj0, int Camp , int Harm)
    {
        // The clone shares the template's parent but takes the world position of the hit card's
        // slot, which is the card's parent.
        GameObject obj = Instantiate(mPrefabLabel) as GameObject;
        obj.transform.parent = mPrefabLabel.transform.parent;
        obj.transform.position = obj0.transform.parent.position;
        obj.transform.localScale = Vector3.one;
        obj.transform.name = "PlayBuffBloodShow";
        SelfLabelPlayer script = obj.GetComponent<SelfLabelPlayer>();
        if (script == null)
        {
            script = obj.AddComponent<SelfLabelPlayer>();
        }
        // The label's time is 0.5 times the logic's GetmFast value; for example, a value of 2
        // gives 1 second.
        script.mTime = 0.5f * HRLogicCombat.GetInstance().GetmFast();
        script.ShowBloodRedHurtOnce(Harm, 0, ( int )BufferIDs.DEFAULTBUFF);      
    }

    //根据移动
    private IEnumerator PlayObjMovePosition(GameObject obj0, int Camp,int OldPosition,int NewPosition)
    {
        Transform tran = obj0.transform.GetChild(0).GetChild(0);
        for (int i = 0; i < tran.childCount; i++)
        {
            TweenColor script = tran.GetChild(i).GetComponent<TweenColor>();
            if (script == null)
            {
                script = tran.GetChild(i).gameObject.AddComponent<TweenColor>();
            }
            script.from = new Color(1f, 1f, 1f, 1f);
            script.to = new Color(1f, 1f, 1f, 0f);
            script.duration = 0.5f;
            script.ResetToBeginning();
            script.Play(true);
        }
        yield return new WaitForSeconds(0.5f);
        // The parent's parent is the camp group, so the new slot is looked up among the same
        // camp's slots.
        obj0.transform.parent = PublicFunction.FindChildByNameInTager(obj0.transform.parent.parent.gameObject, NewPosition.ToString()).transform;
        obj0.transform.localPosition = Vector3.zero;
        for (int i = 0; i < tran.childCount; i++)
        {
            TweenColor script = tran.GetChild(i).GetComponent<TweenColor>();
            if (script == null)
            {
                script = tran.GetChild(i).gameObject.AddComponent<TweenColor>();
            }
            script.from = new Color(1f, 1f, 1f, 0f);
            script.to = new Color(1f, 1f, 1f, 1f);
            script.duration = 0.5f;
            script.ResetToBeginning();
            script.Play(true);
        }
    }
    //创建对象
    private GameObject CreatRole(int Camp ,int position)
    {
        GameObject obj = null;
        GameObject objj = null;
        if (Camp == 1)
        {
            obj = Instantiate(mPrefabRole1) as GameObject;
            objj = mButtonGroup;
        }
        else
        {
            obj = Instantiate(mPrefabRole2) as GameObject;
            objj = mTopGroup;
        }
        obj.transform.parent = PublicFunction.FindChildByNameInTager(objj, position.ToString()).transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero  + new Vector3(0, 2000, 0) ;
        return obj;
    }
    /// <summary>
    /// 添加位置移动
    /// </summary>
    /// <param name="obj">对象</param>
    /// <param name="pos1">最初位置</param>
    /// <param name="pos2">最后位置</param>
    /// <param name="time">运动时间</param>
    private void AddTweenPosition(GameObject obj, Vector3 pos1, Vector3 pos2, float time)
    {
        TweenPosition script = obj.GetComponent<TweenPosition>();
        if (script == null)
        {
            script = obj.AddComponent<TweenPosition>();
        }
        script.from = pos1;
        script.to = pos2;
        script.duration = time;
        script.style = UITweener.Style.Once;
        script.ResetToBeginning();
        script.Play(true);
    }
    /// <summary>
    /// 添加放缩移动
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <param name="time"></param>
    private TweenScale AddTweenScale(GameObject obj, Vector3 pos1, Vector3 pos2, float time)
    {
        TweenScale script = obj.GetComponent<TweenScale>();
        if (script == null)
        {
            script = obj.AddComponent<TweenScale>();
        }
        script.from = pos1;
        script.to = pos2;
        script.duration = time;
        script.ResetToBeginning();
        script.style = UITweener.Style.Once;
        script.Play(true);
        return script;
    }
    /// <summary>
    /// Unlike the other helpers, this tween loops, and the component is destroyed after 6 × time;
    /// for example, 0.25 seconds gives six turns before removal at 1.5 seconds.
    /// </summary>
    private TweenRotation AddTweenRotation(GameObject obj, Vector3 pos1, Vector3 pos2, float time)
    {
        TweenRotation script = obj.GetComponent<TweenRotation>();
        if (script == null)
        {
            script = obj.AddComponent<TweenRotation>();
        }
        script.from = pos1;
        script.to = pos2;
        script.duration = time;
        script.ResetToBeginning();
        script.style = UITweener.Style.Loop;
        script.Play(true);
        if(script != null)
        Destroy(script, time * 6);
        return script;
    }
    /// <summary>
    /// Fills the new card's child widgets by name, in hierarchy order. The Texture branch waits for
    /// the card image to load, with a 0.5-second delay, before later children are filled.
    /// </summary>
    public IEnumerator InitDataFindObj(GameObject obj0,  CombatCardPeople card)
    {
      
        Transform tran = obj0.transform.GetChild(0).GetChild(0);
        for (int i = 0, MAX = tran.childCount; i < MAX; ++i)
        {
            GameObject obj = tran.GetChild(i).gameObject;
            if (obj.name == "Type")
            {
                UISprite Type = obj.GetComponent<UISprite>();

                HRSceneManager.GetInstance().SetPublicCampType(Type, card.Type);
            }
            else if (obj.name == "LabelNum")
            {
                UILabel mLabelNum = obj.GetComponent<UILabel>();

             

                // The win label starts at zero, for example "0/3" for AllWinTime 3, inserted into
                // the localized template at {0}.
                mLabelNum.text =PLocalization.Localize("UICombatPeopleChinese1").Replace("{0}", "0/" + card.AllWinTime.ToString());

            }
            else if (obj.name == "LabelName")
            {
                UILabel mLabelName = obj.GetComponent<UILabel>();
                mLabelName.text = card.Name;
            }
            else if (obj.name == "Texture")
            {
                UITexture mTexture = obj.GetComponent<UITexture>();
                int id = ReturnImageIDByShowID(card.CardShowID, card.Quality);
                yield return StartCoroutine(HRSceneManager.GetInstance().DelaySetPublicCardImage(mTexture, id , 0.5f));
                
            }
            else if (obj.name == "Blood")
            {
                UISprite mSpriteBlood = obj.GetComponent<UISprite>();
                mSpriteBlood.fillAmount = 1;
            }
            else if (obj.name == "Background")
            {
                UISprite mBackground = obj.GetComponent<UISprite>();
                // Qualities of 1 or less are raised to 2 on the shared card data itself, so the
                // panel index Quality - 1 is at least 1; for example, Quality 4 gives panel 3.
                if ( card.Quality - 1 <=0 )
                {
                    card.Quality = 2;
                }
                HRLogicCombat.GetInstance().SetGeneralCardPanel(mBackground, card.Quality - 1);
            }
        }
    }
    /// <summary>
    /// Refreshes only the blood bar and the win label after damage; the other widgets keep their
    /// initial values.
    /// </summary>
    public void UpDataFindObj(GameObject obj0, CombatCardPeople card )
    {
        Transform tran = obj0.transform.GetChild(0).GetChild(0);
        for (int i = 0, MAX = tran.childCount; i < MAX; ++i)
        {
            GameObject obj = tran.GetChild(i).gameObject;
            if (obj.name == "Blood")
            {
                UISprite mSpriteBlood = obj.GetComponent<UISprite>();
                // The float division gives the remaining fraction; for example, 30 of 120 blood
                // fills a quarter of the bar.
                float a = ( float )card.Lastblood / ( float )card.Fullblood;
                mSpriteBlood.fillAmount = a;
            }
            else if (obj.name == "LabelNum")
            {
                UILabel mLabelNum = obj.GetComponent<UILabel>();

               

                mLabelNum.text = PLocalization.Localize("UICombatPeopleChinese1").Replace("{0}", card.WinTime.ToString() + "/" + card.AllWinTime.ToString());
            }
        }
    }
    /// <summary>
    /// Looks up the image ID in a fixed order: a monster entry's ImageID first, then the BOY and
    /// GIRL IDs mapped to the role card image for the quality, then an army corp entry's
    /// RankMonster. It returns 0 if none of them matches.
    /// </summary>
    public int ReturnImageIDByShowID(int ID, int Quality)
    {
        Monster monster = HRXmlCombat.GetInstance().GetMonsterForID(ID);

        if (monster != null)
        {
            return monster.ImageID;
        }
        else
        {
            if (ID == ( int )SEXIMAGEID.BOY)
            {
                return HRLogicRole.GetInstance().GetRoleCardImageId(ROLESEXTYPE.Boy, Quality);
            }
            else if (ID == ( int )SEXIMAGEID.GIRL)
            {
                return HRLogicRole.GetInstance().GetRoleCardImageId(ROLESEXTYPE.Girl, Quality);
            }
            else
            {
                ArmyCorpDuplicateData monsterArmyCorp = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataMonsterForid(ID);

                if (monsterArmyCorp != null)
                {
                    return monsterArmyCorp.RankMonster;
                }
            }

        }
        return 0;
    }
    /// <summary>
    /// Only children named "0" and "1" under PanelBack's first child get textures, loaded one after
    /// another; any other child is skipped.
    /// </summary>
    private IEnumerator SetMapLoading()
    {
        PAutoUITexture Texture0 = null;
        PAutoUITexture Texture1 = null;

        Transform tran = mPanelBack.transform.GetChild(0);
        for ( int i = 0,MAX = tran.childCount;i < MAX; ++i )
        {
            GameObject obj = tran.GetChild(i).gameObject;
            if (obj.name == "0")
            {
                Texture0 = obj.GetComponent<PAutoUITexture>();
                yield return StartCoroutine(Texture0.InitData("Texture/Map/Combat/80003_2.jpg", true));
            }
            else if (obj.name == "1")
            {
                Texture1 = obj.GetComponent<PAutoUITexture>();
                yield return StartCoroutine(Texture1.InitData("Texture/Map/Combat/80003_3.jpg", true));
            }
              
        }
        yield return 1;
    }
    /// <summary>
    /// Clones the effect template into CenterGroup's slot for this position, activates it and plays
    /// frames 1 to 20 of the PK sprite once.
    /// </summary>
    private void PlayEffect(int position)
    {
        GameObject obj = Instantiate(mPrefabEffect) as GameObject;
        obj.transform.parent = PublicFunction.GetComponentByLocalPath<Transform>(mPrefabEffect.transform.parent.parent.gameObject, "CenterGroup/" + position.ToString());
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        NGUITools.SetActive(obj, true);
        SelfEffectPlayer script = obj.GetComponent<SelfEffectPlayer>();
        if (script == null)
        {
            script = obj.AddComponent<SelfEffectPlayer>();
        }
        script.mSpriteImageID = move_EFFECT.PK.ToString();
        script.mStart = 1;
        script.mEnd = 20;
        script.mPlayNum = 1;
        // The effect coroutine runs on this scene, so StopAllCoroutines on destroy also stops it.
        StartCoroutine(script.PlaySkillEffectType0(obj, 0));
    }
    private void UpdataMonsterNum()
    {
    }

}
