/*
 * Decides whether a guide event from the guide data table may be shown and, when it may, opens or
 * reuses one guide panel scene and hands it the event's data. ShowNoviceGuide runs a chain of
 * gates: server connection, the global switch and override event, a per-object record of events
 * already shown or skipped, whether the panel is visible, and then level and group conditions
 * asked of other logic singletons. The OpenLevel and LevelIndex of the last shown event are kept,
 * so later calls can only continue that level's group in index order. ShowNewSystemNoviceGuide
 * tries a fixed list of events and stops at the first one shown. Closing hides the panel and, two
 * frames later, posts a notification asking the main UI for the next guide.
 */
using ZalveFen;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HRLogicNoviceGuide : GTLogic
{
	//引导事件id
	public enum NOVICEGUIDETYPE
	{
		AN_ZHUANG_BAO_WU = 1062,
	}
	/// <summary>
	/// Created lazily by GetInstance through GTLogic.InstanceLogic and shared by every caller.
	/// </summary>
	protected static HRLogicNoviceGuide mInstance;
	/// <summary>
	/// The one guide panel scene; null until a guide is first shown and again after OnClearData.
	/// HaveNoviceGuide and GetCurrentEventId both key off it.
	/// </summary>
	private HRSceneNoviceGuide mSceneNoviceGuide;
	/// <summary>
	/// Set when a guide is displayed and zeroed by CloseNoviceGuide; reported only while the panel
	/// object exists.
	/// </summary>
	private int mCurrentEventId = 0;
	/// <summary>
	/// OpenLevel and LevelIndex of the last displayed event. With 5 and 1 stored, an event with
	/// OpenLevel 5 passes the chaining check only if its LevelIndex is 2.
	/// </summary>
	public int mCurrentPlayLevel = 0;
	public int mCurrentPlayLevelIndex = 0;
	/// <summary>
	/// When nonzero, this lets every event past the off switch and the passed-level skip, and
	/// forces a match for this one event id.
	/// </summary>
	public int mAllowOpenEventId = 0;
	/// <summary>
	/// In the code shown here, only SetSwitchNoviceGuideByTestMode changes this, and only to false.
	/// </summary>
	public bool mSwitchNoviceGuide = true;
	/// <summary>
	/// Keys are event ids that were displayed or skipped because the player's level had passed
	/// them; any key here is refused from then on. OnClearData does not empty it. Values are always
	/// true and only the keys are read.
	/// </summary>
	private Dictionary<int, bool> mDicNoviceGuide = new Dictionary<int, bool>();

	public static HRLogicNoviceGuide GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = GTLogic.InstanceLogic<HRLogicNoviceGuide>();
		}

		return mInstance;
	}

	protected override void OnClearData()
	{
		base.OnClearData();

		// Dropping the reference makes HaveNoviceGuide false and makes the next displayed guide
		// create a new scene. The shown-event record and the chaining level and index are kept.
		mSceneNoviceGuide = null;
	}

	protected override void OnRegesterNotification()
	{
		base.OnRegesterNotification();
	}

	public bool GetSwitchNoviceGuide() { return this.mSwitchNoviceGuide; }
	/// <summary>
	/// Only turns the guide off; passing false leaves the switch unchanged.
	/// </summary>
	public void SetSwitchNoviceGuideByTestMode(bool testMode)
	{
		if (testMode)
		{
			mSwitchNoviceGuide = false;
		}
	}

	/// <summary>
	/// 判断是否存在新手引导
	/// </summary>
	/// <returns></returns>
	public bool HaveNoviceGuide()
	{
		// Tests only that the scene object exists; a hidden panel still counts.
		if (mSceneNoviceGuide == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 获取当前的EventId
	/// </summary>
	/// <returns></returns>
	public int GetCurrentEventId()
	{
		if (this.mSceneNoviceGuide != null)
		{
			return mCurrentEventId;
		}
		return 0;
	}

	/// <summary>
	/// 新系统开启引导
	/// </summary>
	public bool ShowNewSystemNoviceGuide()
	{
		// Order is priority. Each call uses display = true, so the first event accepted opens and
		// the rest are not tried, and at most one guide opens per call. Refused events can still
		// be recorded as skipped by the passed-level rule inside ShowNoviceGuide.
		bool ifShow = false; ;
		//1.每日副本
		ifShow = ShowNoviceGuide(1001);
		//2.boss战
		if (!ifShow)
			ifShow = ShowNoviceGuide(1011);
		//3.竞技场
		if (!ifShow)
			ifShow = ShowNoviceGuide(1022);
		//4.交易
		if (!ifShow)
			ifShow = ShowNoviceGuide(1048);
		//5.充值
		if (!ifShow)
			ifShow = ShowNoviceGuide(1058);
		//6.武将升品
		if (!ifShow)
			ifShow = ShowNoviceGuide(1067);
		//7.阵图系统
		if (!ifShow)
			ifShow = ShowNoviceGuide(1072);
		if (!ifShow)
			ifShow = ShowNoviceGuide(1080);
		//矿区系统
		if (!ifShow)
			ifShow = ShowNoviceGuide(1084);
		//神技系统
		if (!ifShow)
			ifShow = ShowNoviceGuide(1088);
		//公会系统
		if (!ifShow)
			ifShow = ShowNoviceGuide(1092);
		//每日副本被打开后弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1096);
		//军团战引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1097);
		//活动副本额外开启后，弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1101);
		//装备被打开弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1102);
		//军团活动被打开弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1103);
		//活动被打开后弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1104);
		//世界boss打开后弹出引导
		if (!ifShow)
			ifShow = ShowNoviceGuide(1108);
		//返回是否有新系统开启
		return ifShow;
	}

	/// <summary>
	/// 设置新手引导
	/// </summary>
	/// <param name="eventId"></param>
	/// <param name="tran"></param>
	/// <param name="scale"></param>
	/// <param name="allowRepeat"></param>
	/// <returns></returns>
	public bool ShowNoviceGuide(int eventId, Transform tran = null, Vector2 scale = new Vector2(), bool allowRepeat = false, bool display = true)
	{
		// 如果是单机模式 不显示新手引导
		if (!HRServerManager.GetInstance().GetConnectServerState())
		{
			// Returns true when the event passes every gate; with display false it only tests this
			// and changes nothing. This first gate refuses every event while not connected to the
			// server.
			return false;
		}
		// The switch being off blocks all events unless an override id is set; any nonzero
		// override lets every event through this particular check.
		if (mSwitchNoviceGuide == false && this.mAllowOpenEventId == 0)
		{
			return false;
		}
		// Each event id is shown at most once, including ids recorded as skipped.
		if (mDicNoviceGuide.ContainsKey(eventId))
		{
			return false;
		}

		// Without allowRepeat, a visible panel blocks a new guide. With allowRepeat the loaded
		// panel is refilled with the new event below.
		if (!allowRepeat)
		{
			if (this.mSceneNoviceGuide != null)
			{
				if (this.mSceneNoviceGuide.GetUIEnabel())
				{
					return false;
				}
			}
		}

		// No data for the id ends in false at the bottom.
		PublicClass.NoviceGuideData data = HRXmlNoviceGuide.GetInstance().GetNoviceGuideDataByEventId(eventId);

		if (data != null)
		{
			bool found = false;
			int level = HRLogicRole.GetInstance().GetMainRoleData().Level;
			// Start level is read only in the default group case below.
			int roleLevel = HRLogicRole.GetInstance().GetRoleStartLevel();
			bool jugde = false;
			// A level-gated event the player has already outgrown is recorded and refused for
			// good. For example, OpenLevel 5 at level 7 is never shown later, unless an override
			// id is set.
			if (data.OpenLevel > 0 && data.OpenLevel < level && this.mAllowOpenEventId == 0)
			{
				if (mDicNoviceGuide.ContainsKey(eventId) == false)
				{
					mDicNoviceGuide.Add(eventId, true);
				}
				return false;
			}

			// NoviceGuideGroup.xml 配的同一组事件并且配好了执行顺序
			if (data.OpenLevel == mCurrentPlayLevel && data.LevelIndex == mCurrentPlayLevelIndex + 1)
			{
				found = true;
			}
			else if (data.OpenLevel == mCurrentPlayLevel && data.LevelIndex != mCurrentPlayLevelIndex + 1)
			{
				found = false;
			}
			else if (mCurrentPlayLevel != 0 && data.OpenLevel != mCurrentPlayLevel && data.LevelIndex > 1)
			{
				found = false;
			}
			else if (data.OpenLevel == mCurrentPlayLevel && data.LevelIndex == mCurrentPlayLevelIndex)
			{
				found = false;
			}
			else if (data.OpenLevel < 0)
			{
				if (data.OpenLevel == -1)
				{
					// -1 needs JudgeMap80002Finish true. Then group 3 needs
					// MilitaryGeneralLvBig1Type true, group 4 needs JudgeMap80003Finish false, and
					// other groups do not match.
					bool mapOver = HRLogicDuplicate.GetInstance().JudgeMap80002Finish();
					if (mapOver == true)
					{
						switch (data.GroupType)
						{
							case 3:
								jugde = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().MilitaryGeneralLvBig1Type();
								if (jugde == true)
								{
									found = true;
								}
								break;
							case 4:
								jugde = HRLogicDuplicate.GetInstance().JudgeMap80003Finish();
								if (jugde == false)
								{
									found = true;
								}
								break;
							default:
								break;
						}
					}
				}
				else if (data.OpenLevel == -2)
				{
					//这里是金鹰锦雉引导
					int boxRewardstate = HRLogicDuplicate.GetInstance().GetBoxStateByDuplicateId(87000, HRLogicDuplicate.OPENBOXTYPE.WOODBOX);
					// Steps are chosen by LevelIndex. Indexes up to 2 need box state 1 for
					// duplicate 87000. Index 3 needs box state 2, the current duplicate 87000 and
					// no stars in 87001. Index 4 needs 87000 finished and no stars in 87001.
					if (data.LevelIndex <= 2 && boxRewardstate == 1)
					{
						found = true;
					}
					else if (data.LevelIndex == 3 && boxRewardstate == 2)
					{
						int curId = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();
						int curStarNum = HRLogicDuplicate.GetInstance().GetDuplicateCurrentGetStarNum(87001);
						if (curId == 87000 && curStarNum == 0)
						{
							found = true;
						}
					}
					else if (data.LevelIndex == 4 && HRLogicDuplicate.GetInstance().JudgeDuplicateFinish(87000) && HRLogicDuplicate.GetInstance().GetDuplicateCurrentGetStarNum(87001) == 0)
					{
						found = true;
					}
				}
				else if (data.OpenLevel == -3)
				{
					// -3 matches only while JudgeMap80014Finish is false.
					bool mapOver = HRLogicDuplicate.GetInstance().JudgeMap80014Finish();
					if (mapOver == false)
					{
						found = true;
					}
				}
			}
			else
			{
				// Positive levels match only exactly at the current level, then GroupType adds a
				// condition. Higher levels never match here.
				if (data.OpenLevel > 0 && data.OpenLevel == level)
				{
					switch (data.GroupType)
					{
						// 人物达到5级 武将集齐2个以上
						case 1:
							jugde = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().MilitaryGeneralHave2BattleType();
							if (jugde == true)
							{
								found = true;
							}
							break;
						// 4-1通关以后的引导
						case 2:
							jugde = HRLogicDuplicate.GetInstance().JudgeMap80002Finish();
							if (jugde == false)
							{
								found = true;
							}
							break;
						// 14级副本通关以后的引导
						case 26:
							jugde = HRLogicDuplicate.GetInstance().JudgeMap80004Finish();
							if (jugde == false)
							{
								found = true;
							}
							break;
						// 军团引导
						case 5:
							jugde = HRLogicGiftPack.GetInstance().GetRankGiftBol();
							if (jugde == true)
							{
								found = true;
							}
							break;
						// 商城引导
						case 6:
							jugde = HRLogicShop.GetInstance().GetShopGuideStatus();
							if(jugde == true)
							{
								found = true;
							}
							break;
						// 武将集齐3个以上
						case 7:
							jugde = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().MilitaryGeneralHave3BattleType();
							if (jugde == true)
							{
								found = true;
							}
							break;
						// 武将有三星武将
						case 8:
							jugde = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().MilitaryGeneral3BattleStrengthenType();
							if (jugde == true)
							{
								// Event 1039 also requires 1038 to be in the record, meaning 1038
								// was shown or skipped earlier.
								if (eventId == 1039)
								{
									if (mDicNoviceGuide.ContainsKey(1038))
									{
										found = true;
									}
								}
								else
								{
									found = true;
								}
							}
							break;
						// 8-1通关以后的引导
						case 9:
							jugde = HRLogicDuplicate.GetInstance().JudgeMap80005Finish();
							if (jugde == false)
							{
								found = true;
							}
							break;
						default:
							// Other groups match unless the player is still at the role's start
							// level.
							if (level != roleLevel)
							{
								found = true;
							}
							break;
					}
				}
			}

			// The override forces a match for its own id, but only after the earlier gates
			// (record, visible panel, data found) have passed.
			if (mAllowOpenEventId > 0 && eventId == mAllowOpenEventId)
			{
				found = true;
			}

			if (found)
			{
				// With display false, a match returns true without storing anything or recording
				// the id.
				if (display == true)
				{
					this.mCurrentEventId = eventId;
					// Stored so that the chaining checks above accept only this group's next
					// index.
					mCurrentPlayLevel = data.OpenLevel;
					mCurrentPlayLevelIndex = data.LevelIndex;

					if (mDicNoviceGuide.ContainsKey(eventId) == false)
					{
						mDicNoviceGuide.Add(eventId, true);
					}

					LogManager.Log(this, string.Format("StartNoviceGuide="));

					// A loaded panel is refilled and restarted from its first step. Otherwise a
					// new scene is requested, and its own OnInitSceneData calls InitData once its
					// UI exists, so only SetData is needed here.
					if (this.mSceneNoviceGuide != null && this.mSceneNoviceGuide.GetLoadOverFlag())
					{
						this.mSceneNoviceGuide.SetData(data, tran, scale);
						this.mSceneNoviceGuide.InitData(false);
					}
					else
					{
						mSceneNoviceGuide = (HRSceneNoviceGuide)GTSceneManager.GetInstance().ShowScene(typeof(HRSceneNoviceGuide), PANELTYPE.PanelNetwork);
						if (mSceneNoviceGuide != null)
						{
							mSceneNoviceGuide.SetData(data, tran, scale);
						}
					}
				}
				// True is returned even if ShowScene gave back null.
				return true;
			}
		}
		return false;
	}

	public bool CloseNoviceGuide()
	{
		return this.CloseNoviceGuide(true);
	}

	public bool CloseNoviceGuide(bool refreshNovice)
	{
		// Cleared even when no panel exists.
		mCurrentEventId = 0;

		if (mSceneNoviceGuide != null)
		{
			if (mSceneNoviceGuide != null)
			{
				// Hides the panel but keeps the reference, so GetUIEnabel turns false and new
				// guides are no longer blocked. The next display reuses this scene through the
				// load-flag branch.
				mSceneNoviceGuide.SetUIEnable(false);
			}
			if (refreshNovice == true)
			{
				// The notification is posted only when refreshNovice is true; the parameterless
				// overload passes true.
				this.StartCoroutine(this.DelayBroastMainUINoviceGuide());
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 延迟2frame广播开始显示新系统引导
	/// </summary>
	/// <returns></returns>
	private IEnumerator DelayBroastMainUINoviceGuide()
	{
		// Each yield of a plain value resumes on the next frame, so listeners run two frames after
		// the panel is hidden. RefreshNoviceGuide posts the same notification at once.
		yield return 1;
		yield return 1;
		NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");
	}

	public void RefreshNoviceGuide()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");
	}
}
