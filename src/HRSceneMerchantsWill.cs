/*
 * Shows a shop effect panel. It loads the PanelTexiao prefab, attaches ClickUIButton to every
 * BoxCollider under it, and keeps the descendant named "Effect" in mEffect. InitData then starts a
 * coroutine that adds "ChouPai" to mListEffect and waits for GTResourceManager to load those
 * combat effect assets. After that, the PPlaySkillEffect component on mEffect plays the effect.
 * Clicking BtnClose asks GTSceneManager to destroy the scene, and destroying it stops that
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
using ProtoBuf;
public class HRSceneMerchantsWill : GTScene
{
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
        // Stops PlaySkillEffect if its asset load is still pending, so it does not go on to use
        // mEffect after the scene is torn down.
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
        SetScenePath("UI/Shop/PanelTexiao.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // No reply is awaited for this panel, so the message stage is flagged as finished at once.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Passing true also collects colliders on inactive children, so buttons hidden when
            // the panel loads still get the click handler.
            BoxCollider[] allBtns = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider btn in allBtns)
            {
                UIEventListener listener = UIEventListener.Get(btn.gameObject);
                listener.onClick = ClickUIButton;
            }
        }
        Transform[] allTransform = mUI.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in allTransform)
        {
            // If more than one descendant is named "Effect", the last one visited is kept.
            if(tran.gameObject.name == "Effect")
            {
                mEffect = tran.gameObject;
            }
        }
        // Runs after mEffect has been found, because the coroutine it starts reads mEffect.
        InitData();
    }

    #region Message Register

    private void RegisterMessage()
    {

    }
    #endregion

    #region Return Requst

    private void ReturnInitOpenGift(Notification ev)
    {
        SetMsgOverFlag(true);
    }

    private void ReturnOnClickOpenGift(Notification ev)
    {
    }

    #endregion

    protected GameObject mEffect;
    protected List<string> mListEffect = new List<string>();
    private void InitData()
    {
        StartCoroutine(PlaySkillEffect());
    }

    private IEnumerator PlaySkillEffect()
    {
        Debug.Log(0);
        mListEffect.Add("ChouPai");
        // Yields until the loader coroutine has finished, so PlayEffect is only called once the
        // requested effect assets have been loaded.
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(mListEffect));
        PPlaySkillEffect script = mEffect.GetComponent<PPlaySkillEffect>();
        // The interval is set before PlayEffect is called, so this playback uses it.
        script.PlayDeltaTime = 0.1f;
        script.PlayEffect(mEffect, "ChouPai", 0, 4, 11, 10);
    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        if (clickBtn.name.Equals("BtnClose"))//点击关闭按钮 关闭当前场景
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnGet"))
        {
        }
    }
}
