using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Fills atlases and fonts that are built at run time from text assets: sprite frames from a
/// texture-packer JSON file, nine-slice borders from a border file, glyphs from a text BMFont file.
/// </summary>
public static class PNGUIJson
{
	/// <summary>
	/// Reads the border file. Its JSON maps each texture name to its sprites and each sprite to
	/// [left, bottom, right, top], e.g. {"PublicUI1": {"btn_1": [10, 8, 10, 8]}}. Returns the borders
	/// by sprite name; dicTexture gets each texture name once (key and value alike), in file order.
	/// </summary>
	public static Dictionary<string, Vector4> LoadBorderData(TextAsset asset, out Dictionary<string, string> dicTexture)
	{
		Dictionary<string, Vector4> dicBorder = new Dictionary<string, Vector4>();
		dicTexture = new Dictionary<string, string>();
		JsonData root = Parse(asset);
		if (root == null || !root.IsObject)
		{
			return dicBorder;
		}
		foreach (string texName in root.Keys)
		{
			if (!dicTexture.ContainsKey(texName))
			{
				dicTexture.Add(texName, texName);
			}
			JsonData sprites = root[texName];
			if (sprites == null || !sprites.IsObject)
			{
				continue;
			}
			foreach (string spriteName in sprites.Keys)
			{
				JsonData b = sprites[spriteName];
				if (b == null || !b.IsArray || b.Count < 4)
				{
					Debug.LogWarning(string.Format("PNGUIJson border bad/Texture={0}/Sprite={1}", texName, spriteName));
					continue;
				}
				dicBorder[spriteName] = new Vector4(ToInt(b[0]), ToInt(b[1]), ToInt(b[2]), ToInt(b[3]));
			}
		}
		return dicBorder;
	}

	/// <summary>
	/// Replaces the atlas's sprite list with the frames of a texture-packer JSON file ("frames" as an
	/// object keyed by file name, or as an array of entries with "filename"), in file order. Sprite
	/// names drop the image extension; trimmed frames get padding; borders come from dicBorderData when given.
	/// </summary>
	public static void LoadSpriteData(UIAtlas atlas, TextAsset asset, Dictionary<string, Vector4> dicBorderData)
	{
		if (atlas == null)
		{
			return;
		}
		JsonData root = Parse(asset);
		if (root == null || !root.IsObject || !root.ContainsKey("frames"))
		{
			Debug.LogWarning("PNGUIJson: no frames in sprite data");
			return;
		}
		List<UISpriteData> list = new List<UISpriteData>();
		JsonData frames = root["frames"];
		if (frames.IsObject)
		{
			foreach (string key in frames.Keys)
			{
				AddSprite(list, key, frames[key], dicBorderData);
			}
		}
		else if (frames.IsArray)
		{
			for (int i = 0; i < frames.Count; i++)
			{
				JsonData item = frames[i];
				if (item.IsObject && item.ContainsKey("filename"))
				{
					AddSprite(list, (string)item["filename"], item, dicBorderData);
				}
			}
		}
		atlas.spriteList.Clear();
		atlas.spriteList.AddRange(list);
	}

	private static void AddSprite(List<UISpriteData> list, string fileName, JsonData entry, Dictionary<string, Vector4> dicBorderData)
	{
		if (!entry.IsObject || !entry.ContainsKey("frame"))
		{
			return;
		}
		JsonData frame = entry["frame"];
		UISpriteData sprite = new UISpriteData();
		sprite.name = StripImageExtension(fileName);
		sprite.x = ToInt(frame["x"]);
		sprite.y = ToInt(frame["y"]);
		sprite.width = ToInt(frame["w"]);
		sprite.height = ToInt(frame["h"]);
		bool trimmed = entry.ContainsKey("trimmed") && entry["trimmed"].IsBoolean && (bool)entry["trimmed"];
		if (trimmed && entry.ContainsKey("spriteSourceSize") && entry.ContainsKey("sourceSize"))
		{
			JsonData inner = entry["spriteSourceSize"];
			JsonData source = entry["sourceSize"];
			int left = ToInt(inner["x"]);
			int top = ToInt(inner["y"]);
			sprite.paddingLeft = left;
			sprite.paddingTop = top;
			sprite.paddingRight = ToInt(source["w"]) - (left + ToInt(inner["w"]));
			sprite.paddingBottom = ToInt(source["h"]) - (top + ToInt(inner["h"]));
		}
		Vector4 border;
		if (dicBorderData != null && dicBorderData.TryGetValue(sprite.name, out border))
		{
			sprite.borderLeft = (int)border.x;
			sprite.borderBottom = (int)border.y;
			sprite.borderRight = (int)border.z;
			sprite.borderTop = (int)border.w;
		}
		list.Add(sprite);
	}

	/// <summary>
	/// Fills a font from a text BMFont file (lines "info", "common", "page", "char";
	/// other lines, kerning among them, are skipped). The name only appears in warnings.
	/// </summary>
	public static void Load(BMFont font, string name, byte[] bytes)
	{
		if (font == null || bytes == null)
		{
			return;
		}
		font.Clear();
		string text = Encoding.UTF8.GetString(bytes);
		if (text.StartsWith("BMF", StringComparison.Ordinal))
		{
			Debug.LogWarning(string.Format("PNGUIJson: binary font not read/Name={0}", name));
			return;
		}
		string[] lines = text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			int space = line.IndexOf(' ');
			if (space <= 0)
			{
				continue;
			}
			string tag = line.Substring(0, space);
			Dictionary<string, string> values = ReadPairs(line.Substring(space + 1));
			switch (tag)
			{
				case "info":
					font.charSize = Math.Abs(GetInt(values, "size"));
					break;
				case "common":
					font.baseOffset = GetInt(values, "base");
					font.texWidth = GetInt(values, "scaleW");
					font.texHeight = GetInt(values, "scaleH");
					break;
				case "page":
					string file;
					if (values.TryGetValue("file", out file))
					{
						font.spriteName = StripImageExtension(file);
					}
					break;
				case "char":
					BMGlyph glyph = font.GetGlyph(GetInt(values, "id"), true);
					if (glyph != null)
					{
						glyph.x = GetInt(values, "x");
						glyph.y = GetInt(values, "y");
						glyph.width = GetInt(values, "width");
						glyph.height = GetInt(values, "height");
						glyph.offsetX = GetInt(values, "xoffset");
						glyph.offsetY = GetInt(values, "yoffset");
						glyph.advance = GetInt(values, "xadvance");
						glyph.channel = GetInt(values, "chnl");
					}
					break;
			}
		}
	}

	private static JsonData Parse(TextAsset asset)
	{
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return null;
		}
		try
		{
			return JsonMapper.ToObject(asset.text);
		}
		catch (JsonException e)
		{
			Debug.LogWarning("PNGUIJson: bad JSON/" + e.Message);
			return null;
		}
	}

	private static int ToInt(JsonData d)
	{
		if (d == null) return 0;
		if (d.IsInt) return (int)d;
		if (d.IsLong) return (int)(long)d;
		if (d.IsDouble) return (int)(double)d;
		int v;
		if (d.IsString && int.TryParse((string)d, out v)) return v;
		return 0;
	}

	private static string StripImageExtension(string fileName)
	{
		string[] exts = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
		foreach (string ext in exts)
		{
			if (fileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
			{
				return fileName.Substring(0, fileName.Length - ext.Length);
			}
		}
		return fileName;
	}

	/// <summary>
	/// Splits key=value pairs separated by spaces; quoted values may hold spaces.
	/// </summary>
	private static Dictionary<string, string> ReadPairs(string s)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		int i = 0;
		while (i < s.Length)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
			int eq = s.IndexOf('=', i);
			if (eq < 0) break;
			string key = s.Substring(i, eq - i).Trim();
			i = eq + 1;
			string value;
			if (i < s.Length && s[i] == '"')
			{
				int close = s.IndexOf('"', i + 1);
				if (close < 0) close = s.Length;
				value = s.Substring(i + 1, close - i - 1);
				i = close + 1;
			}
			else
			{
				int end = i;
				while (end < s.Length && !char.IsWhiteSpace(s[end])) end++;
				value = s.Substring(i, end - i);
				i = end;
			}
			d[key] = value;
		}
		return d;
	}

	private static int GetInt(Dictionary<string, string> values, string key)
	{
		string s;
		int v;
		return values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : 0;
	}
}
