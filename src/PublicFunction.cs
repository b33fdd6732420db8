using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using LitJson;
using Ionic.Zip;
using System.Text.RegularExpressions;

/// <summary>
/// 通用公共方法库
/// </summary>
public static class PublicFunction
{
    /// <summary>
    /// 判断字符串是否为邮箱格式
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsEmail(string input)
    {
        // Either a bracketed three-octet numeric prefix or one or more dotted word labels must
        // follow the '@', then a final part of 2 to 4 letters or 1 to 3 digits. The regex is
        // rebuilt on every call.
        string strPattern = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        Regex reg = new Regex(strPattern);
        return reg.IsMatch(input);
    }
    /// <summary>
    /// 判断是否为数字和英文的格式
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static bool IsNumAndEnCh(string input)
    {
        // The '+' quantifier means an empty string returns false, as does any space or
        // punctuation.
        string strPattern = "^[A-Za-z0-9]+$";
        Regex reg = new Regex(strPattern);
        return reg.IsMatch(input);
    }
    /// <summary>
    /// 判断是否为数字和英文、汉字的格式
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static bool IsNumAndEnChAndChineseCh(string input)
    {
        string strPattern = "^[A-Za-z0-9\u4e00-\u9fa5]+$";
        Regex reg = new Regex(strPattern);
        return reg.IsMatch(input);
    }
    /// <summary>
    /// 编码 Base64
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string CodeToBase64String(string str)
    {
        // Encoding.Default is platform dependent, so text round-trips only if DecodeBase64String
        // runs with the same default encoding.
        byte[] bt = Encoding.Default.GetBytes(str);
        return Convert.ToBase64String(bt);
    }
    /// <summary>
    /// 解码 Base64
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string DecodeBase64String(string str)
    {
        // Convert.FromBase64String throws FormatException on text that is not valid Base64;
        // nothing here catches it.
        byte[] bt = Convert.FromBase64String(str);
        return Encoding.Default.GetString(bt);
    }
    /// <summary>
    /// 将长字符串按指定字符分割转化为字符串列表
    /// </summary>
    /// <param name="splitStr"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public static List<string> GetListStringBySplitString(string splitStr, char c)
    {
        // Null or empty input gives an empty list. Otherwise empty segments are kept, so "a,,b"
        // with ',' yields "a", "", "b".
        List<string> list = new List<string>();
        if (!string.IsNullOrEmpty(splitStr))
        {
            string[] strs = splitStr.Split(c);
            for (int i = 0; i < strs.Length; i++)
            {
                list.Add(strs[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// 将长字符串按指定字符分割转化为字符串列表
    /// </summary>
    /// <param name="splitStr"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public static List<int> GetListIntBySplitString(string splitStr, char c = '_')
    {
        // Segments that fail int.TryParse are logged and dropped rather than stored as 0. With the
        // default '_', "1_2_x" yields [1, 2] plus one warning.
        List<int> list = new List<int>();
        if (!string.IsNullOrEmpty(splitStr))
        {
            string[] strs = splitStr.Split(c);
            for (int i = 0; i < strs.Length; i++)
            {
                int value = 0;
                bool trying = int.TryParse(strs[i], out value);
                if (trying) { list.Add(value); }
                else
                {
                    UnityEngine.Debug.LogWarning(string.Format("string is not int format={0}/splitStr={1}/c={2}",
                        strs[i], splitStr, c));
                }
            }
        }
        else
        {
            // A null or empty input still returns an empty list (never null), with a warning.
            UnityEngine.Debug.LogWarning(string.Format("Null/splitStr={0}/c={1}", splitStr, c));
        }
        return list;
    }
    /// <summary>
    /// 设置纹理与尺寸
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="tex"></param>
    /// <param name="snap"></param>
    /// <param name="size"></param>
    public static void SetTextureImageAndSize(UITexture uiTex, Texture tex, bool snap, Vector2 size)
    {
        // Nothing changes when either argument is null, so the old texture and size stay on the
        // widget.
        if (uiTex != null && tex != null)
        {
            uiTex.mainTexture = tex;
            SetTextureSize(uiTex, snap, size);
        }
    }
    /// <summary>
    /// 设置尺寸
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="snap"></param>
    /// <param name="size"></param>
    public static void SetTextureSize(UITexture uiTex, bool snap, Vector2 size)
    {
        if (uiTex != null)
        {
            // With snap, the texture's native pixel size replaces the passed size; if no texture
            // is set, the passed size is used even with snap.
            if (snap && uiTex.mainTexture != null)
            {
                size = new Vector2(uiTex.mainTexture.width, uiTex.mainTexture.height);
            }
            // The cast truncates, so a size of 10.7 becomes a width of 10.
            uiTex.width = (int)size.x;
            uiTex.height = (int)size.y;
        }
    }
    /// <summary>
    /// 获取Text的组件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="localPath"></param>
    /// <returns></returns>
    public static T GetComponentByLocalPath<T>(this GameObject go, string localPath) where T : Component
    {
        // This extension form always logs a miss; the three-argument overload lets callers such as
        // FindChildByNameInTager keep quiet.
        return GetComponentByLocalPath<T>(go, localPath, true);
    }
    public static T GetComponentByLocalPath<T>(GameObject go, string localPath, bool needWarming) where T : Component
    {
        GameObject obj = null;
        // With no root object the path is searched scene-wide through GameObject.Find; otherwise
        // it is a relative path under go, which may contain '/' separators.
        if (go == null)
        {
            obj = GameObject.Find(localPath);
        }
        else
        {
            // A root with no children skips the lookup, so obj stays null and the miss path below
            // runs.
            if (go.transform.childCount > 0)
            {
                Transform tran = go.transform.FindChild(localPath);
                if (tran != null)
                {
                    obj = tran.gameObject;
                }
            }
        }
        if (obj == null)
        {
            if (needWarming)
            {
                Debug.Log(string.Format("GetComponentByLocalPath Null={0}", localPath));
            }
            return null;
        }
        else
        {
            // Finding the object does not guarantee the component, so the result can still be null
            // when T is absent.
            return obj.GetComponent<T>();
        }
    }
    /// <summary>
    /// 获取该组件以及所有子组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static List<T> GetComponentsAll<T>(GameObject go) where T : Component
    {
        // GetComponentsInChildren already includes go's own component when go is active, so the
        // loop below skips that entry after the separate GetComponent call has added it.
        List<T> list = new List<T>();
        if (go != null)
        {
            // go's own component is fetched separately so it is first in the list and can be
            // filtered out of the children array below.
            T component = go.GetComponent<T>();
            if (component != null)
            {
                list.Add(component);
            }
            T[] children = go.GetComponentsInChildren<T>();
            if (children != null)
            {
                for (int i = 0, imax = children.Length; i < imax; i++)
                {
                    T temp = children[i];
                    if (temp != component)
                    list.Add(temp);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 获取该组件以及所有子组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <param name="includeInactive"></param>
    /// <returns></returns>
    public static List<T> GetComponentsAll<T>(GameObject go, bool includeInactive) where T : Component
    {
        List<T> list = new List<T>();
        if (go != null)
        {
            // Same as the overload above, but includeInactive is passed through so components
            // under inactive children can also be collected.
            T component = go.GetComponent<T>();
            if (component != null)
            {
                list.Add(component);
            }
            T[] children = go.GetComponentsInChildren<T>(includeInactive);
            if (children != null)
            {
                for (int i = 0, imax = children.Length; i < imax; i++)
                {
                    T temp = children[i];
                    if (temp != component)
                    list.Add(temp);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 判断点是否在两个点构成的区域内
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="posLeftDown"></param>
    /// <param name="posRightUp"></param>
    /// <returns></returns>
    public static bool JudgePointIfInScall(Vector3 pos, Vector2 posLeftDown, Vector2 posRightUp)
    {
        try
        {
            // Both bounds are inclusive and pos.z is ignored. For example (1, 1, 9) lies inside
            // (0, 0)-(2, 2), and (2, 0) on the corner also counts.
            if (pos.x >= posLeftDown.x && pos.x <= posRightUp.x && pos.y >= posLeftDown.y && pos.y <= posRightUp.y)
            {
                return true;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return false;
    }
    /// <summary>
    /// 将时间（秒）转换为时分秒格式
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string TransTimeSecondIntToString(int second)
    {
        // The result is zero-padded to at least two digits per field. For example 3725 gives hour
        // 1, min 2, sec 5, which is "01:02:05". Hours are not wrapped at 24, so 360000 gives
        // "100:00:00".
        StringBuilder sb = new StringBuilder();
        try
        {
            int hour = second / 3600;
            int min = (second % 3600) / 60;
            int sec = second % 60;
            if (hour < 10)
            {
                sb.Append("0");
                sb.Append(hour.ToString());
            }
            else
            {
                sb.Append(hour.ToString());
            }
            sb.Append(":");
            if (min < 10)
            {
                sb.Append("0");
                sb.Append(min.ToString());
            }
            else
            {
                sb.Append(min.ToString());
            }
            sb.Append(":");
            if (sec < 10)
            {
                sb.Append("0");
                sb.Append(sec.ToString());
            }
            else
            {
                sb.Append(sec.ToString());
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return sb.ToString();
    }
    /// <summary>
    /// 将时间（秒）转换为时分秒格式
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string TransTimeSecondIntToString(long second)
    {
        // Same formatting as the int overload; the long type lets values beyond int range produce
        // large hour counts.
        StringBuilder sb = new StringBuilder();
        try
        {
            long hour = second / 3600;
            long min = (second % 3600) / 60;
            long sec = second % 60;
            if (hour < 10)
            {
                sb.Append("0");
                sb.Append(hour.ToString());
            }
            else
            {
                sb.Append(hour.ToString());
            }
            sb.Append(":");
            if (min < 10)
            {
                sb.Append("0");
                sb.Append(min.ToString());
            }
            else
            {
                sb.Append(min.ToString());
            }
            sb.Append(":");
            if (sec < 10)
            {
                sb.Append("0");
                sb.Append(sec.ToString());
            }
            else
            {
                sb.Append(sec.ToString());
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return sb.ToString();
    }
    /// <summary>
    /// 将时分秒格式转换为秒
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static int ConvertTimeToSecond(string time)
    {
        // The string needs at least three ':' parts, or indexing times[2] throws. Parts that fail
        // TryParse count as 0, so "01:02:05" gives 3725 and "01:xx:05" gives 3605.
        string[] times = time.Split(':');
        int hour = 0;
        int min = 0;
        int second = 0;
        int.TryParse(times[0], out hour);
        int.TryParse(times[1], out min);
        int.TryParse(times[2], out second);
        hour *= 3600;
        min *= 60;
        second = hour + min + second;
        return second;
    }
    /// <summary>
    /// 适当缩小Transform的scall值
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="targertScall"></param>
    public static void AutoFixTransformScallToTarget(Transform tran, Vector3 targertScall)
    {
        // The scale shrinks uniformly in x and y so neither exceeds the target; it never grows,
        // and z is untouched.
        try
        {
            Vector3 scall = tran.localScale;
            // For example, scale (2, 1, 1) with target (1, 1, 1) gives sum 0.5 and (1, 0.5, 1);
            // the y check then passes unchanged.
            if (scall.x > targertScall.x)
            {
                float sum = targertScall.x / scall.x;
                scall = new Vector3(scall.x * sum, scall.y * sum, scall.z);
            }
            // This runs after the x step on the already reduced scale. For example (1, 3) with
            // target (2, 1) passes the x check and scales by 1/3 to (0.333, 1).
            if (scall.y > targertScall.y)
            {
                float sum = targertScall.y / scall.y;
                scall = new Vector3(scall.x * sum, scall.y * sum, scall.z);
            }
            tran.localScale = scall;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
    }
    /// <summary>
    /// 去除XML中的一些特字符
    /// </summary>
    /// <param name="xmlValue"></param>
    /// <returns></returns>
    public static string RemoveXmlValueSpecialCharacters(string xmlValue)
    {
        // Only these three entities are replaced; any other entity text is left as is.
        string result = xmlValue.Replace("&nbsp;", " ");
        result = result.Replace("&brvbar;", "|");
        result = result.Replace("&gt;", ">");
        return result;
    }
    /// <summary>
    /// 去除Json写入的空格
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public static string DealReplaceJsonSpace(string content)
    {
        // Every '+' becomes a space, and then the regex restores '+' inside timestamps of the form
        // dddd-dd-dd dd:dd:dd. Because \s* allows any spacing between date and time, OutPutMatch
        // turns each space in that match back into '+'.
        string changestr = content.Trim().Replace("+", " ");
        Regex reg = new Regex(@"\d{4}[-](\d{2})[-]\d{2}\s*\d{2}[:]\d{2}[:]\d{2}", RegexOptions.IgnoreCase);
        return reg.Replace(changestr, new MatchEvaluator(OutPutMatch));
    }
    /// <summary>
    /// Match的类型赋值
    /// </summary>
    /// <param name="match"></param>
    /// <returns></returns>
    public static string OutPutMatch(Match match)
    {
        // This is the MatchEvaluator for DealReplaceJsonSpace: each space inside the matched
        // timestamp becomes '+', and the rest of the string is left alone.
        string reg = match.Value;
        reg = reg.Replace(" ", "+");
        return reg;
    }
    /// <summary>
    /// 转化成16位URL编码
    /// </summary>
    /// <param name="unicodeString"></param>
    /// <returns></returns>
    public static string ConvertToUrlCode(string unicodeString)
    {
        // EscapeUriString leaves URI delimiters such as '/', '?' and ':' unescaped, so it suits
        // whole URLs. Use ConvertToUrlEnCode for single parameter values.
        return System.Uri.EscapeUriString(unicodeString);
    }
    /// <summary>
    /// 转化成16位URL编码 UnityEngine
    /// </summary>
    /// <param name="unicodeString"></param>
    /// <returns></returns>
    public static string ConvertToUrlEnCode(string unicodeString)
    {
        // Unlike ConvertToUrlCode, this escapes reserved characters too, so the result is meant
        // for one query value, not a full URL.
        return WWW.EscapeURL(unicodeString);
    }
    /// <summary>
    /// 转换Unicode字符到汉字
    /// </summary>
    /// <param name="unicodeString"></param>
    /// <returns></returns>
    public static string ConvertToChinese(string unicodeString)
    {
        if (string.IsNullOrEmpty(unicodeString))
        {
            return string.Empty;
        }

        string outStr = unicodeString;
        try
        {
            Regex reg = new Regex(@"(?i)\\[uU]([0-9a-f]{4})");
            MatchCollection mc = reg.Matches(unicodeString);
            for (int i = 0, imax = mc.Count; i < imax; i++)      
            {
                Match ma = mc[i];
                // string.Concat turns the char into a one-character string. Replace swaps every
                // copy of that escape at once, so later identical matches find nothing left and
                // change nothing.
                outStr = outStr.Replace(ma.Value,string.Concat(ConverUnicodeStringToChar(ma.Value),string.Empty));
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return outStr;        
    }
    /// <summary>
    /// Unicode字符串转为Char
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private static char ConverUnicodeStringToChar(string str)
    {
        char result = (char)0;
        try
        {
            // Remove(0, 2) strips the backslash and 'u', leaving the four hex digits to parse. On
            // failure the method logs and returns char 0.
            result = (char)(int.Parse(str.Remove(0, 2), System.Globalization.NumberStyles.HexNumber));
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return result;        
    }
    /// <summary>
    /// 将Utf8编码转化为中文
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string UTF8ToGB2312(string str)
    {
        try
        {
            // A null input returns an empty string, while any exception during decoding returns
            // null, so callers can see either.
            if (str == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            List<byte> bytes = new List<byte>();
            int len = str.Length;
            int i = 0;
            while (i != len)
            {
                // This collects %XX sequences as bytes and decodes each run as UTF-8.
                // HexUnescape moves i past the escape it reads.
                if (Uri.IsHexEncoding(str, i))
                {
                    bytes.Add((byte)Uri.HexUnescape(str, ref i));
                }
                else
                {
                    if (bytes.Count > 0)
                    {
                        // A run of escapes is decoded together because one multi-byte UTF-8
                        // character spans several %XX escapes; for example three escapes such as
                        // %E4%B8%AD decode as one character.
                        sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                        bytes.Clear();
                    }
                    // Plain characters move i forward here. Escapes move it inside HexUnescape, so
                    // the loop ends exactly at len.
                    sb.Append(str[i++]);
                }
            }
            // A string ending in escapes leaves its last run in bytes, so it must be flushed after
            // the loop.
            if (bytes.Count > 0)
            {
                sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
            }
            // The '+' replacement runs after decoding, so literal '+' characters and any that came
            // from %2B both become spaces.
            return sb.ToString().Replace("+", " ");
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// 将List转换为Json数据
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static string TransListToJson(List<string> list)
    {
        StringBuilder sb = new StringBuilder();
        try
        {
            // Items are joined with commas only, with no brackets or quotes added, so each item
            // must already be valid JSON text. A null list throws inside the try and returns "".
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append(list[i]);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return sb.ToString();
    }
    /// <summary>
    /// 将字典转换为Json数据
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    public static string TransToJson(Dictionary<string, string> dic)
    {
        // This builds a flat JSON object by hand; keys are written unescaped, so they must not
        // contain quotes.
        StringBuilder sb = new StringBuilder("{");
        try
        {
            int index = 0;
            foreach (var item in dic.Keys)
            {
                if (index > 0)
                {
                    sb.Append(",");
                }
                string value = dic[item];
                // A null value becomes an empty string, so {"k": null} is written as "k":"".
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    // Braces are stripped and TransCodeEnToCn swaps quotes, colons and commas for
                    // full-width forms, so a value cannot break the hand-built JSON. For example
                    // "x,y" is written as "x，y".
                    value = value.Replace("{", string.Empty);
                    value = value.Replace("}", string.Empty);
                    value = TransCodeEnToCn(value);
                }
                sb.Append("\"");
                sb.Append(item);
                sb.Append("\":\"");
                sb.Append(value);
                sb.Append("\"");
                index++;
            }
            // If dic is null, the foreach throws before this line, and the caught path returns
            // just "{".
            sb.Append("}");
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return sb.ToString();
    }
    /// <summary>
    /// 转化特殊字符的英文编码为中文
    /// 去除不包括中英文格式不友好的
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static string TransCodeEnToCn(string code)
    {
        // Null is passed straight through, unlike most helpers here, which return empty strings.
        if (code == null)
        {
            return null;
        }
        code = code.Replace("{", "{");
        code = code.Replace("}", "}");
        // Brackets, double quotes, colons and commas are mapped to full-width forms, so "a:b"
        // becomes "a：b". '+' becomes a space, and '#' and '$' are removed.
        code = code.Replace("[", "【");
        code = code.Replace("]", "】");
        code = code.Replace("\"", "“");
        code = code.Replace(":", "：");
        code = code.Replace(",", "，");
        code = code.Replace("+", " ");
        code = code.Replace("#", string.Empty);
        code = code.Replace("$", string.Empty);
        code = code.Replace("/*", "*");
        code = code.Replace("*/", "*");
        return code;
    }
    /// <summary>
    /// 解析Json数据转成字典数据
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> JsonDeserializeObject(string jsonString)
    {
        // On a parse failure the empty dictionary made here is returned, so callers get an empty
        // dictionary rather than null and only the log shows the error.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        try
        {
            // LitJson maps the top-level object onto Dictionary<string, string>, so this suits
            // flat objects whose values are strings.
            dic = JsonMapper.ToObject<Dictionary<string, string>>(jsonString);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("jsonString=" + jsonString + "/" + e.Message);
        }
        return dic;
    }
    /// <summary>
    /// 解析Json数据并获取sid
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> DecodeJsonSid(string jsonString)
    {
        Dictionary<string, string> dicData = new Dictionary<string, string>();
        // Only the keys "bid", "sid" and "json" are read. bid and sid are taken as text, while
        // json is serialized back to JSON text.
        JsonData js = JsonMapper.ToObject(jsonString);
        if (js != null && js.Count > 0)
        {
            JsonData jsBid = js["bid"];
            if (jsBid != null)
            {
                dicData.Add("bid", jsBid.ToString());
            }
            JsonData jsSid = js["sid"];
            if (jsSid != null)
            {
                dicData.Add("sid", jsSid.ToString());
            }
            JsonData jsJson = js["json"];
            if (jsJson != null)
            {
                dicData.Add("json", jsJson.ToJson());
            }
        }
        return dicData;
    }
    /// <summary>
    /// 解析Json数据先执行状态
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> DecodeJsonResult(string jsonString)
    {
        Dictionary<string, string> dicData = new Dictionary<string, string>();
        JsonData js = JsonMapper.ToObject(jsonString);
        // "st" holds the status object. JudgeDataOk and JudgeDataDetail later read its "cd" and
        // "dt" entries from the dictionary returned here.
        JsonData jsData = js["st"];
        if (jsData != null && jsData.Count > 0)
        {
            dicData = JsonDeserializeObject(jsData.ToJson());
        }
        return dicData;
    }
    /// <summary>
    /// 解析Json数据返回反回的数据
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> DecodeJson(string jsonString)
    {
        Dictionary<string, string> dicData = new Dictionary<string, string>();
        JsonData js = JsonMapper.ToObject(jsonString);
        // "da" is only read when the reply has at least two top-level members, as in a reply
        // carrying both "st" and "da".
        if (js.Count >= 2)
        {
            JsonData jsData = js["da"];
            if (jsData != null && jsData.Count > 0)
            {
                dicData = JsonDeserializeObject(jsData.ToJson());
            }
        }
        return dicData;
    }
    /// <summary>
    /// 解析Json数据先执行状态,返回反回的数据
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> DecodeJson(string jsonString, out Dictionary<int, Dictionary<string, string>> dicData)
    {
        //状态
        Dictionary<string, string> dicSt = new Dictionary<string, string>();
        // dicData is assigned first, so the out parameter is always a non-null dictionary even
        // when "da" is missing.
        dicData = new Dictionary<int, Dictionary<string, string>>();
        JsonData js = JsonMapper.ToObject(jsonString);
        JsonData jsSt = js["st"];
        if (jsSt != null && jsSt.Count > 0)
        {
            dicSt = JsonDeserializeObject(jsSt.ToJson());//状态
        }
        if (js.Count >= 2)
        {
            JsonData jsData = js["da"];
            if (jsData != null && jsData.Count > 0)
            {
                // Each element of "da" is flattened on its own and keyed by its position. Empty
                // elements are skipped, so keys can have gaps; for example [{..}, {}, {..}] gives
                // keys 0 and 2.
                for (int i = 0; i < jsData.Count; i++)//数据
                {
                    JsonData jsTempData = jsData[i];
                    if (jsTempData != null && jsTempData.Count > 0)
                    {
                        Dictionary<string, string> dic = JsonDeserializeObject(jsTempData.ToJson());
                        if (!dicData.ContainsKey(i))
                        {
                            dicData.Add(i, dic);
                        }
                    }
                }
            }
        }
        return dicSt;
    }
    /// <summary>
    /// 解析Json数据先执行状态,返回反回的数据
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    public static Dictionary<string, string> DecodeJson(string jsonString, out Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicData)
    {
        //状态
        Dictionary<string, string> dicSt = new Dictionary<string, string>();
        // The result has three levels: the "da" member name, then a sub-key, then a dictionary
        // whose keys hold the values. The nested GetStringFromDic, GetIntFromDic and GetDicFromDic
        // overloads read this shape.
        dicData = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        JsonData js = JsonMapper.ToObject(jsonString);
        JsonData jsSt = js["st"];
        if (jsSt != null && jsSt.Count > 0)
        {
            dicSt = JsonDeserializeObject(jsSt.ToJson());//状态
        }
        if (js.Count >= 2)
        {
            JsonData jsData = js["da"];
            if (jsData != null)
            {
                // Nested arrays and objects would break the flat parse in JsonDeserializeObject.
                // Each nested member's JSON text is therefore swapped in temp1 for a quoted string
                // "Array.<base64>" or "Object.<base64>", so the whole "da" object parses as plain
                // strings.
                String temp1 = jsData.ToJson();
                for (int i = 0; i < jsData.Count; i++)
                {
                    JsonData ss = jsData[i];
                    if (ss != null)
                    {
                        JsonType jsonType = ss.GetJsonType();
                        if (jsonType == JsonType.Array)
                        {
                            string tempS = string.Format("\"Array.{0}\"", CodeToBase64String(ss.ToJson()));
                            // string.Replace swaps every occurrence of that exact JSON text, so
                            // identical nested values elsewhere in temp1 are encoded too.
                            temp1 = temp1.Replace(ss.ToJson(), tempS);
                        }
                        else if (jsonType == JsonType.Object)
                        {
                            string tempS = string.Format("\"Object.{0}\"", CodeToBase64String(ss.ToJson()));
                            temp1 = temp1.Replace(ss.ToJson(), tempS);
                        }
                    }
                }
                //字典
                Dictionary<string, string> dicTemp = JsonDeserializeObject(temp1);
                //List Or Dic
                if (dicTemp != null && dicTemp.Count > 0)
                {
                    foreach (var item in dicTemp.Keys)
                    {
                        //字符串
                        string value = dicTemp[item];
                        if (value == null)
                        {
                            continue;
                        }
                        //将值转为字典
                        Dictionary<string, Dictionary<string, string>> dicChildTemp = new Dictionary<string, Dictionary<string, string>>();
                        // Array members are decoded back and each non-empty element is flattened,
                        // keyed "0", "1" and so on. For example "l":[{"x":"2"}] gives
                        // dicData["l"]["0"] = {"x":"2"}.
                        if (value.StartsWith("Array."))
                        {
                            value = value.Replace("Array.", string.Empty);
                            value = DecodeBase64String(value);
                            JsonData jsTempData = JsonMapper.ToObject(value);
                            if (jsTempData != null && jsTempData.Count > 0)
                            {
                                for (int j = 0; j < jsTempData.Count; j++)
                                {
                                    JsonData jsChildData = jsTempData[j];
                                    if (jsChildData != null && jsChildData.Count > 0)
                                    {
                                        Dictionary<string, string> dic = JsonDeserializeObject(jsChildData.ToJson());
                                        if (!dicChildTemp.ContainsKey(j.ToString()))
                                        {
                                            dicChildTemp.Add(j.ToString(), dic);
                                        }
                                    }
                                }
                            }
                        }
                        else if (value.StartsWith("Object."))
                        {
                            // Object members become one entry per child key, whose dictionary has
                            // the child's value as its only key. For example "p":{"a":"1"} gives
                            // dicData["p"]["a"] = {"1": null}.
                            value = value.Replace("Object.", string.Empty);
                            value = DecodeBase64String(value);
                            Dictionary<string, string> dic = JsonDeserializeObject(value);
                            foreach (var childItem in dic.Keys)
                            {
                                string childValue = dic[childItem];
                                Dictionary<string, string> dicChild = new Dictionary<string, string>();
                                dicChild.Add(childValue, null);
                                if (!dicChildTemp.ContainsKey(childItem))
                                {
                                    dicChildTemp.Add(childItem, dicChild);
                                }
                            }
                        }
                        else
                        {
                            // The scalar is stored as a key. Null scalars are skipped above,
                            // because dictionary keys cannot be null.
                            dicChildTemp.Add(value, null);
                        }
                        // A first occurrence of a member name wins; later duplicates are ignored.
                        if (!dicData.ContainsKey(item))
                        {
                            dicData.Add(item, dicChildTemp);
                        }
                    }
                }
            }
        }
        return dicSt;
    }
    /// <summary>
    /// 判断执行状态
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    public static int JudgeDataOk(Dictionary<string, string> dic)
    {
        try
        {
            // The status code lives under "cd". A missing key, null dictionary or text that
            // int.Parse rejects all return -1, and the parse error is caught and logged.
            if (dic != null && dic.ContainsKey("cd"))
            {
                return int.Parse(dic["cd"]);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return -1;
    }
    /// <summary>
    /// 获取执行提示
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    public static string JudgeDataDetail(Dictionary<string, string> dic)
    {
        try
        {
            // The message text lives under "dt"; missing gives an empty string, never null.
            if (dic != null && dic.ContainsKey("dt"))
            {
                return dic["dt"];
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
        }
        return string.Empty;
    }
    /// <summary>
    /// 判断执行状态并给出提示
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="detail"></param>
    /// <returns></returns>
    public static int JudgeDataResultAndDetail(Dictionary<string, string> dic, out string detail)
    {
        try
        {
            // detail is assigned before the code is read, so the out parameter is set on every
            // path, including the catch.
            detail = JudgeDataDetail(dic);
            return JudgeDataOk(dic);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(string.Format("Catch={0}", e.Message));
            detail = string.Format("Catch={0}", e.Message);
            return -1;
        }
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetStringFromDic(Dictionary<string, string> dic, string key)
    {
        // A missing key or null dictionary logs a warning and returns null; a present key returns
        // its value even when that value is null.
        if (dic != null && dic.ContainsKey(key))
        {
            return dic[key];
        }
        else
        {
            Debug.LogWarning(string.Format("GetStringFromDic：Key={0}/字典为空或者关键字不存在！", key));
        }
        return null;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetIntFromDic(Dictionary<string, string> dic, string key)
    {
        if (dic != null && dic.ContainsKey(key))
        {
            // Three outcomes are possible: no dictionary or no key gives -1, a null or empty value
            // gives 0, and text TryParse rejects also gives 0 because TryParse zeroes its out
            // value.
            if (dic[key] == null || dic[key] == string.Empty)
            {
                return 0;
            }
            else
            {
                int value = 0;
                int.TryParse(dic[key], out value);
                return value;
            }
        }
        else
        {
            Debug.LogWarning(string.Format("GetIntFromDic：Key={0}/字典为空或者关键字不存在！", key));
        }
        return -1;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static long GetLongFromDic(Dictionary<string, string> dic, string key)
    {
        if (dic != null && dic.ContainsKey(key))
        {
            // Same rules as GetIntFromDic: -1 when absent, 0 for empty or unparseable text.
            if (dic[key] == null || dic[key] == string.Empty)
            {
                return 0;
            }
            else
            {
                long value = 0;
                long.TryParse(dic[key], out value);
                return value;
            }
        }
        else
        {
            Debug.LogWarning(string.Format("GetLongFromDic：Key={0}/字典为空或者关键字不存在！", key));
        }
        return -1;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetFloatFromDic(Dictionary<string, string> dic, string key)
    {
        if (dic != null && dic.ContainsKey(key))
        {
            // float.TryParse uses the current culture, so the decimal separator it accepts depends
            // on the device locale.
            if (dic[key] == null || dic[key] == string.Empty)
            {
                return 0;
            }
            else
            {
                float value = 0;
                float.TryParse(dic[key], out value);
                return value;
            }
        }
        else
        {
            Debug.LogWarning(string.Format("GetFloatFromDic：Key={0}/字典为空或者关键字不存在！", key));
        }
        return -1;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key1"></param>
    /// <param name="key2"></param>
    /// <returns></returns>
    public static string GetStringFromDic(Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic, string key1, string key2 = null)
    {
        if (dic != null && dic.ContainsKey(key1))
        {
            Dictionary<string, Dictionary<string, string>> dicTemp = dic[key1];
            // With no key2, the first key of the second level is returned. For a scalar member,
            // for example "n":"5", that key is the value "5".
            if (key2 == null)
            {
                foreach (var item in dicTemp.Keys)
                {
                    return item;
                }
            }
            else
            {
                // With key2, the first key of the third level is returned. For an object member
                // "p":{"a":"1"}, key2 "a" yields "1"; for an array member, key2 "0" yields the
                // first field name of element 0.
                if (dicTemp.ContainsKey(key2))
                {
                    Dictionary<string, string> dicChild = dicTemp[key2];
                    foreach (var item in dicChild.Keys)
                    {
                        return item;
                    }
                }
            }
        }
        // This runs when a key is missing and also when the matching dictionary has no keys,
        // because the loops above return on their first key.
        Debug.LogWarning(string.Format("GetStringFromDic：Key1={0}/Key2={1}/字典为空或者关键字不存在！", key1, key2));
        return null;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key1"></param>
    /// <param name="key2"></param>
    /// <returns></returns>
    public static int GetIntFromDic(Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic, string key1, string key2 = null)
    {
        if (dic != null && dic.ContainsKey(key1))
        {
            Dictionary<string, Dictionary<string, string>> dicTemp = dic[key1];
            if (key2 == null)
            {
                foreach (var item in dicTemp.Keys)
                {
                    // int.Parse is not guarded, so non-numeric text throws to the caller. Absent
                    // data instead returns 0 below, not -1 as in the flat GetIntFromDic.
                    return int.Parse(item);
                }
            }
            else
            {
                if (dicTemp.ContainsKey(key2))
                {
                    Dictionary<string, string> dicChild = dicTemp[key2];
                    foreach (var item in dicChild.Keys)
                    {
                        return int.Parse(item);
                    }
                }
            }
        }
        Debug.LogWarning(string.Format("GetIntFromDic：Key1={0}/Key2={1}/字典为空或者关键字不存在！", key1, key2));
        return 0;
    }
    /// <summary>
    /// 获取字典数据
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static Dictionary<string, Dictionary<string, string>> GetDicFromDic(Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic, string key)
    {
        // This returns the second-level dictionary itself, not a copy, so changes the caller makes
        // show up in dic.
        if (dic != null && dic.ContainsKey(key))
        {
            return dic[key];
        }
        else
        {
            Debug.LogWarning(string.Format("GetDicFromDic：Key={0}/字典为空或者关键字不存在！", key));
        }
        return null;
    }
    /// <summary>
    /// 将字符串按#分割获取指定字符串
    /// </summary>
    /// <param name="text"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string GetStringFromText(string text, int index)
    {
        return GetStringFromText(text, index, '#');
    }
    /// <summary>
    /// 将字符串按指定字符分割获取指定字符串
    /// </summary>
    /// <param name="text"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string GetStringFromText(string text, int index, char split)
    {
        string result = string.Empty;
        // text must not be null. An out-of-range index returns an empty string; for example
        // "a#b#c" with index 1 gives "b", and with index 5 gives "".
        string[] strs = text.Split(split);
        if (index >= 0 && index < strs.Length)
        {
            result = strs[index];
            return result;
        }
        return result;
    }
    /// <summary>
    /// 将字符串按#分割获取指定字符串并转化为int格式数据
    /// </summary>
    /// <param name="text"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int GetIntFromText(string text, int index)
    {
        return GetIntFromText(text, index, '#');
    }
    /// <summary>
    /// 将字符串按指定字符分割获取指定字符串并转化为int格式数据
    /// </summary>
    /// <param name="text"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int GetIntFromText(string text, int index, char split)
    {
        // An out-of-range index or unparseable segment gives 0. For example "3#x" with index 1
        // gives 0, the same as a real 0.
        string[] strs = text.Split(split);
        if (index >= 0 && index < strs.Length)
        {
            string str = strs[index];
            int result = 0;
            int.TryParse(str, out result);
            return result;
        }
        return 0;
    }
    /// <summary>
    /// 移除GameObject所有子物体
    /// </summary>
    /// <param name="targe"></param>
    public static void DestoryTargeAllChildren(GameObject targe)
    {
        Transform tran = targe.transform;
        if (tran == null)
        {
            Debug.LogWarning("DestoryTargeChildren / tran is Null !");
            return;
        }
        if (tran.childCount > 0)
        {
            // Object.Destroy is deferred to the end of the frame, so childCount and the child
            // indices stay stable while this loop runs. The children remain present until then.
            for (int i = 0; i < tran.childCount; i++)
            {
                UnityEngine.Object.Destroy(tran.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// 移除GameObject所有子物体保留其中一个指定的物体
    /// </summary>
    /// <param name="targe"></param>
    /// <param name="go"></param>
    public static void DestoryTargeAllChildren(GameObject targe, GameObject go)
    {
        Transform tran = targe.transform;
        if (tran == null)
        {
            Debug.LogWarning("DestoryTargeChildren / tran is Null !");
            return;
        }
        if (tran.childCount > 0)
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject temp = tran.GetChild(i).gameObject;
                // The one child equal to go is kept; passing null keeps nothing.
                if (!temp.Equals(go))
                {
                    UnityEngine.Object.Destroy(temp);
                }
            }
        }
    }
    /// <summary>
    /// 移除GameObject所有子物体保留其中2个指定的物体
    /// </summary>
    /// <param name="targe"></param>
    /// <param name="go"></param>
    /// <param name="go2"></param>
    public static void DestoryTargeAllChildren(GameObject targe, GameObject go, GameObject go2)
    {
        Transform tran = targe.transform;
        if (tran == null)
        {
            Debug.LogWarning("DestoryTargeChildren / tran is Null !");
            return;
        }
        if (tran.childCount > 0)
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject temp = tran.GetChild(i).gameObject;
                // The two given children are kept and every other child is queued for destruction.
                if (temp != go && temp != go2)
                {
                    UnityEngine.Object.Destroy(temp);
                }
            }
        }
    }
    /// <summary>
    /// 寻找子类并返回
    /// </summary>
    /// <param name="targe"></param>
    /// <param name="Name"></param>
    /// <returns></returns>
    public static GameObject FindChildByNameInTager(GameObject targe, string Name)
    {
        if (targe == null)
        {
            return null;
        }
        // Name is treated as a relative path under targe, so it can name a grandchild such as
        // "A/B". Misses are not logged.
        Transform child = GetComponentByLocalPath<Transform>(targe, Name, false);
        if (child != null)
        {
            return child.gameObject;
        }
        return null;
    }
    /// <summary>
    /// 计算两个物体的世界相对坐标，将坐标权限赋给物体1并返回
    /// </summary>
    /// <param name="obj1">赋权限的物体1</param>
    /// <param name="obj2">参考物体2</param>
    /// <returns></returns>
    public static Vector3 CountVector3FromObj1ToObj2(GameObject obj1, GameObject obj2)
    {
        if (obj2 != null && obj1 != null)
        {
            // obj1 is moved onto obj2's world position only long enough to read that point in
            // obj1's parent space, then its old local position is restored. The call returns that
            // point and leaves obj1 where it was.
            Vector3 pos1 = obj1.transform.localPosition;
            obj1.transform.position = obj2.transform.position;
            Vector3 pos = obj1.transform.localPosition;
            obj1.transform.localPosition = pos1;
            return pos;
        }
        return Vector3.zero;
    }
    /// <summary>
    /// 将文本前后以及文本颜色链接
    /// </summary>
    /// <param name="colorFront">前面的颜色</param>
    /// <param name="label">文本</param>
    /// <param name="colorBehind">后面的颜色</param>
    public static string SetLabelColor(string colorFront, string label, string colorBehind)
    {
        // The strings are simply concatenated, so the caller supplies the colour markup; for
        // example "[ff0000]" + "Hi" + "[-]" in NGUI colour syntax.
        StringBuilder build = new StringBuilder(colorFront);
        build.Append(label);
        build.Append(colorBehind);
        return build.ToString();
    }
    /// <summary>
    /// 判断星级数字是否有效
    /// </summary>
    /// <param name="star"></param>
    /// <returns></returns>
    public static int StarConditions(int star)
    {
        // Values are clamped to the range 1 to 4, so 0 gives 1 and 9 gives 4.
        if (star < 1)
        {
            star = 1;
        }
        else if (star > 4)
        {
            star = 4;
        }
        return star;
    }
    /// <summary>
    /// The panel clip region and the object's bounds are converted to world points with the main
    /// camera from HRSceneManager. direction 0 checks only the vertical extent and direction 1 only
    /// the horizontal; any other direction always returns true.
    /// </summary>
    public static bool GameObjectIsInCropArea(GameObject obj, Vector2 size, UIPanel panel, int direction)
    {
        // baseClipRegion packs centre x, y into x and y and size into z and w.
        Vector2 scropcenter = new Vector2(panel.baseClipRegion.x, panel.baseClipRegion.y);
        Vector2 scropsize = new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w);
        Vector2 sobjleftUp = new Vector2(obj.transform.localPosition.x + size.x / 2, obj.transform.localPosition.y - size.y / 2);
        Vector2 sobjrightDown = new Vector2(obj.transform.localPosition.x - size.x / 2, obj.transform.localPosition.y + size.y / 2);

        //计算裁剪区域的范围
        float left = scropcenter.x + scropsize.x / 2;
        float right = scropcenter.x - scropsize.x / 2;
        float up = scropcenter.y + scropsize.y / 2;
        float down = scropcenter.y - scropsize.y / 2;
        //获取当前摄像机
        Vector2 WleftUp = (Vector2)HRSceneManager.GetInstance().GetMainCamera().ScreenToWorldPoint(new Vector2(left, up));
        Vector2 WrightDown = (Vector2)HRSceneManager.GetInstance().GetMainCamera().ScreenToWorldPoint(new Vector2(right, down));
        Vector2 WobjleftUp = (Vector2)HRSceneManager.GetInstance().GetMainCamera().ScreenToWorldPoint(sobjleftUp);
        Vector2 WobjrightDown = (Vector2)HRSceneManager.GetInstance().GetMainCamera().ScreenToWorldPoint(sobjrightDown);
        if (WleftUp.y < WobjleftUp.y || WrightDown.y > WobjrightDown.y)
        {
            if (direction == 0)
            {
                return false;
            }
        }
        if (WleftUp.x < WobjleftUp.x || WrightDown.x > WobjrightDown.x)
        {
            if (direction == 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 计算时间差
    /// </summary>
    /// <param name="stringPastDate">传进来日期</param>
    /// <returns></returns>
    public static int DaysBetween(string stringPastDate)
    {
        DateTime a;
        // A string TryParse rejects leaves a at DateTime.MinValue, giving a very large day count.
        // The result counts whole days from the given date to today's midnight, so a date three
        // days ago returns 3.
        DateTime.TryParse(stringPastDate, out a);
        string time = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString();
        DateTime b;
        DateTime.TryParse(time, out b);
        return (b - a).Days;
    }
    /// <summary>
    /// 复制组件
    /// </summary>
    /// <param name="incomplete"></param>
    /// <param name="complete"></param>
    /// <returns></returns>
    public static GameObject CopyComponent(GameObject incomplete, GameObject complete)
    {
        // Transforms are paired by index in hierarchy order, so both trees need matching layouts
        // and complete needs at least as many transforms, including inactive ones.
        Transform[] astransform = incomplete.GetComponentsInChildren<Transform>(true);

        Transform[] bsomething = complete.GetComponentsInChildren<Transform>(true);

        for (int i = 0, imax = astransform.Length; i < imax; ++i)
        {
            CopyComponentObj(astransform[i].gameObject, bsomething[i].gameObject);
        }

        return incomplete;
    }

    private static void CopyComponentObj(GameObject incomplete, GameObject complete)
    {  

        UISprite su = null;
        UILabel lu;
        UILabel label = complete.GetComponent<UILabel>();
        UISprite sprite = complete.GetComponent<UISprite>();
        
        // A new UISprite is added to incomplete and the source sprite's atlas, name, type, pivot,
        // depth, colour and size are copied across.
        if (sprite != null)
        {
            su = incomplete.AddComponent<UISprite>();
            if (su != null)
            {
                su.atlas = sprite.atlas;
                su.type = sprite.type;
                su.flip = sprite.flip;
                su.spriteName = sprite.spriteName;
                su.centerType = sprite.centerType;
                su.slicedFilled = sprite.slicedFilled;
                su.pivot = sprite.pivot;
                su.depth = sprite.depth;
                su.color = sprite.color;
                su.width = sprite.width;
                su.height = sprite.height;
            }
        }
        // Label settings are copied the same way, covering font, text, layout, effects, colour,
        // depth and size.
        if (label != null)
        {
            lu = incomplete.AddComponent<UILabel>();
            if (lu != null)
            {
                lu.trueTypeFont = label.trueTypeFont;
                lu.bitmapFont = label.bitmapFont;
                lu.fontSize = label.fontSize;
                lu.material = label.material;
                lu.text = label.text;
                lu.overflowMethod = label.overflowMethod;
                lu.alignment = label.alignment;
                lu.keepCrispWhenShrunk = label.keepCrispWhenShrunk;
                lu.applyGradient = label.applyGradient;
                lu.gradientTop = label.gradientTop;
                lu.gradientBottom = label.gradientBottom;
                lu.effectStyle = label.effectStyle;
                lu.effectColor = label.effectColor;
                lu.effectDistance = label.effectDistance;
                lu.spacingX = label.spacingX;
                lu.spacingY = label.spacingY;
                lu.maxLineCount = label.maxLineCount;
                lu.color = label.color;
                lu.pivot = label.pivot;
                lu.depth = label.depth;
                lu.width = label.width;
                lu.height = label.height;
            }
        }
    }

    /// <summary>
    /// 返回邮件时间间隔
    /// </summary>
    /// <param name="DateTime1">邮件时间</param>
    /// <param name="DateTime2">现在时间</param>
    /// <returns></returns>
    public static string DateDiff(DateTime DateTime1, DateTime DateTime2)
    {
        string strReturn = null;
        TimeSpan ts = DateTime2 - DateTime1;
        // Whole days from 1 to 7 are shown as that count, and anything longer is shown as 7 days.
        if (ts.Days >= 1)
        {
            if (ts.Days <= 7)
            {
                strReturn = ts.Days.ToString() + PLocalization.Localize("UIMailDateDay");
            }
            else
            {
                strReturn = "7" + PLocalization.Localize("UIMailDateDay");
            }
        }
        else
        {
            // Under one day, the hours component is shown when above 1; otherwise the minutes
            // component is shown.
            if (ts.Hours > 1)
            {
                strReturn = ts.Hours.ToString() + PLocalization.Localize("UIMailDateHou");
            }
            else
            {
                strReturn = ts.Minutes.ToString() + PLocalization.Localize("UIMailDateMin");
            }
        }
        return strReturn;
    }
}
