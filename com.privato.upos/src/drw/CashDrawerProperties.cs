namespace com.privato.upos.drw
{
	/// <summary>
	/// The properties of a cash drawer service: the common ones and the drawer's own.
	/// </summary>
	public class CashDrawerProperties : CommonProperties
	{
		private bool m_bCapStatus;
		private bool m_bCapStatusMultiDrawerDetect;
		private bool m_bDrawerOpened;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">Common properties of POS for .NET</param>
		public CashDrawerProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties)
			: base(objCommonProperties)
		{
		}

		public override void Reset()
		{
			base.Reset();
			m_bCapStatus = false;
			m_bCapStatusMultiDrawerDetect = false;
			m_bDrawerOpened = false;
		}

		/// <summary>Whether the drawer reports whether it is open.</summary>
		public virtual bool GetCapStatus() { return m_bCapStatus; }
		public virtual void SetCapStatus(bool bCapStatus) { m_bCapStatus = bCapStatus; }

		/// <summary>Whether the status of each drawer of several is told apart.</summary>
		public virtual bool GetCapStatusMultiDrawerDetect() { return m_bCapStatusMultiDrawerDetect; }
		public virtual void SetCapStatusMultiDrawerDetect(bool bDetect) { m_bCapStatusMultiDrawerDetect = bDetect; }

		public virtual bool GetDrawerOpened() { return m_bDrawerOpened; }
		public virtual void SetDrawerOpened(bool bOpened) { m_bDrawerOpened = bOpened; }
	}
}
