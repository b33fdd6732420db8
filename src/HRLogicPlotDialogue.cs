/*
 * Plays a plot dialogue at most once for each key, where the key is built from the plot id and the
 * trigger event type. The key is recorded, the matching PlotData is loaded from HRXmlPlotDialogue,
 * and HRScenePlotDialogue is opened with that data and the return function name. A single lazily
 * created instance holds the played-key record and the currently open dialogue scene.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;
using LitJson;
using PublicClass;
using ProtoBuf;

/// <summary>
/// 剧情对白逻辑
/// </summary>
public class HRLogicPlotDialogue : GTLogic
{
    /// <summary>
    /// Created on the first GetInstance call and reused after that.
    /// </summary>
    protected static HRLogicPlotDialogue mInstance;
    private HRScenePlotDialogue mScenePlotDialogue;

    /// <summary>
    /// The keys are combined plot ids and the value is always true, so only presence is checked.
    /// The field is private and no code here removes entries, so a key stays blocked for the life
    /// of the instance.
    /// </summary>
    private Dictionary<int, bool> mDicPlayPlotDialogue = new Dictionary<int, bool>();

    /// <summary>
    /// 获取单件模式
    /// </summary>
    /// <returns>Singleton Mode</returns>
    public static HRLogicPlotDialogue GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicPlotDialogue>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
    }

    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
    }

    /// <summary>
    /// 剧情对白播放
    /// </summary>
    /// <param name="id">剧情Id</param>
    /// <param name="eventType">剧情触发事件类型</param>
    /// <param name="returnFunction">返回接口</param>
    public bool PlayPlotDialogue(int id, PLOTDIALOGUEEVENTTYPE eventType, string returnFunction)
    {
        // 如果之前HRScenePlotDialogue对象已经播放过，则调用显示接口时对象直接销毁
        // 因为HRScenePlotDialogue对象是单件模式，所以此处销毁场景不会造成播放卡死现象
        if (mScenePlotDialogue != null)
        {
            // This runs before the duplicate check, so a call that is later rejected as already
            // played still closes the dialogue that is open.
            GTSceneManager.GetInstance().DestoryScene(mScenePlotDialogue);
        }

        int plotId = id;

        // 播放剧情需要有事件类型和ID构成，列表里的数据格式为（10*Id+EventType）
        // 且战斗阶段剧情ID为（6桁的数字）需要转换
        if (eventType == PLOTDIALOGUEEVENTTYPE.EventTypeNone)
        {
            plotId = id;
        }
        else
        {
            int iType = (int)eventType;
            if (eventType == PLOTDIALOGUEEVENTTYPE.CombatMonsterStart || 
                eventType == PLOTDIALOGUEEVENTTYPE.CombatMonsterEnd || 
                eventType == PLOTDIALOGUEEVENTTYPE.CombatCallNPC)
            {
                // For combat events 10000 is added before the shift. If id were 5 and iType were
                // 2, this gives 10 * 10005 + 2 = 100052, while the branch below gives 10 * 5 + 2 =
                // 52.
                plotId = 10 * (10000 + id) + iType;
            }
            else
            {
                plotId = 10 * id + iType;
            }
        }

        // 剧情播放记录情况，true为已播放，false为未播放
        if (mDicPlayPlotDialogue.ContainsKey(plotId))
        {
            return false;
        }
        else
        {
            // The key is recorded before the data lookup. A plot with no data, or whose scene
            // fails to open, still counts as played and is not retried.
            mDicPlayPlotDialogue.Add(plotId, true);
        }

        PlotData plotData = HRXmlPlotDialogue.GetInstance().GetPlotDataByPlotId(plotId);

        if (plotData != null && plotData.ListPlotDialogueData.Count > 0)
        {
            mScenePlotDialogue = (HRScenePlotDialogue)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePlotDialogue), PANELTYPE.PanelBoxNoEffect);
            if (mScenePlotDialogue != null)
            {
                mScenePlotDialogue.SetPlotData(plotData, returnFunction);
                // This is the only path that returns true. Every other path returns false.
                return true;
            }
        }
        else
        {
            // 没有这段剧情数据
        }

        return false;
    }
}
