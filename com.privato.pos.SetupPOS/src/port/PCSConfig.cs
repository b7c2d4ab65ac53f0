/*
 * Wraps a native library that reads and writes port configuration through a service URL. Each
 * method calls the matching CS_ export with the stored URL and turns any status other than
 * CONFIG_SUCCESS into a PCSConfigException carrying that code. The constructor initializes the
 * library first, so no instance exists unless that call succeeded. Strings of unknown length use
 * two calls: one with a null buffer to get the length, then one with a buffer of that size.
 */
using System;
using System.Runtime.InteropServices;

namespace com.privato.pos.SetupPOS.port
{
	public class PCSConfig
	{
		#region  definition 
		
		//****************************
		//
		//   error code definition   
		//
		//****************************
		public const int	CONFIG_ERR_COMMON								= unchecked((int)0x80000000);
		/// <summary>
		/// Together with CONFIG_ERR_COMMON these are single-bit category flags. Each specific code
		/// below is one category bit combined with a small number.
		/// </summary>
		public const int	CONFIG_ERR_PORT									= unchecked((int)0x40000000);
		public const int	CONFIG_ERR_CONFIG								= unchecked((int)0x20000000);
		public const int	CONFIG_ERR_LOG									= unchecked((int)0x10000000);

		// set module status
		public const int	CONFIG_SUCCESS									= unchecked((int)0x00000000);

		// error start 0x80000000
		public const int	CONFIG_ERR_PARAM								= unchecked((int)0x80000003);
		/// <summary>
		/// Common-category codes: 0x80000000 plus a number, such as 0x80000009.
		/// </summary>
		public const int	CONFIG_ERR_MEM_MORE								= unchecked((int)0x80000009);
		public const int	CONFIG_ERR_SERVICE_NOT_FOUND					= unchecked((int)0x8000000a);
		public const int	CONFIG_ERR_SERVICE_NO_RESPONSE					= unchecked((int)0x8000000d);

		// error start 0x20000000
		public const int	CONFIG_ERR_FILE_NOT_FOUND						= unchecked((int)0x20000005);
		public const int	CONFIG_ERR_ACCESS_DENY							= unchecked((int)0x20000003);
		public const int	CONFIG_ERR_FILE_USED							= unchecked((int)0x20000004);
		public const int	CONFIG_ERR_ADD_PORT								= unchecked((int)0x20000001);

		/// <summary>
		/// Like the file and port-config codes, this carries the 0x20000000 category bit.
		/// </summary>
		public const int	CONFIG_ERR_INVALID_CONTROLID					= unchecked((int)0x20000008);

		// error start 0x20000000
		public const int	CONFIG_ERR_PORT_CONFIG_NOT_FOUND				= unchecked((int)0x2000000b);
		public const int	CONFIG_ERR_PORT_CONFIG_INVALID					= unchecked((int)0x2000000a);

		//*******************************
		//
		//   bConfigNumber definition
		//
		//*******************************

		public const int 	CONFIG_PARAM_PORT_SERIAL						= 1;		// Port Type
		public const int 	CONFIG_PARAM_PORT_PARALLEL						= 2;		// Port Type
		public const int 	CONFIG_PARAM_PORT_USB							= 3;		// Port Type
		public const int 	CONFIG_PARAM_PORT_ETHERNET						= 4;		// Port Type
		public const int 	CONFIG_PARAM_LPTDRIVER_PCSLPT					= 0;		// Parallel port container type
		public const int 	CONFIG_PARAM_LPTDRIVER_API						= 1;		// Parallel port container type
		public const int 	CONFIG_PARAM_PARITY_NONE						= 0;		// Comm Parity bit
		public const int 	CONFIG_PARAM_PARITY_ODD						= 1;		// Comm Parity bit
		public const int 	CONFIG_PARAM_PARITY_EVEN						= 2;		// Comm Parity bit
		public const int 	CONFIG_PARAM_HANDSHAKE_DTR						= 0;		// Comm Flow Control
		public const int 	CONFIG_PARAM_HANDSHAKE_RTS						= 1;		// Comm Flow Control
		public const int 	CONFIG_PARAM_HANDSHAKE_XONXOFF					= 2;		// Comm Flow Control
		public const int 	CONFIG_PARAM_DEVICE_TYPE_TM						= 0;		// Device Type
		public const int 	CONFIG_PARAM_DEVICE_TYPE_RP						= 1;		// Device Type
		public const int 	CONFIG_PARAM_DEVICE_TYPE_IJP					= 2;		// Device Type

		/// <summary>
		/// Setting identifiers, 0 to 20, passed as nConfigName to the Get, Set and DeletePortConfig
		/// calls.
		/// </summary>
		public const int	CONFIG_PARAM_PORT_TYPE							= 0;
		public const int	CONFIG_PARAM_NAME								= 1;
		public const int	CONFIG_PARAM_DEVICE_TYPE						= 2;
		public const int	CONFIG_PARAM_DEVICE_ID							= 3;
		public const int	CONFIG_PARAM_MODEL_NAME							= 4;
		public const int	CONFIG_PARAM_BAUDRATE							= 5;
		public const int	CONFIG_PARAM_BAUDRATE_RP						= 6;
		public const int	CONFIG_PARAM_DATABIT							= 7;
		public const int	CONFIG_PARAM_PARITY								= 8;
		public const int	CONFIG_PARAM_STOPBITS							= 9;
		public const int	CONFIG_PARAM_HANDSHAKE							= 10;
		public const int	CONFIG_PARAM_HANDSHAKE_DM						= 11;
		public const int	CONFIG_PARAM_MONITOR_INTERVAL					= 12;
		public const int	CONFIG_PARAM_MONITOR_TIMEOUT					= 13;
		public const int	CONFIG_PARAM_WIRED_POWEROFF_COUNT				= 14;
		public const int	CONFIG_PARAM_WIRED_POWEROFFLINE_COUNT			= 15;
		public const int	CONFIG_PARAM_WIRELESS_POWEROFF_COUNT			= 16;
		public const int	CONFIG_PARAM_WIRELESS_POWEROFFLINE_COUNT		= 17;
		public const int	CONFIG_PARAM_POWEROFF_MONITOR_TIMEOUT			= 18;
		public const int	CONFIG_PARAM_POWEROFF_MONITOR_COUNT				= 19;
		public const int	CONFIG_PARAM_POWEROFF_MONITOR_INTERVAL			= 20;

		#endregion

		#region  dll import 

		/// <summary>
		/// Returns CONFIG_SUCCESS (0) or one of the error codes above, as every export here does.
		/// </summary>
		[DllImport("SetupPOS_PCSConfigCS.dll")]
		protected static extern int CS_InitializePortConfig();

		/// <summary>
		/// nElementCount is a one-element array, so a single int can carry a length in both
		/// directions; strEnumPorts may be null to request only that length.
		/// </summary>
		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_EnumPortName([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL,
													[MarshalAs(UnmanagedType.LPArray), In] char[] strEnumPorts,
													[MarshalAs(UnmanagedType.LPArray), In, Out] int[] nElementCount);

		/// <summary>
		/// The int array sends the buffer capacity in and brings back the length of the new port
		/// name.
		/// </summary>
		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_AddPort([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
													[MarshalAs(UnmanagedType.LPArray), In] char[] astrNewPortName,
													[MarshalAs(UnmanagedType.LPArray), In, Out] int[] nElementCount);

		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_DeletePort([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
													[MarshalAs(UnmanagedType.LPWStr)] string strDelPortName);

		/// <summary>
		/// The value comes back in anValue[0].
		/// </summary>
		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_GetPortConfigNumber([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
															[MarshalAs(UnmanagedType.LPWStr)] string strPortName,
															int nConfigName,
															[MarshalAs(UnmanagedType.LPArray), Out] int[] anValue);

		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int	CS_GetPortConfigString([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
															[MarshalAs(UnmanagedType.LPWStr)] string strPortName,
															int nConfigName,
															[MarshalAs(UnmanagedType.LPArray), Out] char[] astrValue, 
															[MarshalAs(UnmanagedType.LPArray), In, Out] int[] nElementCount);

		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_SetPortConfigNumber([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
															[MarshalAs(UnmanagedType.LPWStr)] string strPortName,
															int nConfigName,
															int nValue);

		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_SetPortConfigString([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL, 
															[MarshalAs(UnmanagedType.LPWStr)] string strPortName,
															int nConfigName,
															[MarshalAs(UnmanagedType.LPWStr)] string strValue);

		[DllImport("SetupPOS_PCSConfigCS.dll", CharSet=CharSet.Unicode)]
		protected static extern int CS_DeletePortConfig([MarshalAs(UnmanagedType.LPWStr)] string strServiceURL,
														[MarshalAs(UnmanagedType.LPWStr)] string strPortName,
														int nConfigName);

		#endregion

		/// <summary>
		/// Empty until SetServiceURL is called, and every native call receives this value.
		/// </summary>
		private string m_strServiceURL = "";

		public PCSConfig()
		{
			// Any failure here aborts construction.
			int nResult = CS_InitializePortConfig();
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
		}

		/// <summary>
		/// Later calls use the new URL, and earlier results are not refreshed.
		/// </summary>
		public void SetServiceURL(string strServiceURL)
		{
			m_strServiceURL = strServiceURL;
		}

		public string GetServiceURL()
		{
			return m_strServiceURL;
		}

		public string EnumPortName()
		{
			int[] anElementCount = new int[1];
			char[] astrPortName = null;
			// First call with a null buffer only reports the needed length in anElementCount[0].
			int nResult = CS_EnumPortName(m_strServiceURL, astrPortName, anElementCount);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
			// A length of 0 gives an empty string without a second call.
			if (anElementCount[0] == 0)
			{
				return "";
			}

			// The buffer holds exactly the reported length, and the second call fills it.
			astrPortName = new char[anElementCount[0]];
			nResult = CS_EnumPortName(m_strServiceURL, astrPortName, anElementCount);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}

			// The result is exactly anElementCount[0] characters from the first call, including
			// any terminator the library counts in that length.
			return new String(astrPortName, 0, astrPortName.Length);
		}
	
		public string AddPort()
		{
			// Fixed 64-character buffer; only one call is made, so a longer name has no second
			// call.
			int nElementCount = 64;
			int[] anElementCount = new int[1]{nElementCount};
			char[] astrNewPortName = new char[nElementCount];
			int nResult = CS_AddPort(m_strServiceURL, astrNewPortName, anElementCount);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}

			// The length written back trims the buffer: a returned count of 5 keeps the first 5
			// characters.
			return new String(astrNewPortName, 0, anElementCount[0]);
		}

		/// <summary>
		/// The port name goes to the library unchanged, and failure throws.
		/// </summary>
		public void DeletePort(string strDelPortName)
		{
			int nResult = CS_DeletePort(m_strServiceURL, strDelPortName);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
		}

		public int GetPortConfigNumber(string strPortName, int nConfigName)
		{
			// One-element array that receives the value.
			int[] anValue = new int[1];
			int nResult = CS_GetPortConfigNumber(m_strServiceURL, strPortName, nConfigName, anValue);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}

			// The value is only read after a successful status.
			return anValue[0];
		}

		public string GetPortConfigString(string strPortName, int nConfigName)
		{
			int[] anElementCount = new int[1];
			char[] astrValue = null;
			// Same two-call length query as EnumPortName, with a null buffer first.
			int nResult = CS_GetPortConfigString(m_strServiceURL, strPortName, nConfigName, astrValue, anElementCount);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
			// A zero length returns "" without a second call.
			if (anElementCount[0] == 0)
			{
				return "";
			}

			// The buffer is sized from the first call's length and filled by the second call.
			astrValue = new char[anElementCount[0]];
			nResult = CS_GetPortConfigString(m_strServiceURL, strPortName, nConfigName, astrValue, anElementCount);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}

			// The whole buffer becomes the string, unlike AddPort, which cuts at the returned
			// length.
			return new String(astrValue);
		}

		/// <summary>
		/// Writes an integer setting for the named port, and any error status throws.
		/// </summary>
		public void SetPortConfigNumber(string strPortName, int nConfigName, int nValue)
		{
			int nResult = CS_SetPortConfigNumber(m_strServiceURL, strPortName, nConfigName, nValue);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
		}

		/// <summary>
		/// Writes a string setting; the value is marshaled as a wide string.
		/// </summary>
		public void SetPortConfigString(string strPortName, int nConfigName, string strValue)
		{
			int nResult = CS_SetPortConfigString(m_strServiceURL, strPortName, nConfigName, strValue);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
		}

		/// <summary>
		/// Removes one setting from the named port, and any error status throws.
		/// </summary>
		public void DeletePortConfig(string strPortName, int nConfigName)
		{
			int nResult = CS_DeletePortConfig(m_strServiceURL, strPortName, nConfigName);
			if (nResult != CONFIG_SUCCESS)
			{
				throw new PCSConfigException(nResult);
			}
		}
	}
}
