/*
 * Carries the details of one data send (type, flow, ID, size and sender) as event arguments. The
 * constructor stores them once, and the getters return them unchanged.
 */
using System;

namespace com.privato.pos.comm
{
	/// <summary>This class is about data send event infomartion for Server Port Sharing
	/// </summary>
	public class CommSendEvent:EventArgs
	{
		private int m_iType = 0;
		private int m_iFlow = 0;
		private int m_iID = 0;
		private int m_iSize = 0;
		/// <summary>
		/// Holds whatever was passed as objSender; stays null when the caller passes null.
		/// </summary>
		private Object m_objSender = null;

		///<summary>Constructor</summary>
		public CommSendEvent(int iType, int iFlow, int iID, int iSize, Object objSender, Object objSource)
		{
			m_iType = iType;
			m_iFlow = iFlow;
			m_iID = iID;
			m_iSize = iSize;
			m_objSender = objSender;
		}

		//-------------------------------------------------------------------------
		// Method Summary
		//-------------------------------------------------------------------------
		public virtual int GetType() { return m_iType; }

		/// <summary>
		/// Returns the flow value exactly as given to the constructor.
		/// </summary>
		public virtual int GetFlow() { return m_iFlow; }

		public virtual int GetID() { return m_iID; }

		public virtual int GetSize() { return m_iSize; }

		public virtual Object GetSender() { return m_objSender; }
	}
}
