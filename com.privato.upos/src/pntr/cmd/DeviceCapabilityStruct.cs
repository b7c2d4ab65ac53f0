/*
 * Holds the printer's capabilities per station in parallel arrays of STATION_COUNT entries, one
 * array per property, so one station index selects the matching entry in every array. Each Get and
 * Set reads or writes one entry; an index outside 0 to 9 throws IndexOutOfRangeException, and an
 * entry never set reads as 0 or false. Fonts are kept per station in a Hashtable keyed by font
 * index, which is created on the first SetFontInfo for that station. Clone gives a copy whose
 * arrays and font tables are its own, and the protected copy constructor fills a new instance from
 * such a clone.
 */
using System.Collections;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// What the printer can do, by station index (0 receipt, 1 slip, 2 journal, and the slip
	/// types of BasePOSKeywords): resolution, character sizes and fonts, line spacing limits,
	/// cutter and head, page height. Set by the service from the device; read by the command
	/// creators, page mode and rotate print.
	/// </summary>
	public class DeviceCapabilityStruct
	{
		/// <summary>Number of station indexes kept.</summary>
		public const int STATION_COUNT = 10;

		/// <summary>
		/// One value for the whole device, not per station, so it is a plain field and not indexed
		/// like the arrays below.
		/// </summary>
		private int	m_iTwoByteCharacter;
		/// <summary>
		/// Every array below is sized STATION_COUNT at construction and never resized; Clone copies
		/// each array by name, so an array field added here and not listed there would be shared
		/// between an object and its clone.
		/// </summary>
		private int[]	m_aiBaseLineDots = new int[STATION_COUNT];
		private bool[]	m_abCapAlignment = new bool[STATION_COUNT];
		private bool[]	m_abCapLeftMargin = new bool[STATION_COUNT];
		private bool[]	m_abCapReverseVideo = new bool[STATION_COUNT];
		private bool[]	m_abCapShading = new bool[STATION_COUNT];
		private int[]	m_aiCutterType = new int[STATION_COUNT];
		private int[]	m_aiDefaultCharHeight = new int[STATION_COUNT];
		private int[]	m_aiDefaultCharWidth = new int[STATION_COUNT];
		private int[]	m_aiDistanceHeadToCutter = new int[STATION_COUNT];
		private int[]	m_aiDistanceStampToCutter = new int[STATION_COUNT];
		private int[]	m_aiFixedKanjiFont = new int[STATION_COUNT];
		private int[]	m_aiHeadType = new int[STATION_COUNT];
		private int[]	m_aiKanjiFontNumber = new int[STATION_COUNT];
		private int[]	m_aiLineSpacingMax = new int[STATION_COUNT];
		private int[]	m_aiLineSpacingMin = new int[STATION_COUNT];
		private int[]	m_aiMaxPageHeight = new int[STATION_COUNT];
		private int[]	m_aiMaxTimesFontHeight = new int[STATION_COUNT];
		private int[]	m_aiMaxTimesFontWidth = new int[STATION_COUNT];
		private int[]	m_aiPrintDpiX = new int[STATION_COUNT];
		private int[]	m_aiPrintDpiY = new int[STATION_COUNT];
		private int[]	m_aiReverseFeedMax = new int[STATION_COUNT];
		private bool[]	m_abStationPresent = new bool[STATION_COUNT];
		private int[]	m_aiUnderLineThicknessMax = new int[STATION_COUNT];
		private int[]	m_aiARPInstall = new int[STATION_COUNT];
		/// <summary>Fonts of each station by font index (CharacterInformationStruct).</summary>
		private Hashtable[]	m_aobjFontInfo = new Hashtable[STATION_COUNT];

		/// <summary>
		/// Constructor.
		/// </summary>
		public DeviceCapabilityStruct()
		{
		}

		/// <summary>
		/// Constructor: a copy of another capability.
		/// </summary>
		/// <param name="objCapStruct">Capability copied</param>
		protected DeviceCapabilityStruct(DeviceCapabilityStruct objCapStruct)
		{
			// Cloning first gives this instance its own arrays and font tables; taking the
			// source's fields directly would leave both objects holding the same arrays, so a Set
			// on one would show in the other.
			DeviceCapabilityStruct objCopy = (DeviceCapabilityStruct)objCapStruct.Clone();
			// Reflection over the non-public instance fields of DeviceCapabilityStruct takes every
			// field declared in this class, including any added later; fields that a derived class
			// declares are not in this list and keep their initial values.
			foreach(System.Reflection.FieldInfo objField in typeof(DeviceCapabilityStruct).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
			{
				// The field initializers have already run for this instance, so the arrays they
				// created are replaced here by the clone's copies.
				objField.SetValue(this, objField.GetValue(objCopy));
			}
		}

		/// <summary>
		/// Copies this structure; the values of the stations are copied too.
		/// </summary>
		public virtual object Clone()
		{
			// MemberwiseClone copies m_iTwoByteCharacter by value but copies the array fields only
			// by reference; the following lines swap each array for its own copy. For example,
			// SetPrintDpiX(180, 0) on the clone then leaves the original's entry unchanged.
			DeviceCapabilityStruct objClone = (DeviceCapabilityStruct)MemberwiseClone();
			objClone.m_aiBaseLineDots = (int[])m_aiBaseLineDots.Clone();
			objClone.m_abCapAlignment = (bool[])m_abCapAlignment.Clone();
			objClone.m_abCapLeftMargin = (bool[])m_abCapLeftMargin.Clone();
			objClone.m_abCapReverseVideo = (bool[])m_abCapReverseVideo.Clone();
			objClone.m_abCapShading = (bool[])m_abCapShading.Clone();
			objClone.m_aiCutterType = (int[])m_aiCutterType.Clone();
			objClone.m_aiDefaultCharHeight = (int[])m_aiDefaultCharHeight.Clone();
			objClone.m_aiDefaultCharWidth = (int[])m_aiDefaultCharWidth.Clone();
			objClone.m_aiDistanceHeadToCutter = (int[])m_aiDistanceHeadToCutter.Clone();
			objClone.m_aiDistanceStampToCutter = (int[])m_aiDistanceStampToCutter.Clone();
			objClone.m_aiFixedKanjiFont = (int[])m_aiFixedKanjiFont.Clone();
			objClone.m_aiHeadType = (int[])m_aiHeadType.Clone();
			objClone.m_aiKanjiFontNumber = (int[])m_aiKanjiFontNumber.Clone();
			objClone.m_aiLineSpacingMax = (int[])m_aiLineSpacingMax.Clone();
			objClone.m_aiLineSpacingMin = (int[])m_aiLineSpacingMin.Clone();
			objClone.m_aiMaxPageHeight = (int[])m_aiMaxPageHeight.Clone();
			objClone.m_aiMaxTimesFontHeight = (int[])m_aiMaxTimesFontHeight.Clone();
			objClone.m_aiMaxTimesFontWidth = (int[])m_aiMaxTimesFontWidth.Clone();
			objClone.m_aiPrintDpiX = (int[])m_aiPrintDpiX.Clone();
			objClone.m_aiPrintDpiY = (int[])m_aiPrintDpiY.Clone();
			objClone.m_aiReverseFeedMax = (int[])m_aiReverseFeedMax.Clone();
			objClone.m_abStationPresent = (bool[])m_abStationPresent.Clone();
			objClone.m_aiUnderLineThicknessMax = (int[])m_aiUnderLineThicknessMax.Clone();
			objClone.m_aiARPInstall = (int[])m_aiARPInstall.Clone();
			// A fresh outer array rather than m_aobjFontInfo.Clone(), because cloning the outer
			// array would still share each station's Hashtable between the two objects.
			objClone.m_aobjFontInfo = new Hashtable[STATION_COUNT];
			for(int i = 0; i < STATION_COUNT; i++)
			{
				// A station without fonts stays null in the clone, so a later SetFontInfo on the
				// clone creates a separate table for it.
				if(m_aobjFontInfo[i] != null)
				{
					// Hashtable.Clone copies the table but not its values: the clone gets its own
					// set of font index keys, yet the CharacterInformationStruct objects are
					// shared, so a change made inside one font object shows in both.
					objClone.m_aobjFontInfo[i] = (Hashtable)m_aobjFontInfo[i].Clone();
				}
			}
			return objClone;
		}

		/// <summary>
		/// The font of a station by its index, or null when the station has no such font.
		/// </summary>
		public virtual CharacterInformationStruct GetFontInfo(int iFontIndex, int iStationIndex)
		{
			// A station that never had a font set has no table at all; returning null here avoids
			// indexing a null Hashtable.
			if(m_aobjFontInfo[iStationIndex] == null)
			{
				return null;
			}
			// A Hashtable gives null for a missing key, and casting null succeeds, so an unknown
			// font index also returns null. Example: after SetFontInfo(f, 2, 0), GetFontInfo(2, 0)
			// returns f, GetFontInfo(3, 0) returns null, and GetFontInfo(2, 1) returns null when
			// station 1 has no fonts.
			return (CharacterInformationStruct)m_aobjFontInfo[iStationIndex][iFontIndex];
		}
		/// <summary>
		/// Arguments run font, then font index, then station index, matching GetFontInfo's index
		/// order; setting the same font index again replaces the earlier font.
		/// </summary>
		public virtual void SetFontInfo(CharacterInformationStruct objFontInfo, int iFontIndex, int iStationIndex)
		{
			if(m_aobjFontInfo[iStationIndex] == null)
			{
				// The table is created only when needed, so stations that are never given a font
				// keep null, which both GetFontInfo and Clone check for.
				m_aobjFontInfo[iStationIndex] = new Hashtable();
			}
			// The int key is boxed; Hashtable compares boxed ints by value, so the same number
			// finds the entry again in GetFontInfo.
			m_aobjFontInfo[iStationIndex][iFontIndex] = objFontInfo;
		}

		public virtual void SetKanjiCodePage(int iKanjiCodePage) {
		}

		public virtual int GetTwoByteCharacter() {
			return m_iTwoByteCharacter;
		}
		public virtual void SetTwoByteCharacter(int iTwoByteCharacter) {
			m_iTwoByteCharacter = iTwoByteCharacter;
		}

		/// <summary>
		/// The per-station accessors from here on take the station index last; no setter checks its
		/// value, so any int or bool passed in is stored as it is.
		/// </summary>
		public virtual int GetBaseLineDots(int iStationIndex) {
			return m_aiBaseLineDots[iStationIndex];
		}
		public virtual void SetBaseLineDots(int iBaseLineDots, int iStationIndex) {
			m_aiBaseLineDots[iStationIndex] = iBaseLineDots;
		}

		public virtual bool GetCapAlignment(int iStationIndex) {
			return m_abCapAlignment[iStationIndex];
		}
		public virtual void SetCapAlignment(bool bCapAlignment, int iStationIndex) {
			m_abCapAlignment[iStationIndex] = bCapAlignment;
		}

		public virtual bool GetCapLeftMargin(int iStationIndex) {
			return m_abCapLeftMargin[iStationIndex];
		}
		public virtual void SetCapLeftMargin(bool bCapLeftMargin, int iStationIndex) {
			m_abCapLeftMargin[iStationIndex] = bCapLeftMargin;
		}

		public virtual bool GetCapReverseVideo(int iStationIndex) {
			return m_abCapReverseVideo[iStationIndex];
		}
		public virtual void SetCapReverseVideo(bool bCapReverseVideo, int iStationIndex) {
			m_abCapReverseVideo[iStationIndex] = bCapReverseVideo;
		}

		public virtual bool GetCapShading(int iStationIndex) {
			return m_abCapShading[iStationIndex];
		}
		public virtual void SetCapShading(bool bCapShading, int iStationIndex) {
			m_abCapShading[iStationIndex] = bCapShading;
		}

		public virtual int GetCutterType(int iStationIndex) {
			return m_aiCutterType[iStationIndex];
		}
		public virtual void SetCutterType(int iCutterType, int iStationIndex) {
			m_aiCutterType[iStationIndex] = iCutterType;
		}

		public virtual int GetDefaultCharHeight(int iStationIndex) {
			return m_aiDefaultCharHeight[iStationIndex];
		}
		public virtual void SetDefaultCharHeight(int iDefaultCharHeight, int iStationIndex) {
			m_aiDefaultCharHeight[iStationIndex] = iDefaultCharHeight;
		}

		public virtual int GetDefaultCharWidth(int iStationIndex) {
			return m_aiDefaultCharWidth[iStationIndex];
		}
		public virtual void SetDefaultCharWidth(int iDefaultCharWidth, int iStationIndex) {
			m_aiDefaultCharWidth[iStationIndex] = iDefaultCharWidth;
		}

		public virtual int GetDistanceHeadToCutter(int iStationIndex) {
			return m_aiDistanceHeadToCutter[iStationIndex];
		}
		public virtual void SetDistanceHeadToCutter(int iDistanceHeadToCutter, int iStationIndex) {
			m_aiDistanceHeadToCutter[iStationIndex] = iDistanceHeadToCutter;
		}

		public virtual void SetDistanceStampToCutter(int iDistanceStampToCutter, int iStationIndex) {
			m_aiDistanceStampToCutter[iStationIndex] = iDistanceStampToCutter;
		}

		public virtual int GetFixedKanjiFont(int iStationIndex) {
			return m_aiFixedKanjiFont[iStationIndex];
		}
		public virtual void SetFixedKanjiFont(int iFixedKanjiFont, int iStationIndex) {
			m_aiFixedKanjiFont[iStationIndex] = iFixedKanjiFont;
		}

		public virtual int GetHeadType(int iStationIndex) {
			return m_aiHeadType[iStationIndex];
		}
		public virtual void SetHeadType(int iHeadType, int iStationIndex) {
			m_aiHeadType[iStationIndex] = iHeadType;
		}

		public virtual int GetKanjiFontNumber(int iStationIndex) {
			return m_aiKanjiFontNumber[iStationIndex];
		}
		public virtual void SetKanjiFontNumber(int iKanjiFontNumber, int iStationIndex) {
			m_aiKanjiFontNumber[iStationIndex] = iKanjiFontNumber;
		}

		public virtual int GetLineSpacingMax(int iStationIndex) {
			return m_aiLineSpacingMax[iStationIndex];
		}
		public virtual void SetLineSpacingMax(int iLineSpacingMax, int iStationIndex) {
			m_aiLineSpacingMax[iStationIndex] = iLineSpacingMax;
		}

		public virtual int GetLineSpacingMin(int iStationIndex) {
			return m_aiLineSpacingMin[iStationIndex];
		}
		public virtual void SetLineSpacingMin(int iLineSpacingMin, int iStationIndex) {
			m_aiLineSpacingMin[iStationIndex] = iLineSpacingMin;
		}

		public virtual int GetMaxPageHeight(int iStationIndex) {
			return m_aiMaxPageHeight[iStationIndex];
		}
		public virtual void SetMaxPageHeight(int iMaxPageHeight, int iStationIndex) {
			m_aiMaxPageHeight[iStationIndex] = iMaxPageHeight;
		}

		public virtual int GetMaxTimesFontHeight(int iStationIndex) {
			return m_aiMaxTimesFontHeight[iStationIndex];
		}
		public virtual void SetMaxTimesFontHeight(int iMaxTimesFontHeight, int iStationIndex) {
			m_aiMaxTimesFontHeight[iStationIndex] = iMaxTimesFontHeight;
		}

		public virtual int GetMaxTimesFontWidth(int iStationIndex) {
			return m_aiMaxTimesFontWidth[iStationIndex];
		}
		public virtual void SetMaxTimesFontWidth(int iMaxTimesFontWidth, int iStationIndex) {
			m_aiMaxTimesFontWidth[iStationIndex] = iMaxTimesFontWidth;
		}

		public virtual int GetPrintDpiX(int iStationIndex) {
			return m_aiPrintDpiX[iStationIndex];
		}
		public virtual void SetPrintDpiX(int iPrintDpiX, int iStationIndex) {
			m_aiPrintDpiX[iStationIndex] = iPrintDpiX;
		}

		public virtual int GetPrintDpiY(int iStationIndex) {
			return m_aiPrintDpiY[iStationIndex];
		}
		public virtual void SetPrintDpiY(int iPrintDpiY, int iStationIndex) {
			m_aiPrintDpiY[iStationIndex] = iPrintDpiY;
		}

		public virtual void SetReverseFeedMax(int iReverseFeedMax, int iStationIndex) {
			m_aiReverseFeedMax[iStationIndex] = iReverseFeedMax;
		}

		public virtual bool GetStationPresent(int iStationIndex) {
			return m_abStationPresent[iStationIndex];
		}
		public virtual void SetStationPresent(bool bStationPresent, int iStationIndex) {
			m_abStationPresent[iStationIndex] = bStationPresent;
		}

		public virtual int GetUnderLineThicknessMax(int iStationIndex) {
			return m_aiUnderLineThicknessMax[iStationIndex];
		}
		public virtual void SetUnderLineThicknessMax(int iUnderLineThicknessMax, int iStationIndex) {
			m_aiUnderLineThicknessMax[iStationIndex] = iUnderLineThicknessMax;
		}

		/// <summary>
		/// Like the other setters, an index outside 0 to STATION_COUNT - 1 throws
		/// IndexOutOfRangeException and leaves every array unchanged.
		/// </summary>
		public virtual void SetARPInstall(int iARPInstall, int iStationIndex) {
			m_aiARPInstall[iStationIndex] = iARPInstall;
		}

	}
}
