using System;

namespace com.privato.pos.comm
{
	/// <summary> Flow types of a port (CommHelper.GetFlowType, the iFlow of BasePortControl.WritePort).
	///  0 sends without flow control. With FIFO a CTS-offline signal, with XONXOFF a DSR-offline signal
	///  counts as online (PortHandlerIO.CheckPowerStatus(int), CommHelper.GetPowerStatus). </summary>
	public class CommFlowConstants
	{
		/// <summary>Hardware flow, the data queued in order (the default).</summary>
		public const int FIFO = 1;
		/// <summary>Software flow XON/XOFF.</summary>
		public const int XONXOFF = 2;
	}
}
