using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads UTF-8 text line by line and parses "Key = Value" tables, recording every key seen in
/// first-seen order.
/// </summary>
public class PByteReader
{
	byte[] mBuffer;
	int mOffset = 0;
	public List<string> mKeyList = new List<string>();

	/// <summary>
	/// Wrap the specified binary data.
	/// </summary>
	public PByteReader (byte[] bytes) { mBuffer = bytes; }
    
    public PByteReader(TextAsset asset) { mBuffer = asset.bytes; }

	/// <summary>
	/// Wrap the specified binary file.
	/// </summary>

	static public ByteReader Open (string path)
	{
		FileStream fs = File.OpenRead(path);

		if (fs != null)
		{
			fs.Seek(0, SeekOrigin.End);
			byte[] bytes = new byte[fs.Position];
			fs.Seek(0, SeekOrigin.Begin);
			fs.Read(bytes, 0, bytes.Length);
			fs.Close();
			return new ByteReader(bytes);
		}
		return null;
	}

	/// <summary>
	/// Whether the buffer has more data left to read.
	/// </summary>

	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

	/// <summary>
	/// Read a single line of text from the buffer.
	/// </summary>

	static string ReadLine (byte[] buffer, int start, int count)
	{
		return System.Text.Encoding.UTF8.GetString(buffer, start, count);
	}

	/// <summary>
	/// Read a single line of text from the buffer.
	/// </summary>

	public string ReadLine () { return ReadLine(true); }

	/// <summary>
	/// Read a single line of text from the buffer.
	/// </summary>

	public string ReadLine (bool skipEmptyLines)
	{
		// With skipEmptyLines, any run of control bytes (below 32) is skipped, so blank lines and
		// leading tabs vanish.
		int max = mBuffer.Length;

		// Skip empty characters
		if (skipEmptyLines)
		{
			while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
		}

		// Mark the beginning of the line
		int end = mOffset;

		if (end < max)
		{
			// Find the end of the line
			for (;;)
			{
				// At the end of the buffer end is bumped past max so the length minus one still
				// covers the last character.
				if (end < max)
				{
					int ch = mBuffer[end++];
					if (ch != '\n' && ch != '\r') continue;
				}
				else ++end;

				// The line excludes the terminator; with CRLF the LF is left for the next call,
				// which skips it as a control byte.
				string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
				mOffset = end;
				return line;
			}
		}
		// Returns null once nothing is left, which ReadDictionary uses to stop.
		mOffset = max;
		return null;
	}

    /// <summary>
    /// Returns a copy, so callers can change the list without touching mKeyList.
    /// </summary>
    public List<string> GetKeyList()
    {
        List<string> list = new List<string>();
        int max = mKeyList.Count; 
        for (int i = 0; i < max; i++)
        {
            list.Add(mKeyList[i]);
        }
        return list; 
    }

    /// <summary>
    /// Read a dictionary entry from the buffer and advance the internal offset.
    /// Entries are expected to be in a format of 'Key = Value' (whitespace-insensitive).
    /// </summary>
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        char[] separator = new char[] {'='};

        while (canRead)
        {
            string line = ReadLine();
            
            if (line == null) 
                break;
            if (line.StartsWith("//"))
                continue;

            // Split the line by the separator
            string[] split = line.Split (separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

            // Lines without '=' or with an empty side are dropped; a repeated key keeps its last
            // value but its first list position.
            if (split.Length == 2)
            {
                string key = split[0].Trim();
                // A literal backslash-n in the table becomes a real newline.
                string val = split[1].Trim ().Replace ("\\n", "\n");
                dict[key] = val;
                if( !mKeyList.Contains(key) )
                    mKeyList.Add(key);
            }
        }
        return dict;
    }
}
