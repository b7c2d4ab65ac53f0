namespace com.privato.uposcommon
{
	/// <summary>
	/// Title: ThermalPOSPrinterConst.cs
	///
	/// Description: Constant of POSPrinter.<br>
	/// </summary>
	public class ThermalPOSPrinterConst
	{

		#region For Original Service

		/// <summary>
		/// DirectIO command:
		/// return support function.
		/// </summary>
		public const int PTR_DI_GET_SUPPORT_FUNCTION = 1;
		/// <summary>
		/// DirectIO command:
		/// binary conversion.
		/// </summary>
		public const int PTR_DI_BINARY_CONVERSION = 2;
		/// <summary>
		/// DirectIO command:
		/// code 128 type.
		/// </summary>
		public const int PTR_DI_CODE128_TYPE = 3;

		/// <summary>
		/// DirectIO command:
		/// Output.
		/// </summary>
		public const int PTR_DI_OUTPUT_NORMAL = 100;
		/// <summary>
		/// DirectIO command:
		/// realtimeoutput.
		/// </summary>
		public const int PTR_DI_OUTPUT_REALTIME = 101;
		/// <summary>
		/// DirectIO command:
		/// panel switch.
		/// </summary>
		public const int PTR_DI_PANEL_SWITCH = 110;
		/// <summary>
		///DirectIO command:
		/// recorver from error.
		/// </summary>
		public const int PTR_DI_RECOVER_ERROR = 120;
		/// <summary>
		/// DirectIO command:
		/// hardware reset.
		/// </summary>
		public const int PTR_DI_HARDWARE_RESET = 121;

		/// <summary>
		/// DirectIO command:
		/// Print flash bitmap.
		/// </summary>
		public const int PTR_DI_PRINT_FLASH_BITMAP = 200;
		/// <summary>
		/// DirectIO command:
		/// Print flash bitmap2.
		/// </summary>
		public const int PTR_DI_PRINT_FLASH_BITMAP2 = 201;
		/// <summary>
		/// DirectIO command:
		/// delete NV image.
		/// </summary>
		public const int PTR_DI_DELETE_NVIMAGE = 210;

		/// <summary>
		/// DirectIO command:
		/// Select slip.
		/// </summary>
		public const int PTR_DI_SELECT_SLIP = 300;
		/// <summary>
		/// DirectIO command:
		/// Slip Emphasis.
		/// </summary>
		public const int PTR_DI_SLIP_EMPHASIS = 310;

		/// <summary>
		/// DirectIo command:
		/// Select label set print mode.
		/// </summary>
		public const int PTR_DI_LABEL_SET_PRINT_MODE = 400;
		/// <summary>
		/// DirectIo command:
		/// Select label count mode.
		/// </summary>
		public const int PTR_DI_LABEL_SET_COUNT_MODE = 401;
		/// <summary>
		/// DirectIo command:
		/// Label print count.
		/// </summary>
		public const int PTR_DI_LABEL_PRINT_COUNT = 402;
		/// <summary>
		/// DirectIo command:
		/// Set label count value.
		/// </summary>
		public const int PTR_DI_LABEL_SET_COUNT_VALUE = 403;

		/// <summary>
		///DirectIn command:
		/// delayed cut
		/// </summary>
		public const int PTR_DI_DELAYED_CUT = 500;
		/// <summary>
		///DirectIO command:
		/// cut and feed to TOF
		/// </summary>
		public const int PTR_DI_CUT_AND_FEED_TOF = 501;

		// For New Service

		/// <summary>
		/// DirectIO command:
		/// Ring buzzer.
		/// </summary>
		public const int PTR_DI_RING_BUZZER = 600;

		/// <summary>
		/// DirectIO command:
		/// get battery status
		/// </summary>
		public const int PTR_DI_GET_BATTERY_STATUS = 610;

		/// <summary>
		/// DirectIO commaned:
		/// Set page mode.
		/// </summary>
		public const int PTR_DI_SELECT_PAGE_MODE = 700;

		/// <summary>
		/// DirectIO command:
		/// Set buzzer set time.
		/// </summary>
		public const int PTR_DI_RING_BUZZER_WITH_TIME = 800;

		/// <summary>
		/// DirectIO command:
		/// Set unite data mode.
		/// </summary>
		public const int PTR_DI_UNITE_DATA_MODE = 900;

		/// <summary>
		/// DirectIO command:
		/// Set bitmap printing type.
		/// </summary>
		public const int PTR_DI_SET_BITMAP_PRINTING_TYPE = 1500;

		/// <summary>
		/// DirectIO command:
		/// sound melody whith set specified tones.
		/// </summary>
		public const int PTR_DI_SOUND_MELODY = 1200;

		/// <summary>
		/// DirectIO command:
		/// set slip rotate font type.
		/// </summary>
		public const int PTR_DI_SET_SLIP_ROTATE_FONT_TYPE = 1700;

		/// <summary>
		/// DirectIO command:
		/// print postage stamp.
		/// </summary>
		public const int PTR_DI_PRINT_FRANKING = 1800;

		/// <summary>
		/// DirectIO command:
		/// get offline condition.
		/// </summary>
		public const int PTR_DI_GET_OFFLINE_CONDITION = 1900;

		/// <summary>
		/// DirectIO command:
		/// select slip paper.
		/// </summary>
		public const int PTR_DI_SELECT_SLIP_PAPER_TYPE = 2000;

		/// <summary>
		/// DirectIO command:
		/// thermal buzzer
		/// </summary>
		public const int PTR_DI_THERMAL_BUZZER = 10000;

		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_DUMMY = 0;
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_VALIDATION = 0x1;
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_EMPHASIS = 0x2;       				//for Emphasis slip status
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_LABEL = 0x4;       				
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_BLACK_MARK = 0x8;       				
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_GB18030 = 0x10;       				
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_PEELER = 0x20;       					
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_BATTERY = 0x40;       				
		/// <summary>
		/// DirectIO irsponse
		/// </summary>
		public const int PTR_DI_SOUTHASIA = 0x80;       				

		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_BINARY_CONVERSION'

		/// <summary>
		/// Setting of  'PTR_DI_BINARY_CONVERSION'
		/// </summary>
		public const int PTR_DI_BC_NONE = 0;
		/// <summary>
		/// Setting of  'PTR_DI_BINARY_CONVERSION'
		/// </summary>
		public const int PTR_DI_BC_NIBBLE = 1;
		/// <summary>
		/// Setting of  'PTR_DI_BINARY_CONVERSION'
		/// </summary>
		public const int PTR_DI_BC_DECIMAL = 2;

		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_CODE128_TYPE'

		/// <summary>
		/// Setting of  'PTR_DI_CODE128_TYPE'
		/// </summary>
		public const int PTR_DI_CODE_A = (int)0;
		/// <summary>
		/// Setting of  'PTR_DI_CODE128_TYPE'
		/// </summary>
		public const int PTR_DI_CODE_B = (int)1;
		/// <summary>
		/// Setting of  'PTR_DI_CODE128_TYPE'
		/// </summary>
		public const int PTR_DI_CODE_C = (int)2;


		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_DELETE_NVIMAGE'

		/// <summary>
		/// Command arg of  'PTR_DI_DELETE_NVIMAGE'
		/// </summary>
		public const int PTR_DI_DELETE_ALL = - 1;
		

		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_SELECT_SLIP''

		/// <summary>
		/// Command arg of  'PTR_DI_SELECT_SLIP'
		/// </summary>
		public const int PTR_DI_SLIP_FULLSLIP = 0;
		/// <summary>
		/// Command arg of  'PTR_DI_SELECT_SLIP'
		/// </summary>
		public const int PTR_DI_SLIP_VALIDATION = 1;
		

		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_SLIP_EMPHASIS''

		/// <summary>
		/// Command arg of  'PTR_DI_SLIP_EMPHASIS'
		/// </summary>
		public const int PTR_DI_DISABLE_EMPHASIS = 0;
		/// <summary>
		/// Command arg of  'PTR_DI_SLIP_EMPHASIS'
		/// </summary>
		public const int PTR_DI_ENABLE_EMPHASIS = 1;
		

		//---------------------------------------------------------------------
		// Setting of  'PTR_DI_LABEL_COUNT_MODE''

		/// <summary>
		/// Command arg of  'PTR_DI_LABEL_COUNT_MODE'
		/// </summary>
		public const int PTR_DI_LABEL_RIGHT_SPACE = 0;
		/// <summary>
		/// Command arg of  'PTR_DI_LABEL_COUNT_MODE'
		/// </summary>
		public const int PTR_DI_LABEL_RIGHT_ZERO = 1;
		/// <summary>
		/// Command arg of  'PTR_DI_LABEL_COUNT_MODE'
		/// </summary>
		public const int PTR_DI_LABEL_LEFT_SPACE = 2;
		
		

		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_GET_BATTERY_STATUS'

		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_POWERED_BY_AC = 0x0100;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_POWERED_BY_BATTERY = 0x0200;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_BATTERY_FULL = 0x0010;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_BATTERY_MIDDLE = 0x0008;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_BATTERY_NEAR_EMPTY = 0x0004;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_BATTERY_CLOSE_EMPTY = 0x0002;
		/// <summary>
		/// Value of 'PTR_DI_GET_BATTERY_STATUS'
		/// </summary>
		public const int PTR_DI_BATTERY_REMOVED = 0x0001;

		
		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_UNITE_DATA_MODE'

		/// <summary>
		/// Setting of 'PTR_DI_UNITE_DATA_MODE'
		/// </summary>
		public const int PTR_DI_UNITE_UPPER_ALIGNMENT = 1;
		/// <summary>
		/// Setting of 'PTR_DI_UNITE_DATA_MODE'
		/// </summary>
		public const int PTR_DI_UNITE_MIDDLE_ALIGNMENT = 2;
		/// <summary>
		/// Setting of 'PTR_DI_UNITE_DATA_MODE'
		/// </summary>
		public const int PTR_DI_UNITE_LOWER_ALIGNMENT = 4;
		/// <summary>
		/// Setting of 'PTR_DI_UNITE_DATA_MODE'
		/// </summary>
		public const int PTR_DI_UNITE_EXIT = 0;
		
		
		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_SELECT_PAGE_MODE'
		/// <summary>
		/// Setting of 'PTR_DI_SELECT_PAGE_MODE' 
		/// </summary>
		public const int PTR_DI_NORMAL_DOT_PAGE_MODE = 0;                               // Normal
		/// <summary>
		/// Setting of 'PTR_DI_SELECT_PAGE_MODE'
		/// </summary>
		public const int PTR_DI_HALF_DOT_PAGE_MODE = 1;                                 // 1/2
		
		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_SET_BITMAP_PRINTING_TYPE'

		/// <summary>
		/// Setting of 'PTR_DI_SET_BITMAP_PRINTING_TYPE'
		/// </summary>
		public const int PTR_DI_BITMAP_PRINTING_NORMAL = 0;
		/// <summary>
		/// Setting of 'PTR_DI_SET_BITMAP_PRINTING_TYPE'
		/// </summary>
		public const int PTR_DI_BITMAP_PRINTING_MULTI_TONE = 1;
		

		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_SOUND_MELODY'

		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_1 = 1;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_2 = 2;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_3 = 3;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_4 = 4;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_5 = 5;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_ERROR = 100;
		/// <summary>
		/// Setting of 'PTR_DI_SOUND_MELODY'
		/// </summary>
		public const int PTR_DI_SOUND_PATTERN_NOPAPER = 101;
		

		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_SET_SLIP_ROTATE_FONT_TYPE'

		/// <summary>
		/// Argument of 'PTR_DI_SET_SLIP_ROTATE_FONT_TYPE'
		/// </summary>
		public const int PTR_DI_ROTATE_FONT_A = 0;
		/// <summary>
		/// Argument of 'PTR_DI_SET_SLIP_ROTATE_FONT_TYPE'
		/// </summary>
		public const int PTR_DI_ROTATE_FONT_B = 1;
		

		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_GET_OFFLINE_CONDITION'

		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_ONLINE = 0;
		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_RECEIPT_ONLY_OFFLINE = 1;
		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_SLIP_ONLY_OFFLINE = 2;
		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_OFFLINE_EXECUTE = 3;
		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_RECOVERBLE = 4;
		/// <summary>
		/// Value of 'PTR_DI_GET_OFFLINE_CONDITION'
		/// </summary>
		public const int PTR_DI_CONDITION_UNRECOVERBLE = 5;

		
		//---------------------------------------------------------------------
		// Setting of 'PTR_DI_SELECT_SLIP_PAPER_TYPE'

		/// <summary>
		/// Argument of 'PTR_DI_SELECT_SLIP_PAPER_TYPE'
		/// </summary>
		public const int PTR_DI_SLIP_PAPER_NORMAL = 1;
		/// <summary>
		/// Argument of 'PTR_DI_SELECT_SLIP_PAPER_TYPE'
		/// </summary>
		public const int PTR_DI_SLIP_PAPER_COPY = 2;

		#endregion

		#region For Data Event

		/// <summary>
		/// Direct IO Event, say 'DirectIOEvent'
		/// </summary>
		public const int PTR_DIE_RESPONSE = 0;
		//--------------------------
		// For Original Service
		/// <summary>
		/// Direct IO Event, say 'DirectIOEvent'
		/// </summary>
		public const int PTR_DIE_SET_BITMAP_MODE = 110;

		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_MEMORY = 1;
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_VRAM = 2;
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_NVRAM = 3;

		//-------------------
		// For New Service
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_BUTTON_OPERATION = 210;
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_LABEL_REMOVAL = 211;
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_LABEL_REMOVE_OK = 212;
		/// <summary>
		/// Direct IO Event
		/// </summary>
		public const int PTR_DIE_LABEL_JAM = 213;
		
		#endregion
		
		
		#region For StatusUpdateEvent

		//-------------------------------------
		// For New Service
		
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_POWERED_BY_AC = 100001;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_POWERED_BY_BATTERY = 100002;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_FULL = 100003;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_MIDDLE = 100004;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_NEAR_EMPTY = 100005;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_CLOSE_EMPTY = 100006;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_OK = 100007;
		/// <summary>
		/// Statu Updateu Event, say 'StatusUpdateEvent'
		/// </summary>
		public const int PTR_SUE_BATTERY_REMOVED = 100008;

		#endregion

		#region For ErrorEvent

		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_UNRECOVERABLE = 5001;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_CUTTER = 5002;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_MECHANICAL = 5003;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_AUTOMATICAL = 5004;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_LABEL_JAM = 5005;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_LABEL_REMOVAL = 5006;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_BUTTON_OPERATION = 5007;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_POWER_OFF = 5008;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_RESTART = 5009;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_INITIALIZING = 5010;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_CLEAR = 5011;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_REMOVE_BUTTON = 5012;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_FIRMWARE_UPDATING = 5013;
		/// <summary>
		/// Error code, say in 'UPOSException.ErrorCodeExtended'
		/// </summary>
		public const int UPOS_EPTR_FIRMWARE_PROCESS = 5014;

		#endregion
		
		// For Barcode
		public const int PTR_BARCODE_TYPE_NONE = 0;
		/// <summary>
		/// NONE is 0 and the known kinds run 1 to 5 with no gaps.
		/// </summary>
		public const int PTR_BARCODE_TYPE_1D = 1;
		public const int PTR_BARCODE_TYPE_2D = 2;
		public const int PTR_BARCODE_TYPE_TEXT = 3;
		public const int PTR_BARCODE_TYPE_COMPOSIT = 4;
		public const int PTR_BARCODE_TYPE_OTHER = 5;
		/// <summary>
		/// UNKNOWN is kept apart at 99, the same value the MICR constants use for an undetermined
		/// check type or country, so the ordered kinds can grow without reaching it.
		/// </summary>
		public const int PTR_BARCODE_TYPE_UNKNOWN = 99;
	}
}
