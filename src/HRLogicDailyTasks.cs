/*
 * Keeps the player's daily-task list, activity points and three box-claim states by merging the
 * task definitions from HRXmlDailyTasks with the progress the server returns. SendInitDailyTasks
 * and SendTaskGift send a request through the SendPhpMessage notification and name a private
 * handler for the reply. Each handler then reposts the raw ResultData under the notification name
 * the caller passed in. The box getters and SetBoxState index mBtnType, which only a successful
 * init reply fills, so that reply has to arrive first.
 */
using System;
using System.Collections.Generic;
using ZalveFen;

public class HRLogicDailyTasks : GTLogic
{
    static HRLogicDailyTasks mInstance;
	/// <summary>
	/// Keyed by DailyTasksId and rebuilt from the XML definitions on each successful init reply,
	/// with the server's target and progress written into the stored entries.
	/// </summary>
	protected Dictionary<int ,PublicClass.DailyTasks > mDicDaliyTask = new Dictionary<int ,PublicClass.DailyTasks >();

	protected List<PublicClass.DailyTasks > mDdsk = new List<PublicClass.DailyTasks >();
	
	/// <summary>
	/// Index 0 is a placeholder so that OPENDASK values 1 to 3 index the list directly; for
	/// example, SLIVERBOX reads element 2.
	/// </summary>
	private List<int> mBtnType = new List<int>();
	
	private int mBtnType1;
	private int mBtnType2;
	private int mBtnType3;
	
	private int mGottaPoints;
	
	private string mInitDailyTasksFunction;
	
	private string mTaskGiftFunction;
	
	public enum OPENDASK
	{
		WOODBOX = 1,
		SLIVERBOX = 2,
		GOLDBOX = 3,
	}

	private int mDailytaskBol = -1; //0表示要push -1表示不push

	public HRLogicDailyTasks()
	{
		DebugLogSwitch = true;
		RegisterMessage();
	}

    public static HRLogicDailyTasks GetInstance()
    {
        if (mInstance ==null)
        {
            mInstance = InstanceLogic<HRLogicDailyTasks>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
		if(DebugLogSwitch == true)
		{
			
		}
	}
	
	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessInitDailyTasksFunction" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessTaskGiftFunction" );
	}
	
	public int GetDailytaskBol()
	{
		return mDailytaskBol;
	}
	
	public int GetBtnType1()
	{
		return mBtnType1;	
	}
	
	public int GetBtnType2()
	{
		return mBtnType2;	
	}
	
	public int GetBtnType3()
	{
		return mBtnType3;	
	}
	
	public int GetGottaPoints()
	{
		return mGottaPoints;	
	}
	
	/// <summary>
	/// Returns unfinished tasks first and then those whose progress equals the target, each group
	/// in dictionary order. For example, A 1/3, B 2/2 and C 0/5 give A, C, B. Progress past the
	/// target also counts as unfinished.
	/// </summary>
	public List<PublicClass.DailyTasks > GetDask()
	{
		List<PublicClass.DailyTasks> listtemp = new List<PublicClass.DailyTasks>();
		foreach(PublicClass.DailyTasks dask in mDicDaliyTask.Values)
		{
			if(dask.TaskNum != dask.TaskProgress)
			{
				listtemp.Add(dask);
			}
		}
		foreach(PublicClass.DailyTasks dask in mDicDaliyTask.Values)
		{
			if(dask.TaskNum == dask.TaskProgress)
			{
				listtemp.Add(dask);
			}
		}
		
		return new List<PublicClass.DailyTasks> (listtemp);
	}
	
	public void SendInitDailyTasks(string returnFunction)
	{
		// Only one return name is kept, so if a second request is sent before the first reply,
		// both replies go to the second caller.
		mInitDailyTasksFunction = returnFunction;
		
		Dictionary<string, string> fieldValues = new Dictionary<string, string>();
		
		string RoleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
		
		fieldValues.Add("a", RoleId);

		
		string json = PublicFunction.TransToJson(fieldValues);
		
		MessageData messageData = new MessageData(SERVERMESSAGE.G_DAILYTASKS_LIST,"ProcessInitDailyTasksFunction", json,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
		
	}
	
	
	private void ProcessInitDailyTasksFunction(Notification ev)
	{
		ResultData servers = (ResultData)ev.data;
	
		if (servers.Result == 0)
	    {
			Dictionary<string, string> jieson = PublicFunction.DecodeJson(servers.JsonData);
			//当前已完成的任务
			string Task = PublicFunction.GetStringFromDic(jieson,"a");
			// Entries are separated by '_', each as "id-target-progress", e.g. "5-3-1" gives task
			// 5 target 3 progress 1. An entry with fewer than three parts, including an empty
			// string, is skipped.
			string[] TaskList = Task.Split('_');
			// Clearing first is needed because Dictionary.Add throws on an existing key; duplicate
			// ids in the XML list would also throw.
			mDicDaliyTask.Clear();
			mBtnType.Clear();
			
			//任务XML
			List<PublicClass.DailyTasks > task = HRXmlDailyTasks.GetInstance().GetDaliyTask();
			//放入字典
			for(int i = 0;i < task.Count;i++)
			{
				mDicDaliyTask.Add(task[i].DailyTasksId,task[i]);
			}
			
			//初始化已完成的任务
			foreach(string one in TaskList)
			{
				if(one.Split('-').Length < 3) continue;
				int taskid = 0;
				// A part that fails to parse stays 0, and server ids with no XML definition are
				// dropped at the ContainsKey check.
				int.TryParse(one.Split('-')[0],out taskid);
				int number = 0;
				int.TryParse(one.Split('-')[1],out number);
				int numtask = 0;
				int.TryParse(one.Split('-')[2],out numtask);
				
				PublicClass.DailyTasks tasktemp = new PublicClass.DailyTasks();
				
				tasktemp.DailyTasksId = taskid;
				tasktemp.TaskProgress = numtask;
				tasktemp.TaskNum = number;

				if( mDicDaliyTask.ContainsKey(tasktemp.DailyTasksId))
				{
					mDicDaliyTask[tasktemp.DailyTasksId].TaskProgress = tasktemp.TaskProgress;
					mDicDaliyTask[tasktemp.DailyTasksId].TaskNum = tasktemp.TaskNum;
				}
			}
			//状态
			mBtnType1 = PublicFunction.GetIntFromDic(jieson,"c");
			mBtnType2 = PublicFunction.GetIntFromDic(jieson,"d");
			mBtnType3 = PublicFunction.GetIntFromDic(jieson,"e");
			// The leading 0 keeps the three box states at indexes 1 to 3.
			mBtnType.Add(0);
			mBtnType.Add(mBtnType1);
			mBtnType.Add(mBtnType2);
			mBtnType.Add(mBtnType3);
			//活跃度
			mGottaPoints = PublicFunction.GetIntFromDic(jieson,"f");

			// Above level 30 the flag is 0 while points are below 100 (level 35 with 80 points
			// gives 0). At 100 points or more, or at level 30 and below, it is -1. The DAYTASKS
			// superscript notification is posted in both branches.
			if(HRLogicRole.GetInstance().GetMainRoleData().Level > 30)
			{			
				if(mGottaPoints >= 100)
				{
					mDailytaskBol = -1;
				}
				else
				{
					mDailytaskBol = 0;
				}
				//发信息
				PublicClass.MAINUISUPERSCRIPT type = PublicClass.MAINUISUPERSCRIPT.DAYTASKS;
				NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript",type);
			}
			else
			{
				mDailytaskBol = -1;
				
				PublicClass.MAINUISUPERSCRIPT type = PublicClass.MAINUISUPERSCRIPT.DAYTASKS;
				NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript",type);
			}
		}
		// Posted whether or not Result is 0, so the caller must check Result; on failure the
		// previous task data stays as it was.
		NotificationCenter.DefaultCenter().PostNotification(this, mInitDailyTasksFunction, servers);
		
		
	}
	
	public void SendTaskGift(string returnFunction,int Task)
	{
		mTaskGiftFunction = returnFunction;
		
		Dictionary<string, string> fieldValues = new Dictionary<string, string>();
		
		fieldValues.Add("a", Task.ToString());
		
		string json = PublicFunction.TransToJson(fieldValues);
		
		MessageData messageData = new MessageData(SERVERMESSAGE.G_DAILYTASKS_GIFT,"ProcessTaskGiftFunction", json,false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	
	private void ProcessTaskGiftFunction(Notification ev)
	{
		ResultData servers = (ResultData)ev.data;
	
		if (servers.Result == 0)
	    {
			
		}
		// Local state is not changed; the reply goes on unchanged to the name given to
		// SendTaskGift.
		NotificationCenter.DefaultCenter().PostNotification(this, mTaskGiftFunction, servers);
	}
	
	public int GetIntegration()
	{
		return mIntegration;
	}
	
	public void SetIntegration(int interntion)
	{
		mIntegration = interntion;
	}
	
	private int mIntegration;
	
	public  void SetBoxState(OPENDASK data)
	{
		int BoxType = (int)data;
		// Marks the box as claimed (1); this throws if no init reply has filled mBtnType yet.
		mBtnType[BoxType] = 1;
	}
	
	private OPENDASK mCurrentOpenBoxType;
	
	public void SetCurrentOpenBoxType(OPENDASK type)
	{
		mCurrentOpenBoxType = type;
	}
	
	public OPENDASK GetCurrentOpenBoxType()
	{
		return mCurrentOpenBoxType;
	}
	
	/// <summary>
	/// A stored 0 gives 0 and a 1 gives 1, while any other value from the server gives 2. A type
	/// outside 1 to 3 gives -1 without reading the list.
	/// </summary>
	public int GetBoxStateByDask(OPENDASK boxType)
	{
		int type = (int)boxType;
		
		if(type >= 1 && type <= 3)//1表示木宝箱
		{
			if(mBtnType[type] == 0)//0未领取 1已领取
			{
				return 0;
			}
			else if(mBtnType[type] == 1)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}
		else
		{
			return -1;
		}
	}
	
}
