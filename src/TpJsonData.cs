/*
 * Wraps a LitJson JsonData so string-key lookups never throw on absent data: a null value, a
 * non-object value or a missing key all yield an empty-string JsonData, which callers cast to
 * string and compare.
 */
using LitJson;

public class TpJsonData
{
    JsonData m_jsonData;
    TpJsonData(JsonData data)
    {
        this.m_jsonData = data;
    }

    public JsonData GetJsonData()
    {
        return m_jsonData;
    }

    /// <summary>
    /// Example: on {"bid":"10"}, this["sid"] returns the empty string, so (string)jd["sid"] is ""
    /// instead of failing.
    /// </summary>
    public JsonData this[string key]
    {
        get
        {
            if (m_jsonData==null)
            {
                return string.Empty;
            }
            System.Collections.IDictionary dict = m_jsonData as System.Collections.IDictionary;
            if (dict == null || !m_jsonData.IsObject)
            {
                return string.Empty;
            }
            if (!dict.Contains(key))
            {
                return string.Empty;
            }
            return m_jsonData[key];
        }
        set
        {

        }
    }

    /// <summary>
    /// Unlike the string indexer, this forwards to JsonData without any null, type or range checks.
    /// </summary>
    public JsonData this[int key]
    {
        get
        {
            return m_jsonData[key];
        }
        set
        {

        }
    }

    public static implicit operator TpJsonData(JsonData data)
    {
        return new TpJsonData(data);
    }

    public static explicit operator JsonData(TpJsonData data)
    {
        return data.GetJsonData();
    }
}
