/*
 * A popup scene where the player chooses how many trial tower layers to sweep. When scene data is
 * initialised, it finds the input field under mUI and fills it with the highest recorded layer.
 * The confirm button parses the typed number and checks it against the current layer and the
 * highest record. A valid number shows a waiting scene and sends the sweep request, while close
 * and cancel destroy the scene.
 */
using System;
using UnityEngine;
using ZalveFen;

public class HRSceneSweenpRequest : GTScene
{
    /// <summary>
    /// Set in SearchForGameObject and checked for null both at prefill and on confirm, so if it is
    /// missing the confirm button does nothing.
    /// </summary>
    UIInput     mInputSweepLayers;
    public HRSceneSweenpRequest() :
        base()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines still running on this scene once base cleanup has run.
        base.StopAllCoroutines();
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
        SetMsgOverFlag(true);
        SetScenePath("UI/TrialTower/PanelSweenpRequest.prefab");

    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // The input lookup and prefill run only when mUI exists. Otherwise the field stays null
        // and an error is logged only when the debug switch is on.
        if (mUI != null)
        {
            SearchForGameObject();
        }
        else
        {
            if (DebugLogSwitch.Equals(true))
                Debug.LogError("mUI is null");
        }
    }

    private void SearchForGameObject()
    {
        mInputSweepLayers = PublicFunction.GetComponentByLocalPath<UIInput>(mUI, "PanelPromptText/InputSweepLayers");
        InitSweepRequestWindowInfo();
    }


    private void InitSweepRequestWindowInfo()
    {
        if (mInputSweepLayers != null)
        {
            PublicClass.LogicTrialTowerData trialTowerDataReadonly = 
                HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly();
            if (trialTowerDataReadonly != null)
            {
                // Prefills with the highest record, which is the largest value the confirm check
                // accepts.
                mInputSweepLayers.value = trialTowerDataReadonly.HighestLayers.ToString();
            }
        }
    }
    #region ClickBtn
    /// <summary>
    /// Buttons are dispatched by GameObject name, and any name other than these three is ignored.
    /// </summary>
    private void DealClickUIButton(UnityEngine.Object btn)
    {
        if(btn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if(btn.name.Equals("BtnSure"))
        {
            if (mInputSweepLayers != null)
            {
                /*
                和当前爬塔进度做比对，
                小于当前进度则提示已扫荡的数据，请重新输入。
                大于最佳值则提示大于最佳纪录。
                                */
                int aTowerSweepLayers = 0;
                // TryParse fails on empty text, non-numeric text or numbers outside the int range,
                // and each of those ends in prompt 3.
                if(Int32.TryParse(mInputSweepLayers.value, out aTowerSweepLayers).Equals(true))
                {
                    if(aTowerSweepLayers <= HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers())
                    {
                        // The prompt shows the first layer that can still be entered. For example,
                        // a current layer of 12 displays 13.
                        string currentLayers = (HRLogicTrialTower.GetInstance().
                            GetTrialTowerCurrentLayers() + 1).ToString();

                        HRSceneManager.GetInstance().
                            AddDisplayWarmingText(
                            string.Format(PLocalization.Localize("UITrialTowerLabelSweepPrompt4"), currentLayers));

                    }
                    else if(aTowerSweepLayers >
                        HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly().HighestLayers)
                    {
                        string maxLayers = 
                            HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly().HighestLayers.ToString();

                        HRSceneManager.GetInstance().
                            AddDisplayWarmingText(
                            string.Format(PLocalization.Localize("UITrialTowerLabelSweepPrompt5"), maxLayers));

                    }
                    else
                    {
                        // Only values above the current layer and no higher than the record reach
                        // here. With current 12 and highest 20, inputs 13 through 20 get here. The
                        // waiting scene is shown before the request is sent, and the chosen count
                        // is then stored on the tower logic.
                        HRSceneManager.GetInstance().ShowWaitingScene(true);
                        HRLogicTrialTower.GetInstance().SendLogicSweepRequestData(aTowerSweepLayers);
                        HRLogicTrialTower.GetInstance().SetTrialTowerSweepLayers = aTowerSweepLayers;

                       
                    }

                }
                else
                {
                     HRSceneManager.GetInstance().
                            AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt3"));
                }
            }
        }
        else if(btn.name.Equals("BtnCancel"))
        {
            // Cancel closes the popup exactly like BtnClose.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
    #endregion
}
