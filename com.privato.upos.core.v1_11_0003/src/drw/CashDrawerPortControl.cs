using System;
using System.Reflection;
using com.privato.pos.comm;
using com.privato.upos.pntr;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using Microsoft.PointOfService;

namespace com.privato.upos.drw
{
	/// <summary> The port controller for CashDrawer.
	/// 
	/// </summary>
	public class CashDrawerPortControl
	{
		/// <summary> The value indicates output buffer size.
		/// 
		/// </summary>
		protected int m_iXmlOutputBufferSize = 10;
		
		/// <summary> The object of BasePortControl.
		/// 
		/// </summary>
		protected BasePortControl m_objPort;
		
		/// <summary> The flag that shows the port is opened or not.
		/// 
		/// </summary>
		protected bool m_bPortOpen;
		
		/// <summary> The flag indicates XON/XOFF setting.
		/// 
		/// </summary>
		protected int m_iFlowType;
		
		/// <summary> The object of BaseUPOSExceptionCreator.
		/// 
		/// </summary>
		protected BaseUPOSExceptionCreator m_objExceptionCreator;
		
		/// <summary> The object of event source.
		/// 
		/// </summary>
		protected object m_objEventSource;
		
		/// <summary> The object of CashDrawerEventCallback
		/// 
		/// </summary>
		protected CashDrawerEventCallback m_objEventCallback;
		
		/// <summary> The object of CashDrawerProperties
		/// 
		/// </summary>
		protected CashDrawerProperties m_objProperties;
		
		/// <summary> The object of CashDrawerSettingsStruct.
		/// 
		/// </summary>
		protected CashDrawerSettingsStruct m_objDrawerSettings;
		
		/// <summary> The object of PortInitStruct.
		/// 
		/// </summary>
		protected PortInitStruct m_objPortInitStruct;
		
		/// <summary> The object of BasePrinterInitialization.
		/// 
		/// </summary>
		protected BasePrinterInitialization m_objPrinterInit;
		
		/// <summary> The object of BasePrinterResponseAnalyzer.
		/// 
		/// </summary>
		protected BasePrinterResponseAnalyzer m_objPrinterResponse;
		
		/// <summary> The object of BaseConfirmState.
		/// 
		/// </summary>
		protected BaseConfirmState m_objConfirmState;
		
		/// <summary> The value indicates the printer's function.
		/// 
		/// </summary>
		protected int m_iPrnterOtherFunction;
		
		/// <summary> The value indicates "ResetCounter".
		/// 
		/// </summary>
		protected int m_iResetCounter;
		
		/// <summary> The volatile flag which shows whether power off received.
		/// 
		/// </summary>
		protected volatile bool m_bPowerOffReceived;
		
		/// <summary> Indicates whether there exists a function of Online command execute in UPOS v1.11004.
		/// 
		/// </summary>
		internal protected bool m_bOfflineCommandExecuteSetting;
		
		/// <summary> Indicates whether there exists a function of Online command execute.
		/// 
		/// </summary>
		internal protected bool m_bOfflineCommandExecute;
		
		/// <summary> The flag which shows the printer is initialized or not.
		/// 
		/// </summary>
		protected bool m_bInitialized;
		
		/// <summary> The flag which shows in DeviceEnabled event.
		/// 
		/// </summary>
		protected bool m_bDuringDeviceEnabled;
		
		/// <summary> The flag which shows a printer instance is created or not.
		/// 
		/// </summary>
		protected bool m_bPrinterInstanceCreated;
		
		/// <summary> Initialize
		/// 
		/// </summary>
		/// <param name="objEntry">the UPOSEntory object.
		/// </param>
		/// <param name="objEventSource">the event source object.
		/// </param>
		/// <param name="objDrawerSettings">the openned drawer port information.
		/// </param>
		/// <param name="cb">the CashDrawerEventCallback.
		/// </param>
		/// <exception cref="PosControlException">when fail to initialize. </exception>
		/// <exception cref="IllegalParameterException">when the parameter is illegal. </exception>
		public virtual void InitializeInstance(UPOSEntry objEntry, System.Object objEventSource, CashDrawerProperties objProperties, CashDrawerSettingsStruct objDrawerSettings, CashDrawerEventCallback cb)
		{
			//Validate params
			if ((System.Object) this.m_objPort != null)
			{
				// A second call is refused because the port object is already bound;
				// FinalizeInstance must clear it before the instance can be reused.
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}
			if (objEventSource == null)
			{
				throw new IllegalParameterException(1004, "objEventSource");
			}
			if (objProperties == null)
			{
				throw new IllegalParameterException(1004, "objProperties");
			}
			if ((System.Object) objDrawerSettings == null)
			{
				throw new IllegalParameterException(1004, "objDrawerSettingInfo");
			}
			if (cb == null)
			{
				throw new IllegalParameterException(1004, "db");
			}
			
			// Arguments are stored only after every null check passes, so a rejected call leaves
			// the previous fields untouched.
			this.m_objEventSource = objEventSource;
			this.m_objProperties = objProperties;
			this.m_objDrawerSettings = objDrawerSettings;
			this.m_objEventCallback = cb;
			
			try
			{
				this.m_objPortInitStruct = CommHelper.GetIoStruct(objEntry, this.m_objDrawerSettings.GetPrinterName());
			}
			catch (System.Exception ex)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, ex);
			}
			
			this.m_objPort = PortControlFactory.CreateInstance(this.m_objPortInitStruct);

			if ((System.Object) this.m_objPort == null)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
			}
			
			// The exception creator is built before any port call, because every later
			// CommControlException is converted through it.
			CreateUPOSExceptionCreator();
			// Port power-status capability maps straight to CapPowerReporting; any value other
			// than 1 or 2 is reported as 0.
			switch (this.m_objPort.GetCapPowerStatus())
			{
				
				case 2:  this.m_objProperties.SetCapPowerReporting(2);
					break;
				
				case 1:  this.m_objProperties.SetCapPowerReporting(1);
					break;
				
				default:  this.m_objProperties.SetCapPowerReporting(0);
					break;
				
			}
			
			this.m_iFlowType = CommHelper.GetFlowType(this.m_objPortInitStruct);
			// This replaces the default of 10 with the size read from the port configuration.
			this.m_iXmlOutputBufferSize = this.m_objPortInitStruct.GetOutputBufferSize();
		}
		
		/// <summary> Finalize
		/// 
		/// </summary>
		/// <exception cref="PosControlException">when fail to finalize. </exception>
		public virtual void FinalizeInstance()
		{
			if ((System.Object) this.m_objPort == null)
			{
				return ;
			}
			// The port is closed only while marked open, because ClosePort throws through
			// CheckPortOpen otherwise.
			if (this.m_bPortOpen)
			{
				ClosePort();
			}
			DestroyPrinterInstance();
			// The factory instance is released before the fields are cleared, since the key comes
			// from m_objPortInitStruct, which is kept.
			PortControlFactory.DeleteInstance(this.m_objPortInitStruct);
			this.m_objPort = null;
			this.m_objEventSource = null;
			this.m_objProperties = null;
			this.m_objEventCallback = null;
			DeleteUPOSExceptionCreator();
		}
		
		/// <summary> Port open processing
		/// 
		/// </summary>
		/// <exception cref="PosControlException">when fail to port open process. </exception>
		public virtual void  OpenPort()
		{
			if ((System.Object) this.m_objPort == null)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}
			
			try
			{
				this.m_objPort.OpenPort();
				this.m_bPortOpen = true;
			}
			catch (CommControlException ex)
			{
				throw this.m_objExceptionCreator.CreatePosControlException(ex);
			}

			// SetPrinterCapStruct[vTMU ][0001]
			try
			{
				// The printer objects must already exist here; any failure while copying the
				// capability structure is ignored.
				this.m_objConfirmState.SetPrinterCapStruct(this.m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch
			{
			}
			
			// set StateAnalyzer
			this.m_objPrinterResponse.SetStateAnalyze(this.m_objConfirmState);
		}
		
		/// <summary> Port open processing
		/// 
		/// </summary>
		/// <exception cref="PosControlException">when fail to port open process. </exception>
		public virtual void OpenPortWithoutInitialize(UPOSEntry objEntry)
		{
			String uposVersion = CommonProperties.GetUposVersion();
			
			// Unable to Open Port when Port is Open
			if ((System.Object) this.m_objPort == null)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}

			// With a version setting of "true" a second open is refused; with "false" an already
			// open port is reused without reopening.
			if ((uposVersion.Equals("true") && m_bPortOpen))
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}

			if ((System.Object) objEntry == null)
			{
				throw new IllegalParameterException(1004, "objEntry");
			}
			
			try
			{
				if (uposVersion.Equals("false"))
				{
					if (!m_bPortOpen)
					{
						this.m_objPort.OpenPort();
					}
				}
                else if (uposVersion.Equals("true"))
				{
					this.m_objPort.OpenPort();
				}
			}
			catch (CommControlException ex)
			{
				throw this.m_objExceptionCreator.CreatePosControlException(ex);
			}
			
			//Get Offline control(Initialize processing prohibition)
			try
			{
				// Both offline settings are optional entries; a missing or unreadable entry leaves
				// the previous value in place.
				this.m_bOfflineCommandExecuteSetting = objEntry.GetBooleanValue("OfflineExecutionDevice");
			}
			catch (System.Exception)
			{
			}
			
			//Get Offline control(Device setting)
			try
			{
				this.m_bOfflineCommandExecute = objEntry.GetBooleanValue("OfflineExecutionInitializeSetting");
			}
			catch (System.Exception)
			{
			}
			
			//1.10
            if (uposVersion.Equals("false"))
			{
				// Marks that DeviceEnabled is in progress, so NotifyInitComplete fires one status
				// event when initialisation finishes.
				this.m_bDuringDeviceEnabled = true;
			}
			
			try
			{
				if (!this.m_bPrinterInstanceCreated)
				{
					CreatePrinterInstance(objEntry);
				}
			}
			catch (PosControlException ex)
			{
				// On failure the printer objects are torn down and the port closed again, so a
				// failed open leaves nothing held open.
				DestroyPrinterInstance();
				
				try
				{
					this.m_objPort.ClosePort();
				}
				catch (CommControlException)
				{
				}
				
				throw ex;
			}
			
			// The flag is set only after every step succeeds, so a failed open keeps the port
			// marked closed.
			this.m_bPortOpen = true;
		}
		
		/// <summary> Port open processing
		/// 
		/// </summary>
		/// <exception cref="PosControlException">when fail to port open process. </exception>
		public virtual void  OpenPort(UPOSEntry objEntry)
		{
            String uposVersion = CommonProperties.GetUposVersion();
			
			// Unable to Open Port when Port is Open
			if ((System.Object) this.m_objPort == null)
			{
                throw new PosControlException("Function is not supported.", ErrorCode.Illegal);

			}
			
			if(uposVersion == "true" && m_bPortOpen)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}
			
			if ((System.Object) objEntry == null)
			{
				throw new IllegalParameterException(1004, "objEntry");
			}
			
			try
			{
                if (uposVersion == "false")
                {
                    if (!m_bPortOpen)
                    {
                        this.m_objPort.OpenPort();
                    }
                }
                else if (uposVersion == "true")
				{
					this.m_objPort.OpenPort();
				}
			}
			catch (CommControlException ex)
			{
				throw this.m_objExceptionCreator.CreatePosControlException(ex);
			}
			
			//Get Offline control(Initialize processing prohibition)
			try
			{
				this.m_bOfflineCommandExecuteSetting = objEntry.GetBooleanValue("OfflineExecutionDevice");
			}
			catch (System.Exception)
			{
			}
			
			//Get Offline control(Device setting)
			try
			{
				this.m_bOfflineCommandExecute = objEntry.GetBooleanValue("OfflineExecutionInitializeSetting");
			}
			catch (System.Exception)
			{
			}
			
			//1.10
            if (uposVersion == "false")
			{
				this.m_bDuringDeviceEnabled = true;
			}
			
			try
			{
				if (!this.m_bPrinterInstanceCreated)
				{
					CreatePrinterInstance(objEntry);
				}
				
				// Unlike OpenPortWithoutInitialize, this also starts printer initialisation, and a
				// failure there rolls back the port too.
				InitializePrinterInstance();
			}
			catch (PosControlException ex)
			{
				DestroyPrinterInstance();
				
				try
				{
					this.m_objPort.ClosePort();
				}
				catch
				{
				}
				
				throw ex;
			}
			
			this.m_bPortOpen = true;
		}
		
		/// <summary> Port close processing
		/// 
		/// </summary>
		/// <param name="bClosePort">Flag that shows whether port is closed.
		/// </param>
		/// <exception cref="PosControlException">when fail to port close process. </exception>
		public virtual void  ClosePort(bool bClosePort)
		{
			CheckPortOpen();
			// deleting printer library instance [vTMU ][0002]
			DestroyPrinterInstance();
			
			try
			{
				if (bClosePort)
				{
					this.m_objPort.ClosePort();
					this.m_bPortOpen = false;
				}
			}
			catch
			{
			}


			// Initialisation must be repeated on the next enable, whether or not the port was
			// closed.
			this.m_bInitialized = false;
		}
		
		/// <summary> Port close processing
		/// 
		/// </summary>
		/// <param name="None">
		/// </param>
		/// <exception cref="PosControlException">when fail to port close process. </exception>
		public virtual void  ClosePort()
		{
            String uposVersion = CommonProperties.GetUposVersion();
            // With "false" the printer objects survive the close; with "true" they are destroyed
            // first.
            if (uposVersion == "false")
			{
				CheckPortOpen();

				try
				{
					this.m_objPort.ClosePort();
					this.m_bPortOpen = false;
				}
				catch
				{
				}
			}
            else if (uposVersion == "true")
			{
				CheckPortOpen();
				// deleting printer library instance [vTMU ][0002]
				DestroyPrinterInstance();
				
				try
				{
					this.m_objPort.ClosePort();
				}
				catch
				{
					
				}
				
				// Here the flag is cleared even when closing the port failed; the "false" branch
				// clears it only on success.
				this.m_bPortOpen = false;
			}
		}
		
		/// <summary> Transmit Data
		/// 
		/// </summary>
		/// <param name="abyData">Sended data
		/// </param>
		/// <param name="bForceSend">Flag that show whether data is forced to send.
		/// </param>
		/// <exception cref="PosControlException">when fail to transmit. </exception>
		public virtual void  WritePort(byte[] abyData, bool bForceSend)
		{
			String uposVersion = CommonProperties.GetUposVersion();
			
			CheckPortOpen();
			if (uposVersion == "false")
			{
				CheckInitialized();
			}
			
			if (abyData == null || abyData.Length == 0)
			{
				throw new IllegalParameterException(1004, "abyData");
			}
			
			// Printer state is checked before writing; a non-null result means writing is allowed
			// despite a reported condition.
			PosControlException objExceptionPreWrite = CheckOutputToPtinter();
			try
			{
				// 1.11001 USB change [vTMU ][0001]
				if (objExceptionPreWrite != null)
				{
					if (objExceptionPreWrite.ErrorCodeExtended == 5002)
					{
						// For port type 1 with extended code 5002, the first write is skipped and
						// the error path is entered at once.
						if (m_objPortInitStruct.GetPortType() == 1)
						{
							throw new CommControlException(13);
						}
					}
				}
				
				this.m_objPort.WritePort(abyData, abyData.Length, this.m_iXmlOutputBufferSize, 0, this.m_iFlowType, - 1, this);
			}
			catch (CommControlException e)
			{
				// Error code 12 is converted and rethrown directly, without the state recheck or
				// the forced retry below.
				if (e.GetErrorCode() == 12)
				{
					throw this.m_objExceptionCreator.CreatePosControlException(e);
				}
				
				// This throws while a reset-triggered initialisation is still running, so no retry
				// is attempted mid-initialisation.
				CheckPrinterInitialize();
				// throws PosControlException in following case.
				// BaseConfirmState.ConfirmCondition() detects a status error on local machine.
				objExceptionPreWrite = CheckOutputToPtinter();
				
				if (objExceptionPreWrite == null)
				{
					objExceptionPreWrite = new PosControlException("The device is offline.", ErrorCode.Offline, e);
				}
				
				// Without bForceSend the write fails with the state error, or with Offline if no
				// state error was found.
				if (!bForceSend)
				{
					throw objExceptionPreWrite;
				}
				
				try
				{
					// The forced retry uses a different overload with buffer size 0 and an
					// argument of 100.
					this.m_objPort.WritePort(abyData, abyData.Length, 0, 100, this);
				}
				catch (CommControlException ex)
				{
					throw this.m_objExceptionCreator.CreatePosControlException(ex);
				}
			}
		}
		/// <summary> Check port open
		/// 
		/// </summary>
		/// <param name="None">
		/// </param>
		/// <exception cref="PosControlException">when port has not been opened. </exception>
		protected virtual void  CheckPortOpen()
		{
			if (!this.m_bPortOpen)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}
		}
		
		/// <summary> Create CashDrawerException Creator.
		/// 
		/// </summary>
		/// <param name="None">
		/// </param>
		/// <exception cref="PosControlException">when Creation of instance causes error. </exception>
		protected virtual void  CreateUPOSExceptionCreator()
		{
			try
			{
				System.String strExceptionClassName = this.m_objDrawerSettings.GetExceptionClassName();
                
                // The class name comes from the drawer settings, and any lookup or constructor
                // failure becomes NoService; a missing type yields null here and fails on the next
                // line.
                Type exceptionType = Type.GetType(strExceptionClassName);
                ConstructorInfo constructor = exceptionType.GetConstructor(System.Type.EmptyTypes);
				
				this.m_objExceptionCreator = (BaseUPOSExceptionCreator) constructor.Invoke((System.Object[]) (null));
			}
			catch (UnauthorizedAccessException e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
			catch (System.Exception e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
		}
		
		/// <summary> Delete CashDrawerException Creator.
		/// 
		/// </summary>
		/// <param name="None">
		/// </param>
		/// <exception cref="PosControlException">None. </exception>
		protected virtual void  DeleteUPOSExceptionCreator()
		{
			this.m_objExceptionCreator = null;
		}
		
		/// <summary>
		/// Called by the printer initialisation listener when initialisation completes.
		/// </summary>
		private void NotifyInitComplete(PrinterInitializeEvent e)
		{
			String uposVersion = CommonProperties.GetUposVersion();
			
			if (uposVersion == "false")
			{
				this.m_iPrnterOtherFunction = this.m_objPrinterInit.GetOtherFunction();
				this.m_bInitialized = true;
				
				// change to recover event to the device enabled [vTMU ][0004]
				if (this.m_bDuringDeviceEnabled)
				{
					FireStatusUpdateEvent();
					this.m_bDuringDeviceEnabled = false;
				}
			}
			
			//Update Whether to execute offline control.
			this.m_bOfflineCommandExecute = this.m_objPrinterInit.GetPrinterStateCapStruct().GetOfflineCommandExecuteFunction();
			
			// Tells the state checker that initialisation for this reset count is done, which ends
			// the initialising state.
			this.m_objConfirmState.EndInitialize(e.GetResetCount());
		}
		
		private void NotifyPrinterResponse(PrinterResponseEvent e)
		{

			String uposVersion = CommonProperties.GetUposVersion();
			
			// Type 8 carries reset-counter responses and type 1 carries drawer status; both are
			// handled only for object type 0x40000000.
			if (e.GetResponseType() == 8)
			{
				if (e.GetResponseObjectType() != 0x40000000)
				{
					return ;
				}
				// Only check if response is Auto Status (EPOS Res always 0) 
				if (e.GetResponseInt() == 1)
				{
					this.m_iResetCounter = e.GetResetCounter();
					// A non-zero reset counter means the printer was reset, so it is reinitialised
					// and writes are blocked until it finishes.
					if (this.m_iResetCounter != 0)
					{
						this.m_bPowerOffReceived = true;
						this.m_objPrinterInit.InitializeDevice(this.m_iResetCounter);
						// A progress value of 2 means initialisation has already completed for
						// this counter, so no restart is recorded.
						if (this.m_objPrinterInit.CheckInitializeProgress(this.m_iResetCounter) != 2)
						{
							if (uposVersion == "false")
							{
								this.m_bInitialized = false;
							}
							this.m_objConfirmState.StartInitialize(this.m_iResetCounter);
							return ;
						}
					}
				}
			}
			else if (e.GetResponseType() == 1)
			{
				if (e.GetResponseObjectType() != 0x40000000)
				{
					return ;
				}
				FireDrawerEvent(e.GetResponseInt(), false);
			}
		}
		
		private void  UpdateState(StateEvent objEvent)
		{
			// compare state
			if (objEvent.GetEventType() != 1)
			{
				return ;
			}
			
			int state = objEvent.GetState();
			// Only the four power states are forwarded; any other state value is dropped.
			if (state != (int) PowerState.Online && state != (int) PowerState.Offline && state != (int) PowerState.Off && state != (int) PowerState.OffOffline)
			{
				return ;
			}
			else
			{
				// save power off
				if (state == (int) PowerState.Off)
				{
					this.m_bPowerOffReceived = true;
				}
			}
			// fire the StatusUpdateEvent
			StatusUpdateEventArgs e = new StatusUpdateEventArgs(state);
			
			this.m_objEventCallback.FireCashDrawerStatusUpdate(e);
		}

        public virtual void FireStatusUpdateEvent()
        {
            try
            {
                CheckPortOpen();
            }
            catch
            {
                //port is not open: return
                return;
            }

            //Comfirm the state of printer
            this.m_objConfirmState.NotifyStatusUpdate(new UpdateState(UpdateState));
			
			int iStatus = this.m_objPrinterInit.GetLastASB();

            FireDrawerEvent(iStatus, true);
        }
		
		protected virtual void FireDrawerEvent(int iStatus, bool bForceFireEvent)
		{
            // The lock serialises drawer events, which arrive both from the response listener and
            // from FireStatusUpdateEvent.
            lock (this)
            {
                int iTempStatus = iStatus;
                int iDrawerNow = 0x04000000;
                if (m_objDrawerSettings.GetOpenPulseLevel() == 0)
                {
                    // An open pulse level of 0 means an active-low signal, so the bits are
                    // inverted before testing.
                    iTempStatus = ~ iStatus;
                }

                if (this.m_objProperties.GetCapStatusMultiDrawerDetect() && this.m_objDrawerSettings.GetPinNumber() == 1)
                {
                    // Pin 1 uses the 0x40 bit only when multi-drawer detection is supported;
                    // otherwise the 0x04000000 bit is used.
                    iDrawerNow = 0x40;
                }
                bool bDrawerNow = false;
                if ((iTempStatus & iDrawerNow) == iDrawerNow)
                {
                    bDrawerNow = true;
                }
			
                int state = 0;
                if (bDrawerNow)
                {
                    // A set bit reports state 1, and a clear bit reports 0.
                    state = 1;
                }
			
                StatusUpdateEventArgs e = new StatusUpdateEventArgs(state);
			
                this.m_objEventCallback.FireCashDrawerStatusUpdate(e);
            }
            return;
		}
		
		protected virtual void InitializePrinterInstance()
		{
			String uposVersion = CommonProperties.GetUposVersion();
			
			// SetPrinterCapStruct[vTMU ][0001]
			try
			{
				this.m_objConfirmState.SetPrinterCapStruct(this.m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch
			{
			}
			
			// set StateAnalyzer
			this.m_objPrinterResponse.SetStateAnalyze(this.m_objConfirmState);
			
			// One time of the printer function extent brute force
			this.m_iPrnterOtherFunction = this.m_objPrinterInit.GetOtherFunction();

			// Set the memory switch setting value in UPOS xml to Printer 
			this.m_objPrinterInit.SetInitializeThreadTime(m_objDrawerSettings.GetInitThreadTime());
			this.m_objPrinterInit.SetInitializeTimeout(m_objDrawerSettings.GetInitResponseTimeout());
			this.m_objPrinterInit.CheckDetailInformation(m_objDrawerSettings.GetSupportStatistics());
			this.m_objPrinterInit.SetDeviceSetting(7, m_objDrawerSettings.GetMemorySwitch());

			try
			{
                if (uposVersion == "false")
                {
                    if (!m_bInitialized)
                    {
                        int iResetCount = m_objPrinterInit.GetResetCounter();
                        // The next reset count is one above the current counter, for example 3
                        // becomes 4, and it identifies this initialisation run.
                        iResetCount++;
						
                        if (m_objPrinterInit.CheckInitializeProgress(iResetCount) != 2)
                        {
                            m_objConfirmState.StartInitialize(iResetCount);
                        }
						
                        // Listeners are added before InitializeDevice so that the completion
                        // notification is not missed.
                        this.m_objPrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
                        this.m_objPrinterInit.AddPrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
						
                        this.m_objPrinterResponse.SetPowerCounter(iResetCount);
                        this.m_objPrinterInit.InitializeDevice(iResetCount);
                    }
                    else
                    {
                        FireStatusUpdateEvent();
                    }
                }
                else if (uposVersion == "true")
				{
					this.m_objPrinterInit.InitializeDevice();
					//Update Whether to execute offline control.
					this.m_bOfflineCommandExecute = this.m_objPrinterInit.GetPrinterStateCapStruct().GetOfflineCommandExecuteFunction();
					
					this.m_objPrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
					this.m_objPrinterInit.AddPrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
				}
			}
			catch (PosControlException exception)
			{
				try
				{
					// ConfirmCondition(-1) checks for a device error; error code -2 falls through
					// to the ASB detail check below.
					this.m_objConfirmState.ConfirmCondition(- 1);
				}
				// confirm the device is in error or not
				catch (IllegalParameterException e)
				{
					throw new PosControlException(e.Message, (ErrorCode) (- 1), e);
				}
				catch (PrinterStateException e)
				{
					if (e.GetErrorCode() != - 2)
					{
						throw this.m_objExceptionCreator.CreatePosControlException(e, 8, false);
					}
				}
				
				// Confirm factor generated in process of DeviceEnable
				int iASB = this.m_objPrinterInit.GetLastASB();
				int iInkASB = this.m_objPrinterInit.GetLastInkASB();
				// Int32.MinValue means no ASB has been received yet, so the detail check is
				// skipped.
				if (iASB != System.Int32.MinValue)
				{
					try
					{
						this.m_objConfirmState.CheckDetailsOfASB(iASB, iInkASB);
					}
					catch (PrinterStateException e)
					{
						throw this.m_objExceptionCreator.CreatePosControlException(e, 8, false);
					}
				}
				
				// If no specific state error was found, the original initialisation failure is
				// rethrown.
				throw exception;
			}
			
			// SetPrinterCapStruct[vTMU ][0001]
			try
			{
				this.m_objConfirmState.SetPrinterCapStruct(this.m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch
			{
			}
			
			try
			{
				this.m_objConfirmState.AddStateListener(new UpdateState(UpdateState), 1, false);
			}
			catch
			{
			}
		}
		
		internal virtual void CreatePrinterInstance(UPOSEntry objEntry)
		{
			// The flag is set before creation, and DestroyPrinterInstance clears it again if any
			// factory returns null.
			this.m_bPrinterInstanceCreated = true;
			this.m_objConfirmState = PrinterStateFactory.CreateInstance(objEntry, this.m_objDrawerSettings.GetPrinterName());
			this.m_objPrinterInit = PrinterInitializeFactory.CreateInstance(this.m_objPort, this.m_objDrawerSettings.GetPrinterInitClassName(), this.m_objDrawerSettings.GetPrinterInitAssemName());
			this.m_objPrinterResponse = ResponseAnalyzerFactory.CreateInstance(this.m_objPort, this.m_objDrawerSettings.GetPrinterAnalyzerClassName(), this.m_objDrawerSettings.GetPrinterAnalyzerAssemName());
			
			if (this.m_objConfirmState == null)
			{
				DestroyPrinterInstance();
				throw new PosControlException("BaseConfirmStateCould not create an instance.", ErrorCode.Failure);
			}
			if (this.m_objPrinterInit == null)
			{
				DestroyPrinterInstance();
				throw new PosControlException("BasePrinterInitializationCould not create an instance.", ErrorCode.Extended);
			}
			if (this.m_objPrinterResponse == null)
			{
				DestroyPrinterInstance();
				throw new PosControlException("BasePrinterResponseAnalyzerCould not create an instance.", ErrorCode.Extended);
			}
		}
		
		internal virtual void DestroyPrinterInstance()
		{
			this.m_bPrinterInstanceCreated = false;
			// destroy instance
			if (this.m_objPrinterResponse != null)
			{
				// Listener removal relies on delegate equality for the same target and method, so
				// a new delegate matches the one that was added.
				this.m_objPrinterResponse.RemovePrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse));
				ResponseAnalyzerFactory.DeleteInstance(this.m_objPort);
				this.m_objPrinterResponse = null;
			}
			
			if (this.m_objPrinterInit != null)
			{
				this.m_objPrinterInit.RemovePrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
				PrinterInitializeFactory.DeleteInstance(this.m_objPort);
				this.m_objPrinterInit = null;
			}

			if (this.m_objConfirmState != null)
			{
				try
				{
                    this.m_objConfirmState.RemoveStateListener(new UpdateState(UpdateState));
				}
				catch
				{
				}
				
				PrinterStateFactory.DeleteInstance(this.m_objConfirmState);
				this.m_objConfirmState = null;
			}
			// powerOff destroy instance
			this.m_iResetCounter = 0;
			
		}
		
		/// <param name="None">
		/// </param>
		/// <exception cref="PosControlException">None. </exception>
		public virtual PosControlException CheckOutputToPtinter()
		{
			PosControlException objExceptionPreWrite = null;
			
			try
			{
				this.m_objConfirmState.ConfirmCondition(8);
			}
			catch (IllegalParameterException e)
			{
				throw new PosControlException(e.Message, (ErrorCode) (- 1), - 1, e);
			}
			catch (PrinterStateException e)
			{
				PrinterStateException exSelect = e;
				// Error code -2 is refined using the last ASB, and the more specific error is used
				// when one is found.
				if (e.GetErrorCode() == - 2)
				{
					int iASB = this.m_objPrinterInit.GetLastASB();
					int iInkASB = this.m_objPrinterInit.GetLastInkASB();
					if (iASB != System.Int32.MinValue)
					{
						try
						{
							this.m_objConfirmState.CheckDetailsOfASB(iASB, iInkASB);
						}
						catch (PrinterStateException ex)
						{
							exSelect = ex;
						}
					}
				}
				
				objExceptionPreWrite = this.m_objExceptionCreator.CreatePosControlException(exSelect, 8, false);
				int ret = objExceptionPreWrite.ErrorCodeExtended;
				// Extended codes 107, 5001 and 5003 always block the write, even on printers that
				// support real-time commands.
				if (ret == 107 || ret == 5001 || ret == 5003)
				{
					throw objExceptionPreWrite;
				}
				
				//When "Offline Execution Device Setting False" or "ERR_MSR" is only valid in this process. 
				//Print command is executed when a receipt is an offline state.
				if (!IsSupportRealTimeCommand())
				{
					throw objExceptionPreWrite;
				}
			}
			return objExceptionPreWrite;
		}
		
		protected virtual void CheckPrinterInitialize()
		{
			if (this.m_iResetCounter == 0)
			{
				return ;
			}
			int ret = this.m_objPrinterInit.CheckInitializeProgress(this.m_iResetCounter);
			// Initialisation counts as finished only when bit 2 is set and the sign bit is clear;
			// for example 2 passes, while 0 or a negative value throws.
			if ((ret & System.Int32.MinValue) != 0 || (ret & 2) == 0)
			{
				throw new PosControlException("The printer is currently being initialized.", ErrorCode.Offline);
			}
		}
		
		protected void CheckInitialized()
		{
			// Check whether processing of DeviceEnable has ended.
			if (!this.m_bInitialized)
			{
				// Confirm factor generated in process of DeviceEnable
				//Get ASB and InkASB
				int iASB = this.m_objPrinterInit.GetLastASB();
				int iInkASB = this.m_objPrinterInit.GetLastInkASB();
				// Check ASB 
				if (iASB != 0 || iInkASB != 0)
				{
					try
					{
						this.m_objConfirmState.CheckDetailsOfASB(iASB, iInkASB);
					}
					catch (PrinterStateException e)
					{
						throw this.m_objExceptionCreator.CreatePosControlException(e, 8, false);
					}
					
					// Reached when the ASB check raises no error even though initialisation has
					// not finished.
					throw new PosControlException("It is not initialized.", ErrorCode.Failure);
				}
			}
		}
		
		public virtual bool IsSupportRealTimeCommand()
		{
			bool bSupportRealTime = false;
			// Bit 0x00100000 of the other-function value marks real-time command support.
			if ((this.m_iPrnterOtherFunction & 0x00100000) != 0)
			{
				bSupportRealTime = true;
			}
			return bSupportRealTime;
		}
		
		public virtual PortInitStruct GetPortInitStruct()
		{
			return this.m_objPortInitStruct;
		}
		
		internal virtual BasePortControl GetPort()
		{
			return this.m_objPort;
		}
		
		internal virtual BaseUPOSExceptionCreator GetExceptionCreator()
		{
			return this.m_objExceptionCreator;
		}
		
		public virtual bool IsPowerOffReceived()
		{
			return this.m_bPowerOffReceived;
		}
		
		public virtual void ResetPowerOffReceived()
		{
			this.m_bPowerOffReceived = false;
		}
	}
}
