/*
 * Keeps the printer service's current print settings. Values shared by all stations live in fields
 * of this object; per-station values live in an array of BaseStationSetting objects, one per
 * station index, and Current makes the current station's object on first use. Clone deep-copies
 * the station objects. UpdateProperties and UpdateStationProperty copy values in from another
 * setting. CompareProperties reports, as DIFF_* bits, what differs from another setting or from
 * the copy kept by UpdateProperties(null).
 */
namespace com.privato.upos.pntr.prop
{
	/// <summary>
	/// Print settings of the service: the settings shared by the stations (character set,
	/// international character, typeface, slip selection, ...) and one station setting object per
	/// station index. The station-specific accessors act on the object of the current station.
	/// </summary>
	public class UnicodePrinterSetting : BasePrinterSetting
	{
		/// <summary>Number of station setting objects kept.</summary>
		private const int STATION_COUNT = 5;

		private bool m_bBuffer = false;
		private bool m_bBecomeWaitRemoval = false;
		/// <summary>
		/// May be negative: Current then uses station 0, and CompareProperties treats a negative
		/// station on the other side as having no station object.
		/// </summary>
		private int m_iStation;
		private int m_iCharacterSet = 437;
		private int m_iInternationalCharacter = -1;
		private int m_iIncludeEscSequence = 0;
		private int m_iFontTypeface = 0;
		private string m_strFontTypefaceName = "";
		private int m_iSlipSelection = BasePOSKeywords.PTR_S_SLIP;
		private int m_iErrorState = 0;
		private long m_lIndependentProperties = 0;
		/// <summary>
		/// A running total: IncrementTransmitImageSize adds to it and ClearTransmitImageSize sets
		/// it back to 0. In the default unchecked context a sum past int.MaxValue wraps around.
		/// </summary>
		private int m_iTransmitImageSize = 0;
		/// <summary>
		/// These three start at -1, and ResetCharacterSettingForUnicode puts all three back to -1
		/// together.
		/// </summary>
		private int m_iCharacterTableForUnicode = -1;
		private int m_iInternationalCharForUnicode = -1;
		private int m_iKanjiModeForUnicode = -1;
		/// <summary>
		/// Valid indexes are 0 to 4. SetStationSettingObject, GetStationSettingObject and
		/// UpdateStationProperty throw IndexOutOfRangeException outside that range, as does Current
		/// for a station above 4.
		/// </summary>
		private BaseStationSetting[] m_aobjStationSetting = new BaseStationSetting[STATION_COUNT];
		/// <summary>The settings kept by UpdateProperties(null), which CompareProperties(null) compares with.</summary>
		private UnicodePrinterSetting m_objReference = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="iStationIndex">Index of the current station</param>
		public UnicodePrinterSetting(int iStationIndex)
		{
			// Every station slot starts null; Current, SetStationSettingObject or
			// UpdateStationProperty fills it.
			m_iStation = iStationIndex;
		}

		public virtual bool GetBuffer() { return m_bBuffer; }
		public virtual void SetBuffer(bool bBuffer) { m_bBuffer = bBuffer; }
		public virtual bool GetBecomeWaitRemoval() { return m_bBecomeWaitRemoval; }
		public virtual void SetBecomeWaitRemoval(bool bBecomeWaitRemoval) { m_bBecomeWaitRemoval = bBecomeWaitRemoval; }
		public virtual int GetStation() { return m_iStation; }
		public virtual void SetStation(int iStationIndex) { m_iStation = iStationIndex; }
		public virtual int GetCharacterSet() { return m_iCharacterSet; }
		public virtual void SetCharacterSet(int iCharacterSet) { m_iCharacterSet = iCharacterSet; }
		public virtual int GetInternationalCharacter() { return m_iInternationalCharacter; }
		public virtual void SetInternationalCharacter(int iInternationalCharacter) { m_iInternationalCharacter = iInternationalCharacter; }
		public virtual int GetIncludeEscSequence() { return m_iIncludeEscSequence; }
		public virtual void SetIncludeEscSequence(int iIncludeEscSequence) { m_iIncludeEscSequence = iIncludeEscSequence; }
		public virtual int GetFontTypeface() { return m_iFontTypeface; }
		public virtual void SetFontTypeface(int iFontTypeface) { m_iFontTypeface = iFontTypeface; }
		public virtual string GetFontTypefaceName() { return m_strFontTypefaceName; }
		/// <summary>
		/// Null is stored as an empty name, so CompareProperties can call Equals on this field
		/// without a null check.
		/// </summary>
		public virtual void SetFontTypefaceName(string strFontTypefaceName) { m_strFontTypefaceName = (strFontTypefaceName == null) ? "" : strFontTypefaceName; }
		public virtual int GetSlipSelection() { return m_iSlipSelection; }
		public virtual void SetSlipSelection(int iSlipSelection) { m_iSlipSelection = iSlipSelection; }
		public virtual int GetErrorState() { return m_iErrorState; }
		public virtual void SetErrorState(int iErrorState) { m_iErrorState = iErrorState; }
		public virtual long GetIndependentProperties() { return m_lIndependentProperties; }
		public virtual void SetIndependentProperties(long lProperties) { m_lIndependentProperties = lProperties; }

		/// <summary>
		/// Each of these forwards to Current(), so it reads or writes the object of m_iStation, and
		/// even a getter can create that object. After SetStation(2), SetLineSpacing(30) changes
		/// only the object of station 2.
		/// </summary>
		public virtual int GetRotationMode() { return Current().GetRotationMode(); }
		public virtual void SetRotationMode(int iRotationMode) { Current().SetRotationMode(iRotationMode); }
		public virtual int GetFontIndex() { return Current().GetFontIndex(); }
		public virtual void SetFontIndex(int iFontIndex) { Current().SetFontIndex(iFontIndex); }
		public virtual int GetLineHeight() { return Current().GetLineHeight(); }
		public virtual void SetLineHeight(int iLineHeight) { Current().SetLineHeight(iLineHeight); }
		public virtual int GetLetterQuality() { return Current().GetLetterQuality(); }
		public virtual void SetLetterQuality(int iLetterQuality) { Current().SetLetterQuality(iLetterQuality); }
		public virtual int GetLineSpacing() { return Current().GetLineSpacing(); }
		public virtual void SetLineSpacing(int iLineSpacing) { Current().SetLineSpacing(iLineSpacing); }
		public virtual int GetAlignment() { return Current().GetAlignment(); }
		public virtual void SetAlignment(int iAlignment) { Current().SetAlignment(iAlignment); }
		public virtual int GetLeftMargin() { return Current().GetLeftMargin(); }
		public virtual void SetLeftMargin(int iLeftMargin) { Current().SetLeftMargin(iLeftMargin); }
		public virtual int GetCurrentCharHeight() { return Current().GetCurrentCharHeight(); }
		public virtual void SetCurrentCharHeight(int iCharHeight) { Current().SetCurrentCharHeight(iCharHeight); }
		public virtual int GetCurrentCharWidth() { return Current().GetCurrentCharWidth(); }
		public virtual void SetCurrentCharWidth(int iCharWidth) { Current().SetCurrentCharWidth(iCharWidth); }
		public virtual int GetCurrentCharAboveBaseLine() { return Current().GetCurrentCharAboveBaseLine(); }
		public virtual void SetCurrentCharAboveBaseLine(int iCharAboveBaseLine) { Current().SetCurrentCharAboveBaseLine(iCharAboveBaseLine); }
		public virtual int GetCurrent2ByteCharHeight() { return Current().GetCurrent2ByteCharHeight(); }
		public virtual void SetCurrent2ByteCharHeight(int iCurrent2ByteCharHeight) { Current().SetCurrent2ByteCharHeight(iCurrent2ByteCharHeight); }
		public virtual int GetCurrent2ByteCharWidth() { return Current().GetCurrent2ByteCharWidth(); }
		public virtual void SetCurrent2ByteCharWidth(int iCurrent2ByteCharWidth) { Current().SetCurrent2ByteCharWidth(iCurrent2ByteCharWidth); }
		public virtual int GetCurrent2ByteCharAboveBaseLine() { return Current().GetCurrent2ByteCharAboveBaseLine(); }
		public virtual void SetCurrent2ByteCharAboveBaseLine(int iCurrent2ByteCharAboveBaseLine) { Current().SetCurrent2ByteCharAboveBaseLine(iCurrent2ByteCharAboveBaseLine); }

		public virtual int GetTransmitImageSize() { return m_iTransmitImageSize; }
		public virtual void IncrementTransmitImageSize(int iImageSize) { m_iTransmitImageSize += iImageSize; }
		public virtual void ClearTransmitImageSize() { m_iTransmitImageSize = 0; }

		public virtual int GetCharacterTableForUnicode() { return m_iCharacterTableForUnicode; }
		public virtual void SetCharacterTableForUnicode(int iCharacterTable) { m_iCharacterTableForUnicode = iCharacterTable; }
		public virtual int GetInternationalCharForUnicode() { return m_iInternationalCharForUnicode; }
		public virtual void SetInternationalCharForUnicode(int iInternationalChar) { m_iInternationalCharForUnicode = iInternationalChar; }
		public virtual int GetKanjiModeForUnicode() { return m_iKanjiModeForUnicode; }
		public virtual void SetKanjiModeForUnicode(int iKanjiMode) { m_iKanjiModeForUnicode = iKanjiMode; }
		public virtual void ResetCharacterSettingForUnicode()
		{
			m_iCharacterTableForUnicode = -1;
			m_iInternationalCharForUnicode = -1;
			m_iKanjiModeForUnicode = -1;
		}

		/// <summary>
		/// The settings as seen from the given station: a copy whose current station is it.
		/// </summary>
		public virtual BasePrinterSetting GetPrinterSetting(int iStationIndex)
		{
			// Because Clone copies the station objects, changing the returned setting leaves this
			// one alone. GetPrinterSetting(1) on a setting whose station is 0 returns a copy whose
			// station accessors act on the station 1 object.
			UnicodePrinterSetting objSetting = (UnicodePrinterSetting)Clone();
			objSetting.m_iStation = iStationIndex;
			return objSetting;
		}

		public virtual void SetStationSettingObject(int iStationIndex, BaseStationSetting objStationSetting)
		{
			m_aobjStationSetting[iStationIndex] = objStationSetting;
		}

		public virtual BaseStationSetting GetStationSettingObject(int iStationIndex)
		{
			return m_aobjStationSetting[iStationIndex];
		}

		/// <summary>
		/// Copies these settings with copies of the station settings.
		/// </summary>
		public virtual object Clone()
		{
			// MemberwiseClone copies every field, so the copy shares m_objReference with this
			// object. The station array would be shared too, which is why it is replaced by a new
			// one.
			UnicodePrinterSetting objClone = (UnicodePrinterSetting)MemberwiseClone();
			objClone.m_aobjStationSetting = new BaseStationSetting[STATION_COUNT];
			for(int i = 0; i < STATION_COUNT; i++)
			{
				// Null slots stay null in the copy; if the copy later needs one of them, Current
				// makes it there.
				if(m_aobjStationSetting[i] != null)
				{
					objClone.m_aobjStationSetting[i] = (BaseStationSetting)m_aobjStationSetting[i].Clone();
				}
			}
			return objClone;
		}

		/// <summary>
		/// Returns the DIFF_* bits of the settings that differ from the argument (for the station
		/// settings, those of each one's current station). With null, compares with the settings
		/// kept by UpdateProperties(null); when none were kept every setting differs.
		/// </summary>
		public virtual long CompareProperties(BasePrinterSetting objProperties)
		{
			if(objProperties == null)
			{
				objProperties = m_objReference;
				if(objProperties == null)
				{
					return BasePrinterSetting.DIFF_SLIP_SELECTION | BasePrinterSetting.DIFF_CHARACTER_SET | BasePrinterSetting.DIFF_INTERNATIONAL_CHARACTER | BasePrinterSetting.DIFF_FONT_TYPEFACE | BasePrinterSetting.DIFF_STATION_ALL;
				}
			}
			long lResult = 0;
			// A change of current station sets DIFF_SLIP_SELECTION, the same bit as a change of
			// slip selection. Station 0 against station 1 sets it even when both slip selections
			// are equal.
			if(m_iStation != objProperties.GetStation() || m_iSlipSelection != objProperties.GetSlipSelection())
			{
				lResult |= BasePrinterSetting.DIFF_SLIP_SELECTION;
			}
			if(m_iCharacterSet != objProperties.GetCharacterSet())
			{
				lResult |= BasePrinterSetting.DIFF_CHARACTER_SET;
			}
			if(m_iInternationalCharacter != objProperties.GetInternationalCharacter())
			{
				lResult |= BasePrinterSetting.DIFF_INTERNATIONAL_CHARACTER;
			}
			// The other side's name may be null, and String.Equals returns false for null, so that
			// case counts as a difference.
			if(m_iFontTypeface != objProperties.GetFontTypeface() || !m_strFontTypefaceName.Equals(objProperties.GetFontTypefaceName()))
			{
				lResult |= BasePrinterSetting.DIFF_FONT_TYPEFACE;
			}
			// The other side's object for its own current station is used. A negative station or a
			// missing object is replaced by a new CommonStationSetting, so this station is
			// compared against that new object's values.
			BaseStationSetting objOther = (objProperties.GetStation() < 0) ? null : objProperties.GetStationSettingObject(objProperties.GetStation());
			if(objOther == null)
			{
				objOther = new CommonStationSetting();
			}
			// Current() can create this station's object here, so comparing can add an object to
			// this setting.
			lResult |= Current().CompareProperties(objOther);
			return lResult;
		}

		/// <summary>
		/// Copies every setting from the argument. With null, keeps a copy of the present settings
		/// to compare with later (CompareProperties(null)).
		/// </summary>
		public virtual void UpdateProperties(BasePrinterSetting objProperties)
		{
			if(objProperties == null)
			{
				// The reference is cleared before cloning so the kept copy does not itself hold
				// the previous reference, since MemberwiseClone would copy it and chain every
				// earlier snapshot.
				m_objReference = null;
				m_objReference = (UnicodePrinterSetting)Clone();
				return;
			}
			// The transmit image size, the three ForUnicode values and the kept reference are not
			// copied and keep this object's values.
			m_bBuffer = objProperties.GetBuffer();
			m_bBecomeWaitRemoval = objProperties.GetBecomeWaitRemoval();
			m_iStation = objProperties.GetStation();
			m_iCharacterSet = objProperties.GetCharacterSet();
			m_iInternationalCharacter = objProperties.GetInternationalCharacter();
			m_iIncludeEscSequence = objProperties.GetIncludeEscSequence();
			m_iFontTypeface = objProperties.GetFontTypeface();
			m_strFontTypefaceName = objProperties.GetFontTypefaceName();
			m_iSlipSelection = objProperties.GetSlipSelection();
			m_iErrorState = objProperties.GetErrorState();
			m_lIndependentProperties = objProperties.GetIndependentProperties();
			// A station the argument has no object for is skipped by UpdateStationProperty, so
			// this object keeps its own object for that index.
			for(int i = 0; i < STATION_COUNT; i++)
			{
				UpdateStationProperty(objProperties, i);
			}
		}

		/// <summary>
		/// Copies the settings of one station from the argument.
		/// </summary>
		public virtual void UpdateStationProperty(BasePrinterSetting objProperties, int iStationIndex)
		{
			BaseStationSetting objSource = objProperties.GetStationSettingObject(iStationIndex);
			if(objSource == null)
			{
				return;
			}
			// The first copy for a station stores a clone of the source, so the two settings never
			// share a station object. Later copies update the existing object in place, so a
			// reference obtained through GetStationSettingObject still sees the new values.
			if(m_aobjStationSetting[iStationIndex] == null)
			{
				m_aobjStationSetting[iStationIndex] = (BaseStationSetting)objSource.Clone();
			}
			else
			{
				m_aobjStationSetting[iStationIndex].UpdateProperties(objSource);
			}
		}

		/// <summary>
		/// The station setting of the current station, made when there is none.
		/// </summary>
		private BaseStationSetting Current()
		{
			// A negative station falls back to index 0; an index of STATION_COUNT or more throws
			// IndexOutOfRangeException.
			int iStation = (m_iStation < 0) ? 0 : m_iStation;
			if(m_aobjStationSetting[iStation] == null)
			{
				// Made on first access so the forwarding accessors never see null; a getter such
				// as GetLineHeight can therefore fill an empty slot.
				m_aobjStationSetting[iStation] = new CommonStationSetting();
			}
			return m_aobjStationSetting[iStation];
		}
	}
}
