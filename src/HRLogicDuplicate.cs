/*
 * Holds the client copy of story, elite and activity dungeon progress and keeps it in step with
 * the server through NotificationCenter. Each SendX method stores the caller's callback name and
 * posts a SendPhpMessage with a JSON body of short keys. The matching ProcessX observer,
 * registered in RegisterMessage, parses the reply into this object's dictionaries and then posts
 * the stored callback name with the ResultData. Story data arrives in pages, and the last page
 * fills in next stages and the next dungeon. The Return... handlers record the battle context
 * before a fight, and BackCombat reads it afterwards to update counts, stars and unlocks locally.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
/// <summary>
/// Singleton reached through GetInstance. The fields below hold the context of the battle being
/// fought and the server data cached by the Send/Process pairs.
/// </summary>
public class HRLogicDuplicate : GTLogic 
{
	//战斗的类型： 精英副本 普通副本， 活动副本
	public enum BACKCOMBATTYPE
	{
		ELITS = 0,
		DUPLICATE,
		ACTIVE,
	}
	/// <summary>
	/// CUSTOMS is 4 and UNLOCKED 0, so the unassigned members count on from 0: ELITESUNLOCK 1,
	/// DUPLICATEUNLOCK 2, LOCK 3. In mDicElitesUnlockInfo, CUSTOMS marks elites listed in the
	/// server's init reply or won on the client, and UNLOCKED marks one opened locally but not yet
	/// cleared.
	/// </summary>
	public enum ELITESUNLOCKTYPE
    	{
        	CUSTOMS = 4,
        	UNLOCKED = 0,
        	ELITESUNLOCK,
        	DUPLICATEUNLOCK,
        	LOCK,
    	}
    	//开箱子的等级
    	public enum OPENBOXTYPE
    	{
        	/// <summary>
        	/// Values 1 to 3 serve as 1-based indexes into a dungeon's reward list in
        	/// GetBoxStateByDuplicateId, so their order must match the table's reward order.
        	/// </summary>
        	WOODBOX = 1,
        	SLIVERBOX,
        	GOLDBOX,
    	}
    	//箱子的领取状态（GetBoxStateByDuplicateId的返回值）
    	public enum DUPLICATEBOXSTATE
    	{
        	/// <summary>
        	/// GetBoxStateByDuplicateId returns plain ints with these same values, plus -1 for an
        	/// invalid box type.
        	/// </summary>
        	CANTGET = 0,
        	CANGET,
        	GOT,
    	}
    	protected static HRLogicDuplicate mInstance;
	private int mCombatDuplicateId; // 进入战斗的副本Id
	private int mCombatPassId; //进入战斗的过关Id
	private int mDifficulty; // 进入战斗的关卡难度
	/// <summary>
	/// Written by BackCombat and UplevelUpdataDuplicateUnlock whenever a dungeon entry is created
	/// locally, so callers can read which one is new.
	/// </summary>
	private int mIsUnlickNewDuplicateId; // 打完副本刷新刚解锁的副本Id
	/// <summary>
	/// Only stored and read back through its setter and getter; nothing else in this class uses it.
	/// </summary>
	private float mNormalDuplicatePassSaveFirst;
	private int mCurrentInDuplicateId; // 当前进入的副本
	/// <summary>
	/// Read through CurrentSelectType, which turns a stored 0 into 1.
	/// </summary>
	private int mCurrentSelectType;
	//战斗类型
	private BACKCOMBATTYPE mCurrentbackType = BACKCOMBATTYPE.DUPLICATE; //当前战斗的类型
    	//最新解锁过关ID列表
	private List<int> mIsUnlockDuplicateList = new List<int>();
	//当前战斗过关首通
	private float mNormalDuplicateSaveFirst = -1;
	//普通副本数据
	private Dictionary<int, DuplicateCommonServer> mDicDuplicateCommonServer = new Dictionary<int, DuplicateCommonServer>();
	//掠夺副本
	private long mLienChanCdTime;// 掠夺副本剩余时间
	//副本当前次数
	private int mChallengesNum;
	//惊喜奖励
	private Dictionary<int, int> mDicSurpriseReward = new Dictionary<int, int>();
	/// <summary>
	/// List form of mDicSurpriseReward, rebuilt after each many-battle reply so
	/// GetSurpriseRewardByIndex can read entries by position.
	/// </summary>
	private List<CombatGet> mSupriseRewardList = new List<CombatGet>();
	//连战结算奖励
	private Dictionary<int, DuplicateLienSettledAward> mDicDuplicateLienSettledAward = new Dictionary<int, DuplicateLienSettledAward>();
	//精英副本进县seve的值
	float mEliteDuplicateSaveFirst = -1;
	// 剩余可挑战的精英副本次数
	private int mRemainderNum = 5 ;
	//挑战一场精英副本
	private Dictionary<int, ELITESUNLOCKTYPE> mDicElitesUnlockInfo = new Dictionary<int, ELITESUNLOCKTYPE>();
	//活动副本相关
	private Dictionary<int, ActivitesDuplicateData> mDicActivitesDuplicateDatalist = new Dictionary<int, ActivitesDuplicateData>();
	// 排行数据
	private List<DuplicateChartsData> mListDuplicateChartsData = new List<DuplicateChartsData>();
	/// <summary>
	/// Filled with data.Ranking as the key, although the key type is long. mListDuplicateChartsData
	/// holds the same entries in reply order.
	/// </summary>
	private Dictionary<long, DuplicateChartsData> mDicDuplicateChartsDatalist = new Dictionary<long, DuplicateChartsData>();
	//活动副本奖励
	private int mGetStarNum;
	//活动副本宝箱
	private int mHaveDupPrompt = -1;//副本提示标志
	//当前开过宝箱 1,2,3为木箱金箱银箱
	private Dictionary<int, List<int>> mDicCurrentOpenBox = new Dictionary<int, List<int>>();//当前副本开过的箱子
	//记录排行信息是否初始化成功
	private bool ChatsInintFlag = true;
	#region 副本进战斗相关的生命周期
	/// <summary>
	/// Creates the logic object on first call through InstanceLogic and returns the same one
	/// afterwards.
	/// </summary>
	public static HRLogicDuplicate GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = InstanceLogic<HRLogicDuplicate>();
		}
		return mInstance;
	}
	/// <summary>
	/// Resets the battle context and the story, activity and surprise caches. mDicElitesUnlockInfo,
	/// mDicCurrentOpenBox, the chart data, mRemainderNum and mCurrentSelectType keep their values,
	/// and the singleton's Unity object is then destroyed.
	/// </summary>
	protected override void OnClearData()
	{
		base.OnClearData();
		mCombatDuplicateId = 0;
		mCombatPassId = 0;
		mCurrentbackType = BACKCOMBATTYPE.DUPLICATE;
		mCurrentInDuplicateId = 0;
		mDicActivitesDuplicateDatalist.Clear();
		mDicDuplicateCommonServer.Clear();
		mDicSurpriseReward.Clear();
		mDifficulty = 0;
		mIsUnlickNewDuplicateId = 0;
		mLienChanCdTime = 0;
		mSupriseRewardList.Clear();
		Object.DestroyObject(mInstance);
	}
	protected override void OnRegesterNotification()
	{
		base.OnRegesterNotification();
		RegisterMessage();
	}
	/// <summary>
	/// OnSecondFunction lowers the countdown by one on each call, whatever value sec carries.
	/// </summary>
	protected override void OnDeltaUpdate(int sec)
    	{
        	base.OnDeltaUpdate(sec);
        	OnSecondFunction();
    	}
    	private void OnSecondFunction()
    	{
        	// The countdown stops at zero and never goes negative here.
        	if(mLienChanCdTime > 0)
        	{
            		//掠夺时间
            		mLienChanCdTime-- ;//掠夺时间消耗一秒钟
 	
        	}
    	}
    	/// <summary>
	/// 注册消息
   	 /// </summary>
    	private void RegisterMessage()
    	{
        	//普通副本相关
        	NotificationCenter.DefaultCenter().AddObserver(this, "ProcessOrdinaryDuplicateInitData");
        	// Each observer name matches a private handler method of this class, and the Send
        	// methods pass the same strings as reply targets in MessageData. Renaming a handler
        	// without changing its string here stops its replies from arriving.
        	NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateCimmondInitData");
        	NotificationCenter.DefaultCenter().AddObserver(this, "ProcessElitesDuplicateInit");
        	NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateCheckFight");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSenInitAllDuplicate");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessElitesDuplicateCheck");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateJudgeInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateCimnondReturnFight");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateCimnondMany");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateCimnondClearMany");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDuplicatePassOpenHRSceneEmbattle");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOpenActivityDuplicatePassHRSceneEmbattle");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnHRSceneDuplicatePassEliteDuplicatePass");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessActivitiesDuplicateInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateChartsInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDuplicateRewardInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessQueryRewardBoxInit");
    	}
    	public void RegisterOnlyReceiveMessage()
    	{
    	}
	#endregion
	#region 副本共有的功能
	//设置或者获取当前的战斗类型 以方便回来的时候知道应该做哪些操作
	public BACKCOMBATTYPE GetCurrentbackType()
	{
		return mCurrentbackType;
	}
	//设置当前战斗的类型
	public void SetCurrentbackType(BACKCOMBATTYPE type)
	{
		mCurrentbackType = type;
	}
	//副本ID
	//设置这次战斗的副本Id
	public void SetCombatDuplicateId(int id)
	{
		// Also moves mCurrentInDuplicateId, so the dungeon a battle starts in becomes the current
		// one used by the stage, box and many-battle handlers.
		mCombatDuplicateId= id;
		mCurrentInDuplicateId = mCombatDuplicateId;
	}
	//过关ID
	//设置这次的过关Id
	public void SetCombatPassId(int id)
	{
		mCombatPassId = id;
	}
	//难度 这个只对普通副本有意义
	//设置这次战斗的难度 普通副本有效
	public void SetCombatDifficulty(int id)
	{
		mDifficulty = id;
	}
	//上次打副本解锁的新副本
	public int GetIsUnlickNewDuplicateId()
	{
		return mIsUnlickNewDuplicateId;
	}
	//设置某次通关后解锁的副本
	public void SetIsUnlickNewDuplicateId(int id)
	{
		mIsUnlickNewDuplicateId = id;
	}
	/// <summary>
	/// This class only ever sets it to true, whenever a stage or dungeon entry is added locally
	/// after a win.
	/// </summary>
	public bool IsOpenNewPassFlag { get; set; }
	//当前战斗解锁的内容
	public void UplevelUpdataDuplicateUnlock()
	{
		// Turns ids queued in mIsUnlockDuplicateList into cached dungeons. An id that has table
		// unlock info but no entry yet leaves the queue and gets a new entry with UnLockFlag 1 and
		// its first stage (no stars, CD 0, challenges from the stage's Time). The dungeon of the
		// last battle is marked finished with flag 2, and the id is recorded as newly unlocked.
		for( int index = 0;index < mIsUnlockDuplicateList.Count; index++)
		{
			int id = mIsUnlockDuplicateList[index];
			DuplicateCommonServer dup = new DuplicateCommonServer();
			dup.Id= id;
			if (HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(id) != null && !mDicDuplicateCommonServer.ContainsKey(id))
			{
				if (mIsUnlockDuplicateList.Contains(id))
				{
					mIsUnlockDuplicateList.Remove(id);
				}
				dup.UnLockFlag = 1;
				dup.ListPassData.Clear();
				// The first stage id in the table's list for the dungeon is the only stage a newly
				// opened dungeon starts with.
				int passId = HRXmlDuplicate.GetInstance().GetListPassDataByDuplicateId(dup.Id)[0];
				DuplicateCommonServer.PassData tempServerPassData = new DuplicateCommonServer.PassData();
				tempServerPassData.Id = passId;
				tempServerPassData.StarNum = 0;
				tempServerPassData.CDNum = 0;
				tempServerPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passId).Time;
				dup.ListPassData.Add(tempServerPassData);
				IsOpenNewPassFlag = true;
				// The last battle's dungeon must already be cached here, or the indexer throws
				// KeyNotFoundException.
				mDicDuplicateCommonServer[mCombatDuplicateId].UnLockFlag =2;
				mIsUnlickNewDuplicateId = dup.Id;
				mDicDuplicateCommonServer.Add(dup.Id,dup);
			}
		}
		
	}
	//从战场返回
	public void BackCombat(bool IsVictory)
	{
		// Applies a battle result locally from the context set before the fight (type, dungeon,
		// stage, difficulty), so those setters must run first. A loss changes nothing except
		// mCurrentInDuplicateId for story battles, and it sets no prompt.
		if (mCurrentbackType == BACKCOMBATTYPE.ACTIVE)
		{
			//活动副本过关之后减少副本的次数就好了
			if (IsVictory)
			{
				// The activity dungeon must be in mDicActivitesDuplicateDatalist, or the indexer
				// throws.
				mDicActivitesDuplicateDatalist[mCombatDuplicateId].ChallengingTimes-- ;
			}
		}
		else if (mCurrentbackType == BACKCOMBATTYPE.DUPLICATE)
		{
			//记录当前进入的副本
			mCurrentInDuplicateId = mCombatDuplicateId;
			//普通副本
			if(IsVictory)
			{
				//普通副本
				int oldStar = GetDuplicateCurrentStarNum();

				// The stage must already be in the cached list, because Find returns null for a
				// missing stage and the next lines dereference it.
				DuplicateCommonServer.PassData data =mDicDuplicateCommonServer[mCombatDuplicateId].ListPassData.Find(x => x.Id == mCombatPassId);

					// One challenge is used up per win; sweeps use the count stored in
					// SendDuplicateCimnondManyChallengesNum instead.
					data.ChallengesNum-- ; //记录的过关剩余次数
					// Stars record the highest difficulty won and never drop. With 2 stars, a win
					// at difficulty 1 keeps 2 and a win at difficulty 3 raises it to 3.
					if (data.StarNum < mDifficulty)
					{
						data.StarNum = mDifficulty;//记录星星个数
					}

				//记录是否解锁了新副本
				int maxPassId = HRXmlDuplicate.GetInstance().GetMaxPassDataIdByDuplicateId(mCombatDuplicateId);
				// Winning the table's last stage marks the dungeon finished and opens dungeon id+1
				// if the table has unlock info for it. Any other stage opens stage id+1 in the
				// same dungeon, so ids must be consecutive: winning 1005 when the last is 1010
				// adds 1006.
				if (maxPassId == mCombatPassId)
				{
					DuplicateCommonServer dup = new DuplicateCommonServer();
					dup.Id= mCombatDuplicateId+1;
						//把前一关更新成解锁状态
						if(mDicDuplicateCommonServer.ContainsKey(mCombatDuplicateId))
						{
							mDicDuplicateCommonServer[mCombatDuplicateId].UnLockFlag = 2;
						}
						if (HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(dup.Id) != null) 
						{
							// The id stays queued only when an entry for it already exists.
							// Otherwise it is taken off the queue again and its entry is built
							// right here.
							if(!mIsUnlockDuplicateList.Contains(dup.Id))
							{
								mIsUnlockDuplicateList.Add(dup.Id);
							}
							//把已开往服务器的新副本删除
							if(!mDicDuplicateCommonServer.ContainsKey(dup.Id))
							{
								if (mIsUnlockDuplicateList.Contains(dup.Id))
								{
									mIsUnlockDuplicateList.Remove(dup.Id);
								}
								
								// Flag 1 means open but not finished, and 2 means finished. The
								// elite unlock checks below and in ProcessElitesDuplicateInit test
								// for 2.
								dup.UnLockFlag = 1 ;
								dup.ListPassData.Clear();
								int passId = HRXmlDuplicate.GetInstance().GetListPassDataByDuplicateId(dup.Id)[0];
								DuplicateCommonServer.PassData tempServerPassData = new DuplicateCommonServer.PassData();
								tempServerPassData.Id= passId;
								tempServerPassData.StarNum = 0;
								tempServerPassData.CDNum = 0;
								tempServerPassData.ChallengesNum =HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passId).Time;
								dup.ListPassData.Add(tempServerPassData);
								IsOpenNewPassFlag = true;
								mIsUnlickNewDuplicateId = dup.Id;
								mDicDuplicateCommonServer.Add(dup.Id,dup);
							}
						}
				}
				else
				{
					DuplicateCommonServer.PassData dataNext = new DuplicateCommonServer.PassData();
					dataNext.Id = mCombatPassId+1;
					// The next stage is added only once, so replaying a stage that already has a
					// successor changes nothing in the list.
					if(mDicDuplicateCommonServer[mCombatDuplicateId].ListPassData.Find(a=>a.Id==dataNext.Id) ==null)
					{
						IsOpenNewPassFlag = true;
						dataNext.CDNum = 0;
						// A new stage starts with the full challenge count from the table's Time
						// field and no cooldown or stars.
						dataNext.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(dataNext.Id).Time;
						dataNext.StarNum = 0;
						mDicDuplicateCommonServer[mCombatDuplicateId].ListPassData.Add(dataNext);
					}

				}

				//记录是否解锁了新的精英副本
				int maxelitsId = GetLockElitesId();
				// GetLockElitesId gives one past the highest elite held, or the base id when none
				// are held. That elite becomes UNLOCKED only if this dungeon is its required story
				// dungeon, the elite it requires is CUSTOMS, this dungeon now has flag 2, and the
				// elite is not held yet.
				DuplicateEliteUnlockInfo unlockinfo = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(maxelitsId);
				if(unlockinfo != null)
				{
					if( unlockinfo.UnlockDuplicateId == mCombatDuplicateId && mDicElitesUnlockInfo.ContainsKey(unlockinfo.UnlockDuplicateEliteId) && mDicElitesUnlockInfo[unlockinfo.UnlockDuplicateEliteId] == ELITESUNLOCKTYPE.CUSTOMS && mDicDuplicateCommonServer[mCombatDuplicateId].UnLockFlag == 2 && !mDicElitesUnlockInfo.ContainsKey(maxelitsId) )
					{
						mDicElitesUnlockInfo.Add(maxelitsId,ELITESUNLOCKTYPE.UNLOCKED);
					}
				}
				
				// Comparing the star totals from before and after the win refreshes destiny only
				// on a real gain. Going from 12 to 13 refreshes, and replaying at the same
				// difficulty does not.
				int newStar = GetDuplicateCurrentStarNum();
				if(newStar > oldStar)
				{
					HRLogicDestiny.GetInstance().RefreshDestinyDuputileStar();
				}

			}
		}
		else if (mCurrentbackType == BACKCOMBATTYPE.ELITS)
		{
			//精英副本
			if(IsVictory)
			{
				// Remembers the elite just won, uses one of the remaining elite challenges and
				// marks the elite as cleared. The elite must already be a key in
				// mDicElitesUnlockInfo, or the read on the next lines throws.
				mOpenElitsDuplicateId = mCombatDuplicateId;
				mRemainderNum -- ;
				if(mDicElitesUnlockInfo[mCombatDuplicateId] != ELITESUNLOCKTYPE.CUSTOMS)
				{
					mDicElitesUnlockInfo[mCombatDuplicateId] = ELITESUNLOCKTYPE.CUSTOMS;
				}
				int maxelitsId = GetLockElitesId();
				DuplicateEliteUnlockInfo unlockinfo = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(maxelitsId);
				if(unlockinfo != null)
				{
					// This mirrors the story-branch check from the other side: here the elite just
					// cleared is the prerequisite, and the required story dungeon must also be
					// cached with flag 2. The newly opened id goes to mNewElitsDuplicateId.
					if(unlockinfo.UnlockDuplicateEliteId == mCombatDuplicateId)
					{
						bool containsKeyFlag = mDicDuplicateCommonServer.ContainsKey(unlockinfo.UnlockDuplicateId );
						LogManager.Log(this, string.Format("ElitsDuplicate Victory/EliteId={0}/UnlockDupId={1}/exist={2}", maxelitsId.ToString(), unlockinfo.UnlockDuplicateId.ToString(), containsKeyFlag.ToString() ));
						if( containsKeyFlag && mDicDuplicateCommonServer[ unlockinfo.UnlockDuplicateId ].UnLockFlag ==2 && !mDicElitesUnlockInfo.ContainsKey(maxelitsId) )
						{
							mDicElitesUnlockInfo.Add(maxelitsId,ELITESUNLOCKTYPE.UNLOCKED);
							mNewElitsDuplicateId  = maxelitsId;
						}
					}
				}
			}
		}

        	//-1 无提示 0 有精英副本 1 有活动副本 2 精英副本和活动副本都有
        	if (IsVictory)
        	{
            		// The checks run in order on both counts, which are 0 below their level
            		// limits. Activity 0 with elite 3 gives 0, activity 2 with elite 0 gives 1,
            		// both above 0 give 2, and both 0 give -1.
            		if (ActivitiesDuplicateChallengingNum == 0 && GetRemainderNum() > 0)
            		{
                		mHaveDupPrompt = 0;
            		}
            		else if (ActivitiesDuplicateChallengingNum > 0 && GetRemainderNum() == 0)
            		{
                		mHaveDupPrompt = 1;
            		}
            		else if (ActivitiesDuplicateChallengingNum > 0 && GetRemainderNum() > 0)
            		{
                		mHaveDupPrompt = 2;
            		}
            		else
            		{
                		mHaveDupPrompt = -1;
            		}

            		MAINUISUPERSCRIPT theViewType = MAINUISUPERSCRIPT.COPY;
            		// Asks the main UI to refresh the dungeon superscript, which
            		// RefreshDuplicatePromptPointState and GetDuplicateFlage base on
            		// mHaveDupPrompt.
            		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", theViewType);
        	}
    	}
	//----------------------------------------------
	//每次从战斗回来是加载的副本
	public void LoadDuplicate()
	{
		//回到副本的方式
			if (mCurrentbackType == BACKCOMBATTYPE.DUPLICATE)
			{
				// listType and panelTypeList are parallel lists, so every scene added needs a
				// panel type at the same index.
				HRSceneManager.GetInstance().ShowWaitingScene( true, false );
				List<System.Type> listType = new List<System.Type>();
				List<ZalveFen.PANELTYPE> panelTypeList = new List<ZalveFen.PANELTYPE>();
				listType.Add(typeof(HRSceneNormalDuplicatePass));
				panelTypeList.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);

				// The treasures scene is added only when combat has entries of type 8 and
				// FloagSupriseReward is set; otherwise only the stage scene opens.
				if(HRLogicCombat.GetInstance().GetmListGetAllByType(8).Count > 0 && GetInstance().FloagSupriseReward )
				{
					listType.Add(typeof(HRSceneNormalDuplicateTreasures));
					panelTypeList.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);
				}


				HRLogicMainUI.GetInstance().MainShowScene(listType, panelTypeList, true);
			
			}
			else if (mCurrentbackType == BACKCOMBATTYPE.ELITS)
			{
            			// Below level 15 the elite return shows a warning and returns without
            			// opening any scene.
            			if( HRLogicRole.GetInstance().GetMainRoleData().Level<15 )
            			{
                			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize("UIHRPanelOrdinaryDuplicate9") );
                			return;
            			}
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
			
			}
			else
			{
				// Reached for ACTIVE and for any other type value.
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
			}
			
	}
	//过关首通标记普通副本关卡  暂时是没有星级的有就是活的
	public void SetNormalDuplicateSaveFirst(float first)
	{
		mNormalDuplicateSaveFirst = first;
	}
	public float GetNormalDuplicateSaveFirst()
	{
		return mNormalDuplicateSaveFirst;
	}
	//过关首通标记普通副本  暂时是没有星级的有就是活的
	public void SetNormalDuplicatePassSaveFirst(float first)
	{
		mNormalDuplicatePassSaveFirst = first;
	}
	public float GetNormalDuplicatePassSaveFirst()
	{
		return mNormalDuplicatePassSaveFirst;
	}
	#endregion
	#region 普通副本返回消息
	private void ReturnDuplicatePassOpenHRSceneEmbattle(Notification ev)
	{
		//普通副本
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		// Starts a story battle for the current dungeon and stage. It collects the wave location
		// ids for the selected difficulty, records the context that BackCombat later reads, clamps
		// the difficulty and hands everything to HRLogicCombat. commonUnLock and serverPass must
		// be non-null.
		DuplicateCommonUnlockInfo commonUnLock = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(GetInstance().GetCurrentInDuplicateId());
		List<DuplicatePassLocationData> dataPassLocationList = HRXmlDuplicate.GetInstance().GetListDuplicatePassLocationDataWaveNum(GetInstance().GetCurrentInPassId(),GetInstance().CurrentSelectType);
		DuplicateCommonServer.PassData serverPass = GetInstance().GetDuplicateCommonServerPassDataById(GetInstance().GetCurrentInDuplicateId(),GetInstance().GetCurrentInPassId());
		List<int> listLocationId = new List<int>();
		foreach (DuplicatePassLocationData passLocationData in dataPassLocationList)
		{
			listLocationId.Add(passLocationData.Id);
		}
		GetInstance().SetCurrentbackType(BACKCOMBATTYPE.DUPLICATE);
		GetInstance().SetCombatDuplicateId(GetInstance().GetCurrentInDuplicateId());
		GetInstance().SetCombatPassId(GetInstance().GetCurrentInPassId());
		// The difficulty is clamped to the dungeon's maximum: a selection of 3 in a dungeon with
		// difficulty 2 is stored and fought as 2.
		if (GetInstance().CurrentSelectType > commonUnLock.Difficulty)
		{
			GetInstance().CurrentSelectType = commonUnLock.Difficulty;
		}
		GetInstance().SetCombatDifficulty(GetInstance().CurrentSelectType);
		bool first =false;
		// A first clear means the stars held are below the chosen difficulty. With 1 star at
		// difficulty 2 the battle counts as a first clear.
		if(serverPass.StarNum < GetInstance().CurrentSelectType)
		{
			first = true;
		}
		
		// The location for difficulty 1, wave 1 is looked up only for its Name, which is shown as
		// the battle title.
		DuplicatePassLocationData locationData = HRXmlDuplicate.GetInstance().GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(serverPass.Id,1,1);
		HRLogicCombat.GetInstance().SetCopyInfo(commonUnLock.Id, GetInstance().GetCurrentInPassId(), GetInstance().CurrentSelectType, locationData.Name, first ,commonUnLock.Difficulty);
		HRLogicCombat.GetInstance().SetCombatInitialBattle(GetInstance().GetOpenElitsDuplicateId(),listLocationId, COMBATTYPE.NomerMonster);
	}

	/// <summary>
	/// Keeps the table's dungeons that drop the given prop and are already in the cache, in table
	/// order.
	/// </summary>
	public List<int> GetListDuplicateIdByPropsId(int id)
	{
		List<int> list = new List<int>();
		List<int> unlocklist = HRXmlDuplicate.GetInstance().GetListDuplicateIdByPropsId(id);
		for (int index = 0; index < unlocklist.Count; index++)
		{
			if (mDicDuplicateCommonServer.ContainsKey(unlocklist[index]))
			{
				list.Add(unlocklist[index]);
			}
		}
		return list;
	}
	/// <summary>
	/// Returns the smallest dungeon id that drops the prop but is not cached yet, or 0 when all of
	/// them are cached or none drop it. For candidates 7, 4 and 9 it returns 4.
	/// </summary>
	public int GetLockDuplicateIdByPropsId(int id)
	{
		List<int> list = new List<int>();
		List<int> unlocklist = HRXmlDuplicate.GetInstance().GetListDuplicateIdByPropsId(id);
		for (int index = 0; index < unlocklist.Count; index++)
		{
			if (!mDicDuplicateCommonServer.ContainsKey(unlocklist[index]))
			{
				list.Add(unlocklist[index]);
			}
		}
		int tempID = 0;
		if (list.Count > 0)
		{
			tempID = list[0];
			foreach (int ID in list)
			{
				if (ID < tempID)
				{
					tempID = ID;
				}
			}
		}
		return tempID;
	}
	/// <summary>
	/// Total stars over every cached stage; BackCombat compares it before and after a win.
	/// </summary>
	public int GetDuplicateCurrentStarNum()
	{
		int starNum = 0;
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			foreach (DuplicateCommonServer.PassData pass in dup.ListPassData)
			{
				starNum += pass.StarNum;
			}
		}
		return starNum;
	}
	/// <summary>
	/// Highest cached dungeon id, or 0 when the cache is empty.
	/// </summary>
	public int GetCurrentDuplicateId()
	{
		int uuid=0;
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			if (dup.Id > uuid)
			{
				uuid = dup.Id;
			}
		}
		return uuid;
	}
	/// <summary>
	/// Highest stage id with at least one star, or 0 when the dungeon is not cached or has no
	/// starred stage.
	/// </summary>
	public int GetCurrentHaveStarMaxPassIdByDuplicateId(int id)
	{
		if (!mDicDuplicateCommonServer.ContainsKey(id))
		{
			return 0;
		}
		int passId = 0;
		foreach (DuplicateCommonServer.PassData pass in mDicDuplicateCommonServer[id].ListPassData)
		{
			if (pass.Id > passId && pass.StarNum>0)
			{
				passId = pass.Id;
			}
		}
		return passId;
	}
	/// <summary>
	/// Same total as GettDuplicateCommonAllStarNum, found by scanning every entry for a matching
	/// Id; GetBoxStateByDuplicateId compares it against reward thresholds.
	/// </summary>
	public int GetDuplicateCurrentGetStarNum(int duplicId)
	{
		int starNum = 0;
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			if (dup.Id == duplicId)
			{
				foreach (DuplicateCommonServer.PassData pass in dup.ListPassData)
				{
					starNum += pass.StarNum;
				}
			}
		}
		return starNum;
	}
	public int GetCurrentInDuplicateId()
	{
		return mCurrentInDuplicateId;
	}
	public void SetCurrentInDuplicateId(int id)
	{
		mCurrentInDuplicateId = id;
	}
	public int GetCurrentInPassId()
	{
		return mCombatPassId;
	}
	public void SetCurrentInPassId(int id)
	{
		mCombatPassId = id;
	}
	/// <summary>
	/// A stored 0 is read as 1 and written back, so a read never yields difficulty 0.
	/// </summary>
	public int CurrentSelectType
	{
		get
		{
			if (mCurrentSelectType == 0)
			{
				mCurrentSelectType = 1;
			}
			return mCurrentSelectType;
		}
		set{mCurrentSelectType=value;}
	}
	public long GetLienChanCdTime()
	{
		return mLienChanCdTime;
	}
	/// <summary>
	/// Returns Clone() of every entry, sorted by id from high to low.
	/// </summary>
	public List<DuplicateCommonServer> GetDuplicateCommonServerList()
	{
		List<DuplicateCommonServer> list = new List<DuplicateCommonServer>();
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			DuplicateCommonServer temp = dup.Clone();
			list.Add(temp);
		}
		list.Sort((a,b)=> b.Id.CompareTo(a.Id));
		return list;
	}
	/// <summary>
	/// Builds one edit entry per scene. Dungeons are visited from high id to low, so each scene
	/// keeps the entry of its highest cached dungeon, and the list is then sorted by edit Id from
	/// low to high.
	/// </summary>
	public List<DuplicatePassDataEdit> GetUnlockDuplicatePassDataEdit()
	{
		//初始化地图列表
		List<DuplicatePassDataEdit> list = new List<DuplicatePassDataEdit>();
		List<DuplicateCommonServer> dataList = GetDuplicateCommonServerList();
		for (int index = 0; index < dataList.Count; index++)
		{
			DuplicateCommonServer locationData =dataList[index];
			int sceneId = HRXmlDuplicate.GetInstance().GetSceneIdByDuplicateId(locationData.Id);
			if (sceneId != 0)
			{
				DuplicatePassDataEdit edit = HRXmlDuplicate.GetInstance().GetDuplicatePassDataBySceneAndId(sceneId,locationData.Id);
				if (edit != null && list.Find(c=>c.SceneId==edit.SceneId)==null)
				{
					list.Add(edit);
				}
			} 
		}
		list.Sort(SortDuplicateCommonServer);
		return list;
	}
	private int SortDuplicateCommonServer(DuplicatePassDataEdit a,DuplicatePassDataEdit b)
	{
		return a.Id.CompareTo(b.Id);
	}
	/// <summary>
	/// Returns the cached entries themselves, not clones, in the table's order for the scene,
	/// without duplicates.
	/// </summary>
	public List<DuplicateCommonServer> GetDuplicateCommonServerListBySceneId(int sceneId)
	{
		List<DuplicateCommonServer> list = new List<DuplicateCommonServer>();
		List<DuplicatePassDataEdit> dataList = HRXmlDuplicate.GetInstance().GetDuplicatePassDataListBySceneId(sceneId);
		for (int index = 0; index < dataList.Count; index++)
		{
			DuplicatePassDataEdit locationData =dataList[index];
			if (mDicDuplicateCommonServer.ContainsKey(locationData.Id))
			{
				if (!list.Contains(mDicDuplicateCommonServer[locationData.Id]))
				{
					list.Add(mDicDuplicateCommonServer[locationData.Id]);
				}
			}
		}
		return list;
	}
	public int GettDuplicateCommonAllStarNum(int id)
	{
		int starNum = 0;
		if (mDicDuplicateCommonServer.ContainsKey(id))
		{
			foreach (DuplicateCommonServer.PassData pass in mDicDuplicateCommonServer[id].ListPassData)
			{
				starNum += pass.StarNum;
			}
		}
		return starNum;
	}
	/// <summary>
	/// Walks the cached stages from last to first and keeps the table rows whose DuplicateId
	/// matches, so newer stages come first. An uncached id gives an empty list.
	/// </summary>
	public List<DuplicatePassData> GetUnlockDuplicatePassListById(int id)
	{
		List<DuplicatePassData> templistData = new List<DuplicatePassData>();
		DuplicateCommonServer data;
		if (!mDicDuplicateCommonServer.TryGetValue(id, out data) || data == null)
		{
			return templistData;
		}
		for (int index = data.ListPassData.Count-1; index >=0 ; index--)
		{
			DuplicatePassData passData = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(data.ListPassData[index].Id);
			if (passData.DuplicateId == id)
			{
				templistData.Add(passData);
			}
		}
		return templistData;
	}
	/// <summary>
	/// A cached dungeon with no stages gives a fresh blank PassData when the requested stage has
	/// Location 1; that blank is not stored. Otherwise it returns the cached stage or null.
	/// </summary>
	public DuplicateCommonServer.PassData GetDuplicateCommonServerPassDataById(int duplicateId,int id)
	{
		if (mDicDuplicateCommonServer.ContainsKey(duplicateId)
			&& mDicDuplicateCommonServer[duplicateId].ListPassData.Count ==0)
		{
			DuplicatePassData duppsssData = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(id);
			if (duppsssData.Location == 1)
			{
				return new DuplicateCommonServer.PassData();
			}
		}
		if (mDicDuplicateCommonServer.ContainsKey(duplicateId) && mDicDuplicateCommonServer[duplicateId].ListPassData.Find(x=>x.Id == id) !=null)
		{
			foreach (DuplicateCommonServer.PassData data in mDicDuplicateCommonServer[duplicateId].ListPassData)
			{
				if (id == data.Id)
				{
					return data;
				}
			}
		}
		return null;
	}
	//连战要扫荡的次数
	public int GetCurrentChallengesNum()
	{
		int sum =0;
		sum = GetInstance().SendDuplicateCimnondManyChallengesNum;
		return sum;
	}
	/// <summary>
	/// Returns a Clone() of the entry, or null with an optional error log when the id is not
	/// cached.
	/// </summary>
	public DuplicateCommonServer GetDuplicateCommonServerById(int id)
	{
		if (mDicDuplicateCommonServer.ContainsKey(id))
		{
			return mDicDuplicateCommonServer[id].Clone();
		}
		if (DebugLogSwitch)
		{
			Debug.LogError("王明：没有找到这个副本：副本Id：" +id);
		}
		return null;
	}
	public int GetChallengesNum()
	{
		return mChallengesNum;
	}
	//请求全部剧情副本数据初始化
	public void SenInitAllDuplicate(string returnFunction)
	{
		// The load chain runs in a fixed order: page count, story pages, then
		// ProcessSenInitAllDuplicate asks for elite data, and the elite reply posts the caller's
		// name. Elite unlocking reads story UnLockFlag, so story data has to be loaded first.
		mAllSendMessageNum =0;
		mCurrentSendMessageAll = 0;
		msendNum = 0;
		mDicDuplicateCommonServer.Clear();
		mSenInitAllDuplicateReturnName = returnFunction;
		SendOrdinaryDuplicateInitData("ProcessSenInitAllDuplicate");
	}
	private void ProcessSenInitAllDuplicate(Notification ev)
	{
		GetInstance().SendElitesDuplicateInit(mSenInitAllDuplicateReturnName );
	}
	private string mSenInitAllDuplicateReturnName;
	public void SendOrdinaryDuplicateInitData(string returnFunction)
	{
		mReturnOrdinaryDuplicateFunction = returnFunction;
		Dictionary<string,string> theDic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(theDic);
		// The reply to this empty request carries the number of story pages under key a.
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT_TIME,"ProcessOrdinaryDuplicateInitData",sendMessage,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	private string mReturnOrdinaryDuplicateFunction;
	/// <summary>
	/// mAllSendMessageNum is the page total, mCurrentSendMessageAll counts pages received, and
	/// msendNum counts stage records received; msendNum is sent as the offset of each page request.
	/// </summary>
	private int mAllSendMessageNum;
	private int mCurrentSendMessageAll;
	private int msendNum;
	/// <summary>
	/// On failure, or when the server reports zero pages, an empty cache is given a default first
	/// dungeon with one stage, and the callback is posted at once. Otherwise the page requests
	/// start. KeyMsg is set to the page message's key on every path that returns here.
	/// </summary>
	private void ProcessOrdinaryDuplicateInitData(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result != (int)RESULTTYPE.SUCCESS)
		{
			
			resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT.ToString();
			if (mDicDuplicateCommonServer.Count == 0)
			{
				DuplicateCommonServer newserver = new DuplicateCommonServer();
				newserver.Id= 87000;
				newserver.ListPassData.Clear();
				DuplicateCommonServer.PassData passPassData = new DuplicateCommonServer.PassData();
				passPassData.Id= 80001;
				passPassData.CDNum = 0;
				passPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passPassData.Id).Time;
				passPassData.StarNum = 0;
				newserver.ListPassData.Add(passPassData);
				newserver.UnLockFlag = 1;
				mDicDuplicateCommonServer.Add(newserver.Id,newserver);
			}

			NotificationCenter.DefaultCenter().PostNotification(this, mReturnOrdinaryDuplicateFunction, resData);
			return;
		}
		
            		Dictionary<string, string> theSendDic = PublicFunction.DecodeJson(resData.JsonData);
            		// The page total comes from key a; 0 means there is nothing to page through.
            		mAllSendMessageNum = PublicFunction.GetIntFromDic(theSendDic, "a");

            		if (mAllSendMessageNum == 0)
            		{
				if (mDicDuplicateCommonServer.Count == 0)
				{
					DuplicateCommonServer newserver = new DuplicateCommonServer();
					newserver.Id= 87000;
					newserver.ListPassData.Clear();
					DuplicateCommonServer.PassData passPassData = new DuplicateCommonServer.PassData();
					passPassData.Id= 80001;
					passPassData.CDNum = 0;
					passPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passPassData.Id).Time;
					passPassData.StarNum = 0;
					newserver.ListPassData.Add(passPassData);
					newserver.UnLockFlag = 1;
					mDicDuplicateCommonServer.Add(newserver.Id,newserver);
				}

				resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT.ToString();
                		NotificationCenter.DefaultCenter().PostNotification(this, mReturnOrdinaryDuplicateFunction, resData);
                		return;
            		}

            		//继续发送消息
            		SendDuplicateCimmondInitData(mCurrentSendMessageAll);
    	}

	/// <summary>
	/// The request body carries the running record count msendNum, not num; num only updates
	/// mCurrentSendMessageAll.
	/// </summary>
	public void SendDuplicateCimmondInitData(int num)
	{
		mCurrentSendMessageAll = num;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		theSendDic.Add("a",msendNum.ToString()); //发送次数
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT,"ProcessDuplicateCimmondInitData",sendMessage,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	/// <summary>
	/// Merges one page of stage records into the cache and asks for the next page until the total
	/// is reached. Only after the last page, or after a failed page, does it fill in next stages,
	/// unlock flags and the next dungeon, then post the callback.
	/// </summary>
	private void ProcessDuplicateCimmondInitData(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			{
				Dictionary<string, Dictionary<string, Dictionary<string, string>>> theSendDic =
				 new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
				PublicFunction.DecodeJson(resData.JsonData, out theSendDic);
				mCurrentSendMessageAll++;
				// Key p holds the challenge count and key w the countdown; long.Parse throws if w
				// is missing or not a number.
				mChallengesNum = PublicFunction.GetIntFromDic(theSendDic, "p");
				mLienChanCdTime = long.Parse(PublicFunction.GetStringFromDic(theSendDic, "w"));
				Dictionary<string, Dictionary<string, string>> dicPass = PublicFunction.GetDicFromDic(theSendDic, "q");
				foreach (Dictionary<string, string> dic in dicPass.Values)
				{
					DuplicateCommonServer server = new DuplicateCommonServer();
					DuplicateCommonServer.PassData pass = new DuplicateCommonServer.PassData();
					//解析Pass
					pass.Id=PublicFunction.GetIntFromDic(dic, "a");
					pass.StarNum = PublicFunction.GetIntFromDic(dic, "c");
					pass.CDNum = PublicFunction.GetIntFromDic(dic, "e");
					pass.ChallengesNum = PublicFunction.GetIntFromDic(dic, "b");
					//解析副本
					server.Id=PublicFunction.GetIntFromDic(dic, "d");
					// Counted per record, so the next request tells the server how many records
					// have arrived so far.
					msendNum++;
					if (!mDicDuplicateCommonServer.ContainsKey(server.Id))
					{
						//不包含就直接加入
						mDicDuplicateCommonServer.Add(server.Id,server);
						if (!server.ListPassData.Contains(pass))
						{
							server.ListPassData.Add(pass);
						}
						else
						{
							foreach (DuplicateCommonServer.PassData item in mDicDuplicateCommonServer[server.Id].ListPassData)
							{
								if (item.Id == pass.Id)
								{
									item.CDNum = pass.CDNum ;
									item.ChallengesNum = pass.ChallengesNum;
									item.Id = pass.Id ;
									item.StarNum = pass.StarNum ;
								}
							}
						}
					}
					else
					{
						if (!mDicDuplicateCommonServer[server.Id].ListPassData.Contains(pass))
						{
							mDicDuplicateCommonServer[server.Id].ListPassData.Add(pass);
						}
						else
						{
							foreach (DuplicateCommonServer.PassData item in mDicDuplicateCommonServer[server.Id].ListPassData)
							{
								if (item.Id == pass.Id)
								{
									item.CDNum = pass.CDNum ;
									item.ChallengesNum = pass.ChallengesNum;
									item.Id = pass.Id ;
									item.StarNum = pass.StarNum ;
								}
							}
						}
					}
					//进入循环给pass添加数据 封装成server
				}
				// Returning here defers all the post-processing below until the final page has
				// been merged.
				if (mCurrentSendMessageAll < mAllSendMessageNum)
				{
					SendDuplicateCimmondInitData(mCurrentSendMessageAll);
					return;
				}
				///把关卡扩充
			

			}
		}
		// For each dungeon, the stage after the highest starred one is added if the table has it.
		// With stars on 1001 and 1002, stage 1003 is added; with no stars, tempPassId stays 0 and
		// id 1 is looked up.
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			int tempPassId = 0;
			foreach (DuplicateCommonServer.PassData pass in dup.ListPassData)
			{
				if (pass.Id > tempPassId && pass.StarNum > 0)
				{
					tempPassId = pass.Id;
					//解锁了
					//进入下一关
					
				}
			}
			PublicClass.DuplicatePassData unlockData= HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(tempPassId+1);
			if (unlockData != null)
			{
				PublicClass.DuplicateCommonServer.PassData tempServerPassData = new DuplicateCommonServer.PassData(); 
				tempServerPassData.Id= tempPassId+1;
				tempServerPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(tempServerPassData.Id).Time;
				tempServerPassData.CDNum = 0;
				tempServerPassData.StarNum = 0;
				if (!dup.ListPassData.Contains(tempServerPassData))
				{
					dup.ListPassData.Add(tempServerPassData);
				}
			}
		}
		// If nothing was loaded, the same default first dungeon as in
		// ProcessOrdinaryDuplicateInitData is seeded, so the player always has somewhere to start.
		if (mDicDuplicateCommonServer.Count == 0)
		{
			DuplicateCommonServer newserver = new DuplicateCommonServer();
			newserver.Id = 87000;
			newserver.ListPassData.Clear();
			newserver.UnLockFlag = 1;
			DuplicateCommonServer.PassData passPassData = new DuplicateCommonServer.PassData();
			passPassData.Id = 80001;
			passPassData.CDNum = 0;
			passPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passPassData.Id).Time;
			passPassData.StarNum =0;
			newserver.ListPassData.Add(passPassData);
			mDicDuplicateCommonServer.Add(newserver.Id, newserver);
		}
		// A dungeon gets flag 2 when its last table stage has stars, and 1 otherwise. When that
		// last stage is present but has no stars, the stage after the highest present id is added
		// if the table has it. The loop stops at the first dungeon that is not finished.
		bool hasUnlock = false;
		int tempDupId = 0;
		foreach (DuplicateCommonServer dup in mDicDuplicateCommonServer.Values)
		{
			int passId = HRXmlDuplicate.GetInstance().GetMaxPassDataIdByDuplicateId(dup.Id);
			if (dup.Id > tempDupId)
			{
				tempDupId = dup.Id;
			}
			if (dup.ListPassData.Find(x=>x.Id == passId && x.StarNum > 0) != null)
			{
				//已经通了
				//进入下个副本
				dup.UnLockFlag = 2;
			}
			else
			{
				//添加新的副本进来

				dup.UnLockFlag = 1;

                if(dup.ListPassData.Exists(x=>x.Id==passId))
				{

					int tempPassId = 0;
					foreach (DuplicateCommonServer.PassData pass in dup.ListPassData)
					{
						if (tempPassId < pass.Id)
						{

							tempPassId = pass.Id;
					
						}
					}
					PublicClass.DuplicatePassData unlockData= HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(tempPassId+1);
					if (unlockData != null)
					{
						PublicClass.DuplicateCommonServer.PassData tempServerPassData = new DuplicateCommonServer.PassData(); 
						tempServerPassData.Id= unlockData.PassId;
						tempServerPassData.StarNum = 0;
						tempServerPassData.CDNum = 0;
						tempServerPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(tempServerPassData.Id).Time;
						dup.ListPassData.Add(tempServerPassData);

					}
				}
			}
			if (tempDupId < dup.Id)
			{
				tempDupId = dup.Id;
			}
			if (dup.UnLockFlag != 2)
			{
				hasUnlock = true;
				break;
			}

		}
		// When every dungeon visited is finished, the dungeon after the highest id seen is opened
		// with its first stage, if the table has unlock info for it.
		if (!hasUnlock)
		{
			//找到id最大的那个解锁
			PublicClass.DuplicateCommonUnlockInfo dupdata = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(tempDupId+1);
				if (dupdata != null)
				{
					PublicClass.DuplicateCommonServer newServer = new DuplicateCommonServer();
					newServer.Id= dupdata.Id;
					newServer.UnLockFlag = 1;
					PublicClass.DuplicateCommonServer.PassData serverPassData = new DuplicateCommonServer.PassData();
					serverPassData.Id= HRXmlDuplicate.GetInstance().GetListPassDataByDuplicateId(dupdata.Id)[0];
					serverPassData.StarNum = 0;
					serverPassData.CDNum = 0;
					serverPassData.ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(serverPassData.Id).Time;
					newServer.ListPassData.Add(serverPassData);
					mDicDuplicateCommonServer.Add(newServer.Id,newServer);
				}
		}
		// The callback is posted once, after the last page or after a failed page.
		resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_CIMMOND_INIT.ToString();
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnOrdinaryDuplicateFunction, resData);
	}
	//副本战斗检测
	public void SendDuplicateCheckFight(int duplicateId,int passId,int difficulty,string funtion)
	{
		mReturnDuplicateCheckFight= funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		theSendDic.Add("a",duplicateId.ToString());
		theSendDic.Add("b",passId.ToString());
		theSendDic.Add("c",difficulty.ToString());
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_CHECK_FIGHT,"ProcessDuplicateCheckFight",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	private string mReturnDuplicateCheckFight;
	private void ProcessDuplicateCheckFight(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{

		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnDuplicateCheckFight , resData);
	}
	//背包神将返回进入战斗
	private int mDuplicateCimnondReturnFightType;
	public int GetDuplicateCimnondReturnFightType()
	{
		return mDuplicateCimnondReturnFightType;
	}
	/// <summary>
	/// The type is reset to 0 before sending, so a failed reply leaves
	/// GetDuplicateCimnondReturnFightType at 0. The ids are stored for the reply handler to find
	/// the stage.
	/// </summary>
	public void SendDuplicateCimnondReturnFight(int duplicateId,int passId,string funtion)
	{
		mDuplicateCimnondReturnFightType =0;
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mDuplicateCimnondReturnFightDuplicateId = duplicateId;
		mDuplicateCimnondReturnFightPassId = passId;
		mReturnDuplicateCimnondReturnFight = funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		theSendDic.Add("a",duplicateId.ToString());
		theSendDic.Add("b",passId.ToString());
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_RETURN_FIGHT ,"ProcessDuplicateCimnondReturnFight",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	private int mDuplicateCimnondReturnFightDuplicateId;
	private int mDuplicateCimnondReturnFightPassId;
	private string mReturnDuplicateCimnondReturnFight;
	/// <summary>
	/// Reply key a is 1 when the stage can be fought directly and 0 when it still needs a sweep.
	/// CDNum goes up only for 1, while ChallengesNum is refilled from the table's Time in both
	/// cases.
	/// </summary>
	private void ProcessDuplicateCimnondReturnFight(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			Dictionary<string,string> theSendDic = PublicFunction.DecodeJson(resData.JsonData);
			mDuplicateCimnondReturnFightType = PublicFunction.GetIntFromDic(theSendDic,"a");
			//1可以直接挑战
			//0还需要扫荡
			if (mDicDuplicateCommonServer.ContainsKey(mDuplicateCimnondReturnFightDuplicateId))
			{
				//找到这个关卡
				for (int index = 0; index < mDicDuplicateCommonServer[mDuplicateCimnondReturnFightDuplicateId].ListPassData.Count; index++)
				{
					if (mDicDuplicateCommonServer[mDuplicateCimnondReturnFightDuplicateId].ListPassData[index].Id == mDuplicateCimnondReturnFightPassId)
					{
						//扫荡次数
						if (mDuplicateCimnondReturnFightType == 1)
						{
							mDicDuplicateCommonServer[mDuplicateCimnondReturnFightDuplicateId].ListPassData[index].CDNum++;
						}
						mDicDuplicateCommonServer[mDuplicateCimnondReturnFightDuplicateId].ListPassData[index].ChallengesNum = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(mDuplicateCimnondReturnFightPassId).Time ;
					}
				}
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnDuplicateCimnondReturnFight , resData);
	}
	//清除连战冷却
	public void SendDuplicateCimnondClearMany(string funtion)
	{
		mReturnDuplicateCimnondClearMany = funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_CLEAR_MANY ,"ProcessDuplicateCimnondClearMany",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	private string mReturnDuplicateCimnondClearMany;
	private void ProcessDuplicateCimnondClearMany(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			mLienChanCdTime = 0;
			//扫荡一次
			mChallengesNum+=1;
			
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnDuplicateCimnondClearMany ,resData);
	}

	//连战X次的接口

	//要扫荡的次数 用于显示惊喜奖励 每次的
	public int SendDuplicateCimnondManyChallengesNum{get;set;}
	private string mReturnDuplicateCimnondMany;
	/// <summary>
	/// The caller must set SendDuplicateCimnondManyChallengesNum first, because the reply subtracts
	/// it from the stage. A stage with 5 challenges and a sweep of 3 is left with 2.
	/// </summary>
	public void SendDuplicateCimnondMany(int duplicateId,int passId,int flag,string funtion)
	{
		mReturnDuplicateCimnondMany = funtion;
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		theSendDic.Add("a",duplicateId.ToString());
		theSendDic.Add("b",passId.ToString());
		theSendDic.Add("c",flag.ToString());//战斗次数
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_MANY ,"ProcessDuplicateCimnondMany",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
		
	}

	//惊喜奖励奖励的道具Id，数量
	public Dictionary<int, int> GetDicSurpriseReward()
	{
		return mDicSurpriseReward;
	}

	/// <summary>
	/// Returns null when index is at or past the end of mSupriseRewardList.
	/// </summary>
	public CombatGet GetSurpriseRewardByIndex(int index)
	{
		if (mSupriseRewardList.Count > index)
		{
			return mSupriseRewardList[index];
		}
		return null;
	}

	//连战结算奖励Id，次数的奖励合集  
	public Dictionary<int, DuplicateLienSettledAward> GetDicDuplicateLienSettledAward()
	{
		return mDicDuplicateLienSettledAward;
	}
	/// <summary>
	/// A round missing from the settlement logs a message and yields null.
	/// </summary>
	public DuplicateLienSettledAward GetDuplicateLienSettledAward(int index)
	{
		if (!mDicDuplicateLienSettledAward.ContainsKey(index))
		{
			LogManager.Log(this, string.Format("当前奖励信息不存在  index ={0}", index));
			return null;
		}
		return mDicDuplicateLienSettledAward[index];
	}
	/// <summary>
	/// Parses a sweep result in three parts: per-round items under d, per-round generals under f
	/// and surprise rewards under e. Key c is a 1-based round number, shifted so c=1 is stored at
	/// index 0, which matches the 0-based loop in Returnlist.
	/// </summary>
	private void ProcessDuplicateCimnondMany(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			mDicSurpriseReward.Clear();
			mSupriseRewardList.Clear();
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> theSendDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			PublicFunction.DecodeJson(resData.JsonData, out theSendDic);
			mDicDuplicateLienSettledAward.Clear();
			if (theSendDic != null)
			{
				// The countdown set here is then lowered once per update by OnSecondFunction until
				// ProcessDuplicateCimnondClearMany or a story page reply replaces it.
				mLienChanCdTime = 3600;//时间初始化接口太慢 这里设置倒计时
                		//解析连战结算物品
				Dictionary<string, Dictionary<string, string>> dicLienItem = PublicFunction.GetDicFromDic(theSendDic, "d");

				if (dicLienItem != null)
				{
					foreach (Dictionary<string, string> dic in dicLienItem.Values)
					{
						int id = PublicFunction.GetIntFromDic(dic, "a");
						int num = PublicFunction.GetIntFromDic(dic, "b");
						int index = PublicFunction.GetIntFromDic(dic, "c")-1 ;
						if (!mDicDuplicateLienSettledAward.ContainsKey(index))
						{
							DuplicateLienSettledAward lienInfo = new DuplicateLienSettledAward();
							mDicDuplicateLienSettledAward.Add(index,lienInfo);
						}
						//物品
						if (id == 24001)
						{
							//铜币
							mDicDuplicateLienSettledAward[index].Gold = num;
						}
						else if (id == 24003)
						{
							//军魂
							mDicDuplicateLienSettledAward[index].Soul = num;
						}
						else if (id == 24005)
						{
							//经验
							mDicDuplicateLienSettledAward[index].Exp = num;
						}
						else if (!mDicDuplicateLienSettledAward[index].DicGoods.ContainsKey(id))
						{
							mDicDuplicateLienSettledAward[index].DicGoods.Add(id,num);
						}
					}
				}
                		//解析连战结算神将
                		Dictionary<string, Dictionary<string, string>> dicLienGeneral = PublicFunction.GetDicFromDic(theSendDic, "f");
				if (dicLienGeneral != null)
				{
					foreach (Dictionary<string, string> dic in dicLienGeneral.Values)
					{
						int id = PublicFunction.GetIntFromDic(dic, "a");
						int num = PublicFunction.GetIntFromDic(dic, "b");
						int index = PublicFunction.GetIntFromDic(dic, "c")-1 ;
						
						if (!mDicDuplicateLienSettledAward.ContainsKey(index))
						{
							DuplicateLienSettledAward lienInfo = new DuplicateLienSettledAward();
							mDicDuplicateLienSettledAward.Add(index,lienInfo);
						}
	
						// A general repeated in the same round keeps its first amount.
						if (!mDicDuplicateLienSettledAward[index].DicCards.ContainsKey(id))
						{
							mDicDuplicateLienSettledAward[index].DicCards.Add(id,num);
						}
						
					}
				}
				
					Dictionary<string, Dictionary<string, string>> dicSupriseItem = PublicFunction.GetDicFromDic(theSendDic, "e");
				if (dicSupriseItem != null)
				{
					foreach (Dictionary<string, string> dic in dicSupriseItem.Values)
					{
						int id = PublicFunction.GetIntFromDic(dic, "a");
						int num = PublicFunction.GetIntFromDic(dic, "b");
						// Surprise rewards are summed across rounds: the same id with 2 and then 3
						// gives 5.
						if (mDicSurpriseReward.ContainsKey(id))
						{
							mDicSurpriseReward[id] = mDicSurpriseReward[id] +num;
						}
						else
						{
							mDicSurpriseReward.Add(id,num);
						}
					}
				}
			}
			// The challenges are taken off the stage in the last recorded context,
			// mCurrentInDuplicateId and mCombatPassId, not the ids that were sent.
			if (mDicDuplicateCommonServer.ContainsKey(mCurrentInDuplicateId))
			{
				for (int index = 0; index < mDicDuplicateCommonServer[mCurrentInDuplicateId].ListPassData.Count; index++)
				{
					if (mDicDuplicateCommonServer[mCurrentInDuplicateId].ListPassData[index].Id == mCombatPassId)
					{
						mDicDuplicateCommonServer[mCurrentInDuplicateId].ListPassData[index].ChallengesNum -= SendDuplicateCimnondManyChallengesNum;
					}
				}
			}
			// Marks a continuous battle only when there is at least one surprise reward.
			if (mDicSurpriseReward.Count > 0)
			{
				FloagContinuousCombat = true;

			}
			else
			{
				FloagContinuousCombat = false;
			}
			// mSupriseRewardList is rebuilt in the dictionary's key order.
			foreach (int id in mDicSurpriseReward.Keys)
			{
				CombatGet theget = new CombatGet();
				theget.ID = id;
				theget.Num = mDicSurpriseReward[id];
				mSupriseRewardList.Add(theget);
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnDuplicateCimnondMany, resData);
	}
	//是否有惊喜奖励
	public bool FloagSupriseReward{set;get;}
	//是否连战
	public bool FloagContinuousCombat{set;get;}
	#endregion
	#region 精英副本返回消息
	//过关首通标记精英副本
	public void SetEliteDuplicateSaveFirst(float first)
	{
		mEliteDuplicateSaveFirst = first;
	}
	public float GetEliteDuplicateSaveFirst()
	{
		return mEliteDuplicateSaveFirst;
	}
	/// <summary>
	/// Starts an elite battle for mOpenElitsDuplicateId, which must be set beforehand. The id is
	/// passed as both dungeon and stage, with difficulty 0, first-clear false and a fixed 3.
	/// </summary>
	private void ReturnHRSceneDuplicatePassEliteDuplicatePass(Notification ev)
	{
		DuplicateEliteUnlockInfo eliteUnLock = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(GetInstance().GetOpenElitsDuplicateId());
		List<int> listLocationId =HRXmlDuplicate.GetInstance().GetListElitesDuplicateLocationId(GetInstance().GetOpenElitsDuplicateId());
		GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ELITS);
		GetInstance().SetCombatDuplicateId(GetInstance().GetOpenElitsDuplicateId());
		HRLogicCombat.GetInstance().SetCopyInfo(GetInstance().GetOpenElitsDuplicateId(),GetInstance().GetOpenElitsDuplicateId(),0,eliteUnLock.Name,false,3);
		HRLogicCombat.GetInstance().SetCombatInitialBattle(GetInstance().GetOpenElitsDuplicateId(),listLocationId,COMBATTYPE.SpecialMonster);
	}
	/// <summary>
	/// Set by the caller before an elite battle and reset to the elite just won in BackCombat.
	/// </summary>
	private int mOpenElitsDuplicateId;
	public int GetOpenElitsDuplicateId()
	{
		return mOpenElitsDuplicateId;
	}
	public void SetOpenElitsDuplicateId(int id)
	{
		mOpenElitsDuplicateId=id;
	}
	/// <summary>
	/// Set only when a win unlocks the next elite in BackCombat, or through the setter.
	/// </summary>
	private int mNewElitsDuplicateId;
	public int GetNewElitsDuplicateId()
	{
		return mNewElitsDuplicateId;
	}
	public void SetNewElitsDuplicateId(int id)
	{
		mNewElitsDuplicateId=id;
	}
	//检测精英副本是否可进去的消息
	private string mProcessElitesDuplicateCheck;
	/// <summary>
	/// Sends the elite id under key a and passes the reply unchanged to the caller's name.
	/// </summary>
	public void SendElitesDuplicateCheck(int id,string funtion)
	{
		mProcessElitesDuplicateCheck = funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		theSendDic.Add("a",id.ToString());
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_ELITE_CHECK,"ProcessElitesDuplicateCheck",sendMessage,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	private void ProcessElitesDuplicateCheck(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessElitesDuplicateCheck, resData);
	}
	//精英副本的信息消息
	private string mProcessElitesDuplicateInit;
	public void SendElitesDuplicateInit(string funtion)
	{
		mProcessElitesDuplicateInit = funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_ELITE_INIT,"ProcessElitesDuplicateInit",sendMessage,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	/// <summary>
	/// Below level 15 the count reads as 0 whatever is stored, which also turns off the elite part
	/// of the prompt in BackCombat.
	/// </summary>
	public int GetRemainderNum()
	{
		if( HRLogicRole.GetInstance().GetMainRoleData().Level<15 )
		    return 0;
		
		return mRemainderNum;
	}
	public bool ForIdContainsDicElitesUnlockInfo(int id)
	{
		
		return mDicElitesUnlockInfo.ContainsKey(id);
	}
	
	/// <summary>
	/// One past the highest elite held, or the fixed base id when none are held. Holding 10, 11 and
	/// 12 gives 13.
	/// </summary>
	public int GetLockElitesId()
	{
		if (GetUnlockElitesList().Count==0)
		{
			return 88000;
		}
		int id = GetUnlockElitesList()[GetUnlockElitesList().Count-1];
		return id+1;
	}
	/// <summary>
	/// Elite keys sorted from low to high, so the last one is the highest.
	/// </summary>
	public List<int> GetUnlockElitesList()
	{
		List<int> list = new List<int>();
		foreach(int key in mDicElitesUnlockInfo.Keys)
		{
			list.Add(key);
		}
		list.Sort((a,b)=>a.CompareTo(b));
		return list;
	}
	/// <summary>
	/// Distinct scene ids of the held elites, in rising elite order. Every held elite needs editor
	/// data, or the SceneId read throws.
	/// </summary>
	public List<int> GetUnlockElitesScenes()
	{
		List<int> list = new List<int>();
		List<int> listUnlock = GetUnlockElitesList();
		for (int i = 0; i < listUnlock.Count; i++)
		{
			PublicClass.DuplicatePassDataEdit locationData = HRXmlDuplicate.GetInstance().GetDuplicateEliteEditorByDunID(listUnlock[i]);
			if (!list.Contains(locationData.SceneId))
			{
				list.Add(locationData.SceneId);
			}
		}
		return list;
	}
	public List<int> GetUnlockElitesListByScene(int scene)
	{
		List<int> list = new List<int>();
		List<int> listUnlock = GetUnlockElitesList();
		for (int i = 0; i < listUnlock.Count; i++)
		{
			PublicClass.DuplicatePassDataEdit locationData = HRXmlDuplicate.GetInstance().GetDuplicateEliteEditorByDunID(listUnlock[i]);
			if (locationData.SceneId == scene)
			{
				if (!list.Contains(locationData.Id))
				{
					list.Add(locationData.Id);
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Reports DUPLICATEUNLOCK when the elite this one requires has been cleared, and ELITESUNLOCK
	/// otherwise; the story dungeon condition is not checked here. The table must have info for id.
	/// </summary>
	public ELITESUNLOCKTYPE GetElitesUnlockTypeById(int id)
	{
		DuplicateEliteUnlockInfo info = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(id);
		if (mDicElitesUnlockInfo.ContainsKey(info.UnlockDuplicateEliteId) && mDicElitesUnlockInfo[info.UnlockDuplicateEliteId] == ELITESUNLOCKTYPE.CUSTOMS)
		{
			return ELITESUNLOCKTYPE.DUPLICATEUNLOCK;
		}
		else
		{
			return ELITESUNLOCKTYPE.ELITESUNLOCK;
		}
	}

	/// <summary>
	/// The elite map is cleared even on failure, so a failed reply leaves no elites until the next
	/// init. Key a is the remaining count and key b is an underscore list: "5_6_7" gives three
	/// CUSTOMS entries and maxId 7, so 8 is checked next.
	/// </summary>
	private void ProcessElitesDuplicateInit(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		mDicElitesUnlockInfo.Clear();
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			Dictionary<string,string> theSendDic = PublicFunction.DecodeJson(resData.JsonData);
			mRemainderNum = PublicFunction.GetIntFromDic(theSendDic,"a");
			string elitesList = PublicFunction.GetStringFromDic(theSendDic,"b");
			int maxId = 0;
			// An empty list is skipped, while any piece that is not a number makes int.Parse
			// throw.
			if (elitesList.Length > 0)
			{
				string[] listElit = elitesList.Split('_');
				foreach (string str in listElit)
				{
					int id = int.Parse(str);
					if (id > maxId)
					{
						maxId = id;
					}
					ELITESUNLOCKTYPE type =ELITESUNLOCKTYPE.CUSTOMS;
					if (!mDicElitesUnlockInfo.ContainsKey(id))
					{
						mDicElitesUnlockInfo.Add(id,type);
					}
					else
					{
						mDicElitesUnlockInfo[id]=type;
					}
						
				}
			}
			// With nothing cleared, the fixed base elite is opened, matching the default in
			// GetLockElitesId.
			if (mDicElitesUnlockInfo.Count == 0)
			{
				mDicElitesUnlockInfo.Add(88000,ELITESUNLOCKTYPE.UNLOCKED);
			}
			else
			{
				//判断下一精英副本是否可解锁
				DuplicateEliteUnlockInfo unlockInfo = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(maxId+1);

				// The story dungeon's flag 2 comes from the story cache, which is why
				// SenInitAllDuplicate loads story pages before this reply.
				if( unlockInfo != null
					&& mDicElitesUnlockInfo.ContainsKey(unlockInfo.UnlockDuplicateEliteId)
					&& mDicElitesUnlockInfo[unlockInfo.UnlockDuplicateEliteId] == ELITESUNLOCKTYPE.CUSTOMS
					&& mDicDuplicateCommonServer.ContainsKey(unlockInfo.UnlockDuplicateId)
					&& mDicDuplicateCommonServer[unlockInfo.UnlockDuplicateId].UnLockFlag == 2
					)
				{
					mDicElitesUnlockInfo.Add(unlockInfo.Id,ELITESUNLOCKTYPE.UNLOCKED);
				}
			}
		}
		resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_ELITE_INIT.ToString();
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessElitesDuplicateInit, resData);
	}
	#endregion
	#region 活动副本相关
	// 用于记录挑战活动副本关卡Id
	public int  InActiveDuplicatePassId{get;set;}
	/// <summary>
	/// Starts an activity battle for InActiveDuplicatePassId. It records the context, then picks
	/// the combat type from three fixed ids, and any other id sets the context but starts no
	/// battle. The cached entry must exist, or data.Id throws.
	/// </summary>
	private void ReturnOpenActivityDuplicatePassHRSceneEmbattle(Notification ev)
	{
		ActivitesDuplicateData data = GetInstance().GetActivitesDuplicateDataById(InActiveDuplicatePassId);
		PublicClass.ActivitesDuplicateData dataPublic = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataByID(InActiveDuplicatePassId);
		List<int> listLocationId = new List<int>();
		foreach (PublicClass.ActivitesDuplicateData.MonsterInfo item in dataPublic.ListMonsterInfo)
		{
			listLocationId.Add(item.Id);
		}
		GetInstance().SetCurrentbackType(BACKCOMBATTYPE.ACTIVE);
		GetInstance().SetCombatDuplicateId(data.Id);
		if (InActiveDuplicatePassId == 89002)//熊猫内功
		{
			HRLogicCombat.GetInstance().SetCombatInitialBattle(data.Id, listLocationId, COMBATTYPE.Panda);
		}
		else if (InActiveDuplicatePassId == 89001)//与将同乐
		{
			HRLogicCombat.GetInstance().SetCombatInitialBattle(data.Id, listLocationId, COMBATTYPE.ActivityMonster);
		}
		else if (InActiveDuplicatePassId == 89000)//野树精
		{
			HRLogicCombat.GetInstance().SetCombatInitialBattle(2, null, COMBATTYPE.TreeMonster);
		}
	}
	/// <summary>
	/// Total challenges left over activity dungeons whose flag is not 1, or 0 below level 25.
	/// Entries with flag 1 already have their times zeroed when parsed.
	/// </summary>
	public int ActivitiesDuplicateChallengingNum
	{
		get
		{
			int ret = 0;
			if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25)
			{
				return ret;
			}
			foreach (ActivitesDuplicateData item in mDicActivitesDuplicateDatalist.Values)
			{
				if (item.flag != 1)
				{
					ret += item.ChallengingTimes;
				}
			}
			return ret;
		}
	}
	// 请求活动副本信息
	public void RegisterSendActivitiesDuplicateInitMessage()
	{
        // Clears the stored callback before registering the reply handler with HRServerManager
        // under the activity init key.
        mProcessActivitiesDuplicateInit = string.Empty;
		HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_DUPLICATE_ACTIVITY_INIT.ToString(), "ProcessActivitiesDuplicateInit", true);
	}
    private string mProcessActivitiesDuplicateInit;
	public void SendActivitiesDuplicateInit(string funtion)
	{
		mProcessActivitiesDuplicateInit =funtion;
		Dictionary<string,string> theSendDic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(theSendDic);
		MessageData retData = new MessageData(SERVERMESSAGE.G_DUPLICATE_ACTIVITY_INIT,"ProcessActivitiesDuplicateInit",sendMessage,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", retData);
	}
	//返回获得的所有副本列表信息
	public List<ActivitesDuplicateData> GetActivitesDuplicateDataList()
	{
		List<ActivitesDuplicateData> list = new List<ActivitesDuplicateData>();
		foreach (ActivitesDuplicateData data in mDicActivitesDuplicateDatalist.Values)
		{
			list.Add(data);
		}
		list.Sort((a,b)=>
			{
				if (b.flag.CompareTo(a.flag) == 0)
				{
					return b.Id.CompareTo(a.Id);
				}
				else
				{
					return b.flag.CompareTo(a.flag);
				}
				
			} 
			);
		return list;
	}
	public ActivitesDuplicateData GetActivitesDuplicateDataById(int id)
	{
		if (mDicActivitesDuplicateDatalist.ContainsKey(id))
		{
			return mDicActivitesDuplicateDatalist[id];
		}
		return null;
	}
	/// <summary>
	/// The cache is cleared before parsing, so a failed reply leaves it empty. An entry with flag 1
	/// gets 0 challenges, and a repeated id keeps its first record.
	/// </summary>
	private void ProcessActivitiesDuplicateInit(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		mDicActivitesDuplicateDatalist.Clear();
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			Dictionary<int, Dictionary<string, string>> theSendDic = new Dictionary<int, Dictionary<string, string>>();
			PublicFunction.DecodeJson(resData.JsonData, out theSendDic);
			if (theSendDic != null)
			{
				foreach (Dictionary<string, string> dic in theSendDic.Values)
				{
					ActivitesDuplicateData data = new ActivitesDuplicateData();
					data.Id = PublicFunction.GetIntFromDic(dic, "a");
					data.ChallengingTimes = PublicFunction.GetIntFromDic(dic, "b");
					data.Consume = PublicFunction.GetIntFromDic(dic, "c");
					data.flag = PublicFunction.GetIntFromDic(dic, "d"); //0可挑战   1不可挑战
					data.UnlockDes = PublicFunction.GetStringFromDic(dic, "e"); //等级开启玩法时间
					data.Directions = PublicFunction.GetStringFromDic(dic, "f"); //副本玩法
					data.LeaveNum = PublicFunction.GetIntFromDic(dic, "g"); //活动副本离场消耗巨晶数量
					
					if (data.flag == 1)
					{
						data.ChallengingTimes = 0;
					}
                    if (!mDicActivitesDuplicateDatalist.ContainsKey(data.Id))
					{
						mDicActivitesDuplicateDatalist.Add(data.Id, data);
					}
				}
			}
		}
		resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_ACTIVITY_INIT.ToString();
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessActivitiesDuplicateInit, resData);
	}
	#endregion
	#region 排行
	/// <summary>
	/// Sends MSGNum under key a; the reply is handled by ProcessDuplicateChartsInit.
	/// </summary>
	public void SendDuplicateChartInit(string funtion)
	{
		mProcessDuplicateChartsInit =funtion;
		Dictionary<string,string> theDic = new Dictionary<string, string>();
		theDic.Add("a",MSGNum.ToString());
		string sendMessage = PublicFunction.TransToJson(theDic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_RANKLIST,"ProcessDuplicateChartsInit",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	private int MSGNum;
	//排行数据
	private string mProcessDuplicateChartsInit;
	/// <summary>
	/// Entries in the dictionary's enumeration order; the indexed overload below reads the
	/// reply-ordered list instead.
	/// </summary>
	public List<DuplicateChartsData> GetDuplicateChartDataList()
	{
		List<DuplicateChartsData> list = new List<DuplicateChartsData>();
		foreach (DuplicateChartsData data in mDicDuplicateChartsDatalist.Values)
		{
			list.Add(data);
		}
		return list;
	}
	public DuplicateChartsData GetDuplicateChartDataList(int index)
	{
		if (mListDuplicateChartsData.Count <= index)
		{
			return null;
		}
		return mListDuplicateChartsData[index];
	}
	//查看当前副本的排行数据
	public DuplicateChartsData GetDuplicateChartsDataById(long id)
	{
		if (mDicDuplicateChartsDatalist.ContainsKey(id))
		{
			return mDicDuplicateChartsDatalist[id];
		}
		return null;
	}
	/// <summary>
	/// Both collections are cleared first, and ChatsInintFlag follows the result. A repeated
	/// Ranking keeps only its first record, and long.Parse of key b throws on a missing id.
	/// </summary>
	private void ProcessDuplicateChartsInit(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		mDicDuplicateChartsDatalist.Clear();
		mListDuplicateChartsData.Clear();
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			ChatsInintFlag = true;
			Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
			PublicFunction.DecodeJson(resData.JsonData, out dic);
			foreach (Dictionary<string, string> message in dic.Values)
			{
				DuplicateChartsData data = new DuplicateChartsData();
				data.Ranking = PublicFunction.GetIntFromDic(message, "a");
				data.Id= long.Parse(PublicFunction.GetStringFromDic(message, "b"));
				data.progressNum = PublicFunction.GetIntFromDic(message, "c");
				data.name = PublicFunction.GetStringFromDic(message, "d");
				data.lv = PublicFunction.GetIntFromDic(message, "e");
				data.Gender = PublicFunction.GetIntFromDic(message, "f");
				data.CurrentDuplicateId = PublicFunction.GetIntFromDic(message, "g");
				if (!mDicDuplicateChartsDatalist.ContainsKey(data.Ranking))
				{
					mDicDuplicateChartsDatalist.Add(data.Ranking, data);
                       
					if (!mListDuplicateChartsData.Contains(data))
					{
                       
						mListDuplicateChartsData.Add(data);
					}
				}



			}
		}
        else
        {
            ChatsInintFlag = false;
        }
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessDuplicateChartsInit, resData);
	}
    //记录排行
    public bool GetChatsInintFlag()
    {
        return ChatsInintFlag;
    }
	#endregion
	#region  活动副本宝箱
	//领取箱子奖励
	public void SendGetDuplicateReward(int starNum,string funtion)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mGetStarNum=starNum;
		mProcessDuplicateRewardInit =funtion;
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("a",GetCurrentInDuplicateId().ToString());
		dic.Add("b",starNum.ToString());
		string sendMessage = PublicFunction.TransToJson(dic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX,"ProcessDuplicateRewardInit",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	private string mProcessDuplicateRewardInit;
	/// <summary>
	/// On success the threshold is added to the dungeon's opened list, creating the list if needed
	/// and skipping duplicates.
	/// </summary>
	private void ProcessDuplicateRewardInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			if (mDicCurrentOpenBox.ContainsKey(mCurrentInDuplicateId))
			{
				if (!mDicCurrentOpenBox[mCurrentInDuplicateId].Contains(mGetStarNum))
				{
					mDicCurrentOpenBox[mCurrentInDuplicateId].Add(mGetStarNum);
				}
			}
			else
			{
				mDicCurrentOpenBox.Add(mCurrentInDuplicateId,new List<int>());
				mDicCurrentOpenBox[mCurrentInDuplicateId].Add(mGetStarNum);
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessDuplicateRewardInit, resData);
	}
	//请求宝箱的信息
	//从哪进入的
	private string mProcessQueryRewardBoxInit;
	public void SendQueryRewardBoxDataInit(string funtion)
	{
		mProcessQueryRewardBoxInit = funtion;
		Dictionary<string,string> dic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(dic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX_INIT,"ProcessQueryRewardBoxInit",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	/// <summary>
	/// Rebuilds the opened-box map from scratch; it is cleared even on failure. Per record, key a
	/// is the dungeon and key c holds thresholds: "3_6" gives [3, 6], "9" gives [9] and an empty
	/// value gives none.
	/// </summary>
	private void ProcessQueryRewardBoxInit(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		mDicCurrentOpenBox.Clear();
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			Dictionary<int, Dictionary<string, string>> dicReward = new Dictionary<int, Dictionary<string, string>>();
			PublicFunction.DecodeJson(resData.JsonData, out dicReward);
			foreach (Dictionary<string, string> dic in dicReward.Values)
			{
				int id = PublicFunction.GetIntFromDic(dic, "a");
				string boxList = PublicFunction.GetStringFromDic(dic, "c");
				if (boxList.Contains("_"))
				{
					string[] listBox = boxList.Split('_');
					if (listBox.Length > 1)
					{
						foreach (string str in listBox)
						{
							AddCurrentOpenBox(id, int.Parse(str));
						}
					}
				}
				else if (!string.IsNullOrEmpty(boxList))
				{
					AddCurrentOpenBox(id, int.Parse(boxList));
				}
			}
		}
		resData.KeyMsg = SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX_INIT.ToString();
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessQueryRewardBoxInit, resData);
	}
	//记录副本已开过的箱子
	private void AddCurrentOpenBox(int id, int starNum)
	{
		// The dungeon's list is created on first use, and a threshold already present is ignored.
		if (!mDicCurrentOpenBox.ContainsKey(id))
		{
			mDicCurrentOpenBox.Add(id, new List<int>());
		}
		if (!mDicCurrentOpenBox[id].Contains(starNum))
		{
			mDicCurrentOpenBox[id].Add(starNum);
		}
	}
	#endregion
	#region 副本角标
	//角色主界面副本角标判断
	public void RegisterSendInitRoleIconDataMessage()
	{
        // Clears the stored callback before registering the handler, so a reply from this
        // registration notifies no caller beyond the superscript refresh.
        mProcessDuplicateJudgeInit = string.Empty;
		HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ACTIVITY_CAN.ToString(), "ProcessDuplicateJudgeInit", true);
	}
	private string mProcessDuplicateJudgeInit;
	public void SendDuplicateJudgeInit(string funtion)
	{
		mProcessDuplicateJudgeInit =funtion;
		Dictionary<string,string> theDic = new Dictionary<string, string>();
		string sendMessage = PublicFunction.TransToJson(theDic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_ACTIVITY_CAN,"ProcessDuplicateJudgeInit",sendMessage, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	/// <summary>
	/// Shows or hides two top-button points from mHaveDupPrompt, passing 0 to show and -1 to hide.
	/// Prompt 2 shows both, 1 shows button 2 only, 0 shows button 1 only, and any other value hides
	/// both.
	/// </summary>
	public void RefreshDuplicatePromptPointState()
    {
        if (mHaveDupPrompt == 2)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, 0);
            HRLogicMainUI.GetInstance().SetTopButtonPointState(2, 0);
        }
        else if (mHaveDupPrompt == 1)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, -1);
            HRLogicMainUI.GetInstance().SetTopButtonPointState(2, 0);
        }
        else if (mHaveDupPrompt == 0)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, 0);
            HRLogicMainUI.GetInstance().SetTopButtonPointState(2, -1);
        }
        else
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, -1);
            HRLogicMainUI.GetInstance().SetTopButtonPointState(2, -1);
        }
    }
	/// <summary>
	/// -1 below level 15; otherwise 0 whenever any prompt code is set, and -1 when the code is -1.
	/// </summary>
	public int GetDuplicateFlage()
    {
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
        {
            return -1;
        }
        if (mHaveDupPrompt >= 0)
        {
            return 0;
        }
        return -1;
    }
	/// <summary>
	/// A success reads the prompt code from key a, and result 1 clears it to -1; other failures
	/// keep the old code. The superscript is always refreshed, and the caller's name is posted once
	/// and then cleared, so later replies through the registration do not reach it again.
	/// </summary>
	private void ProcessDuplicateJudgeInit(Notification ev)
	{
		ResultData resData = (ResultData)ev.data;
		if (resData.Result == (int)RESULTTYPE.SUCCESS)
		{
			Dictionary<string,string> theSendDic = PublicFunction.DecodeJson(resData.JsonData);
			mHaveDupPrompt = PublicFunction.GetIntFromDic(theSendDic,"a");
			
		}
        else if (resData.Result == 1)
        {
            mHaveDupPrompt = -1;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", MAINUISUPERSCRIPT.COPY);
        if (!string.IsNullOrEmpty(mProcessDuplicateJudgeInit))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mProcessDuplicateJudgeInit, resData);
            mProcessDuplicateJudgeInit = string.Empty;
        }
	}
	private OPENBOXTYPE mCurrentOpenBoxType;
	//返回界面类型
	public void SetCurrentOpenBoxType(OPENBOXTYPE type)
	{
		mCurrentOpenBoxType = type;
	}
	public OPENBOXTYPE GetCurrentOpenBoxType()
	{
		return mCurrentOpenBoxType;
	}
	//获得箱子的状态
	//-1箱子类型无效
	//0星数不够不能领取
	//1可以领取
	//2已经领取
	public int GetBoxStateByDuplicateId(int duplicateId,OPENBOXTYPE boxType)
	{
		// The box type is used as a 1-based index into the dungeon's reward list. For GOLDBOX,
		// list[2] with Star 15: 12 stars gives 0, and 15 stars gives 1, or 2 if 15 is in the
		// opened list. A type outside 1 to 3 or past the list gives -1.
		int index = (int)boxType;
		if (index >= 1 && index <=3)
		{
			List<DuplicateReward> list = HRXmlDuplicate.GetInstance().GetListDuplicateRewardById(duplicateId);
			if (index - 1 < list.Count)
			{
				DuplicateReward reward = list[index - 1];
				int currentStarNum = GetDuplicateCurrentGetStarNum(duplicateId);
				if (currentStarNum >= reward.Star)
				{
					//可以领取
					if (mDicCurrentOpenBox.ContainsKey(duplicateId) && mDicCurrentOpenBox[duplicateId].Contains(reward.Star))
					{
						//已经领取过了
						return 2;
					}
					else
					{
						return 1;
					}
				}
				else
				{
					return 0;
				}
			}
		}
		return -1;
	}

	#endregion
	#region 物品数据
	/// <summary>
	/// Gives one height per settlement round, from index 0 up to the round count, based on how many
	/// goods and generals it holds: 0 gives 260, 1 to 4 give 400, 5 to 8 give 505, 9 to 12 give
	/// 610, and more give 715. Three goods plus two generals give 505; gold, soul and exp are not
	/// counted.
	/// </summary>
	public List<float> Returnlist()
        {
            float length = 0;
            List<int> temp = new List<int>();
            List<float> templist = new List<float>();
            for (int i = 0; i < GetDicDuplicateLienSettledAward().Count; i++)
            {
                DuplicateLienSettledAward item = GetInstance().GetDuplicateLienSettledAward(i);
                temp.Clear();
                if (item.DicGoods.Count > 0)
                {
                    foreach (int id in item.DicGoods.Keys)
                    {
                        temp.Add(id);
                    }

                }
                if (item.DicCards.Count > 0)
                {
                    foreach (int iid in item.DicCards.Keys)
                    {
                        temp.Add(iid);
                    }
                }

                if (temp.Count == 0)
                {
                    length = 260;
                }
                else if (temp.Count > 0 && temp.Count <= 4)
                {
                    length = 400;
                }
                else if (temp.Count > 4 && temp.Count <= 8)
                {
                    length = 505;
                }
                else if (temp.Count > 8 && temp.Count <= 12)
                {
                    length = 610;
                }
                else if (temp.Count > 12)
                {
                    length = 715;
                }
                templist.Add(length);
            }
            return templist;
        }

	/// <summary>
	/// Looks the id up in props, then equipment, then generals, and returns the first type found,
	/// or 0 when none match.
	/// </summary>
	public int GetTypeById(int id)
	{
		PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(id);
		if (propsData != null)
		{
			return propsData.Type;
		}
		
		EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
		if (equipData != null)
		{
			return equipData.GoodsType;
		}
		
		MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
		if (generalData != null)
		{
			return generalData.GeneralType;
		}
		
		return 0;
	}
	/// <summary>
	/// Searches props, equipment and generals in that order and fills level from quality and the
	/// icon id. With no match, it returns an empty string and leaves both ref values unchanged.
	/// </summary>
	public string GetNameByID(int id, ref int level, ref int iconId)
    	{
        	PublicClass.PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(id);
        	if (propsData != null)
        	{
            		level = propsData.Quality;
            		iconId = propsData.IconID;
            		return propsData.Name;
        	}

        	PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
        	if (equipData != null)
        	{
            		level = equipData.Quality;
			iconId = equipData.IconID;
            		return equipData.EquipName;
        	}

        	PublicClass.MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
        	if (generalData != null)
        	{
			level = generalData.Quality;
			iconId = generalData.IconImageID;
			return generalData.Name;
        	}
        
        	return string.Empty;
    	}
    	/// <summary>
    	/// Same lookup order as GetNameByID, returning the matching description, or an empty
    	/// string.
    	/// </summary>
    	public string GetDescriptionByID(int id)
    	{
        	PublicClass.PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(id);
        	if (propsData != null)
        	{
            		return propsData.Depict;
        	}

        	PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
        	if (equipData != null)
        	{
            		return equipData.Depict;
        	}

        	PublicClass.MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
        	if (generalData != null)
        	{
            		return generalData.GeneralText;
        	}

        	return string.Empty;
    	}
	#endregion

	#region add for iui
	/// <summary>
	/// JudgeDuplicateFinish 副本是否完成
	/// </summary>
	/// <param name="dupId">Dup identifier.</param>
	public bool JudgeDuplicateFinish(int dupId)
	{
		// A missing dungeon counts as not finished; when DebugLogSwitch is on,
		// GetDuplicateCommonServerById also logs an error for it.
		DuplicateCommonServer clientServer = GetDuplicateCommonServerById(dupId);
		if( clientServer!=null && clientServer.UnLockFlag == 2) //==2 副本完成
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// JudgeMap80002Finish 判断副本是否完成
	/// </summary>
	public bool JudgeMap80002Finish()
	{
		// True once the fixed stage has at least one star. A dungeon or stage that is not cached
		// gives false.
		int dupId = 87000;
		int passId = 80002;
		DuplicateCommonServer.PassData clientDupServer= GetInstance().GetDuplicateCommonServerPassDataById(dupId, passId);
		if( clientDupServer!=null && clientDupServer.StarNum > 0 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// JudgeMap80003Finish 判断副本是否完成
	/// </summary>
	public bool JudgeMap80003Finish()
	{
		// The checks from here on repeat JudgeMap80002Finish with other fixed dungeon and stage
		// ids.
		int dupId = 87000;
		int passId = 80003;
		DuplicateCommonServer.PassData clientDupServer= GetInstance().GetDuplicateCommonServerPassDataById(dupId, passId);
		if( clientDupServer!=null && clientDupServer.StarNum > 0 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// JudgeMap80004Finish 判断副本是否完成
	/// </summary>
	public bool JudgeMap80004Finish()
	{
		int dupId = 87000;
		int passId = 80004;
		DuplicateCommonServer.PassData clientDupServer= GetInstance().GetDuplicateCommonServerPassDataById(dupId, passId);
		if( clientDupServer!=null && clientDupServer.StarNum > 0 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// JudgeMap80005Finish 判断副本是否完成
	/// </summary>
	public bool JudgeMap80005Finish()
	{
		int dupId = 87000;
		int passId = 80005;
		DuplicateCommonServer.PassData clientDupServer= GetInstance().GetDuplicateCommonServerPassDataById(dupId, passId);
		if( clientDupServer!=null && clientDupServer.StarNum > 0 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// JudgeMap80014Finish 判断副本是否完成
	/// </summary>
	public bool JudgeMap80014Finish()
	{
		int dupId = 87002;
		int passId = 80014;
		DuplicateCommonServer.PassData clientDupServer= GetInstance().GetDuplicateCommonServerPassDataById(dupId, passId);
		if( clientDupServer!=null && clientDupServer.StarNum > 0 )
		{
			return true;
		}
		return false;
	}
	#endregion
}
