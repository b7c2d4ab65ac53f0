using System;

namespace com.privato.upos.micr
{
	/// <summary> Title: UPOSMICRConst.cs
	///
	/// Description: Constant definitions for classes which implement
	/// the javapos.service.MICR interface<br>
	/// </summary>
    public class UPOSMICRConst
	{
		
		// MICRTypeOfCheck constants
		
		/// <summary>
		/// The check is a personal check.
		/// </summary>
		public const int MICR_CT_PERSONAL = 1;
		
		/// <summary>
		/// The check is a business check.
		/// </summary>
		public const int MICR_CT_BUSINESS = 2;
		
		/// <summary>
		/// The type of check (personal or business) cannot be determined.
		/// </summary>
		public const int MICR_CT_UNKNOWN = 99;
		
		// MICRCountryCode constants
		
		/// <summary>
		/// The currency country is the USA.
		/// </summary>
		public const int MICR_CC_USA = 1;
		
		/// <summary>
		/// The currency country is Canada.
		/// </summary>
		public const int MICR_CC_CANADA = 2;
		
		/// <summary>
		/// The currency country is Mexico.
		/// </summary>
		public const int MICR_CC_MEXICO = 3;
		
		/// <summary>
		/// The currency country cannot be determined.
		/// </summary>
		public const int MICR_CC_UNKNOWN = 99;
		
		// ResultCodeExtended constants
		
		/// <summary>
		/// No check in read position when BeginInsertion was called.
		/// </summary>
		public const int UPOS_EMICR_NOCHECK = 201;
		
		/// <summary>
		/// A check is still in the read position.
		/// </summary>
		public const int UPOS_EMICR_CHECK = 202;
		
		/// <summary>
		/// The check data could not be read correctly.
		/// </summary>
		public const int UPOS_EMICR_BADDATA = 203;
		
		/// <summary>
		/// No data was read from the check.
		/// </summary>
		public const int UPOS_EMICR_NODATA = 204;
		
		/// <summary>
		/// The check size is invalid.
		/// </summary>
		public const int UPOS_EMICR_BADSIZE = 205;
		
		/// <summary>
		/// A check jam occurred.
		/// </summary>
		public const int UPOS_EMICR_JAM = 206;
		
		/// <summary>
		/// A check digit error occurred.
		/// </summary>
		public const int UPOS_EMICR_CHECKDIGIT = 207;
		
		/// <summary>
		/// The cover is open.
		/// </summary>
		public const int UPOS_EMICR_COVEROPEN = 208;
		
		
		// Control Chars constants
		
		/// <summary>
		/// When the Check Service reads 'Control Chars', it substitutes
		/// these values for the actual 'Control Chars' in the data.
		/// </summary>
		public const System.String MICR_CONTROL_CHAR_A = "/";
		
		/// <summary>
		/// When the Check Service reads 'Control Chars', it substitutes
		/// these values for the actual 'Control Chars' in the data.
		/// </summary>
		public const System.String MICR_CONTROL_CHAR_B = "#";
		
		/// <summary>
		/// When the Check Service reads 'Control Chars', it substitutes
		/// these values for the actual 'Control Chars' in the data.
		/// </summary>
		public const System.String MICR_CONTROL_CHAR_C = "=";
		
		/// <summary>
		/// When the Check Service reads 'Control Chars', it substitutes
		/// these values for the actual 'Control Chars' in the data.
		/// </summary>
		public const System.String MICR_CONTROL_CHAR_D = ">";
		
		/// <summary>
		/// When the Check Service reads 'Control Chars', it substitutes
		/// these values for the actual 'Control Chars' in the data.
		/// </summary>
		public const System.String MICR_CONTROL_CHAR_E = "^";
	}
}
