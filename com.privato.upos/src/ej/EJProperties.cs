using Microsoft.PointOfService;
using com.privato.upos.ej.state;

namespace com.privato.upos.ej
{
	/// <summary>
	/// The properties of an electronic journal service: the common ones, the journal's own and
	/// the state of its jobs.
	/// </summary>
	public class EJProperties : CommonProperties
	{
		private bool m_bAsyncMode;
		private bool m_bFlagWhenIdle;
		private bool m_bStorageEnabled;
		private int m_iStation;
		private long m_lMediumSize;
		private EJState m_objStateStruct = new EJState();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">Common properties of POS for .NET</param>
		public EJProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties)
			: base(objCommonProperties)
		{
		}

		public override void Reset()
		{
			base.Reset();
			m_bAsyncMode = false;
			m_bFlagWhenIdle = false;
			m_bStorageEnabled = true;
			m_iStation = (int)ElectronicJournalStations.Receipt;
			m_objStateStruct = new EJState();
		}

		/// <summary>The state of the journal's jobs.</summary>
		public virtual EJState GetStateStruct() { return m_objStateStruct; }

		/// <summary>
		/// The UnifiedPOS State the jobs give: Error when one stopped on an error, Busy while one
		/// runs, else Idle.
		/// </summary>
		public override int GetState()
		{
			int iPrint = m_objStateStruct.GetPrintingFromFileState();
			int iQuery = m_objStateStruct.GetQueryState();
			if (iPrint == EJState.EJ_ERROR || iQuery == EJState.EJ_ERROR)
			{
				return (int)ControlState.Error;
			}
			if (iPrint == EJState.EJ_BUSY || iQuery == EJState.EJ_BUSY)
			{
				return (int)ControlState.Busy;
			}
			return (int)ControlState.Idle;
		}

		public virtual bool GetAsyncMode() { return m_bAsyncMode; }
		public virtual void SetAsyncMode(bool bAsyncMode) { m_bAsyncMode = bAsyncMode; }

		public virtual bool GetFlagWhenIdle() { return m_bFlagWhenIdle; }
		public virtual void SetFlagWhenIdle(bool bFlagWhenIdle) { m_bFlagWhenIdle = bFlagWhenIdle; }

		/// <summary>Whether the printer's output is recorded.</summary>
		public virtual bool GetStorageEnabled() { return m_bStorageEnabled; }
		public virtual void SetStorageEnabled(bool bStorageEnabled) { m_bStorageEnabled = bStorageEnabled; }

		/// <summary>The printer stations whose output is recorded (ElectronicJournalStations).</summary>
		public virtual int GetStation() { return m_iStation; }
		public virtual void SetStation(int iStation) { m_iStation = iStation; }

		/// <summary>Bytes the journal may hold in its folder.</summary>
		public virtual long GetMediumSize() { return m_lMediumSize; }
		public virtual void SetMediumSize(long lMediumSize) { m_lMediumSize = lMediumSize; }
	}
}
