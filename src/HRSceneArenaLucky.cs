/*
 * Fills the arena reward panel with two tables built from HRLogicArena: mArenaLuckyPlayerList rows
 * (name, rank, gold) and mArenaLuckyInfoList rows (rank, gold). InitData takes both lists, finds
 * and hides the "Last" and "Now" row templates, then CreateLast and CreateNow clone one row per
 * entry. Every clone goes under Now's parent, stepped 44 units down per index from its own
 * template. Only BtnClose is acted on, and it closes the scene.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
/// 竞技场豪礼界面
/// </summary>
public class HRSceneArenaLucky : GTScene
{
    /// <summary>
    /// Rows for CreateNow; InitData replaces this with HRLogicArena's list.
    /// </summary>
    List<PublicClass.ArenaLuckyInfo> mArenaLuckyInfoList = new List<PublicClass.ArenaLuckyInfo>();
    List<PublicClass.ArenaLuckyInfo> mArenaLuckyPlayerList = new List<PublicClass.ArenaLuckyInfo>();

    GameObject mLast;
    GameObject mNow;
    /// <summary>
    /// Parent of the Now template; clones of both templates are attached here.
    /// </summary>
    Transform mParent;


    protected override void OnStart()
    {
        base.OnStart();
    }

    override protected void OnOnDestroy()
    {
        base.OnOnDestroy();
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

        SetScenePath("UI/Arena/PanelArenaLucky.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();

        base.OnInitMsgData();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();


        if (mUI != null)
        {
            // InitData needs the loaded panel, since it searches mUI for the row templates.
            InitData(mUI);
        }
    }

    void RegisterMessage()
    {
       
    }

    void InitData(GameObject ui)
    {
        mArenaLuckyInfoList = HRLogicArena.GetInstance().GetArenaLuckyInfoList;
        mArenaLuckyPlayerList = HRLogicArena.GetInstance().GetArenaLuckyPlayerList;

        // Includes inactive children; the templates are hidden once found, so only their clones
        // appear.
        Transform[] tTransform = mUI.GetComponentsInChildren<Transform>(true);
        foreach (Transform item in tTransform)
        {
            if (item.name == "Last")
            {
                mLast = item.gameObject;
                mLast.SetActive(false);
            }
            else if (item.name == "Now")
            {
                mNow = item.gameObject;
                mNow.SetActive(false);
            }
        }

        // Requires a child named Now; both tables are built under its parent.
        mParent = mNow.transform.parent;

        CreateLast();
        CreateNow();
    }

    void CreateLast()
    {
        for (int i = 0; i < mArenaLuckyPlayerList.Count; i++)
        {
            GameObject tObj = Instantiate(mLast) as GameObject;
            tObj.transform.parent = mParent;
            // Rows keep the template's x and z and move down 44 per index, so row 0 sits on the
            // template and row 2 is 88 lower.
            tObj.transform.localPosition = CalculateCoordinates(mLast.transform.localPosition, i);
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // afterwards.
            tObj.transform.localScale = Vector3.one;
            tObj.SetActive(true);
            // Named by index so each clone in a table has a distinct name.
            tObj.name = i.ToString();

            UILabel tLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(tObj, "LabelName");
            UILabel tLabelRank = PublicFunction.GetComponentByLocalPath<UILabel>(tObj, "LabelRank");
            UILabel tLabelGold = PublicFunction.GetComponentByLocalPath<UILabel>(tObj, "LabelGold");
            UISprite tSprite = PublicFunction.GetComponentByLocalPath<UISprite>(tObj, "LabelRank/Sprite");
            // Alternates two fixed background colours by row parity to stripe the table.
            if (i % 2 == 0)
            {
                tSprite.color = new Color(0.30222222f, 0.37333333f, 0.5911111f, 1f);
            }
            else
            {
                tSprite.color = new Color(0.062222224f, 0.12444445f, 0.33333334f, 1f);
            }

            tLabelName.text = mArenaLuckyPlayerList[i].Name;
            tLabelRank.text = mArenaLuckyPlayerList[i].Rank.ToString();
            tLabelGold.text = mArenaLuckyPlayerList[i].Gold.ToString();
        }

    }

    void CreateNow()
    {        
        // Same layout as CreateLast, built from the Now template and showing rank and gold only.
        for (int i = 0; i < mArenaLuckyInfoList.Count; i++)
        {
            GameObject tObj = Instantiate(mNow) as GameObject;
            tObj.transform.parent = mParent;
            tObj.transform.localPosition = CalculateCoordinates(mNow.transform.localPosition, i);
            tObj.transform.localScale = Vector3.one;
            tObj.SetActive(true);
            tObj.name = i.ToString();

            UILabel tLabelRank = PublicFunction.GetComponentByLocalPath<UILabel>(tObj, "LabelRank");
            UILabel tLabelGold = PublicFunction.GetComponentByLocalPath<UILabel>(tObj, "LabelGold");
            UISprite tSprite = PublicFunction.GetComponentByLocalPath<UISprite>(tObj, "LabelRank/Sprite");
            if (i % 2 == 0)
            {
                tSprite.color = new Color(0.30222222f, 0.37333333f, 0.5911111f, 1f);
            }
            else
            {
                tSprite.color = new Color(0.062222224f, 0.12444445f, 0.33333334f, 1f);
            }

            tLabelRank.text = mArenaLuckyInfoList[i].Rank.ToString();
            tLabelGold.text = mArenaLuckyInfoList[i].Gold.ToString();
        }
    }

    /// <summary>
    /// 计算出坐标
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    Vector3 CalculateCoordinates(Vector3 vector, int index)
    {
        // Only y changes: with a template y of 100 and index 3, the result is 100 - 132 = -32.
        Vector3 tMesVector = vector;
        float tY = 0;
        tY = vector.y - index * 44;
        tMesVector = new Vector3(tMesVector.x, tY, tMesVector.z);
        return tMesVector;
    }

    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
            Debug.Log("Click=" + click.name);

        // Other clicks are only logged, and only when DebugLogSwitch is on.
        if (click.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
