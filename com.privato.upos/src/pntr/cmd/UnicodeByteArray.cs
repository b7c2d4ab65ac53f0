using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Byte buffer that turns Unicode text into the bytes of the printer's code tables. With the
	/// Unicode character set (997) each character is printed from a code table of the device that
	/// holds it: the buffer sends ESC t n when the table must change, and keeps the table it left
	/// selected. With another character set the text is encoded in that set. Two-byte characters
	/// go in kanji mode (FS &amp; ... FS .) in the kanji code page.
	/// </summary>
	/// <remarks>
	/// The code tables of a device come from its device information file (EnabledModule), one
	/// "n=character set" line a table (ESC t n); lines starting with # are comments. Without the
	/// file the tables of the standard command set are used.
	/// </remarks>
	public class UnicodeByteArray : ByteArray
	{
		private const byte ESC = 0x1B;
		private const byte FS = 0x1C;

		/// <summary>Code tables of the standard command set: n of ESC t n and the character set.</summary>
		private static readonly int[,] g_aiStandardTables = new int[,] {
			{0, 437}, {2, 850}, {3, 860}, {4, 863}, {5, 865}, {11, 851}, {12, 853}, {13, 857},
			{14, 737}, {16, 1252}, {17, 866}, {18, 852}, {19, 858}, {32, 720}, {33, 775}, {34, 855},
			{35, 861}, {36, 862}, {37, 864}, {38, 869}, {41, 1098}, {44, 1125}, {45, 1250},
			{46, 1251}, {47, 1253}, {48, 1254}, {49, 1255}, {50, 1256}, {51, 1257}, {52, 1258} };

		/// <summary>Code tables (n, character set) of each device information file read.</summary>
		private static readonly Hashtable g_mapTables = new Hashtable();

		/// <summary>Characters printed as a space.</summary>
		private static int[] g_aiBlankSet = new int[0];

		/// <summary>Character sets accepted beside the code tables (blank pages 254, 255, ...).</summary>
		private static int[] g_aiImplementedCodes = new int[0];

		private static readonly object g_objLock = new object();

		private string m_strDeviceInfoName = "";
		private int m_iCharacterSet = -1;
		private int m_iTwoByteCharacter = 0;
		private int m_iKanjiMode = XmlDeviceInfoConst.CODE_KANJI_NONE;
		private int m_iTable = -1;
		private int m_iInternational = -1;
		private bool m_bKanjiOn = false;

		public UnicodeByteArray()
			: base()
		{
		}

		/// <summary>An empty buffer; the number is the size it is expected to reach.</summary>
		public UnicodeByteArray(int iCapacity)
			: base()
		{
		}

		public UnicodeByteArray(byte[] abyData)
			: base(abyData)
		{
		}

		/// <summary>
		/// Reads the code tables of a device information file and the characters that print as
		/// blanks. The file name is taken as it is, then beside this assembly. False when the file
		/// is there but cannot be read.
		/// </summary>
		/// <param name="strFileName">Device information file (device name and character type).</param>
		/// <param name="aiBlankSet">Characters printed as a space; may be null.</param>
		/// <param name="aiImplementedCodes">Character sets accepted beside the code tables.</param>
		public static bool EnabledModule(string strFileName, int[] aiBlankSet, int[] aiImplementedCodes)
		{
			int[][] aaiTables;
			try
			{
				aaiTables = ReadTables(strFileName);
			}
			catch (Exception)
			{
				return false;
			}
			lock (g_objLock)
			{
				g_mapTables[(strFileName == null) ? "" : strFileName] = aaiTables;
				g_aiBlankSet = (aiBlankSet == null) ? new int[0] : (int[])aiBlankSet.Clone();
				g_aiImplementedCodes = (aiImplementedCodes == null) ? new int[0] : (int[])aiImplementedCodes.Clone();
			}
			return true;
		}

		private static int[][] ReadTables(string strFileName)
		{
			string strPath = FindFile(strFileName);
			ArrayList listTables = new ArrayList();
			if (strPath == null)
			{
				for (int i = 0; i < g_aiStandardTables.GetLength(0); i++)
				{
					listTables.Add(new int[] { g_aiStandardTables[i, 0], g_aiStandardTables[i, 1] });
				}
				return (int[][])listTables.ToArray(typeof(int[]));
			}
			foreach (string strLine in File.ReadAllLines(strPath))
			{
				string strText = strLine.Trim();
				if (strText.Length == 0 || strText.StartsWith("#"))
				{
					continue;
				}
				string[] astrPart = strText.Split('=');
				if (astrPart.Length != 2)
				{
					throw new FormatException(strPath + ": " + strLine);
				}
				listTables.Add(new int[] { Int32.Parse(astrPart[0].Trim()), Int32.Parse(astrPart[1].Trim()) });
			}
			return (int[][])listTables.ToArray(typeof(int[]));
		}

		private static string FindFile(string strFileName)
		{
			if (strFileName == null || strFileName.Length == 0)
			{
				return null;
			}
			if (File.Exists(strFileName))
			{
				return strFileName;
			}
			string strBeside = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.GetFileName(strFileName));
			return File.Exists(strBeside) ? strBeside : null;
		}

		/// <summary>Code tables for this buffer's device information file.</summary>
		private int[][] GetTables()
		{
			int[][] aaiTables;
			lock (g_objLock)
			{
				aaiTables = (int[][])g_mapTables[m_strDeviceInfoName];
				if (aaiTables != null)
				{
					return aaiTables;
				}
			}
			aaiTables = ReadTables(m_strDeviceInfoName);
			lock (g_objLock)
			{
				g_mapTables[m_strDeviceInfoName] = aaiTables;
			}
			return aaiTables;
		}

		public virtual void SetDeviceInfoName(string strDeviceInfoName)
		{
			m_strDeviceInfoName = (strDeviceInfoName == null) ? "" : strDeviceInfoName;
		}

		public virtual void SetTwoByteCharacter(int iTwoByteCharacter)
		{
			m_iTwoByteCharacter = iTwoByteCharacter;
		}

		public virtual void SetKanjiMode(int iKanjiMode)
		{
			m_iKanjiMode = iKanjiMode;
		}

		public virtual int GetKanjiMode()
		{
			return m_iKanjiMode;
		}

		/// <summary>
		/// Character set the text is printed in: a code page number (437, 932, ...), 997 Unicode,
		/// 254/255 the blank pages, -1 none. A table index of ByteArray (0 to 14) is taken as the
		/// character set it stands for.
		/// </summary>
		public override void SetCodePage(int iCodepage)
		{
			if (iCodepage >= 0 && iCodepage <= CODE_GB18030)
			{
				iCodepage = CharacterSetOfIndex(iCodepage);
			}
			m_iCharacterSet = iCodepage;
			int iIndex = GetCodePageIndex(iCodepage);
			base.SetCodePage((iIndex < 0) ? CODE437 : iIndex);
		}

		public override int GetCodePage()
		{
			return m_iCharacterSet;
		}

		/// <summary>Character set of the code table this data left selected, else the set given.</summary>
		public virtual int GetTableInfo()
		{
			int iSet = CharacterSetOfTable(m_iTable);
			return (iSet == -1) ? m_iCharacterSet : iSet;
		}

		/// <summary>International character set this data left selected (-1 when it selected none).</summary>
		public virtual int GetISetInfo()
		{
			return m_iInternational;
		}

		/// <summary>Character set of the code table this data left selected, 65535 when it selected none.</summary>
		public virtual int GetCharacterTable()
		{
			int iSet = CharacterSetOfTable(m_iTable);
			return (iSet == -1) ? 65535 : iSet;
		}

		public virtual int GetInternationalCharset()
		{
			return m_iInternational;
		}

		public override void Append(string strData)
		{
			Append_Unicode(strData);
		}

		public override void Append(char cData)
		{
			Append_Unicode(cData);
		}

		public virtual void Append_Unicode(string strData)
		{
			if (strData == null)
			{
				return;
			}
			foreach (char cData in strData)
			{
				Append_Unicode(cData);
			}
		}

		/// <summary>Appends one character as a single-byte character.</summary>
		public virtual void Append_Unicode(char cData)
		{
			SetKanjiOn(false);
			base.Append(ConvertSingleByte(cData));
		}

		public virtual void Append_Kanji(string strData, int iKanjiSet)
		{
			if (strData == null)
			{
				return;
			}
			foreach (char cData in strData)
			{
				Append_Kanji(cData, iKanjiSet);
			}
		}

		/// <summary>
		/// Appends one character of the kanji code page: two bytes in kanji mode, or a
		/// single-byte character outside it.
		/// </summary>
		public virtual void Append_Kanji(char cData, int iKanjiSet)
		{
			byte[] abyData = Encode(GetKanjiEncodingNumber(iKanjiSet), cData);
			if (abyData == null || abyData.Length != 2)
			{
				Append_Unicode(cData);
				return;
			}
			SetKanjiOn(true);
			base.Append(abyData);
		}

		/// <summary>Enters (FS &amp;) or leaves (FS .) kanji mode when it changes.</summary>
		private void SetKanjiOn(bool bOn)
		{
			if (m_bKanjiOn != bOn)
			{
				base.Append(new byte[] { FS, (byte)(bOn ? '&' : '.') });
				m_bKanjiOn = bOn;
			}
		}

		/// <summary>
		/// Bytes of one single-byte character: controls and ASCII as they are; with the Unicode set
		/// the byte of a code table that holds the character, ESC t n first when that table is not
		/// the selected one; '?' for a character no table holds.
		/// </summary>
		private byte[] ConvertSingleByte(char cData)
		{
			if (Array.IndexOf(g_aiBlankSet, (int)cData) >= 0)
			{
				return new byte[] { (byte)' ' };
			}
			if (cData < 0x80)
			{
				return new byte[] { (byte)cData };
			}
			if (m_iCharacterSet == 254 || m_iCharacterSet == 255 || (cData <= 0xFF && Array.IndexOf(g_aiImplementedCodes, m_iCharacterSet) >= 0))
			{
				return new byte[] { (byte)cData };
			}
			if (m_iCharacterSet != XmlDeviceInfoConst.CODE_UNICODE && m_iCharacterSet != -1)
			{
				byte[] abyData = Encode(m_iCharacterSet, cData);
				return (abyData == null || abyData.Length != 1) ? new byte[] { (byte)'?' } : abyData;
			}
			int[][] aaiTables = GetTables();
			int iCurrent = FindTable(aaiTables, m_iTable);
			if (iCurrent >= 0)
			{
				byte[] abyData = Encode(aaiTables[iCurrent][1], cData);
				if (abyData != null && abyData.Length == 1)
				{
					return abyData;
				}
			}
			foreach (int[] aiTable in aaiTables)
			{
				byte[] abyData = Encode(aiTable[1], cData);
				if (abyData != null && abyData.Length == 1)
				{
					m_iTable = aiTable[0];
					return new byte[] { ESC, (byte)'t', (byte)aiTable[0], abyData[0] };
				}
			}
			return new byte[] { (byte)'?' };
		}

		private static int FindTable(int[][] aaiTables, int iTable)
		{
			for (int i = 0; i < aaiTables.Length; i++)
			{
				if (aaiTables[i][0] == iTable)
				{
					return i;
				}
			}
			return -1;
		}

		private int CharacterSetOfTable(int iTable)
		{
			if (iTable < 0)
			{
				return -1;
			}
			int[][] aaiTables = GetTables();
			int i = FindTable(aaiTables, iTable);
			return (i < 0) ? -1 : aaiTables[i][1];
		}

		private static int CharacterSetOfIndex(int iIndex)
		{
			int[] aiSets = { 437, 850, 858, 860, 863, 865, 932, 936, 950, 852, 866, 1252, 255, 254, 18030 };
			return aiSets[iIndex];
		}

		/// <summary>Code page of the kanji set: GB2312 or GB18030 for GBK by the two-byte setting.</summary>
		private int GetKanjiEncodingNumber(int iKanjiSet)
		{
			if (iKanjiSet == XmlDeviceInfoConst.CODE_GBK)
			{
				return (m_iTwoByteCharacter == XmlDeviceInfoConst.TWO_BYTE_CHARACTER_GB2312) ? 20936 : 54936;
			}
			return iKanjiSet;
		}

		/// <summary>The character in the code page, null when the page lacks it or is unknown.</summary>
		private static byte[] Encode(int iCodepage, char cData)
		{
			try
			{
				Encoding objEncoding = Encoding.GetEncoding(iCodepage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
				byte[] abyData = objEncoding.GetBytes(new char[] { cData });
				// An encoding that replaces what it lacks instead of failing is caught by the
				// round trip.
				string strBack = objEncoding.GetString(abyData);
				return (strBack.Length == 1 && strBack[0] == cData) ? abyData : null;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
