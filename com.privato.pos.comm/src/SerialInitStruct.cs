using System;

namespace com.privato.pos.comm
{
	/// <summary> Communication setting of a serial line: baud rate and flow type. </summary>
	public class SerialInitStruct : PortInitStruct
	{
		/// <summary>Baud rate (bps).</summary>
		protected int m_iBaudRate = 9600;
		/// <summary>Flow type (CommFlowConstants).</summary>
		protected int m_iFlowType = CommFlowConstants.FIFO;

		/// <summary> Gets the baud rate. </summary>
		public virtual int GetBaudRate() { return m_iBaudRate; }

		/// <summary> Sets the baud rate. </summary>
		public virtual void SetBaudRate(int iBaudRate)
		{
			m_iBaudRate = iBaudRate;
		}

		/// <summary> Gets the flow type. </summary>
		public virtual int GetFlowType() { return m_iFlowType; }

		/// <summary> Sets the flow type. </summary>
		public virtual void SetFlowType(int iFlowType)
		{
			m_iFlowType = iFlowType;
		}

		/// <summary> Equal when the serial settings and the common settings are equal. </summary>
		public override bool Equals(System.Object objEquals)
		{
			if (!(objEquals is SerialInitStruct))
			{
				return false;
			}
			SerialInitStruct comp = (SerialInitStruct) objEquals;
			if (m_iBaudRate != comp.m_iBaudRate || m_iFlowType != comp.m_iFlowType)
			{
				return false;
			}
			return base.Equals(objEquals);
		}
	}
}
