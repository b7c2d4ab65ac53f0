using System;

namespace com.privato.upos.firm
{
	/// <summary>
	/// Progress of a firmware update (BaseFirmEventListener.FirmProgressEventOccurred).
	/// </summary>
	public class FirmProgressEvent : EventArgs
	{
		private int m_iProgress;

		/// <param name="iProgress">
		/// The StatusUpdate value of the progress: 2100 + percent done (UnifiedPOS SUE_UF_PROGRESS).
		/// </param>
		public FirmProgressEvent(int iProgress)
		{
			m_iProgress = iProgress;
		}

		public virtual int GetProgress()
		{
			return m_iProgress;
		}
	}
}
