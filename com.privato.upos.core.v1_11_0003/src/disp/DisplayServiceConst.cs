using com.privato.upos.disp.win;

namespace com.privato.upos.disp
{
	/// <summary> DisplayService Const Class
	/// 
	/// </summary>
	public class DisplayServiceConst
	{
		public const int PARAM_SINGLE = 0;
		/// <summary>
		/// -1 marks a parameter whose position is unknown, and 0 marks a single parameter with no
		/// position.
		/// </summary>
		public const int PARAM_UNKWOUN = - 1;
		public const int PARAM_FIRST = 1;
		public const int PARAM_SECOND = 2;
		public const int PARAM_THIRD = 3;
		public const int PARAM_FOURTH = 4;
		public const int PARAM_FIFTH = 5;
		public const int PARAM_SIXTH = 6;
		public const int FONT_TYPE_A = 0;
		public const int FONT_TYPE_B = 1;
		public const int DIRECTION_HORIZONTAL = 1;
		public const int DIRECTION_VERTICAL = 2;
		public const int DIRECTION_ALL = 3;
		/// <summary>
		/// -1 marks that no window is created; window numbers are otherwise non-negative.
		/// </summary>
		public const int NOT_CREATE_WINDOW = - 1;

		/// <summary>DirectIO command: the object (byte[]) is sent to the display as it is.</summary>
		public const int DIO_DISPLAY_DATA = 100;
		/// <summary>Bitmap width: as the file has it (DisplayBitmapWidth.AsIs).</summary>
		public const int DISP_BW_ACTUAL = -11;
		/// <summary>Font of graphic windows as the window takes it.</summary>
		public const int DISP_GF_FONT_TYPE_A = 1;
		public const int DISP_GF_FONT_TYPE_B = 2;
		/// <summary>Marquee formats (DisplayMarqueeFormat): walk, place.</summary>
		public const int DISP_MF_WALK = 0;
		public const int DISP_MF_PLAIN = 1;
		/// <summary>Marquee types (DisplayMarqueeType).</summary>
		public const int DISP_MT_NONE = 0;
		public const int DISP_MT_UP = 1;
		public const int DISP_MT_DOWN = 2;
		public const int DISP_MT_LEFT_JUSTIFICATION = 3;
		public const int DISP_MT_RIGHT_JUSTIFICATION = 4;
		public const int DISP_MT_INIT = 5;
		/// <summary>Scroll directions (DisplayScrollText).</summary>
		public const int DISP_ST_UP = 1;
		public const int DISP_ST_DOWN = 2;
		public const int DISP_ST_LEFT = 3;
		public const int DISP_ST_RIGHT = 4;
		/// <summary>Descriptor off (DisplaySetDescriptor.Off).</summary>
		public const int DISP_SD_OFF = 0;
		/// <summary>Power state unknown (PowerState.Unknown).</summary>
		public const int DISP_PS_UNKNOWN = 2000;
		/// <summary>Screen mode 0: the device's own rows and columns.</summary>
		public const int DISP_SM_NORMAL = 0;
		/// <summary>Window types (BaseDisplayWindow.GetCurrentWindowType).</summary>
		public const int DISP_WT_TEXT = 1;
		public const int DISP_WT_GRAPHIC = 2;
		/// <summary>Extended error codes: not in this window type, marquee or teletype running, no window left.</summary>
		public const int DISP_SEE_CUR_WINDOW_NOT_SUPPORT = 3003;
		public const int DISP_SEE_NOT_EXCUTE_MARQUEE = 3004;
		public const int DISP_CWE_UNABLE_TO_MAKE_MORE = 3005;
		
	}
}
