/*
 * Holds the print settings of one station in plain int fields. CompareProperties turns the
 * differences from another station's settings into DIFF_* bits. UpdateProperties copies another
 * station's settings in, and ResetProperty puts chosen settings back to their starting values.
 * Only seven settings take part in comparing and resetting. The six current-character sizes are
 * only read, written and copied, so a change in them alone never shows up as a difference.
 */
namespace com.privato.upos.pntr.prop
{
	/// <summary>
	/// Print settings of one station: rotation, font, line height and spacing, letter quality,
	/// alignment, left margin and the size of the current characters.
	/// </summary>
	public class CommonStationSetting : BaseStationSetting
	{
		/// <summary>
		/// These initializers are the starting values: rotation starts at PTR_RP_NORMAL and all the
		/// others at 0. ResetProperty reads them through a new instance, so changing an initializer
		/// also changes what a reset restores.
		/// </summary>
		private int m_iRotationMode = BasePOSKeywords.PTR_RP_NORMAL;
		private int m_iFontIndex = 0;
		private int m_iLineHeight = 0;
		private int m_iLetterQuality = 0;
		private int m_iLineSpacing = 0;
		private int m_iAlignment = 0;
		private int m_iLeftMargin = 0;
		/// <summary>
		/// The sizes of one-byte and two-byte characters have no DIFF_* bit here. CompareProperties
		/// ignores them and ResetProperty leaves them as they are.
		/// </summary>
		private int m_iCurrentCharHeight = 0;
		private int m_iCurrentCharWidth = 0;
		private int m_iCurrentCharAboveBaseLine = 0;
		private int m_iCurrent2ByteCharHeight = 0;
		private int m_iCurrent2ByteCharWidth = 0;
		private int m_iCurrent2ByteCharAboveBaseLine = 0;

		public virtual int GetRotationMode() { return m_iRotationMode; }
		public virtual void SetRotationMode(int iRotationMode) { m_iRotationMode = iRotationMode; }
		public virtual int GetFontIndex() { return m_iFontIndex; }
		public virtual void SetFontIndex(int iFontIndex) { m_iFontIndex = iFontIndex; }
		public virtual int GetLineHeight() { return m_iLineHeight; }
		public virtual void SetLineHeight(int iLineHeight) { m_iLineHeight = iLineHeight; }
		public virtual int GetLetterQuality() { return m_iLetterQuality; }
		public virtual void SetLetterQuality(int iLetterQuality) { m_iLetterQuality = iLetterQuality; }
		public virtual int GetLineSpacing() { return m_iLineSpacing; }
		public virtual void SetLineSpacing(int iLineSpacing) { m_iLineSpacing = iLineSpacing; }
		public virtual int GetAlignment() { return m_iAlignment; }
		public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }
		public virtual int GetLeftMargin() { return m_iLeftMargin; }
		public virtual void SetLeftMargin(int iLeftMargin) { m_iLeftMargin = iLeftMargin; }
		public virtual int GetCurrentCharHeight() { return m_iCurrentCharHeight; }
		public virtual void SetCurrentCharHeight(int iCharHeight) { m_iCurrentCharHeight = iCharHeight; }
		public virtual int GetCurrentCharWidth() { return m_iCurrentCharWidth; }
		public virtual void SetCurrentCharWidth(int iCharWidth) { m_iCurrentCharWidth = iCharWidth; }
		public virtual int GetCurrentCharAboveBaseLine() { return m_iCurrentCharAboveBaseLine; }
		public virtual void SetCurrentCharAboveBaseLine(int iCharAboveBaseLine) { m_iCurrentCharAboveBaseLine = iCharAboveBaseLine; }
		public virtual int GetCurrent2ByteCharHeight() { return m_iCurrent2ByteCharHeight; }
		public virtual void SetCurrent2ByteCharHeight(int iCurrent2ByteCharHeight) { m_iCurrent2ByteCharHeight = iCurrent2ByteCharHeight; }
		public virtual int GetCurrent2ByteCharWidth() { return m_iCurrent2ByteCharWidth; }
		public virtual void SetCurrent2ByteCharWidth(int iCurrent2ByteCharWidth) { m_iCurrent2ByteCharWidth = iCurrent2ByteCharWidth; }
		public virtual int GetCurrent2ByteCharAboveBaseLine() { return m_iCurrent2ByteCharAboveBaseLine; }
		public virtual void SetCurrent2ByteCharAboveBaseLine(int iCurrent2ByteCharAboveBaseLine) { m_iCurrent2ByteCharAboveBaseLine = iCurrent2ByteCharAboveBaseLine; }

		/// <summary>
		/// Every field is an int, so the memberwise copy is complete and shares no state with this
		/// object.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Compares the settings that commands carry and returns the BasePrinterSetting.DIFF_*
		/// bits of those that differ; a null argument differs in all of them.
		/// </summary>
		public virtual long CompareProperties(BaseStationSetting objProperties)
		{
			// Each setting that differs ORs in its own bit, and settings that match add nothing.
			// For example, if only the font index and the left margin differ, the result is
			// DIFF_FONT_INDEX | DIFF_LEFT_MARGIN. If all seven match, the result is 0.
			long lResult = 0;
			if(objProperties == null)
			{
				// A null argument returns DIFF_STATION_ALL at once, without comparing any field.
				return BasePrinterSetting.DIFF_STATION_ALL;
			}
			// The argument's values are read through its BaseStationSetting getters, so any
			// station setting type can be compared with this one.
			if(m_iRotationMode != objProperties.GetRotationMode())		lResult |= BasePrinterSetting.DIFF_ROTATION_MODE;
			if(m_iFontIndex != objProperties.GetFontIndex())			lResult |= BasePrinterSetting.DIFF_FONT_INDEX;
			if(m_iLineHeight != objProperties.GetLineHeight())		lResult |= BasePrinterSetting.DIFF_LINE_HEIGHT;
			if(m_iLetterQuality != objProperties.GetLetterQuality())	lResult |= BasePrinterSetting.DIFF_LETTER_QUALITY;
			if(m_iLineSpacing != objProperties.GetLineSpacing())		lResult |= BasePrinterSetting.DIFF_LINE_SPACING;
			if(m_iAlignment != objProperties.GetAlignment())			lResult |= BasePrinterSetting.DIFF_ALIGNMENT;
			if(m_iLeftMargin != objProperties.GetLeftMargin())		lResult |= BasePrinterSetting.DIFF_LEFT_MARGIN;
			return lResult;
		}

		/// <summary>
		/// Copies every setting from the argument.
		/// </summary>
		public virtual void UpdateProperties(BaseStationSetting objProperties)
		{
			// A null argument leaves every setting unchanged.
			if(objProperties == null)
			{
				return;
			}
			m_iRotationMode = objProperties.GetRotationMode();
			m_iFontIndex = objProperties.GetFontIndex();
			m_iLineHeight = objProperties.GetLineHeight();
			m_iLetterQuality = objProperties.GetLetterQuality();
			m_iLineSpacing = objProperties.GetLineSpacing();
			m_iAlignment = objProperties.GetAlignment();
			m_iLeftMargin = objProperties.GetLeftMargin();
			// The current-character sizes are copied here even though CompareProperties never
			// looks at them. After this call the two objects match in all thirteen fields.
			m_iCurrentCharHeight = objProperties.GetCurrentCharHeight();
			m_iCurrentCharWidth = objProperties.GetCurrentCharWidth();
			m_iCurrentCharAboveBaseLine = objProperties.GetCurrentCharAboveBaseLine();
			m_iCurrent2ByteCharHeight = objProperties.GetCurrent2ByteCharHeight();
			m_iCurrent2ByteCharWidth = objProperties.GetCurrent2ByteCharWidth();
			m_iCurrent2ByteCharAboveBaseLine = objProperties.GetCurrent2ByteCharAboveBaseLine();
		}

		/// <summary>
		/// Sets the settings named by the DIFF_* bits back to their first values.
		/// </summary>
		public virtual void ResetProperty(long lPropertyType)
		{
			// A new instance holds exactly the starting values of the fields. Fields whose bit is
			// clear in lPropertyType are left alone. For example, DIFF_ALIGNMENT |
			// DIFF_LINE_SPACING sets both of those back to 0 and keeps the rotation and the font.
			// Bits that match none of the seven tests have no effect.
			CommonStationSetting objFirst = new CommonStationSetting();
			if((lPropertyType & BasePrinterSetting.DIFF_ROTATION_MODE) != 0)		m_iRotationMode = objFirst.m_iRotationMode;
			if((lPropertyType & BasePrinterSetting.DIFF_FONT_INDEX) != 0)		m_iFontIndex = objFirst.m_iFontIndex;
			if((lPropertyType & BasePrinterSetting.DIFF_LINE_HEIGHT) != 0)		m_iLineHeight = objFirst.m_iLineHeight;
			if((lPropertyType & BasePrinterSetting.DIFF_LETTER_QUALITY) != 0)	m_iLetterQuality = objFirst.m_iLetterQuality;
			if((lPropertyType & BasePrinterSetting.DIFF_LINE_SPACING) != 0)		m_iLineSpacing = objFirst.m_iLineSpacing;
			if((lPropertyType & BasePrinterSetting.DIFF_ALIGNMENT) != 0)		m_iAlignment = objFirst.m_iAlignment;
			if((lPropertyType & BasePrinterSetting.DIFF_LEFT_MARGIN) != 0)		m_iLeftMargin = objFirst.m_iLeftMargin;
		}
	}
}
