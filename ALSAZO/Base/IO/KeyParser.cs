using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ALSAZO.Base.IO
{
	/// <summary>
	/// Reads a key file line by line. A line's items are separated by blanks, tabs or colons; an
	/// item in double quotes may hold them and is returned without the quotes. Item 1 is the key.
	/// </summary>
	public class KeyParser
	{
		private string[] m_saLines;
		private int m_nLineNr;
		private KeyLine m_cCurrLine = new KeyLine(new List<string>());

		public KeyParser(string sPathFile)
		{
			m_saLines = File.ReadAllLines(sPathFile);
		}

		public KeyParser(StreamReader cReader)
		{
			m_saLines = cReader.ReadToEnd().Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
		}

		public KeyLine CurrLine
		{
			get { return m_cCurrLine; }
		}

		/// <summary>
		/// 1-based number of the current line.
		/// </summary>
		public int CurrLineNr
		{
			get { return m_nLineNr; }
		}

		/// <summary>
		/// Moves to the next line that holds any item; false at the end of the file.
		/// </summary>
		public bool MoveToNextLine(out string sKey)
		{
			while (m_nLineNr < m_saLines.Length)
			{
				m_cCurrLine = new KeyLine(Split(m_saLines[m_nLineNr++]));
				if (m_cCurrLine.Count() > 0)
				{
					sKey = m_cCurrLine.GetItemString(1);
					return true;
				}
			}
			sKey = "";
			return false;
		}

		/// <summary>
		/// Moves to the next line whose key is sKey. False, with the reason in sError, when no such
		/// line follows or when it has fewer than nMinItems items (the key included).
		/// </summary>
		public bool MoveToNextKey(string sKey, int nMinItems, out string sError)
		{
			return MoveToNextKey(new string[] { sKey }, new int[] { nMinItems }, out sError) == 0;
		}

		/// <summary>
		/// Moves to the next line whose key is one of saKeys and returns that key's index, or -1.
		/// </summary>
		public int MoveToNextKey(string[] saKeys, int[] naMinItems, out string sError)
		{
			string sKey;
			while (MoveToNextLine(out sKey))
			{
				int nIndex = Array.IndexOf(saKeys, sKey);
				if (nIndex < 0)
					continue;
				if (m_cCurrLine.Count() < naMinItems[nIndex])
				{
					sError = "'" + sKey + "' needs " + naMinItems[nIndex] + " items";
					return -1;
				}
				sError = "";
				return nIndex;
			}
			sError = "'" + string.Join("' or '", saKeys) + "' not found";
			return -1;
		}

		private static List<string> Split(string sLine)
		{
			List<string> saItems = new List<string>();
			int i = 0;
			while (i < sLine.Length)
			{
				char c = sLine[i];
				if (c == ' ' || c == '\t' || c == ':' || c == ',')
				{
					i++;
				}
				else if (c == '"')
				{
					int nEnd = sLine.IndexOf('"', i + 1);
					if (nEnd < 0)
						nEnd = sLine.Length;
					saItems.Add(sLine.Substring(i + 1, nEnd - i - 1));
					i = nEnd + 1;
				}
				else
				{
					int nEnd = sLine.IndexOfAny(new char[] { ' ', '\t', ':', ',', '"' }, i);
					if (nEnd < 0)
						nEnd = sLine.Length;
					saItems.Add(sLine.Substring(i, nEnd - i));
					i = nEnd;
				}
			}
			return saItems;
		}
	}

	/// <summary>
	/// The items of one line of a key file; item numbers start at 1. A missing item reads as ""
	/// and a value that is no number as 0.
	/// </summary>
	public class KeyLine
	{
		private List<string> m_saItems;

		public KeyLine(List<string> saItems)
		{
			m_saItems = saItems;
		}

		public int Count()
		{
			return m_saItems.Count;
		}

		public string GetItemString(int nItem)
		{
			return nItem >= 1 && nItem <= m_saItems.Count ? m_saItems[nItem - 1] : "";
		}

		public double GetItemDouble(int nItem)
		{
			double dValue;
			double.TryParse(GetItemString(nItem), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
			return dValue;
		}

		public int GetItemInt32(int nItem)
		{
			int nValue;
			int.TryParse(GetItemString(nItem), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue);
			return nValue;
		}
	}
}
