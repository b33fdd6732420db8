/*
 * A Unity component that does two jobs. It has an OnGUI test panel that runs an SQL SELECT on an
 * SQLiteDB and shows one column of the first returned row. It also has setters for a shared scene
 * frame: dark background, title, top tab buttons, bottom text and three bottom buttons. Each frame
 * element is stored by its Init method and later changed by its Set method, which does nothing
 * while that field is null. The bottom-button setters read mSceneIsBigPanel, so SetSceneIsBigPanel
 * must be called before them for the new height to apply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PublicClass;


public class Tpsqlitedemo : MonoBehaviour 
{
	SQLiteDB db;
	private string log;
	
	/// <summary>
	/// Draws nothing until db is non-null. The two text fields edit the query and the column name,
	/// and the two buttons choose whether that column is read as a string or an integer.
	/// </summary>
	void OnGUI() 
	{
		if(db != null)
		{
			mSelectQuery = GUI.TextField(new Rect(10, 10, 700, 50), mSelectQuery);
			mSelectKey = GUI.TextField(new Rect(10, 60, 700, 50), mSelectKey);

			if(GUI.Button(new Rect(10, 150, 100, 50), "SelectString"))
			{
				DealSelectFunction(db, mSelectQuery, true);
			}
			
			if(GUI.Button(new Rect(210, 150, 100, 50), "SelectInt"))
			{
				DealSelectFunction(db, mSelectQuery, false);
			}
			
			// Displays the last result as the button caption.
			if(GUI.Button(new Rect(10, 200, 700, 50), mSelectResult))
			{
				
			}
		}
	}

	string mSelectQuery = "SELECT * FROM b_activity_fb_tb where ID=1;";
	string mSelectKey = "ImageID";
	string mSelectResult;
	/// <summary>
	/// Reads mSelectKey from the first row only. If Step returns false, mSelectResult keeps its
	/// previous value. Release runs whether or not a row came back.
	/// </summary>
	void DealSelectFunction(SQLiteDB sql, string query, bool isString)
	{
		if(sql == null)
		{
			return;
		}
		SQLiteQuery queryset = new SQLiteQuery(sql, query);
		if(queryset.Step())
		{
			if(isString)
			{
				mSelectResult = queryset.GetString(mSelectKey);

			}else{
				// Integers are turned into text so both paths can share mSelectResult.
				mSelectResult = queryset.GetInteger(mSelectKey).ToString();
			}
		}
		queryset.Release();
	}

	/// <summary>
	/// Logs realtimeSinceStartup before and after a fixed query, so the difference between the two
	/// logs is the time spent querying and reading one column.
	/// </summary>
	void TestQuery(SQLiteDB db)
	{
		string testStringFromSelect = string.Empty;
		Debug.Log("Time======" + Time.realtimeSinceStartup);
		string queryStr = "SELECT * FROM Skill where Skill_ID=1001;";
		SQLiteQuery queryset = new SQLiteQuery(db, queryStr);
		if(queryset.Step())
		{
			testStringFromSelect = queryset.GetString("Skill_Name");
			Debug.Log("testStringFromSelect=="+testStringFromSelect);
		}
		Debug.Log("Time======" + Time.realtimeSinceStartup);

		queryset.Release();
	}

	/// <summary>
	/// Order matters here: SetSceneIsBigPanel(false) runs before the bottom-button setters so they
	/// are placed at y 90. Null arguments hide the scroll bar, top buttons and bottom text.
	/// </summary>
	private void SetDemo()
	{
		//黑色背景
		SetSpriteBlackState(true);
		//是否为大场景
		SetSceneIsBigPanel(false);
		//切换页面时背景左右箭头
		SetLeftRightArrowState(true);
		//红色滚动条
		SetScrollBarState(null);
		//吧顶线条
		SetTopLineState(true);
		//顶部标题
		SetTopTitleState("卡牌");
		//场景右上按钮
		SetTopButtonState(null);
		//底部文字
		SetBottomTextState(null);
		//左侧按钮
		SetBottomBtnLeftState(true, false, "返回",null);
		//右侧按钮
		SetBottomBtnRightState(true, false, "主页",null);
		//中间按钮
		SetBottomBtnCenterState(true, "开始",null);

		ShowPublicScene();
	}

	/// <summary>
	/// Shows the frame by putting its root at the local origin. ClosePublicScene hides it by moving
	/// it 2000 units to the left instead of deactivating it.
	/// </summary>
	public void ShowPublicScene()
	{
		if(mTranPublicScene != null)
		{
			mTranPublicScene.localPosition = Vector3.zero;
		}
	}
	public void ClosePublicScene()
	{
		if(mTranPublicScene != null)
		{
			mTranPublicScene.localPosition = new Vector3(-2000, 0f, 0f);
		}
	}

	//根背景
	private Transform mTranPublicScene;
	public void InitTranPublicScene(Transform tran)
	{
		mTranPublicScene = tran;
	}

	//黑色背景
	private UISprite mSpriteBlack;
	public void InitSpriteBlack(UISprite sprite)
	{
		mSpriteBlack = sprite;
	}
	public void SetSpriteBlackState(bool enable)
	{
		if(mSpriteBlack != null)
		{
			if(enable)
			{
				// Keeps the sprite's RGB and changes only alpha: 160/255, about 0.63, when
				// enabled, and 1/255, almost transparent but not zero, when disabled.
				mSpriteBlack.color = new Color(mSpriteBlack.color.r, mSpriteBlack.color.g, mSpriteBlack.color.b, 160f/255f);
			}else{
				mSpriteBlack.color = new Color(mSpriteBlack.color.r, mSpriteBlack.color.g, mSpriteBlack.color.b, 1f/255f);
			}
		}
	}

	private UISprite mSpriteScenePanel;
	private bool mSceneIsBigPanel = false;
	public void InitSpriteScenePanel(UISprite sprite)
	{
		mSpriteScenePanel = sprite;
	}
	/// <summary>
	/// Only stores the flag. It takes effect the next time SetBottomBtnState places a button: y 60
	/// when big, y 90 otherwise.
	/// </summary>
	public void SetSceneIsBigPanel(bool isBig)
	{
		mSceneIsBigPanel = isBig;
		if(mSpriteScenePanel != null)
		{
		}
	}

	private UISprite mSpriteArrowLeft;
	public void InitSpriteArrowLeft(UISprite sprite)
	{
		mSpriteArrowLeft = sprite;
	}
	public void SetLeftRightArrowState(bool enable)
	{
		if(mSpriteArrowLeft != null)
		{
			// Comparing activeSelf first skips SetActive calls that would change nothing.
			if(mSpriteArrowLeft.gameObject.activeSelf != enable)
			{
				mSpriteArrowLeft.gameObject.SetActive(enable);
			}
		}
	}

	private UIScrollBar mUIScrollBar;
	public void InitUIScrollBar(UIScrollBar bar)
	{
		mUIScrollBar = bar;
	}
	/// <summary>
	/// The bar is shown only for a view that scrolls vertically, which is then linked to this bar
	/// with OnlyIfNeeded visibility. A null or non-vertical view hides it.
	/// </summary>
	public void SetScrollBarState(UIScrollView scrollView)
	{
		if(mUIScrollBar != null)
		{
			if(scrollView != null)
			{
				if(scrollView.movement == UIScrollView.Movement.Vertical)
				{
					scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
					scrollView.verticalScrollBar = mUIScrollBar;
					mUIScrollBar.gameObject.SetActive(true);
				}else{
					mUIScrollBar.gameObject.SetActive(false);
				}
			}else{
				mUIScrollBar.gameObject.SetActive(false);
			}
		}
	}

	private UISprite mSpriteLine;
	public void InitSpriteLine(UISprite sprite)
	{
		mSpriteLine = sprite;
	}
	public void SetTopLineState(bool enable)
	{
		if(mSpriteLine != null)
		{
			if(mSpriteLine.gameObject.activeSelf != enable)
			{
				mSpriteLine.gameObject.SetActive(enable);
			}
		}
	}
	
	private UILabel mLabelTopTitle;
	public void InitLabelTopTitle(UILabel label)
	{
		mLabelTopTitle = label;
	}
	public void SetTopTitleState(string name)
	{
		if(mLabelTopTitle != null)
		{
			// A null or empty title hides the label's parent container. Any other value sets the
			// text and shows the container.
			if(!string.IsNullOrEmpty(name))
			{
				mLabelTopTitle.text = name;
				mLabelTopTitle.transform.parent.gameObject.SetActive(true);
			}
			else{
				mLabelTopTitle.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// mTopButton is the template and the first pooled entry. InitTopButton hides it and resets the
	/// pool to just this one button.
	/// </summary>
	private JALTENORImageButton mTopButton;
	List<JALTENORImageButton> mListTopButton = new List<JALTENORImageButton>();
	/// <summary>
	/// Total width shared equally by the visible top buttons.
	/// </summary>
	float mTopButtonPanelLength = 720;
	public void InitTopButton(JALTENORImageButton btn)
	{
		mTopButton = btn;
		mTopButton.gameObject.SetActive(false);
		mListTopButton.Clear();
		mListTopButton.Add(mTopButton);
	}
	//listBtns列表按钮按类显示,目前使用范围：TT参加
	public void SetTopButtonState(List<LabButtonData> listBtns)
	{
		if(mTopButton != null)
		{
			if(listBtns != null && listBtns.Count > 0)
			{
				// The pool grows by cloning the template under the same parent with the same local
				// transform. Nothing here ever removes entries from the pool.
				if(listBtns.Count > mListTopButton.Count)
				{
					for(int i = 0, count = listBtns.Count - mListTopButton.Count; i < count; i++)
					{
						GameObject go = GameObject.Instantiate(mTopButton.gameObject) as GameObject;
						go.transform.parent = mTopButton.transform.parent;
						go.transform.localPosition = mTopButton.transform.localPosition;
						go.transform.localRotation = mTopButton.transform.localRotation;
						go.transform.localScale = mTopButton.transform.localScale;
						JALTENORImageButton btn = go.GetComponent<JALTENORImageButton>();
						mListTopButton.Add(btn);
					}

				}
				// After the growth step above, this condition always holds.
				if(listBtns.Count <= mListTopButton.Count)
				{
					// Example: with 3 buttons each is 240 wide, and posX = -360 + 120 + 240*i
					// gives centres at -240, 0 and 240.
					float length = mTopButtonPanelLength/listBtns.Count;
					for(int i = 0, count = listBtns.Count; i < count; i++)
					{
						float posX = -mTopButtonPanelLength/2 + length/2 + length * i;
						LabButtonData labData = listBtns[i];
						JALTENORImageButton btn = mListTopButton[i];
						// A null entry in listBtns leaves the pooled button at that index in
						// whatever state it had before.
						if(labData != null && btn != null)
						{
							btn.label.text = labData.BtnName;
							btn.boxCollider.size = new Vector3(length, btn.boxCollider.size.y, btn.boxCollider.size.z);
							btn.target.width = (int)length;
							btn.transform.localPosition = new Vector3(posX, btn.transform.localPosition.y, btn.transform.localPosition.z);
							btn.gameObject.SetActive(true);
							btn.currentType = labData.BtnType;
							// Assigning, rather than adding, replaces any click handler left from
							// an earlier call.
							UIEventListener.Get(btn.gameObject).onClick = labData.ClickCallback;
						}
					}
					// Pooled buttons beyond the requested count are hidden.
					for(int i = listBtns.Count, count = mListTopButton.Count; i < count; i++)
					{
						JALTENORImageButton btn = mListTopButton[i];
						if(btn != null)
						{
							btn.gameObject.SetActive(false);
						}
					}
				}
			}else{
				// A null or empty list hides every pooled button.
				for(int i = 0, count = mListTopButton.Count; i < count; i++)
				{
					JALTENORImageButton btn = mListTopButton[i];
					if(btn != null)
					{
						btn.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	private UILabel mLabelBottomText;
	public void InitLabelBottomText(UILabel label)
	{
		mLabelBottomText = label;
	}
	public void SetBottomTextState(string text)
	{
		if(mLabelBottomText != null)
		{
			if(!string.IsNullOrEmpty(text))
			{
				mLabelBottomText.text = text;
				mLabelBottomText.transform.parent.gameObject.SetActive(true);
			}else{
				mLabelBottomText.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	private JALTENORImageButton mBottomBtnLeft;
	public void InitBottomBtnLeft(JALTENORImageButton imageBtn)
	{
		mBottomBtnLeft = imageBtn;
		// Anchors the button's parent to the bottom of the camera view, then resets its local x
		// and z to 0 while keeping the anchored y.
		SetAnchorByType(mBottomBtnLeft.transform.parent.gameObject, UIAnchor.Side.Bottom);
		mBottomBtnLeft.transform.parent.localPosition = new Vector3(0, mBottomBtnLeft.transform.parent.localPosition.y, 0);
	}
	public void SetBottomBtnLeftState(bool enable, bool isImage, string name, UIEventListener.VoidDelegate clickCallback)
	{
		if(mBottomBtnLeft != null)
		{
			SetBottomBtnState(mBottomBtnLeft.target, mBottomBtnLeft.label, mBottomBtnLeft.boxCollider, enable, isImage, name, clickCallback);
		}
	}
	
	private JALTENORImageButton mBottomBtnRight;
	public void InitBottomBtnRight(JALTENORImageButton imageBtn)
	{
		mBottomBtnRight = imageBtn;
	}
	public void SetBottomBtnRightState(bool enable, bool isImage, string name, UIEventListener.VoidDelegate clickCallback)
	{
		if(mBottomBtnRight != null)
		{
			SetBottomBtnState(mBottomBtnRight.target, mBottomBtnRight.label, mBottomBtnRight.boxCollider, enable, isImage, name, clickCallback);
		}
	}
	
	private JALTENORImageButton mBottomBtnCenter;
	public void InitBottomBtnCenter(JALTENORImageButton imageBtn)
	{
		mBottomBtnCenter = imageBtn;
	}
	public void SetBottomBtnCenterState(bool enable, string name, UIEventListener.VoidDelegate clickCallback)
	{
		if(mBottomBtnCenter != null)
		{
			SetBottomBtnState(mBottomBtnCenter.target, mBottomBtnCenter.label, mBottomBtnCenter.boxCollider, enable, false, name, clickCallback);
		}
	}
	/// <summary>
	/// The collider's GameObject is the part that is moved, shown and hidden. A null or empty name
	/// forces it hidden whatever enable says. isImage chooses between setting a sprite name and
	/// setting label text. A null callback keeps the previous onClick.
	/// </summary>
	private void SetBottomBtnState(UISprite sprite, UILabel label, 
	                                  BoxCollider box, bool enable, 
	                                  bool isImage, string name, UIEventListener.VoidDelegate clickCallback)
	{
		if(box != null)
		{
			if(!string.IsNullOrEmpty(name))
			{
				if(isImage)
				{
					if(sprite != null)
					{
						HRSceneManager.GetInstance().SetUISpriteName(sprite, name);
					}
				}else{
					if(label != null)
					{
						label.text = name;
					}
				}
			}else{
				enable = false;
			}
			if(enable)
			{
				if(!mSceneIsBigPanel)
				{
					// Normal scenes place the button at local y 90; big-panel scenes place it at y
					// 60.
					box.transform.localPosition = new Vector3(box.transform.localPosition.x, 90, box.transform.localPosition.z);
				}else{
					box.transform.localPosition = new Vector3(box.transform.localPosition.x, 60, box.transform.localPosition.z);
				}
			}
			if(box.gameObject.activeSelf != enable)
			{
				box.gameObject.SetActive(enable);
			}
			if(clickCallback != null)
			{
				UIEventListener listener = UIEventListener.Get(box.gameObject);
				listener.onClick = clickCallback;
			}
		}
	}

	/// <summary>
	/// Picks a screen point for the side inside the camera's pixelRect and converts it back to
	/// world space at the object's current depth. Example: for a 1280x720 rect at the origin,
	/// Bottom gives x = x0 = 640 and falls through to y = yMin = 0.
	/// </summary>
	private void SetAnchorByType(GameObject go, UIAnchor.Side side)
	{
		Camera mCamera = HRSceneManager.GetInstance().GetMainCamera();
		if (go != null && mCamera != null)
		{
			Rect rect = mCamera.pixelRect;
			float x0 = (rect.xMin + rect.xMax) * 0.5f;
			float y0 = (rect.yMin + rect.yMax) * 0.5f;
			Vector3 v = new Vector3(x0, y0, 0f);
			
			if (side != UIAnchor.Side.Center)
			{
				if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight) v.x = rect.xMax;
				else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Center || side == UIAnchor.Side.Bottom) v.x = x0;
				else if (side == UIAnchor.Side.CenterTop || side == UIAnchor.Side.CenterBottom) v.x = x0;
				else if (side == UIAnchor.Side.CenterLeft) v.x = (x0 + rect.xMax) * 0.5f;
				else if (side == UIAnchor.Side.CenterRight) v.x = (x0 + rect.xMin) * 0.5f;
				else v.x = rect.xMin;
				
				if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft) v.y = rect.yMax;
				else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Center || side == UIAnchor.Side.Right) v.y = y0;
				else if (side == UIAnchor.Side.CenterLeft || side == UIAnchor.Side.CenterRight) v.y = y0;
				else if (side == UIAnchor.Side.CenterTop) v.y = (y0 + rect.yMax) * 0.5f;
				else if (side == UIAnchor.Side.CenterBottom) v.y = (y0 + rect.yMin) * 0.5f;
				else v.y = rect.yMin;
			}
			
			// Orthographic cameras round to whole pixels so the anchored UI does not land between
			// pixels.
			if (mCamera.orthographic)
			{
				v.x = Mathf.Round(v.x);
				v.y = Mathf.Round(v.y);
			}
			// Taking z from the object's current screen depth keeps its distance from the camera
			// unchanged.
			v.z = mCamera.WorldToScreenPoint(go.transform.position).z;
			v = mCamera.ScreenToWorldPoint(v);
			
			// Writes the position only when it actually differs.
			if (go.transform.position != v)
			{
				go.transform.position = v;
			}
		}
	}
}
