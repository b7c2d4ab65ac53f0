/*
 * Implements a serial or USB scanner service on top of the UPOS scanner shim: Open reads the entry
 * and XML configuration, loads a scan data decoder and creates a port object; Claim opens that
 * port and attaches handlers for data, port, power and send events. Incoming bytes are joined into
 * m_abyReceiveBuff and cut into frames by the configured prefix and suffix. Each frame is stored
 * by event id and queued as a DataEvent, and PreFireEvent takes it out, optionally decodes it and
 * publishes ScanData, ScanDataLabel and ScanDataType just before delivery. Port errors, power
 * changes, statistics, firmware and DirectIO calls are turned into UPOS events or exceptions, and
 * while check health runs, frames and errors go to the health dialog instead of becoming events.
 * Calls must follow the UPOS order Open, Claim, enable DeviceEnabled, then Release and Close, and
 * most public operations lock on this.
 */
using System;
using Opos.PointOfService.BasicShimServiceObjects;
using Microsoft.PointOfService;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using com.privato.pos.comm;
using com.privato.upos.scan.decode;
namespace com.privato.upos.scan
{
	
	/// <summary> 
	/// UPOS Scanner
	/// </summary>
	public abstract class CommonScannerService : ScannerShimBasic, CheckHealthCallback, BaseConfigProperties
	{
		/// <summary>
		/// Holds raw frames keyed by DataEventArgs.EventId from the moment SetDataEvent queues the
		/// event until PreFireEvent removes them just before delivery; access goes through
		/// Hashtable.Synchronized wrappers or locks on SyncRoot.
		/// </summary>
		protected System.Collections.Hashtable m_vReceiveData = new System.Collections.Hashtable();
		protected BasePortControl m_objPort;
		protected PortInitStruct m_objPortInitStruct;
		protected BaseScanDataDecoder m_objScanDataDecoder;
		/// <summary>
		/// Empty means frames need no prefix; it is filled from the "Head" entry only when
		/// "UsePrefix" is true.
		/// </summary>
		protected byte[] m_abyPrefix = new byte[0]; // prefix character
		/// <summary>
		/// Filled from the "Term" entry, falling back to the single byte 0x0D when that entry
		/// cannot be read or parsed.
		/// </summary>
		protected byte[] m_abySuffix = new byte[0]; // suffix character
		/// <summary>
		/// Bytes received but not yet closed by a suffix; CommDataOccurred puts them in front of
		/// the next chunk, and ClearInput and InitializeProperties reset it to empty.
		/// </summary>
		protected byte[] m_abyReceiveBuff; // the buffer of a receiving data
		protected XMLParser m_objXmlParser;
		protected bool m_bSupportStatistics;

		protected string m_strStatisticsClassName;
		protected string m_strStatisticsAssemblyName;

		// input setting data of symbology
		protected System.Collections.ArrayList[] m_avSymbologyInfo = new System.Collections.ArrayList[2];

		
		//- - - Common fields - - - - - - - - - - - - - - - - - - -
		protected UPOSEntry m_objEntry;
		protected CommonServiceHelper m_objServiceHelper;
		protected ScannerProperties m_objProperties;
		//- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

		/// <summary>
		/// ErrorEvent
		/// </summary>
		protected event Microsoft.PointOfService.DeviceErrorEventHandler ServiceErrorEvent;
		/// <summary>
		/// Handlers added here are stored on ServiceErrorEvent, which only FireErrorEvent invokes;
		/// Open attaches FireErrorEvent to the base class event, so base error events reach these
		/// handlers through it.
		/// </summary>
		public override event Microsoft.PointOfService.DeviceErrorEventHandler ErrorEvent
		{
			add
			{
				ServiceErrorEvent += value;
			}
			remove
			{
				ServiceErrorEvent -= value;
			}
		}
		
		protected abstract void InitializeDeviceConfig();
		protected abstract void InitializeDeviceProperties();
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CommonScannerService()
		{
			// The properties wrapper and the service helper share base.CommonProperties; version
			// 1.9 stays in effect until InitializeConfig replaces it with the value from the XML
			// file.
			m_objProperties = new ScannerProperties(base.CommonProperties);
			base.CommonProperties.ServiceObjectVersion = new Version(1, 9);
			m_objServiceHelper = new CommonServiceHelper(base.CommonProperties);
		}
		
		// Method to make a state smooth
		private void  CheckOpen()
		{
			// The four wrappers differ only in the two flags they pass to VerifyState, the first
			// paired with claim and the second with enable by their names; property getters use
			// the open-only form and device operations the claim-and-enable form.
			VerifyState(false, false);
		}
		private void  CheckOpenClaim()
		{
			VerifyState(true, false);
		}
		private void  CheckOpenEnable()
		{
			VerifyState(false, true);
		}
		private void  CheckOpenClaimEnable()
		{
			VerifyState(true, true);
		}
		
		/// <summary>
		/// Is the Service Object to perform decoding of the acquired data?
		/// </summary>
		public override bool DecodeData
		{
			get
			{
				CheckOpen();
				return m_objProperties.GetDecodeData();
				
			}
			
			set
			{
				CheckOpen();
				
				m_objProperties.SetDecodeData(value);
			}
			
		}
		/// <summary>
		/// Value of scan data that was read
		/// </summary>
		public override byte[] ScanData
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetScanData();
			}
		}
		/// <summary>
		/// Kind of bar code identified by the device
		/// </summary>
		public override BarCodeSymbology ScanDataType
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetScanDataType();
			}
		}
		/// <summary>
		/// Value of scan data label that was read
		/// </summary>
		public override byte[] ScanDataLabel
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetScanDataLabel();
			}
		}
		/// <summary>
		/// Current value of power status of the device
		/// </summary>
		public override PowerState PowerState
		{
			get
			{
				CheckOpen();
				
				return (PowerState) m_objProperties.GetPowerState();
			}
		}
		
		/// <summary>
		/// Availability of statistics
		/// </summary>
		public override bool CapStatisticsReporting
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetCapStatisticsReporting();
			}
		}
		/// <summary>
		/// Availability of updating statistics
		/// </summary>
		public override bool CapUpdateStatistics
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetCapUpdateStatistics();
			}
		}
		/// <summary>
		/// The string of CheckHealth text
		/// </summary>
		public override string CheckHealthText
		{
			get
			{
				CheckOpen();
				
				return m_objProperties.GetCheckHealthText();
			}
		}
		
		/// <summary>
		/// Start accepting input events (Y cable specific)
		/// </summary>
		public override bool DeviceEnabled
		{
			get
			{
				CheckOpen();//Required in UPOS 1.010 Spec
				
				return base.DeviceEnabled;
			}
			
			set
			{
				// Release sets this property while already holding the lock on this; the monitor
				// is reentrant, so that nested call does not block. Setting the current value
				// again returns early, so the enable steps run only on an actual change.
				lock (this)
				{
					CheckOpenClaim();
					
					if (base.DeviceEnabled == value)
						return ;
					
					base.DeviceEnabled = value;
					
					if (value == true)
					{
						// The power state is read from the port only when the device reports power
						// and the application has turned notification on.
						if ((m_objProperties.GetCapPowerReporting() != (int) PowerReporting.None) && (PowerNotify == PowerNotification.Enabled))
						{
							int status = - 1;
							try
							{
								status = m_objPort.GetPowerStatus();
							}
							catch (CommControlException e)
							{
								// A failed power query is passed on as -1; SetStatusUpdateEvent
								// then stores the mapped state but queues no StatusUpdateEvent for
								// it.
								status = - 1;
							}
							SetStatusUpdateEvent(status);
						}
						
						// Overridable hook, empty here, run only after the device has actually
						// changed from disabled to enabled.
						PerformDeviceEnabled();
					}
				}
			}
			
		}
		
		
	/// <summary>
	/// Checks current capabilities and state of the Service program.
	/// </summary>
		public override System.String CheckHealth(HealthCheckLevel level)
		{
			string temp;
			lock (this)
			{
				CheckOpenClaimEnable();
				
				try
				{
					// The helper runs the check with this object as the callback, which is how the
					// empty BaseCheckHealthCallback members at the end of the class are reached.
					m_objServiceHelper.CheckHealth((int) level, this, null, null);
				}
				finally
				{
					// Only the interactive level copies the helper's text into the properties, and
					// it does so even when the check throws; for other levels the returned text is
					// what the properties already held.
					if (level == HealthCheckLevel.Interactive)
						m_objProperties.SetCheckHealthText(m_objServiceHelper.GetCheckHealthText());
				}
				
				temp = m_objProperties.GetCheckHealthText();
			}
			
			return temp;
			
		}

		protected void FireErrorEvent(object owner, DeviceErrorEventArgs e)
		{
			// Copying the delegate to a local keeps the null test and the call on the same handler
			// list if a handler is removed in between.
			DeviceErrorEventHandler handler = ServiceErrorEvent;
			if (handler != null)
			{
				handler(owner, e);
			}
			// Input errors and Clear responses discard all buffered input; a PosControlException
			// from ClearInput is ignored so the error delivery still completes.
			if ((e.ErrorLocus == ErrorLocus.Input) || (e.ErrorResponse == ErrorResponse.Clear))
			{
				try
				{
					ClearInput();
				}
				catch (PosControlException)
				{
				}
			}
		}

		/// <summary>
		/// Eventが発火した際、Objectにeventを操作する時間を与える。
		/// </summary>
		/// <param name="e"></param>
		protected override void PreFireEvent(DataEventArgs e)
		{
			// With no stored frames the method returns and the previous scan properties stay as
			// they were.
			lock (m_vReceiveData.SyncRoot)
			{
				if (m_vReceiveData.Count == 0)
				{
					return ;
				}
			}

			byte[] data = null;
			byte[] label = new byte[0];
			int type = 0;

			lock (m_vReceiveData.SyncRoot)
			{
				// GetReceiveDataAt also removes the entry; an unknown event id gives an empty
				// array rather than null.
				data = GetReceiveDataAt(e.EventId);
			}

			// When decoding is on, the raw bytes are turned into a string and parsed by the
			// decoder loaded in InitializeProperties.
			if (m_objProperties.GetDecodeData())
			{
				try
				{
					string strData = CommonConvert.ToString(data);
					m_objScanDataDecoder.DecodeData(strData);
				}
				catch (ScanDataDecoderException)
				{
				}
				// A ScanDataDecoderException is swallowed, so these getters return whatever the
				// decoder holds after the failed call.
				data = m_objScanDataDecoder.GetScanData();
				label = m_objScanDataDecoder.GetScanDataLabel();
				type = m_objScanDataDecoder.GetScanDataType();
			}

			// Without decoding, the raw frame is published unchanged with an empty label and
			// symbology type 0.
			m_objProperties.SetScanData(data);
			m_objProperties.SetScanDataLabel(label);
			m_objProperties.SetScanDataType((BarCodeSymbology) type);
		}

		protected override void PreFireEvent(DeviceErrorEventArgs e)
		{
			// Only input errors clear the scan properties; other error loci leave them as they
			// are.
			if (e.ErrorLocus == ErrorLocus.Input)
			{
				m_objProperties.SetScanData(new byte[0]);
				m_objProperties.SetScanDataLabel(new byte[0]);
				m_objProperties.SetScanDataType(0);
			}
		}

		protected override void ResetStatistics(string statistics)
		{
			lock (this)
			{
				// Statistics and firmware calls share this shape: lock, require open, claimed and
				// enabled, then hand the work to the service helper.
				CheckOpenClaimEnable();
				m_objServiceHelper.ResetStatistics(statistics);
				return ;
			}
		}

		protected override void RetrieveStatistics(ref string statistics)
		{
			lock (this)
			{
				CheckOpenClaimEnable();
				statistics = m_objServiceHelper.RetrieveStatistics(statistics);
				return ;
			}
		}

		protected override void UpdateStatistics(string statistics)
		{
			lock (this)
			{
				CheckOpenClaimEnable();
				m_objServiceHelper.UpdateStatistics(statistics);
				return ;
			}
		}

		public override void UpdateFirmware(string strFirmwareFilePath)
		{
			lock (this)
			{
				CheckOpenClaimEnable();
				m_objServiceHelper.UpdateFirmware(strFirmwareFilePath);
				return ;
			}
		}

		protected override void CompareFirmwareVersion(string strFirmwareFilePath, ref int result)
		{
			lock (this)
			{
				CheckOpenClaimEnable();
				result = (int) m_objServiceHelper.CompareFirmwareVersion(strFirmwareFilePath);
				return ;
			}
		}

		protected override void DirectIO(int command, ref int data, ref System.Object obj)
		{
			lock (this)
			{
				CheckOpenClaimEnable();
				
				object param = obj;
				// The third argument must be a non-empty byte array; both checks throw Illegal
				// with extended code 1004 before the command number is even looked at.
				if ((param == null) || (!(param is byte[])))
				{
					throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
				}
				
				byte[] input = (byte[]) param;
				if (input.Length <= 0)
				{
					throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
				}
				
				// Only command 0 is handled, writing the given bytes unchanged to the port; any
				// other command throws Illegal with extended code 1003.
				switch (command)
				{
					case 0: 
						if (m_objPort == null)
						{
                            throw new PosControlException("Could not create an instance.", (ErrorCode)(-1));
						}
						
						try
						{
							System.Int32 flow_type = CommHelper.GetFlowType(m_objPortInitStruct);
							
							// The raw port power status is mapped through CommHelper, and only the
							// two accepted mapped values let the write go ahead; anything else
							// throws Offline.
							int iPower = CommHelper.GetPowerStatus(m_objPort.GetPowerStatus(), (int) CapPowerReporting, m_objPortInitStruct);
							
							if ((iPower != 2001) && (iPower != 2000))
							{
								throw new PosControlException("The device is offline.", ErrorCode.Offline, 0);
							}
							
							// The write runs with asynchronous mode off and switches it back on
							// afterwards; on a port failure the catch also switches it back on,
							// ignores a second failure there, and converts the original exception.
							m_objPort.SetAsyncMode(false);
							m_objPort.WritePortSync(input, 0, input.Length, flow_type, 10000, this);
							m_objPort.SetAsyncMode(true);
						}
						catch (CommControlException cce)
						{
                            try
                            {
                                m_objPort.SetAsyncMode(true);
                            }
                            catch (CommControlException)
                            {
                            }
							throw CreatePosControlException(cce);
						}
						break;
					
					default: 
						throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
					
				}
				// The byte array is handed back unchanged through the ref parameter.
				obj = param;
			}
		}
		
		// Starting method of UPOS
		
		/// <summary>
		/// Claimメソッド
		/// </summary>
		///<param name="timeout">timeout</param>
		public override void  Claim(int timeout)
		{
			lock (this)
			{
				CheckOpen();
				// Accepts -1 or any non-negative timeout; for example -5 throws Illegal with
				// extended code 1004, while 0 and 1000 pass.
				if ((timeout != - 1) && (timeout < 0))
				{
					throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
				}
				// A second Claim while already claimed does nothing.
				if (! Claimed)
				{
					base.Claim(timeout);
					try
					{
						// OpenPort also attaches the port event handlers; if it fails, the base
						// claim is released so the service is not left claimed without an open
						// port.
						OpenPort();
					}
					catch (PosControlException e)
					{
						base.Release();
						throw e;
					}
				}
			}
		}
		
		/// <summary>
		/// Closeメソッド
		/// </summary>
		public override void  Close()
		{
			lock (this)
			{
				CheckOpen();
				// Data events are disabled before Release so no queued data is delivered while the
				// port is being closed.
				if (Claimed == true)
				{
					DataEventEnabled = false;
					Release();
				}
				// The port instance is deleted through the factory with the same init structure
				// that Open used to create it.
				PortControlFactory.DeleteInstance(m_objPortInitStruct);
				
				m_objPort = null;
				m_objPortInitStruct = null;

				// Statistics are saved and removed, then decoder and symbology data are dropped,
				// and only then does the base close run and the error handler get detached.
				DeleteStatistics();
				FinalizeDevice();
				base.Close();
				base.ErrorEvent -= FireErrorEvent;
			}
		}
		
		/// <summary>
		/// Openメソッド
		/// </summary>
		public override void  Open()
		{
			lock (this)
			{
				// Open runs in a fixed order: base open, entry lookup, check health setup,
				// configuration, properties, statistics, port structure, port instance, then event
				// wiring; each failure undoes the steps already done before throwing.
				base.Open();
				
				m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);
				// A missing entry closes the base again and fails with NoService.
				if (m_objEntry == null)
				{
					base.Close();
					throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
				}
				
				// Health check settings are given to the helper before configuration, so they are
				// in place even if a later step fails.
				m_objServiceHelper.SetSupportCheckHealth(4);
				
				m_objServiceHelper.ConfigCheckHealthDialog("Scanner Service", "Scan Barcode", false, "");
				
				try
				{
					// Configuration
					InitializeConfig();
					
					// Initialize of parameter
					InitializeProperties();

					// Setting of statistics
					InitializeStatistics();
				}
				catch (PosControlException e)
				{
					// A configuration or property failure also removes statistics, which
					// InitializeStatistics may already have created.
					DeleteStatistics();
					FinalizeDevice();
					base.Close();
					throw e;
				}
				
				// Establishment of connection with object for communication
				try
				{
					// Any exception while building the port structure from the entry becomes
					// NoService.
					m_objPortInitStruct = CommHelper.GetIoStruct(m_objEntry);
				}
				catch (System.Exception e)
				{
					FinalizeDevice();
					base.Close();
					throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
				}
				
				m_objPort = PortControlFactory.CreateInstance(m_objPortInitStruct);
				if (m_objPort == null)
				{
					FinalizeDevice();
					base.Close();
					throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
				}

				// FireErrorEvent is attached only after every step succeeded, matching the single
				// detach in Close.
				base.ErrorEvent += FireErrorEvent;
				// Port type 2 reports the fixed path "USB"; every other type reports the port name
				// from the init structure.
				if (m_objPortInitStruct.GetPortType() == 2)
					base.DevicePath = "USB";
				else
					base.DevicePath = m_objPortInitStruct.GetPortName();
			}
		}
		
		/// <summary>
		/// Releaseメソッド
		/// </summary>
		public override void  Release()
		{
			lock (this)
			{
				CheckOpen();
				if (Claimed == false)
				{
					throw new PosControlException("The exclusive access right had not been acquired.", ErrorCode.Illegal);
				}
				
				// This goes through the overridden DeviceEnabled setter, which does nothing when
				// the device is already disabled.
				DeviceEnabled = false;
				// ClosePort detaches the handlers first, so no further data arrives while the
				// input is being cleared.
				ClosePort();
				try
				{
					// A failure to clear input is ignored so the base release still runs.
					ClearInput();
				}
				catch (PosControlException e)
				{
				}
				
				base.Release();
			}
		}

		protected override void ClearInputImpl()
		{
			CheckOpenClaim();
			if (m_vReceiveData == null)
				return ;
			// Drops both the frames waiting for delivery and any partial frame in the receive
			// buffer.
			RemoveAllReceiveData();
		}

		public override void ClearInputProperties()
		{
			CheckOpenClaim();
			// Resets the three scan properties to empty data, empty label and Unknown symbology.
			m_objProperties.SetScanData(new byte[0]);
			m_objProperties.SetScanDataLabel(new byte[0]);
			m_objProperties.SetScanDataType(BarCodeSymbology.Unknown);
		}
		
		/// <summary>
		/// Eventを発生させるメソッド
		/// </summary>
		/// <param name="commPortEvent">イベントの種類：CommPortEvent</param>
		private void  CommPortOccurred(CommPortEvent commPortEvent)
		{
			// Port errors are ignored while the device is disabled.
			if (! DeviceEnabled)
			{
				return ;
			}
			
			// During check health the error goes to the dialog; otherwise it becomes an input
			// error event with extended code 6001.
			if (m_objServiceHelper.IsHealthMode())
			{
				// Check Health 中
				SetHealthMessage("Scanner Read Error", "Input Error", true, 6001);
			}
			else
			{
				SetErrorEvent(6001);
			}			
		}
		
		/// <summary>
		/// Eventを発生させる
		/// </summary>
		/// <param name="commSendEvent">イベントの種類：CommSendEvent</param>
		private void  CommSendOccurred(CommSendEvent commSendEvent)
		{
			// nothing
		}
		
		/// <summary>
		/// Eventを発生させる
		/// </summary>
		/// <param name="commPowerEvent">イベントの種類：CommPowerEvent</param>
		private void  CommPowerOccurred(CommPowerEvent commPowerEvent)
		{
			// Power changes are ignored while disabled or while the application has power
			// notification turned off.
			if (! DeviceEnabled)
			{
				return ;
			}
			// It furthermore becomes in no check a PowerNotification condition
			if (PowerNotify == PowerNotification.Disabled)
			{
				return ;
			}
			
			SetStatusUpdateEvent(commPowerEvent.GetPower());
		}
		
		/// <summary>
		/// Eventを発生させる
		/// </summary>
		/// <param name="commDataEvent">イベントの種類：CommDataEvent</param>
		private void  CommDataOccurred(CommDataEvent commDataEvent)
		{
			// Stop received immediately although the state which cannot process was not checked
			if (State == ControlState.Error || ! DeviceEnabled)
			{
				return ;
			}
			
			// Chunks are not processed in the Error state or while disabled; otherwise a new chunk
			// is appended after any bytes left over from earlier chunks.
			byte[] received_data = commDataEvent.GetData();
			int received_length;
			if (m_abyReceiveBuff.Length > 0)
			{
				received_length = (commDataEvent.GetData()).Length + m_abyReceiveBuff.Length;
				received_data = new byte[received_length];
				
				System.Array.Copy(m_abyReceiveBuff, 0, received_data, 0, m_abyReceiveBuff.Length);
				System.Array.Copy(commDataEvent.GetData(), 0, received_data, m_abyReceiveBuff.Length, commDataEvent.GetLength());
			}
			
			m_abyReceiveBuff = received_data;
			
			byte[] data = null;
			int pos = 0;
			int start = new int();
			int length = new int();
			int end = new int();
			bool prefix_check = false;
			bool end_check = false;
			bool remain_check = true;
			
			if (m_abyPrefix.Length == 0)
			{
				prefix_check = true;
			}
			// An empty buffer skips the framing loop entirely.
			if (m_abyReceiveBuff.Length == 0)
				remain_check = false;
			
			while (remain_check)
			{
				// Each pass starts over on what remains after the previous frame, so one chunk can
				// produce several data events.
				received_data = m_abyReceiveBuff;
				start = 0;
				end = 0;
				prefix_check = false;
				if (m_abyPrefix.Length == 0)
				{
					prefix_check = true;
				}
				end_check = false;
				
				// - - - It is the change part of a prefix - - - - - - - - - -
				for (pos = 0; pos < received_data.Length; pos++)
				{
					// With an empty prefix, IsByteArrayEquals matches every in-range position, but
					// the length test keeps start at 0; with a prefix, each later prefix match
					// moves start forward, so a frame starts at the last prefix seen before its
					// suffix.
					if (IsByteArrayEquals(m_abyPrefix, received_data, pos) == true)
					{
						if (m_abyPrefix.Length > 0)
						{
							start = pos;
							// Skips the rest of the prefix; the loop's own increment then moves
							// past its last byte.
							pos += m_abyPrefix.Length - 1;
							prefix_check = true;
						}
					}
					// A suffix counts only once a prefix has been seen, or at once when no prefix
					// is configured.
					if (IsByteArrayEquals(m_abySuffix, received_data, pos) == true)
					{
						if (prefix_check == true)
						{
							pos += m_abySuffix.Length;
							// pos now points just past the suffix, so end is the frame length
							// including both delimiters.
							end = pos - start;
							end_check = true;
							
							break;
						}
					}
				}
				
				
				// - - - A delimiter check not materialized - - - - - - - - - - - - -
				if (! prefix_check)
				{
					// A configured prefix that appears nowhere in the buffer raises extended code
					// 6002, or a health message, and returns without emitting data or trimming the
					// buffer.
					if (m_objServiceHelper.IsHealthMode())
					{
						// Check Health 中
						SetHealthMessage("Scanner Read Error", "Scanner Read Error", true, 6002);
					}
					else
					{
						SetErrorEvent(6002);
					}
					
					return ;
				}
				
				// - - - Suffix nothing check - - - - - - - - - - - - - - - -
				if (! end_check)
				{
					// Wait for the rest of the data
					break;
				}
				
				// - - - - - in case unused - - - - - - - - - - - -
				length = end - m_abyPrefix.Length - m_abySuffix.Length;
				// Example with prefix 0x02 and suffix 0x0D: the buffer 02 41 42 0D 02 43 gives
				// start 0, pos 4 and end 4, so length is 4 - 1 - 1 = 2, copying starts at index 1
				// and the frame is 41 42; the bytes 02 43 stay buffered until a later suffix
				// arrives.
				start += m_abyPrefix.Length;
				data = new byte[length];
				
				System.Array.Copy(received_data, start, data, 0, length);
				
				
				// - - - Start next receipt - - - - - - - - - - - -
				m_abyReceiveBuff = new byte[received_data.Length - pos];
				// Bytes after the suffix become the new buffer; an empty result ends the loop
				// below.
				System.Array.Copy(received_data, pos, m_abyReceiveBuff, 0, m_abyReceiveBuff.Length);
				
				
				// - - - Carry out Event generation - - - - - - - - - -
				SetDataEvent(0, data);
				
				// - - - There is nothing not processing to the post - -
				if (m_abyReceiveBuff.Length == 0)
					remain_check = false;
			}
		}
		
		//- - - Edit method - - - - - - - - - - - - - - - - - - - - - - - - - - -

		// Configuration method of UPOS
		
		/// <summary>
		/// Acquisition of     containing information and XML file of entry
		/// Generation method of TmService from analysis of XML file
		/// </summary>
		protected virtual void  InitializeConfig()
		{
			// Optional entries that cannot be read keep their defaults; only "ConfigurationFile"
			// is required, and a missing or empty value fails with NoService.
			bool use_prefix = false;
			try
			{
				use_prefix = m_objEntry.GetBooleanValue("UsePrefix");
			}
			catch (System.Exception e)
			{
			}
			
			// - - - - - - - - - - Acquisition of Head - - - - - - - - - -
			m_abyPrefix = new byte[0];
			try
			{
				if (use_prefix)
				{
					m_abyPrefix = ParseBytes(m_objEntry.GetStringValue("Head"));
				}
			}
			catch (System.Exception e)
			{
			}
			
			// - - - - - - - - - - Acquisition of Term - - - - - - - - - -
			try
			{
				// A missing or malformed "Term" falls back to a carriage-return suffix instead of
				// failing.
				m_abySuffix = ParseBytes(m_objEntry.GetStringValue("Term"));
			}
			catch (System.Exception e)
			{
				m_abySuffix = new byte[1];
				m_abySuffix[0] = 0x0D; // Suffix =="CR" -----default value
			}
			
			
			// - - - - SupportStatistics - - - - - - - - - - - - -
			try
			{
				m_bSupportStatistics = m_objEntry.GetBooleanValue("SupportStatistics");
			}
			catch (System.Exception e)
			{
			}
			
			// - - - Analysis of XML file - - - - - - - - - - - - - - - -
			System.String xmlfile_dirpath = "";
			try
			{
				xmlfile_dirpath = m_objEntry.GetStringValue("ConfigurationFile");
			}
			catch (System.Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			if (xmlfile_dirpath.Length == 0)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
			}
			
			try
			{
				// The XML file is parsed, then the tree for this device name is loaded and its
				// settings are read.
				XMLParser.ExecuteParser(xmlfile_dirpath);
				
				m_objXmlParser = new XMLParser();
				m_objXmlParser.LoadDeviceTree(CommonProperties.DeviceName);
				BaseXMLDeviceInfo deviceInfo = m_objXmlParser.GetDeviceInfo(CommonProperties.DeviceName);
				
				// StatisticsClass
				m_strStatisticsClassName = deviceInfo.GetValue("Common", "Statistics");
				// Class and assembly names of the statistics object are stored for
				// InitializeStatistics.
				m_strStatisticsAssemblyName = deviceInfo.GetValue("Common", "StatisticsAssem");
				
				// ScannerVersion
				string strVersion = deviceInfo.GetValue("ScannerVersion", "ServiceObjectVersion");
				// The version string is split by position: one digit major, three digits minor,
				// the rest build; for example "1014001" gives 1, 14 and 1.
				CommonProperties.ServiceObjectVersion = new Version(
					int.Parse(strVersion.Substring(0, 1)),
					int.Parse(strVersion.Substring(1, 3)),
					int.Parse(strVersion.Substring(4)));
			}
			catch (IllegalParameterException ipe)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, ipe);
			}
			catch (XMLParserException xpe)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, xpe);
			}
			catch (System.Exception e)
			{
				// Any other failure, including a malformed version string, becomes a
				// PosControlException with error code -1.
				throw new PosControlException(e.Message, (ErrorCode)(-1), e);
			}
			
			
			// - - - Acquisition of Symbology information - - - - - - - - - - - -
			m_avSymbologyInfo[0] = new System.Collections.ArrayList(0); // Object
			m_avSymbologyInfo[1] = new System.Collections.ArrayList(0); // status
			
			// The subclass reads its own configuration last, after prefix, suffix and XML data are
			// in place.
			InitializeDeviceConfig();
		}
		
		protected virtual void  InitializeProperties()
		{
			// Properties are reset on every Open, then statistics capabilities are set from the
			// "SupportStatistics" entry.
			m_objProperties.Reset();
			
			m_objProperties.SetCapStatisticsReporting(m_bSupportStatistics);
			m_objProperties.SetCapUpdateStatistics(m_bSupportStatistics);
			
			// Initialization of Properties
			// Scanner
			InitializeDeviceProperties();
			
			// Each Open starts with an empty receive buffer.
			m_abyReceiveBuff = new byte[0];
			
			// - - - - Scan Decoder - - - - - - - - - - - - - - - -
			try
			{
				String assemblyNmme = m_objXmlParser.GetValue("ScannerDecode", "ScanDecodeAssem");
				String strDecodeClassName = m_objXmlParser.GetValue("ScannerDecode", "ScanDecode");

				// Without an assembly name the decoder class is found by Type.GetType and built
				// with its parameterless constructor.
				if (assemblyNmme == null || assemblyNmme.Equals(""))
				{
					Type classType = Type.GetType(strDecodeClassName);
					
					System.Reflection.ConstructorInfo ctor = classType.GetConstructor(Type.EmptyTypes);
					m_objScanDataDecoder = (ScanDataDecoder)ctor.Invoke(null);
				}
				else
				{
					System.Runtime.Remoting.ObjectHandle handle;
					try
					{
						// With an assembly name, loading by assembly name is tried first, and on
						// any failure the name is used as a file path through CreateInstanceFrom.
						handle = System.Activator.CreateInstance(assemblyNmme, strDecodeClassName);
					}
					catch
					{
						handle = System.Activator.CreateInstanceFrom(assemblyNmme, strDecodeClassName);
					}
					
					System.Object assem = handle.Unwrap();
					// The loaded object must be a ScanDataDecoder; anything else fails with
					// NoService.
					if (!(assem is ScanDataDecoder))
					{
						throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
					}
					
					m_objScanDataDecoder = (ScanDataDecoder) assem;
				}
			}
			catch (CommControlException cce)
			{
				throw new PosControlException(cce.Message, (ErrorCode)(-1), cce);
			}
			catch (System.Exception e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
			
			try
			{
				// The decoder gets the symbology names and statuses collected during
				// configuration.
				BaseSymbologyInfo symbologyInfo = GetSymbologyInfo();
				
				m_objScanDataDecoder.SetSymbologyInfo(symbologyInfo);
			}
			catch (ScanDataDecoderException e)
			{
				throw new PosControlException("Open()", (ErrorCode)(-1), e);
			}
		}

		/// <summary>
		/// Open,Instantiate time, and generate method of TMStatics
		/// </summary>
		protected void  InitializeStatistics()
		{
			// If it does not support, it is completed as it is.
			if ((!m_objProperties.GetCapStatisticsReporting()) && (!m_objProperties.GetCapUpdateStatistics()) && (!m_bSupportStatistics))
				return ;
			
			// Nothing is set up when statistics are not supported; after InitializeProperties both
			// capabilities start from m_bSupportStatistics, so all three flags agree unless a
			// subclass changes them.
			m_objServiceHelper.SetCapability(m_objProperties.GetCapStatisticsReporting(), m_objProperties.GetCapUpdateStatistics());
			m_objServiceHelper.CreateDataStruct(m_strStatisticsClassName, m_strStatisticsAssemblyName, "", "", 0, CommonProperties.DeviceName);
			m_objServiceHelper.CreateStatisticsInstance(null);
		}
		
		protected void  DeleteStatistics()
		{
			// If it does not support, it is completed as it is.
			if ((!m_objProperties.GetCapStatisticsReporting()) && (!m_objProperties.GetCapUpdateStatistics()) && (!m_bSupportStatistics))
				return ;
			
			// Statistics data is saved before the instance is deleted.
			m_objServiceHelper.SaveStatisticsData(true);
			m_objServiceHelper.DeleteStatisticsInstance();
		}
		
		protected virtual void  FinalizeDevice()
		{
			// Drops the decoder, the receive buffer and both symbology lists; the null checks let
			// it run after a partial Open.
			m_objScanDataDecoder = null;
			
			m_abyReceiveBuff = null;
			
			if (m_avSymbologyInfo[0] != null)
			{
				m_avSymbologyInfo[0].RemoveRange(0, m_avSymbologyInfo[0].Count);
				m_avSymbologyInfo[0] = null;
			}
			
			if (m_avSymbologyInfo[1] != null)
			{
				m_avSymbologyInfo[1].RemoveRange(0, m_avSymbologyInfo[1].Count);
				m_avSymbologyInfo[1] = null;
			}
		}
		
		protected virtual void  OpenPort()
		{
			try
			{
				// Handlers are attached only after the port opened, so a failed open leaves no
				// handlers behind.
				m_objPort.OpenPort();
				m_objPort.DataEvent += CommDataOccurred;
				m_objPort.PortEvent += CommPortOccurred;
				m_objPort.PowerEvent += CommPowerOccurred;
				m_objPort.SendEvent += CommSendOccurred;
			}
			catch (CommControlException e)
			{
				// Statistics do not know the name of a port here
				// Therefore, the quantity of 1012 errors of a port is counted here.
				m_objServiceHelper.CountData(1012, 1);
                // The port error is converted by CreatePosControlException to a UPOS error code.
                throw CreatePosControlException(e);
            }
		}
		
		protected virtual void  ClosePort()
		{
			try
			{
				// Handlers are removed before the port closes, and any port failure on close is
				// ignored.
				m_objPort.DataEvent -= CommDataOccurred;
				m_objPort.PortEvent -= CommPortOccurred;
				m_objPort.PowerEvent -= CommPowerOccurred;
				m_objPort.SendEvent -= CommSendOccurred;
				
				m_objPort.ClosePort();
			}
			catch (CommControlException e)
			{
			}
		}
		
		protected virtual void  SetDataEvent(int iStatus, byte[] abyData)
		{
			// During check health a frame is shown as text in the dialog and marks the check
			// complete; no data event is queued.
			if (m_objServiceHelper.IsHealthMode())
			{
				// Under Check Health
				string strText;
				
				strText = CommonConvert.ToString(abyData);
				SetHealthMessage("Complete", strText, false, 0);
				
				return ;
			}
			
			// The frame is stored under the new event's id before the event is queued, so
			// PreFireEvent can find it.
			System.Collections.Hashtable received_list = System.Collections.Hashtable.Synchronized(m_vReceiveData);
			DataEventArgs dataEventArgs = new DataEventArgs(0);
			received_list.Add(dataEventArgs.EventId, abyData);

			QueueEvent(dataEventArgs);

			// With AutoDisable set, each frame disables the device until the application enables
			// it again.
			if (AutoDisable)
			{
				DeviceEnabled = false;
			}
			
			// Counts one received frame in the statistics under extended code 7001.
			m_objServiceHelper.CountData(7001, 1);
		}
		
		/// <param name="iErrorCodeExtended"></param>
		protected virtual void  SetErrorEvent(int iErrorCodeExtended)
		{
			int errorCodeExtended = iErrorCodeExtended;
			// While data events are still waiting for delivery, extended code 6003 replaces the
			// given code.
			if (DataCount > 0)
			{
				errorCodeExtended = 6003;
			}
			
			// Every error from this method is a Failure on the input side with ContinueInput as
			// the default response.
			DeviceErrorEventArgs errorEvent = new DeviceErrorEventArgs(ErrorCode.Failure,
													errorCodeExtended, 
													ErrorLocus.Input, 
													ErrorResponse.ContinueInput);

			QueueEvent(errorEvent);
		}

		/// <summary>
		/// Event Generation
		/// </summary>
		/// <param name="iStatus">Sensor status</param>
		protected virtual void  SetStatusUpdateEvent(int iStatus)
		{
			lock (this)
			{
				// The raw status is mapped with the device's power reporting capability; when the
				// mapped state equals the stored one, nothing is stored or queued.
				int nStatus = CommHelper.GetPowerStatus(iStatus, m_objProperties.GetCapPowerReporting(), m_objPortInitStruct);
				// The state itself does not change
				if (m_objProperties.GetPowerState() == nStatus)
				{
					return ;
				}
				// Keep new Status in inside variable
				m_objProperties.SetPowerState(nStatus);
				// A raw status of -1, used for a failed query, updates the stored state but never
				// produces an event.
				if (iStatus != - 1)
				{
					// Event generation
					nStatus = CommHelper.GetEventPowerStatus(iStatus, m_objProperties.GetCapPowerReporting(), m_objPortInitStruct);
					StatusUpdateEventArgs statusUpdateEventArgs = new StatusUpdateEventArgs(nStatus);

					QueueEvent(statusUpdateEventArgs);
				}
			}
		}
		
		protected virtual void  SetHealthMessage(System.String strMessage, System.String strText, bool bError, int iExtendError)
		{
			// Does nothing outside check health mode; otherwise it fills the dialog and marks it
			// as error or complete.
			if (! m_objServiceHelper.IsHealthMode())
				return ;
			
			BaseCheckHealth healthDialog = m_objServiceHelper.GetHealthDialog();
			healthDialog.SetMessage(strMessage);
			healthDialog.SetTextField(strText);
			
			if (bError)
			{
				// The error is wrapped as a Failure exception carrying the given extended code.
				healthDialog.SetError(new PosControlException(strMessage, ErrorCode.Failure, iExtendError));
			}
			else
			{
				healthDialog.SetComplete();
			}
		}
		
		protected virtual void  PerformDeviceEnabled()
		{
			// There is nothing particularly.
		}
		
		protected virtual void  RemoveAllReceiveData()
		{
			// The synchronized wrapper shares its data with m_vReceiveData, so clearing it empties
			// the table itself.
			if (m_vReceiveData != null)
			{
				System.Collections.Hashtable received_list = System.Collections.Hashtable.Synchronized(m_vReceiveData);
				received_list.Clear();
				received_list = null;
			}
			m_abyReceiveBuff = new byte[0];
		}
		
		protected virtual byte[] GetReceiveDataAt(int iIndex)
		{
			byte[] ret = null;
			// Takes and removes the frame in one step, so each stored frame is delivered at most
			// once.
			System.Collections.Hashtable received_list = System.Collections.Hashtable.Synchronized(m_vReceiveData);
			if (received_list.ContainsKey(iIndex))
			{
				ret = (byte[]) received_list[iIndex];
                received_list.Remove(iIndex);
            }
			else
			{
				return new byte[0];
			}
			return ret;
		}
		
		protected virtual BaseSymbologyInfo GetSymbologyInfo()
		{
			BaseSymbologyInfo symbologyInfo = new SymbologyInfo();
			
			System.String name = null;
			System.Int32 status = 0;
			// The two lists are read by the same index, name from index 0 and status from index 1,
			// so they must stay the same length.
			System.Int32 size = m_avSymbologyInfo[0].Count;
			for (int i = 0; i < size; i++)
			{
				// The safeguard is not to become excessive.
				if (i >= size)
					break;
				
				name = (System.String) m_avSymbologyInfo[0][i];
				status = (System.Int32) m_avSymbologyInfo[1][i];
				
				try
				{
					symbologyInfo.Add(name, status);
				}
				catch (ScanDataDecoderException e)
				{
					// The first pair the decoder rejects ends the loop; later pairs are not added.
					break;
				}
			}
			
			return symbologyInfo;
		}

        /// <param name="strData">string of storage</param>
		/// <returns>Object saved in byte[] type</returns>
        protected virtual byte[] ParseBytes(System.String strData)
		{
			// Parses comma-separated hexadecimal tokens of exactly four characters with a
			// lowercase "0x" prefix, for example "0x02,0x0D" gives bytes 02 and 0D; an empty
			// string gives an empty array.
			if (strData.Length == 0)
				return new byte[0];
			
			char[] delimiter = new char[]{','};
			string[] tokenArray = strData.Split(delimiter);
			
			byte[] ret = new byte[tokenArray.Length];
			
			bool errorflag = false;
			for (int i = 0; i < tokenArray.Length; i++)
			{
				// A token such as " 0x0D" with a space, or "0X0D", fails the length or prefix test
				// and causes NoService.
				if (tokenArray[i].Length != 4)
				{
					errorflag = true;
					break;
				}
				if (! tokenArray[i].StartsWith("0x"))
				{
					errorflag = true;
					break;
				}
				ret[i] = System.Convert.ToByte(tokenArray[i].Substring(2, 2), 16);
			}
			
			if (errorflag)
				throw new PosControlException("Value is illegal.configuration.", ErrorCode.NoService);
			
			return ret;
		}

		protected virtual bool IsByteArrayEquals(byte[] abyBase, byte[] abySource, int iStart)
		{
			// Returns false when the pattern would run past the end or the start lies outside the
			// source; an empty pattern matches at every valid start.
			if ((abySource.Length - iStart) < abyBase.Length || iStart >= abySource.Length)
			{
				return false;
			}
			
			bool equals = true;
			
			for (int i = 0; i < abyBase.Length; i++)
			{
				if (abyBase[i] != abySource[i + iStart])
				{
					equals = false;
					break;
				}
			}
			
			return equals;
		}
		
		protected Microsoft.PointOfService.PosControlException CreatePosControlException(CommControlException orgException)
		{
			int eC = orgException.GetErrorCode();
			string msg = orgException.Message;
			int uposEC;
			int msEC;

			// Maps a port error code to a UPOS error code, an extended code and a message; codes
			// not listed keep the original message with error code -1 and extended code 0.
			switch (eC)
			{
				// The port has been opened
				case 11:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 1005;
					msg = "The port is already open.";
					break;
				// Port specification is illegal.
				case 3:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 1001;
					msg = "The port name is illegal, or couldn't be connected to the device.";
					break;
				// Device busy
				case 13:
					uposEC = (int) ErrorCode.Offline;
					msEC = 0;
					msg = "The device is busy.";
					break;
				// On the other hand, the exception FatalError
				case 21:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 0;
					msg = orgException.Message;
					break;
				// In addition, an Exception of ThreadError
				case 20:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 1005;
					msg = orgException.Message;
					break;
				// Initial data set up which is not used
				case 7:
					uposEC = (int) ErrorCode.NoService;
					msEC = 0;
					msg = "The contents of the initialization information class are illegal.";
					break;
				// The native method mistake of DLL
				case 10:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 0;
					msg = "Failed the native method processing.";
					break;
				// Property to indicate illegal processing requests
				case 2:
					uposEC = (int) ErrorCode.Closed;
					msEC = 0;
					msg = "It is not initialized.";
					break;
				// Property to indicate illegal processing requests
				case 4:
					uposEC = (int) ErrorCode.NotClaimed;
					msEC = 0;
					msg = "The port is not open.";
					break;
				// The port or endpoint which is not carrying out specification
				case 9:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 1003;
					msg = "The setting is not supported.";
					break;
				// Parameter specification is illegal.
				case 8:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 1004;
					msg = "Parameter is illegal.";
					break;
				// The port was already opened.
				case 5:
					uposEC = (int) ErrorCode.Offline;
					msEC = 1001;
					msg = "The port is being used by the other system.";
					break;
				// Power is off.
				case 12:
					uposEC = (int) ErrorCode.NoHardware;
					msEC = 0;
					msg = "The power supply of the device is off.";
					break;
				// In addition, an Exception of IOError
				case 6:
					uposEC = (int) ErrorCode.Illegal;
					msEC = 0;
					msg = "Failed in the acquisition of the input/output stream.";
					break;
				default: 
					uposEC = - 1;
					msEC = 0;
					break;
			}

			return new PosControlException(msg, (ErrorCode)uposEC, msEC, orgException);
		}
		
		
		//- - - BaseCheckHealthCallback Member - - - - - - - - - - - - - - - - - - - - - - - - -
		
		public void DoCheckHealthExternal()
		{
		}
		
		/// <summary>
		/// The check health callbacks are left empty; the helper itself drives the check.
		/// </summary>
		public void ActionCheckHealthInteractive(BaseCheckHealth dlg)
		{
		}

		public void DoCheckHealthInternal()
		{
		}
		
		//- - - UPOSProperty Member - - - - - - - - - - - - - - - - - - - - - - - - - - - -

		public virtual string GetPropertyValue(string strPropertyName)
		{
			string ret = "";
			// "deviceCategory" and "jposVersion" are built from the ServiceObjectAttribute; any
			// other name is looked up in the configuration properties.
			switch (strPropertyName)
			{
				case "deviceCategory":
					ret = GetServiceObjectAttribute().Type.ToString();
					break;
				
				case "jposVersion":
					int iMajor = GetServiceObjectAttribute().UposVersionMajor;
					ret = iMajor.ToString();
					ret += ".";
					ret += GetServiceObjectAttribute().UposVersionMinor.ToString();
					break;

				default:
					ret = GetConfigurationProperty(strPropertyName);
					break;
			}
			
			return ret;
		}

		protected Microsoft.PointOfService.ServiceObjectAttribute GetServiceObjectAttribute()
		{
			// Searches the runtime type's attributes, inherited ones included, and returns the
			// first ServiceObjectAttribute found, or null when there is none.
			Type type = GetType();
			object[] attr = type.GetCustomAttributes(true);
			
			ServiceObjectAttribute attribute = null;
			foreach (object ele in attr)
			{
				if (ele is ServiceObjectAttribute)
				{
					attribute = (ServiceObjectAttribute) ele;
					break; // foreach
				}
			}
			return attribute;
		}
	}
}
