using System;
using System.Threading;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.upos.firm;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;

namespace com.privato.upos.drw
{
	/// <summary>
	/// The cash drawer service of a drawer that hangs on a printer: it kicks the drawer through
	/// the printer's port (CashDrawerPortControl) and tells whether it is open from the printer's
	/// automatic status back. The model's class (StandardService) names the device.
	/// </summary>
	/// <remarks>
	/// The entry gives PortName, PortType, PhysicalPrinterName (the printer) and ConfigurationFile
	/// (the device-information file; its device of this DeviceName names the printer's
	/// initialization, response analyzer and exception creator, and the statistics and firmware
	/// classes); and, each with its default, the drawer settings of CashDrawerSettingsStruct
	/// (PinNumber, OnTime, OffTime, PulseStep, OpenPulseLevel, ForceSendSupport,
	/// StatusMultiDrawerDetect) and InitializeResponseTimeout, InitializeThreadTime,
	/// MemorySwitch, SupportStatistics, SupportFirmware, FirmProgressRange,
	/// FirmNotifyAllProgressEvents. The printer is initialized in Claim.
	/// </remarks>
	public abstract class CommonCashDrawerService : CashDrawer, CashDrawerEventCallback, CheckHealthCallback,
		BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener
	{
		/// <summary>Statistics the drawer counts (StatisticsDefinition.xml, category CashDrawer).</summary>
		public const int STAT_DRAWER_GOOD_OPEN = 3001;
		public const int STAT_DRAWER_FAILED_OPEN = 3002;

		/// <summary>StatusUpdateEvent of the open drawer (CASH_SUE_DRAWEROPEN; 0 is closed).</summary>
		public const int CASH_SUE_DRAWEROPEN = 1;

		private readonly ShimDeviceState m_objState;

		protected CashDrawerProperties m_objProperties;
		protected CommonServiceHelper m_objServiceHelper;
		protected CashDrawerPortControl m_objPortControl;
		protected CashDrawerSettingsStruct m_objDrawerSettings;
		protected UPOSEntry m_objEntry;
		protected BaseXMLDeviceInfo m_objXMLDeviceInfo;

		protected string m_strXmlStatisticsClass = "";
		protected string m_strXmlStatisticsClassAssem = "";
		protected string m_strXmlFirmwareClass = "";
		protected string m_strXmlFirmwareClassAssem = "";
		protected bool m_bXmlSupportStatistics;
		protected bool m_bXmlSupportFirmware;
		protected bool m_bXmlFirmNotifyAllProgressEvents;
		protected int m_iXmlFirmProgressRange = 10;

		/// <summary>Held while the drawer state changes; WaitForDrawerClose waits on it.</summary>
		protected object m_objDrawerLock = new object();
		/// <summary>Whether the drawer's state was told since the device was enabled.</summary>
		protected bool m_bDrawerStateKnown;

		protected abstract void InitializeDeviceConfig();
		protected abstract void InitializeDeviceProperties();

		public CommonCashDrawerService()
		{
			m_objState = new ShimDeviceState(FireQueuedEvent);
			CommonProperties.ServiceObjectVersion = new Version(1, 11);
			m_objProperties = new CashDrawerProperties(CommonProperties);
			m_objServiceHelper = new CommonServiceHelper(CommonProperties);
		}

		/// <summary>The service's description and state: DeviceName, ServiceObjectVersion, CapPowerReporting, State, ...</summary>
		protected Microsoft.PointOfService.BasicServiceObjects.CommonProperties CommonProperties
		{
			get { return m_objState.Properties; }
		}

		#region Properties

		public override bool CapStatus
		{
			get { return m_objProperties.GetCapStatus(); }
		}

		public override bool CapStatusMultiDrawerDetect
		{
			get { return m_objProperties.GetCapStatusMultiDrawerDetect(); }
		}

		/// <summary>
		/// Whether the drawer is open, as the printer told it last.
		/// </summary>
		public override bool DrawerOpened
		{
			get
			{
				m_objState.VerifyState(false, false);
				return m_objProperties.GetDrawerOpened();
			}
		}

		public override bool CapCompareFirmwareVersion
		{
			get { return CommonProperties.CapCompareFirmwareVersion; }
		}

		public override PowerReporting CapPowerReporting
		{
			get { return CommonProperties.CapPowerReporting; }
		}

		public override bool CapStatisticsReporting
		{
			get { return m_objProperties.GetCapStatisticsReporting(); }
		}

		public override bool CapUpdateFirmware
		{
			get { return CommonProperties.CapUpdateFirmware; }
		}

		public override bool CapUpdateStatistics
		{
			get { return m_objProperties.GetCapUpdateStatistics(); }
		}

		public override string CheckHealthText
		{
			get { return m_objProperties.GetCheckHealthText(); }
		}

		public override bool Claimed
		{
			get { return m_objState.Claimed; }
		}

		public override string DeviceDescription
		{
			get { return CommonProperties.DeviceDescription; }
		}

		public override string DeviceName
		{
			get { return CommonProperties.DeviceName; }
		}

		/// <summary>
		/// Enabling tells the power state (when PowerNotify is enabled) and the drawer's state.
		/// </summary>
		public override bool DeviceEnabled
		{
			get { return m_objState.DeviceEnabled; }
			set
			{
				lock (this)
				{
					bool bWasEnabled;
					lock (m_objDrawerLock)
					{
						bWasEnabled = m_objState.DeviceEnabled;
						m_objState.DeviceEnabled = value;
						if (value && !bWasEnabled)
						{
							m_bDrawerStateKnown = false;
						}
						Monitor.PulseAll(m_objDrawerLock);
					}
					if (value && !bWasEnabled)
					{
						m_objPortControl.FireStatusUpdateEvent();
					}
				}
			}
		}

		public override bool FreezeEvents
		{
			get { return m_objState.FreezeEvents; }
			set { m_objState.FreezeEvents = value; }
		}

		public override PowerNotification PowerNotify
		{
			get { return m_objState.PowerNotify; }
			set
			{
				m_objState.PowerNotify = value;
				m_objProperties.SetPowerNotify((int)value);
			}
		}

		public override PowerState PowerState
		{
			get { return (PowerState)m_objProperties.GetPowerState(); }
		}

		public override string ServiceObjectDescription
		{
			get { return CommonProperties.ServiceObjectDescription; }
		}

		public override Version ServiceObjectVersion
		{
			get { return CommonProperties.ServiceObjectVersion; }
		}

		public override ControlState State
		{
			get { return CommonProperties.State; }
		}

		public override event DirectIOEventHandler DirectIOEvent;
		public override event StatusUpdateEventHandler StatusUpdateEvent;

		#endregion

		#region Open, Claim, Release, Close

		/// <summary>
		/// Reads the settings and prepares the printer's port; nothing is sent yet.
		/// </summary>
		public override void Open()
		{
			lock (this)
			{
				m_objState.Open();
				m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);
				m_objServiceHelper.SetSupportCheckHealth(3);
				try
				{
					if (m_objEntry == null)
					{
						throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
					}
					InitializeConfig();
					InitializeProperties();
					m_objPortControl = new CashDrawerPortControl();
					m_objPortControl.InitializeInstance(m_objEntry, this, m_objProperties, m_objDrawerSettings, this);
					InitializeStatistics();
					InitializeFirmware();
				}
				catch (PosControlException)
				{
					FinalizeDevice();
					m_objState.Close();
					throw;
				}
			}
		}

		/// <summary>
		/// Opens the printer's port and initializes the printer.
		/// </summary>
		public override void Claim(int timeout)
		{
			lock (this)
			{
				m_objState.VerifyState(false, false);
				if (timeout < -1)
				{
					throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, ErrorExtendedConst.THERMAL_EX_INVALID_VALUE);
				}
				if (Claimed)
				{
					return;
				}
				m_objState.Claim(timeout);
				try
				{
					m_objPortControl.OpenPort(m_objEntry);
				}
				catch (PosControlException)
				{
					m_objServiceHelper.CountData(1012, 1);
					m_objState.Release();
					throw;
				}
			}
		}

		public override void Release()
		{
			lock (this)
			{
				m_objState.VerifyState(false, false);
				if (!Claimed)
				{
					throw new PosControlException("The exclusive access right had not been acquired.", ErrorCode.Illegal);
				}
				DeviceEnabled = false;
				try
				{
					m_objPortControl.ClosePort();
				}
				catch (PosControlException)
				{
				}
				m_objState.Release();
			}
		}

		public override void Close()
		{
			lock (this)
			{
				m_objState.VerifyState(false, false);
				if (Claimed)
				{
					Release();
				}
				FinalizeDevice();
				m_objState.Close();
			}
		}

		#endregion

		#region Drawer

		/// <summary>
		/// Kicks the drawer: DLE DC4 1 m t where the printer takes real-time commands, else
		/// ESC p m t1 t2 (m the pin, t the pulse times in pulse steps).
		/// </summary>
		public override void OpenDrawer()
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				KickDrawer();
			}
		}

		/// <summary>
		/// Waits until the drawer is closed (or the device is disabled). The printer has no beeper
		/// for the drawer, so no beep sounds.
		/// </summary>
		public override void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay)
		{
			m_objState.VerifyState(true, true);
			lock (m_objDrawerLock)
			{
				while (m_objProperties.GetDrawerOpened() && m_objState.DeviceEnabled)
				{
					Monitor.Wait(m_objDrawerLock, 100);
				}
			}
		}

		/// <summary>
		/// The kick command of the drawer's pin and pulse times.
		/// </summary>
		protected virtual byte[] CreateOpenDrawerCommand(bool bRealTime)
		{
			byte byPin = (byte)m_objDrawerSettings.GetPinNumber();
			if (bRealTime)
			{
				return new byte[] { 0x10, 0x14, 0x01, byPin, (byte)m_objDrawerSettings.GetOnTime(true) };
			}
			return new byte[] { 0x1B, 0x70, byPin, (byte)m_objDrawerSettings.GetOnTime(false), (byte)m_objDrawerSettings.GetOffTime(false) };
		}

		/// <summary>
		/// Sends the kick command and counts the opening.
		/// </summary>
		protected virtual void KickDrawer()
		{
			try
			{
				m_objPortControl.WritePort(CreateOpenDrawerCommand(m_objPortControl.IsSupportRealTimeCommand()), m_objDrawerSettings.GetForceSendSupport());
			}
			catch (PosControlException)
			{
				m_objServiceHelper.CountData(STAT_DRAWER_FAILED_OPEN, 1);
				throw;
			}
			m_objServiceHelper.CountData(STAT_DRAWER_GOOD_OPEN, 1);
		}

		/// <summary>
		/// A status of the drawer (0 closed, 1 open: told when it changed, or first after
		/// enabling) or a power state (told when PowerNotify is enabled), from the port control.
		/// </summary>
		public virtual void FireCashDrawerStatusUpdate(StatusUpdateEventArgs objEvent)
		{
			int iStatus = objEvent.Status;
			if (iStatus >= (int)PowerState.Online && iStatus <= (int)PowerState.OffOffline)
			{
				m_objProperties.SetPowerState(iStatus);
				if (m_objState.DeviceEnabled && m_objState.PowerNotify == PowerNotification.Enabled)
				{
					m_objState.QueueEvent(objEvent);
				}
				return;
			}
			lock (m_objDrawerLock)
			{
				bool bOpened = (iStatus == CASH_SUE_DRAWEROPEN);
				bool bChanged = !m_bDrawerStateKnown || bOpened != m_objProperties.GetDrawerOpened();
				m_objProperties.SetDrawerOpened(bOpened);
				m_bDrawerStateKnown = true;
				Monitor.PulseAll(m_objDrawerLock);
				if (bChanged && m_objState.DeviceEnabled)
				{
					m_objState.QueueEvent(objEvent);
				}
			}
		}

		#endregion

		#region Health, DirectIO, statistics, firmware

		/// <summary>
		/// Internal: the printer can take the kick; external: the drawer is kicked.
		/// </summary>
		public override string CheckHealth(HealthCheckLevel level)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				try
				{
					m_objServiceHelper.CheckHealth((int)level, this, this, this);
				}
				finally
				{
					m_objProperties.SetCheckHealthText(m_objServiceHelper.GetCheckHealthText());
				}
				return m_objProperties.GetCheckHealthText();
			}
		}

		public virtual void DoCheckHealthInternal()
		{
			PosControlException objError = m_objPortControl.CheckOutputToPtinter();
			if (objError != null)
			{
				throw objError;
			}
		}

		public virtual void DoCheckHealthExternal()
		{
			KickDrawer();
		}

		public virtual void ActionCheckHealthInteractive(BaseCheckHealth dlg)
		{
		}

		/// <summary>
		/// ThermalCashDrawerConst.DRW_DI_OPEN_DRAWER kicks the drawer as OpenDrawer does.
		/// </summary>
		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				switch (command)
				{
					case ThermalCashDrawerConst.DRW_DI_OPEN_DRAWER:
						KickDrawer();
						break;
					default:
						throw new PosControlException("Function is not supported.", ErrorCode.Illegal, ErrorExtendedConst.THERMAL_EX_NOTSUPPORTED);
				}
				return new DirectIOData(data, obj);
			}
		}

		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				return m_objServiceHelper.CompareFirmwareVersion(firmwareFileName);
			}
		}

		public override void UpdateFirmware(string firmwareFileName)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				m_objServiceHelper.UpdateFirmware(firmwareFileName);
			}
		}

		public override void ResetStatistic(string statistic)
		{
			ResetStatisticsBuffer(statistic);
		}

		public override void ResetStatistics(string[] statistics)
		{
			ResetStatisticsBuffer(string.Join(",", statistics));
		}

		public override void ResetStatistics(StatisticCategories statistics)
		{
			ResetStatisticsBuffer(ShimDeviceState.GetCategoryBuffer(statistics));
		}

		public override void ResetStatistics()
		{
			ResetStatisticsBuffer("");
		}

		public override string RetrieveStatistic(string statistic)
		{
			return RetrieveStatisticsBuffer(statistic);
		}

		public override string RetrieveStatistics(string[] statistics)
		{
			return RetrieveStatisticsBuffer(string.Join(",", statistics));
		}

		public override string RetrieveStatistics(StatisticCategories statistics)
		{
			return RetrieveStatisticsBuffer(ShimDeviceState.GetCategoryBuffer(statistics));
		}

		public override string RetrieveStatistics()
		{
			return RetrieveStatisticsBuffer("");
		}

		public override void UpdateStatistic(string name, object value)
		{
			UpdateStatisticsBuffer(name + "=" + value);
		}

		public override void UpdateStatistics(StatisticCategories statistics, object value)
		{
			UpdateStatisticsBuffer(ShimDeviceState.GetCategoryBuffer(statistics) + "=" + value);
		}

		public override void UpdateStatistics(Statistic[] statistics)
		{
			UpdateStatisticsBuffer(ShimDeviceState.GetUpdateBuffer(statistics));
		}

		protected virtual void ResetStatisticsBuffer(string strStatistics)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				m_objServiceHelper.ResetStatistics(strStatistics);
			}
		}

		protected virtual string RetrieveStatisticsBuffer(string strStatistics)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				return m_objServiceHelper.RetrieveStatistics(strStatistics);
			}
		}

		protected virtual void UpdateStatisticsBuffer(string strStatistics)
		{
			lock (this)
			{
				m_objState.VerifyState(true, true);
				m_objServiceHelper.UpdateStatistics(strStatistics);
			}
		}

		/// <summary>
		/// The drawer keeps nothing on the port that the update would disturb.
		/// </summary>
		public virtual void ProcessStartOfFirm()
		{
		}

		public virtual void ProcessEndOfFirm()
		{
		}

		public virtual void CheckDeviceCondition()
		{
			DoCheckHealthInternal();
		}

		public virtual string GetConnectedPortName()
		{
			return m_objPortControl.GetPortInitStruct().GetPortName();
		}

		/// <summary>
		/// The progress (2100 + percent) and the end (2200 and up) of an update are StatusUpdateEvents.
		/// </summary>
		public virtual void FirmProgressEventOccurred(FirmProgressEvent objEvent)
		{
			m_objState.QueueEvent(new StatusUpdateEventArgs(objEvent.GetProgress()));
		}

		public virtual void FirmProcessEndEventOccurred(FirmProcessEndEvent objEvent)
		{
			m_objState.QueueEvent(new StatusUpdateEventArgs(objEvent.GetResult()));
		}

		public virtual void FirmProcessErrorEventOccurred(FirmProcessErrorEvent objEvent)
		{
		}

		#endregion

		#region Settings

		/// <summary>
		/// The entry's property: the device category and UnifiedPOS version from the
		/// [ServiceObject] attribute, the others from the configuration entry.
		/// </summary>
		public virtual string GetPropertyValue(string strPropertyName)
		{
			ServiceObjectAttribute objAttribute = (ServiceObjectAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ServiceObjectAttribute));
			switch (strPropertyName)
			{
				case "deviceCategory":
					return objAttribute.Type;
				case "jposVersion":
					return objAttribute.UposVersionMajor + "." + objAttribute.UposVersionMinor;
				default:
					return GetConfigurationProperty(strPropertyName);
			}
		}

		/// <summary>
		/// Reads the drawer settings from the entry and the class names from the
		/// device-information file.
		/// </summary>
		protected virtual void InitializeConfig()
		{
			CashDrawerSettingsStruct objSettings = new CashDrawerSettingsStruct();
			string strConfigFile;
			try
			{
				strConfigFile = m_objEntry.GetStringValue("ConfigurationFile");
				objSettings.SetPrinterName(m_objEntry.GetStringValue("PhysicalPrinterName"));
			}
			catch (Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			objSettings.SetPinNumber(GetIntSetting("PinNumber", objSettings.GetPinNumber()));
			objSettings.SetOnTime(GetIntSetting("OnTime", 100));
			objSettings.SetOffTime(GetIntSetting("OffTime", 400));
			objSettings.SetPulseStep(GetIntSetting("PulseStep", objSettings.GetPulseStep()));
			objSettings.SetOpenPulseLevel(GetIntSetting("OpenPulseLevel", objSettings.GetOpenPulseLevel()));
			objSettings.SetWaitOpenTimeout(GetIntSetting("WaitOpenTimeout", objSettings.GetWaitOpenTimeout()));
			objSettings.SetForceSendSupport(GetBoolSetting("ForceSendSupport"));
			objSettings.SetStatusMultiDrawerDetect(GetBoolSetting("StatusMultiDrawerDetect"));
			objSettings.SetInitResponseTimeout(GetIntSetting("InitializeResponseTimeout", objSettings.GetInitResponseTimeout()));
			objSettings.SetInitThreadTime(GetIntSetting("InitializeThreadTime", objSettings.GetInitThreadTime()));
			objSettings.SetMemorySwitch(GetIntSetting("MemorySwitch", objSettings.GetMemorySwitch()));
			m_bXmlSupportStatistics = GetBoolSetting("SupportStatistics");
			m_bXmlSupportFirmware = GetBoolSetting("SupportFirmware");
			m_bXmlFirmNotifyAllProgressEvents = GetBoolSetting("FirmNotifyAllProgressEvents");
			m_iXmlFirmProgressRange = GetIntSetting("FirmProgressRange", m_iXmlFirmProgressRange);
			objSettings.SetSupportStatistics(m_bXmlSupportStatistics);
			try
			{
				XMLParser.ExecuteParser(strConfigFile);
				m_objXMLDeviceInfo = new XMLParser().GetDeviceInfo(CommonProperties.DeviceName);
				objSettings.SetPrinterInitClassName(m_objXMLDeviceInfo.GetValue("PrinterInitialize", "PrinterInitialization"));
				objSettings.SetPrinterInitAssemName(m_objXMLDeviceInfo.GetValue("PrinterInitialize", "PrinterInitializationAssem"));
				objSettings.SetPrinterAnalyzerClassName(m_objXMLDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzer"));
				objSettings.SetPrinterAnalyzerAssemName(m_objXMLDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzerAssem"));
				objSettings.SetExceptionClassName(m_objXMLDeviceInfo.GetValue("PrinterCommon", "UposException"));
				m_strXmlStatisticsClass = m_objXMLDeviceInfo.GetValue("Common", "Statistics");
				m_strXmlStatisticsClassAssem = m_objXMLDeviceInfo.GetValue("Common", "StatisticsAssem");
				m_strXmlFirmwareClass = m_objXMLDeviceInfo.GetValue("Common", "Firmware");
				m_strXmlFirmwareClassAssem = m_objXMLDeviceInfo.GetValue("Common", "FirmwareAssem");
			}
			catch (XMLParserException e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			m_objDrawerSettings = objSettings;
			InitializeDeviceConfig();
		}

		/// <summary>
		/// Sets the properties after Open: the drawer reports its state, and whether it tells
		/// several drawers apart as the settings say.
		/// </summary>
		protected virtual void InitializeProperties()
		{
			m_objProperties.Reset();
			m_objProperties.SetCapStatus(true);
			m_objProperties.SetCapStatusMultiDrawerDetect(m_objDrawerSettings.GetStatusMultiDrawerDetect());
			m_objProperties.SetCapStatisticsReporting(m_bXmlSupportStatistics);
			m_objProperties.SetCapUpdateStatistics(m_bXmlSupportStatistics);
			bool bFirmware = m_bXmlSupportFirmware && m_strXmlFirmwareClass.Length != 0;
			m_objProperties.SetCapCompareFirmwareVersion(bFirmware);
			m_objProperties.SetCapUpdateFirmware(bFirmware);
			InitializeDeviceProperties();
		}

		protected virtual void InitializeStatistics()
		{
			if (!m_bXmlSupportStatistics)
			{
				return;
			}
			m_objServiceHelper.SetCapability(true, true);
			m_objServiceHelper.CreateDataStruct(m_strXmlStatisticsClass, m_strXmlStatisticsClassAssem, "", "",
				m_objPortControl.GetPortInitStruct().GetPortType(), CommonProperties.DeviceName);
			m_objServiceHelper.CreateStatisticsInstance(null);
		}

		protected virtual void InitializeFirmware()
		{
			if (!CommonProperties.CapUpdateFirmware)
			{
				return;
			}
			m_objServiceHelper.CreateFirmwareInitStruct(m_objPortControl.GetPortInitStruct(), this, this,
				m_bXmlFirmNotifyAllProgressEvents, m_iXmlFirmProgressRange);
			m_objServiceHelper.InitializeFirmwareInstance(m_strXmlFirmwareClass, m_strXmlFirmwareClassAssem);
		}

		/// <summary>
		/// Saves the statistics and lets the firmware and the port go.
		/// </summary>
		protected virtual void FinalizeDevice()
		{
			if (m_bXmlSupportStatistics)
			{
				m_objServiceHelper.SaveStatisticsData(true);
				m_objServiceHelper.DeleteStatisticsInstance();
			}
			m_objServiceHelper.FinalizeFirmwareInstance();
			if (m_objPortControl != null)
			{
				m_objPortControl.FinalizeInstance();
				m_objPortControl = null;
			}
		}

		/// <summary>
		/// An int setting of the entry, its default when the entry has none.
		/// </summary>
		protected int GetIntSetting(string strName, int iDefault)
		{
			try
			{
				return m_objEntry.GetIntValue(strName);
			}
			catch (Exception)
			{
				return iDefault;
			}
		}

		/// <summary>
		/// A true/false (or number) setting of the entry, false when the entry has none.
		/// </summary>
		protected bool GetBoolSetting(string strName)
		{
			try
			{
				return m_objEntry.GetBooleanValue(strName);
			}
			catch (Exception)
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Delivers one queued event to the application's handlers.
		/// </summary>
		private void FireQueuedEvent(EventArgs e)
		{
			if (e is DirectIOEventArgs)
			{
				DirectIOEventHandler objHandler = DirectIOEvent;
				if (objHandler != null)
				{
					objHandler(this, (DirectIOEventArgs)e);
				}
			}
			else if (e is StatusUpdateEventArgs)
			{
				StatusUpdateEventHandler objHandler = StatusUpdateEvent;
				if (objHandler != null)
				{
					objHandler(this, (StatusUpdateEventArgs)e);
				}
			}
		}
	}
}
