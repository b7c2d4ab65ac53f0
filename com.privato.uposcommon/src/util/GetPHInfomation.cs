using System;
using System.Text;
using com.privato.pos.comm;

namespace com.privato.uposcommon.util
{
	
	
	
	/// <summary>Obtains information from device using IoControl.</summary>
	/// <since>1.11.4253.10500</since>
	public class GetPHInfomation
	{
		
		/// <summary>
		/// All members are static; the static fields below run their getters at type load, in
		/// declaration order, so each getter sees the later fields still at their defaults.
		/// </summary>
		public GetPHInfomation()
		{
		}
		
		
		/// <summary>OS name.</summary>
		protected static System.String m_OperatingSystem = GetOSName();
		
		/// <summary>Character encoding name.</summary>
		protected static System.String m_CharacterCode = GetCharacterCode();
		
		/// <summary>Length of terminator.</summary>
		protected static int m_iNulllength = GetNullLength();
		
		
		/// <summary>Obtains offline command execution valid state.</summary>
		/// <param name="objPort">Port manager</param>
		/// <returns>true : Valid<br>
		/// false : Invalid</returns>
		/// <exception cref="IllegalParameterException"/>
		/// <since>1.11.4253.10500</since>
		public static bool GetOfflineCommandExecuteEnable(com.privato.pos.comm.BasePortControl objPort)
		{
			
			// Check the parameter.
			if (objPort == null)
			{
				// Thrown before any port state is touched, so a null port leaves nothing to
				// restore.
				throw new IllegalParameterException(ErrorExtendedConst.THERMAL_EX_INVALID_VALUE, "objPort");
			}
			
			
			// The OS command is the same when executing it, when initializing.
			if (!(objPort.GetPortInitStruct() is PortHandlerInitStruct))
			{
				// Ports whose init structure is not a PortHandlerInitStruct are reported as not
				// enabled instead of being queried.
				return false;
			}
			
			// Obtaining result storage structure
			PortHandlerIOStruct ioInf;
			
			// Data that acquisition is directed
			System.String sendData = new System.Text.StringBuilder("\0").ToString();
			
			// Character code
			System.String code = null;
			
			// Length of terminator.
			int nullLength = 1;
			
			// OS name
			System.String osName = null;
			
			// If the OS variable is unset this is null and is treated like a non-Windows OS name.
			osName = System.Environment.GetEnvironmentVariable("OS");
			
			if (osName != null && osName.StartsWith("Windows"))
			{
				// When the OS name does not start with "Windows", code stays null; GetEncoding
				// then fails, nullLength keeps 1 and the later decode is skipped, leaving strData
				// empty.
				code = "UTF-16LE";
			}
			
			// Acquisition of length of terminator
			try
			{
				// For UTF-16LE one terminator is 2 bytes, so nullLength becomes 2.
				nullLength = System.Text.Encoding.GetEncoding(code).GetBytes(sendData).Length;
			}
			catch (System.Exception ex)
			{
			}
			
			
			// Asynchronous mode acquisition
			bool bkAsync = true;
			// The async mode is saved first so the finally block can put it back even if the query
			// fails.
			try
			{
				bkAsync = objPort.GetAsyncMode();
				objPort.SetAsyncMode(false);
			}
			catch (System.Exception ex)
			{
			}
			
			bool bRet = false;
			
			// GetDeviceInformation also switches async mode off and restores it itself; this outer
			// switch and restore must stay paired with it.
			try
			{
				// Data acquisition execution
				ioInf = GetDeviceInformation("TM.CustomValue.12", 1074200586, objPort);
				
				// Setting value acquisition
				System.String strData = "";
				
				// Character code conversion
				try
				{
					// While reception byte number - length of terminator
					System.String mycode = System.Text.Encoding.GetEncoding(code).GetString(ioInf.GetRecvData());
					// Uses the byte count as a char count: with UTF-16LE, 6 received bytes give 3
					// chars, minus 2 leaves 1 char; any range error leaves strData empty.
					strData = new System.String(mycode.ToCharArray(), 0, ioInf.GetRecvByte() - nullLength);
				}
				catch (System.Exception ex)
				{
				}
				
				// Whether it is valid is converted from an obtained value.
				if (0 < strData.Length)
				{
					// Only a first character with code 1 means enabled; any other value or an
					// empty reply gives false.
					if (1 == (int) strData[0])
					{
						bRet = true;
					}
					else
					{
						bRet = false;
					}
				}
				else
				{
					bRet = false;
				}
			}
			finally
			{
				try
				{
					// Asynchronous mode setting
					objPort.SetAsyncMode(bkAsync);
				}
				catch (System.Exception ex)
				{
				}
			}
			
			return bRet;
		}
		
		
		/// <summary>Obtains information.</summary>
		/// <param name="strSendData">Data for IoControl</param>
		/// <param name="iControl">Control code of IoControl processing</param>
		/// <param name="objPort">Port object</param>
		/// <returns>Information structure of port processing result</returns>
		/// <seealso cref="PortHandlerIOStruct"/>
		/// <since>1.11.4253.10500</since>
		public static PortHandlerIOStruct GetDeviceInformation(System.String strSendData, int iControl, com.privato.pos.comm.BasePortControl objPort)
		{
			
			// Send data
			PortHandlerIOStruct savIF = new PortHandlerIOStruct();
			
			// Conversion of character string array
			byte[] sendData = null;
			
			// The NUL is appended before encoding so the device gets a terminated name; with
			// UTF-16LE "AB" becomes 6 bytes.
			try
			{
				strSendData += (char) 0;
				sendData = System.Text.Encoding.GetEncoding(m_CharacterCode).GetBytes(strSendData);
			}
			catch (System.Exception ex)
			{
				// Falls back to the system default code page when the named encoding is
				// unavailable.
				sendData = System.Text.Encoding.Default.GetBytes(strSendData);
			}
			
			// Data reception (temporary writing)
			byte[] reciveData = new byte[127];
			
			// Data storage
			savIF.SetCommandID(iControl);
			// The send length is the full encoded length, terminator included.
			savIF.SetSendData(sendData, sendData.Length);
			savIF.SetRecvBuffer(reciveData);
			savIF.SetRecvByte(0);
			
			// Asynchronous mode acquisition
			if (objPort == null)
			{
				// With no port the filled structure is returned unsent, with zero received bytes.
				return savIF;
			}
			
			// This runs outside any try, so an exception here leaves the mode unchanged and
			// propagates to the caller.
			bool bkAsync = objPort.GetAsyncMode();
			
			try
			{
				objPort.SetAsyncMode(false);
			}
			catch (System.Exception ex)
			{
			}
			
			// IoControl failures are swallowed; callers must check GetRecvByte, which stays 0 if
			// nothing was read.
			try
			{
				// I/O control
				objPort.IoControl(savIF);
			}
			catch (System.Exception ex)
			{
			}
			finally
			{
				try
				{
					// Asynchronous mode setting
					objPort.SetAsyncMode(bkAsync);
				}
				catch (System.Exception ex)
				{
				}
			}
			
			return savIF;
		}
		
		
		/// <summary>Sets information.</summary>
		/// <param name="objName">Information type</param>
		/// <param name="objValue">Data to be set</param>
		/// <param name="iControl">Control code of IoControl processing</param>
		/// <param name="objPort">Port object</param>
		/// <seealso cref="PortHandlerIOStruct"/>
		/// <since>1.11.4253.10500</since>
		public static void  SetDeviceInformation(System.String objName, System.Object objValue, int iControl, com.privato.pos.comm.BasePortControl objPort)
		{
			
			// Send data
			byte[] sendData = null;
			
			// Send data
			byte[] saveData = null;
			
			// Asynchronous mode acquisition
			bool bkAsync = objPort.GetAsyncMode();
			
			// IO data storage
			PortHandlerIOStruct ioInf = new PortHandlerIOStruct();
			
			// objPort is not null-checked; a null port fails on GetAsyncMode before this try.
			try
			{
				objPort.SetAsyncMode(false);
			}
			catch (System.Exception ex)
			{
			}
			
			// Conversion of character string array
			try
			{
				// The setting name is always sent NUL-terminated in the configured encoding.
				sendData = System.Text.Encoding.GetEncoding(m_CharacterCode).GetBytes(objName + ((char) 0));
			}
			catch (System.Exception ex)
			{
				sendData = System.Text.Encoding.Default.GetBytes(objName + ((char) 0));
			}
			
			// I/O control accord control category
			try
			{
				switch (iControl)
				{
					
					// String or byte data: an empty value returns without any I/O, and the finally
					// still restores async mode.
					case 1611071503: 
						
						if (objValue is string)
						{
                            int getStrValueLength = ((string)objValue).Length;
							
							if (getStrValueLength == 0)
							{
								// Check of valid length
								return ;
							}
							
							// A terminator is appended only when missing, so a value already
							// ending in NUL is not terminated twice.
							if (!((System.String) objValue).EndsWith("" + ((char) 0)))
							{
								try
								{
									saveData = System.Text.Encoding.GetEncoding(m_CharacterCode).GetBytes(((System.String) objValue) + ((char) 0));
								}
								catch (System.Exception ex)
								{
									saveData = System.Text.Encoding.Default.GetBytes(((System.String) objValue) + ((char) 0));
								}
							}
							else
							{
								try
								{
									saveData = System.Text.Encoding.GetEncoding(m_CharacterCode).GetBytes((System.String) objValue);
								}
								catch (System.Exception ex)
								{
									saveData = System.Text.Encoding.Default.GetBytes((System.String) objValue);
								}
							}
						}
						else if (objValue is byte[])
						{
							if (((byte[]) objValue).Length == 0)
							{
								// Check of valid length
								return ;
							}
							
							saveData = (byte[]) objValue;
						}
						
						// Data storage
						ioInf.SetCommandID(iControl);
						ioInf.SetSendData(sendData, sendData.Length);
						ioInf.SetRecvBuffer(saveData);
						break;
					
					case 1611071502: 
						
						// Only the low two bytes of an int are written into the 4-byte buffer;
						// 0x1234 gives 34 12 00 00.
						if (objValue is int)
						{
							int intData = (int) objValue;
							
							// Conversion from integer type into character string array
							saveData = new byte[4];
							saveData[0] = (byte) (intData);
							saveData[1] = (byte) (intData >> 8);
						}
						else if (objValue is long)
						{
							// The long is narrowed to int first, so only its low 32 bits reach the
							// 8-byte buffer, little-endian.
							int intData = (int) ((long) ((System.Int64) objValue));
							
							// Conversion from long type into character string array
							saveData = new byte[8];
							saveData[0] = (byte) (intData);
							saveData[1] = (byte) (intData >> 8);
							saveData[2] = (byte) (intData >> 16);
							saveData[3] = (byte) (intData >> 24);
						}
						else if (objValue is byte[])
						{
							if (0 >= ((byte[]) objValue).Length)
							{
								// Check of valid length
								return ;
							}
							
							saveData = (byte[]) objValue;
						}
						
						// Data storage
						ioInf.SetCommandID(iControl);
						ioInf.SetSendData(sendData, sendData.Length);
						ioInf.SetRecvBuffer(saveData);
						break;
					
					case 1611071501: 
						
						// Same packing as the case above: an int fills two bytes of four, a long
						// four bytes of eight.
						if (objValue is int)
						{
							int intData = (int) objValue;
							
							// Conversion from integer type into character string array
							saveData = new byte[4];
							saveData[0] = (byte) (intData);
							saveData[1] = (byte) (intData >> 8);
						}
						else if (objValue is long)
						{
							int intData = (int) ((long) ((System.Int64) objValue));
							
							// Conversion from long type into character string array
							saveData = new byte[8];
							saveData[0] = (byte) (intData);
							saveData[1] = (byte) (intData >> 8);
							saveData[2] = (byte) (intData >> 16);
							saveData[3] = (byte) (intData >> 24);
						}
						else if (objValue is byte[])
						{
							if (0 >= ((byte[]) objValue).Length)
							{
								// Check of valid length
								return ;
							}
							
							saveData = (byte[]) objValue;
						}
						
						// Data storage
						ioInf.SetCommandID(iControl);
						ioInf.SetSendData(sendData, sendData.Length);
						ioInf.SetRecvBuffer(saveData);
						break;
					
					// Here the value itself is the send data and nothing is received; a non-byte[]
					// value leaves saveData null and the Length access throws, which the catch
					// below swallows.
					case 1610874882: 
						
						if (objValue is byte[])
						{
							saveData = (byte[]) objValue;
						}
						
						// Data storage
						ioInf.SetCommandID(iControl);
						ioInf.SetSendData(saveData, saveData.Length);
						ioInf.SetRecvBuffer(null);
						
						break;
					}
					
					// I/O control
					objPort.IoControl(ioInf);
					
					// Asynchronous mode setting
					objPort.SetAsyncMode(bkAsync);
					
					// An unknown control code sends the structure with no command set; the finally
					// restores async mode on every path.
					return ;
				}
				catch (System.Exception ex)
				{
				}
				finally
				{
					try
					{
						// Asynchronous mode setting
						objPort.SetAsyncMode(bkAsync);
					}
					catch (System.Exception ex)
					{
					}
				}
		}
		
		
		/// <summary>Gets OS name.</summary>
		/// <returns>OS name.</returns>
		/// <since>1.11.4253.10500</since>
		protected static System.String GetOSName()
		{
			// Called while m_OperatingSystem is still null during static init, so it reads the
			// environment directly.
			if (m_OperatingSystem == null)
			{
				return System.Environment.GetEnvironmentVariable("OS");
			}
			else
			{
				return m_OperatingSystem;
			}
		}
		
		
		/// <summary>Gets character encoding name.</summary>
		/// <returns>Character encoding name.</returns>
		/// <since>1.11.4253.10500</since>
		protected static System.String GetCharacterCode()
		{
			if (m_CharacterCode != null)
			{
				return m_CharacterCode;
			}
			else
			{
				// UTF-16LE is the default whenever no encoding has been set.
				return "UTF-16LE";
			}
		}
		
		
		/// <summary>Gets length of terminator.</summary>
		/// <returns>Length of terminator.</returns>
		/// <since>1.11.4253.10500</since>
		protected static int GetNullLength()
		{
			// Zero means not yet computed, as during static init.
			if (m_iNulllength != 0)
			{
				return m_iNulllength;
			}
			
			// If length of terminator doesn't exist
			if (m_CharacterCode == null)
			{
				// It is necessary to calculate again
				// In case of character code not being set
				m_CharacterCode = GetCharacterCode();
			}
			
			int iNullLength = 0;
			
			System.String sendData = "\0";
			
			// Acquisition of length of terminator
			try
			{
				// If the encoding is unavailable the length stays 0.
				iNullLength = System.Text.Encoding.GetEncoding(m_CharacterCode).GetBytes(sendData).Length;
			}
			catch (System.Exception ex)
			{
			}
			
			return iNullLength;
		}
	}
}
