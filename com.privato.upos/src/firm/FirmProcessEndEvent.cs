using System;

namespace com.privato.upos.firm
{
	/// <summary>
	/// End of a firmware update (BaseFirmEventListener.FirmProcessEndEventOccurred).
	/// </summary>
	public class FirmProcessEndEvent : EventArgs
	{
		private int m_iResult;

		/// <param name="iResult">
		/// The StatusUpdate value of the end: 2200 done (UnifiedPOS SUE_UF_COMPLETE), 2201 failed
		/// with the device as it was (SUE_UF_FAILED_DEV_OK), 2203 failed with the device needing
		/// firmware (SUE_UF_FAILED_DEV_NEEDS_FIRMWARE), 2204 failed with the device unknown
		/// (SUE_UF_FAILED_DEV_UNKNOWN).
		/// </param>
		public FirmProcessEndEvent(int iResult)
		{
			m_iResult = iResult;
		}

		public virtual int GetResult()
		{
			return m_iResult;
		}
	}
}
