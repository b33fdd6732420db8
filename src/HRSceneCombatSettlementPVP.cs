/*
 * Drives the PvP combat settlement panel. On scene init it collects its widgets by child name,
 * fills experience, endurance, gold, names and fight values from the combat logic singleton, and
 * opens either the victory view or the failure view. On victory the three reward boxes pulse in
 * turn from a coroutine until the player picks one. That pick stops the pulse, flips the chosen
 * box to show the type-2 drop, then flips the other two to show types 3 and 4. mIsOpen gates the
 * boxes: the first click runs the reveal, and later clicks open item tips from the ID and count
 * stored for each box.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HRSceneCombatSettlementPVP : GTScene
{
    //有无收获界面的标记 true：胜利收获界面开启  false：失败逃跑界面开启
    public bool VictoryOrFailure = true;

    public UILabel mLabelExp;
    public UILabel mFight1;
    public UILabel mFight2;
    public UILabel mLabelGold;
    public UILabel mLabelName1;
    public UILabel mLabelName2;
    public UILabel mLabelTake;
    public UILabel mLabelGet;
    public UILabel mLabelGet0;
    public UILabel mLabelFailure;
    public UILabel mLabelTheme;

    public GameObject mFailure;
    public GameObject mVictory;

    public GameObject mGroup1;
    public GameObject mGroup2;
    public GameObject mGroup3;
    public GameObject mBtnOK2;
    public GameObject mBtnOther2;
    public GameObject mBtnOther1;
    public GameObject mBtnRePlay2;
    public GameObject mThemeGroup;

    public GameObject mMoney;
    public GameObject mDownGroup;

    public GameObject mLabelSoul;
    public GameObject mSpriteSoul;

    /// <summary>
    /// Half-period of the box pulse in KeepPlayEffect and duration of each scale tween, so each box
    /// takes 2 × 0.3 = 0.6 s to grow and shrink.
    /// </summary>
    private float mTime = 0.3f;

    /// <summary>
    /// Duration of each box flip tween; PlayEffectChoose waits half of it, 0.25 s by default,
    /// between its flip steps.
    /// </summary>
    public float mTimeEffect = 0.5f;
    /// <summary>
    /// Normal scale of a reward box; ResetGroup snaps boxes back to it.
    /// </summary>
    private Vector3 mSize1 = new Vector3(1, 1, 1);
    private Vector3 mSize2 = new Vector3(1.2f, 1.2f, 1);

    //撸管升级所用
    public UILabel mLabelLevel2;
    public UISprite mSprite4;

    public UISprite mSprite0;
    public UISprite mSprite1;

    public PublicClass.COMBATTYPE mType;

    //是否有点击过按钮
    public bool mIsOpen;

    /// <summary>
    /// Drop ID and count for each box, filled by JudgeObjID during the reveal and read by
    /// OnChooseGiftClicked on later clicks; they stay 0 until a reveal has run.
    /// </summary>
    public int propID1;
    public int propID2;
    public int propID3;
    public int mNum1;
    public int mNum2;
    public int mNum3;

    protected override void OnStart()
    {
        base.OnStart();
        
        LogManager.Log(this, "!! HRSceneCombatSettlement.Start()");
    }

    /// <summary>
    /// Stops the pulse and reveal coroutines so they don't keep touching widgets of a destroyed
    /// panel.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();//关闭未结束的协同程序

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
        SetScenePath(@"UI/Combat/PanelCombatSettlementPVP.prefab");
    }

    /// <summary>
    /// The observer is registered before the message-over flag is set.
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
		// WaitForSeconds runs on scaled time, so the box pulse and reveal coroutines stall if the
		// time scale is left at 0 from combat.
		Time.timeScale = 1;

        if(mUI != null)
        {
            HRLogicCombat tmpCombatLogic = HRLogicCombat.GetInstance();
            tmpCombatLogic.SetmIsCombatIng(false);
            // 结算时间不倒计时
            HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
            // 结束是否战斗
            HRLogicBag.GetHRLogicBag().SetCombatType(false);

            // 获取组件
            Transform[] objects = this.transform.GetComponentsInChildren<Transform>();
            foreach(Transform tmpTransform in objects)
            {
                if(tmpTransform.name == "LabelTheme"){
                    mLabelTheme = tmpTransform.GetComponentInChildren<UILabel>();
				//失败的状态才会开启这个
				} else if (tmpTransform.name == "LabelFailure") {
					mLabelFailure = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "Group1") {
					mGroup1 = tmpTransform.gameObject;
				} else if (tmpTransform.name == "Group2") {
					mGroup2 = tmpTransform.gameObject;
				} else if (tmpTransform.name == "Group3") {
					mGroup3 = tmpTransform.gameObject;
				}  else if (tmpTransform.name == "Failure") {
					mFailure = tmpTransform.gameObject;
				} else if (tmpTransform.name == "Victory") {
					mVictory = tmpTransform.gameObject;
				} else if (tmpTransform.name == "BtnOK2") {
					mBtnOK2 = tmpTransform.gameObject;
				} else if (tmpTransform.name == "BtnRePlay2") {
					mBtnRePlay2 = tmpTransform.gameObject;
				} else if(tmpTransform.name == "LabelSoul"){
					mLabelSoul = tmpTransform.gameObject;
				} else if(tmpTransform.name == "mSpriteSoul"){
					mSpriteSoul = tmpTransform.gameObject;
				} else if (tmpTransform.name == "BtnOther2") {
					mBtnOther2 = tmpTransform.gameObject;
				} else if (tmpTransform.name == "BtnOther") {
					mBtnOther1 = tmpTransform.gameObject;
				} else if (tmpTransform.name == "Sprite0") {
					mSprite0 = tmpTransform.GetComponent<UISprite>();
				} else if (tmpTransform.name == "Sprite1") {
					mSprite1 = tmpTransform.GetComponent<UISprite>();
				} else if (tmpTransform.name == "LabelExp") {
					mLabelExp = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelTake") {
					mLabelTake = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelGold") {
					mLabelGold = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelFight2") {
					mFight2 = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelFight1") {
					mFight1 = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelName1") {
					mLabelName1 = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelName2") {
					mLabelName2 = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelGet") {
					mLabelGet = tmpTransform.GetComponentInChildren<UILabel>();
				} else if (tmpTransform.name == "LabelGet0") {//宝箱找不到东西 没有“轻搓宝箱获得三颗宝珠”
					mLabelGet0 = tmpTransform.GetComponentInChildren<UILabel>();
				}  else if (tmpTransform.name == "ThemeGroup") {
					mThemeGroup = tmpTransform.gameObject;
				} else if (tmpTransform.name == "Money") {
					mMoney = tmpTransform.gameObject;
				} else if (tmpTransform.name == "LabelLevel2") {
					mLabelLevel2 = tmpTransform.gameObject.GetComponent<UILabel>();
				} else if (tmpTransform.name == "Sprite4") {
					mSprite4 = tmpTransform.gameObject.GetComponent<UISprite>();
				} else if (tmpTransform.name == "DownGroup") {
					mDownGroup = tmpTransform.gameObject;
					// The bottom group starts hidden and is shown only when SetPropShow reveals ID
					// 98000.
					NGUITools.SetActive(mDownGroup, false);
				}
            }

			// Fills the level bar as current exp over exp needed for this level, e.g. 150 of 300
			// gives fillAmount 0.5; both are floats, so the division is not truncated.
			int aPlayerLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
			float aLevelUpNeedExp = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(aPlayerLevel).Exp;
			float aPlayerExp = HRLogicRole.GetInstance().GetMainRoleData().Exp;
			mLabelLevel2.text = aPlayerLevel.ToString();
			mSprite4.fillAmount = aPlayerExp/aLevelUpNeedExp;

			// Both views start hidden so that only the one chosen by the combat result below ends
			// up shown.
			NGUITools.SetActive(mVictory,false);
			NGUITools.SetActive(mFailure,false);
			
            mLabelExp.text = string.Format("+{0}", HRLogicCombat.GetInstance().GetmExpNum().ToString());
            mLabelTake.text = string.Format("-{0}", HRLogicCombat.GetInstance().GetmEnduranceNum().ToString());
            mLabelGold.text = string.Format("+{0}", HRLogicCombat.GetInstance().GetmGold().ToString());
            mLabelName1.text ="[b]" + HRLogicRole.GetInstance().GetMainRoleData().UName;
            mLabelName2.text ="[b]" + HRLogicCombat.GetInstance().GetmName2();
			
			// The combat result, not the serialized default of the field, decides which branch
			// runs.
			VictoryOrFailure = HRLogicCombat.GetInstance().GetmResult();

			mFight1.text = HRLogicCombat.GetInstance().GetmFigth1().ToString();
			mFight2.text = HRLogicCombat.GetInstance().GetmFigth2().ToString();
			//战斗胜利与否
			if (VictoryOrFailure) {
				//把选择按钮禁用，因为可能会引起数据上的错乱
				NGUITools.SetActive(mBtnOK2,false);
				
				// false lets the first box click run the reveal instead of opening tips.
				mIsOpen = false;
				string str = string.Empty;
				NGUITools.SetActive(mVictory,true);
				// The headline reward is the type-1 drop; when its name resolves to empty, plunder
				// shows the alternate label and other modes show a generic reward text.
				int id1 = FindGetPropNameByType(1);
				string aPropName1 = GetNameByID(id1);
				if(aPropName1 == string.Empty){
					if(HRLogicCombat.GetInstance().GetmType() == PublicClass.COMBATTYPE.Plunder)
					{
						str = PLocalization.Localize("UICombatNoGetThing");
						mLabelGet0.text = str;
						mLabelGet0.enabled = true;
						mLabelGet.enabled = false;
					}
					else
					{
						str = PLocalization.Localize("UICombatReapThePewards");
						mLabelGet.text = str;
						mLabelGet0.enabled = false;
						mLabelGet.enabled = true;
					}
				}else{
					str = PLocalization.Localize("UICombatGetThing");
					str = str.Replace("{0}",aPropName1);
					mLabelGet.text = str;
					mLabelGet0.enabled = false;
					mLabelGet.enabled = true;
				}
				ResetGroup(mGroup1);
				ResetGroup(mGroup2);
				ResetGroup(mGroup3);
				// Starts the endless box pulse; it is stopped by OnChooseGiftClicked or on
				// destroy.
				StartCoroutine(KeepPlayEffect());
			} else {
				NGUITools.SetActive(mThemeGroup,false);
				// On failure no reveal ever runs, so box clicks go straight to the tips branch
				// with the unset IDs.
				mIsOpen = true;
				NGUITools.SetActive(mFailure,true);
				mLabelGet.enabled = false;
			}
            PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
			if(type == PublicClass.COMBATTYPE.Plunder){
				// Against an NPC in plunder mode, both buttons that show the opponent's lineup are
				// hidden.
				if(HRLogicCombat.GetInstance().GetmIsNpc()){
					NGUITools.SetActive(mBtnOther2,false);
					NGUITools.SetActive(mBtnOther1,false);
				}
			}
        }

		//这里播放界面动画
		ThemePlay aThemePlay = GetComponentInChildren<ThemePlay>();
		// The theme animation is played even when mUI was null and no data was filled.
		if(aThemePlay != null)
		{
			aThemePlay.PlayV();
		}
    }

    void RegisterMessage()
    {
        // Subscribes OnRoleUpLevelClicked, which restores the widgets that the OK button hides
        // when a level-up screen is pending.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRoleUpLevelClicked");
    }

    void ReturnUILoadingBack(Notification ev)
    {
        
    }

	/// <summary>
	/// Counterpart of the OK branch in DealClickUIButton: it re-shows the soul label and sprite and
	/// the three reward groups that were hidden there.
	/// </summary>
	void OnRoleUpLevelClicked(){
		NGUITools.SetActive(mSpriteSoul,true);
		NGUITools.SetActive(mLabelSoul,true);
        //添加后现实mGroup123的物品
        NGUITools.SetActive(mGroup1,true);
        NGUITools.SetActive(mGroup2,true);
        NGUITools.SetActive(mGroup3,true);
    }

    /// <summary>
    /// Routes clicks by the clicked object's name; names that match no branch are ignored.
    /// </summary>
    void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnTrainingWillBe"))
        {//培养

        }else if(clickBtn.name.Equals("BtnOK")|| clickBtn.name.Equals("BtnOK2"))
        {//确定
			//这里增加一句话，如果有撸管就不会退出当前场景而是把当前场景的东西翻转
			//取得翻转的场景 -- 角色场景
			if(HRLogicRole.GetInstance().DelayShowSceneRoleUpLevel()){
				NGUITools.SetActive(mSpriteSoul,false);
				NGUITools.SetActive(mLabelSoul,false);
                //结束时现实mGroup123的物品
                NGUITools.SetActive(mGroup1,false);
                NGUITools.SetActive(mGroup2,false);
                NGUITools.SetActive(mGroup3,false);
			}else{
            	HRLogicCombat.GetInstance().OnEndPlayCombatClick(gameObject);
			}
        }else if(clickBtn.name.Equals("BtnOther")||clickBtn.name.Equals("BtnOther2")){
            // Opens the lineup of whichever of the two combatants is not the main role: ID1 unless
            // ID1 is the player, in which case ID2.
            if(HRLogicCombat.GetInstance().GetmID1() != HRLogicRole.GetInstance().GetMainRoleData().RoleId){
                HRLogicArray.GetInstance().ShopOtherArray(HRLogicCombat.GetInstance().GetmID1());
            }else
            {
                HRLogicArray.GetInstance().ShopOtherArray(HRLogicCombat.GetInstance().GetmID2());
            }
        }
		else if (clickBtn.name.Equals("BtnPets"))
		{//战宠提升
			string str = PLocalization.Localize("UICombatNoOpen");
			HRSceneManager.GetInstance().AddDisplayWarmingText(str);
		}
		else if (clickBtn.name.Equals("BtnRePlay") || clickBtn.name.Equals("BtnRePlay2"))
		{//再战一次
			NotificationCenter.DefaultCenter().PostNotification(this, "OnReplayCombatClicked");
			// The panel is moved far off screen rather than destroyed, while the replay request
			// goes out as a notification.
			transform.localPosition = new Vector2(10000,10000);
        } else if(clickBtn.name.Equals("Btn1")){
			OnChooseGiftClicked(1);
		} else if(clickBtn.name.Equals("Btn2")){
			OnChooseGiftClicked(2);
		} else if(clickBtn.name.Equals("Btn3")){
			OnChooseGiftClicked(3);
		} else if(clickBtn.name.Equals("BtnShare")){
			HRLogicSetting.GetInstance().SharingOurGameToEveryBody();
		}
    }

    //根据类型找到掉落物品
    int FindGetPropNameByType(int type)
    {
		int tmpId = 0;
		
		List<PublicClass.CombatGet> tmpList = new List<PublicClass.CombatGet>();
		tmpList = HRLogicCombat.GetInstance().GetmListGetAll();
		for(int i = 0; i < tmpList.Count; i ++)
		{
			if(tmpList[i].Type == type)
				tmpId = tmpList[i].ID;
		}
		
		return tmpId;
    }

    //根据类型找到掉落信息
    PublicClass.CombatGet FindCombatGetPropNameByType(int type)
    {
		List<PublicClass.CombatGet> tmpList = new List<PublicClass.CombatGet>();
		tmpList = HRLogicCombat.GetInstance().GetmListGetAll();
		for(int i = 0; i < tmpList.Count; i ++)
		{
			if(tmpList[i].Type == type)
				return tmpList[i];
		}
		
		return null;
    }

    //根据物品ID找到物品名字
	string GetNameByID(int id)
	{
		PublicClass.PropsData tmpData = HRXmlProps.GetInstance().GetPropsDataForID(id);
        if (tmpData != null)
        {
            return tmpData.Name;
        }
        else
        {
            PublicClass.EquipmentData tmpData2 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
            if (tmpData2 != null)
            {
                return tmpData2.EquipName;
            }
            else
            {
                PublicClass.MilitaryGeneralData tmpData3 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
                if (tmpData3 != null)
                {
                    return tmpData3.Name;
                }
                else
                {
					if(id == 98000){
						return PLocalization.Localize("UICombatPlunder");
					}
					return string.Empty;
				}
			}
		}
	}

    //还原所有点开状态
    void ResetGroup(GameObject tager)
    {
        GameObject Group = PublicFunction.FindChildByNameInTager(tager, "Group0");
        GameObject Sprite = PublicFunction.FindChildByNameInTager(tager, "Sprite");
        NGUITools.SetActive(Group, false);
        NGUITools.SetActive(Sprite, true);
        TweenScale tmpScale = tager.GetComponent<TweenScale>();
        if(tmpScale != null)
        {
            tmpScale.enabled = false;
            tager.transform.localScale = mSize1;
        }
    }

    /// <summary>
    /// Reuses or adds a TweenScale and replays it from scale 1 to 1.2 over mTime.
    /// </summary>
    void mGroupBigShow(GameObject obj)
    {
        TweenScale tmpScale = obj.GetComponent<TweenScale>();
        if(tmpScale == null)
        {
            tmpScale = obj.AddComponent<TweenScale>();
        }
        tmpScale.from = mSize1;
        tmpScale.to = mSize2;
        tmpScale.ResetToBeginning();
        tmpScale.duration = mTime;
        tmpScale.Play(true);
    }
    /// <summary>
    /// Same tween as mGroupBigShow run the other way, from 1.2 back to 1.
    /// </summary>
    void mGroupSmallShow(GameObject obj)
    {
        TweenScale tmpScale = obj.GetComponent<TweenScale>();
        if (tmpScale == null)
        {
            tmpScale = obj.AddComponent<TweenScale>();
        }
        tmpScale.to = mSize1;
        tmpScale.from = mSize2;
        tmpScale.ResetToBeginning();
        tmpScale.duration = mTime;
        tmpScale.Play(true);
    }
    // 循环按出收获动画
    IEnumerator KeepPlayEffect()
    {
        int i = 1;
        List<GameObject> list = new List<GameObject>();
        list.Add(mGroup1);
        list.Add(mGroup2);
        list.Add(mGroup3);
		i = 0;
		while (i < 5) {
			i ++;
			if (i >= 3) {
				i = 0;
			}
			yield return new WaitForSeconds(mTime);
			mGroupBigShow(list[i]); 
			yield return new WaitForSeconds(mTime);
			mGroupSmallShow(list[i]);
		}
    }

    /// <summary>
    /// The first call (mIsOpen false) locks the boxes, stops the pulse, closes all boxes, starts
    /// the reveal and shows the OK button; every later call opens shop tips for the clicked box
    /// using the ID and count that JudgeObjID stored.
    /// </summary>
    void OnChooseGiftClicked(int i)
    {
		if (!mIsOpen) {
			mIsOpen = true;
			StopAllCoroutines();
			ResetGroup(mGroup1);
			ResetGroup(mGroup2);
			ResetGroup(mGroup3);
			StartCoroutine(PlayEffectChoose(i));
			NGUITools.SetActive(mBtnOK2,true);
		}else{
			if(i == 1)
			{	//找掉落里面顺序是1的显示
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, propID1,mNum1);
			}else if(i == 2)
			{
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, propID2,mNum2);
			}else if(i == 3)
			{
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, propID3,mNum3);
			}
		}
    }

    /// <summary>
    /// Num is 1 to 3 and selects the clicked box; the clicked box gets the type-2 drop and the
    /// other two, in node order, get types 3 and 4.
    /// </summary>
    IEnumerator PlayEffectChoose(int Num)
    {
        int i = Num;
        List<GameObject> list = new List<GameObject>();
        list.Add(mGroup1);
        list.Add(mGroup2);
        list.Add(mGroup3);
        PlayChooseGift(list[i - 1]);//list[i-1]也就是选择的盒子

		PublicClass.CombatGet tmpCombat2 = FindCombatGetPropNameByType(2);
		PublicClass.CombatGet tmpCombat3 = FindCombatGetPropNameByType(3);
		PublicClass.CombatGet tmpCombat4 = FindCombatGetPropNameByType(4);

        GameObject tmpObj1 = list[i - 1];
        // Example: Num 2 picks mGroup2, and the list left after removal is [mGroup1, mGroup3], so
        // mGroup1 gets type 3 and mGroup3 gets type 4.
        list.RemoveAt(i - 1);
        GameObject tmpObj2 = list[0];//按节点排序的第一个 1
        GameObject tmpObj3 = list[1];//按节点排序的第二个 2
        // Stores ID and count per box name so later clicks open the right tips.
        JudgeObjID(tmpObj1, tmpCombat2.ID, tmpCombat2.Num);
        JudgeObjID(tmpObj2, tmpCombat3.ID, tmpCombat3.Num);
        JudgeObjID(tmpObj3, tmpCombat4.ID, tmpCombat4.Num);

        // The turn back starts halfway through the 0 to 90 degree flip, and ResetToBeginning
        // restarts the same tween component, so the box swings back from its start pose.
        yield return new WaitForSeconds(mTimeEffect / 2);
        PlayChooseGiftBack(tmpObj1);//tmpObj1表示玩家点击的对象
		GameObject tmpSprite0 = PublicFunction.FindChildByNameInTager(tmpObj1, "Sprite0");
		if (tmpSprite0 != null) {
			NGUITools.SetActive(tmpSprite0, true);
		}
		// The content is filled in as the clicked box turns back, so it appears on the returning
		// face.
		SetPropShow(tmpObj1,tmpCombat2.Num,GetNameByID(tmpCombat2.ID),tmpCombat2.ID);
        yield return new WaitForSeconds(mTimeEffect / 2);
        PlayChooseGift(tmpObj2);//tmpObj2表示按节点排序的第一个
        PlayChooseGift(tmpObj3);//tmpObj3表示按节点排序的第二个
        yield return new WaitForSeconds(mTimeEffect / 2);
        PlayChooseGiftBack(tmpObj2);
        PlayChooseGiftBack(tmpObj3);

        // The other two boxes are filled only after their own flip back has started.
        SetPropShow(tmpObj2, tmpCombat3.Num, GetNameByID(tmpCombat3.ID), tmpCombat3.ID);
        SetPropShow(tmpObj3, tmpCombat4.Num, GetNameByID(tmpCombat4.ID), tmpCombat4.ID);

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Keyed on the box object's name, so a box whose name is not Group1 to Group3 stores nothing.
    /// </summary>
    void JudgeObjID(GameObject obj,int id,int mNum)
    {
        if(obj.name == "Group1")
        {
            propID1 = id;
            this.mNum1 = mNum;
        }else if(obj.name == "Group2")
        {
            propID2 = id;
            this.mNum2 = mNum;
        }else if(obj.name == "Group3")
        {
            propID3 = id;
            this.mNum3 = mNum;
        }
    }

    /// <summary>
    /// Turns a box 0 to 90 degrees on Y over mTimeEffect, reusing the box's TweenRotation or adding
    /// one; the finish callback name is cleared, so no method is called when it ends.
    /// </summary>
    void PlayChooseGift(GameObject obj)
    {
        TweenRotation tmpRota = obj.GetComponent<TweenRotation>();
        if(tmpRota == null)
        {
            tmpRota = obj.AddComponent<TweenRotation>();
        }
        tmpRota.to = new Vector3(0,90,0);
        tmpRota.from = new Vector3(0,0,0);
        tmpRota.ResetToBeginning();
        tmpRota.duration = mTimeEffect;
        tmpRota.callWhenFinished = string.Empty;
        tmpRota.eventReceiver = this.gameObject;
        tmpRota.Play(true);
    }

    /// <summary>
    /// Reverse of PlayChooseGift, from 90 degrees back to 0.
    /// </summary>
    void PlayChooseGiftBack(GameObject obj)
    {
        TweenRotation tmpRota = obj.GetComponent<TweenRotation>();
        if (tmpRota == null)
        {
            tmpRota = obj.AddComponent<TweenRotation>();
        }
        tmpRota.from = new Vector3(0, 90, 0);
        tmpRota.to = new Vector3(0, 0, 0);
        tmpRota.ResetToBeginning();
        tmpRota.duration = mTimeEffect;
        tmpRota.callWhenFinished = string.Empty;
        tmpRota.eventReceiver = this.gameObject;
        tmpRota.Play(true);
    }

    /// <summary>
    /// Opens the box's Group0 and writes count and name into it; the quality icon and name colour
    /// are set only when both the Back and Thing sprites are found.
    /// </summary>
    void SetPropShow(GameObject obj, int Num, string Name, int ID)
    {
		UILabel tmpNum = null;
		UILabel tmpName = null;

		UISprite tmpSprite0 = null;//属性为未分类，才显示
		UISprite tmpSprite1 = null;//属性为未分类，才显示

		GameObject mGroup0 = PublicFunction.FindChildByNameInTager(obj,"Group0");
		NGUITools.SetActive(mGroup0,true);

		// Passing true includes inactive children, so widgets under a still-hidden part of the box
		// are found too.
		Transform[] objects = obj.transform.GetComponentsInChildren<Transform>(true);
		foreach(Transform tmpObj in objects)
		{
			if (tmpObj.name == "LabelNum")
			{
				tmpNum = tmpObj.GetComponentInChildren<UILabel>();
			}else if (tmpObj.name == "LabelPropName")
			{
				tmpName = tmpObj.GetComponentInChildren<UILabel>();
			}else if (tmpObj.name == "Back")
			{
				tmpSprite0 = tmpObj.GetComponentInChildren<UISprite>();
			}else if (tmpObj.name == "Thing")
			{
				tmpSprite1 = tmpObj.GetComponentInChildren<UISprite>();
			}
		}

		if (tmpNum != null) {
			tmpNum.text = Num.ToString();
		}

		if (tmpName != null) {
			tmpName.text = Name;
		}
		
        if (tmpSprite0 != null && tmpSprite1 != null)
        {//有不同品质物品的定义，只有节操值的时候作特殊处理
			// ID 98000 is not looked up by its own ID: it borrows the icon and quality of prop
			// 24001 and also runs the bottom-group animation.
			if(ID == 98000)
			{
                PublicClass.PropsData tmpProp = HRXmlProps.GetInstance().GetPropsDataForID(24001);
                HRSceneManager.GetInstance().SetPublicIconImage(24001, tmpSprite0, tmpProp.IconID, tmpSprite1, tmpProp.Quality, true);
                HRSceneManager.GetInstance().SetPublicLabelColor(tmpName, tmpProp.Quality);
				
				NGUITools.SetActive(mDownGroup,true);
				TweenPosition mDown  = mDownGroup.GetComponentInChildren<TweenPosition>();
				if(mDown != null)
				{
					mDown.enabled = true;
				}
				
				for(int i = 0; i < mDownGroup.transform.childCount; i ++)
				{
					GameObject tempObj = mDownGroup.transform.GetChild(i).gameObject;
					if(tempObj != null)
					{
						// A new TweenColor is added to each child on every call; each one fades
						// alpha from 1 to 0 once, after an 8 s delay.
						TweenColor mColor = tempObj.AddComponent<TweenColor>();
						if(mColor != null)
						{
							mColor.from = new Color(1,1,1,1);
							mColor.to = new Color(1,1,1,0);
							mColor.delay = 8;
							mColor.enabled = true;
							mColor.style = UITweener.Style.Once;
						}
					}
				}
				NGUITools.SetActive(mMoney.transform.GetChild(0).gameObject,true);

                // Worked examples: on a 1536×2048 screen the sizes halve to 768×1024, giving y =
                // 512 − 1024·768/768/2 = 0; on 640×1136 there is no halving, giving y = 512 −
                // 681.6 = −169.6.
                mMoney.transform.localPosition = new Vector3(0, 0, 0);
                float xResolution = HRSceneManager.GetCurrentScreenSize().x;
                float yResolution = HRSceneManager.GetCurrentScreenSize().y;
                if (xResolution > 770)//判断是否为iPhone
                {
                    xResolution = xResolution / 2;
                    yResolution = yResolution / 2;
                }
                mMoney.transform.localPosition = new Vector3(0, 512 - yResolution * 768 / xResolution / 2, 0);

				//设置获取的银币的数据
				UILabel tmpLabel = mDownGroup.GetComponentInChildren<UILabel>();
				if(tmpLabel != null)
				{
					tmpNum.text = string.Empty;
					tmpLabel.text = Num.ToString();
				}
			}else
			{
				// Same table order as GetNameByID: props first, then equipment, then generals; an
				// ID that is in none of them only logs an error.
				PublicClass.PropsData tmpData = HRXmlProps.GetInstance().GetPropsDataForID(ID);
				if (tmpData != null)
				{
					HRSceneManager.GetInstance().SetPublicIconImage(ID, tmpSprite0, tmpData.IconID, tmpSprite1, tmpData.Quality, true);
					HRSceneManager.GetInstance().SetPublicLabelColor(tmpName, tmpData.Quality);
				}else
				{
					PublicClass.EquipmentData tmpData2 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(ID);
					if (tmpData2 != null)
					{
						HRSceneManager.GetInstance().SetPublicIconImage(ID, tmpSprite0, tmpData2.IconID, tmpSprite1, tmpData2.Quality, true);
						HRSceneManager.GetInstance().SetPublicLabelColor(tmpName, tmpData2.Quality);
					}else
					{
						PublicClass.MilitaryGeneralData tmpData3 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(ID);
						if (tmpData3 != null)
						{
							HRSceneManager.GetInstance().SetPublicIconImage(ID, tmpSprite0, tmpData3.IconImageID, tmpSprite1, tmpData3.Quality, true);
							HRSceneManager.GetInstance().SetPublicLabelColor(tmpName, tmpData3.Quality);
						}else
						{
							Debug.LogError("mID is null mID = " + ID.ToString());
						}
					}
				}
			}
        }
    }
}
