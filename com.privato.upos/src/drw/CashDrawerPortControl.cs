/*
 * Drives a cash drawer through a printer's communication port. It builds the port object and an
 * exception translator from configuration, opens and closes the port, creates the printer
 * initialization, response analyzer and state objects, and writes bytes to the port. Listeners
 * registered during printer initialization call back into NotifyPrinterResponse,
 * NotifyInitComplete and UpdateState, which turn printer status into cash drawer status events
 * through the callback. The expected order is InitializeInstance, then an OpenPort overload, then
 * writes, then ClosePort and FinalizeInstance. Several steps branch on whether
 * CommonProperties.GetUposVersion returns "true" or "false".
 */
using System;
using Microsoft.PointOfService;
using com.privato.pos.comm;
using com.privato.upos.pntr;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.state;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.drw
{
	public class CashDrawerPortControl
	{
		/// <summary>
		/// Output buffer size passed to each first write attempt; it starts at 10 and
		/// InitializeInstance replaces it with the configured value.
		/// </summary>
		protected int m_iXmlOutputBufferSize = 10;

		protected BasePortControl m_objPort;
		/// <summary>
		/// Set only after a successful port open and cleared on close; CheckPortOpen gates most
		/// operations on it.
		/// </summary>
		protected bool m_bPortOpen;
		/// <summary>
		/// Flow control type read from the port settings and passed on every first write attempt.
		/// </summary>
		protected int m_iFlowType;
		protected BaseUPOSExceptionCreator m_objExceptionCreator;

		protected Object m_objEventSource;
		protected CashDrawerEventCallback m_objEventCallback;
		protected CashDrawerProperties m_objProperties;
		protected CashDrawerSettingsStruct m_objDrawerSettings;

		protected PortInitStruct m_objPortInitStruct;

		protected BasePrinterInitialization m_objPrinterInit;
		protected BasePrinterResponseAnalyzer m_objPrinterResponse;
		protected BaseConfirmState m_objConfirmState;
		/// <summary>
		/// Function bits read from the initialization object; IsSupportRealTimeCommand tests bit
		/// 0x00100000 of them.
		/// </summary>
		protected int m_iPrnterOtherFunction;

		/// <summary>
		/// Reset counter from the last power-on response. Zero makes CheckPrinterInitialize return
		/// early, and DestroyPrinterInstance sets it back to zero.
		/// </summary>
		protected int m_iResetCounter;
		/// <summary>
		/// Volatile because response and state callbacks set it while IsPowerOffReceived reads it.
		/// Only ResetPowerOffReceived clears it.
		/// </summary>
		protected volatile bool m_bPowerOffReceived;
		/// <summary>
		/// In the "false" branch NotifyInitComplete sets it, and a power-on reset clears it;
		/// ClosePort(bool) always clears it. CheckInitialized and InitializePrinterInstance read
		/// it.
		/// </summary>
		protected bool m_bInitialized;
		/// <summary>
		/// Set by OpenPort(objEntry) in the "false" branch so the next NotifyInitComplete fires one
		/// status update and then clears it.
		/// </summary>
		protected bool m_bDuringDeviceEnabled;
		/// <summary>
		/// Lets OpenPort(objEntry) reuse printer objects that already exist; CreatePrinterInstance
		/// sets it and DestroyPrinterInstance clears it.
		/// </summary>
		protected bool m_bPrinterInstanceCreated;

		public CashDrawerPortControl()
		{
		}
		/// <summary>
		/// Must run once before any port operation, because a second call throws while m_objPort is
		/// set. It stores the references, resolves the port settings for the configured printer
		/// name, and builds the port and the exception creator. It then derives power reporting,
		/// flow type and buffer size from the port.
		/// </summary>
		public virtual void InitializeInstance(UPOSEntry objEntry, Object objEventSource, CashDrawerProperties objProperties, CashDrawerSettingsStruct objDrawerSettings, CashDrawerEventCallback cb) 
		{
			if (m_objPort != null)
			{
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

			if (objDrawerSettings == null)
			{
				throw new IllegalParameterException(1004, "objDrawerSettingInfo");
			}

			if (cb == null)
			{
				throw new IllegalParameterException(1004, "db");
			}

			m_objEventSource = objEventSource;
			m_objProperties = objProperties;
			m_objDrawerSettings = objDrawerSettings;
			m_objEventCallback = cb;

			try
			{
				// Any failure to resolve the port settings is reported as NoService, with the
				// cause attached.
				m_objPortInitStruct = CommHelper.GetIoStruct(objEntry, m_objDrawerSettings.GetPrinterName());
			}
			catch (Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}

			m_objPort = PortControlFactory.CreateInstance(m_objPortInitStruct);
			if (m_objPort == null)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
			}

			// Created before any port call that can fail, because the error paths translate
			// CommControlException through this creator.
			CreateUPOSExceptionCreator();

			// Maps a port power capability of 2 to Advanced and 1 to Standard; any other value
			// gives None.
			switch (m_objPort.GetCapPowerStatus())
			{
				case 2:
					m_objProperties.SetCapPowerReporting((int)PowerReporting.Advanced);
					break;
				case 1:
					m_objProperties.SetCapPowerReporting((int)PowerReporting.Standard);
					break;
				default:
					m_objProperties.SetCapPowerReporting((int)PowerReporting.None);
					break;
			}

			m_iFlowType = CommHelper.GetFlowType(m_objPortInitStruct);
			m_iXmlOutputBufferSize = m_objPortInitStruct.GetOutputBufferSize();
		}
		/// <summary>
		/// Returns at once when no port exists, so repeated calls do nothing more. Otherwise it
		/// closes an open port, releases the factory instance keyed by the port settings, and drops
		/// the references.
		/// </summary>
		public virtual void FinalizeInstance() 
		{
			if (m_objPort == null)
			{
				return;
			}

			if (m_bPortOpen)
			{
				// This ClosePort overload follows the version branch; in the "true" branch it also
				// destroys the printer objects.
				ClosePort();
			}

			PortControlFactory.DeleteInstance(m_objPortInitStruct);

			m_objPort = null;
			m_objEventSource = null;
			m_objProperties = null;
			m_objEventCallback = null;

			DeleteUPOSExceptionCreator();
		}
		/// <summary>
		/// Opens the port and hands the existing state object to the response analyzer. This
		/// overload does not call CreatePrinterInstance, so the printer objects must already exist.
		/// </summary>
		public virtual void OpenPort() 
		{
			if (m_objPort == null)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}

			try
			{
				m_objPort.OpenPort();
				m_bPortOpen = true;
			}
			catch (CommControlException e)
			{
				throw m_objExceptionCreator.CreatePosControlException(e);
			}

			// A failure to read the printer capability structure is ignored, so opening still
			// succeeds.
			try{
				m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}catch{
			}

			m_objPrinterResponse.SetStateAnalyze(m_objConfirmState);
		}
		/// <summary>
		/// In the "true" branch a second open while already open throws; in the "false" branch a
		/// port that is already open is kept and not reopened. Once the port is up, printer objects
		/// are created if needed and then initialized. If that throws PosControlException, the
		/// objects are destroyed and the port closed before rethrowing, and m_bPortOpen is not set.
		/// </summary>
		public virtual void OpenPort(UPOSEntry objEntry) 
		{
			String version = CommonProperties.GetUposVersion();

			if (m_objPort == null)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}

			if(version == "true" && m_bPortOpen)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}

			if (objEntry == null)
			{
				throw new IllegalParameterException(1004, "objEntry");
			}

			try
			{
				if(version == "false")
				{
					if(!m_bPortOpen)
					{
						m_objPort.OpenPort();
					}
				}
				else
				if(version == "true")
				{
					m_objPort.OpenPort();
				}
			}
			catch (CommControlException e)
			{
				throw m_objExceptionCreator.CreatePosControlException(e);
			}

			if(version == "false")
			{
				// Marks an enable in progress so NotifyInitComplete fires a status update once
				// initialization finishes.
				m_bDuringDeviceEnabled = true;
			}

			try
			{
				if (!m_bPrinterInstanceCreated)
				{
					CreatePrinterInstance(objEntry);
				}
				InitializePrinterInstance();
			}
			catch (PosControlException e)
			{
				DestroyPrinterInstance();
				// Close errors are swallowed so that the initialization exception is the one
				// rethrown.
				try{m_objPort.ClosePort();}catch{}

				throw e;
			}

			m_bPortOpen = true;
		}
		/// <summary>
		/// Always destroys the printer objects and clears m_bInitialized, but closes the port only
		/// when bClosePort is true. Close errors are ignored, and m_bPortOpen then stays true.
		/// </summary>
		public virtual void ClosePort(bool bClosePort) 
		{
			CheckPortOpen();

			DestroyPrinterInstance();

			try{
				if (bClosePort)
				{
					m_objPort.ClosePort();
					m_bPortOpen = false;
				}
			}catch{
			}

			m_bInitialized = false;
		}
		/// <summary>
		/// In the "false" branch only the port is closed, and the printer objects survive for the
		/// next OpenPort(objEntry). In the "true" branch the printer objects are destroyed first,
		/// and m_bPortOpen is cleared even if the close throws. Any other version string does
		/// nothing.
		/// </summary>
		public virtual void ClosePort() 
		{
			String version = CommonProperties.GetUposVersion();
			if(version == "false")
			{
				CheckPortOpen();

				try{
					m_objPort.ClosePort();
					m_bPortOpen = false;
				}catch{
				}
			}
			else
			if(version == "true")
			{
				CheckPortOpen();

				DestroyPrinterInstance();

				try{
					m_objPort.ClosePort();
				}catch{
				}

				m_bPortOpen = false;
			}
		}
		/// <summary>
		/// Checks that the port is open (and in the "false" branch that the printer is
		/// initialized), rejects null or empty data, checks the printer state, then writes. On a
		/// port error other than code 12 it re-checks initialization and state. Without bForceSend
		/// it throws the state result, or an Offline exception when there is none; with bForceSend
		/// it makes one more attempt through the other WritePort overload.
		/// </summary>
		public virtual void WritePort(byte[] abyData, bool bForceSend)
		{
			String version = CommonProperties.GetUposVersion();
			CheckPortOpen();

			if(version == "false")
			{
				CheckInitialized();
			}

			if (abyData == null || abyData.Length == 0)
			{
				throw new IllegalParameterException(1004, "abyData");
			}

			// Throws when the printer state forbids output. A non-null result means a state error
			// was tolerated because real-time commands are supported.
			PosControlException objResult = CheckOutputToPtinter();

			try
			{
				m_objPort.WritePort(abyData, abyData.Length, m_iXmlOutputBufferSize, 0, m_iFlowType, -1, this);
				return;
			}
			catch (CommControlException e)
			{
				// Error code 12 is translated directly and skips both the state re-check and the
				// retry.
				if (e.GetErrorCode() == 12)
				{
					throw m_objExceptionCreator.CreatePosControlException(e);
				}

				// Throws Offline while the initialization started by a power-on reset is still
				// pending.
				CheckPrinterInitialize();

				objResult = CheckOutputToPtinter();
				if (objResult == null)
				{
					// Used when the state check passes, so the caller still gets an error for the
					// failed write.
					objResult = new PosControlException("The device is offline.", ErrorCode.Offline, e);
				}

				if (bForceSend == false)
				{
					throw objResult;
				}

				try
				{
					m_objPort.WritePort(abyData, abyData.Length, 0, 100, this);
				}
				catch (CommControlException e2)
				{
					throw m_objExceptionCreator.CreatePosControlException(e2);
				}
			}
		}
		protected virtual void CheckPortOpen()
		{
			if (m_bPortOpen == false)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal);
			}
		}
		/// <summary>
		/// Loads the exception creator from the type name in the drawer settings and calls its
		/// parameterless constructor. A missing type, a missing constructor or a wrong type all end
		/// as NoService.
		/// </summary>
		protected virtual void CreateUPOSExceptionCreator() 
		{
			try
			{
				Type inst_type = Type.GetType(m_objDrawerSettings.GetExceptionClassName());
				System.Reflection.ConstructorInfo ctor = inst_type.GetConstructor(Type.EmptyTypes);
				m_objExceptionCreator = (BaseUPOSExceptionCreator)ctor.Invoke(null);
			}
			catch (UnauthorizedAccessException e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
			catch (Exception e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
		}
		protected virtual void DeleteUPOSExceptionCreator() 
		{
			m_objExceptionCreator = null;
		}

		/// <summary>
		/// Called by the initialization object when initialization completes. In the "false" branch
		/// it refreshes the function bits, marks the drawer initialized and fires one status update
		/// if an enable was pending. In both branches it ends the state object's initialization for
		/// the reported reset count.
		/// </summary>
		private void NotifyInitComplete(PrinterInitializeEvent e)
		{
			String version = CommonProperties.GetUposVersion();
			if(version == "false")
			{
				m_iPrnterOtherFunction = m_objPrinterInit.GetOtherFunction();
				m_bInitialized = true;

				if (m_bDuringDeviceEnabled)
				{
					FireStatusUpdateEvent();
					m_bDuringDeviceEnabled = false;
				}
			}

			m_objConfirmState.EndInitialize(e.GetResetCount());
		}
		/// <summary>
		/// Ignores responses whose object type is not 0x40000000. Type 8 with value 1 and a nonzero
		/// reset counter records a power-off and restarts device initialization with that counter.
		/// Unless progress then reports 2, it also starts state initialization, and in the "false"
		/// branch marks the drawer uninitialized. For type 1, the response value is passed to
		/// FireDrawerEvent as drawer status.
		/// </summary>
		private void NotifyPrinterResponse(PrinterResponseEvent e) 
		{
			String version = CommonProperties.GetUposVersion();
			if (e.GetResponseType() == 8)
			{
				if (e.GetResponseObjectType() != 0x40000000)
				{
					return;
				}

				if (e.GetResponseInt() == 1)
				{
					m_iResetCounter = e.GetResetCounter();
					if (m_iResetCounter != 0)
					{
						m_bPowerOffReceived = true;

						m_objPrinterInit.InitializeDevice(m_iResetCounter);

						if (m_objPrinterInit.CheckInitializeProgress(m_iResetCounter) != 2)
						{
							if(version == "false")
							{
								m_bInitialized = false;
							}

							m_objConfirmState.StartInitialize(m_iResetCounter);
							return;
						}
					}
				}

			}
			else
				if (e.GetResponseType() == 1)
				{
					if (e.GetResponseObjectType() != 0x40000000)
					{
						return;
					}

					FireDrawerEvent(e.GetResponseInt(), false);
				}
		}
		/// <summary>
		/// Handles only event type 1 and forwards only the four power states as status updates; an
		/// Off state also records a power-off.
		/// </summary>
		private void UpdateState(StateEvent objEvent) 
		{
			if (objEvent.GetEventType() != 1)
			{
				return;
			}

			int iState = objEvent.GetState();

			switch (iState)
			{
				case (int)PowerState.Online:
				case (int)PowerState.Offline:
				case (int)PowerState.Off:
				case (int)PowerState.OffOffline:
					{
						if (iState == (int)PowerState.Off)
						{
							m_bPowerOffReceived = true;
						}

						StatusUpdateEventArgs e;
						e = new StatusUpdateEventArgs((int)iState);

						m_objEventCallback.FireCashDrawerStatusUpdate(e);

						break;
					}
			}
		}

		/// <summary>
		/// Returns silently when the port is closed. Otherwise it has the state object report the
		/// current status through UpdateState, then fires a drawer status from the last status
		/// value.
		/// </summary>
		public virtual void FireStatusUpdateEvent() 
		{
			try
			{
				CheckPortOpen();
			}
			catch
			{
				return;
			}

			m_objConfirmState.NotifyStatusUpdate(new com.privato.upos.pntr.state.UpdateState(UpdateState));

			int iStatus = m_objPrinterInit.GetLastASB();
			FireDrawerEvent(iStatus, true);
		}
		/// <summary>
		/// Locked on this, so drawer events from callback threads and from callers are raised one
		/// at a time. The bits are inverted when the open pulse level is 0, and the masked bit
		/// gives status 1 when set and 0 when clear. Example: status 0 with pulse level 0 becomes
		/// ~0 = -1, the mask bit is set, and status 1 is fired.
		/// </summary>
		protected virtual void FireDrawerEvent(int iStatus, bool bForceFireEvent) 
		{
			lock (this)
			{
				int iRealStatus = iStatus;
				if (m_objDrawerSettings.GetOpenPulseLevel() == 0)
				{
					iRealStatus = ~iStatus;
				}

				// Check the status of connecter's pin that is connected to drawer
				int iMask = 0x04000000;

				// There is a statement that can not use the target pin when the function of the status of multiple drawers is used. Therefore, when the status of multiple drawers gets checked, I will fix it to 64. It remains the processing of the origin when it does not check it. 
				if (m_objProperties.GetCapStatusMultiDrawerDetect() && m_objDrawerSettings.GetPinNumber() == 1)
				{
					iMask = 64;
				}

				bool bClose = false;
				if ((iRealStatus & iMask) == iMask)
				{
					bClose = true;
				}

				int iStatus1 = 0;
				if (bClose)
				{
					iStatus1 = 1;
				}

				StatusUpdateEventArgs e;
				e = new StatusUpdateEventArgs((int)iStatus1);

				m_objEventCallback.FireCashDrawerStatusUpdate(e);
			}

		}
		/// <summary>
		/// Gives the initialization object the capabilities, timing, statistics and memory switch
		/// settings, then starts initialization. In the "false" branch it starts only when not yet
		/// initialized, with listeners added before InitializeDevice; when already initialized it
		/// just fires a status update. In the "true" branch it initializes first and adds the
		/// listeners afterwards.
		/// </summary>
		protected virtual void InitializePrinterInstance()
		{
			String version = CommonProperties.GetUposVersion();
			try{
				m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}catch{
			}
			m_objPrinterResponse.SetStateAnalyze(m_objConfirmState);
			m_iPrnterOtherFunction = m_objPrinterInit.GetOtherFunction();
			
			// Set the timeout value and the priority of a printer initialization setup.
			m_objPrinterInit.SetInitializeThreadTime(m_objDrawerSettings.GetInitThreadTime());
			m_objPrinterInit.SetInitializeTimeout(m_objDrawerSettings.GetInitResponseTimeout());

			// Set whether to check details information
			m_objPrinterInit.CheckDetailInformation(m_objDrawerSettings.GetSupportStatistics());

			// Setting the memory switch of a printer
			m_objPrinterInit.SetDeviceSetting(7, m_objDrawerSettings.GetMemorySwitch());

			try{
				if(version == "false")
				{
					if (!m_bInitialized)
					{
						// Example: a stored counter of 3 starts initialization as restart 4, and
						// the response analyzer gets 4 as its power counter.
						int iRestart = m_objPrinterInit.GetResetCounter();
						++iRestart;

						if (m_objPrinterInit.CheckInitializeProgress(iRestart) != 2)
						{
							m_objConfirmState.StartInitialize(iRestart);
						}

						m_objPrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
						m_objPrinterInit.AddPrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));

						m_objPrinterResponse.SetPowerCounter(iRestart);
						m_objPrinterInit.InitializeDevice(iRestart);
					}
					else
					{
						FireStatusUpdateEvent();
					}
				}
				else
				if(version == "true")
				{
					m_objPrinterInit.InitializeDevice();

					m_objPrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
					m_objPrinterInit.AddPrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
				}
			}
			catch (PosControlException e)
			{
				try
				{
					m_objConfirmState.ConfirmCondition(-1);
				}
				catch (IllegalParameterException e2)
				{
					throw new PosControlException(e2.Message, (ErrorCode)(-1), e2);
				}
				catch (PrinterStateException e2)
				{
					if (e2.GetErrorCode() != -2)
					{
						throw m_objExceptionCreator.CreatePosControlException(e2, 8, false);
					}
				}

				// It is too late to perform state analysis processing if a timeout error occurs. Guess state if it is a request led to time-out error.
				int iControlState = m_objPrinterInit.GetLastASB();
				int iInkRibbonState = m_objPrinterInit.GetLastInkASB();
				// int.MinValue means no status has been read yet, so no state estimate is made.
				if (iControlState != int.MinValue)
				{
					try
					{
						m_objConfirmState.CheckDetailsOfASB(iControlState, iInkRibbonState);
					}
					catch (PrinterStateException e2)
					{
						throw m_objExceptionCreator.CreatePosControlException(e2, 8, false);
					}
				}

				throw e;
			}

			try{
				m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}catch{
			}

			try{
				// Registered for event type 1 after initialization begins; registration errors are
				// ignored.
				m_objConfirmState.AddStateListener(
					new com.privato.upos.pntr.state.UpdateState(UpdateState),
					1,
					false);
			}catch{
			}
		}
		/// <summary>
		/// Creates the state, initialization and response objects from factories, using the entry,
		/// the port, and the configured class and assembly names. The flag is set first, so on any
		/// null result DestroyPrinterInstance clears it along with whatever was already created
		/// before the throw.
		/// </summary>
		internal virtual void CreatePrinterInstance(UPOSEntry objEntry)
		{
			m_bPrinterInstanceCreated = true;

			m_objConfirmState = PrinterStateFactory.CreateInstance(objEntry, m_objDrawerSettings.GetPrinterName());
			m_objPrinterInit = PrinterInitializeFactory.CreateInstance(m_objPort, m_objDrawerSettings.GetPrinterInitClassName(), m_objDrawerSettings.GetPrinterInitAssemName());
			m_objPrinterResponse = ResponseAnalyzerFactory.CreateInstance(m_objPort, m_objDrawerSettings.GetPrinterAnalyzerClassName(), m_objDrawerSettings.GetPrinterAnalyzerAssemName());

			if (m_objConfirmState == null)
			{
				DestroyPrinterInstance();

				throw new PosControlException("BaseConfirmStateCould not create an instance.", ErrorCode.Failure);
			}
			if (m_objPrinterInit == null)
			{
				DestroyPrinterInstance();

				throw new PosControlException("BasePrinterInitializationCould not create an instance.", ErrorCode.Extended);
			}
			if (m_objPrinterResponse == null)
			{
				DestroyPrinterInstance();

				throw new PosControlException("BasePrinterResponseAnalyzerCould not create an instance.", ErrorCode.Extended);
			}
		}
		/// <summary>
		/// Removes the listeners and returns each object to its factory in the reverse of creation
		/// order, skipping any that were never created. Resetting m_iResetCounter makes
		/// CheckPrinterInitialize skip its check until the next power-on response.
		/// </summary>
		internal virtual void DestroyPrinterInstance() 
		{
			m_bPrinterInstanceCreated = false;

			if (m_objPrinterResponse != null)
			{
				m_objPrinterResponse.RemovePrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse));
				ResponseAnalyzerFactory.DeleteInstance(m_objPort);

				m_objPrinterResponse = null;
			}
			if (m_objPrinterInit != null)
			{
				m_objPrinterInit.RemovePrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
				PrinterInitializeFactory.DeleteInstance(m_objPort);

				m_objPrinterInit = null;
			}


			if (m_objConfirmState != null)
			{
				try{
					m_objConfirmState.RemoveStateListener(
						new com.privato.upos.pntr.state.UpdateState(UpdateState));
				}catch{
				}

				PrinterStateFactory.DeleteInstance(m_objConfirmState);
				m_objConfirmState = null;
			}

			m_iResetCounter = 0;
		}
		/// <summary>
		/// Asks the state object whether output is allowed, passing condition 8. A state error with
		/// code -2 is refined from the last status values. Extended codes 107, 5001 and 5003 always
		/// throw, and other state errors throw unless real-time commands are supported, in which
		/// case the error is returned. Returns null when output is allowed.
		/// </summary>
		public virtual PosControlException CheckOutputToPtinter()
		{
			PosControlException objResult = null;

			try
			{
				m_objConfirmState.ConfirmCondition(8);
			}
			catch (IllegalParameterException e)
			{
				throw new PosControlException(e.Message, (ErrorCode)(-1), -1, e);
			}
			catch (PrinterStateException e)
			{
				PrinterStateException stateEx = e;

				// Perform server status analysis processing if the cause of the error is analyzed as a time-out error.
				if (e.GetErrorCode() == -2)
				{
					int iControlState = m_objPrinterInit.GetLastASB();
					int iInkRibbonState = m_objPrinterInit.GetLastInkASB();
					if (iControlState != int.MinValue)
					{
						try
						{
							m_objConfirmState.CheckDetailsOfASB(iControlState, iInkRibbonState);
						}
						catch (PrinterStateException e1)
						{
							stateEx = e1;
						}
					}
				}

				objResult = m_objExceptionCreator.CreatePosControlException(stateEx, 8, false);

				switch (objResult.ErrorCodeExtended)
				{
					case 107 :
					case 5001 :
					case 5003 :
						throw objResult;
				}

				// Not return an exception if realtime command is supported even if PrinterStateException occurs since it is checked.
				if (!IsSupportRealTimeCommand())
				{
					throw objResult;
				}
			}

			return objResult;
		}
		/// <summary>
		/// Passes only when progress has bit 2 set and the sign bit clear. Example: 2 passes, while
		/// 0 or any negative value throws Offline.
		/// </summary>
		protected virtual void CheckPrinterInitialize() 
		{
			if (m_iResetCounter == 0)
			{
				return;
			}

			int iProgress = m_objPrinterInit.CheckInitializeProgress(m_iResetCounter);
			if (((iProgress & int.MinValue) != 0)
				|| ((iProgress & 2) == 0))
			{
				throw new PosControlException("The printer is currently being initialized.", ErrorCode.Offline);
			}
		}
		/// <summary>
		/// When not initialized and either last status value is nonzero, the state is checked for a
		/// specific error, and Failure is thrown otherwise. With both values zero the write goes
		/// ahead.
		/// </summary>
		protected void CheckInitialized()
		{
			if (!m_bInitialized)
			{
				int iControlState = m_objPrinterInit.GetLastASB();
				int iInkRibbonState = m_objPrinterInit.GetLastInkASB();
				if ((iControlState != 0) || (iInkRibbonState != 0))
				{
					try
					{
						m_objConfirmState.CheckDetailsOfASB(iControlState, iInkRibbonState);
					}
					catch (PrinterStateException e)
					{
						throw m_objExceptionCreator.CreatePosControlException(e, 8, false);
					}

					throw new PosControlException("It is not initialized.", ErrorCode.Failure);
				}
			}
		}
		/// <summary>
		/// InitializePrinterInstance and NotifyInitComplete refresh the function bits this tests.
		/// </summary>
		public virtual bool IsSupportRealTimeCommand()
		{
			bool bResult = false;

			if ((m_iPrnterOtherFunction & 0x00100000) != 0)
			{
				bResult = true;
			}

			return bResult;
		}
		public virtual PortInitStruct GetPortInitStruct()
		{
			return m_objPortInitStruct;
		}
		internal virtual BasePortControl GetPort()
		{
			return m_objPort;
		}
		internal virtual BaseUPOSExceptionCreator GetExceptionCreator()
		{
			return m_objExceptionCreator;
		}
		/// <summary>
		/// Set by power-off responses and Off states; only ResetPowerOffReceived clears it.
		/// </summary>
		public virtual bool IsPowerOffReceived()
		{
			return m_bPowerOffReceived;
		}
		public virtual void ResetPowerOffReceived()
		{
			m_bPowerOffReceived = false;
		}
	}
    
} // namespace com.privato.upos.drw
