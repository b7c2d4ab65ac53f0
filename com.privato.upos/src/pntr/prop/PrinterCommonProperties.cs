/*
 * Holds the printer service's UnifiedPOS property values in plain fields. Device-wide values are
 * scalars, and per-station values sit in fixed arrays indexed by station. Reset puts every value
 * back to its starting value, and the constructor runs it, so a new object starts in that state.
 * Clone returns an object with its own arrays; for the jagged list arrays only the outer array is
 * new. The Get/Set pairs do no validation or conversion. A station index outside 0 to
 * STATION_COUNT - 1 makes the array access throw IndexOutOfRangeException.
 */
using System;
using System.Drawing;

namespace com.privato.upos.pntr.prop {
	/// <summary>
	/// The UnifiedPOS properties of the POS printer. Values that each station has are kept by
	/// station index (0 receipt, 1 slip, 2 journal); the slip types of BasePOSKeywords have their
	/// own index too. The service reads and writes them through the Get/Set pairs, which hold the
	/// values as the device works with them (dots, not the map mode).
	/// </summary>
	public class PrinterCommonProperties : com.privato.upos.CommonProperties {

		/// <summary>Number of station indexes kept.</summary>
		public const int STATION_COUNT = 10;

		/// <summary>
		/// Device-wide values. Their starting values are assigned in Reset rather than by
		/// initializers, so constructing an object and calling Reset later give the same state.
		/// </summary>
		private bool	m_bAsyncMode;
		private int	m_iCapCharacterSet;
		private bool	m_bCapConcurrentJrnRec;
		private bool	m_bCapConcurrentJrnSlp;
		private bool	m_bCapConcurrentPageMode;
		private bool	m_bCapConcurrentRecSlp;
		private bool	m_bCapCoverSensor;
		private bool	m_bCapMapCharacterSet;
		private int	m_iCapRecMarkFeed;
		private bool	m_bCapRecPapercut;
		private bool	m_bCapRecStamp;
		private bool	m_bCapSlpBothSidesPrint;
		private bool	m_bCapSlpFullslip;
		private bool	m_bCapTransaction;
		private int	m_iCartridgeNotify;
		private int	m_iCharacterSet;
		/// <summary>
		/// Held by reference: SetCharacterSetList stores the caller's array and GetCharacterSetList
		/// returns that same array, so changing an element through either reference changes the
		/// stored property.
		/// </summary>
		private int[]	m_aiCharacterSetList;
		private bool	m_bCoverOpen;
		private int	m_iErrorLevel;
		private int	m_iErrorStation;
		private string	m_strErrorString;
		private bool	m_bFlagWhenIdle;
		private string[]	m_astrFontTypefaceList;
		private bool	m_bMapCharacterSet;
		private int	m_iMapMode;
		private int	m_iPageModeStation;
		private int	m_iRecLinesToPaperCut;
		private int	m_iRotateSpecial;
		private int	m_iSlipSelection;
		private int	m_iSlpLinesNearEndToEnd;
		private int	m_iSlpMaxLines;
		private int	m_iSlpPrintSide;
		/// <summary>
		/// Per-station values, one slot for each index from 0 to STATION_COUNT - 1. Each array is
		/// allocated by its field initializer, which C# runs before any constructor body, so the
		/// arrays already exist when the constructor calls Reset. Reset then clears them in place
		/// rather than replacing them.
		/// </summary>
		private bool[]	m_abCapStn2Color = new bool[STATION_COUNT];
		private bool[]	m_abCapStnBarCode = new bool[STATION_COUNT];
		private bool[]	m_abCapStnBitmap = new bool[STATION_COUNT];
		private bool[]	m_abCapStnBold = new bool[STATION_COUNT];
		private int[]	m_aiCapStnCartridgeSensor = new int[STATION_COUNT];
		private int[]	m_aiCapStnColor = new int[STATION_COUNT];
		private bool[]	m_abCapStnDhigh = new bool[STATION_COUNT];
		private bool[]	m_abCapStnDwide = new bool[STATION_COUNT];
		private bool[]	m_abCapStnDwideDhigh = new bool[STATION_COUNT];
		private bool[]	m_abCapStnEmptySensor = new bool[STATION_COUNT];
		private bool[]	m_abCapStnItalic = new bool[STATION_COUNT];
		private bool[]	m_abCapStnLeft90 = new bool[STATION_COUNT];
		private bool[]	m_abCapStnNearEndSensor = new bool[STATION_COUNT];
		private bool[]	m_abCapStnPageMode = new bool[STATION_COUNT];
		private bool[]	m_abCapStnPageModeBarCode = new bool[STATION_COUNT];
		private bool[]	m_abCapStnPresent = new bool[STATION_COUNT];
		private bool[]	m_abCapStnRight90 = new bool[STATION_COUNT];
		private bool[]	m_abCapStnRotate180 = new bool[STATION_COUNT];
		private bool[]	m_abCapStnUnderline = new bool[STATION_COUNT];
		/// <summary>
		/// Jagged arrays: each slot holds a separate list for that station. The initializer leaves
		/// every slot null, and Reset fills every slot with an empty array, so after construction a
		/// Get on any valid index returns a length-0 array rather than null.
		/// </summary>
		private int[][]	m_aaiStnBarCodeRotationList = new int[STATION_COUNT][];
		private int[][]	m_aaiStnBitmapRotationList = new int[STATION_COUNT][];
		private int[]	m_aiStnCartridgeState = new int[STATION_COUNT];
		private int[]	m_aiStnCurrentCartridge = new int[STATION_COUNT];
		private bool[]	m_abStnEmpty = new bool[STATION_COUNT];
		private bool[]	m_abStnLetterQuality = new bool[STATION_COUNT];
		private int[]	m_aiStnLineChars = new int[STATION_COUNT];
		private int[][]	m_aaiStnLineCharsList = new int[STATION_COUNT][];
		private int[]	m_aiStnLineHeight = new int[STATION_COUNT];
		private int[]	m_aiStnLineSpacing = new int[STATION_COUNT];
		private int[]	m_aiStnLineWidth = new int[STATION_COUNT];
		private bool[]	m_abStnNearEnd = new bool[STATION_COUNT];
		private int[]	m_aiStnSidewaysMaxChars = new int[STATION_COUNT];
		private int[]	m_aiStnSidewaysMaxLines = new int[STATION_COUNT];
		/// <summary>
		/// Size and Rectangle are value types, so each slot holds the values themselves. A Get
		/// returns a copy, and changing that copy leaves the stored value alone until it is passed
		/// back through the Set method.
		/// </summary>
		private Size[]	m_aobjPageModeArea = new Size[STATION_COUNT];
		private int[]	m_aiPageModeDescriptor = new int[STATION_COUNT];
		private int[]	m_aiPageModeHorizontalPosition = new int[STATION_COUNT];
		private Rectangle[]	m_aobjPageModePrintArea = new Rectangle[STATION_COUNT];
		private int[]	m_aiPageModePrintDirection = new int[STATION_COUNT];
		private int[]	m_aiPageModeVerticalPosition = new int[STATION_COUNT];

		/// <summary>
		/// Constructor.
		/// </summary>
		public PrinterCommonProperties() : base() {
			// Reset is virtual, so a subclass override runs from here before the subclass
			// constructor body has run.
			Reset();
		}

		/// <summary>
		/// Sets every property back to its value after Open.
		/// </summary>
		public override void Reset() {
			// The inherited properties are reset first through the base chain, and then every
			// field of this class is assigned.
			base.Reset();
			// The fields are written directly, not through the virtual Set methods, so an
			// overridden setter is not called by Reset. Most values start at false, 0 or an empty
			// array. The ones that start elsewhere are CharacterSet 437, ErrorLevel 1, MapMode 1,
			// RotateSpecial 1 and SlipSelection 1.
			m_bAsyncMode = false;
			m_iCapCharacterSet = 0;
			m_bCapConcurrentJrnRec = false;
			m_bCapConcurrentJrnSlp = false;
			m_bCapConcurrentPageMode = false;
			m_bCapConcurrentRecSlp = false;
			m_bCapCoverSensor = false;
			m_bCapMapCharacterSet = false;
			m_iCapRecMarkFeed = 0;
			m_bCapRecPapercut = false;
			m_bCapRecStamp = false;
			m_bCapSlpBothSidesPrint = false;
			m_bCapSlpFullslip = false;
			m_bCapTransaction = false;
			m_iCartridgeNotify = 0;
			m_iCharacterSet = 437;
			// New empty arrays rather than null: Clone calls Clone on these two lists, and a
			// caller can read Length right after Reset.
			m_aiCharacterSetList = new int[0];
			m_bCoverOpen = false;
			m_iErrorLevel = 1;
			m_iErrorStation = 0;
			m_strErrorString = "";
			m_bFlagWhenIdle = false;
			m_astrFontTypefaceList = new string[0];
			m_bMapCharacterSet = false;
			m_iMapMode = 1;
			m_iPageModeStation = 0;
			m_iRecLinesToPaperCut = 0;
			m_iRotateSpecial = 1;
			m_iSlipSelection = 1;
			m_iSlpLinesNearEndToEnd = 0;
			m_iSlpMaxLines = 0;
			m_iSlpPrintSide = 0;
			// Array.Clear sets all STATION_COUNT slots of each array to false or 0 and keeps the
			// array object itself.
			Array.Clear(m_abCapStn2Color, 0, STATION_COUNT);
			Array.Clear(m_abCapStnBarCode, 0, STATION_COUNT);
			Array.Clear(m_abCapStnBitmap, 0, STATION_COUNT);
			Array.Clear(m_abCapStnBold, 0, STATION_COUNT);
			Array.Clear(m_aiCapStnCartridgeSensor, 0, STATION_COUNT);
			Array.Clear(m_aiCapStnColor, 0, STATION_COUNT);
			Array.Clear(m_abCapStnDhigh, 0, STATION_COUNT);
			Array.Clear(m_abCapStnDwide, 0, STATION_COUNT);
			Array.Clear(m_abCapStnDwideDhigh, 0, STATION_COUNT);
			Array.Clear(m_abCapStnEmptySensor, 0, STATION_COUNT);
			Array.Clear(m_abCapStnItalic, 0, STATION_COUNT);
			Array.Clear(m_abCapStnLeft90, 0, STATION_COUNT);
			Array.Clear(m_abCapStnNearEndSensor, 0, STATION_COUNT);
			Array.Clear(m_abCapStnPageMode, 0, STATION_COUNT);
			Array.Clear(m_abCapStnPageModeBarCode, 0, STATION_COUNT);
			Array.Clear(m_abCapStnPresent, 0, STATION_COUNT);
			Array.Clear(m_abCapStnRight90, 0, STATION_COUNT);
			Array.Clear(m_abCapStnRotate180, 0, STATION_COUNT);
			Array.Clear(m_abCapStnUnderline, 0, STATION_COUNT);
			// Array.Clear would leave these slots null, so each slot instead gets its own new
			// empty array. The three loops below do the same for the other jagged arrays.
			for(int i = 0; i < STATION_COUNT; i++) {
				m_aaiStnBarCodeRotationList[i] = new int[0];
			}
			for(int i = 0; i < STATION_COUNT; i++) {
				m_aaiStnBitmapRotationList[i] = new int[0];
			}
			Array.Clear(m_aiStnCartridgeState, 0, STATION_COUNT);
			Array.Clear(m_aiStnCurrentCartridge, 0, STATION_COUNT);
			Array.Clear(m_abStnEmpty, 0, STATION_COUNT);
			Array.Clear(m_abStnLetterQuality, 0, STATION_COUNT);
			Array.Clear(m_aiStnLineChars, 0, STATION_COUNT);
			for(int i = 0; i < STATION_COUNT; i++) {
				m_aaiStnLineCharsList[i] = new int[0];
			}
			Array.Clear(m_aiStnLineHeight, 0, STATION_COUNT);
			Array.Clear(m_aiStnLineSpacing, 0, STATION_COUNT);
			Array.Clear(m_aiStnLineWidth, 0, STATION_COUNT);
			Array.Clear(m_abStnNearEnd, 0, STATION_COUNT);
			Array.Clear(m_aiStnSidewaysMaxChars, 0, STATION_COUNT);
			Array.Clear(m_aiStnSidewaysMaxLines, 0, STATION_COUNT);
			// For the Size and Rectangle arrays, clearing sets every slot to the all-zero struct:
			// width and height 0 and, for a rectangle, location 0,0.
			Array.Clear(m_aobjPageModeArea, 0, STATION_COUNT);
			Array.Clear(m_aiPageModeDescriptor, 0, STATION_COUNT);
			Array.Clear(m_aiPageModeHorizontalPosition, 0, STATION_COUNT);
			Array.Clear(m_aobjPageModePrintArea, 0, STATION_COUNT);
			Array.Clear(m_aiPageModePrintDirection, 0, STATION_COUNT);
			Array.Clear(m_aiPageModeVerticalPosition, 0, STATION_COUNT);
		}

		/// <summary>
		/// Copies these properties; the lists and the values of the stations are copied too.
		/// </summary>
		public override object Clone() {
			// The cast throws InvalidCastException unless base.Clone returns an instance of this
			// class or a subclass. Every array field of the copy is then given a new array with
			// the same values. A later SetStnLineChars(40, 0) on the copy therefore leaves slot 0
			// of this object unchanged.
			PrinterCommonProperties objClone = (PrinterCommonProperties)base.Clone();
			// Clone is called on both lists, so they must be non-null when this runs. Reset makes
			// them empty arrays, and only the Set methods can store something else.
			objClone.m_aiCharacterSetList = (int[])m_aiCharacterSetList.Clone();
			objClone.m_astrFontTypefaceList = (string[])m_astrFontTypefaceList.Clone();
			objClone.m_abCapStn2Color = (bool[])m_abCapStn2Color.Clone();
			objClone.m_abCapStnBarCode = (bool[])m_abCapStnBarCode.Clone();
			objClone.m_abCapStnBitmap = (bool[])m_abCapStnBitmap.Clone();
			objClone.m_abCapStnBold = (bool[])m_abCapStnBold.Clone();
			objClone.m_aiCapStnCartridgeSensor = (int[])m_aiCapStnCartridgeSensor.Clone();
			objClone.m_aiCapStnColor = (int[])m_aiCapStnColor.Clone();
			objClone.m_abCapStnDhigh = (bool[])m_abCapStnDhigh.Clone();
			objClone.m_abCapStnDwide = (bool[])m_abCapStnDwide.Clone();
			objClone.m_abCapStnDwideDhigh = (bool[])m_abCapStnDwideDhigh.Clone();
			objClone.m_abCapStnEmptySensor = (bool[])m_abCapStnEmptySensor.Clone();
			objClone.m_abCapStnItalic = (bool[])m_abCapStnItalic.Clone();
			objClone.m_abCapStnLeft90 = (bool[])m_abCapStnLeft90.Clone();
			objClone.m_abCapStnNearEndSensor = (bool[])m_abCapStnNearEndSensor.Clone();
			objClone.m_abCapStnPageMode = (bool[])m_abCapStnPageMode.Clone();
			objClone.m_abCapStnPageModeBarCode = (bool[])m_abCapStnPageModeBarCode.Clone();
			objClone.m_abCapStnPresent = (bool[])m_abCapStnPresent.Clone();
			objClone.m_abCapStnRight90 = (bool[])m_abCapStnRight90.Clone();
			objClone.m_abCapStnRotate180 = (bool[])m_abCapStnRotate180.Clone();
			objClone.m_abCapStnUnderline = (bool[])m_abCapStnUnderline.Clone();
			// For the jagged arrays, Array.Clone copies only the outer array. The copy gets new
			// slots, but each slot still points at the same inner int[] as this object. Replacing
			// a list through a Set call on one object leaves the other alone; writing an element
			// of an inner array changes it for both.
			objClone.m_aaiStnBarCodeRotationList = (int[][])m_aaiStnBarCodeRotationList.Clone();
			objClone.m_aaiStnBitmapRotationList = (int[][])m_aaiStnBitmapRotationList.Clone();
			objClone.m_aiStnCartridgeState = (int[])m_aiStnCartridgeState.Clone();
			objClone.m_aiStnCurrentCartridge = (int[])m_aiStnCurrentCartridge.Clone();
			objClone.m_abStnEmpty = (bool[])m_abStnEmpty.Clone();
			objClone.m_abStnLetterQuality = (bool[])m_abStnLetterQuality.Clone();
			objClone.m_aiStnLineChars = (int[])m_aiStnLineChars.Clone();
			objClone.m_aaiStnLineCharsList = (int[][])m_aaiStnLineCharsList.Clone();
			objClone.m_aiStnLineHeight = (int[])m_aiStnLineHeight.Clone();
			objClone.m_aiStnLineSpacing = (int[])m_aiStnLineSpacing.Clone();
			objClone.m_aiStnLineWidth = (int[])m_aiStnLineWidth.Clone();
			objClone.m_abStnNearEnd = (bool[])m_abStnNearEnd.Clone();
			objClone.m_aiStnSidewaysMaxChars = (int[])m_aiStnSidewaysMaxChars.Clone();
			objClone.m_aiStnSidewaysMaxLines = (int[])m_aiStnSidewaysMaxLines.Clone();
			// The elements are structs, so cloning these arrays copies the values themselves and
			// the two objects share nothing here.
			objClone.m_aobjPageModeArea = (Size[])m_aobjPageModeArea.Clone();
			objClone.m_aiPageModeDescriptor = (int[])m_aiPageModeDescriptor.Clone();
			objClone.m_aiPageModeHorizontalPosition = (int[])m_aiPageModeHorizontalPosition.Clone();
			objClone.m_aobjPageModePrintArea = (Rectangle[])m_aobjPageModePrintArea.Clone();
			objClone.m_aiPageModePrintDirection = (int[])m_aiPageModePrintDirection.Clone();
			objClone.m_aiPageModeVerticalPosition = (int[])m_aiPageModeVerticalPosition.Clone();
			return objClone;
		}

		/// <summary>
		/// Every scalar Get/Set pair from here on reads or writes one field with no range check, no
		/// conversion and no notification; no value is validated in this class.
		/// </summary>
		public virtual bool GetAsyncMode() {
			return m_bAsyncMode;
		}
		public virtual void SetAsyncMode(bool bAsyncMode) {
			m_bAsyncMode = bAsyncMode;
		}

		public virtual int GetCapCharacterSet() {
			return m_iCapCharacterSet;
		}
		public virtual void SetCapCharacterSet(int iCapCharacterSet) {
			m_iCapCharacterSet = iCapCharacterSet;
		}

		public virtual bool GetCapConcurrentJrnRec() {
			return m_bCapConcurrentJrnRec;
		}
		public virtual void SetCapConcurrentJrnRec(bool bCapConcurrentJrnRec) {
			m_bCapConcurrentJrnRec = bCapConcurrentJrnRec;
		}

		public virtual bool GetCapConcurrentJrnSlp() {
			return m_bCapConcurrentJrnSlp;
		}
		public virtual void SetCapConcurrentJrnSlp(bool bCapConcurrentJrnSlp) {
			m_bCapConcurrentJrnSlp = bCapConcurrentJrnSlp;
		}

		public virtual bool GetCapConcurrentPageMode() {
			return m_bCapConcurrentPageMode;
		}
		public virtual void SetCapConcurrentPageMode(bool bCapConcurrentPageMode) {
			m_bCapConcurrentPageMode = bCapConcurrentPageMode;
		}

		public virtual bool GetCapConcurrentRecSlp() {
			return m_bCapConcurrentRecSlp;
		}
		public virtual void SetCapConcurrentRecSlp(bool bCapConcurrentRecSlp) {
			m_bCapConcurrentRecSlp = bCapConcurrentRecSlp;
		}

		public virtual bool GetCapCoverSensor() {
			return m_bCapCoverSensor;
		}
		public virtual void SetCapCoverSensor(bool bCapCoverSensor) {
			m_bCapCoverSensor = bCapCoverSensor;
		}

		public virtual bool GetCapMapCharacterSet() {
			return m_bCapMapCharacterSet;
		}
		public virtual void SetCapMapCharacterSet(bool bCapMapCharacterSet) {
			m_bCapMapCharacterSet = bCapMapCharacterSet;
		}

		public virtual int GetCapRecMarkFeed() {
			return m_iCapRecMarkFeed;
		}
		public virtual void SetCapRecMarkFeed(int iCapRecMarkFeed) {
			m_iCapRecMarkFeed = iCapRecMarkFeed;
		}

		public virtual bool GetCapRecPapercut() {
			return m_bCapRecPapercut;
		}
		public virtual void SetCapRecPapercut(bool bCapRecPapercut) {
			m_bCapRecPapercut = bCapRecPapercut;
		}

		public virtual bool GetCapRecStamp() {
			return m_bCapRecStamp;
		}
		public virtual void SetCapRecStamp(bool bCapRecStamp) {
			m_bCapRecStamp = bCapRecStamp;
		}

		public virtual bool GetCapSlpBothSidesPrint() {
			return m_bCapSlpBothSidesPrint;
		}

		public virtual bool GetCapSlpFullslip() {
			return m_bCapSlpFullslip;
		}

		public virtual bool GetCapTransaction() {
			return m_bCapTransaction;
		}
		public virtual void SetCapTransaction(bool bCapTransaction) {
			m_bCapTransaction = bCapTransaction;
		}

		public virtual int GetCartridgeNotify() {
			return m_iCartridgeNotify;
		}
		public virtual void SetCartridgeNotify(int iCartridgeNotify) {
			m_iCartridgeNotify = iCartridgeNotify;
		}

		public virtual int GetCharacterSet() {
			return m_iCharacterSet;
		}
		/// <summary>
		/// The value is not checked against CharacterSetList; the two properties are stored
		/// independently.
		/// </summary>
		public virtual void SetCharacterSet(int iCharacterSet) {
			m_iCharacterSet = iCharacterSet;
		}

		public virtual int[] GetCharacterSetList() {
			return m_aiCharacterSetList;
		}
		/// <summary>
		/// The array is stored as given, with no copy and no null check. Clone later calls Clone on
		/// this field, so storing null here makes a later Clone throw NullReferenceException.
		/// </summary>
		public virtual void SetCharacterSetList(int[] aiCharacterSetList) {
			m_aiCharacterSetList = aiCharacterSetList;
		}

		public virtual bool GetCoverOpen() {
			return m_bCoverOpen;
		}
		public virtual void SetCoverOpen(bool bCoverOpen) {
			m_bCoverOpen = bCoverOpen;
		}

		public virtual int GetErrorLevel() {
			return m_iErrorLevel;
		}
		public virtual void SetErrorLevel(int iErrorLevel) {
			m_iErrorLevel = iErrorLevel;
		}

		public virtual int GetErrorStation() {
			return m_iErrorStation;
		}
		public virtual void SetErrorStation(int iErrorStation) {
			m_iErrorStation = iErrorStation;
		}

		public virtual string GetErrorString() {
			return m_strErrorString;
		}
		/// <summary>
		/// Null is stored as given, and GetErrorString then returns null rather than the empty
		/// string Reset leaves.
		/// </summary>
		public virtual void SetErrorString(string strErrorString) {
			m_strErrorString = strErrorString;
		}

		public virtual bool GetFlagWhenIdle() {
			return m_bFlagWhenIdle;
		}
		public virtual void SetFlagWhenIdle(bool bFlagWhenIdle) {
			m_bFlagWhenIdle = bFlagWhenIdle;
		}

		public virtual string[] GetFontTypefaceList() {
			return m_astrFontTypefaceList;
		}
		/// <summary>
		/// Same rule as SetCharacterSetList: the caller's array is kept, and it must be non-null
		/// for Clone to succeed.
		/// </summary>
		public virtual void SetFontTypefaceList(string[] astrFontTypefaceList) {
			m_astrFontTypefaceList = astrFontTypefaceList;
		}

		public virtual bool GetMapCharacterSet() {
			return m_bMapCharacterSet;
		}
		public virtual void SetMapCharacterSet(bool bMapCharacterSet) {
			m_bMapCharacterSet = bMapCharacterSet;
		}

		public virtual int GetMapMode() {
			return m_iMapMode;
		}
		/// <summary>
		/// Setting a new MapMode leaves every other stored value unchanged; no other Get or Set in
		/// this class reads this field.
		/// </summary>
		public virtual void SetMapMode(int iMapMode) {
			m_iMapMode = iMapMode;
		}

		public virtual int GetPageModeStation() {
			return m_iPageModeStation;
		}
		/// <summary>
		/// The page-mode arrays below are indexed per station and are not selected by this value.
		/// To read the values for the page-mode station, pass it as the index, as in
		/// GetPageModeArea(GetPageModeStation()).
		/// </summary>
		public virtual void SetPageModeStation(int iPageModeStation) {
			m_iPageModeStation = iPageModeStation;
		}

		public virtual int GetRecLinesToPaperCut() {
			return m_iRecLinesToPaperCut;
		}
		public virtual void SetRecLinesToPaperCut(int iRecLinesToPaperCut) {
			m_iRecLinesToPaperCut = iRecLinesToPaperCut;
		}

		public virtual int GetRotateSpecial() {
			return m_iRotateSpecial;
		}
		public virtual void SetRotateSpecial(int iRotateSpecial) {
			m_iRotateSpecial = iRotateSpecial;
		}

		public virtual int GetSlipSelection() {
			return m_iSlipSelection;
		}
		public virtual void SetSlipSelection(int iSlipSelection) {
			m_iSlipSelection = iSlipSelection;
		}

		public virtual int GetSlpLinesNearEndToEnd() {
			return m_iSlpLinesNearEndToEnd;
		}

		public virtual int GetSlpMaxLines() {
			return m_iSlpMaxLines;
		}

		public virtual int GetSlpPrintSide() {
			return m_iSlpPrintSide;
		}
		public virtual void SetSlpPrintSide(int iSlpPrintSide) {
			m_iSlpPrintSide = iSlpPrintSide;
		}

		/// <summary>
		/// Each station-indexed pair reads or writes one slot of its array, with the value first
		/// and the index second. The index is not checked: 0 to 9 work, and anything else, negative
		/// included, throws IndexOutOfRangeException. For example, SetCapStn2Color(true, 1) changes
		/// slot 1 only, and GetCapStn2Color(0) still returns false after Reset.
		/// </summary>
		public virtual bool GetCapStn2Color(int iStationIndex) {
			return m_abCapStn2Color[iStationIndex];
		}
		public virtual void SetCapStn2Color(bool bCapStn2Color, int iStationIndex) {
			m_abCapStn2Color[iStationIndex] = bCapStn2Color;
		}

		public virtual bool GetCapStnBarCode(int iStationIndex) {
			return m_abCapStnBarCode[iStationIndex];
		}
		public virtual void SetCapStnBarCode(bool bCapStnBarCode, int iStationIndex) {
			m_abCapStnBarCode[iStationIndex] = bCapStnBarCode;
		}

		public virtual bool GetCapStnBitmap(int iStationIndex) {
			return m_abCapStnBitmap[iStationIndex];
		}
		public virtual void SetCapStnBitmap(bool bCapStnBitmap, int iStationIndex) {
			m_abCapStnBitmap[iStationIndex] = bCapStnBitmap;
		}

		public virtual bool GetCapStnBold(int iStationIndex) {
			return m_abCapStnBold[iStationIndex];
		}
		public virtual void SetCapStnBold(bool bCapStnBold, int iStationIndex) {
			m_abCapStnBold[iStationIndex] = bCapStnBold;
		}

		public virtual int GetCapStnCartridgeSensor(int iStationIndex) {
			return m_aiCapStnCartridgeSensor[iStationIndex];
		}
		public virtual void SetCapStnCartridgeSensor(int iCapStnCartridgeSensor, int iStationIndex) {
			m_aiCapStnCartridgeSensor[iStationIndex] = iCapStnCartridgeSensor;
		}

		public virtual int GetCapStnColor(int iStationIndex) {
			return m_aiCapStnColor[iStationIndex];
		}
		public virtual void SetCapStnColor(int iCapStnColor, int iStationIndex) {
			m_aiCapStnColor[iStationIndex] = iCapStnColor;
		}

		public virtual bool GetCapStnDhigh(int iStationIndex) {
			return m_abCapStnDhigh[iStationIndex];
		}
		public virtual void SetCapStnDhigh(bool bCapStnDhigh, int iStationIndex) {
			m_abCapStnDhigh[iStationIndex] = bCapStnDhigh;
		}

		public virtual bool GetCapStnDwide(int iStationIndex) {
			return m_abCapStnDwide[iStationIndex];
		}
		public virtual void SetCapStnDwide(bool bCapStnDwide, int iStationIndex) {
			m_abCapStnDwide[iStationIndex] = bCapStnDwide;
		}

		public virtual bool GetCapStnDwideDhigh(int iStationIndex) {
			return m_abCapStnDwideDhigh[iStationIndex];
		}
		public virtual void SetCapStnDwideDhigh(bool bCapStnDwideDhigh, int iStationIndex) {
			m_abCapStnDwideDhigh[iStationIndex] = bCapStnDwideDhigh;
		}

		public virtual bool GetCapStnEmptySensor(int iStationIndex) {
			return m_abCapStnEmptySensor[iStationIndex];
		}
		public virtual void SetCapStnEmptySensor(bool bCapStnEmptySensor, int iStationIndex) {
			m_abCapStnEmptySensor[iStationIndex] = bCapStnEmptySensor;
		}

		public virtual bool GetCapStnItalic(int iStationIndex) {
			return m_abCapStnItalic[iStationIndex];
		}
		public virtual void SetCapStnItalic(bool bCapStnItalic, int iStationIndex) {
			m_abCapStnItalic[iStationIndex] = bCapStnItalic;
		}

		public virtual bool GetCapStnLeft90(int iStationIndex) {
			return m_abCapStnLeft90[iStationIndex];
		}
		public virtual void SetCapStnLeft90(bool bCapStnLeft90, int iStationIndex) {
			m_abCapStnLeft90[iStationIndex] = bCapStnLeft90;
		}

		public virtual bool GetCapStnNearEndSensor(int iStationIndex) {
			return m_abCapStnNearEndSensor[iStationIndex];
		}
		public virtual void SetCapStnNearEndSensor(bool bCapStnNearEndSensor, int iStationIndex) {
			m_abCapStnNearEndSensor[iStationIndex] = bCapStnNearEndSensor;
		}

		public virtual bool GetCapStnPageMode(int iStationIndex) {
			return m_abCapStnPageMode[iStationIndex];
		}
		public virtual void SetCapStnPageMode(bool bCapStnPageMode, int iStationIndex) {
			m_abCapStnPageMode[iStationIndex] = bCapStnPageMode;
		}

		public virtual bool GetCapStnPageModeBarCode(int iStationIndex) {
			return m_abCapStnPageModeBarCode[iStationIndex];
		}
		public virtual void SetCapStnPageModeBarCode(bool bCapStnPageModeBarCode, int iStationIndex) {
			m_abCapStnPageModeBarCode[iStationIndex] = bCapStnPageModeBarCode;
		}

		public virtual bool GetCapStnPresent(int iStationIndex) {
			return m_abCapStnPresent[iStationIndex];
		}
		public virtual void SetCapStnPresent(bool bCapStnPresent, int iStationIndex) {
			m_abCapStnPresent[iStationIndex] = bCapStnPresent;
		}

		public virtual bool GetCapStnRight90(int iStationIndex) {
			return m_abCapStnRight90[iStationIndex];
		}
		public virtual void SetCapStnRight90(bool bCapStnRight90, int iStationIndex) {
			m_abCapStnRight90[iStationIndex] = bCapStnRight90;
		}

		public virtual bool GetCapStnRotate180(int iStationIndex) {
			return m_abCapStnRotate180[iStationIndex];
		}
		public virtual void SetCapStnRotate180(bool bCapStnRotate180, int iStationIndex) {
			m_abCapStnRotate180[iStationIndex] = bCapStnRotate180;
		}

		public virtual bool GetCapStnUnderline(int iStationIndex) {
			return m_abCapStnUnderline[iStationIndex];
		}
		public virtual void SetCapStnUnderline(bool bCapStnUnderline, int iStationIndex) {
			m_abCapStnUnderline[iStationIndex] = bCapStnUnderline;
		}

		/// <summary>
		/// Returns the stored inner array itself, not a copy. Changing its elements changes the
		/// property and, after a Clone, also the clone's list for that station.
		/// </summary>
		public virtual int[] GetStnBarCodeRotationList(int iStationIndex) {
			return m_aaiStnBarCodeRotationList[iStationIndex];
		}
		/// <summary>
		/// Stores the caller's array for that station as is, null included. The matching Get then
		/// returns null for that index, unlike the empty array left by Reset.
		/// </summary>
		public virtual void SetStnBarCodeRotationList(int[] aiStnBarCodeRotationList, int iStationIndex) {
			m_aaiStnBarCodeRotationList[iStationIndex] = aiStnBarCodeRotationList;
		}

		public virtual int[] GetStnBitmapRotationList(int iStationIndex) {
			return m_aaiStnBitmapRotationList[iStationIndex];
		}
		public virtual void SetStnBitmapRotationList(int[] aiStnBitmapRotationList, int iStationIndex) {
			m_aaiStnBitmapRotationList[iStationIndex] = aiStnBitmapRotationList;
		}

		public virtual int GetStnCartridgeState(int iStationIndex) {
			return m_aiStnCartridgeState[iStationIndex];
		}
		public virtual void SetStnCartridgeState(int iStnCartridgeState, int iStationIndex) {
			m_aiStnCartridgeState[iStationIndex] = iStnCartridgeState;
		}

		public virtual int GetStnCurrentCartridge(int iStationIndex) {
			return m_aiStnCurrentCartridge[iStationIndex];
		}
		public virtual void SetStnCurrentCartridge(int iStnCurrentCartridge, int iStationIndex) {
			m_aiStnCurrentCartridge[iStationIndex] = iStnCurrentCartridge;
		}

		public virtual bool GetStnEmpty(int iStationIndex) {
			return m_abStnEmpty[iStationIndex];
		}
		public virtual void SetStnEmpty(bool bStnEmpty, int iStationIndex) {
			m_abStnEmpty[iStationIndex] = bStnEmpty;
		}

		public virtual bool GetStnLetterQuality(int iStationIndex) {
			return m_abStnLetterQuality[iStationIndex];
		}
		public virtual void SetStnLetterQuality(bool bStnLetterQuality, int iStationIndex) {
			m_abStnLetterQuality[iStationIndex] = bStnLetterQuality;
		}

		/// <summary>
		/// LineChars and LineCharsList are stored separately; a value set here is not checked
		/// against the list for the station.
		/// </summary>
		public virtual int GetStnLineChars(int iStationIndex) {
			return m_aiStnLineChars[iStationIndex];
		}
		public virtual void SetStnLineChars(int iStnLineChars, int iStationIndex) {
			m_aiStnLineChars[iStationIndex] = iStnLineChars;
		}

		public virtual int[] GetStnLineCharsList(int iStationIndex) {
			return m_aaiStnLineCharsList[iStationIndex];
		}
		public virtual void SetStnLineCharsList(int[] aiStnLineCharsList, int iStationIndex) {
			m_aaiStnLineCharsList[iStationIndex] = aiStnLineCharsList;
		}

		public virtual int GetStnLineHeight(int iStationIndex) {
			return m_aiStnLineHeight[iStationIndex];
		}
		public virtual void SetStnLineHeight(int iStnLineHeight, int iStationIndex) {
			m_aiStnLineHeight[iStationIndex] = iStnLineHeight;
		}

		public virtual int GetStnLineSpacing(int iStationIndex) {
			return m_aiStnLineSpacing[iStationIndex];
		}
		public virtual void SetStnLineSpacing(int iStnLineSpacing, int iStationIndex) {
			m_aiStnLineSpacing[iStationIndex] = iStnLineSpacing;
		}

		public virtual int GetStnLineWidth(int iStationIndex) {
			return m_aiStnLineWidth[iStationIndex];
		}
		public virtual void SetStnLineWidth(int iStnLineWidth, int iStationIndex) {
			m_aiStnLineWidth[iStationIndex] = iStnLineWidth;
		}

		public virtual bool GetStnNearEnd(int iStationIndex) {
			return m_abStnNearEnd[iStationIndex];
		}
		public virtual void SetStnNearEnd(bool bStnNearEnd, int iStationIndex) {
			m_abStnNearEnd[iStationIndex] = bStnNearEnd;
		}

		public virtual int GetStnSidewaysMaxChars(int iStationIndex) {
			return m_aiStnSidewaysMaxChars[iStationIndex];
		}
		public virtual void SetStnSidewaysMaxChars(int iStnSidewaysMaxChars, int iStationIndex) {
			m_aiStnSidewaysMaxChars[iStationIndex] = iStnSidewaysMaxChars;
		}

		public virtual int GetStnSidewaysMaxLines(int iStationIndex) {
			return m_aiStnSidewaysMaxLines[iStationIndex];
		}
		public virtual void SetStnSidewaysMaxLines(int iStnSidewaysMaxLines, int iStationIndex) {
			m_aiStnSidewaysMaxLines[iStationIndex] = iStnSidewaysMaxLines;
		}

		/// <summary>
		/// Returns a copy of the stored Size; to change the area, pass the new value to
		/// SetPageModeArea.
		/// </summary>
		public virtual Size GetPageModeArea(int iStationIndex) {
			return m_aobjPageModeArea[iStationIndex];
		}
		public virtual void SetPageModeArea(Size objPageModeArea, int iStationIndex) {
			m_aobjPageModeArea[iStationIndex] = objPageModeArea;
		}

		public virtual int GetPageModeDescriptor(int iStationIndex) {
			return m_aiPageModeDescriptor[iStationIndex];
		}
		public virtual void SetPageModeDescriptor(int iPageModeDescriptor, int iStationIndex) {
			m_aiPageModeDescriptor[iStationIndex] = iPageModeDescriptor;
		}

		/// <summary>
		/// The horizontal and vertical positions are plain per-station integers and are not checked
		/// against the stored page-mode area or print area.
		/// </summary>
		public virtual int GetPageModeHorizontalPosition(int iStationIndex) {
			return m_aiPageModeHorizontalPosition[iStationIndex];
		}
		public virtual void SetPageModeHorizontalPosition(int iPageModeHorizontalPosition, int iStationIndex) {
			m_aiPageModeHorizontalPosition[iStationIndex] = iPageModeHorizontalPosition;
		}

		/// <summary>
		/// Returns a copy of the Rectangle; changing its location or size has no effect until it is
		/// passed to SetPageModePrintArea.
		/// </summary>
		public virtual Rectangle GetPageModePrintArea(int iStationIndex) {
			return m_aobjPageModePrintArea[iStationIndex];
		}
		public virtual void SetPageModePrintArea(Rectangle objPageModePrintArea, int iStationIndex) {
			m_aobjPageModePrintArea[iStationIndex] = objPageModePrintArea;
		}

		public virtual int GetPageModePrintDirection(int iStationIndex) {
			return m_aiPageModePrintDirection[iStationIndex];
		}
		public virtual void SetPageModePrintDirection(int iPageModePrintDirection, int iStationIndex) {
			m_aiPageModePrintDirection[iStationIndex] = iPageModePrintDirection;
		}

		public virtual int GetPageModeVerticalPosition(int iStationIndex) {
			return m_aiPageModeVerticalPosition[iStationIndex];
		}
		public virtual void SetPageModeVerticalPosition(int iPageModeVerticalPosition, int iStationIndex) {
			m_aiPageModeVerticalPosition[iStationIndex] = iPageModeVerticalPosition;
		}

	}
}
