/*
 * Keeps the device-level values in private fields filled by Reset, and forwards every
 * window-dependent getter to the DisplayWindowProperties object stored by SetWindowProperties. The
 * constructor hands the POS for .NET common properties to the base class and then runs Reset, so
 * every value is set before it is first read. Capability getters have no setters, and the few
 * device values that can change are stored by plain setters exactly as given. The current window
 * number and the stored window object are set by separate calls and never update each other.
 */
using Microsoft.PointOfService;
using com.privato.upos.disp.win;

namespace com.privato.upos.disp
{
	/// <summary>
	/// The UnifiedPOS properties of the line display: the capabilities and device values of the
	/// display, which Reset gives, and the properties of the current window (Rows, Columns, the
	/// cursor, the marquee and teletype values), which are those of the window's
	/// DisplayWindowProperties set last.
	/// </summary>
	public class LineDisplayProperties : CommonProperties
	{
		/// <summary>
		/// Capability fields are written only in Reset and read only through the GetCap getters, so
		/// they hold the Reset values for the object's life.
		/// </summary>
		private int m_iCapBlink;
		private bool m_bCapBitmap;
		private bool m_bCapBlinkRate;
		private bool m_bCapBrightness;
		private int m_iCapCharacterSet;
		private int m_iCapCursorType;
		private bool m_bCapCustomGlyph;
		private bool m_bCapDescriptors;
		private bool m_bCapHMarquee;
		private bool m_bCapVMarquee;
		private bool m_bCapICharWait;
		private bool m_bCapMapCharacterSet;
		private int m_iCapReadBack;
		private int m_iCapReverse;
		private bool m_bCapScreenMode;
		/// <summary>
		/// BlinkRate, CharacterSet, CurrentWindow, DeviceBrightness, MapCharacterSet and ScreenMode
		/// are the only fields here with setters, and each setter stores the value as given, with
		/// no range or list check.
		/// </summary>
		private int m_iBlinkRate;
		private int m_iCharacterSet;
		private int[] m_aiCharacterSetList;
		/// <summary>
		/// This is only a number: setting it does not change m_objWindowProperties, which the Rows,
		/// Columns and cursor getters read.
		/// </summary>
		private int m_iCurrentWindow;
		private RangeOfCharacters[] m_aobjCustomGlyphList;
		private int m_iDeviceBrightness;
		private int m_iDeviceColumns;
		private int m_iDeviceRows;
		private int m_iDeviceDescriptors;
		private int m_iDeviceWindows;
		private int m_iGlyphHeight;
		private int m_iGlyphWidth;
		private bool m_bMapCharacterSet;
		private int m_iMaximumX;
		private int m_iMaximumY;
		private int m_iScreenMode;
		private DisplayScreenMode[] m_aobjScreenModeList;
		/// <summary>
		/// It is null until SetWindowProperties is called, and every window getter below tests it
		/// for null first.
		/// </summary>
		private DisplayWindowProperties m_objWindowProperties;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">Common properties of POS for .NET</param>
		public LineDisplayProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties) : base(objCommonProperties)
		{
			// Reset is virtual, so an override in a subclass runs here, before that subclass's own
			// constructor body has run.
			Reset();
		}

		/// <summary>
		/// The values after Open, those of a character display of 2 rows of 20 columns: 4 windows
		/// beside the base window, blinking of the whole display, reversing of each character,
		/// brightness, 8 descriptors, 32 glyphs of 5 x 7 dots on the codes 0x20 to 0x7E, marquee,
		/// teletype, read back, the code pages 437, 850, 852, 858, 866 and 1252, block and
		/// underline cursors, and bitmaps.
		/// </summary>
		public override void Reset()
		{
			// The base class's common properties are reset as well, so one Reset call restores
			// both the base values and the display values.
			base.Reset();
			m_iCapBlink = (int)DisplayBlink.All;
			m_bCapBitmap = true;
			m_bCapBlinkRate = true;
			m_bCapBrightness = true;
			m_iCapCharacterSet = (int)CharacterSetCapability.Ansi;
			// The cursor capability bits are 0x02 | 0x08 = 0x0A, so half block and the alternate
			// cursors are reported as not supported.
			m_iCapCursorType = DisplayConst.DISP_CCT_BLOCK | DisplayConst.DISP_CCT_UNDERLINE;
			m_bCapCustomGlyph = true;
			m_bCapDescriptors = true;
			m_bCapHMarquee = true;
			m_bCapVMarquee = true;
			m_bCapICharWait = true;
			m_bCapMapCharacterSet = true;
			m_iCapReadBack = (int)DisplayReadBack.Single;
			m_iCapReverse = (int)DisplayReverse.Each;
			// Screen mode changes are reported as unsupported, so the list below holds a single
			// mode, and ScreenMode stays at its normal value unless SetScreenMode is called.
			m_bCapScreenMode = false;
			m_iBlinkRate = 1600;
			m_aiCharacterSetList = new int[] { 437, 850, 852, 858, 866, 1252 };
			// 437 is the first entry of the list above; SetCharacterSet does not check that a new
			// value is in that list.
			m_iCharacterSet = 437;
			m_iCurrentWindow = 0;
			// This is one range of 95 codes, 0x20 to 0x7E inclusive.
			m_aobjCustomGlyphList = new RangeOfCharacters[] { new RangeOfCharacters((char)0x20, (char)0x7E) };
			m_iDeviceBrightness = 100;
			m_iDeviceRows = 2;
			m_iDeviceColumns = 20;
			m_iDeviceDescriptors = 8;
			m_iDeviceWindows = 4;
			m_iGlyphWidth = 5;
			m_iGlyphHeight = 7;
			m_bMapCharacterSet = true;
			m_iMaximumX = 100;
			m_iMaximumY = 16;
			m_iScreenMode = DisplayServiceConst.DISP_SM_NORMAL;
			// This must follow the rows and columns assignments: placed before them, the first
			// Reset would build the mode from 0 rows and 0 columns, the fields' defaults.
			m_aobjScreenModeList = new DisplayScreenMode[] { new DisplayScreenMode(m_iDeviceRows, m_iDeviceColumns) };
		}

		public virtual int GetCapBlink()
		{
			return m_iCapBlink;
		}
		public virtual bool GetCapBitmap()
		{
			return m_bCapBitmap;
		}
		public virtual bool GetCapBlinkRate()
		{
			return m_bCapBlinkRate;
		}
		public virtual bool GetCapBrightness()
		{
			return m_bCapBrightness;
		}
		public virtual int GetCapCharacterSet()
		{
			return m_iCapCharacterSet;
		}
		public virtual int GetCapCursorType()
		{
			return m_iCapCursorType;
		}
		public virtual bool GetCapCustomGlyph()
		{
			return m_bCapCustomGlyph;
		}
		public virtual bool GetCapDescriptors()
		{
			return m_bCapDescriptors;
		}
		public virtual bool GetCapHMarquee()
		{
			return m_bCapHMarquee;
		}
		public virtual bool GetCapVMarquee()
		{
			return m_bCapVMarquee;
		}
		public virtual bool GetCapICharWait()
		{
			return m_bCapICharWait;
		}
		public virtual bool GetCapMapCharacterSet()
		{
			return m_bCapMapCharacterSet;
		}
		public virtual int GetCapReadBack()
		{
			return m_iCapReadBack;
		}
		public virtual int GetCapReverse()
		{
			return m_iCapReverse;
		}
		public virtual bool GetCapScreenMode()
		{
			return m_bCapScreenMode;
		}

		public virtual int GetBlinkRate()
		{
			return m_iBlinkRate;
		}
		public virtual void SetBlinkRate(int iBlinkRate)
		{
			m_iBlinkRate = iBlinkRate;
		}
		public virtual int GetCharacterSet()
		{
			return m_iCharacterSet;
		}
		public virtual void SetCharacterSet(int iCharacterSet)
		{
			m_iCharacterSet = iCharacterSet;
		}
		/// <summary>
		/// Returns the field's own array, not a copy, so a caller that changes its elements changes
		/// the list that every later call returns; the same holds for the glyph and screen mode
		/// lists.
		/// </summary>
		public virtual int[] GetCharacterSetList()
		{
			return m_aiCharacterSetList;
		}
		public virtual int GetCurrentWindow()
		{
			return m_iCurrentWindow;
		}
		public virtual void SetCurrentWindow(int iCurrentWindow)
		{
			// Only the number is stored; the window getters keep reading the old window object
			// until SetWindowProperties is called.
			m_iCurrentWindow = iCurrentWindow;
		}
		public virtual RangeOfCharacters[] GetCustomGlyphList()
		{
			return m_aobjCustomGlyphList;
		}
		public virtual int GetDeviceBrightness()
		{
			return m_iDeviceBrightness;
		}
		public virtual void SetDeviceBrightness(int iDeviceBrightness)
		{
			m_iDeviceBrightness = iDeviceBrightness;
		}
		public virtual int GetDeviceColumns()
		{
			return m_iDeviceColumns;
		}
		public virtual int GetDeviceRows()
		{
			return m_iDeviceRows;
		}
		public virtual int GetDeviceDescriptors()
		{
			return m_iDeviceDescriptors;
		}
		public virtual int GetDeviceWindows()
		{
			return m_iDeviceWindows;
		}
		public virtual int GetGlyphHeight()
		{
			return m_iGlyphHeight;
		}
		public virtual int GetGlyphWidth()
		{
			return m_iGlyphWidth;
		}
		public virtual bool GetMapCharacterSet()
		{
			return m_bMapCharacterSet;
		}
		public virtual void SetMapCharacterSet(bool bMapCharacterSet)
		{
			m_bMapCharacterSet = bMapCharacterSet;
		}
		public virtual int GetMaximumX()
		{
			return m_iMaximumX;
		}
		public virtual int GetMaximumY()
		{
			return m_iMaximumY;
		}
		public virtual int GetScreenMode()
		{
			return m_iScreenMode;
		}
		public virtual void SetScreenMode(int iScreenMode)
		{
			m_iScreenMode = iScreenMode;
		}
		public virtual DisplayScreenMode[] GetScreenModeList()
		{
			return m_aobjScreenModeList;
		}

		/// <summary>
		/// Makes the properties of a window those of the current window.
		/// </summary>
		public virtual void SetWindowProperties(DisplayWindowProperties objWindowProperties)
		{
			// The reference is kept, so later changes to that window object show through the
			// getters below without another call; passing null makes them return 0 and false
			// again.
			m_objWindowProperties = objWindowProperties;
		}

		// The current window's properties; 0 (false for CursorUpdate) before there is a window.
		public virtual int GetRows()
		{
			// Before any window is set, Rows reads 0; after SetWindowProperties it reads that
			// window's own Rows.
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetRows();
		}
		public virtual int GetColumns()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetColumns();
		}
		public virtual int GetCursorRow()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetCursorRow();
		}
		public virtual int GetCursorColumn()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetCursorColumn();
		}
		public virtual int GetCursorType()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetCursorType();
		}
		public virtual bool GetCursorUpdate()
		{
			// The && stops at a null window object, so false is returned without calling
			// GetCursorUpdate.
			return m_objWindowProperties != null && m_objWindowProperties.GetCursorUpdate();
		}
		public virtual int GetInterCharacterWait()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetInterCharacterWait();
		}
		public virtual int GetMarqueeFormat()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetMarqueeFormat();
		}
		public virtual int GetMarqueeRepeartWait()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetMarqueeRepeatWait();
		}
		public virtual int GetMarqueeType()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetMarqueeType();
		}
		public virtual int GetMarqueeUnitWait()
		{
			return m_objWindowProperties == null ? 0 : m_objWindowProperties.GetMarqueeUnitWait();
		}
	}
}
