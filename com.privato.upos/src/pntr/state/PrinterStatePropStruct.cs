namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// The printer's state as the printer state last analyzed it: power, error, cover, offline
	/// stations and paper of each station (BasePrinterInitialization.REC, SLP, JRN).
	/// </summary>
	public class PrinterStatePropStruct : uposcommon.util.CommonStruct
	{
		/// <summary>Paper state: paper present.</summary>
		public const int PAPER_OK = 0;
		/// <summary>Paper state: paper near end.</summary>
		public const int PAPER_NEAREND = 1;
		/// <summary>Paper state: paper end.</summary>
		public const int PAPER_END = 2;

		private int m_iPowerState;
		private int m_iErrorState;
		private bool m_bCoverOpen;
		private bool m_bRecOffline;
		private bool m_bSlpOffline;
		private bool m_bOfflineExecute;
		private int m_iSlipSelect;
		private int[] m_aiPaperState = new int[3];

		/// <summary>UnifiedPOS power state (2001-2004), 0 while none was reported.</summary>
		public virtual int GetPowerState() { return m_iPowerState; }
		public virtual void SetPowerState(int iPowerState) { m_iPowerState = iPowerState; }

		/// <summary>Extended error of the printer (ThermalPOSPrinterConst.UPOS_EPTR_*), 0 for none.</summary>
		public virtual int GetErrorState() { return m_iErrorState; }
		public virtual void SetErrorState(int iErrorState) { m_iErrorState = iErrorState; }

		public virtual bool GetCoverOpen() { return m_bCoverOpen; }
		public virtual void SetCoverOpen(bool bCoverOpen) { m_bCoverOpen = bCoverOpen; }

		public virtual bool GetRecOffline() { return m_bRecOffline; }
		public virtual void SetRecOffline(bool bOffline) { m_bRecOffline = bOffline; }

		public virtual bool GetSlpOffline() { return m_bSlpOffline; }

		/// <summary>Whether the printer executes commands while it is offline.</summary>
		public virtual bool GetOfflineExecute() { return m_bOfflineExecute; }
		public virtual void SetOfflineExecute(bool bOfflineExecute) { m_bOfflineExecute = bOfflineExecute; }

		public virtual int GetSlipSelect() { return m_iSlipSelect; }
		public virtual void SetSlipSelect(int iSlipSelect) { m_iSlipSelect = iSlipSelect; }

		/// <summary>Paper state of a station (PAPER_OK, PAPER_NEAREND, PAPER_END).</summary>
		public virtual int GetPaperState(int iStationIndex) { return m_aiPaperState[iStationIndex]; }
		public virtual void SetPaperState(int iStationIndex, int iPaperState) { m_aiPaperState[iStationIndex] = iPaperState; }
	}
}
