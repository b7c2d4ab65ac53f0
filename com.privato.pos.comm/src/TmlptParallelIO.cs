using System;

namespace com.privato.pos.comm
{
	internal class TmlptParallelIO : CommonParallelIO
	{
		//=========================================================================
		// Const values
		//=========================================================================
		
		// for IO Control
		protected const uint FILE_DEVICE_PARALLEL_PORT = 0x00000016;
		protected const uint FILE_DEVICE_SERIAL_PORT = 0x0000001b;
		protected const uint TMLPT_TYPE = 40000;
		
		// I/O Control functions
		protected const uint FUNCTION_SET_TIMEOUT = 7;
		protected const uint FUNCTION_QUERY_INFORMATION = 1;
		protected const uint FUNCTION_SET_INFORMATION = 2;
		protected const uint FUNCTION_QUERY_DEVICE_ID = 3;
		
		protected const uint METHOD_BUFFERED = 0;
		protected const uint FILE_ANY_ACCESS = 0;
		
		/// <summary>
		/// Win32 CTL_CODE layout: the device type is shifted left 16, the access left 14, the
		/// function left 2, and the method is in the low bits. Example: 0x1b &lt;&lt; 16 | 7
		/// &lt;&lt; 2 = 0x001B001C.
		/// </summary>
		protected const uint TMLPT_IOCTL_SERIAL_SET_TIMEOUT = (((FILE_DEVICE_SERIAL_PORT) << 16) | (FILE_ANY_ACCESS << 14) | (FUNCTION_SET_TIMEOUT << 2) | METHOD_BUFFERED);
		protected const uint TMLPT_IOCTL_PAR_QUERY_INFORMATION = (((FILE_DEVICE_PARALLEL_PORT) << 16) | (FILE_ANY_ACCESS << 14) | (FUNCTION_QUERY_INFORMATION << 2) | METHOD_BUFFERED);
		protected const uint TMLPT_IOCTL_PAR_SET_INFORMATION = (((FILE_DEVICE_PARALLEL_PORT) << 16) | (FILE_ANY_ACCESS << 14) | (FUNCTION_SET_INFORMATION << 2) | METHOD_BUFFERED);
		
		protected const uint TMLPT_IOCTL_QUERY_DEVICE_ID = (((FILE_DEVICE_PARALLEL_PORT) << 16) | (FILE_ANY_ACCESS << 14) | (FUNCTION_QUERY_DEVICE_ID << 2) | METHOD_BUFFERED);
		
		/// <summary>
		/// Built from the driver-specific device type and function 2000 with the same CTL_CODE
		/// layout.
		/// </summary>
		protected const uint TMLPT_IOCTL_SET_FLOW_CONTROL = (((TMLPT_TYPE) << 16) | (FILE_ANY_ACCESS << 14) | (2000 << 2) | METHOD_BUFFERED);
		
		protected const uint PH_FLOW_CONTROL_NORMAL = 0;
		protected const uint PH_FLOW_CONTROL_FORCE = 1;
		
		// TMLPT status
		protected const uint TMLPT_PARALLEL_INIT = 0x00000001;
		protected const uint TMLPT_PARALLEL_AUTOFEED = 0x00000002;
		protected const uint TMLPT_PARALLEL_PAPER_EMPTY = 0x00000004;
		protected const uint TMLPT_PARALLEL_OFF_LINE = 0x00000008;
		protected const uint TMLPT_PARALLEL_POWER_OFF = 0x00000010;
		protected const uint TMLPT_PARALLEL_NOT_CONNECTED = 0x00000020;
		protected const uint TMLPT_PARALLEL_BUSY = 0x00000040;
		protected const uint TMLPT_PARALLEL_SELECTED = 0x00000080;
		/// <summary>
		/// The device ID is read into a StringBuilder with this capacity, which is 65535
		/// characters.
		/// </summary>
		protected const int DEVICE_ID_SIZE = 0x0000FFFF;

		
		
		//=========================================================================
		// Structure
		//=========================================================================
		
		public struct TMLPT_INFORMATION
		{
			public byte Status;
		}
		
		//=========================================================================
		// Import Native DLL
		//=========================================================================
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern bool DeviceIoControl(System.IntPtr hDevice,	// handle to device
												uint dwIoControlCode,		// control code of operation to perform
												System.IntPtr lpInBuffer,		// pointer to buffer to supply input data
												uint nInBufferSize,			// size of input buffer
												byte[] lpOutBuffer,		// pointer to buffer to receive output data
												uint nOutBufferSize,		// size of output buffer
												out uint lpBytesReturned,	// pointer to variable to receive output byte count
												System.IntPtr lpOverlaped		// pointer to overlapped structure for asynchronous operation
												);

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern bool DeviceIoControl(System.IntPtr hDevice,	// handle to device
												uint dwIoControlCode,		// control code of operation to perform
												System.IntPtr lpInBuffer,		// pointer to buffer to supply input data
												uint nInBufferSize,			// size of input buffer
												System.Text.StringBuilder lpOutBuffer,		// pointer to buffer to receive output data
												uint nOutBufferSize,		// size of output buffer
												out uint lpBytesReturned,	// pointer to variable to receive output byte count
												System.IntPtr lpOverlaped		// pointer to overlapped structure for asynchronous operation
												);

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern bool DeviceIoControl(System.IntPtr hDevice,	// handle to device
												uint dwIoControlCode,		// control code of operation to perform
												System.IntPtr lpInBuffer,		// pointer to buffer to supply input data
												uint nInBufferSize,			// size of input buffer
												System.IntPtr lpOutBuffer,		// pointer to buffer to receive output data
												uint nOutBufferSize,		// size of output buffer
												out uint lpBytesReturned,	// pointer to variable to receive output byte count
												System.IntPtr lpOverlaped		// pointer to overlapped structure for asynchronous operation
												);

		//=========================================================================
		// Private flag
		//=========================================================================
		protected System.IntPtr m_objPortHandle = System.IntPtr.Zero;
		protected int m_iFlowValue = CommConfig.FLOWCONTROL_PRINTER_DUTYCONTROL;
		
		
		//=========================================================================
		// Constructor
		//=========================================================================

		public TmlptParallelIO():base()
		{
			// -1 is INVALID_HANDLE_VALUE, the same value CreateFile returns on failure, so a
			// handle that was never opened matches the failure test.
			m_objPortHandle = (System.IntPtr)( - 1);
		}

		
		//=========================================================================
		// Override Method
		//=========================================================================
		/// <summary> Reconnect the port. </summary>
		/// <throws>  CommControlException Reconnection failed. </throws>
		public override void  PortReconnect()
		{
			CheckOpenPort();
			
			// A reconnect is only a power check; the port is not reopened.
			int iStatus = CheckPowerStatus();
			
			if (iStatus == CommConfig.PRINTER_POWER_STATUS_DOWN)
			{
				ThrowCommException(ERROR_TYPE.DRIVER_IROKA_POWER_OFF);
			}
		}
		
		/// <summary> Reset the port. </summary>
		/// <throws>  CommControlException Port reset failed. </throws>
		public override void  PortReset()
		{
			CheckOpenPort();
			
			uint dwReturned = 0;
			System.IntPtr pVarInfo = System.IntPtr.Zero;
			
			try
			{
				//Clear port
				TMLPT_INFORMATION tInfo = new TMLPT_INFORMATION();
				
				// Writing the INIT bit through the set-information control asks the port to reset.
				// The result is not checked and any exception is swallowed.
				tInfo.Status = (byte) TMLPT_PARALLEL_INIT;
				uint dwSize = (uint) System.Runtime.InteropServices.Marshal.SizeOf(tInfo);
				
				pVarInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal((int) dwSize);
				System.Runtime.InteropServices.Marshal.StructureToPtr(tInfo, pVarInfo, true);
				
				Win32API.DeviceIoControl(m_objPortHandle, TMLPT_IOCTL_PAR_SET_INFORMATION, pVarInfo, dwSize, System.IntPtr.Zero, 0, out dwReturned, System.IntPtr.Zero);
			}
			catch
			{
				// not catch
			}
			finally
			{
				if (pVarInfo != System.IntPtr.Zero)
				{
					System.Runtime.InteropServices.Marshal.FreeHGlobal(pVarInfo);
					pVarInfo = System.IntPtr.Zero;
				}
			}
		}
		
		/// <summary> Open a port </summary>
		protected override void  PortOpenImpl()
		{
			try
			{
				string strPort = m_strPortName;
				string path = "";

				// Changing LPT to TMLPT which is using in Win32APIs.
				if (strPort.IndexOf("LPT") == 0)
				{
					// Turns a name such as LPT1 into the device path \\.\TMLPT1. Only a leading
					// match is handled; other names are used as they are.
					strPort = strPort.Replace("LPT", "\\\\.\\TMLPT");
				}
				else if (strPort.IndexOf("TMLPT") == 0)
				{
					strPort = strPort.Replace("TMLPT", "\\\\.\\TMLPT");
				}
				
				path = strPort;

				// Share mode 0 asks for exclusive access. The flag value 0x80000000 is passed as
				// given.
				m_objPortHandle = Win32API.CreateFile(path, 
													(uint)(Win32API.GENERIC_READ | Win32API.GENERIC_WRITE), 
													0, 
													System.IntPtr.Zero, 
													Win32API.OPEN_EXISTING,
													0x80000000, // FILE_FLAG_WRITE_THROUGH
													System.IntPtr.Zero );
				
				// Any exception thrown by these branches is passed on by the catch below, so
				// PortOpenImpl reports the failure to its caller and leaves the handle at -1.
				if ((m_objPortHandle.Equals((System.IntPtr) ( - 1))))
				{
					int iErrorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
					
					switch (iErrorCode)
					{
						
						case Win32API.ERROR_ACCESS_DENIED: 
							ThrowCommException(ERROR_TYPE.DRIVER_IROKA_ACCESS_DENIED);
							break;
						
						case Win32API.ERROR_FILE_NOT_FOUND: 
							ThrowCommException(ERROR_TYPE.DRIVER_IROKA_DEVICE_NOT_FOUND);
							break;
						
						default: 
							ThrowCommException(ERROR_TYPE.DRIVER_IROKA_GENERAL_ERROR, iErrorCode.ToString());
							break;
						
					}
				}
			}
			catch(System.Exception)
			{
				throw;
			}
		}
		
		/// <summary> If, initialize the port setting. </summary>
		/// <throws>  CommControlException If setting failed. </throws>
		protected override void  InitializePortSetting()
		{
			// The read timeout is set to zero so that reads return at once with whatever data has
			// arrived.
			SetCommunicationTimeout(m_iOutputTimeout, 0);
		}
		
		/// <summary> Set the communication timeout. </summary>
		/// <param name="iOutput"> Output timeout. </param>
		/// <param name="iInput"> Input timeout. </param>
		/// <throws>  CommControlException This exception is thrown if setting failed. </throws>
		protected override void  SetCommunicationTimeout(int iOutput, int iInput)
		{
			Win32API.COMMTIMEOUTS ptCommTimeouts = new Win32API.COMMTIMEOUTS();
			
			// An interval of 1 ms with a multiplier of 0 lets a read end soon after the incoming
			// data pauses.
			ptCommTimeouts.ReadIntervalTimeout = 1;
			ptCommTimeouts.ReadTotalTimeoutMultiplier = 0;
			ptCommTimeouts.ReadTotalTimeoutConstant = System.Convert.ToUInt32(iInput);
			ptCommTimeouts.WriteTotalTimeoutMultiplier = 0;
			ptCommTimeouts.WriteTotalTimeoutConstant = System.Convert.ToUInt32(iOutput);
			
			uint dwReturned = 0;
			System.IntPtr pVarInfo = System.IntPtr.Zero;
			bool bResult = false;

			try
			{
				uint dwSize = (uint) System.Runtime.InteropServices.Marshal.SizeOf(ptCommTimeouts);
				pVarInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal((int) dwSize);
				System.Runtime.InteropServices.Marshal.StructureToPtr(ptCommTimeouts, pVarInfo, true);
				
				bResult = Win32API.DeviceIoControl(m_objPortHandle, TMLPT_IOCTL_SERIAL_SET_TIMEOUT, pVarInfo, dwSize, System.IntPtr.Zero, 0, out dwReturned, System.IntPtr.Zero);
			}
			catch (System.Exception)
			{
				// not catch
			}
			finally
			{
				if (pVarInfo != System.IntPtr.Zero)
				{
					System.Runtime.InteropServices.Marshal.FreeHGlobal(pVarInfo);
					pVarInfo = System.IntPtr.Zero;
				}
			}
			
			// Any failure to set the timeouts, including a swallowed exception, throws here after
			// the buffer has been freed.
			if (!bResult)
			{
				ThrowCommException(ERROR_TYPE.DRIVER_IROKA_GENERAL_ERROR);
			}
		}
		
		/// <summary> Close port. </summary>
		/// <throws>  CommControlException Error occurred while port closing process. </throws>
		protected override void  PortCloseImpl()
		{
			Win32API.CloseHandle(m_objPortHandle);
			// Reset to the invalid value so that later calls do not use a closed handle.
			m_objPortHandle = (System.IntPtr)( - 1);
		}
		
		/// <summary> Write data to the port. </summary>
		/// <param name="abyData"> Data to be output . </param>
		/// <param name="iOffset"> Offset. </param>
		/// <param name="iOutputLength"> Length of output. </param>
		/// <returns> Length of actually outputting data. </returns>
		/// <throws>  CommControlException If failure connection. </throws>
		protected override int PortWriteImpl(byte[] abyData, int iOffset, int iOutputLength)
		{
			// reduce the data size with output buffer
			int iSendBufferLength = iOutputLength;
			// A single write never exceeds the output buffer size; the caller has to loop on the
			// returned count to send the rest.
			if (iOutputLength > m_iOutputBufferSize)
			{
				iSendBufferLength = m_iOutputBufferSize;
			}
			
			int iRetBytes = 0;

			try
			{
				// BOOL WriteFile(HANDLE hFile, LPCVOID lpBuffer, DWORD nNumberOfBytesToWrite, LPDWORD lpNumberOfBytesWritten, LPOVERLAPPED lpOverlapped);
				
				uint dwSendLength = System.Convert.ToUInt32(iSendBufferLength);
				uint dwWriteLength = 0;
				
				byte[] abyBuffer = new byte[iSendBufferLength];
				// Copies only the slice to send, because WriteFile is given a buffer that starts
				// at the first byte to write.
				Array.Copy(abyData, iOffset, abyBuffer, 0, abyBuffer.Length);

				Win32API.WriteFile(m_objPortHandle, abyBuffer, dwSendLength, out dwWriteLength, System.IntPtr.Zero);

				iRetBytes = System.Convert.ToInt32(dwWriteLength);
			}
			catch (System.Exception)
			{
				// Any exception is reported as zero bytes written, so a caller looping on the
				// count has to treat 0 as a possible failure.
				iRetBytes = 0;
			}

			return iRetBytes;
		}
		
		/// <summary> Read the data from the port. </summary>
		/// <param name="abyDataBuffer"> Data buffer of inputting data. </param>
		/// <param name="iLength"> Length. </param>
		/// <returns> Length of the actually inputting data bytes. </returns>
		/// <throws>  CommControlException If failure connection. </throws>
		protected override int PortReadImpl(byte[] abyDataBuffer, int iLength)
		{
			// When power off bit is checked, this method returns a power off error
			// because timeout number is always 0.
			if (m_iCurrentPowerState == CommConfig.PRINTER_POWER_STATUS_DOWN)
			{
				System.Threading.Thread.Sleep(10);
				return 0;
			}
			
			// reduce the data size with input buffer
			int iRecvBufferLength = iLength;
			if (iLength > m_iInputBufferSize)
			{
				iRecvBufferLength = m_iInputBufferSize;
			}
			
			// read the data
			int iRetBytes = 0;

			uint dwReadLength = 0;
			bool bIsSuccessRead = false;
			try
			{
				// The requested length is passed instead of the capped length computed above, so
				// the read is bounded by the caller's buffer size.
				uint dwRecvLength = System.Convert.ToUInt32(iLength);
				bIsSuccessRead = Win32API.ReadFile(m_objPortHandle, abyDataBuffer, dwRecvLength, out dwReadLength, System.IntPtr.Zero);
				
				if (bIsSuccessRead)
				{
					iRetBytes = System.Convert.ToInt32(dwReadLength);
					if (iRetBytes == 0)
					{
						// A successful read of zero bytes is treated as an error only when a Win32
						// error code is set; the exception thrown here is swallowed by the catch
						// below.
						int iErrorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
						if (iErrorCode != 0)
						{
							string strErrorComment = "Read error :" + System.Convert.ToString(iErrorCode);
							ThrowCommException(ERROR_TYPE.DRIVER_IROKA_GENERAL_ERROR, strErrorComment);
						}
					}
				}
			}
			catch (System.Exception)
			{
			}

			// The pause stops a caller that polls in a tight loop from spinning when no data has
			// arrived.
			if (iRetBytes == 0 && m_bSleepRead)
			{
				// no data read, wait a little
				System.Threading.Thread.Sleep(5);
			}

			return iRetBytes;
		}
		
		/// <summary> Check the power off status. </summary>
		/// <returns> Current status. </returns>
		protected override int CheckPowerStatusImpl()
		{
			// Device is regarded as power off until the status is read.
			int iRetStatus = CommConfig.PRINTER_POWER_STATUS_DOWN;
			
			// Setup status areas
			string strDeviceID = "";
			
			// Kind of parallel port.
			
			bool bResult = false;
			uint dwReturned;
			
			try
			{
				// Obtain the printer status
				byte[] abyOut = new byte[1];
				System.Text.StringBuilder stbOutBuffer = new System.Text.StringBuilder(DEVICE_ID_SIZE);
				
				bResult = DeviceIoControl(m_objPortHandle, TMLPT_IOCTL_PAR_QUERY_INFORMATION, System.IntPtr.Zero, 0, abyOut, 1, out dwReturned, System.IntPtr.Zero);
				
				if (bResult)
				{
					// Power ON
					if (((abyOut[0] & (TMLPT_PARALLEL_POWER_OFF | TMLPT_PARALLEL_INIT)) == 0) && ((abyOut[0] & (TMLPT_PARALLEL_NOT_CONNECTED | TMLPT_PARALLEL_OFF_LINE | TMLPT_PARALLEL_BUSY)) == 0))
					{
						iRetStatus = CommConfig.PRINTER_POWER_STATUS_UP;
					}
					// Need to examine Device ID
					else if (((abyOut[0] & (TMLPT_PARALLEL_POWER_OFF | TMLPT_PARALLEL_INIT)) == 0) && ((abyOut[0] & (TMLPT_PARALLEL_NOT_CONNECTED | TMLPT_PARALLEL_OFF_LINE | TMLPT_PARALLEL_BUSY)) != 0))
					{
						// Get the device ID
						
						bResult = DeviceIoControl(m_objPortHandle, TMLPT_IOCTL_QUERY_DEVICE_ID, System.IntPtr.Zero, 0, stbOutBuffer, DEVICE_ID_SIZE, out dwReturned, System.IntPtr.Zero);
						strDeviceID = stbOutBuffer.ToString();
						
						// Either a successful device ID query or that model string in the result
						// gives the initializing state; otherwise the DOWN default stays.
						if (bResult || (strDeviceID.IndexOf("TM-P1") >= 0))
						{
							// Get Device ID success or Device is IROKA
							iRetStatus = CommConfig.JPOS_PR_INITIALIZING;
						}
					}
					// Power off
					else
					{
						iRetStatus = CommConfig.PRINTER_POWER_STATUS_DOWN;
					}
				}
			}
			catch (System.Exception)
			{
			}
			
			return iRetStatus;
		}
		
		/// <summary> Check the cover status. </summary>
		/// <returns> Current status. </returns>
		protected override int CheckPortStatusImpl()
		{
			return (CommConfig.PRINTER_COVER_TOP_CLOSED);
		}
		
		/// <summary> Set the flow type of the port. </summary>
		/// <param name="iFlow"> Flow type. </param>
		/// <throws>  CommControlException If error occurs. </throws>
		protected override void  SetFlowTypeImpl(int iFlow)
		{
			switch (iFlow)
			{
				
				case CommConfig.FLOWCONTROL_OFF: 
					break;
				case CommConfig.FLOWCONTROL_PRINTER_DUTYCONTROL: 
					break;
				case CommConfig.FLOWCONTROL_FORCE: 
					break;
				default: 
					ThrowCommException(ERROR_TYPE.INVALID_DATA);
					break;
				
			}
			
			// Not required to set current one.
			if (m_iFlowValue == iFlow)
			{
				return ;
			}
			
			System.IntPtr lpInBuffer = System.IntPtr.Zero;
			
			// For Flow control setting
			uint dwFlowDetails = 0;
			
			// Flow control OFF uses the forced setting of the driver,
			// all other flow types use the normal setting.
			if (iFlow == CommConfig.FLOWCONTROL_OFF)
			{
				dwFlowDetails = PH_FLOW_CONTROL_FORCE;
			}
			
			// Setting valid buffer for IOControl
			uint dwSize = (uint) System.Runtime.InteropServices.Marshal.SizeOf(dwFlowDetails);
			lpInBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((int) dwSize);
			System.Runtime.InteropServices.Marshal.WriteInt32(lpInBuffer, (int) dwFlowDetails);
			uint dwReturned = 0;
			
			try
			{
				// Set Flow type..
				bool bRet = Win32API.DeviceIoControl(m_objPortHandle, TMLPT_IOCTL_SET_FLOW_CONTROL, lpInBuffer, dwSize, System.IntPtr.Zero, 0, out dwReturned, System.IntPtr.Zero);
				
				// Set flow value
				if (bRet)
				{
					m_iFlowValue = iFlow;
				}
			}
			catch
			{
			}
			finally
			{
				if (lpInBuffer != System.IntPtr.Zero)
				{
					System.Runtime.InteropServices.Marshal.FreeHGlobal(lpInBuffer);
					lpInBuffer = System.IntPtr.Zero;
				}
			}
		}
		
		/// <summary> Get the flow type of the port. </summary>
		/// <returns> Flow type. </returns>
		protected override int GetFlowTypeImpl()
		{
			return m_iFlowValue;
		}
		
		/// <summary> Get the device supports the power off status monitoring. </summary>
		/// <returns> yes[TRUE] / no[FALSE] </returns>
		protected override int GetCapPowerStatusImpl()
		{
			return 2;
		}
		
		/// <summary> Get the device's flow control. </summary>
		/// <returns> flow control bit </returns>
		protected override int GetFlowControlImpl()
		{
			// The supported flow types are returned as a combined value.
			return CommConfig.FLOWCONTROL_OFF | CommConfig.FLOWCONTROL_FORCE;
		}
	}
}
