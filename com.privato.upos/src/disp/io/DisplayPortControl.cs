using System;
using System.Collections;
using System.Runtime.CompilerServices;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.status;
using com.privato.pos.comm;
using com.privato.uposcommon.util;
using com.privato.uposcommon;
namespace com.privato.upos.disp.io
{
	/// <summary>  POS Printer Interface I/O Control Class.
	/// 
	/// </summary>
	public class DisplayPortControl
	{
		public event DisplayStatusEventHandler DisplayStatusEvent
		{
			// Synchronized accessors lock the instance, which is the same lock as the lock(this)
			// blocks. Subscribing therefore waits while an output is waiting for completion.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_objDisplayStatusEventHandler = (DisplayStatusEventHandler) System.Delegate.Combine(m_objDisplayStatusEventHandler, value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_objDisplayStatusEventHandler = (DisplayStatusEventHandler) System.Delegate.Remove(m_objDisplayStatusEventHandler, value);
			}
			
		}
		/// <summary>  Informaition data of initializing the control.
		/// 
		/// </summary>
		/// <param name="objDisplayPortStruct">the object of initial data</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  InitializeInstance(DisplayPortStruct objDisplayPortStruct)
		{
			lock (this)
			{
				if (objDisplayPortStruct == null)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "objDisplayPortStruct");
				}
				
				// An instance can be initialized only once until FinalizeInstance clears
				// m_objPort.
				if (m_objPort != null)
				{
					throw new DisplayIOException(DisplayIOException.PORT_ALREADY_INITIALIZED, "The port is already initialized.");
				}
				
				m_objDisplayPortStruct = objDisplayPortStruct;

				//pasting for changing flow control
				CheckFlowType();
				//end pasting
				
				m_objPort = PortControlFactory.CreateInstance(m_objDisplayPortStruct.GetPortInitStruct());
				
				if (m_objPort == null)
				{
					throw new DisplayIOException(DisplayIOException.PORT_INITIALIZATION_FAILURE, "The port name is illegal, or couldn't be connected to the device.");
				}

				m_objDisplayIOCommand = new DisplayIOCommand();
				
				m_iCapPowerReporting = m_objPort.GetCapPowerStatus();
			}
		}
		
		/// <summary>  Discards the instance variable.
		/// 
		/// </summary>
		public virtual void  FinalizeInstance()
		{
			lock (this)
			{
				if (m_bPortOpen)
				{
					ClosePort();
				}
				
				// FinalizeInstance tolerates a never-initialized or already finalized instance.
				// Each release step is guarded by a null or open check.
				if ((System.Object) m_objPort != null && (System.Object) m_objDisplayPortStruct != null)
				{
					PortControlFactory.DeleteInstance(m_objDisplayPortStruct.GetPortInitStruct());
				}
				
				m_objDisplayIOCommand = null;
				
				m_objDisplayPortStruct = null;
				
				if (m_vDisplayStatusListener != null)
				{
					ArrayList vTemp = (ArrayList) m_vDisplayStatusListener;
					vTemp.RemoveRange(0, vTemp.Count);
				}
				
				m_vDisplayStatusListener = null;
				
				m_objPort = null;
			}
		}

		internal virtual void  AddCommPowerListener()
		{
			m_objPort.PowerEvent += new CommPowerOccurred(this.CommPowerOccurred);
		}
		internal virtual void  DeleteCommPowerListener()
		{
			m_objPort.PowerEvent -= new CommPowerOccurred(this.CommPowerOccurred);
		}



		/// <summary>  
		/// Make communication with a device.
		/// 
		/// </summary>
		/// <param name="objEntry">a data entry of device</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  OpenPort(UPOSEntry objEntry)
		{
			lock (this)
			{
				int iNewCommPowerStatus;
				
				if (objEntry == null)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "objEntry");
				}

				CheckPortInstance();
				
				if (m_bPortOpen)
				{
					throw new DisplayIOException(DisplayIOException.PORT_ALREADY_OPEN, "The port is already open.");
				}
				
				try
				{
					m_objPort.OpenPort();
				}
				catch (CommControlException e)
				{
					throw new DisplayIOException(DisplayIOException.OTHERS_ERROR, e.GetMessage(), e);
				}
				
				// The flag is set before CreatePrinterInstance so that ClosePort's CheckPortOpen
				// passes on the failure path below.
				m_bPortOpen = true;
				
				try
				{
					CreatePrinterInstance(objEntry);
				}
				catch (DisplayIOException e)
				{
					ClosePort();
					throw e;
				}
				catch (Microsoft.PointOfService.PosControlException)
				{
					ClosePort();
					throw;
				}
				
				// Handlers are attached before the initial power read, so a change after the read
				// still raises CommPowerOccurred.
				m_objPort.PowerEvent += new CommPowerOccurred(this.CommPowerOccurred);
				m_objPort.SendEvent += new CommSendOccurred(this.CommSendOccurred);
				
				try
				{
					iNewCommPowerStatus = m_objPort.GetPowerStatus();
                    m_iCurrentPowerState = CommHelper.GetPowerStatus(iNewCommPowerStatus, m_iCapPowerReporting,m_objDisplayPortStruct.GetPortInitStruct());
					m_iCurrentEventPowerState = CommHelper.GetEventPowerStatus(iNewCommPowerStatus, m_iCapPowerReporting, m_objDisplayPortStruct.GetPortInitStruct());
				}
				catch (CommControlException e)
				{
					ClosePort();
					throw new DisplayIOException(DisplayIOException.OTHERS_ERROR, e.GetMessage(), e);
				}
			}
		}
		
		/// <summary>  Discard the communication with a device.
		/// 
		/// </summary>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  ClosePort()
		{
			lock (this)
			{
				CheckPortOpen();
				
				// Printer objects are released before the port closes, because their factories are
				// keyed by m_objPort.
				DestroyPrinterInstance();
				
				m_objPort.PowerEvent -= new CommPowerOccurred(this.CommPowerOccurred);
				m_objPort.SendEvent -= new CommSendOccurred(this.CommSendOccurred);
				
				try
				{
					// Close failures are ignored so m_bPortOpen is always cleared and the instance
					// can be opened again.
					m_objPort.ClosePort();
				}
				catch (CommControlException)
				{
				}
				
				m_bPortOpen = false;
			}
		}
		
		/// <summary>  Output to the device.<BR>
		/// The control information specified previously is used.
		/// 
		/// </summary>
		/// <param name="abyOutputData">output data</param>
		/// <param name="iWindowNumber">No.of window</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  OutputToDisplay(byte[] abyOutputData, int iWindowNumber)
		{
			lock (this)
			{
				int iAttributes = 0;
				
				iAttributes = ConvertAttributes(m_iCurrentAttributes, false);
				
				OutputToDisplay(abyOutputData, iWindowNumber, iAttributes, DisplayIOCommand.OUTPUT_WITHOUTCOMMAND);
			}
		}
		
		/// <summary>  Output to the device.<BR>
		/// Character or device brightness is changed by attribute, and output.<BR>
		/// As All output command of an attribute and output data will be set
		/// in this method.
		/// Please specify an attribute number by the JavaPOS bit field form.
		/// 
		/// </summary>
		/// <param name="abyOutputData">output data</param>
		/// <param name="iWindowNumber">No. of window</param>
		/// <param name="iAttributes">attribute information</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  OutputToDisplay(byte[] abyOutputData, int iWindowNumber, int iAttributes)
		{
			lock (this)
			{
				OutputToDisplay(abyOutputData, iWindowNumber, iAttributes, DisplayIOCommand.OUTPUT_ALL);
			}
		}
		
		/// <summary>  Output to the device. characters are changed by an attribute and output.<BR>
		/// All output command of an attribute and output data will be set in this method.
		/// Please specify an attribute number by the JavaPOS bit field form.
		/// The command to output is specified though 
		/// iOutputCommandFlag of the balance.
		/// This can be performed with the following method by combining
		/// DisplayIOConstants.DISPIO_OUTPUT.
		/// DisplayIOCommand.OUTPUT_ALL (=3)<BR>
		/// : Blink Dimming (1)+Reverse Attributes (2)
		/// DisplayIOCommand.OUTPUT_BLINK (=1)<BR>
		/// : only Blink
		/// DisplayIOCommand.OUTPUT_REVERSE (=2)<BR>
		/// : only Reverse
		/// DisplayIOCommand.OUTPUT_USECURRENTATTRIBUTE (=256)<BR>
		/// : Use Current Attributes
		/// DisplayIOCommand.OUTPUT_WITHOUTCOMMAND (=32768)<BR
		/// : Attribute Output<BR>
		/// DisplayIOCommand.OUTPUT_SELECTDEVICE (=65536)<BR>
		/// : Device Setting<BR>
		/// DisplayIOCommand.OUTPUT_CANCELATTRIBUTE (=131072)<BR>
		/// : Cancel the property
		/// 
		/// </summary>
		/// <param name="abyOutputData">output data</param>
		/// <param name="iWindowNumber">window number</param>
		/// <param name="iAttributes">attribute information</param>
		/// <param name="iOutputCommandFlag">flag that specifies output command</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  OutputToDisplay(byte[] abyOutputData, int iWindowNumber, int iAttributes, int iOutputCommandFlag)
		{
			lock (this)
			{
				bool bResult = false;
				ByteArray baCommand;
				byte[] abyCommand;
				
				if (abyOutputData == null)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "abyOutputData");
				}
				
				if (iWindowNumber < 0)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "iWindowNumber");
				}
				
				CheckPortOpen();
				
				CheckPOSPrinter();

				//Power Status Check
                CheckOnline();

				bResult = false;
				
				iAttributes = ConvertAttributes(iAttributes, true);
				
				baCommand = new ByteArray(new byte[0]);
				
				// OUTPUT_CANCELATTRIBUTE skips per-attribute commands. The initialize command
				// inserted below resends the stored attributes and brightness instead.
				if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_CANCELATTRIBUTE) == 0)
				{
					baCommand.Append(CheckAttributeCommand(iAttributes, iOutputCommandFlag));
					
					baCommand.Append(abyOutputData);
					// The early return applies only without OUTPUT_CANCELATTRIBUTE. It happens
					// when no attribute changed and the data is empty. With the cancel flag, even
					// empty data is sent behind the initialize command.
					if (baCommand.Length() == 0)
					{
						return ;
					}
				}
				else
				{
					baCommand.Append(abyOutputData);
				}
				
				//If a Zorder is supported
				if (m_bSupportZOder)
				{
					//In case of the graphics window
					if (m_iGraphicWindowNo == iWindowNumber)
					{
						// A graphics window is bracketed by its own selection and a return to
						// window 0. Common-condition writes get no window selection.
						baCommand.Insert(0, m_objDisplayIOCommand.GetSelectWindowCommand(iWindowNumber, true));
						baCommand.Append(m_objDisplayIOCommand.GetSelectWindowCommand(0, false));
					}
					//In case of other than blink or reverse
					else if (iWindowNumber != DisplayIOCommand.FOR_CHECK_COMMON_CONDITION)
					{
						baCommand.Insert(0, m_objDisplayIOCommand.GetSelectWindowCommand(0, !m_bTransparent));
					}
				}
				
				//Insert a header command when output all.
				if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_CANCELATTRIBUTE) != 0)
				{
					baCommand.Insert(0, CreateInitializeCommand());
				}
				
				// Items inserted at index 0 end up in reverse order of insertion. The final layout
				// is: device select, initialize command (cancel flag only), window select,
				// attribute commands, data, window restore (graphic window only). A set
				// OUTPUT_SELECTDEVICE bit suppresses the device select prefix.
				if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_SELECTDEVICE) == 0)
				{
					baCommand.Insert(0, m_objDisplayIOCommand.GetSelectDeviceCommand());
				}
				
				abyCommand = baCommand.GetBytes();
				if (iWindowNumber == 0)
				{
					// The window number doubles as the transmission ID for WritePort, WaitSendEnd
					// and RemoveData. A value of 0 is replaced by 300 before use.
					iWindowNumber = 300;
				}
				// Send state is reset before WritePort under the waiting lock. Otherwise a
				// completion left over from an earlier write could satisfy WaitSendEnd for this
				// one.
				lock (m_objWaitingSendEnd)
				{
					m_iSendEventID = 0;
					m_bFireSendEvent = false;
					m_iSendEventType = CommSendConstants.COMMON_NOTCOMPLETE;
				}

				try
				{
					m_objPort.WritePort(abyCommand, abyCommand.Length, m_iXmlOutputBufferSize, iWindowNumber, m_objDisplayPortStruct.GetFlowType(), - 1, this);
				}
				catch (CommControlException e)
				{
					// OutputError always throws, so a failed WritePort never reaches WaitSendEnd.
					OutputError(DisplayIOException.OTHERS_ERROR, iWindowNumber, e);
				}
				
				bResult = WaitSendEnd(GetWaitingTime(abyCommand.Length), iWindowNumber);
				
				if (bResult)
				{
					// Attributes are recorded only after a confirmed send, so the stored state
					// keeps matching the device when a write fails or times out.
					SaveAttributes(iAttributes, iOutputCommandFlag);
				}
				else
				{
					OutputError(DisplayIOException.TIMEOUT, iWindowNumber, null);
				}
			}
		}
		
		/// <summary>  Acquire the blink ratio.<BR>
		/// It is a value of 1 % - 100, and a time when 100% reverses a display in 1 second.
		/// When it is made [number of times / second for 50%], it results in not having a flicker and
		/// being easy to see.
		/// 
		/// </summary>
		/// <returns>  blink ratio
		/// </returns>
		public virtual int GetBlinkRate()
		{
			return ConvertBlinkRate(m_iCurrentBlinkRate, false);
		}
		
		/// <summary>  Set the blink ratio.<BR>
		/// Dimming ratio or existence brightness setting setting: <BR>
		/// In case of ICL-9000D, it is a value of 1 % - 100, 
		/// and a time when 100% reverses a display in 1 second.
		/// When it is made [number of times / second for 50%], it results in not having a flicker
		/// and being easy to see.
		/// 
		/// </summary>
		/// <param name="iBlinkRate">blink rate setting</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  SetBlinkRate(int iBlinkRate)
		{
			lock (this)
			{
				ByteArray baCommand;
				
				// Zero and negative rates are rejected. Any positive value is accepted and rounded
				// to at least 1 device unit.
				if (iBlinkRate <= 0)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "iBlinkRate");
				}
				
				baCommand = new ByteArray(new byte[0]);
				
				iBlinkRate = ConvertBlinkRate(iBlinkRate, true);
				baCommand.Append(CheckBlinkRate(iBlinkRate));
				
				if (baCommand.Length() != 0 && m_bPortOpen)
				{
					try
					{
						OutputToDisplay(baCommand.GetBytes(), DisplayIOCommand.FOR_CHECK_COMMON_CONDITION);
					}
					catch (IllegalParameterException)
					{
						//do nothing if failed to output
					}
					catch (DisplayIOException e)
					{
						throw e;
					}
				}
				
				// The converted rate is stored even when the port is closed, nothing was sent, or
				// IllegalParameterException was ignored. It takes effect on the next attribute or
				// initialize command. A DisplayIOException leaves the stored rate unchanged.
				m_iCurrentBlinkRate = iBlinkRate;
			}
		}
		
		/// <summary>  The device brightness setting.<BR>
		/// Brightness is chosen from 0 - 100% and set up.
		/// The permission brightness choice value of the printer is set to TEC9000D:<BR>
		/// 0%, 33%, 67% or 100%.<BR>
		/// If SetDeviceBrightness(0) is done, 33% of ping-pong display functions will be set up.
		/// 
		/// </summary>
		/// <param name="iDeviceBrightness">device brightness</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		public virtual void  SetDeviceBrightness(int iDeviceBrightness)
		{
			lock (this)
			{
				ByteArray baCommand;
				
				// Accepts 0 to 100 inclusive. Zero is allowed and becomes device step 0.
				if (iDeviceBrightness < 0 || iDeviceBrightness > 100)
				{
					throw new IllegalParameterException(ControlErrorCodeConstants.ILLEGAL_PARAMETER, "iDeviceBrightness");
				}
				
				baCommand = new ByteArray(new byte[0]);
				
				iDeviceBrightness = ConvertDeviceBrightness(iDeviceBrightness, true);
				baCommand.Append(CheckDeviceBrightness(iDeviceBrightness));
				
				if (baCommand.Length() != 0 && m_bPortOpen)
				{
					try
					{
						OutputToDisplay(baCommand.GetBytes(), DisplayIOCommand.FOR_CHECK_COMMON_CONDITION);
					}
					catch (IllegalParameterException)
					{
						//do nothing if failed to output
					}
					catch (DisplayIOException e)
					{
						throw e;
					}
				}
				
				// Stored in device steps (0 to 4), following the same rules as the blink rate. A
				// DisplayIOException leaves the old value.
				m_iCurrentDeviceBrightness = iDeviceBrightness;
			}
		}
		
		/// <summary>  Specify whether the device gets processing to correspond to Zorder. </summary>
		/// <param name="bSupport">whether it supports Zorder</param>
		public virtual void  SetSupportZOder(bool bSupport)
		{
			lock (this)
			{
				m_bSupportZOder = bSupport;
			}
		}
		
		/// <summary>  Informs the information on Zorder for a device. </summary>
		/// <param name="iWindowNo">window number of graphics window</param>
		/// <param name="bTransparent">whether the background color is transparent</param>
		public virtual void  SetGraphicWindowInfo(int iWindowNo, bool bTransparent)
		{
			lock (this)
			{
				m_iGraphicWindowNo = iWindowNo;
				m_bTransparent = bTransparent;
				// A negative window number forces a non-transparent background.
				if (iWindowNo < 0)
				{
					m_bTransparent = false;
				}
			}
		}
		
		/// <summary>  Acquire the electric power report function. </summary>
		/// <returns>  electric power report function
		/// </returns>
		public virtual int GetCapPowerReporting()
		{
			return ConvertCapPowerReporting(m_iCapPowerReporting);
		}
		
		/// <summary>  Receives the event by electric power information.  </summary>
		/// <param name="objCommPowerEvent">object with electric power information</param>
		public virtual void  CommPowerOccurred(CommPowerEvent objCommPowerEvent)
		{
			int iPower = objCommPowerEvent.GetPower();
			
			int iNewPowerStatus = CommHelper.GetPowerStatus(iPower, m_iCapPowerReporting, m_objDisplayPortStruct.GetPortInitStruct());
			
            int iNewEventPowerStatus = CommHelper.GetEventPowerStatus(iPower, m_iCapPowerReporting, m_objDisplayPortStruct.GetPortInitStruct());
			
			// The status event fires only when the power status changes. The event power status is
			// updated without comparison.
			if (m_iCurrentPowerState != iNewPowerStatus)
			{
				FireDisplayPortStatusEvent(iNewPowerStatus, iNewEventPowerStatus, this);
			}
			
			m_iCurrentPowerState = iNewPowerStatus;
			m_iCurrentEventPowerState = iNewEventPowerStatus;
		}
		
		/// <summary>  Receives the transmission situation of a device.  </summary>
		/// <param name="objCommSendEvent">object with transmission situation of a device</param>
		public virtual void  CommSendOccurred(CommSendEvent objCommSendEvent)
		{
			lock (m_objWaitingSendEnd)
			{
				m_iSendEventID = objCommSendEvent.GetID();
				m_iSendEventType = objCommSendEvent.GetType();
				m_bFireSendEvent = true;
				System.Threading.Monitor.Pulse(m_objWaitingSendEnd);
			}
		}
		
		/// <summary>  Notifies from the interface of the printer that for something
		/// to be continued is a response from the printer.
		/// 
		/// </summary>
		/// <param name="objEvent">report event from a printer</param>
		public virtual void  NotifyPrinterResponse(PrinterResponseEvent objEvent)
		{
			// Power-on reset sends power-on reset if a printer responds
			if (objEvent.GetResponseType() == PrinterResponseEvent.DLE_EOT_N && objEvent.GetResponseObjectType() == PrinterResponseEvent.ASB && objEvent.GetResponseInt() == PrinterResponseEvent.RESPONSE_OK)
			{
				int iResetCounter = objEvent.GetResetCounter();
				// A zero reset counter starts no initialization. A nonzero one restarts tracking
				// for that counter.
				if (iResetCounter != 0)
				{
					m_objPrinterInit.InitializeDevice(iResetCounter);
					if (m_objPrinterInit.CheckInitializeProgress(iResetCounter) != PrinterInitializeStatusConstants.PRNINT_INITNOTIFY_COMPLETE)
					{
						m_objBaseConfirmState.StartInitialize(iResetCounter);
					}
				}
			}
		}
		
		
		internal virtual void  setDisplayservice(CommonDisplayService obj)
		{
			this.m_objDisplayService = obj;
		}
		
		
		/// <summary>  Notifies initialization completion from the base for upper.
		/// 
		/// </summary>
		/// <param name="objEvent">initialization completion event from a printer</param>
		public virtual void  NotifyInitComplete(PrinterInitializeEvent objEvent)
		{
			
			string uposVersion=CommonProperties.GetUposVersion();
			if(uposVersion == "false")
			{
				if(m_objDisplayService.DuringDeviceEnable)
				{


					//Remove Comm Power Listener,keeping away from exception in Thread-Stop Event during Notify Init Complete
					DeleteCommPowerListener();
					try
					{
				
						m_objDisplayService.SendInitializeCommand();
				
					}
					catch
					{
						throw;
					}

					finally
					{
					//Add Comm Power Listener
						AddCommPowerListener();	
					}

					// This is skipped if SendInitializeCommand throws. The power listener is still
					// restored by the finally block.
					m_objDisplayService.DuringDeviceEnable = false;
				}
				m_objDisplayService.Device_Intialized = true;
			}
			// Called in every UPOS mode, but not reached when SendInitializeCommand throws.
			m_objBaseConfirmState.EndInitialize(objEvent.GetResetCount());
		}

		/// <summary>  Send the information on electric power. </summary>
		public virtual void  HandleDisplayPortStatusEvent()
		{
			CheckPortOpen();
			
			FireDisplayPortStatusEvent(m_iCurrentPowerState, m_iCurrentEventPowerState, this);
		}
		
		/// <summary>  Send the information on electric power. </summary>
		/// <param name="iPowerStatus">printer power condition</param>
		/// <param name="iEventPowerStatus">event
		/// printer power condition</param>
		/// <param name="objSource">causal object event</param>
		protected virtual void  FireDisplayPortStatusEvent(int iPowerStatus, int iEventPowerStatus, System.Object objSource)
		{
			DisplayStatusEvent objDisplayStatusEvent = new DisplayStatusEvent(iPowerStatus, iEventPowerStatus, objSource);
			if (m_objDisplayStatusEventHandler != null)
				m_objDisplayStatusEventHandler(objDisplayStatusEvent);
		}
		
		protected virtual void  CheckPortInstance()
		{
			if (m_objPort == null)
			{
				throw new DisplayIOException(DisplayIOException.PORT_NOT_INITIALIZED, "The port is not initialized.");
			}
		}
		
		protected virtual void  CheckPortOpen()
		{
			CheckPortInstance();
			
			if (!m_bPortOpen)
			{
				throw new DisplayIOException(DisplayIOException.PORT_NOT_OPEN, "The port is not open.");
			}
		}
		
		protected virtual bool WaitSendEnd(long lTimeout, int iCurrentID)
		{
			bool blResult = false;
			long lStartTime = 0;
			long lNowTime = 0;
			long lParameterTimeout = lTimeout;
			lock (m_objWaitingSendEnd)
			{
				
				// Ticks are 100 ns, so dividing by 10000 gives milliseconds. This start time is
				// only used to shrink the remaining wait after an interrupt.
				lStartTime = DateTime.Now.Ticks/10000; // milisec
				
				// The flag is checked before waiting, under the same lock that CommSendOccurred
				// takes. A completion that arrives before this point is therefore not lost.
				// Completions carrying another ID keep the loop waiting.
				while (!m_bFireSendEvent || m_iSendEventID != iCurrentID)
				{
					try
					{
						if (!System.Threading.Monitor.Wait(m_objWaitingSendEnd, TimeSpan.FromMilliseconds((double)lParameterTimeout)))
						{
							break;
						}
						if (m_bFireSendEvent && m_iSendEventID == iCurrentID)
						{
							break;
						}
					}
					catch (System.Threading.ThreadInterruptedException)
					{
						lNowTime = DateTime.Now.Ticks/10000;
						lParameterTimeout = lTimeout - (lNowTime - lStartTime);
						if (lParameterTimeout <= 0)
						{
							break;
						}
					}
				}
				// The success result depends only on the event type. When no matching event
				// arrived, it still holds COMMON_NOTCOMPLETE from the reset in OutputToDisplay, so
				// the caller reports TIMEOUT.
				if (m_iSendEventType == CommSendConstants.COMMON_SUCCESS)
				{
					blResult = true;
				}
			}
			
			return blResult;
		}
		
		
		protected virtual int GetWaitingTime(int iOutputLength)
		{
			int iReturnTime = iOutputLength * 10;
			float fBaseTime = GetBaseTime();
			iReturnTime = (int) (iReturnTime * fBaseTime);
			// This is the floor for short commands. A 1-byte write at 19200 bps computes to 5 ms
			// and is raised to 20.
			if (iReturnTime < 20)
			{
				iReturnTime = 20;
			}
			return iReturnTime;
		}
		
		protected virtual float GetBaseTime()
		{
			float flReturnTime = 0;
			int iBps = 0;
			if (m_objDisplayPortStruct.GetPortType() == DisplayPortTypeConstants.NETWORK)
			{
				iBps = 19200;
			}
			else if (m_objDisplayPortStruct.GetPortType() == DisplayPortTypeConstants.SERIAL)
			{
				if (m_objDisplayPortStruct.GetPortInitStruct() is SerialInitStruct)
				{
					iBps = ((SerialInitStruct) m_objDisplayPortStruct.GetPortInitStruct()).GetBaudRate();
				}
			}
			else
			{
				iBps = 9600;
			}
			
			// Combined with GetWaitingTime this gives length * 10 * 10000 / bps milliseconds. At
			// 9600 bps the factor is about 1.042, so 100 bytes wait about 1041 ms. At the network
			// rate of 19200 the factor is about 0.521, so the same 100 bytes wait about 520 ms.
			flReturnTime = 10000.0f / iBps;
			
			return flReturnTime;
		}
		
        /// <summary>  Processes output error. </summary>
        /// <param name="iErrorCode">pos printer exception error</param>
        /// <param name="iSendID">transmission ID</param>
        /// <param name="objException">due exception</param>
        protected virtual void  OutputError(int iErrorCode, int iSendID, System.Exception objException)
		{
			try
			{
				// Pending data for this ID is discarded first, and failures here are ignored.
				// OTHERS_ERROR needs a non-null exception for its message.
				m_objPort.RemoveData(CommSendConstants.DATA_COMMON, iSendID, this);
			}
			catch (CommControlException)
			{
			}
			
			string strMessage = "";
			
			switch (iErrorCode)
			{
				case DisplayIOException.TIMEOUT:
					strMessage = "The transmission became timeout.";
					break;
				
				case DisplayIOException.OTHERS_ERROR:
					strMessage = objException.Message;
					break;
				
				default: 
					break;
				
			}
			
			throw new DisplayIOException(iErrorCode, strMessage, objException);
		}

		public virtual int checkPowerstatus()
		{
			int status = 0;

			// Returns the raw port value, without the CommHelper conversion that CheckOnline
			// applies.
			status = m_objPort.GetPowerStatus();
			return status;
		}
		
        /// <summary>  It examines whether it is a state where a device can be used.  (online)<BR>
        /// It is confirmed whether an electric power supply is ON, and it is being on-line. </summary>
        /// <exception cref="DisplayIOException">thrown from control</exception>
        /// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
        protected virtual void  CheckOnline()
		{
			int iCommPowerReport = 0;
			int iPowerStatus = 0;

			bool blError = false;
			int iErrorCode = 0;
			string strMessage = "";
			
			try
			{
				iPowerStatus = m_objPort.GetPowerStatus();// power status

                iCommPowerReport = CommHelper.GetPowerStatus(iPowerStatus,m_iCapPowerReporting,m_objDisplayPortStruct.GetPortInitStruct());
			}
			catch (CommControlException e)
			{
				throw new DisplayIOException(DisplayIOException.OTHERS_ERROR, e.GetMessage(), e);
			}
			
			switch (iCommPowerReport)
			{
				// Only power off, offline and offline-busy block output. Every other status,
				// including unlisted values, passes.
				case DisplayPropertyConstants.Q_POWERREPORTING_POWEROFF: 
					blError = true;
					iErrorCode = DisplayIOException.POWER_OFF;
					strMessage = "The power supply of the device is off.";
					break;
				
				case DisplayPropertyConstants.Q_POWERREPORTING_OFFLINE: 
					blError = true;
					iErrorCode = DisplayIOException.OFFLINE;
					strMessage = "The device is offline.";
					break;
				
				case DisplayPropertyConstants.Q_POWERREPORTING_OFFLINE_BUSY: 
					blError = true;
					iErrorCode = DisplayIOException.BUSY;
					strMessage = "The device is busy.";
					break;

                case DisplayPropertyConstants.Q_POWERREPORTING_POWEROFFOFFEREDONLY_FOROPOS:
					break;
				
				case DisplayPropertyConstants.Q_POWERREPORTING_POWEROFFONLINE: 
					break;
				
				default: 
					break;
				
			}
			
			if (blError)
			{
				throw new DisplayIOException(iErrorCode, strMessage);
			}
		}
		
		protected virtual void  CheckFlowType()
		{
			// For an SMBus connection on a serial port, FIFO flow is switched to XON/XOFF. The
			// change is applied to both the display struct and the serial init struct.
			if (m_objDisplayPortStruct.GetConnectType() == DisplayPropertyConstants.SMBUS_CONNECTTYPE && m_objDisplayPortStruct.GetPortType() == DisplayPortTypeConstants.SERIAL && m_objDisplayPortStruct.GetFlowType() == CommFlowConstants.FIFO)
			{
				if (m_objDisplayPortStruct.GetPortInitStruct() is SerialInitStruct)
				{
					m_objDisplayPortStruct.SetFlowType(CommFlowConstants.XONXOFF);
					((SerialInitStruct) m_objDisplayPortStruct.GetPortInitStruct()).SetFlowType(CommFlowConstants.XONXOFF);
				}
				if (m_objDisplayPortStruct.GetPortType() == DisplayPortTypeConstants.SERIAL)
				{
					m_objDisplayPortStruct.SetFlowType(CommFlowConstants.XONXOFF);
				}
			}
		}

	
        /// <summary>  Device-Initialize</summary>
        public void  Device_Intialize(CommonServiceHelper m_objServiceHelper)
		{
			string uposVersion=CommonProperties.GetUposVersion();
			
			if(uposVersion == "false" && m_objPrinterInit != null)
			{
				//Registers a listener
				try
				{
					m_objBasePrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
				}
				catch (IllegalParameterException e)
				{
				    throw new Microsoft.PointOfService.PosControlException(e.GetMessage(), (Microsoft.PointOfService.ErrorCode)(-1), 0, e);
				}
				
				//Device_Enable flag "on"
				m_objDisplayService.DuringDeviceEnable = true;
				
				
				if(!(m_objDisplayService.Device_Intialized))
				{
					//Reset counter of driver incremented
					int iResetCounter = m_objPrinterInit.GetResetCounter();
					// The incremented counter is given to the response analyzer before
					// InitializeDevice, so both use the same reset counter.
					iResetCounter++;
					m_objBasePrinterResponse.SetPowerCounter(iResetCounter);
				
					//Initialization timer started
					m_objPrinterInit.InitializeDevice(iResetCounter);
					// Initialization is announced only when it is not already complete for this
					// counter.
					if (m_objPrinterInit.CheckInitializeProgress(iResetCounter) != PrinterInitializeStatusConstants.PRNINT_INITNOTIFY_COMPLETE)
					{
						m_objServiceHelper.NotifyInitialization(true, iResetCounter);
						m_objBaseConfirmState.StartInitialize(iResetCounter);
					}
				}
			}
			else if (uposVersion == "false" && m_objPrinterInit == null && m_objDisplayService.m_InitThread != null && !(m_objDisplayService.Device_Intialized))
			{
				try
				{
					m_objDisplayService.ThreadIntialize_Display();
				}
				catch(Microsoft.PointOfService.PosControlException)
				{
					// When display initialization fails, the waiting init thread is resumed
					// instead of the error propagating.
					m_objDisplayService.m_InitThread.ResumeThread();
				}
			}
		}

 
		/// <summary>  Makes a printer instance with the specified object of connecting. </summary>
		/// <param name="objEntry">the information entry on a device</param>
		/// <exception cref="DisplayIOException">thrown from control</exception>
		/// <exception cref="IllegalParameterException">thrown from confirmation condition or control</exception>
		protected virtual void  CreatePrinterInstance(UPOSEntry objEntry)
		{
			string uposVersion=CommonProperties.GetUposVersion();

			// Printer objects exist only for a serial port with a non-empty printer name.
			// Otherwise IsPOSPrinterInstance stays false and CheckPOSPrinter does nothing.
			if (!m_objDisplayPortStruct.GetPOSPrinterName().Equals("") && m_objDisplayPortStruct.GetPortType() == DisplayPortTypeConstants.SERIAL)
			{
				m_objBaseConfirmState = PrinterStateFactory.CreateInstance(objEntry, m_objDisplayPortStruct.GetPOSPrinterName());
				
				m_objPrinterInit = PrinterInitializeFactory.CreateInstance(m_objPort, m_objDisplayPortStruct.GetPrinterInitClassName(), m_objDisplayPortStruct.GetPrinterInitAssemName());
				
				m_objBasePrinterResponse = ResponseAnalyzerFactory.CreateInstance(m_objPort, m_objDisplayPortStruct.GetPrinterAnalyzerClassName(), m_objDisplayPortStruct.GetPrinterAnalyzerAssemName());
				
				if (!IsPOSPrinterInstance())
				{
					throw new DisplayIOException(DisplayIOConst.DISPLAY_ERROR_PRN_CREATE_INSTANCE, "Failed to create an instance of the printer.");
				}
				
				InitalizePrinter();

				// In "true" mode the response listener is added here. In "false" mode
				// Device_Intialize adds it instead.
				if(uposVersion == "true")
				{
					m_objBasePrinterResponse.AddPrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse), false);
				}

				m_objPrinterInit.AddPrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
			}
			
			try
			{
				// Read after InitalizePrinter above. That call therefore passed the value held
				// before this read, which is 10 on the first open. Missing or unreadable entries
				// keep the current value.
				m_iXmlOutputBufferSize = objEntry.GetIntValue("OutputBufferSize");
			}
			catch (System.Exception)
			{
			}
		}
		
		/// <summary>  Delete the instance of a printer. </summary>
		protected virtual void  DestroyPrinterInstance()
		{
			string uposVersion=CommonProperties.GetUposVersion();

			if (m_objBasePrinterResponse != null)
			{
				// This removal matches the "true"-mode registration in CreatePrinterInstance.
				if(uposVersion == "true")
				{
					//delete listenenr which listen print response from printer
					m_objBasePrinterResponse.RemovePrinterResponseListener(new NotifyPrinterResponse(NotifyPrinterResponse));
				}
				ResponseAnalyzerFactory.DeleteInstance(m_objPort);
				m_objBasePrinterResponse = null;
			}
			
			if (m_objPrinterInit != null)
			{
				m_objPrinterInit.RemovePrinterInitializeListener(new NotifyInitComplete(NotifyInitComplete));
				PrinterInitializeFactory.DeleteInstance(m_objPort);
				m_objPrinterInit = null;
			}
			
			if (m_objBaseConfirmState != null)
			{
				PrinterStateFactory.DeleteInstance(m_objBaseConfirmState);
				m_objBaseConfirmState = null;
			}
		}
		
		/// <summary>  Confirms whether an object of the printer was generated. </summary>
		/// <returns>  whether it succeeded in making a printer object
		/// </returns>
		protected virtual bool  IsPOSPrinterInstance()
		{
			return (m_objBaseConfirmState != null && m_objPrinterInit != null && m_objBasePrinterResponse != null);
		}
		
        internal virtual void deleteResponseListener()
        {
            try
            {
                if (m_objBasePrinterResponse != null)
                {
                    //delete listenenr which listen print response from printer
                    m_objBasePrinterResponse.RemovePrinterResponseListener(new NotifyPrinterResponse(this.NotifyPrinterResponse));

                }

            }
            catch (IllegalParameterException)
            {
            }
        }
        /// <summary>  Confirm energization and the off-line condition of the printer.  </summary>
        /// <exception cref="DisplayIOException">if occured an error</exception>
        protected virtual void CheckPOSPrinter()
        {
            if (IsPOSPrinterInstance())
            {
                try
                {
                    m_objBaseConfirmState.ConfirmCondition(PrinterStateConstants.COMMON_CONDITON);
                }
                catch (IllegalParameterException)
                {
                }
                catch (PrinterStateException e)
                {
                    throw new DisplayIOException(DisplayIOException.PRINTER_ERROR, e.GetMessage(), e);
                }
            }
        }

        /// <summary>
        /// Checks the Printer Status
        /// </summary>
        /// <exception cref="DisplayIOException">if occurs an error</exception>
        public void CheckPrinterOnline()
        {
            CheckPOSPrinter();
        }

		/// <summary>  Initialization of the printer has been started. </summary>
		/// <exception cref="DisplayIOException">if occured an error</exception>
		protected virtual void  InitalizePrinter()
		{
			string uposVersion=CommonProperties.GetUposVersion();
			
			if (IsPOSPrinterInstance())
			{
				PrinterStateCapStruct objPrinterCapStruct = m_objPrinterInit.GetPrinterStateCapStruct();
				try
				{
					m_objBaseConfirmState.SetPrinterCapStruct(objPrinterCapStruct);
				}
				catch (IllegalParameterException)
				{
				}
				
				try
				{
					// A pending asynchronous output aborts initialization with a Busy
					// PosControlException instead of a DisplayIOException.
					if (m_objBaseConfirmState.GetAsyncOutputStatus())
					{
					    throw new Microsoft.PointOfService.PosControlException("Under asynchronous output.", Microsoft.PointOfService.ErrorCode.Busy);
					}
				}
                catch (Microsoft.PointOfService.PosControlException e)
				{
					throw e;
				}
				
				m_objPrinterInit.SetDeviceSetting(PrinterSetInitConstants.IF_MEMORYSWITCH, m_objDisplayPortStruct.GetPrinterMemorySwitch());
				m_objBasePrinterResponse.SetStateAnalyze((BaseStateAnalyzer) m_objBaseConfirmState);
				m_objPrinterInit.SetInitializeThreadTime(m_objDisplayPortStruct.GetPrinterInitThreadInterval());
				m_objPrinterInit.SetInitializeTimeout(m_objDisplayPortStruct.GetPrinterInitResponseTimeout());
				m_objPrinterInit.CheckDetailInformation(m_objDisplayPortStruct.GetSupportStatistics());
				m_objPrinterInit.SetDeviceSetting(PrinterSetInitConstants.IF_XMLOUTPUTBUFFERSIZE, m_iXmlOutputBufferSize);
				try
				{
					//In case of Common, it is not necessary to start a printer because of bi-directional communication mode

					if(uposVersion == "true")
					{
						m_objPrinterInit.InitializeDevice();
					}
				}
				catch (Microsoft.PointOfService.PosControlException posExp)
				{
					//The following inserts Resetting to ErrorStatus

					try
					{
						// Passing -1 records the reset into the error state. INITIALIZING and
						// RESETTING are the expected outcomes and are ignored.
						m_objBaseConfirmState.ConfirmCondition(-1);
					}
					catch (IllegalParameterException)
					{
					}
					catch (PrinterStateException e)
					{
						if (e.GetErrorCode() != PrinterStateException.INITIALIZING && e.GetErrorCode() != PrinterStateException.RESETTING)
						{
							throw new DisplayIOException(DisplayIOException.PRINTER_ERROR, e.GetMessage(), e);
						}
					}
					
					
					//For making the information at the time of responder of a printer remain, ASB information, ink-ASB information
					//It will not change even if other inquiries are sent to a printer.
					int iActualASB = m_objPrinterInit.GetLastASB();
					int iActualInkASB = m_objPrinterInit.GetLastInkASB();
					
					// Int32.MinValue means no ASB was captured, so there is nothing to analyze.
					if (iActualASB != Int32.MinValue)
					{
						try
						{
							m_objBaseConfirmState.CheckDetailsOfASB(iActualASB, iActualInkASB);
						}
						catch (PrinterStateException e)
						{
							throw new DisplayIOException(DisplayIOException.PRINTER_ERROR, e.GetMessage(), e);
						}
					}
					
					// Reached whenever InitializeDevice failed without an earlier PRINTER_ERROR
					// being thrown.
					throw new DisplayIOException(DisplayIOException.NOT_OPEN, posExp);
				}
				
				//for communication port open check
				PrinterStateCapStruct objPrinterNewCapStruct = m_objPrinterInit.GetPrinterStateCapStruct();
				try
				{
					m_objBaseConfirmState.SetPrinterCapStruct(objPrinterNewCapStruct);
				}
				catch (IllegalParameterException)
				{
				}
			}
		}
		
		/// <summary> Determines whether blink attribute is set up or not.<BR>
		/// Examine whether the specified attribute includes blink.
		/// </summary>
		/// <param name="iAttributes">Attribute</param>
		/// <returns> true (blink has attribute)
		/// : false (nothing blink attribute)
		/// </returns>
		protected virtual bool  IsBlinkAttribute(int iAttributes)
		{
			// Bit 0 is blink and bit 1 is reverse, in both the UPOS and the device attribute
			// values.
			return ((iAttributes & (1 << 0)) != 0);
		}
		
		/// <summary> Determines whether reverse attribute is set up or not.<BR>
		/// Examine whether the specified attribute includes reverse.
		/// 
		/// </summary>
		/// <param name="iAttributes">Attribute</param>
		/// <returns> true (reverse has attribute)
		/// : false (nothing reverse attribute)
		/// </returns>
		protected virtual bool  IsReverseAttribute(int iAttributes)
		{
			return ((iAttributes & (1 << 1)) != 0);
		}
		
		/// <summary> Create an attribute (blink above all, reverse) Command string to <BR>
		/// Acquire the command string for a device according to the newly set-up attribute.<BR>
		/// It is set to cause only necessary attribute in command.
		/// 
		/// </summary>
		/// <param name="iNewAttributes">The new attribute</param>
		/// <param name="iOutputCommandFlag">Command string</param>
		/// <returns>  acquired command string
		/// </returns>
		protected virtual byte[] CheckAttributeCommand(int iNewAttributes, int iOutputCommandFlag)
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			//In case it is not in a non output command
			if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_WITHOUTCOMMAND) == 0)
			{
				//In case a current attribute is used, provide a newly set-up attribute
				if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_USECURRENTATTRIBUTE) != 0)
				{
					baCommand.Append(GetCurrentAttributeCommand());
				}
				else
				{
					//In case the blink attribute is valid
					if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_BLINK) != 0)
					{
						baCommand.Append(CheckBlinkAttribute(IsBlinkAttribute(iNewAttributes)));
					}
					//In case the reverse attribute is valid
					if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_REVERSE) != 0)
					{
						baCommand.Append(CheckReverseAttribute(IsReverseAttribute(iNewAttributes)));
					}
				}
				
			}
			
			return baCommand.GetBytes();
		}
		
		/// <summary> Create a command string of a current attribute by the formatted display model.<BR>
		/// Return a command string of the blink attribute and the reverse attribute
		/// that it is current when a formatted display is done.
		/// 
		/// </summary>
		/// <returns>  command string
		/// </returns>
		protected virtual byte[] GetCurrentAttributeCommand()
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			baCommand.Append(m_objDisplayIOCommand.GetBlinkAttributeCommand(IsBlinkAttribute(m_iCurrentAttributes), m_iCurrentBlinkRate));

			baCommand.Append(m_objDisplayIOCommand.GetReverseAttributeCommand(IsReverseAttribute(m_iCurrentAttributes)));
			
			return baCommand.GetBytes();
		}
		
		/// <summary> Preserve the set-up attribute.<BR>
		/// Preserve blink and reverse attributes, only when the command
		/// to reflect, such as an output command, is included in the
		/// command to set up.
		/// 
		/// </summary>
		/// <param name="iNewAttributes">set-up attribute</param>
		/// <param name="iOutputCommandFlag">Command string</param>
		protected virtual void  SaveAttributes(int iNewAttributes, int iOutputCommandFlag)
		{
			//In case blink is output command
			if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_BLINK) != 0)
			{
				//Preserve the blink attribute value
				if (IsBlinkAttribute(iNewAttributes))
				{
					m_iCurrentAttributes |= (1 << 0);
				}
				else
				{
					m_iCurrentAttributes &= ~ (1 << 0);
				}
			}
			
			//In case reverse is output command
			if ((iOutputCommandFlag & DisplayIOCommand.OUTPUT_REVERSE) != 0)
			{
				//Preserve the value of the reverse attribute
				if (IsReverseAttribute(iNewAttributes))
				{
					m_iCurrentAttributes |= (1 << 1);
				}
				else
				{
					m_iCurrentAttributes &= ~ (1 << 1);
				}
			}
		}
		
		/// <summary> Set a blink attribute.<BR>
		/// Receiving the blink attribute newly set up, return the command
		/// string needed to change only blink. 
		/// 
		/// </summary>
		/// <param name="bNewBlinkAttribute">blink attribute</param>
		/// <returns>  command string
		/// </returns>
		protected virtual byte[] CheckBlinkAttribute(bool bNewBlinkAttribute)
		{
			return CheckBlinkCommand(bNewBlinkAttribute, m_iCurrentBlinkRate);
		}
		
		/// <summary> Set a blink ratio.<BR>
		/// When a blink ratio is newly to be set up, return a necessary
		/// command string to change the blink ratio only.
		/// 
		/// </summary>
		/// <param name="iNewBlinkRate">new blink</param>
		/// <returns>  command string
		/// </returns>
		protected virtual byte[] CheckBlinkRate(int iNewBlinkRate)
		{
			return CheckBlinkCommand(IsBlinkAttribute(m_iCurrentAttributes), iNewBlinkRate);
		}
		
		/// <summary> Set up blink.<BR>
		/// Receiving a new attribute and Blink ratio, return only
		/// the command string needed to set up blink.
		/// 
		/// </summary>
		/// <param name="bNewBlinkAttribute">new blink abatement</param>
		/// <param name="iNewBlinkRate">blink ratio</param>
		/// <returns>  The command string
		/// </returns>
		protected virtual byte[] CheckBlinkCommand(bool bNewBlinkAttribute, int iNewBlinkRate)
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			//In case abatement currently set up is not complete
			if (m_iCurrentDeviceBrightness != 0)
			{
				//In case it is different from current abatement newly set-up from now on
				if (bNewBlinkAttribute != IsBlinkAttribute(m_iCurrentAttributes) || iNewBlinkRate != m_iCurrentBlinkRate)
				{
					baCommand.Append(m_objDisplayIOCommand.GetBlinkAttributeCommand(bNewBlinkAttribute, iNewBlinkRate));
				}
			}
			
			return baCommand.GetBytes();
		}
		
		/// <summary> For when to set the reverse attribute newly, returning the command string
		/// for the case that it only changes reverse attribute needed.
		/// 
		/// </summary>
		/// <param name="bNewReverseAttribute">the reverse attribute newly set up</param>
		/// <returns>The command string at the time of a cause
		/// </returns>
		protected virtual byte[] CheckReverseAttribute(bool bNewReverseAttribute)
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			//In case it is different from reverse attribute currently set up
			if (IsReverseAttribute(m_iCurrentAttributes) != bNewReverseAttribute)
			{
				baCommand.Append(m_objDisplayIOCommand.GetReverseAttributeCommand(bNewReverseAttribute));
			}
			
			return baCommand.GetBytes();
		}
		
		/// <summary> When a new setting brightness is done, only newly set-up abatement returns
		/// the command string for a set-up necessity of abatement.
		/// 
		/// </summary>
		/// <param name="iNewDeviceBrightness">new set-up abatement</param>
		/// <returns>  command string when a cause value
		/// </returns>
		protected virtual byte[] CheckDeviceBrightness(int iNewDeviceBrightness)
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			//In case it is different from current abatement newly set up
			if (iNewDeviceBrightness != m_iCurrentDeviceBrightness)
			{
				baCommand.Append(m_objDisplayIOCommand.GetDeviceBrightnessCommand(iNewDeviceBrightness));
				
				//When current abatement is 0 the case: - 
				// : displayed to inform a set-up because blink reflects a current setting condition.
				if (m_iCurrentDeviceBrightness == 0)
				{
					baCommand.Append(m_objDisplayIOCommand.GetBlinkAttributeCommand(IsBlinkAttribute(m_iCurrentAttributes), m_iCurrentBlinkRate));
				}
			}
			
			return baCommand.GetBytes();
		}
		
		/// <summary> Dispense the properties that decides a printer electric power report function.<BR>
		/// Dispense the value of electric power report in the value acquired from
		/// a device according to the value defined by UPOS液PrinterPower液.<BR>
		/// Return value is OPOS_PR_NONE (0) <= OPOS_PR_STANDARD (1) <= OPOS_PR_ADVANCED (2).
		/// 
		/// </summary>
		/// <returns>  electric power report function
		/// </returns>
		protected virtual int ConvertCapPowerReporting(int iCapPowerReportingValue)
		{
			int iReturnValue = 0;
			
			// Unmatched capability values return 0.
			switch (iCapPowerReportingValue)
			{
				
				case DisplayPropertyConstants.Q_POWERREPORTING_NONE: 
					iReturnValue = DisplayConstants.OPOS_PR_NONE;
					break;
				
				case DisplayPropertyConstants.Q_POWERREPORTING_STANDARD: 
					iReturnValue = DisplayConstants.OPOS_PR_STANDARD;
					break;
				
				case DisplayPropertyConstants.Q_POWERREPORTING_ADVANCED: 
					iReturnValue = DisplayConstants.OPOS_PR_ADVANCED;
					break;
				}
			
			return iReturnValue;
		}
		
		/// <summary> Blink ratio is converted to a device and UPOS.<BR>
		/// The blink ratio is changed into the control value of a device in UPOS regulation and 
		/// the value converted into the UPOS value. 
		/// 
		/// </summary>
		/// <param name="iBlinkRate">set-up/acquired blink</param>
		/// <param name="bConvertToDeviceValue">device => UPOS时rue, UPOS => device否alse</param>
		/// <returns> converted value confusion
		/// </returns>
		protected virtual int ConvertBlinkRate(int iBlinkRate, bool bConvertToDeviceValue)
		{
			// The boolean true means "value for the device": the input is divided by 100 with
			// half-up rounding, so 149 gives 1, 150 gives 2 and 30000 gives 300, which is then
			// capped. False multiplies by 100, so the default field value of 16 reads back as
			// 1600.
			if (bConvertToDeviceValue)
			{
				//Taken device values is converted into values according to UPOS spec.
				
				//In upper the direction of decimal-point, that synthesizes
				if (iBlinkRate % 100 >= 50)
				{
					iBlinkRate /= 100;
					iBlinkRate ++;
				}
				else
				{
					iBlinkRate /= 100;
				}
				
				//In lower limit to 1
				if (iBlinkRate == 0)
				{
					iBlinkRate = 1;
				}
				
				//In order to adapt for limited by ESC-POS256x1 of the up-conversion limitation, and limited by FS128x1.
				//Limited because of Cause = 255 (== 0)
				if (iBlinkRate >= 255)
				{
					iBlinkRate = 254;
				}
			}
			else
			{
				//Given value is converted the value of the device
				
				//Value set up to device integer type
				iBlinkRate *= 100;
			}
			
			return iBlinkRate;
		}
		
		/// <summary> Device abatement is converted into device and UPOS.<BR>
		/// Brightness of a device is converted into the control value of a device in UPOS regulation 
		/// and the value is converted into the UPOS value which was already controlled. 
		/// 
		/// </summary>
		/// <param name="iDeviceBrightness">The device abatement set-up/acquired</param>
		/// <param name="bConvertToDeviceValue">device => UPOS時rue, UPOS => device否alse</param>
		/// <returns> converted value
		/// </returns>
		protected virtual int ConvertDeviceBrightness(int iDeviceBrightness, bool bConvertToDeviceValue)
		{
			if (bConvertToDeviceValue)
			{
				//UPOS regulation value is converted into the control value of a device
				
				iDeviceBrightness /= DisplayPropertyConstants.PROP_DEVICEBRIGHTNESSCONTROL_DIVISION;
				
				//Limit higher limit
				if (iDeviceBrightness > 4)
				{
					iDeviceBrightness = 4;
				}
			}
			else
			{
				//Device control value is converted into UPOS regulation value
				
				iDeviceBrightness *= DisplayPropertyConstants.PROP_DEVICEBRIGHTNESSCONTROL_DIVISION;
				// This makes the highest device step read back as 100 on the UPOS scale.
				if (iDeviceBrightness == 80)
				{
					iDeviceBrightness = 100;
				}
			}
			return iDeviceBrightness;
		}
		
		/// <summary> Convert attribute information.<BR>
		/// Convert attribute information; from a device to OPOS regulation value.
		/// also from OPOS regulation value to a device.
		/// 
		/// </summary>
		/// <param name="iAttributes">Attribute information</param>
		/// <param name="bConvertToOriginalValue">The conversion direction, UPOS -> original design: true <br>
		/// : original design -> UPOS: false</param>
		/// <returns>  converting result
		/// </returns>
		protected virtual int ConvertAttributes(int iAttributes, bool bConvertToOriginalValue)
		{
			// Both directions keep only bit 0 (blink) and bit 1 (reverse) and drop every other
			// bit. Neither direction changes those two bits.
			int iConvertedAttributes = 0;
			
			//UPOS -> Original
			if (bConvertToOriginalValue)
			{
				if ((iAttributes & (1 << 0)) != 0)
				{
					//Blink
					iConvertedAttributes |= (1 << 0);
				}
				if ((iAttributes & (1 << 1)) != 0)
				{
					//Reverse
					iConvertedAttributes |= (1 << 1);
				}
			
			}
		//Original -> UPOS
			else
			{
				//Blink
				if (IsBlinkAttribute(iAttributes))
				{
					iConvertedAttributes |= (1 << 0);
				}
				//Reverse
				if (IsReverseAttribute(iAttributes))
				{
					iConvertedAttributes |= (1 << 1);
				}
			}
			
			return iConvertedAttributes;
		}
		
		/// <summary> Create the Command string for initialization.<BR>
		/// Make up the text string of every command to be needed to perform initialization. 
		/// 
		/// </summary>
		/// <returns>  final command string
		/// </returns>
		protected virtual byte[] CreateInitializeCommand()
		{
			ByteArray baCommand = new ByteArray(new byte[0]);
			
			// This is the full state replay after a device initialize: current blink and reverse,
			// then brightness. GetCurrentAttributeCommand ignores the brightness-0 suppression
			// used in CheckBlinkCommand.
			baCommand.Append(m_objDisplayIOCommand.GetInitializeCommand());
			baCommand.Append(GetCurrentAttributeCommand());
			baCommand.Append(m_objDisplayIOCommand.GetDeviceBrightnessCommand(m_iCurrentDeviceBrightness));
			
			return baCommand.GetBytes();
		}

		protected int m_iCurrentPowerState = PowerTypeConstants.POWERSTATUS_UNKNOWN;
		
		protected int m_iCurrentEventPowerState = PowerTypeConstants.POWERSTATUS_UNKNOWN;
		
		//current property setting blink rate (ms)
		protected volatile int m_iCurrentBlinkRate = 16;
		
		//current property setting device brightness
		protected volatile int m_iCurrentDeviceBrightness = 4;
		
		private DisplayStatusEventHandler m_objDisplayStatusEventHandler;
		
		protected DisplayIOCommand m_objDisplayIOCommand;
		
		/// <summary>  List of register to DisplayPortControl </summary>
		protected System.Collections.ArrayList m_vDisplayStatusListener;
		
		/// <summary>  Printer power supply function </summary>
		protected int m_iCapPowerReporting;
		
		protected object m_objWaitingSendEnd = new System.Object();
		
		protected int m_iGraphicWindowNo = DisplayIOCommand.NO_GRAPHIC;
		
		/* <summary>  data size of buffer output </summary>
*/
		protected int m_iXmlOutputBufferSize = 10;
		
		private CommonDisplayService m_objDisplayService=null;
		
		protected BasePortControl m_objPort;
		
		protected bool m_bPortOpen;
		
		protected BaseConfirmState m_objBaseConfirmState;
		
		public BasePrinterInitialization m_objPrinterInit;
		
		protected BasePrinterResponseAnalyzer m_objBasePrinterResponse;
		
		protected bool m_bFireSendEvent;
		
		protected int m_iSendEventType;
		
		protected int m_iSendEventID;
		
		protected DisplayPortStruct m_objDisplayPortStruct;
		
		protected int m_iCurrentAttributes;
		
		protected bool m_bSupportZOder;
		
		protected bool m_bTransparent;
	}
}
