using System;

namespace com.privato.pos.comm
{
	/// <summary> Request of BasePortControl.IoControl; each port I/O class takes its own subclass. </summary>
	public abstract class CommonIOStruct
	{
		/// <summary>Control code of the request.</summary>
		protected int m_iCommandID = 0;

		/// <summary> Gets the control code. </summary>
		public virtual int GetCommandID() { return m_iCommandID; }

		/// <summary> Sets the control code. </summary>
		public virtual void SetCommandID(int iCommandID)
		{
			m_iCommandID = iCommandID;
		}
	}
}
