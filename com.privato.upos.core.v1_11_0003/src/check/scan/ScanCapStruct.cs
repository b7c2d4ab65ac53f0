/*
 * Records which optional scan features a device offers, as four independent flags that callers set
 * and read one by one.
 */
namespace com.privato.upos.check.scan
{
	/// <summary> Scan Cap Structure
	/// 
	/// </summary>
	public class ScanCapStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>
		/// Every flag starts false, because bool fields default to false and the constructor sets
		/// none. A feature therefore counts as unsupported until its setter is called with true.
		/// </summary>
		private bool m_bSupportSharpness;
		private bool m_bSupportStorage;
		private bool m_bSupportBinary;
		private bool m_bSupportCard;
		
		public ScanCapStruct()
		{
			;
		}

		public virtual bool GetSupportSharpness()
		{
			return this.m_bSupportSharpness;
		}
		
		public virtual void  SetSupportSharpness(bool bSupportSharpness)
		{
			this.m_bSupportSharpness = bSupportSharpness;
		}
		
		public virtual bool GetSupportStorage()
		{
			return this.m_bSupportStorage;
		}
		
		public virtual void  SetSupportStorage(bool bSupportStorage)
		{
			this.m_bSupportStorage = bSupportStorage;
		}

		public virtual bool GetSupportBinary()
		{
			return this.m_bSupportBinary;
		}
		
		public virtual void  SetSupportBinary(bool bSupportBinary)
		{
			this.m_bSupportBinary = bSupportBinary;
		}
		
		public virtual bool GetSupportCard()
		{
			return this.m_bSupportCard;
		}
		
		public virtual void  SetSupportCard(bool bSupportCard)
		{
			this.m_bSupportCard = bSupportCard;
		}
	}
}
