using System;

namespace com.privato.pos.comm
{
	/// <summary> Change of the port power status (BasePortControl.PowerEvent). </summary>
	public class CommPowerEvent : EventArgs
	{
		private int m_iPower;

		/// <summary>Constructor</summary>
		public CommPowerEvent(int iPower)
		{
			m_iPower = iPower;
		}

		/// <summary> Gets the port power status (0 online, 1 DSR offline, 2 CTS offline, 3 offline, 4 power off,
		///  -1 unknown); CommHelper.GetPowerStatus turns it into a UPOS power state. </summary>
		public virtual int GetPower() { return m_iPower; }
	}
}
