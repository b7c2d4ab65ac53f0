namespace com.privato.upos.disp
{
	/// <summary>
	/// Constants of the line display service: configuration entry names, UnifiedPOS values as
	/// POS for .NET passes them, and the error codes of the display's own layers.
	/// </summary>
	public class DisplayConst
	{
		/// <summary>Attribute that sends no attribute command.</summary>
		public const int ATTRIBUTE_NULL = -1;

		/// <summary>Health checks the display supports: interactive only.</summary>
		public const int CHECK_HEALTH_INTERACTIVE = 4;
		/// <summary>Label of the action button of the health check dialog.</summary>
		public const string CHECK_HEALTH_TITLE_DISPLAY = "Display";

		/// <summary>Output flags of the port control (DisplayIOCommand.OUTPUT_*): initialize the display first.</summary>
		public const int DIO_COMMAND_INITIALIZE_DISPLAY = io.DisplayIOCommand.OUTPUT_CANCELATTRIBUTE;
		/// <summary>Output with status notification on; no port control flag.</summary>
		public const int DIO_STATUS_EVENT_NOTIFY_ON = 0x00100000;
		/// <summary>Output with status notification off; no port control flag.</summary>
		public const int DIO_STATUS_EVENT_NOTIFY_OFF = 0x00200000;

		/// <summary>Bitmap alignment (DisplayBitmapAlignment).</summary>
		public const int DISP_BA_LEFT = -1;
		public const int DISP_BA_CENTER = -2;
		public const int DISP_BA_RIGHT = -3;

		/// <summary>Number of the base window.</summary>
		public const int DISP_BW_WINDOW_NUMBER = 0;
		/// <summary>No window.</summary>
		public const int DISP_CW_NONE_WINDOW = -1;

		/// <summary>Cursor types and cursor capabilities (DisplayCursors); DANMEN is the blinking bit.</summary>
		public const int DISP_CT_NONE = 0;
		public const int DISP_CT_BLOCK = 0x02;
		public const int DISP_CT_HALFBLOCK = 0x04;
		public const int DISP_CT_UNDERLINE = 0x08;
		public const int DISP_CT_ALTUNDERLINE = 0x10;
		public const int DISP_CT_ALTHALFBLOCK = 0x20;
		public const int DISP_CT_DANMEN = 0x40;
		public const int DISP_CCT_NONE = 0;
		public const int DISP_CCT_BLOCK = 0x02;
		public const int DISP_CCT_HALFBLOCK = 0x04;
		public const int DISP_CCT_UNDERLINE = 0x08;
		public const int DISP_CCT_ALTUNDERLINE = 0x10;
		public const int DISP_CCT_ALTHALFBLOCK = 0x20;
		public const int DISP_CCT_DANMEN = 0x40;

		/// <summary>Character mode of the entry: fixed pitch.</summary>
		public const int DISP_CM_FIXED = 0;
		/// <summary>Two-byte characters of the entry: local code page.</summary>
		public const int DISP_UT_LOCAL = 0;

		/// <summary>Printer initialization defaults (milliseconds) of a display behind a printer.</summary>
		public const int DISP_DAT_INIT_RESPONSE_TIMEOUT = 10000;
		public const int DISP_DAT_INIT_THREAD_TIME = 1000;
		/// <summary>Memory switch setting of the printer: off.</summary>
		public const int DISP_SW_OFF = 0;

		/// <summary>Text attributes (DisplayTextMode).</summary>
		public const int DISP_DT_NORMAL = 0;
		public const int DISP_DT_BLINK = 1;
		public const int DISP_DT_REVERSE = 2;
		public const int DISP_DT_BLINK_REVERSE = 3;

		/// <summary>Character magnification that escape sequences may give: text windows, graphic windows.</summary>
		public const int DISP_ED_MIN_RATE = 1;
		public const int DISP_ED_HORIBASIC = 2;
		public const int DISP_ED_VERTIBASIC = 2;

		/// <summary>Glyphs that one font can hold.</summary>
		public const int DISP_GL_GRAPHIC_MAX_COUNT = 32;

		/// <summary>Error codes of DisplayImageException.</summary>
		public const int DISP_IE_DATA = 1;
		public const int DISP_IE_NOT_EXIST_INFORMATION = 2;
		public const int DISP_IE_FUNCTION_CALL = 3;
		public const int DISP_IE_NO_MORE_GRAPHIC_SET = 4;
		public const int DISP_IE_ILLEGAL_WIDTH = 11;

		/// <summary>Error codes of DisplayIOException (DisplayIOConst): the cause is a PosControlException,
		/// a port error, a printer state error; class creation, printer initialization, power off,
		/// offline, timeout.</summary>
		public const int DISP_IO_USER_DEFINE = io.DisplayIOConst.UPOS_ERROR;
		public const int DISP_IO_II_O_ERROR = io.DisplayIOConst.COMMUNICATION_ERROR;
		public const int DISP_IO_STATE_ERROR = io.DisplayIOConst.PRINTER_ERROR;
		public const int DISP_IO_CLASS_CAN_NOT_CREATE = io.DisplayIOConst.DISPLAY_ERROR_PRN_CREATE_INSTANCE;
		public const int DISP_IO_INIT_RESPONSE_ERROR = io.DisplayIOConst.DISPLAY_ERROR_PRN_INITIALIZE_FAIL;
		public const int DISP_IO_OUTPUT_NG = io.DisplayIOConst.DISPLAY_ERROR_POWER_OFF;
		public const int DISP_IO_INPUT_NG = io.DisplayIOConst.DISPLAY_ERROR_OFFLINE;
		public const int DISP_IO_TIMEOUT = io.DisplayIOConst.DISPLAY_ERROR_TIMEOUT;

		/// <summary>Marquee directions a window must allow: any, columns, rows.</summary>
		public const int DISP_MD_CHARACTER = 1;
		public const int DISP_MD_COLUMN = 2;
		public const int DISP_MD_ROW = 3;

		/// <summary>Marquee types (DisplayMarqueeType).</summary>
		public const int DISP_MT_NONE = 0;
		public const int DISP_MT_INIT = 5;

		/// <summary>Connection of the display (entry ConnectionType) without a printer of its own: own port, an
		/// OPOS printer service.</summary>
		public const int DISP_PC_OEM = 0;
		public const int DISP_PC_OPOS = 2;

		/// <summary>Port type USB (entry PortType).</summary>
		public const int DISP_PT_USB = 2;

		/// <summary>Read back capability: none.</summary>
		public const int DISP_RB_NONE = 0;

		/// <summary>Descriptor states (DisplaySetDescriptor).</summary>
		public const int DISP_SD_OFF = 0;
		public const int DISP_SD_ON = 1;
		public const int DISP_SD_BLINK = 2;

		/// <summary>Extended error codes.</summary>
		public const int DISP_SEE_NONE = 1003;
		public const int DISP_SEE_INVALID_AIFFER = 1004;
		public const int DISP_SEE_STATE_ENABLE = 3002;
		public const int DISP_SEE_CANNOT_CONTINUE = 3006;
		public const int DISP_SEE_NOT_EXIST_GRAPHIC_IN_PRINTER = 201;
		public const int DISP_SEE_NOT_EXIST_MORE_GRAPHIC_IN_PRINTER = 202;

		/// <summary>Power states (PowerState).</summary>
		public const int DISP_SPS_ONLINE = 2001;
		public const int DISP_SUE_POWER_OFFOFF = 2004;

		/// <summary>Error codes of DisplayWindowException.</summary>
		public const int DISP_WE_NOT_EXIST_GLYPH = 41;
		public const int DISP_WE_ILLEGAL_HORIZONTAL_MODULE = 42;
		public const int DISP_WE_NOT_EXIST_IMAGE = 51;
		public const int DISP_WE_CAN_USE_IMAGE = 52;

		/// <summary>Font of graphic windows; indexes the character size tables.</summary>
		public const int GRAPHIC_FONT_TYPE_A = 0;
		public const int GRAPHIC_FONT_TYPE_B = 1;

		/// <summary>Properties that the service answers itself.</summary>
		public const string PROPERTY_NAME_DEVICE_CATEGORY = "deviceCategory";
		public const string PROPERTY_NAME_JPOS_VERSION = "jposVersion";

		/// <summary>Names of the configuration entry's properties.</summary>
		public const string SERVICE_ENTRY_SETTING_FILE = "ConfigurationFile";
		public const string SERVICE_ENTRY_PORT_TYPE = "PortType";
		public const string SERVICE_ENTRY_DEVICE_DESC = "DeviceDesc";
		public const string SERVICE_ENTRY_SUPPORT_STATISTICS = "SupportStatistics";
		public const string SERVICE_ENTRY_CONNECTION_TYPE = "ConnectionType";
		public const string SERVICE_ENTRY_TWO_BYTE_CHAR = "TwoByteCharacter";
		public const string SERVICE_ENTRY_CHARACTER_MODE = "CharacterMode";
		public const string SERVICE_ENTRY_GRAPHIC_WINDOW_LOGICAL_AREA = "GraphicWindowLogicalArea";
		public const string SERVICE_ENTRY_PHYSICAL_PRINTER = "PhysicalPrinterName";
		public const string SERVICE_ENTRY_PRINTER_SETTING_FILE = "PrinterConfigurationFile";
		public const string SERVICE_ENTRY_INIT_RESPONSE_TIMEOUT = "InitializeResponseTimeout";
		public const string SERVICE_ENTRY_INIT_THREAD_TIME = "InitializeThreadTime";
		public const string SERVICE_ENTRY_MEMORY_SWITCH = "MemorySwitch";
	}
}
