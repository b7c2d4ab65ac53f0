namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// What the printer initialization found out about the printer, for the printer state: which
	/// bits of the automatic status back (ASB, the four status bytes as one int, the first byte
	/// highest) tell which condition, and whether the printer executes commands while offline.
	/// </summary>
	public class PrinterStateCapStruct : uposcommon.util.CommonStruct
	{
		private int m_iASB_Offline = 1 << 27;
		private int m_iASB_Cover = 1 << 29;
		private int m_iASB_Autocutter = 1 << 19;
		private int m_iASB_UnRecoverable = 1 << 21;
		private int m_iASB_Automatically = 1 << 22;
		private int m_iASB_RecNearEnd = 0x00000300;
		private int m_iASB_RecEnd = 0x00000C00;
		private bool m_bOfflineCommandExecuteFunction;

		public virtual int GetASB_Offline() { return m_iASB_Offline; }
		public virtual void SetASB_Offline(int iMask) { m_iASB_Offline = iMask; }
		public virtual int GetASB_Cover() { return m_iASB_Cover; }
		public virtual void SetASB_Cover(int iMask) { m_iASB_Cover = iMask; }
		public virtual void SetASB_PaperFeed(int iMask) { }
		public virtual int GetASB_Autocutter() { return m_iASB_Autocutter; }
		public virtual void SetASB_Autocutter(int iMask) { m_iASB_Autocutter = iMask; }
		public virtual int GetASB_UnRecoverable() { return m_iASB_UnRecoverable; }
		public virtual void SetASB_UnRecoverable(int iMask) { m_iASB_UnRecoverable = iMask; }
		public virtual int GetASB_Automatically() { return m_iASB_Automatically; }
		public virtual void SetASB_Automatically(int iMask) { m_iASB_Automatically = iMask; }
		public virtual int GetASB_RecNearEnd() { return m_iASB_RecNearEnd; }
		public virtual void SetASB_RecNearEnd(int iMask) { m_iASB_RecNearEnd = iMask; }
		public virtual int GetASB_RecEnd() { return m_iASB_RecEnd; }
		public virtual void SetASB_RecEnd(int iMask) { m_iASB_RecEnd = iMask; }

		/// <summary>
		/// Whether the printer executes commands while it is offline.
		/// </summary>
		public virtual bool GetOfflineCommandExecuteFunction() { return m_bOfflineCommandExecuteFunction; }
	}
}
