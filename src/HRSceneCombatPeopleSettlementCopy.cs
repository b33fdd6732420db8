/*
 * Shows the result panel after a combat. On a win it counts up the gold and experience labels and
 * fills the experience bar. It then lays out the reward items in a grid. On a loss it shows the
 * failure group. OnInitSceneData runs the whole setup: it finds child widgets by name, starts
 * tweens that OnUpdate polls each frame while mBegin is set, and starts the SetLastNum coroutine.
 * mEnd gates the OK button. It is set immediately on a loss, or after the tweens finish, or on the
 * OnRoleUpLevelClicked notification when a level-up scene is shown first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HRSceneCombatPeopleSettlementCopy : GTScene
{
	// 开始播放PTween的标志
	public bool mBegin = false;
	
	// 结束播放PTween的标志
	public bool mEnd = false;
	
	public UILabel mLabelFailure;
	public UILabel mLabelTheme;
	
	public GameObject mThemeGroupFail;
	
	public GameObject mThemeGroupVic;
	
	public GameObject mThemeGroup;
	
	public GameObject mGroupShow;
	
	public GameObject mPanelShow;
	
	public GameObject mFailure;
	
	public GameObject mPrefab;
	
	public GameObject mItem;

	public GameObject mVictory;

	/// <summary>
	/// Level read when the panel opens; the level label adds whole laps of the experience bar to
	/// this value.
	/// </summary>
	protected int mLevel0 = 0;
	protected int mLevel1 = 0;

	/// <summary>
	/// Seconds used both as the tween duration and as the wait in SetLastNum, so the final values
	/// are written as the tweens end.
	/// </summary>
	protected float mTime = 0.8f;
	
	public UISprite mSprite0;
	/// <summary>
	/// Experience bar whose fillAmount is driven by PTweenFilled; UpdataLabelLevel reads that tween
	/// back.
	/// </summary>
	public UISprite mSprite4;
	
	public bool VictoryOrFailure = true;

	//战斗类型
	public PublicClass.COMBATTYPE mType;
	
	public UILabel mLabelExp;
	
	public UILabel mLabelGold;
	
	public UILabel mLabelLevel;
	
	public UILabel mLabelLevel2;
	
	public UILabel mLabelName1;
	
	public UILabel mLabelName2;

	public UILabel mLabelSoul;
	
	public UILabel mLabelFight;

	/// <summary>
	/// Overwritten with the raw reward count, counted before same-ID entries are merged.
	/// </summary>
	public int mNum = 10;
	
	// 奖励图标表格坐标
	public List<Vector2> mlistPosition;

	public bool mStart = false;
	
	// Use this for initialization
	protected override void OnStart()
	{
		base.OnStart();
		if (DebugLogSwitch)
		{
		}
	}	
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		
		// Stops SetLastNum so it cannot write to labels or panels after the scene is gone.
		StopAllCoroutines();
		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}
	
	// Update is called once per frame  
	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		// mBegin is true only between the start of the win tweens and SetLastNum, so labels mirror
		// the tweens only while they run.
		if (mBegin)
		{
			UpdataLabelNum(mLabelExp);
			UpdataLabelNum(mLabelGold);
			UpdataLabelNum(mLabelSoul);
			UpdataLabelLevel();
		}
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
		
		SetScenePath("UI/Combat/PanelCombatPeopleSettlementCopy.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		
		// The observer must be registered before the message-done flag is set, so the
		// OnRoleUpLevelClicked notification is not missed.
		RegisterMessage();
		
		SetMsgOverFlag(true);
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		if (mUI != null)
		{
			//设置战斗状态开关
			HRLogicCombat.GetInstance().SetmIsCombatIng(false);
			
			// Every child with a BoxCollider routes its click through OnClickUIButton to
			// DealClickUIButton, which dispatches on the object name.
			BoxCollider[] arrayColliders = mUI.GetComponentsInChildren<BoxCollider>();
			for (int ii = 0; ii < arrayColliders.Length; ii++)
			{
				UIEventListener.Get(arrayColliders[ii].gameObject).onClick = OnClickUIButton;
			}
			
			//获得主角等级
			mLevel0 = HRLogicRole.GetInstance().GetMainRoleData().Level;
			float mmmx = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(mLevel0).Exp;
			float sss = HRLogicRole.GetInstance().GetMainRoleData().Exp;
			
			//设置跳过保存主角数据
			HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
		
			//取战斗副本的标志
			HRLogicBag.GetHRLogicBag().SetCombatType(false);
			
			// Includes inactive children (the true argument), so hidden groups such as Victory and
			// Failure are still found. If several children share a name, the last one visited
			// wins.
			Transform[] arrayTrans = gameObject.transform.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < arrayTrans.Length; i++)
			{
				if (arrayTrans[i].name == "LabelTheme")
				{
					mLabelTheme = arrayTrans[i].GetComponentInChildren<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelFailure")
				{
					mLabelFailure = arrayTrans[i].GetComponentInChildren<UILabel>();
				}
				else if (arrayTrans[i].name == "Failure")
				{
					mFailure = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "Victory")
				{
					mVictory = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "Sprite0")
				{
					mSprite0 = arrayTrans[i].GetComponent<UISprite>();
				}
				else if (arrayTrans[i].name == "Sprite4")
				{
					mSprite4 = arrayTrans[i].GetComponent<UISprite>();
				}
				else if (arrayTrans[i].name == "Item0")
				{
					mPrefab = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "Items")
				{
					mItem = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "ThemeGroupVic")
				{
					mThemeGroupVic = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "ThemeGroupFail")
				{
					mThemeGroupFail = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "ThemeGroup")
				{
					mThemeGroup = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "GroupShow")
				{
					mGroupShow = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "PanelShow")
				{
					mPanelShow = arrayTrans[i].gameObject;
				}
				else if (arrayTrans[i].name == "LabelExp")
				{
					mLabelExp = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelGold")
				{
					mLabelGold = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelLevel")
				{
					mLabelLevel = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelLevel2")
				{
					mLabelLevel2 = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelName2")
				{
					mLabelName2 = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelName1")
				{
					mLabelName1 = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelSoul")
				{
					mLabelSoul = arrayTrans[i].GetComponent<UILabel>();
				}
				else if (arrayTrans[i].name == "LabelFight")
				{
					mLabelFight = arrayTrans[i].GetComponent<UILabel>();
				}
			}

			NGUITools.SetActive(mVictory, false);
			NGUITools.SetActive(mFailure, false);
			
			// A near-zero scale keeps these groups invisible but active until the results are
			// final; they are restored to scale 1 later.
			mPanelShow.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			mGroupShow.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			
			VictoryOrFailure = HRLogicCombat.GetInstance().GetmResult();
			//战斗力
			mLabelFight.text = HRLogicRole.GetInstance().GetMainRoleData().Fight.ToString();
			
			 //奖励的经验数量
			int powernum = HRLogicCombat.GetInstance().GetmExpNum();
			//奖励的金币数量
			int gold = HRLogicCombat.GetInstance().GetmGold();
			//奖励之后的等级
			int leve = HRLogicRole.GetInstance().GetMainRoleData().Level;
			//经验条初始化
			float roleup = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(leve).Exp;
			//经验条初始化
			float roleup2 = HRLogicRole.GetInstance().GetMainRoleData().Exp;
			mLabelName1.text = HRLogicCombat.GetInstance().mPeopleName1;
			mLabelName2.text = HRLogicCombat.GetInstance().mPeopleName2;

			int idname = 0;
			int.TryParse(HRLogicCombat.GetInstance().mPeopleName2,out idname);
			PublicClass.ArmyCorpDuplicateData data = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(idname);
			if(data != null)
			{
				mLabelName2.text = data.CopyName;
			}

			// Starts the bar at the pre-reward fraction. For example, 300 of 1000 experience gives
			// 0.3. The bar is clamped to full when the fraction reaches 1 or more.
			mSprite4.fillAmount = sss / mmmx;
			 
			if (roleup2 / roleup >= 1)
			{
				mSprite4.fillAmount = 1;
			}

			mLabelExp.text = "0";
			mLabelGold.text = "0";
			mLabelSoul.text = "0";
			// Labels start at 0 so the PTweenNum count-up is visible from the beginning.
			mLabelLevel2.text = mLevel0.ToString();
			
			if (VictoryOrFailure)
			{
				PTweenNum.Begin(mLabelGold.gameObject, mTime, gold);
				PTweenNum.Begin(mLabelExp.gameObject, mTime, powernum);
				
				//经验条升级
				if (leve > mLevel0)
				{
					// The target goes past 1 when the level rose, so the tween runs through a full
					// lap. For example, a ratio of 0.3 gives 1.301. Once the real amount exceeds
					// 1, UpdataLabelLevel shows mLevel0 + 1.
					PTweenFilled.Begin(mSprite4.gameObject, mTime, roleup2 / roleup + 1.001f);
				}
				else
				{
					PTweenFilled.Begin(mSprite4.gameObject, mTime, roleup2 / roleup);
					// Without a level-up, the detail groups appear at once instead of waiting for
					// SetLastNum.
					mPanelShow.transform.localScale = new Vector3(1, 1, 1);
					mGroupShow.transform.localScale = new Vector3(1, 1, 1);
				}
				StartCoroutine(SetLastNum());
				//开始计数
				mBegin = true;					
				NGUITools.SetActive(mVictory, true);
				//关闭Item
				NGUITools.SetActive(mPrefab, false);
				//创建奖励Item
				CreatThingsList();
							
			}
			else
			{
				// A loss has no tweens, so the OK button works at once.
				mEnd = true;
				NGUITools.SetActive(mFailure, true);
			}
		}
		
		ThemePlay tp = GetComponentInChildren<ThemePlay>();
		if (tp != null)
		{
			tp.PlayV();
		}
		
		// Restores normal time. WaitForSeconds in SetLastNum uses scaled time and would not finish
		// under a zero time scale.
		Time.timeScale = 1.0f;
	}
	
	private IEnumerator SetLastNum ()
	{
		// Runs after the tweens' duration, then writes the exact reward values over whatever the
		// last polled tween frame showed.
		yield return new WaitForSeconds (mTime);
		int Exp = HRLogicCombat.GetInstance().GetmExpNum();
		//奖励的金币数量
		int Gold = HRLogicCombat.GetInstance().GetmGold();
		mLabelExp.text = Exp.ToString();
		mLabelGold.text = Gold.ToString();
		mBegin = false;
		
		// When a level-up scene is shown first, the groups and mEnd wait for the
		// OnRoleUpLevelClicked notification instead.
		if(!HRLogicRole.GetInstance().DelayShowSceneRoleUpLevel())
		{
			mPanelShow.transform.localScale = new Vector3(1, 1, 1);
			mGroupShow.transform.localScale = new Vector3(1, 1, 1);
			mEnd = true;
		}
	}
	
	/// <summary>
	/// Notification target registered in RegisterMessage; it finishes the panel the same way
	/// SetLastNum does.
	/// </summary>
	private void OnRoleUpLevelClicked()
	{
		mPanelShow.transform.localScale = new Vector3(1, 1, 1);
		mGroupShow.transform.localScale = new Vector3(1, 1, 1);
		mEnd = true;
	}
	
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnRoleUpLevelClicked");
	}
	
	private void ReturnUILoadingBack(Notification ev)
	{
	}
	
	private void DealClickUIButton(GameObject clickBtn)
	{
		if (clickBtn.name.Equals("BtnTrainingWillBe"))
		{
			
		}
		else if (clickBtn.name.Equals("BtnOK")) //确认按钮
		{
			// Ignores OK until the results are final, so the player cannot leave mid-animation or
			// before the level-up scene is dismissed.
			if (!mEnd)
			{
				return;
			}
			
			HRLogicCombat.GetInstance().OnEndPlayCombatClick(gameObject);
			
			//领取对手的物品
			HRLogicDuplicate.GetInstance().FloagSupriseReward = true;

			// Destroying this object triggers OnOnDestroy, which stops the coroutines.
			GameObject.Destroy(gameObject);
		}
		else if (clickBtn.name.Equals("BtnReport"))
		{
			HRLogicCombat.GetInstance().OpenReprotList(true);	
		}
	}
	
	//创建物品表
	private void CreatThingsList()
	{
		List<PublicClass.CombatGet> list0 = new List<PublicClass.CombatGet>();

		// Reward entries are fetched with the arguments 0 and 9. The position table is sized from
		// this unmerged count, which is at least the merged count, so indexing in DelayCreateItems
		// stays in range.
		list0 = HRLogicCombat.GetInstance().GetmListGetAllByType(0,9);
		
		int cas = list0.Count;

		mNum = cas;

		//列表默认关闭
		NGUITools.SetActive(mPrefab, false);
		
		Vector2 offset = new Vector2(10, 0);
		Vector2 size = new Vector2(110, 140);
		
		mlistPosition = new List<Vector2>();
		mlistPosition = GetTablePosition(cas, 2, 3, offset, size, false);
		
		// Positions come from a grid of 2 lines by 3 per line, each cell 110 by 140, with 10
		// padding on each side horizontally.
		StartCoroutine(DelayCreateItems(ChooseLise(list0)));
	}
	/// <summary>
	/// Merges entries that share an ID by adding their Num into the first entry kept. For example,
	/// A×2, B×1, A×3 becomes A×5, B×1. Order follows first appearance.
	/// </summary>
	private List<PublicClass.CombatGet> ChooseLise(List<PublicClass.CombatGet> list0)
	{
		List<PublicClass.CombatGet> list1 = new List<PublicClass.CombatGet>();

		for (int i = 0; i < list0.Count; i++)
		{
			bool jad = JudgeHaveSameProp(list1, list0[i]);

			if (!jad)
			{
				list1.Add(list0[i]);
			}
			else
			{
				for (int j = 0; j < list1.Count; j++)
				{
					if (list1[j].ID == list0[i].ID)
					{
						list1[j].Num = list0[i].Num + list1[j].Num;
					}
				}
			}
		}
		return list1;
	}
	
	private bool JudgeHaveSameProp(List<PublicClass.CombatGet> list0, PublicClass.CombatGet get)
	{
		for (int i = 0; i < list0.Count; i++)
		{
			// Only IDs found in the props table count as duplicates, and ID 20016 never does.
			// Equipment, generals and that ID therefore stay as separate entries.
			if (list0[i].ID == get.ID && HRXmlProps.GetInstance().GetPropsDataForID(get.ID) != null)
			{
				if(get.ID != 20016)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// All items are built in one frame, then the coroutine yields once.
	/// </summary>
	private IEnumerator DelayCreateItems(List<PublicClass.CombatGet> list0)
	{
		//按物品的ID生成新的Item
		for (int i = 0; i < list0.Count; i++)
		{
			Vector2 pos = mlistPosition[i];
			//新建一个Item，调用函数
			LoadNewTargeByProtery(pos,i,list0[i]);
		}	
		
		yield return 1;
	}
	
	private GameObject LoadNewTargeByProtery(Vector2 pos,int i,PublicClass.CombatGet data)
	{
		GameObject targe = null;
		if (mPrefab != null)
		{
			//克隆
			targe = Instantiate(mPrefab) as GameObject;
		}
		
		//复位
		if (targe != null)
		{
			NGUITools.SetActive(targe, true);
		}
		if (targe == null)
		{
			Debug.LogError("targe is NUll !");
		}
		
		//按顺序命名
		targe.name = i.ToString();
		targe.transform.parent = mItem.transform;
		// A z of -0.1 places each item slightly in front of its parent.
		targe.transform.localPosition = new Vector3(pos.x, pos.y, -0.1f);
		targe.transform.localScale = new Vector3(1, 1, 1);
		targe.transform.localEulerAngles = new Vector3(0, 0, 0);

		SelfPropShow shows = targe.GetComponent<SelfPropShow>();
		if(shows != null)
		{
			shows.mID = data.ID;
			shows.mNum = data.Num;
			shows.mName = GetNameByID(data.ID);
			shows.InitData();
		}
		
		return targe;
	}

	/// <summary>
	/// 取得Item的名字
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	private string GetNameByID(int id)
	{
		// Lookup order is props, then equipment, then generals. The first table that knows the ID
		// supplies the name, and an unknown ID gives an empty string.
		PublicClass.PropsData data0 = HRXmlProps.GetInstance().GetPropsDataForID(id);
		
		if(data0 != null)
		{
			return data0.Name;
		}
		
		PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
		if(data != null)
		{
			return data.EquipName;
		}
		
		PublicClass.MilitaryGeneralData data1 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
		if(data1 != null)
		{
			return data1.Name;
		}

		// ID 98000 borrows the name of prop 24001.
		if(id == 98000)
		{
			PublicClass.PropsData pros = HRXmlProps.GetInstance().GetPropsDataForID(24001);
			return pros.Name;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 阅读数字
	/// </summary>
	/// <param name="label"></param>
	private void UpdataLabelNum(UILabel label)
	{
		// Labels without a PTweenNum are left unchanged.
		PTweenNum  num = label.transform.GetComponent<PTweenNum>();
		if(num != null)
		{
			int no = num.GetNum();
			label.text = no.ToString();
		}
	}
	
	/// <summary>
	/// 显示升级
	/// </summary>
	private void UpdataLabelLevel()
	{
		PTweenFilled num = mSprite4.GetComponent<PTweenFilled>();
		if(num != null)
		{
			// The whole part of the real fill amount counts completed laps. For example, 1.301
			// adds 1 level, while values up to 1 keep mLevel0.
			if(num.GetRealAmount() > 1)
			{
				int lev = mLevel0 + (int)num.GetRealAmount();
				mLabelLevel2.text = lev.ToString();
			}
			else
			{
				int lev = mLevel0;
				mLabelLevel2.text = lev.ToString();
			}
		}
	}
	
	/// <summary>
	/// 清除子级
	/// </summary>
	/// <param name="targe"></param>
	public void DestoryTargeChildrenAll(GameObject targe)
	{
		Transform tran = targe.transform;
		if (tran == null)
		{
			Debug.LogError("DestoryTargeChildren / tran is Null !");
			return;
		}
		if (tran.childCount > 0)
		{
			// Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
			// during this loop and every child is reached.
			for (int i = 0; i < tran.childCount; i++)
			{
				Destroy(tran.GetChild(i).gameObject);
			}
		}
	}
	
	/// <summary>
	/// 得到表格坐标
	/// </summary>
	/// <param name="allNum"></param>总数量
	/// <param name="lineCount"></param>行数
	/// <param name="perLineCount"></param>每行的数量
	/// <param name="offset"></param>间距
	/// <param name="size"></param>单元格大小
	/// <param name="dir"></param>方向
	/// <returns></returns>
	public List<Vector2> GetTablePosition(int allNum, int lineCount,int perLineCount,Vector2 offset,Vector2 size,bool dir)
	{
		List<Vector2> list = new List<Vector2>();
		list.Clear();
		Vector2 pos = new Vector2(0, 0);
		// A zero dimension would divide by zero in the index arithmetic below, so an empty list is
		// returned instead.
		if(lineCount == 0 || perLineCount == 0)
		{
			Debug.LogError("lineCount == 0 || perCount == 0");
			return list;
		}
		for (int i = 0; i < allNum; i++)
		{
			// zIndex is the page number, and zyu is the position within a page of lineCount ×
			// perLineCount cells.
			int zIndex = i / (lineCount * perLineCount);
			int zyu = i % (lineCount * perLineCount);			
			if (dir)
			{
				int x = zyu % perLineCount;
				// With dir true, pages go side by side: each page is shifted right by its full
				// width.
				pos.x = (size.x * perLineCount + offset.x * perLineCount * 2) * zIndex + (size.x * x+offset.x*(2*x+1)) + size.x / 2;

				int y = zyu / perLineCount;
				pos.y = size.y * y + offset.y * (2*y+1) + size.y / 2;
				pos.y *= -1;
			}
			else
			{
				int x = zyu % perLineCount;
				// Cell x sits at size.x·x + offset.x·(2x+1) + size.x/2. With the sizes from
				// CreatThingsList, columns fall at 65, 195 and 325.
				pos.x = size.x * x + offset.x * (2*x+1) + size.x / 2;
				
				int y = zyu / perLineCount;
				// With dir false, pages stack downward. With a 140 height, no vertical offset and
				// 2 lines, rows fall at 70 and 210, and index 6 starts page 1 at 350.
				pos.y = (size.y * lineCount + offset.y * lineCount * 2) * zIndex + (size.y * y+offset.y*(2*y+1)) + size.y / 2;
				// Y is negated so the grid grows downward from the parent's origin.
				pos.y *= -1;
			}
			list.Add(pos);
		}
		return list;
	}
}
