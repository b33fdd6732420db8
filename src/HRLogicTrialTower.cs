/*
 * Client-side state and server round trips for a layered tower mode: current, next and highest
 * layer, challenge, buy and reset counts, a running timed sweep, and a ranking list. Each Send
 * method stores the name of a notification to answer with and posts a JSON payload through
 * "SendPhpMessage". The matching Process...Back handler, registered in RegisterMessage, updates
 * the state when Result is 0 and forwards the ResultData to that stored name. While a sweep runs,
 * OnDeltaUpdate counts the remaining time down and advances layers, and at zero a cancel request
 * reports the reached layer. The init reply decides whether a sweep is still running or already
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;


public class HRLogicTrialTower : GTLogic
{
	//进入炼塔的方式（mEnterTrialTowerType的值）
	public enum TrialTowerType
	{
		/// <summary>
		/// Values match mEnterTrialTowerType, which is kept as an int: AssignEnterTrialTowerType()
		/// sets 0, AssignEnterTrialTowerType(true) sets 1 and AssignEnterTrialTowerType(false) sets
		/// 2.
		/// </summary>
		TTT_Current = 0,
		TTT_Next,
		TTT_Challenge,
	}
	private static HRLogicTrialTower mInstance;
	/// <summary>
	/// True while a sweep is counting down; set by a successful sweep reply or by
	/// JudgeSweepOrNotOver, and cleared when the countdown ends, by the cancel reply, by each init
	/// reply and by OnClearData.
	/// </summary>
	private bool mBoolSweepTimeFlag=false;
	/// <summary>
	/// Counts 30-step boundaries passed on a layer that is a multiple of 5, which needs two of them
	/// before it counts as cleared.
	/// </summary>
	private int m30STimes=0;		
	private int mSweepStartLayer=0;
	private int mEnterTrialTowerType=0;
	private PublicClass.LogicTrialTowerData mLogicTrialTowerData=new PublicClass.LogicTrialTowerData();
	/// <summary>
	/// Layer the player faces next; most paths set it to CurrentLayers + 1, and
	/// SendLogicChallengeVerifyRequestData looks up layer data by it.
	/// </summary>
	private int mTrialTowerNextLayers=0;
	private List<PublicClass.LogicClimpTowerData> mListLogicClimpTowerData=new List<PublicClass.LogicClimpTowerData>();
	private int challagelayers=0;
	private bool mFirstInstTrialTowerFlag=false;
	
	/// <summary>
	/// Created on first use through InstanceLogic and cached, so every caller shares one state.
	/// </summary>
	public static HRLogicTrialTower GetInstance()
	{
		if(mInstance==null)
		{
			mInstance=InstanceLogic<HRLogicTrialTower>();
		}
		
		return mInstance;
	}
	
	protected override void OnDeltaUpdate(int sec)
	{
		base.OnDeltaUpdate(sec);	
		
		// The sec argument is not passed on: each call moves the sweep countdown by exactly one.
		OnLocalDeltaUpdate();
	}
	
	private void OnLocalDeltaUpdate()
	{
		// The countdown is decremented before the checks below, so the zero and modulo tests see
		// the new value.
		if(mBoolSweepTimeFlag.Equals(true))
		{
			GetRemainSweepTimeReduceSelf();
			
			// At zero the sweep ends: one more layer is counted as cleared, and the cancel request
			// sends that CurrentLayers to the server.
			if(GetRemainSweepTime<1)
			{
				mBoolSweepTimeFlag=false;	
				m30STimes=0;
				GetTrialTowerNextLayersAddSelf();
				SendLogicCancelSweepRequestData("ReturnSceneCancelSweepRequestResult2");
				return;
			}		
			
			// A fifth layer needs two 30-step boundaries. Example with next layer 5 and remaining
			// 91: the drop to 90 sets the counter to 1, the drop to 60 sets it to 2, which clears
			// layer 5, makes 6 the next layer and resets the counter.
			if(GetTrialTowerNextLayers()%5==0)
			{
				if(GetRemainSweepTime%30==0)
				{
					m30STimes=m30STimes+1;//30s=1times
				}
				
				if(m30STimes>=2)
				{
					m30STimes=0;
					GetTrialTowerNextLayersAddSelf();
					NotificationCenter.DefaultCenter().PostNotification(this,"OnTrialTowerSweepChangeResult",0);
				}
			}
			else
			{
				// On any other layer each remaining value divisible by 30 clears one layer, e.g.
				// with next layer 3 the drop to 60 makes the next layer 4.
				if(GetRemainSweepTime%30==0)
				{
					GetTrialTowerNextLayersAddSelf();
					NotificationCenter.DefaultCenter().PostNotification(this,"OnTrialTowerSweepChangeResult",0);
				}
			}
		}
	}
	
	public void SetSweepStartLayer(int layer)
	{
		mSweepStartLayer=layer;
	}
	
	public int GetSweepStartLayer()
	{
		return mSweepStartLayer;	
	}	
	
	/// <summary>
	/// Next layer, challenge layers, the first-entry flag, the 30-step counter and the sweep start
	/// layer keep their values here.
	/// </summary>
	protected override void OnClearData()
	{
		base.OnClearData();
		mBoolSweepTimeFlag=false;
		GetChallageVictoryFlag=false;
		mEnterTrialTowerType=0;
		GetRemainSweepTime=0;
		mLogicTrialTowerData=new PublicClass.LogicTrialTowerData();
		mListLogicClimpTowerData.Clear();
	}
	
	protected override void OnRegesterNotification()
	{
		base.OnRegesterNotification();
		
		RegisterMessage();
	}
	
	/// <summary>
	/// Each name here matches a private handler below and the callback name that the related Send
	/// method puts into its MessageData.
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicGetInitTrialTowerDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicSweepRequestDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicGetInitClimpTowerRankingListDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicResetSweepRequestDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicChallageNextLayerRequestDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicBuyChallageTimesRequestDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicCancelSweepRequestDataBack");		
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicChallageResultRequestDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLogicChallengeVerifyRequestDataBack");
		//test
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle");
	}
	
	public bool GetChallageVictoryFlag
	{
		get;set;
	}
	
	/// <summary>
	/// Has to run before the init reply overwrites CurrentLayers, since it compares the server's
	/// layer with the stored one. Type 0 always gives false; types 1 and 2 give true only when the
	/// server layer is higher, e.g. stored 7 and server 8.
	/// </summary>
	private void CompareLastLayerWithCurrentLayer(int currentLayer)
	{		
		switch(mEnterTrialTowerType)
		{
		case 0://不扫荡的进入
			GetChallageVictoryFlag=false;
			break;
		case 1://是扫荡进入的
		case 2://不是扫荡进入的
			if(currentLayer>mLogicTrialTowerData.CurrentLayers)
			{
				GetChallageVictoryFlag=true;				
			}
			else
			{
				GetChallageVictoryFlag=false;				
			}
			break;
		default:
			GetChallageVictoryFlag=false;
			break;
		}		
	}
	
	public int GetEnterTrialTowerType()
	{
		return mEnterTrialTowerType;
	}
	
	public void AssignEnterTrialTowerType()
	{
		mEnterTrialTowerType=0;
	}
	
	public void AssignEnterTrialTowerType(bool flag)
	{
		if(flag)
		{
			mEnterTrialTowerType=1;
		}
		else
		{
			mEnterTrialTowerType=2;
		}
	}
	
	public int GetTrialTowerNextLayers()
	{
		return mTrialTowerNextLayers;
	}
	
	/// <summary>
	/// Rebuilds sweep progress from SweepEndTime minus SweepStartTime: walking from the layer after
	/// CurrentLayers up to SweepLayers, each layer adds 60 to a running total if it is a multiple
	/// of 5 and 30 otherwise, and the first layer whose total lies within that step of the
	/// difference becomes the next layer.
	/// </summary>
	public void CalculateCurrentLayersWhenAtSweep()
	{		
		if(mLogicTrialTowerData==null){return;}
		if(DebugLogSwitch.Equals(true))
		{
			Debug.LogError("SweepEndTime: "+mLogicTrialTowerData.SweepEndTime);		
			Debug.LogError("SweepStartTime: "+mLogicTrialTowerData.SweepStartTime);			
		}
		int s=0;
		int time=mLogicTrialTowerData.SweepEndTime-mLogicTrialTowerData.SweepStartTime;	
		for(int i=mLogicTrialTowerData.CurrentLayers+1;i<=mLogicTrialTowerData.SweepLayers;i++)
		{
			// Example: CurrentLayers 2, difference 70. Layer 3: |0-70| is not under 30, total 30.
			// Layer 4: |30-70| is not, total 60. Layer 5: |60-70| is under 60, so CurrentLayers
			// becomes 4 and the next layer 5. If no layer matches, both stay unchanged.
			if(i>0&&i%5==0)
			{
				if(System.Math.Abs(s-time)<60)
				{
					mLogicTrialTowerData.CurrentLayers=i-1;
					mTrialTowerNextLayers=i;
					break;
				}
				else
				{
					s=s+60;
				}
			}
			else
			{
				if(System.Math.Abs(s-time)<30)
				{
					mLogicTrialTowerData.CurrentLayers=i-1;
					mTrialTowerNextLayers=i;
					break;
				}
				else
				{
					s=s+30;
				}
			}
		}
	}
	
	public void SetChallageLayers(int layers)
	{
		challagelayers=layers;
	}
	
	public int GetChallageLayers()
	{
		return challagelayers;
	}
	
	public int GetTrialTowerCurrentLayers()
	{
		return mLogicTrialTowerData.CurrentLayers;
	}
	
	/// <summary>
	/// Counts one more layer as cleared and keeps next at CurrentLayers + 1; returns the new next
	/// layer.
	/// </summary>
	public int GetTrialTowerNextLayersAddSelf()
	{
		mLogicTrialTowerData.CurrentLayers=mLogicTrialTowerData.CurrentLayers+1;
		mTrialTowerNextLayers=mLogicTrialTowerData.CurrentLayers+1;
		if(DebugLogSwitch.Equals(true))
		{
			Debug.Log("通关的层数："+mLogicTrialTowerData.CurrentLayers);
			Debug.Log("下一层："+mTrialTowerNextLayers);
		}
		return mTrialTowerNextLayers;
	}
	
	/// <summary>
	/// Only recomputes the next layer from CurrentLayers, which itself is left unchanged.
	/// </summary>
	public void SetTrialTowerNextLayersAddSelf()
	{
		mTrialTowerNextLayers=mLogicTrialTowerData.CurrentLayers+1;
	}
	
	public int GetTrialTowerSweepLayers()
	{
		return mLogicTrialTowerData.SweepLayers;
	}
	
	/// <summary>
	/// Write-only; writes straight into the shared tower data object.
	/// </summary>
	public int SetTrialTowerSweepLayers
	{
		set{mLogicTrialTowerData.SweepLayers=value;}
	}
	
	public int GetRemainSweepTime
	{
		get;set;
	}
	
	/// <summary>
	/// Post-decrement: returns the value before one is subtracted.
	/// </summary>
	public int GetRemainSweepTimeReduceSelf()
	{
		return GetRemainSweepTime--;
	}
	
	public bool GetHaveResetSweepTimesFlag()
	{
		if(mLogicTrialTowerData.RemainResetTimes>0)			
		{
			return true;
		}
		return false;
	}
	
	public int GetResetSweepTimesNum()
	{
		return mLogicTrialTowerData.RemainResetTimes;	
	}
	
	/// <summary>
	/// Returns 0 when the role has reached openLevel and reset times remain, otherwise -1.
	/// </summary>
	public int GetHaveResetSweepTimes()
	{
		int openLevel=28;
		//1、等级
		PublicClass.LogicMainRoleData role=HRLogicRole.GetInstance().GetMainRoleData();
		if(role.Level<openLevel){return -1;}
		
		if(GetHaveResetSweepTimesFlag()){return 0;}
		return -1;
	}
	
	/// <summary>
	/// Posts the ATHLETICS main UI superscript notification; the reset reply calls it once the
	/// remaining reset count reaches zero or below.
	/// </summary>
	private void ProcessHaveResetSweepTimesPromptDataBack()
	{
		if(DebugLogSwitch.Equals(true)){Debug.LogError("试炼塔有重置次数");}
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript",PublicClass.MAINUISUPERSCRIPT.ATHLETICS);
	}
	
	public bool GetFirstInstTrialTowerFlag()
	{
		return mFirstInstTrialTowerFlag;
	}
	
	public void SetFirstInstTrialTowerFlag(bool flag)
	{
		mFirstInstTrialTowerFlag=flag;
	}	

	/// <summary>
	/// Returns a new object built from the stored data, whereas GetLogicTrialTowerData hands out
	/// the live object whose changes affect this logic.
	/// </summary>
	public PublicClass.LogicTrialTowerData GetLogicTrialTowerDataReadOnly()
	{
		return new PublicClass.LogicTrialTowerData(mLogicTrialTowerData);	
	}
	
	public PublicClass.LogicTrialTowerData GetLogicTrialTowerData()
	{
		return mLogicTrialTowerData;
	}

	private string mReturnInitTrialTowerDataFunction;
	/// <summary>
	/// Same as SendLogicGetInitTrialTowerData, but also raises the first-entry flag.
	/// </summary>
	public void SendLogicGetInitTrialTowerDataOnLoading(string returnFunction)
	{
		mFirstInstTrialTowerFlag=true;
		SendLogicGetInitTrialTowerData(returnFunction);
	}
	
	/// <summary>
	/// Only one return name is kept per request kind, so a second call before the reply also
	/// redirects the first reply.
	/// </summary>
	public void SendLogicGetInitTrialTowerData(string returnFunction)
	{
		mReturnInitTrialTowerDataFunction=returnFunction;		
		Dictionary<string,string> tempdic=new Dictionary<string, string>();
		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_INIT,"ProcessLogicGetInitTrialTowerDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);		
	}
	
	/// <summary>
	/// Reply keys: d highest, a current, b challenge times, c reset times, e buy times, f sweep
	/// start, i sweep end, g sweep time, h sweep layers.
	/// </summary>
	private void ProcessLogicGetInitTrialTowerDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;		
		if(data.Result==0)
		{
			Dictionary<string, string> dic=PublicFunction.DecodeJson(data.JsonData);
			mLogicTrialTowerData.HighestLayers=PublicFunction.GetIntFromDic(dic,"d");
			int currentLayer=PublicFunction.GetIntFromDic(dic,"a");
			// The victory flag is only recomputed when a highest layer exists; otherwise it keeps
			// its previous value.
			if(mLogicTrialTowerData.HighestLayers>0)
			{
				CompareLastLayerWithCurrentLayer(currentLayer);
			}
			if(DebugLogSwitch.Equals(true))
			{
				Debug.LogError("GetChallageVictoryFlag = "+GetChallageVictoryFlag);
			}
			mLogicTrialTowerData.CurrentLayers=currentLayer;
			mLogicTrialTowerData.ChallageTimes=PublicFunction.GetIntFromDic(dic,"b");
			mLogicTrialTowerData.RemainResetTimes=PublicFunction.GetIntFromDic(dic,"c");
			mLogicTrialTowerData.BuyTimes=PublicFunction.GetIntFromDic(dic,"e");
			mLogicTrialTowerData.SweepStartTime=PublicFunction.GetIntFromDic(dic,"f");
			mLogicTrialTowerData.SweepEndTime=PublicFunction.GetIntFromDic(dic,"i");
			
			mLogicTrialTowerData.SweepTime=PublicFunction.GetIntFromDic(dic,"g");
			mLogicTrialTowerData.SweepLayers=PublicFunction.GetIntFromDic(dic,"h");
			// Provisional remaining time; JudgeSweepOrNotOver replaces it while a sweep is still
			// running.
			GetRemainSweepTime=mLogicTrialTowerData.SweepTime;
			if(GetChallageVictoryFlag.Equals(true))
			{
				mTrialTowerNextLayers=mLogicTrialTowerData.CurrentLayers+1;
			}
			else
			{
				mTrialTowerNextLayers=mLogicTrialTowerData.CurrentLayers+1;
			}
			
			// The countdown stays off unless JudgeSweepOrNotOver finds a sweep in progress.
			mBoolSweepTimeFlag=false;			
			if(mLogicTrialTowerData!=null&&mLogicTrialTowerData.SweepLayers>0)
			{
				JudgeSweepOrNotOver();
			}
		}		
		// Posted whatever the Result, so the caller also sees failures.
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnInitTrialTowerDataFunction,data);
	}
	
	private string ReturnBuyChallageTimesFunction;
	
	public void SendLogicBuyChallageTimesRequestData(string returnFunction)
	{
		ReturnBuyChallageTimesFunction=returnFunction;
		Dictionary<string,string> tempdic=new Dictionary<string, string>();		
		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());				
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_BUY_CHGCOUNT,"ProcessLogicBuyChallageTimesRequestDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);		
	}
	
	private void ProcessLogicBuyChallageTimesRequestDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;		
		if(data.Result==0)
		{
			Dictionary<string, string> dic=PublicFunction.DecodeJson(data.JsonData);
			// The challenge count is set to 1 rather than read from the reply; only the buy count
			// comes from key a.
			mLogicTrialTowerData.ChallageTimes=1;						
			mLogicTrialTowerData.BuyTimes=PublicFunction.GetIntFromDic(dic,"a");
		}
		NotificationCenter.DefaultCenter().PostNotification(this,ReturnBuyChallageTimesFunction,data);
	}
	
	
	
	private string ReturnResetSweepRequestFunction;
	
	public void SendLogicResetSweepRequestData(string returnFunction)
	{
		ReturnResetSweepRequestFunction=returnFunction;
		Dictionary<string,string> tempdic=new Dictionary<string, string>();		
		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());				
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_RESET,"ProcessLogicResetSweepRequestDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);		
	}
	
	private void ProcessLogicResetSweepRequestDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;		
		if(data.Result==0)
		{
			Dictionary<string, string> dic=PublicFunction.DecodeJson(data.JsonData);	
			// A successful reset puts the player back before layer 1.
			mLogicTrialTowerData.CurrentLayers=0;
			mTrialTowerNextLayers=1;
			mLogicTrialTowerData.ChallageTimes=PublicFunction.GetIntFromDic(dic,"b");
			mLogicTrialTowerData.RemainResetTimes=PublicFunction.GetIntFromDic(dic,"c");
			if(mLogicTrialTowerData.RemainResetTimes<=0)
			{
				ProcessHaveResetSweepTimesPromptDataBack();
			}						
		}		
		NotificationCenter.DefaultCenter().PostNotification(this,ReturnResetSweepRequestFunction,data);
	}
	
	/// <summary>
	/// Sets no return name: ReturnSweepRequestFunction must be assigned before calling, since the
	/// reply is forwarded to it.
	/// </summary>
	public void SendLogicSweepRequestData(int sweepLayers)
	{
		Dictionary<string,string> tempdic=new Dictionary<string, string>();
		tempdic.Add("a",sweepLayers.ToString());			
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_MOPUP,"ProcessLogicSweepRequestDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);		
	}
	
	public string ReturnSweepRequestFunction
	{
		get;set;
	}	
	
	private void ProcessLogicSweepRequestDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;		
		if(data.Result==0)
		{
			Dictionary<string, string> dic=PublicFunction.DecodeJson(data.JsonData);
			// Key a is the sweep duration that OnLocalDeltaUpdate then counts down.
			GetRemainSweepTime=PublicFunction.GetIntFromDic(dic,"a");
			GetChallageVictoryFlag=false;
			mBoolSweepTimeFlag=true;
		}		
		NotificationCenter.DefaultCenter().PostNotification(this,ReturnSweepRequestFunction,data);
	}	
	
	/// <summary>
	/// Compares SweepEndTime minus SweepStartTime with SweepTime. When it reaches SweepTime, e.g.
	/// difference 300 and SweepTime 300, every sweep layer counts as cleared and the end is
	/// reported; otherwise, e.g. difference 100, progress is rebuilt and 200 remains to count down.
	/// </summary>
	private void JudgeSweepOrNotOver()
	{
		if((mLogicTrialTowerData.SweepEndTime-mLogicTrialTowerData.SweepStartTime)>=mLogicTrialTowerData.SweepTime)
		{//当前时间已经大于扫荡结束时间了，扫荡结束了
			HRLogicRole.GetInstance().SetSaveValueByKey("Sweep","SweepOver");
			mLogicTrialTowerData.CurrentLayers=mLogicTrialTowerData.SweepLayers;
			mTrialTowerNextLayers=mLogicTrialTowerData.SweepLayers+1;
			SendLogicCancelSweepRequestData("ReturnSceneCancelSweepRequestResult2");
		}
		else
		{//当前时间还没到扫荡结束时间，扫荡没有结束
			mBoolSweepTimeFlag=true;
			HRLogicRole.GetInstance().SetSaveValueByKey("Sweep","Sweeping");
			CalculateCurrentLayersWhenAtSweep();
			GetRemainSweepTime=mLogicTrialTowerData.SweepTime-(mLogicTrialTowerData.SweepEndTime-mLogicTrialTowerData.SweepStartTime);
		}
	}

	private string ReturnCancelSweepRequestFunction;
	
	/// <summary>
	/// Sends CurrentLayers as key a, so the layer counter must already hold the cleared layers when
	/// this is called.
	/// </summary>
	public void SendLogicCancelSweepRequestData(string returnFunction)
	{
		if(DebugLogSwitch.Equals(true))
		{
			Debug.LogError("Logic发送取消或结束扫荡请求");
		}		
		
		ReturnCancelSweepRequestFunction=returnFunction;
		Dictionary<string,string> tempdic=new Dictionary<string, string>();
		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
		tempdic.Add("a",mLogicTrialTowerData.CurrentLayers.ToString());			
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_UNMOPUP,"ProcessLogicCancelSweepRequestDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);		
	}
	
	/// <summary>
	/// Ends the sweep locally whatever the Result, so a failed request also stops the countdown.
	/// </summary>
	private void ProcessLogicCancelSweepRequestDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;		
		if(DebugLogSwitch.Equals(true))
		{
			Debug.LogError("Logic扫荡结束");
			Debug.LogError("通关的层数："+mLogicTrialTowerData.CurrentLayers);
			Debug.LogError("下一层："+mTrialTowerNextLayers);
		}	
		
		mBoolSweepTimeFlag=false;
		HRLogicRole.GetInstance().SetSaveValueByKey("Sweep","SweepOver");
		NotificationCenter.DefaultCenter().PostNotification(this,ReturnCancelSweepRequestFunction,data);
	}
	
	/// <summary>
	/// A new list holding the same element objects, so adding or removing items does not touch the
	/// stored list.
	/// </summary>
	public List<PublicClass.LogicClimpTowerData> GetListLogicClimpTowerData()
	{
		return new List<PublicClass.LogicClimpTowerData>(mListLogicClimpTowerData);
	}
	
	public int ClimpTowerRanking
	{
		get;set;
	}
	
	public int ClimpTowerRankingFlag
	{
		get;set;
	}
	
		
	private string mReturnInitClimpTowerRankingListDataFunction;
	
	public void SendLogicGetInitClimpTowerRankingListData(string returnFunction)
	{
		mReturnInitClimpTowerRankingListDataFunction=returnFunction;
		Dictionary<string,string> tempdic=new Dictionary<string, string>();
		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_RANK,"ProcessLogicGetInitClimpTowerRankingListDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);
	}
	
	/// <summary>
	/// Top-level keys: a ranking, b ranking flag, c entries. The list is cleared only when c is
	/// present, so a reply without it leaves the previous entries.
	/// </summary>
	private void ProcessLogicGetInitClimpTowerRankingListDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;
		if(data.Result==0)
		{
			Dictionary<string, Dictionary<string,Dictionary<string,string>>> allDic=new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			PublicFunction.DecodeJson(data.JsonData,out allDic);
			ClimpTowerRanking=PublicFunction.GetIntFromDic(allDic,"a");
			ClimpTowerRankingFlag=PublicFunction.GetIntFromDic(allDic,"b");

			Dictionary<string, Dictionary<string,string>> dic=PublicFunction.GetDicFromDic(allDic,"c");
			if(dic!=null)
			{
				mListLogicClimpTowerData.Clear();
				foreach(Dictionary<string,string>dicValue in dic.Values)
				{
					PublicClass.LogicClimpTowerData tempData=new PublicClass.LogicClimpTowerData();
					tempData.RoleId=PublicFunction.GetLongFromDic(dicValue,"a");
					tempData.Floor=PublicFunction.GetIntFromDic(dicValue,"b");
					tempData.Level=PublicFunction.GetIntFromDic(dicValue,"c");
					tempData.Name=PublicFunction.GetStringFromDic(dicValue,"d");
					tempData.Fashion=PublicFunction.GetIntFromDic(dicValue,"e");
					tempData.Ranking=PublicFunction.GetIntFromDic(dicValue,"f");
					tempData.Sex=(PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(dicValue,"g");
					tempData.MGStars=PublicFunction.GetIntFromDic(dicValue,"h");
					tempData.ArmyName=PublicFunction.GetStringFromDic(dicValue,"i");
					mListLogicClimpTowerData.Add(tempData);
				}				
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnInitClimpTowerRankingListDataFunction,data);
	}
	
	private string ReturnChallengeVerifyRequestFunction;
	
	public void SendLogicChallengeVerifyRequestData(string returnFunction)
	{
		ReturnChallengeVerifyRequestFunction=returnFunction;
		Dictionary<string,string> tempdic=new Dictionary<string, string>();		

		tempdic.Add("rd",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
		// Layer data is looked up by the next layer; when none exists the payload carries only the
		// role id.
		PublicClass.XmlTrialTowerData trialTowerData=HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(mTrialTowerNextLayers);
		if(trialTowerData!=null)
		{
			tempdic.Add("a",trialTowerData.TrialTowerId.ToString());
		}
		
		string tempdata=PublicFunction.TransToJson(tempdic);	
		MessageData messageData=new MessageData(SERVERMESSAGE.G_TRIALTOWER_CHECK,"ProcessLogicChallengeVerifyRequestDataBack",tempdata);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messageData);
	}
	
	private void ProcessLogicChallengeVerifyRequestDataBack(Notification ev)
	{
		ResultData data=(ResultData)ev.data;				
		NotificationCenter.DefaultCenter().PostNotification(this,ReturnChallengeVerifyRequestFunction,data);
	}

	
	
	//测试:
	private void ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle(Notification ev)
	{
		PublicClass.XmlTrialTowerData tempData=new PublicClass.XmlTrialTowerData();
		// Starts a Testtower combat for the next uncleared layer with its boss name and id,
		// showing the waiting scene around the setup.
		if(TryGetTrialTowerDataByLayer(HRLogicTrialTower.GetInstance().GetTrialTowerNextLayers(),out tempData).Equals(true))//当前的未通的层数
		{
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			HRLogicCombat.GetInstance().SetmCopyName(tempData.BossName);
			List<int> tempList=new List<int>();
			tempList.Add(tempData.TrialTowerId);
			HRLogicCombat.GetInstance().SetCombatInitialBattle(tempData.TrialTowerId,tempList,PublicClass.COMBATTYPE.Testtower);
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		}
		else
		{
			Debug.LogError("XmlTrialTowerData is null");
		}
	}
	
	private bool TryGetTrialTowerDataByLayer(int layer,out PublicClass.XmlTrialTowerData data)
	{
		// The out value is null when the layer has no data, and the method then returns false.
		data=HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(layer);
		if(data!=null)
		{
			return true;
		}
		return false;
	}	
}
