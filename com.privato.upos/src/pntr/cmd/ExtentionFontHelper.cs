using System;
using System.Collections;
using com.privato.upos.pntr.prop;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Extension (flexible) fonts registered in the printer, as the configuration gives them: a
	/// count, then for each font, comma separated in the same order, its height, width, baseline,
	/// line feed and code page in dots and code page number, how it is registered (1: replaces the
	/// built-in fonts of its station, 2: adds its code page to them, 0: not registered) and its
	/// station index. Missing or empty settings mean no extension font.
	/// </summary>
	public class ExtentionFontHelper
	{
		/// <summary>Kinds of GetDefaultFontValue.</summary>
		public const int VALUE_WIDTH = 1;
		public const int VALUE_HEIGHT = 2;
		public const int VALUE_BASELINE = 3;
		public const int VALUE_LINEFEED = 4;

		public const int REGISTERED_NONE = 0;
		public const int REGISTERED_REPLACED = 1;
		public const int REGISTERED_EXTENDED = 2;

		protected int[] m_aiHeight = new int[0];
		protected int[] m_aiWidth = new int[0];
		protected int[] m_aiBaseLine = new int[0];
		protected int[] m_aiLineFeed = new int[0];
		protected int[] m_aiCodePage = new int[0];
		protected int[] m_aiRegistered = new int[0];
		protected int[] m_aiStation = new int[0];
		protected int[] m_aiCharacterSetList = new int[0];

		public ExtentionFontHelper()
		{
		}

		/// <summary>Reads the settings; a setting that cannot be read leaves no extension font.</summary>
		public virtual void InitInstance(string strCount, string strHeight, string strWidth, string strBaseLine,
			string strLineFeed, string strCodePage, string strRegistered, string strStation, int[] aiCharacterSetList)
		{
			SetCharacterSetList(aiCharacterSetList);
			int iCount = 0;
			try
			{
				iCount = (strCount == null || strCount.Trim().Length == 0) ? 0 : Int32.Parse(strCount.Trim());
				m_aiHeight = ParseList(strHeight, iCount);
				m_aiWidth = ParseList(strWidth, iCount);
				m_aiBaseLine = ParseList(strBaseLine, iCount);
				m_aiLineFeed = ParseList(strLineFeed, iCount);
				m_aiCodePage = ParseList(strCodePage, iCount);
				m_aiRegistered = ParseList(strRegistered, iCount);
				m_aiStation = ParseList(strStation, iCount);
			}
			catch (Exception)
			{
				iCount = 0;
			}
			if (iCount <= 0)
			{
				m_aiHeight = m_aiWidth = m_aiBaseLine = m_aiLineFeed = m_aiCodePage = m_aiRegistered = m_aiStation = new int[0];
			}
		}

		/// <summary>iCount comma separated numbers; an empty setting gives zeros.</summary>
		protected virtual int[] ParseList(string strList, int iCount)
		{
			int[] aiList = new int[Math.Max(iCount, 0)];
			if (strList == null || strList.Trim().Length == 0)
			{
				return aiList;
			}
			string[] astrItem = strList.Split(',');
			if (astrItem.Length < iCount)
			{
				throw new FormatException(strList);
			}
			for (int i = 0; i < iCount; i++)
			{
				aiList[i] = Int32.Parse(astrItem[i].Trim());
			}
			return aiList;
		}

		public virtual void SetCharacterSetList(int[] aiCharacterSetList)
		{
			m_aiCharacterSetList = (aiCharacterSetList == null) ? new int[0] : (int[])aiCharacterSetList.Clone();
		}

		/// <summary>Extension fonts of the station registered the given way.</summary>
		protected virtual ArrayList GetFonts(int iStation, int iRegistered)
		{
			ArrayList listFonts = new ArrayList();
			for (int i = 0; i < m_aiRegistered.Length; i++)
			{
				if (m_aiStation[i] == iStation && m_aiRegistered[i] == iRegistered)
				{
					listFonts.Add(i);
				}
			}
			return listFonts;
		}

		/// <summary>True when an extension font brings a code page the printer does not have.</summary>
		public virtual bool IsExtendCodepageAvailable()
		{
			for (int i = 0; i < m_aiCodePage.Length; i++)
			{
				if (m_aiRegistered[i] != REGISTERED_NONE && Array.IndexOf(m_aiCharacterSetList, m_aiCodePage[i]) < 0)
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool IsFlexibleFontAvailableExtended(int iStation)
		{
			return GetFonts(iStation, REGISTERED_EXTENDED).Count > 0;
		}

		public virtual bool IsFlexibleFontAvailableReplaced(int iStation)
		{
			return GetFonts(iStation, REGISTERED_REPLACED).Count > 0;
		}

		/// <summary>The character set list with the code pages of the extension fonts, ascending.</summary>
		public virtual int[] GetPrintableCharacterSet()
		{
			ArrayList listSets = new ArrayList(m_aiCharacterSetList);
			for (int i = 0; i < m_aiCodePage.Length; i++)
			{
				if (m_aiRegistered[i] != REGISTERED_NONE && !listSets.Contains(m_aiCodePage[i]))
				{
					listSets.Add(m_aiCodePage[i]);
				}
			}
			listSets.Sort();
			return (int[])listSets.ToArray(typeof(int));
		}

		/// <summary>
		/// Character set printed with a font of the station: the code page of the extension font
		/// that replaces it, else Unicode (the built-in fonts print through the code tables).
		/// </summary>
		public virtual int GetPrintableCharacterSet(int iStation, int iFontIndex)
		{
			ArrayList listFonts = GetFonts(iStation, REGISTERED_REPLACED);
			if (iFontIndex >= 0 && iFontIndex < listFonts.Count)
			{
				return m_aiCodePage[(int)listFonts[iFontIndex]];
			}
			return XmlDeviceInfoConst.CODE_UNICODE;
		}

		/// <summary>
		/// Width, height, baseline or line feed (VALUE_*) of the first extension font that replaces
		/// the station's fonts; 0 when there is none.
		/// </summary>
		public virtual int GetDefaultFontValue(int iStation, int iKind)
		{
			ArrayList listFonts = GetFonts(iStation, REGISTERED_REPLACED);
			if (listFonts.Count == 0)
			{
				return 0;
			}
			int i = (int)listFonts[0];
			switch (iKind)
			{
				case VALUE_WIDTH: return m_aiWidth[i];
				case VALUE_HEIGHT: return m_aiHeight[i];
				case VALUE_BASELINE: return m_aiBaseLine[i];
				case VALUE_LINEFEED: return m_aiLineFeed[i];
				default: return 0;
			}
		}

		/// <summary>Characters a line of the given width holds in each replacing font, ascending.</summary>
		public virtual int[] GetLineCharsList(int iStation, int iLineWidth)
		{
			ArrayList listChars = new ArrayList();
			foreach (int i in GetFonts(iStation, REGISTERED_REPLACED))
			{
				if (m_aiWidth[i] > 0 && !listChars.Contains(iLineWidth / m_aiWidth[i]))
				{
					listChars.Add(iLineWidth / m_aiWidth[i]);
				}
			}
			listChars.Sort();
			return (int[])listChars.ToArray(typeof(int));
		}

		/// <summary>Code pages only the extension fonts of the station print; null when none.</summary>
		public virtual int[] GetFlexibleOnlyCodepage(int iStation)
		{
			ArrayList listSets = new ArrayList();
			for (int i = 0; i < m_aiCodePage.Length; i++)
			{
				if (m_aiStation[i] == iStation && m_aiRegistered[i] != REGISTERED_NONE
					&& Array.IndexOf(m_aiCharacterSetList, m_aiCodePage[i]) < 0 && !listSets.Contains(m_aiCodePage[i]))
				{
					listSets.Add(m_aiCodePage[i]);
				}
			}
			return (listSets.Count == 0) ? null : (int[])listSets.ToArray(typeof(int));
		}

		/// <summary>Characters printed as a space: none are configured.</summary>
		public virtual int[] GetExtendedBlankSet()
		{
			return new int[0];
		}

		/// <summary>
		/// The capability with the replacing extension fonts of the receipt as its fonts (font
		/// index i prints with font command i) and their code pages.
		/// </summary>
		public virtual DeviceCapabilityStruct UpdateCapabilityStruct(DeviceCapabilityStruct objCapStruct)
		{
			ExtentionFontDeviceCapabilityStruct objExCapStruct = new ExtentionFontDeviceCapabilityStruct(objCapStruct);
			for (int iStation = 0; iStation < 3; iStation++)
			{
				ArrayList listFonts = GetFonts(iStation, REGISTERED_REPLACED);
				for (int iFont = 0; iFont < listFonts.Count; iFont++)
				{
					int i = (int)listFonts[iFont];
					ExtentionCharacterStruct objFont = new ExtentionCharacterStruct();
					objFont.SetFontType(iFont);
					objFont.SetWidth(m_aiWidth[i]);
					objFont.SetHeight(m_aiHeight[i]);
					objFont.SetUnit(CharInfoUnitConst.DOT_UNIT);
					objFont.SetKanjiWidth(m_aiWidth[i]);
					objFont.SetKanjiHeight(m_aiHeight[i]);
					objFont.SetKanjiUnit(CharInfoUnitConst.DOT_UNIT);
					objFont.SetBaseLine(m_aiBaseLine[i]);
					objFont.SetLineFeed(m_aiLineFeed[i]);
					objFont.SetPrintCommand(iFont);
					objExCapStruct.SetFontInfo(objFont, iFont, iStation);
					objExCapStruct.SetFlexibleFontCodePage(iStation, iFont, m_aiCodePage[i]);
				}
			}
			return objExCapStruct;
		}
	}
}
