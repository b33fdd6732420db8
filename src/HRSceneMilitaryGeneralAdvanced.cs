/*
 * Drives the general advancement panel. It finds its widgets by name and shows the selected
 * general's current stats beside the stats after one more advancement step. It lists up to three
 * required items with owned/needed counts and sends the advancement request. OnInitMsgData
 * registers the two notification handlers, and OnInitSceneData then binds widgets, configures the
 * shared main UI frame and chooses between InitData and NoInitData. The selected general is a
 * unique id held by HRLogicMilitaryGeneral, and a later InitMilitaryGeneralAdvancedDataChoose
 * notification redraws the panel from it. SetIcons writes the per-slot item id and count fields
 * that the icon click handlers read to open tips.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// Panel scene driven by the GTScene lifecycle hooks below; only the init, click and notification
/// paths carry logic, while the update hooks just chain to the base.
/// </summary>
public class HRSceneMilitaryGeneralAdvanced : GTScene{
	//面板_UI
	protected GameObject mBtnAdvanced;														//升级按钮
	protected GameObject mBtnTagSwitch1;													//切换按钮

	/// <summary>
	/// Five cost slots; InitData fills at most the first three and always clears slots 4 and 5, but
	/// the click handler still reads all five.
	/// </summary>
	protected UISprite mBtnSpritePanelIcon1;												//资源1的数据
	protected UISprite mBtnSpritePanelIcon2;												//资源2的数据
	protected UISprite mBtnSpritePanelIcon3;												//资源3的数据
	protected UISprite mBtnSpritePanelIcon4;												//资源4的数据
	protected UISprite mBtnSpritePanelIcon5;												//资源5的数据

	/// <summary>
	/// Left card shows the current advancement and right card the next; a card is hidden by scaling
	/// it to 0.001 rather than deactivating it.
	/// </summary>
	protected UISprite mSpriteCardQulityFirst;												//左边卡的资质背景
	protected UISprite mSpriteCardQulityLast;												//右边卡的资质背景

	/// <summary>
	/// Five-line labels in the order Skeleton, Atk, HP, Def, MagDef, built by appending one line at
	/// a time.
	/// </summary>
	protected UILabel mLabelAdvancedText1;													//武将属性
	protected UILabel mLabelAdvancedText1s;													//升级后的武将属性
	protected UILabel mLabelCose;															//费用
	//数据

	protected int mGoodsTypeId1 = 0;														//资源1的ID
	/// <summary>
	/// Per-slot item id, written only by SetIcons; 0 marks an empty slot, and DealClickUIButton
	/// opens tips only for ids above 0.
	/// </summary>
	protected int mGoodsTypeId2 = 0;														//资源2的ID
	protected int mGoodsTypeId3 = 0;														//资源3的ID
	protected int mGoodsTypeId4 = 0;														//资源4的ID
	protected int mGoodsTypeId5 = 0;														//资源5的ID

	/// <summary>
	/// Required count for the matching slot, passed along with the id to the tips panel.
	/// </summary>
	protected int mGoodsTypeNum1 = 0;														//资源1的Num
	protected int mGoodsTypeNum2 = 0;														//资源2的Num
	protected int mGoodsTypeNum3 = 0;														//资源3的Num
	protected int mGoodsTypeNum4 = 0;														//资源4的Num
	protected int mGoodsTypeNum5 = 0;														//资源5的Num

	/// <summary>
	/// 初始化场景的脚本路径
	/// </summary>
	protected override void OnStart(){
		base.OnStart();

		if(DebugLogSwitch){																	//打开日志开关，打印逻辑部分，可控制开关1
			
		}
	}

	/// <summary>
	/// 场景销毁函数
	/// </summary>
	protected override void OnOnDestroy(){
		base.OnOnDestroy();

		// Stops any coroutines this scene started so none keep running after it is destroyed.
		StopAllCoroutines();																//结束协同程序
	}

	/// <summary>
	/// 每帧刷新函数
	/// </summary>
	protected override void OnUpdate(){
		base.OnUpdate();
	}

	/// <summary>
	/// 每帧刷新函数(在OnUpdate之后执行)
	/// </summary>
	protected override void OnLateUpdate(){
		base.OnLateUpdate();
	}

	/// <summary>
	/// 每帧刷新函数(执行频率更慢)
	/// </summary>
	protected override void OnSecondUpdate(){
		base.OnSecondUpdate();
	}

	/// <summary>
	/// 处理点击按钮
	/// </summary>
	/// <param name='click'>Click.</param>
	protected override void OnClickUIButton(GameObject click){
		base.OnClickUIButton(click);

		// Base handling runs first, then this scene's name-based dispatch.
		DealClickUIButton(click);
	}

	/// <summary>
	/// 刷新场景
	/// </summary>
	protected override void OnRefreshData(){
		base.OnRefreshData();


	}

	/// <summary>
	/// 场景打开关闭时，不切换场景此步骤跳过
	/// </summary>
	protected override void OnInitScenePath(){
		// The widget names searched in OnInitSceneData must exist in the prefab set here.
		base.OnInitScenePath();

		//显示场景设置
		SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneralAdvanced.prefab");
	}

	/// <summary>
	/// 场景初始化时进行的初始化 非UI初始化
	/// </summary>
	protected override void OnInitMsgData(){
		base.OnInitMsgData();

		//消息初始化
		RegisterMessage();

		// Set only after both observers have been added.
		SetMsgOverFlag(true);																//消息初始化完毕
	}

	/// <summary>
	/// 场景UI初始化，SHOW场景时调用
	/// </summary>
	protected override void OnInitSceneData(){
		base.OnInitSceneData();															//调用父类

		// Without a loaded panel nothing is bound and the main UI frame is left untouched.
		if(mUI != null){
			//初始化UI
			Transform [] located = mUI.GetComponentsInChildren<Transform>();
			for(int count = 0; count < located.Length; count++)
			{
				if(located[count].gameObject.name == "BtnSpritePanelIcon1") {
					mBtnSpritePanelIcon1 = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "BtnSpritePanelIcon2") {
					mBtnSpritePanelIcon2 = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "BtnSpritePanelIcon3") {
					mBtnSpritePanelIcon3 = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "BtnSpritePanelIcon4") {
					mBtnSpritePanelIcon4 = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "BtnSpritePanelIcon5") {
					mBtnSpritePanelIcon5 = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "SpriteCardQulityFirst") {
					mSpriteCardQulityFirst = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "SpriteCardQulityLast") {
					mSpriteCardQulityLast = located[count].GetComponent<UISprite>();
					continue;
				}
				if(located[count].gameObject.name == "BtnAdvanced") {
					mBtnAdvanced = located[count].gameObject;
					continue;
				}
				if(located[count].gameObject.name == "BtnTagSwitch1") {
					mBtnTagSwitch1 = located[count].gameObject;
					continue;
				}
				if(located[count].gameObject.name == "LabelCose") {
					mLabelCose = located[count].GetComponent<UILabel>();
					continue;
				}
				if(located[count].gameObject.name == "LabelAdvancedText1") {
					mLabelAdvancedText1 = located[count].GetComponent<UILabel>();
					continue;
				}
				if(located[count].gameObject.name == "LabelAdvancedText1s") {
					mLabelAdvancedText1s = located[count].GetComponent<UILabel>();
					continue;
				}
			}

			// Configures the shared main UI frame for this panel: chat, mail and bottom menu
			// hidden, black backdrop on, no page arrows, localized title.
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);							//设置右上角聊天
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);							//设置邮件
			HRLogicMainUI.GetInstance().SetBottomBtnState(false); 								//设置地步菜单栏

			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);								//设置黑色背景
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);								//设置是否为大面板
			
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false,0);						//设置是否显示左右翻页按钮
			
			HRLogicMainUI.GetInstance().SetScrollBarState();									//设置上方滚动显示
			HRLogicMainUI.GetInstance().SetTopLineState(true);									//设置标题线
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMilitaryGeneralStrengthenGoUp"));//设置Title
			HRLogicMainUI.GetInstance().SetTopButtonState();									//设置右方按钮
			HRLogicMainUI.GetInstance().SetBottomTextState();									//设置底部文字
			
			// Bottom left opens the team formation scene and bottom right returns home; see
			// OnClickBtn3 and OnClickBtn4.
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);//设置底部左按钮
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);//设置底部右按钮
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "");						//设置底部中间按钮
			
			//序列帧动画播放设置;
			HRLogicMainUI.GetInstance().ShowPublicScene();
			// Clears the selected general each time the panel is shown; the branch below then
			// decides from whatever id the logic layer reports, and a later
			// InitMilitaryGeneralAdvancedDataChoose notification triggers InitData.
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryGeneralId(0);
			//UI数据刷新
			JALTENORImageButton mJaltenorAdvanced = mBtnAdvanced.GetComponent<JALTENORImageButton>();
			// Nonzero id gives the full view through InitData, which also re-enables the advance
			// button; zero draws the advance button disabled and blanks every slot, label and
			// card.
			if(HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId() != 0) {
				InitData();
			} else {
				//初始化界面
				mJaltenorAdvanced.currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mJaltenorAdvanced.target.spriteName = mJaltenorAdvanced.disabledSprite;

				NoInitData();
			}

			//初始化的时候开始显示引导
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1118, mBtnTagSwitch1.transform, mBtnTagSwitch1.GetComponentInChildren<BoxCollider>().size ,false, true);
		}
	}

	/// <summary>
	/// 交换 左
	/// </summary>
	private void OnClickBtn3(GameObject go){
		// Closes the guide first, and GetLastBattleSeat is set to 1 before the team scene is
		// shown.
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();										//关闭引导
		HRLogicArray.GetInstance().GetLastBattleSeat = 1;										//设置当前出战模式
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect, true);					//阵形显示
	}

	/// <summary>
	/// 返回 右
	/// </summary>
	private void OnClickBtn4(GameObject go){
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();															//关闭引导
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);								//上个场景显示
		// Posted after switching, so observers of ReturnRefreshHomeScene refresh the home scene.
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnRefreshHomeScene");				//刷新上个场景
	}

	/// <summary>
	/// 增加消息响应
	/// </summary>
	private void RegisterMessage() {
		//返回武将升级
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralAdvanced");
		//刷新
		NotificationCenter.DefaultCenter().AddObserver(this, "InitMilitaryGeneralAdvancedDataChoose");
	}

	/// <summary>
	/// 刷新选择数据
	/// </summary>
	private void InitMilitaryGeneralAdvancedDataChoose(Notification ev) {
		// Redraws the full view for whatever id the logic layer now holds; the notification
		// payload is not read.
		InitData();
	}

	/// <summary>
	/// 返回进阶武将
	/// </summary>
	private void ReturnMilitaryGeneralAdvanced(Notification ev) {
		// Reply to the request sent from DealClickUIButton; the payload is expected to be a
		// ResultData, and any Result other than 0 leaves the panel unchanged.
		ResultData lResultData = (ResultData)ev.data;
		if(lResultData.Result == 0) {
			//判断是否有下一个进阶
			int uniqueId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId();
			PublicClass.MilitaryGeneralData militaryGeneralDataTemp = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(uniqueId);
		
			// Every branch redraws the same way; InitData itself re-derives whether the general is
			// now at max level and switches to the max-level layout.
			if(militaryGeneralDataTemp.GeneralBattle == 1) {
				if(militaryGeneralDataTemp.LvUp >= 6) {
					InitData();
				} else {
					InitData();
				}
			} else {
				if(militaryGeneralDataTemp.LvUp >= 7) {
					InitData();
				} else {
					InitData();
				}
			}
			// After the redraw, the level-up result scene opens over this panel and a voice clip
			// plays.
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMilitaryGeneralUpLv),PANELTYPE.PanelBoxNoEffect);
			HRMusicManager.GetInstance().PlayVoice("ui_003", 1f);
		}
	}


	/// <summary>
	/// 还没进阶过显示的界面数据
	/// </summary>
	private void NoInitData() {
		
		// Zeroed here and again by each SetIcons call with id 0 below, so no slot click opens
		// tips.
		mGoodsTypeId1 = 0;
		mGoodsTypeId2 = 0;
		mGoodsTypeId3 = 0;
		mGoodsTypeId4 = 0;
		mGoodsTypeId5 = 0;
		
		mGoodsTypeNum1 = 0;
		mGoodsTypeNum2 = 0;
		mGoodsTypeNum3 = 0;
		mGoodsTypeNum4 = 0;
		mGoodsTypeNum5 = 0;
		
		//设置消耗的图标
		SetIcons(mBtnSpritePanelIcon1, 0, 0);
		SetIcons(mBtnSpritePanelIcon2, 0, 0);
		SetIcons(mBtnSpritePanelIcon3, 0, 0);
		SetIcons(mBtnSpritePanelIcon4, 0, 0);
		SetIcons(mBtnSpritePanelIcon5, 0, 0);
		
		// Five dash lines, one per stat row, so the empty layout keeps the same line count as the
		// filled one.
		mLabelAdvancedText1.text = "-";
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
		
		mLabelAdvancedText1s.text = "-";
		mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,"-");
		mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,"-");
		mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,"-");
		mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,"-");

		// Scale 0.001 makes both cards effectively invisible while keeping them active.
		mSpriteCardQulityFirst.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
		mSpriteCardQulityLast.transform.localScale = new Vector3(0.001f, 0.001f, 1f);

		//设置消耗铜币
		mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", "-");
	}


	/// <summary>
	/// 初始化界面数据
	/// </summary>
	private void InitData() {
		//初始化界面
		JALTENORImageButton mJaltenorAdvanced = mBtnAdvanced.GetComponent<JALTENORImageButton>();
		// Re-enables the advance button that OnInitSceneData may have drawn disabled.
		mJaltenorAdvanced.currentType = JALTENORImageButton.BTNTYPE.Normal;
		mJaltenorAdvanced.target.spriteName = mJaltenorAdvanced.normalSprite;
		//出现引导
		HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1016, mBtnAdvanced.transform, mBtnAdvanced.GetComponentInChildren<BoxCollider>().size ,true, true);

		// Reads the selected general; if it is missing, only the button and guide changes above
		// have taken effect and the rest of the panel keeps its old contents.
		int uniqueId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId();
		PublicClass.MilitaryGeneralData militaryGeneralDataTemp = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(uniqueId);
		if(militaryGeneralDataTemp == null) {
			Debug.LogError("未取到对应数据，唯一ID=" + uniqueId);
			return;
		}


		//读取xml表格

		//进阶需要的表
		PublicClass.MilitaryGeneralUpLvData militaryGeneralUpLvDataTemp = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(militaryGeneralDataTemp.GeneralId, militaryGeneralDataTemp.LvUp);
		//判断是否是最高级，否则显示下一个级别

		bool isLastLv = false;

		// Max advancement is LvUp 6 when GeneralBattle is 1, otherwise 7. Below that, the table
		// row for LvUp + 1 replaces the current-level row: GeneralBattle 0 with LvUp 3 loads row
		// 4, while at LvUp 7 isLastLv is true and the current row is kept.
		if(militaryGeneralDataTemp.GeneralBattle == 1) {
			if(militaryGeneralDataTemp.LvUp >= 6) {
				isLastLv = true;
			} else {
				isLastLv = false;
				militaryGeneralUpLvDataTemp = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(militaryGeneralDataTemp.GeneralId, militaryGeneralDataTemp.LvUp + 1);
			}
		} else {
			if(militaryGeneralDataTemp.LvUp >= 7) {
				isLastLv = true;
			} else {
				isLastLv = false;
				militaryGeneralUpLvDataTemp = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(militaryGeneralDataTemp.GeneralId, militaryGeneralDataTemp.LvUp + 1);
			}
		}

		//品质
		int quality = militaryGeneralDataTemp.Star - 1;
		// Star minus 1, raised to at least 1: Star 3 gives 2, and Star 0, 1 or 2 give 1.
		if(quality <= 1) {
			quality = 1;
		}
		//设置属性--左边
		mLabelAdvancedText1.text = militaryGeneralDataTemp.Skeleton.ToString();
		// Left label holds the current stats, one per line, with Skeleton shown as is.
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,militaryGeneralDataTemp.Atk.ToString());
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,militaryGeneralDataTemp.HP.ToString());
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,militaryGeneralDataTemp.Def.ToString());
		mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,militaryGeneralDataTemp.MagDef.ToString());
		
		// Right label adds the next row's bonuses to each stat except Skeleton: Atk 100 with
		// AtkAdd 20 shows 120.
		if(!isLastLv) {
			mLabelAdvancedText1s.text = militaryGeneralDataTemp.Skeleton.ToString();
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.Atk + militaryGeneralUpLvDataTemp.AtkAdd).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.HP + militaryGeneralUpLvDataTemp.HPAdd).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.Def + militaryGeneralUpLvDataTemp.DefAdd).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.MagDef + militaryGeneralUpLvDataTemp.MagDefAdd).ToString());
			// The silver check picks the localized text: ConsSilver 500 with 400 silver owned uses
			// the AddNo string. The {0} placeholder is replaced with the cost either way.
			if(militaryGeneralUpLvDataTemp.ConsSilver <= HRLogicRole.GetInstance().GetMainRoleData().Silver) {
				mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", militaryGeneralUpLvDataTemp.ConsSilver.ToString());
			} else {
				mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8AddNo").Replace("{0}", militaryGeneralUpLvDataTemp.ConsSilver.ToString());
			}
			//显示卡片
			mSpriteCardQulityFirst.transform.localScale = new Vector3(1f, 1f, 1f);
			mSpriteCardQulityLast.transform.localScale = new Vector3(1f, 1f, 1f);
			// Left card gets the current state; the right card is passed LvUp + 1 so it draws the
			// next advancement.
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralCardDatas(mSpriteCardQulityFirst, militaryGeneralDataTemp.Id, true);
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, militaryGeneralDataTemp.Id, militaryGeneralDataTemp.LvUp + 1);

		} else {
			//置满级的时候属性为--
			mLabelAdvancedText1.text = "-";
			mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
			mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
			mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
			mLabelAdvancedText1.text = string.Format("{0}\n{1}",mLabelAdvancedText1.text,"-");
			
			mLabelAdvancedText1s.text = militaryGeneralDataTemp.Skeleton.ToString();
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.Atk).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.HP).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.Def).ToString());
			mLabelAdvancedText1s.text = string.Format("{0}\n{1}",mLabelAdvancedText1s.text,(militaryGeneralDataTemp.MagDef).ToString());

			//设置消耗铜币
			mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", "-");

			//显示卡片
			mSpriteCardQulityFirst.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
			mSpriteCardQulityLast.transform.localScale = new Vector3(1f, 1f, 1f);
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, militaryGeneralDataTemp.Id, true);

		}

		//需要资源
		mGoodsTypeId1 = 0;
		mGoodsTypeId2 = 0;
		mGoodsTypeId3 = 0;
		mGoodsTypeId4 = 0;
		mGoodsTypeId5 = 0;
		
		mGoodsTypeNum1 = 0;
		mGoodsTypeNum2 = 0;
		mGoodsTypeNum3 = 0;
		mGoodsTypeNum4 = 0;
		mGoodsTypeNum5 = 0;

		//进阶需要的表，处理资源消耗部分
		//ItemID1和Number1至ItemID3和Number3，需在界面按顺序分别显示
		//同样需要处理Item ID为0的情况，即未填写，表示该位置无需显示
		PublicClass.MilitaryGeneralUpLvData militaryGeneralUpLvDataTemp2 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(militaryGeneralDataTemp.GeneralId, militaryGeneralDataTemp.LvUp + 1);
		// Requirements always come from row LvUp + 1, looked up again even when isLastLv, and a
		// null row clears all three slots. An ItemID of 0 clears its slot and the ones after it,
		// but a later check can fill them again: ItemID1 5, ItemID2 0, ItemID3 9 shows slot 1,
		// clears slot 2, then fills slot 3.
		if(militaryGeneralUpLvDataTemp2 != null && militaryGeneralUpLvDataTemp2.ItemID1 != 0) {
			SetIcons(mBtnSpritePanelIcon1, militaryGeneralUpLvDataTemp2.ItemID1, militaryGeneralUpLvDataTemp2.Number1);
		} else {
			SetIcons(mBtnSpritePanelIcon1, 0, 0);
			SetIcons(mBtnSpritePanelIcon2, 0, 0);
			SetIcons(mBtnSpritePanelIcon3, 0, 0);
		}
		
		if(militaryGeneralUpLvDataTemp2 != null && militaryGeneralUpLvDataTemp2.ItemID2 != 0) {
			SetIcons(mBtnSpritePanelIcon2, militaryGeneralUpLvDataTemp2.ItemID2, militaryGeneralUpLvDataTemp2.Number2);
		} else {
			SetIcons(mBtnSpritePanelIcon2, 0, 0);
			SetIcons(mBtnSpritePanelIcon3, 0, 0);
		}
		
		if(militaryGeneralUpLvDataTemp2 != null && militaryGeneralUpLvDataTemp2.ItemID3 != 0) {
			SetIcons(mBtnSpritePanelIcon3, militaryGeneralUpLvDataTemp2.ItemID3, militaryGeneralUpLvDataTemp2.Number3);
		} else {
			SetIcons(mBtnSpritePanelIcon3, 0, 0);
		}

		// Slots 4 and 5 are never filled by this panel.
		SetIcons(mBtnSpritePanelIcon4, 0, 0);
		SetIcons(mBtnSpritePanelIcon5, 0, 0);

	}


	/// <summary>
	/// 设置资源图标
	/// </summary>
	/// <param name="spr">BtnSpritePanelIcon</param>
	/// <param name="goodid">资源的ID</param>
	private void SetIcons(UISprite spr, int goodid, int num) {
		// Each slot must hold SpriteIcon, SpriteIcons and LabelIcon children at these local paths.
		UISprite sprIcon = PublicFunction.GetComponentByLocalPath<UISprite>(spr.gameObject, "SpriteIcon");
		UISprite sprIcons = PublicFunction.GetComponentByLocalPath<UISprite>(spr.gameObject, "SpriteIcons");
		UILabel labText = PublicFunction.GetComponentByLocalPath<UILabel>(spr.gameObject, "LabelIcon");
		
		//记录
		if(spr.gameObject.name == "BtnSpritePanelIcon1") {
			mGoodsTypeId1 = goodid;
			mGoodsTypeNum1 = num;
		} else if(spr.gameObject.name == "BtnSpritePanelIcon2") {
			mGoodsTypeId2 = goodid;
			mGoodsTypeNum2 = num;
		} else if(spr.gameObject.name == "BtnSpritePanelIcon3") {
			mGoodsTypeId3 = goodid;
			mGoodsTypeNum3 = num;
		} else if(spr.gameObject.name == "BtnSpritePanelIcon4") {
			mGoodsTypeId4 = goodid;
			mGoodsTypeNum4 = num;
		} else if(spr.gameObject.name == "BtnSpritePanelIcon5") {
			mGoodsTypeId5 = goodid;
			mGoodsTypeNum5 = num;
		}
		//装备或道具的材质位置
		int texturesType = 0;
		//装备或道具的图片ID
		int textureId = 0;
		//资源类型名称
		HRLogicDuplicate.GetInstance().GetNameByID(goodid, ref textureId, ref texturesType);
		
		//只有表示为0的情况下，同时认为icon路径、icons路径为空，labelText中字符串赋值为空
		if(goodid == 0) {	
			sprIcon.atlas = null;
			sprIcons.atlas = null;
			labText.text = string.Empty;
			return;
		}
		
		//更换icon路径，更换icon左下角小图
		HRSceneManager.GetInstance().SetPublicIconImage(goodid, sprIcon, texturesType, sprIcons, textureId, true);
		
		//拥有数量
		//同：装备图标与数量显示
		//首先清0，准备统计
		int ownTotal = 0;
		//线路一：搜索背包中同ID物品，并统计总数(Check code看存在背包2中，位置、装备ID、武将强化等级字段均为0，才认为是与消耗品属于同个物品)
		System.Collections.Generic.List<PublicClass.BagData> listBagData = HRLogicBag.GetHRLogicBag().GetListBagData();
		// Owned count sums every first-bag stack with this GoodsId, so stacks of 3 and 4 give 7.
		for(int count = 0; count < listBagData.Count; count++) {
			if(listBagData[count].GoodsId == goodid) {
				ownTotal += listBagData[count].GoodsNum;
			}
		}
		System.Collections.Generic.List<PublicClass.BagData> listBagData2 = HRLogicBag.GetHRLogicBag().GetListBag2Data();
		for(int count = 0; count < listBagData2.Count; count++) {
			// Second-bag stacks count only when WhereId, EquipmentId and GoodsLv are all 0.
			if(listBagData2[count].GoodsId == goodid && listBagData2[count].WhereId == 0 && listBagData2[count].EquipmentId == 0 && listBagData2[count].GoodsLv == 0) {
				ownTotal += listBagData2[count].GoodsNum;
			}
		}
		
		System.Collections.Generic.List<PublicClass.EquipmentData> listEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetAllListEquipmentData();
		// Equipment entries match on EquipMainId and add their GoodsNum.
		for(int count = 0; count < listEquipmentData.Count; count++) {
			if(listEquipmentData[count].EquipMainId == goodid) {
				ownTotal += listEquipmentData[count].GoodsNum;
			}
		}

		//增加判断类型为武将，且未上阵，未强化进阶的同ID武将，也认为是同ID物品
		System.Collections.Generic.List<PublicClass.MilitaryGeneralData> listMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData();
		for(int count=0;count<listMilitaryGeneralData.Count;count++) {
			// Each general with this GeneralId that is not in battle, has LvUp 0 and Lv 1, and is
			// not the one being advanced adds 1.
			if(listMilitaryGeneralData[count].GeneralId == goodid && listMilitaryGeneralData[count].GeneralBattle == 0 
			   && listMilitaryGeneralData[count].LvUp == 0 && listMilitaryGeneralData[count].Lv == 1 
			   && listMilitaryGeneralData[count].Id != HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId()) {
				ownTotal += 1;
			}
		}
		
		//线路二：武将穿在身上的装备不进行计算
		//资源足够表示绿色，资源不足表示红色，数字
		if(ownTotal >= num) {
			labText.text = string.Format("[00FF00]{0}/{1}[-]", ownTotal.ToString(), num.ToString());
		} else {
			labText.text = string.Format("[FF0000]{0}/{1}[-]", ownTotal.ToString(), num.ToString());
		}
	}

	/// <summary>
	/// 显示详细信息
	/// </summary>
	private void DealClickUIButton(GameObject clickBtn) {
		// Logs the clicked name only when the debug switch is on.
		if(DebugLogSwitch){																//打开日志开关，打印逻辑部分，可控制开关1		
			Debug.Log("Click="+clickBtn.name);
		}
		
		// Dispatch is by exact GameObject name, so the names here must match the prefab.
		if(clickBtn.name.Equals("BtnBack")){
			//返回
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(true);
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral), PANELTYPE.PanelBoxNoEffect, true);
		} else if(clickBtn.name.Equals("BtnTagSwitch1")) {
			//单人切换
			//关闭引导
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

			// Opens the choose scene with false as the last argument, unlike the other transitions
			// here.
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralChoose), PANELTYPE.PanelBoxNoEffect, false);
		} else if(clickBtn.name.Equals("BtnAdvanced")) {
			//升级
			if(HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId() > 0) {
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendMilitaryGeneralAdvanced("ReturnMilitaryGeneralAdvanced");
				//关闭引导
				HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
			} else {
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError4"));
			}
		} else if(clickBtn.name.Equals("BtnSpritePanelIcon1")) {
			//道具1
			if(mGoodsTypeId1 > 0) {
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.MilitaryGeneralAdvanced, mGoodsTypeId1, mGoodsTypeNum1);
			}
		} else if(clickBtn.name.Equals("BtnSpritePanelIcon2")) {
			//道具2
			if(mGoodsTypeId2 > 0) {
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.MilitaryGeneralAdvanced, mGoodsTypeId2, mGoodsTypeNum2);
			}
		} else if(clickBtn.name.Equals("BtnSpritePanelIcon3")) {
			//道具3
			if(mGoodsTypeId3 > 0) {
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.MilitaryGeneralAdvanced, mGoodsTypeId3, mGoodsTypeNum3);
			}
		} else if(clickBtn.name.Equals("BtnSpritePanelIcon4")) {
			//道具4
			if(mGoodsTypeId4 > 0) {
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.MilitaryGeneralAdvanced, mGoodsTypeId4, mGoodsTypeNum4);
			}
		} else if(clickBtn.name.Equals("BtnSpritePanelIcon5")) {
			//道具5
			if(mGoodsTypeId5 > 0) {
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.MilitaryGeneralAdvanced, mGoodsTypeId5, mGoodsTypeNum5);
			}
		} 
	}
}
