using System;
using System.Collections;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// The state of a printer and of what hangs on it (drawer, display), shared by the services of
	/// the printer (PrinterStateFactory): the response analyzer hands it the statuses the printer
	/// sends (BaseStateAnalyzer), and the services ask it whether the printer can take output
	/// (ConfirmCondition) and hear its changes as StatusUpdateEvent values (StateEvent).
	/// </summary>
	/// <remarks>
	/// A listener names the changes it wants with a mask of NOTIFY_* bits; the ASB bits come from
	/// the PrinterStateCapStruct of the printer's initialization. A state error is a
	/// PrinterStateException whose code is a UnifiedPOS error code (107 no hardware), an extended
	/// error of the printer (201 cover open, 203 receipt empty, 50xx ThermalPOSPrinterConst), a
	/// power state (2004 off or offline) or -2 (offline: CheckDetailsOfASB tells why).
	/// </remarks>
	public class PrinterState : BasePrinterState, BaseStateAnalyzer
	{
		/// <summary>Notify type: power state (StatusUpdateEvent 2001-2004).</summary>
		public const int NOTIFY_POWER = 1;
		/// <summary>Notify type: cover (PTR_SUE_COVER_OPEN 11, PTR_SUE_COVER_OK 12).</summary>
		public const int NOTIFY_COVER = 8;
		/// <summary>Notify type: receipt paper (PTR_SUE_REC_EMPTY 24, _NEAREMPTY 25, _PAPEROK 26).</summary>
		public const int NOTIFY_PAPER = 16;

		/// <summary>Error code of a state error: the printer is offline, the ASB tells why.</summary>
		public const int ERROR_OFFLINE = -2;
		/// <summary>Station of ConfirmCondition: the device as a whole.</summary>
		public const int STATION_DEVICE = -1;
		/// <summary>Station index of the receipt (its paper is what the ASB tells).</summary>
		private const int REC = com.privato.upos.pntr.init.BasePrinterInitialization.REC;

		/// <summary>A state listener, what it wants to hear and whether it hears first.</summary>
		private class Listener
		{
			public UpdateState m_objListener;
			public int m_iNotifyType;
			public int m_iPriority;
		}

		protected PrinterStateCapStruct m_objCapStruct = new PrinterStateCapStruct();
		protected PrinterStatePropStruct m_objPropStruct = new PrinterStatePropStruct();
		protected PrinterStateInkStruct m_objInkStruct = new PrinterStateInkStruct();
		protected PrinterStateClassNameStruct m_objClassNameStruct;

		/// <summary>Last automatic status back, int.MinValue while none came.</summary>
		protected int m_iASB = int.MinValue;

		/// <summary>Reset count of the initialization running, 0 while none runs.</summary>
		protected int m_iInitializing;
		/// <summary>Reset count of the last initialization that ended.</summary>
		protected int m_iInitialized;

		protected bool m_bAsyncOutput;
		protected bool m_bUsbSerialMode;
		protected bool m_bFirmwareProcess;
		protected bool m_bFirmwareUpdate;
		protected int m_iFormControlMode;

		private ArrayList m_vListeners = new ArrayList();

		public PrinterState()
		{
		}

		#region BaseConfirmState

		// The power notify, notify type, clear, slip instance and buzzer settings, and the ink and
		// extended status, change nothing that this state tells; they are not kept.
		public virtual void SetPowerNotify(bool bPowerNotify)
		{
		}

		public virtual bool GetAsyncOutputStatus()
		{
			return m_bAsyncOutput;
		}

		public virtual PrinterStateCapStruct GetPrinterCapStruct()
		{
			return m_objCapStruct;
		}

		public virtual void SetPrinterCapStruct(PrinterStateCapStruct objCapStruct)
		{
			if (objCapStruct == null)
			{
				throw new IllegalParameterException(ErrorExtendedConst.THERMAL_EX_INVALID_VALUE, "objCapStruct");
			}
			m_objCapStruct = objCapStruct;
			m_objPropStruct.SetOfflineExecute(objCapStruct.GetOfflineCommandExecuteFunction());
		}

		/// <summary>
		/// No slip is removed through this state (it has no slip station), so there is nothing
		/// that failed.
		/// </summary>
		public virtual bool IsRemovalSuccess()
		{
			return true;
		}

		/// <summary>
		/// Keeps the class names of the state classes that the device-information file names.
		/// </summary>
		public virtual void Initialize(PrinterStateClassNameStruct objClassStruct)
		{
			m_objClassNameStruct = objClassStruct;
		}

		/// <summary>
		/// Tells one listener the current state: power, cover and receipt paper.
		/// </summary>
		public virtual void NotifyStatusUpdate(UpdateState objListener)
		{
			if (objListener == null)
			{
				throw new IllegalParameterException(ErrorExtendedConst.THERMAL_EX_INVALID_VALUE, "objListener");
			}
			ArrayList aiStates = new ArrayList();
			lock (this)
			{
				if (m_objPropStruct.GetPowerState() != 0)
				{
					aiStates.Add(m_objPropStruct.GetPowerState());
				}
				if (m_iASB != int.MinValue)
				{
					aiStates.Add(m_objPropStruct.GetCoverOpen() ? 11 : 12);
					aiStates.Add(GetPaperEvent(m_objPropStruct.GetPaperState(REC)));
				}
			}
			foreach (int iState in aiStates)
			{
				objListener(new StateEvent(StateEvent.STATUS_UPDATE, iState));
			}
		}

		/// <summary>
		/// Throws the state error that keeps a station (BasePrinterInitialization.REC, SLP, JRN,
		/// -1 the device, any other the device without paper and cover, as a drawer) from taking
		/// output.
		/// </summary>
		public virtual void ConfirmCondition(int iStation)
		{
			lock (this)
			{
				ConfirmOffline();
				if (m_iASB == int.MinValue)
				{
					return;
				}
				if (m_objPropStruct.GetErrorState() != 0)
				{
					throw new PrinterStateException(m_objPropStruct.GetErrorState(), "An error occurred in the printer.");
				}
				if (iStation >= STATION_DEVICE && iStation <= 2)
				{
					if (m_objPropStruct.GetCoverOpen())
					{
						throw new PrinterStateException(201, "The cover is open.");
					}
					if ((iStation == STATION_DEVICE || iStation == REC) && m_objPropStruct.GetPaperState(REC) == PrinterStatePropStruct.PAPER_END)
					{
						throw new PrinterStateException(203, "The receipt paper is empty.");
					}
				}
				if (m_objPropStruct.GetRecOffline())
				{
					throw new PrinterStateException(ERROR_OFFLINE, "The device is offline.");
				}
			}
		}

		/// <summary>
		/// Throws when the printer cannot be reached: firmware being written, being initialized,
		/// power off (107) or off or offline (2004).
		/// </summary>
		public virtual void ConfirmOffline()
		{
			if (m_bFirmwareUpdate)
			{
				throw new PrinterStateException(ThermalPOSPrinterConst.UPOS_EPTR_FIRMWARE_UPDATING, "The firmware is being updated.");
			}
			if (m_bFirmwareProcess)
			{
				throw new PrinterStateException(ThermalPOSPrinterConst.UPOS_EPTR_FIRMWARE_PROCESS, "The firmware is being processed.");
			}
			if (m_iInitializing != 0)
			{
				throw new PrinterStateException(ThermalPOSPrinterConst.UPOS_EPTR_INITIALIZING, "The printer is currently being initialized.");
			}
			switch (m_objPropStruct.GetPowerState())
			{
				case 2002:
					throw new PrinterStateException(107, "The power of the device is off.");
				case 2004:
					throw new PrinterStateException(2004, "The device is off or offline.");
				case 2003:
					throw new PrinterStateException(ERROR_OFFLINE, "The device is offline.");
			}
		}

		/// <summary>
		/// Throws the cause that an ASB tells: unrecoverable, autocutter or automatically
		/// recoverable error, cover open, receipt paper end; an offline printer without such a
		/// cause is Offline (108).
		/// </summary>
		public virtual void CheckDetailsOfASB(int iASB, int iInkASB)
		{
			PrinterStateCapStruct objCap = m_objCapStruct;
			int iError = GetErrorState(iASB);
			if (iError != 0)
			{
				throw new PrinterStateException(iError, "An error occurred in the printer.");
			}
			if ((iASB & objCap.GetASB_Cover()) != 0)
			{
				throw new PrinterStateException(201, "The cover is open.");
			}
			if ((iASB & objCap.GetASB_RecEnd()) != 0)
			{
				throw new PrinterStateException(203, "The receipt paper is empty.");
			}
			if ((iASB & objCap.GetASB_Offline()) != 0)
			{
				throw new PrinterStateException(108, "The device is offline.");
			}
		}

		public virtual void AddStateListener(UpdateState objListener)
		{
			AddStateListener(objListener, -1, 0);
		}

		public virtual void AddStateListener(UpdateState objListener, int iNotifyType, bool bPriority)
		{
			AddStateListener(objListener, iNotifyType, bPriority ? 1 : 0);
		}

		/// <summary>
		/// Adds a listener of the changes its notify type (NOTIFY_* bits) names; a listener of a
		/// higher priority hears first.
		/// </summary>
		public virtual void AddStateListener(UpdateState objListener, int iNotifyType, int iPriority)
		{
			if (objListener == null)
			{
				throw new IllegalParameterException(ErrorExtendedConst.THERMAL_EX_INVALID_VALUE, "objListener");
			}
			lock (m_vListeners)
			{
				RemoveStateListener(objListener);
				Listener objItem = new Listener();
				objItem.m_objListener = objListener;
				objItem.m_iNotifyType = iNotifyType;
				objItem.m_iPriority = iPriority;
				int i = 0;
				while (i < m_vListeners.Count && ((Listener) m_vListeners[i]).m_iPriority >= iPriority)
				{
					i++;
				}
				m_vListeners.Insert(i, objItem);
			}
		}

		public virtual void RemoveStateListener(UpdateState objListener)
		{
			lock (m_vListeners)
			{
				for (int i = m_vListeners.Count - 1; i >= 0; i--)
				{
					if (((Listener) m_vListeners[i]).m_objListener == objListener)
					{
						m_vListeners.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// The printer is being initialized for a reset count; an initialization that already
		/// ended is not started again.
		/// </summary>
		public virtual void StartInitialize(int iResetCounter)
		{
			lock (this)
			{
				if (iResetCounter > m_iInitialized)
				{
					m_iInitializing = iResetCounter;
				}
			}
		}

		public virtual void EndInitialize(int iResetCounter)
		{
			lock (this)
			{
				if (iResetCounter > m_iInitialized)
				{
					m_iInitialized = iResetCounter;
				}
				if (m_iInitializing <= iResetCounter)
				{
					m_iInitializing = 0;
				}
			}
		}

		#endregion

		#region BasePrinterState

		public virtual PrinterStateInkStruct GetPrinterInkStruct()
		{
			return m_objInkStruct;
		}

		public virtual PrinterStatePropStruct GetPrinterPropStruct()
		{
			return m_objPropStruct;
		}

		public virtual void SetNotifyType(int iNotifyType)
		{
		}

		public virtual void SetSlipSelect(int iSlipSelect)
		{
			m_objPropStruct.SetSlipSelect(iSlipSelect);
		}

		public virtual void SetAsyncOutput(bool bAsync)
		{
			m_bAsyncOutput = bAsync;
		}

		public virtual void SetClear(bool bSet)
		{
		}

		public virtual void SetFormControlMode(int iFormControl)
		{
			m_iFormControlMode = iFormControl;
		}

		public virtual void SelectSlipInstance(int iInstance)
		{
		}

		public virtual void StartFirmwareProcess()
		{
			m_bFirmwareProcess = true;
		}

		public virtual void EndFirmwareProcess()
		{
			m_bFirmwareProcess = false;
		}

		public virtual void StartFirmwareUpdate()
		{
			m_bFirmwareUpdate = true;
		}

		public virtual void EndFirmwareUpdate()
		{
			m_bFirmwareUpdate = false;
		}

		public virtual void SetBuzzer(bool bSet)
		{
		}

		/// <summary>
		/// The side of the slip being printed: unknown, as this state has no slip station.
		/// </summary>
		public virtual int GetPrintSide()
		{
			return 0;
		}

		/// <summary>
		/// In the USB-serial compatible mode a printer that is off is reported off or offline.
		/// </summary>
		public virtual void SetUsbSerialMode(bool bSet)
		{
			m_bUsbSerialMode = bSet;
		}

		#endregion

		#region BaseStateAnalyzer

		public virtual void Analyze37Header(byte[] abyData)
		{
		}

		/// <summary>
		/// Takes an automatic status back: error, cover, offline and receipt paper, and tells the
		/// listeners what changed.
		/// </summary>
		public virtual void AnalyzeASB(int iASB)
		{
			PrinterStateCapStruct objCap = m_objCapStruct;
			ArrayList vChanges = new ArrayList();
			lock (this)
			{
				bool bFirst = (m_iASB == int.MinValue);
				m_iASB = iASB;
				bool bCover = (iASB & objCap.GetASB_Cover()) != 0;
				int iPaper = PrinterStatePropStruct.PAPER_OK;
				if ((iASB & objCap.GetASB_RecEnd()) != 0)
				{
					iPaper = PrinterStatePropStruct.PAPER_END;
				}
				else if ((iASB & objCap.GetASB_RecNearEnd()) != 0)
				{
					iPaper = PrinterStatePropStruct.PAPER_NEAREND;
				}
				if (bFirst || bCover != m_objPropStruct.GetCoverOpen())
				{
					vChanges.Add(new int[] { NOTIFY_COVER, bCover ? 11 : 12 });
				}
				if (bFirst || iPaper != m_objPropStruct.GetPaperState(REC))
				{
					vChanges.Add(new int[] { NOTIFY_PAPER, GetPaperEvent(iPaper) });
				}
				m_objPropStruct.SetCoverOpen(bCover);
				m_objPropStruct.SetPaperState(REC, iPaper);
				m_objPropStruct.SetRecOffline((iASB & objCap.GetASB_Offline()) != 0);
				m_objPropStruct.SetErrorState(GetErrorState(iASB));
			}
			foreach (int[] aiChange in vChanges)
			{
				FireStateEvent(aiChange[0], aiChange[1]);
			}
		}

		public virtual void AnalyzeInkASB(int iInkASB)
		{
		}

		public virtual void AnalyzeExtASB(int iExtASB)
		{
		}

		/// <summary>
		/// Takes the power state (UnifiedPOS 2001-2004) and tells the listeners when it changed.
		/// </summary>
		public virtual void AnalyzePowerState(int iPower)
		{
			lock (this)
			{
				if (m_bUsbSerialMode && (iPower == 2002 || iPower == 2003))
				{
					iPower = 2004;
				}
				if (iPower == m_objPropStruct.GetPowerState())
				{
					return;
				}
				m_objPropStruct.SetPowerState(iPower);
			}
			FireStateEvent(NOTIFY_POWER, iPower);
		}

		#endregion

		/// <summary>
		/// The extended error that an ASB tells (ThermalPOSPrinterConst), 0 for none.
		/// </summary>
		protected virtual int GetErrorState(int iASB)
		{
			PrinterStateCapStruct objCap = m_objCapStruct;
			if ((iASB & objCap.GetASB_UnRecoverable()) != 0)
			{
				return ThermalPOSPrinterConst.UPOS_EPTR_UNRECOVERABLE;
			}
			if ((iASB & objCap.GetASB_Autocutter()) != 0)
			{
				return ThermalPOSPrinterConst.UPOS_EPTR_CUTTER;
			}
			if ((iASB & objCap.GetASB_Automatically()) != 0)
			{
				return ThermalPOSPrinterConst.UPOS_EPTR_AUTOMATICAL;
			}
			return 0;
		}

		/// <summary>
		/// The StatusUpdateEvent value of a receipt paper state.
		/// </summary>
		protected static int GetPaperEvent(int iPaper)
		{
			switch (iPaper)
			{
				case PrinterStatePropStruct.PAPER_END:
					return 24;
				case PrinterStatePropStruct.PAPER_NEAREND:
					return 25;
				default:
					return 26;
			}
		}

		/// <summary>
		/// Tells the listeners that want changes of a kind the new state, higher priority first.
		/// </summary>
		protected virtual void FireStateEvent(int iNotifyType, int iState)
		{
			Listener[] aobjListeners;
			lock (m_vListeners)
			{
				aobjListeners = (Listener[]) m_vListeners.ToArray(typeof(Listener));
			}
			StateEvent objEvent = new StateEvent(StateEvent.STATUS_UPDATE, iState);
			foreach (Listener objItem in aobjListeners)
			{
				if ((objItem.m_iNotifyType & iNotifyType) != 0)
				{
					try
					{
						objItem.m_objListener(objEvent);
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
