using UnityEngine;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// 聊天内容面板
/// The scrolling list of one chat panel. World and legion chat share a panel and private chat has
/// its own, so each line keeps its channel (the chat tab number: 1 world, 2 private, 3 legion) and
/// only the lines of the open tab are shown. A line is a copy of ChatCell for other players'
/// messages or ChatCell2 for one's own, filled from these children when present: LabelName
/// (level and name, a button that opens the player), LabelContent, LabelTime, SpriteVip and Radio
/// (a voice message button). The list then scrolls to the newest line.
/// </summary>
[AddComponentMenu("Custom/ChatPanel")]
public class ChatPanel : MonoBehaviour
{
	public UIScrollBar scrollBar;
	public GameObject ChatCell;		// 他人消息模板
	public GameObject ChatCell2;	// 自己消息模板

	private const int MaxLinesPerType = 50;	// the oldest line of a channel goes first

	private List<GameObject> mLines = new List<GameObject>();
	private List<int> mLineTypes = new List<int>();

	/// <summary>
	/// Shows the lines of the tab now open (HRLogicChat.mVoiceChatType holds its number).
	/// </summary>
	public void SwitchChatType()
	{
		int type = HRLogicChat.GetInstance().mVoiceChatType;
		for (int i = 0; i < mLines.Count; i++)
		{
			mLines[i].SetActive(mLineTypes[i] == type);
		}
		Refresh();
	}

	/// <summary>
	/// Adds a line for cha to channel type; dirType 1 marks one's own message.
	/// </summary>
	public void OnSendBtnClick(int type, int dirType, ChatData cha)
	{
		ChatGrid grid = GetComponentInChildren<ChatGrid>(true);
		GameObject line = NGUITools.AddChild(grid != null ? grid.gameObject : gameObject, dirType == 1 ? ChatCell2 : ChatCell);
		FillLine(line, cha);
		line.SetActive(type == HRLogicChat.GetInstance().mVoiceChatType);
		mLines.Add(line);
		mLineTypes.Add(type);

		int count = 0;
		for (int i = mLines.Count - 1; i >= 0; i--)
		{
			if (mLineTypes[i] == type && ++count > MaxLinesPerType)
			{
				Destroy(mLines[i]);
				mLines.RemoveAt(i);
				mLineTypes.RemoveAt(i);
			}
		}
		Refresh();
	}

	private void FillLine(GameObject line, ChatData cha)
	{
		Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
		foreach (Transform t in line.GetComponentsInChildren<Transform>(true))
		{
			parts[t.name] = t.gameObject;
		}
		GameObject part;
		if (parts.TryGetValue("LabelName", out part))
		{
			part.GetComponent<UILabel>().text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", cha.Level.ToString()) + " " + cha.PlayName;
			// The scene opens the player's details for a click on "BtnRole_" + id.
			part.name = "BtnRole_" + cha.PlayId.ToString();
			GTScene scene = NGUITools.FindInParents<GTScene>(gameObject);
			if (scene != null)
			{
				UIEventListener.Get(part).onClick = scene.ClickUIButton;
			}
		}
		if (parts.TryGetValue("LabelContent", out part))
		{
			part.GetComponent<UILabel>().text = cha.Content;
		}
		if (parts.TryGetValue("LabelTime", out part))
		{
			part.GetComponent<UILabel>().text = cha.Time0;
		}
		if (parts.TryGetValue("SpriteVip", out part))
		{
			part.SetActive(cha.IsVIP > 0);
		}
		if (parts.TryGetValue("Radio", out part))
		{
			// A voice message is fetched and played by HRLogicChat from the "Radio_" + id name.
			part.SetActive(cha.RecordingId > 0);
			part.name = "Radio_" + cha.RecordingId.ToString();
			UILabel seconds = part.GetComponentInChildren<UILabel>();
			if (seconds != null)
			{
				seconds.text = cha.RecordingTime;
			}
			UIEventListener.Get(part).onClick = HRLogicChat.GetInstance().OnSendBtnClick;
		}
	}

	// Lays the lines out again and shows the newest one.
	private void Refresh()
	{
		ChatGrid grid = GetComponentInChildren<ChatGrid>(true);
		if (grid != null)
		{
			grid.Reposition();
		}
		UIScrollView scrollView = GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			scrollView.ResetPosition();
			scrollView.SetDragAmount(0.0f, 1.0f, false);
		}
		if (scrollBar != null)
		{
			scrollBar.value = 1.0f;
		}
	}
}
