using System.Collections;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// The novice guide events and their steps, read from SQLite on the first lookup.
/// </summary>
public class HRXmlNoviceGuide
{
	private static HRXmlNoviceGuide mInstance;

	private Dictionary<int, NoviceGuideData> mDicNoviceGuideData = new Dictionary<int, NoviceGuideData>();

	public static HRXmlNoviceGuide GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlNoviceGuide();
		}
		return mInstance;
	}

	/// <summary>
	/// Yields once; the table loads on the first lookup.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		yield return 1;
	}

	/// <summary>
	/// The event with its steps in table order, or null. Each row of b_novice_guide_tb is one step;
	/// the event's own fields come from its first row.
	/// </summary>
	public NoviceGuideData GetNoviceGuideDataByEventId(int eventId)
	{
		if (mDicNoviceGuideData.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_novice_guide_tb");
			while (query.Step())
			{
				int id = query.GetInteger("EventID");
				NoviceGuideData data = null;
				if (!mDicNoviceGuideData.TryGetValue(id, out data))
				{
					data = new NoviceGuideData();
					data.EventId = id;
					data.OpenLevel = query.GetInteger("OpenLevel");
					data.LevelIndex = query.GetInteger("LevelIndex");
					data.GroupType = query.GetInteger("GroupType");
					mDicNoviceGuideData.Add(id, data);
				}
				GuideBaseData step = new GuideBaseData();
				step.DisplayType = (GUIDEDISPLAYTYPE)query.GetInteger("DisplayType");
				step.Description = query.GetString("Description");
				step.Description1 = query.GetString("Description1");
				step.Description2 = query.GetString("Description2");
				step.VoiceId = query.GetInteger("VoiceID");
				data.ListBaseData.Add(step);
			}
		}
		NoviceGuideData result = null;
		mDicNoviceGuideData.TryGetValue(eventId, out result);
		return result;
	}
}
