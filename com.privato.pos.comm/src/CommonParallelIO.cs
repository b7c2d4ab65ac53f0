using System;

namespace com.privato.pos.comm
{
	/// <summary> This class is an abstract class of the parallel interface.
	///  This class inherit "CommonPortIO" and abstract some methods. </summary>
	public abstract class CommonParallelIO : CommonPortIO
	{
		//=========================================================================
		// Abstract Method
		//=========================================================================

		/// <summary> Open the port. </summary>
		/// <throws>  CommControlException This exception is thrown when opening port failed. </throws>
		protected abstract void  PortOpenImpl();
		
		/// <summary> Initialize the port setting. </summary>
		/// <throws>  CommControlException This exception is thrown if device doesn't correspond this setting. </throws>
		protected abstract void  InitializePortSetting();
		
		/// <summary> Set the communication timeout. </summary>
		/// <param name="iOutput"> Timeout of the output </param>
		/// <param name="iInput"> Timeout of the input </param>
		/// <throws>  CommControlException This exception is thrown if setting failed. </throws>
		protected abstract void SetCommunicationTimeout(int iOutput, int iInput);
		
		/// <summary> Close the port. </summary>
		protected abstract void  PortCloseImpl();
		
		/// <summary> Write the data to the port. </summary>
		/// <param name="abyData"> Data to write. </param>
		/// <param name="iOffset"> Offset in abyData. </param>
		/// <param name="iOutputLength"> Length to write. </param>
		/// <returns> Actual length of writing. </returns>
		/// <throws>  CommControlException This exception is thrown if connection is failed. </throws>
		protected abstract int PortWriteImpl(byte[] abyData, int iOffset, int iOutputLength);
		
		/// <summary> Read the data from the port. </summary>
		/// <param name="abyDataBuffer"> Buffer to read. </param>
		/// <param name="iLength"> Length to read. </param>
		/// <returns> Actual length of reading. </returns>
		/// <throws>  CommControlException This exception is thrown if connection is failed. </throws>
		protected abstract int PortReadImpl(byte[] abyDataBuffer, int iLength);
		
		/// <summary> Check the power off status. </summary>
		/// <returns> Current status. </returns>
		protected abstract int CheckPowerStatusImpl();
		
		/// <summary> Check the cover status. </summary>
		/// <returns> Current status. </returns>
		protected abstract int CheckPortStatusImpl();
		
		/// <summary> Set the flow type of the port. </summary>
		/// <param name="iFlow"> Flow type. </param>
		protected abstract void  SetFlowTypeImpl(int iFlow);
		
		/// <summary> Get the flow type of the port. </summary>
		/// <returns> Flow type. </returns>
		protected abstract int GetFlowTypeImpl();
		
		/// <summary> Get the device corresponds the power off status monitoring. </summary>
		/// <returns> yes[TRUE] / no[FALSE] </returns>
		protected abstract int GetCapPowerStatusImpl();
		
		/// <summary> Get the device's flow control. </summary>
		/// <returns> flow control bit </returns>
		protected abstract int GetFlowControlImpl();
		
		/// <summary> Sync target instance. </summary>
		protected System.Object m_objSyncObject = new System.Object();
		
		/// <summary> Memory for current power off status. </summary>
		protected volatile int m_iCurrentPowerState = - 1;
		
		/// <summary> Port mutex instance. </summary>
		protected System.Threading.Mutex m_objPortMutex = null;
		
		/// <summary> Port mutex name. </summary>
		protected string m_strMutexNameTemplate = null;
		
		//=========================================================================
		// Constructor
		//=========================================================================
		public CommonParallelIO() : base()
		{
			// The port name is appended to this prefix in Init, so each port gets one named mutex
			// that is shared by every process on the machine.
			this.m_strMutexNameTemplate = "POS for .NET Driver Port Manger Version 1.0 - ";
		}
		
		//=========================================================================
		// Override Method
		//=========================================================================
		/// <summary> Initialize the DUT installed to the printer. </summary>
		/// <param name="pii"> Port information. </param>
		/// <throws>  CommControlException This exception is thrown if initialization failed. </throws>
		public override void  Init(PortInitStruct pii)
		{
			// Init may run only once per instance; calling it again throws instead of creating a
			// second mutex.
			if (m_bInitialize)
				ThrowCommException(com.privato.pos.comm.CommConfig.EPTR_ALREADY_INITIALIZE);
			
			//IO class type check
			
			if (!(pii is ParallelInitStruct))
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			
			// The shared settings are copied before the mutex is created, because the mutex name
			// needs m_strPortName.
			InitializeCommonSettings(pii);
			
			ParallelInitStruct pis = (ParallelInitStruct) pii;
			InitializeParallelSettings(pis);
			
			// Created without taking ownership; the port is claimed in PortOpen instead, so
			// several instances can exist for one port while only one holds it open.
			m_objPortMutex = new System.Threading.Mutex(false, m_strMutexNameTemplate + m_strPortName);

			m_bInitialize = true;
		}
		
		/// <summary> Make up the DUT. </summary>
		public override void  Term()
		{
			base.Term();
			
			// Close only drops this handle. If the port is still open, the mutex is not released
			// here, so Term after PortClose keeps the ownership correct.
			m_objPortMutex.Close();
			
			m_objPortMutex = null;
		}
		
		/// <summary> Initialize the basic setting. </summary>
		/// <param name="pis"> Communication setting. </param>
		/// <throws>  CommControlException This exception is thrown if setting failed. </throws>
		protected virtual void  InitializeParallelSettings(ParallelInitStruct pis)
		{
		}
		
		/// <summary> Open the port.
		///  And setting up control flag. </summary>
		/// <throws>  CommControlException This exception is thrown if opening port failed. </throws>
		public override void  PortOpen()
		{
			CheckInitialize();
			if (m_bOpen)
				ThrowCommException(com.privato.pos.comm.CommConfig.EPTR_MP_ALREADY_OPEN);
			// If port has already opened, then WaitOne will be failed. 
			if (!m_objPortMutex.WaitOne(0, false))
			{
				ThrowCommException(com.privato.pos.comm.CommConfig.EPTR_PORT_ALREADY_OPENED);
			}
			
			try
			{
				bool bOldOpenFlag;
				var i=0;
				
				// The lock keeps writes, reads and status checks on other threads from reaching
				// the handle while it is being opened.
				System.Threading.Monitor.Enter(m_objSyncObject);
				try
				{
					PortOpenImpl();
					
					// m_bOpen is set for a moment because CheckPowerStatus calls CheckOpenPort and
					// would otherwise reject the call.
					bOldOpenFlag = m_bOpen;
					m_bOpen = true;
					try
					{
						i=CheckPowerStatus();
					}
					catch
					{
						m_bOpen = bOldOpenFlag;
						PortCloseImpl();
						throw;
					}
					if(i==CommConfig.PRINTER_POWER_STATUS_DOWN){
						//正常に通信処理ができるようにするためにオープンフラグを元に戻してからエラーとする。
						m_bOpen = false;
						// A powered-off printer fails the open; the handle from PortOpenImpl is
						// closed here and the outer catch releases the mutex.
						PortCloseImpl();
						ThrowCommException(CommConfig.EPTR_POWEROFF);
					}
					m_bOpen = bOldOpenFlag;
					
					try
					{
						InitializePortSetting();
					}
					catch (CommControlException e)
					{
						//サブクラスで例外を投げた場合はポート使用権利を与えないように、ポートをクローズする。
						PortCloseImpl();
						// Closing here means a settings failure leaves no open handle behind while
						// the outer catch gives the mutex back.
						throw e;
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(m_objSyncObject);
				}
			}
			catch (System.Exception e)
			{
				// Every failure after WaitOne releases the mutex, so a failed open does not lock
				// the port out system-wide.
				m_objPortMutex.ReleaseMutex();
				throw e;
			}
			
			// Set only after every step has succeeded, so callers never see an open port whose
			// setup failed.
			m_bOpen = true;
		}
		
		/// <summary> Close the port.
		///  And setting up control flag. 
		///  If port status is offline, then communication function should be end.
		///  When queuing offline timeout is timeout, then the communication function end. </summary>
		/// <throws>  CommControlException This exception is thrown if closing port failed. </throws>
		public override void  PortClose()
		{
			CheckOpenPort();
			
			// Cleared before taking the lock, so new calls fail in CheckOpenPort while the handle
			// is being closed.
			m_bOpen = false;
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				PortCloseImpl();
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}

			// Must run on the same thread that called PortOpen, because a Mutex is owned by the
			// thread that acquired it and ReleaseMutex throws on any other thread.
			m_objPortMutex.ReleaseMutex();
		}
		
		/// <summary> Reconnect the port. </summary>
		/// <throws>  CommControlException Reconnection failed. </throws>
		public override void  PortReconnect()
		{
			CheckOpenPort();
		}
		
		/// <summary> Reset the port. </summary>
		/// <throws>  CommControlException Port reset failed. </throws>
		public override void  PortReset()
		{
			CheckOpenPort();
		}
		
		/// <summary> This method is parallel processing.
		///  Checks the argument, so blocks exclusive control and calls an abstract method "PortWriteImpl".
		///  Note : argument "iOffset" should match output buffer index. (ex : abyData[ iOffset ] = 1st data) </summary>
		/// <param name="abyData"> Array of outputting data. </param>
		/// <param name="iOffset"> Offset of output data (start position). </param>
		/// <param name="iOutputLength"> Length of output. </param>
		/// <param name="iTimeout"> Time-out of output. </param>
		/// <returns> Length of actual inputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		public override int PortWrite(byte[] abyData, int iOffset, int iOutputLength, int iTimeout)
		{
			CheckOpenPort();
			
			return CommonPortWrite(abyData, iOffset, iOutputLength, iTimeout);
		}
		
		/// <summary> This method is parallel processing.
		///  Checks the argument, so blocks exclusive control and calls an abstract method "PortWriteImpl".
		///  Note : argument "iOffset" should match output buffer index. (ex : abyData[ iOffset ] = 1st data) </summary>
		/// <param name="abyData"> Array of outputting data. </param>
		/// <param name="iOffset"> Offset of output data (start position). </param>
		/// <param name="iOutputLength"> Length of output. </param>
		/// <returns> Length of actual inputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		public override int PortWrite(byte[] abyData, int iOffset, int iOutputLength)
		{
			CheckOpenPort();
			
			return CommonPortWrite(abyData, iOffset, iOutputLength, m_iOutputTimeout);
		}
		
		/// <summary> If the timeout is changed, this subroutine sets the timeout after returning data. </summary>
		/// <param name="abyData">Array of outputting data. </param>
		/// <param name="iOffset">Offset of output data (start position). </param>
		/// <param name="iOutputLength">Length of output. </param>
		/// <param name="iTimeout">Time-out of output. </param>
		/// <returns> Length of actual outputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		protected virtual int CommonPortWrite(byte[] abyData, int iOffset, int iOutputLength, int iTimeout)
		{
			if (abyData == null)
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			// A zero-length write is rejected; a timeout of 0 is accepted.
			if (iOffset < 0 || iOutputLength <= 0 || iTimeout < 0)
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			// Checks that the range fits in the buffer. Example: Length 10, offset 8, length 3
			// gives 11 > 10, which is rejected. A very large sum can overflow to a negative number
			// and pass this check.
			if (abyData.Length < (iOffset + iOutputLength))
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			
			int iRet = 0;
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				bool bIsChangeTimeout = false;
				
				// The port keeps the default timeouts, so a write that asks for a different
				// timeout changes it for this one call only.
				if (iTimeout != m_iOutputTimeout)
				{
					SetCommunicationTimeout(iTimeout, m_iInputTimeout);
					bIsChangeTimeout = true;
				}
				
				try
				{
					iRet = PortWriteImpl(abyData, iOffset, iOutputLength);
				}
				finally
				{
					// The finally block restores the default timeouts even when the write throws.
					// A failure while restoring is ignored so that the write's own result or
					// exception is the one that reaches the caller.
					if (bIsChangeTimeout)
					{
						try
						{
							SetCommunicationTimeout(m_iOutputTimeout, m_iInputTimeout);
						}
						catch (CommControlException e)
						{
						}
					}
				} //  not catched
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
			
			return iRet;
		}
		
		/// <summary> This method is parallel processing.
		///  Checks the argument, so blocks exclusive control and calls an abstract method "PortReadImpl". </summary>
		/// <param name="abyDataBuffer"> Array of inputting data. </param>
		/// <param name="iLength"> Length of input. </param>
		/// <param name="iTimeout"> Time-out of input. </param>
		/// <returns> Length of actual inputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		public override int PortRead(byte[] abyDataBuffer, int iLength, int iTimeout)
		{
			CheckOpenPort();
			
			return CommonPortRead(abyDataBuffer, iLength, iTimeout);
		}
		
		/// <summary> This method is parallel processing.
		///  Checks the argument, so blocks exclusive control and calls an abstract method "PortReadImpl". </summary>
		/// <param name="abyDataBuffer"> Array of inputting data. </param>
		/// <param name="iLength"> Length of input. </param>
		/// <returns> Length of actual inputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		public override int PortRead(byte[] abyDataBuffer, int iLength)
		{
			CheckOpenPort();
			
			return CommonPortRead(abyDataBuffer, iLength, m_iInputTimeout);
		}
		
		/// <summary> If the timeout is changed, this subroutine sets the timeout after returning data. </summary>
		/// <param name="abyDataBuffer"> Array of inputting data. </param>
		/// <param name="iLength"> Length of input. </param>
		/// <param name="iTimeout"> Time-out of input. </param>
		/// <returns> Length of actual inputting data. </returns>
		/// <throws>  CommControlException Output data failed. </throws>
		protected virtual int CommonPortRead(byte[] abyDataBuffer, int iLength, int iTimeout)
		{
			// Rejects a null buffer, a zero length and a negative length before the lock is taken.
			if (abyDataBuffer == null || iLength <= 0)
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			if (abyDataBuffer.Length < iLength)
			{
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
			}
			
			int iRet = 0;
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				bool bIsChangeTimeout = false;
				
				// Only the input timeout is changed; the output timeout stays at its default.
				if (iTimeout != m_iInputTimeout)
				{
					SetCommunicationTimeout(m_iOutputTimeout, iTimeout);
					bIsChangeTimeout = true;
				}
				
				try
				{
					iRet = PortReadImpl(abyDataBuffer, iLength);
				}
				finally
				{
					if (bIsChangeTimeout)
					{
						try
						{
							SetCommunicationTimeout(m_iOutputTimeout, m_iInputTimeout);
						}
						catch (CommControlException e)
						{
						}
					}
				} //  not catched
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
			
			return iRet;
		}
		
		/// <summary> Move the implemented class. </summary>
		/// <param name="iClear"> Type of clear. </param>
		/// <throws>  CommControlException Port clearing error. </throws>
		public override void  PortClear(int iClear)
		{
			CheckOpenPort();
		}
		
		/// <summary> Move the implemented class.
		/// Checks the argument, so if an argument is null, this method throws an exception. </summary>
		/// <param name="cis"> Control structure. </param>
		///<throws> CommControlException input argument isn't null  </throws>
		public override void  PortIoControl(CommonIOStruct cis)
		{
			CheckOpenPort();
			
			if (cis == null)
				ThrowCommException(ERROR_TYPE.INVALID_DATA);
		}
		
		/// <summary> This method is parallel processing.
		///  When a method called the concrete method "Impl", this method blocks the method call with an exclusive control. </summary>
		/// <returns> Power off status. </returns>
		/// <throws>  CommControlException Error occurred while power checking process. </throws>
		public override int CheckPowerStatus()
		{
			CheckOpenPort();
			
			// A local object used only as a timed sleep through Monitor.Wait; nothing else can
			// pulse it, so every wait runs until its full timeout.
			System.Object objLock = new System.Object();
			int iRetStatus = -1;
			bool bCheckDown = false;
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds. Example:
				// 2,500,000 ticks is 250 ms.
				long startTime = DateTime.Now.Ticks;
				long elapsedTime;
				
				iRetStatus = CheckPowerStatusImpl();
				
				elapsedTime = (DateTime.Now.Ticks - startTime) / 10000; //返却判定までに掛かった時間(ms)
				
				if (iRetStatus == CommConfig.PRINTER_POWER_STATUS_DOWN)
				{
					bCheckDown = true;
				}
				
				// UP and -1 return at once without retries; every other result, DOWN or
				// initializing included, goes into the retry loop.
				if (iRetStatus == CommConfig.PRINTER_POWER_STATUS_UP || iRetStatus == -1)
				{
					// Store last bit.
					m_iCurrentPowerState = iRetStatus;
					
					return iRetStatus;
				}
				
				// General error or device not found.
				
				// retry few times..
				for (int i = 0; i < m_iOfflineCount; i++)
				{
					// Queuing offline timeout wait
					try
					{
						System.Threading.Monitor.Enter(objLock);
						try
						{
							// If the printer was already known to be DOWN, the wait matches the
							// time the last check took instead of the fixed interval, so repeated
							// polling of a dead printer scales with how slow the port is.
							if (m_iCurrentPowerState == CommConfig.PRINTER_POWER_STATUS_DOWN && iRetStatus == CommConfig.PRINTER_POWER_STATUS_DOWN)
							{
								// Wait time adding elapse time of check power by port. 
								System.Threading.Monitor.Wait(objLock, (int) (elapsedTime));
							}
							else
							{
								System.Threading.Monitor.Wait(objLock, m_iOfflineRetryIntervalTime);
							}
						}
						finally
						{
							System.Threading.Monitor.Exit(objLock);
						}
					}
					catch
					{
					}
					
					//Check Power Status
					startTime = DateTime.Now.Ticks;
					
					iRetStatus = CheckPowerStatusImpl();
					
					elapsedTime = (DateTime.Now.Ticks - startTime) / 10000; //返却判定までに掛かった時間(ms)
					
					if (iRetStatus == CommConfig.PRINTER_POWER_STATUS_DOWN)
					{
						bCheckDown = true;
					}
					// Any UP result ends the retries and clears the DOWN flag. Any other result
					// runs the loop until it reaches m_iOfflineCount.
					if (iRetStatus == CommConfig.PRINTER_POWER_STATUS_UP)
					{
						bCheckDown = false;
						break;
					}
				} // else occur DOWN again
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
			
			// DOWN is reported only on a change from a state that was not DOWN. If the printer was
			// already DOWN, the last raw result is stored and returned instead.
			if (bCheckDown && m_iCurrentPowerState != CommConfig.PRINTER_POWER_STATUS_DOWN)
			{
				m_iCurrentPowerState = CommConfig.PRINTER_POWER_STATUS_DOWN;
				
				iRetStatus = m_iCurrentPowerState;
			}
			else
			{
				// keep unknown time..
				m_iCurrentPowerState = iRetStatus;
			}
			
			return iRetStatus;
		}
		
		/// <summary> This method is parallel processing.
		/// When a method called the concrete method "Impl", this method blocks the method call with an exclusive control.
		/// </summary>
		/// <returns> Port status. </returns>
		/// <throws>  CommControlException Error occurred while port checking process. </throws>
		public override int CheckPortStatus()
		{
			CheckOpenPort();
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				return CheckPortStatusImpl();
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
		}
		
		/// <summary> This method is parallel processing.
		/// When a method called the concrete method "Impl", this method blocks the method call with an exclusive control. </summary>
		/// <param name="iFlow"> Flow. </param>
		/// <throws>  CommControlException Error occurred while setting flow process. </throws>
		public override void  SetFlowType(int iFlow)
		{
			CheckOpenPort();
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				SetFlowTypeImpl(iFlow);
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
		}
		
		/// <summary> This method is parallel processing.
		/// When a method called the concrete method "Impl", this method blocks the method call with an exclusive control. </summary>
		/// <returns> Flow. </returns>
		/// <throws>  CommControlException Error occurred while getting flow process. </throws>
		public override int GetFlowType()
		{
			CheckOpenPort();
			
			System.Threading.Monitor.Enter(m_objSyncObject);
			try
			{
				return GetFlowTypeImpl();
			}
			finally
			{
				System.Threading.Monitor.Exit(m_objSyncObject);
			}
		}
		
		/// <summary> Initialize check is doing and Call concrete method. </summary>
		/// <returns> Capable power off status. </returns>
		/// <throws>  CommControlException Error occurred while processing. </throws>
		public override int GetCapPowerStatus()
		{
			// Needs only Init, not an open port, because the answer comes from the class and not
			// from the device.
			CheckInitialize();
			return GetCapPowerStatusImpl();
		}
		
		/// <summary> Call concrete method. </summary>
		/// <returns> Flow control. </returns>
		public override int GetFlowControl()
		{
			CheckInitialize();
			return GetFlowControlImpl();
		}
	}
}
