namespace com.privato.upos.firm
{
	/// <summary>Callback function which is called when progress update.
	/// 
	/// </summary>
	/// <param name="progress">Progress position.
	/// 
	/// </param>
	public delegate void CallBackDelegate(int progress);
	/// <summary>Structure used when port information is passed from C# to C++ DLL.
	/// 
	/// </summary>
	public struct PortInfoCStyleStruct
	{
		/// <summary>Port type.
		/// 
		/// </summary>
		public uint uiType;
		/// <summary>Port name.
		/// 
		/// </summary>
		public System.IntPtr pPortName;
		/// <summary>baud rate of the port.
		/// 
		/// </summary>
		public uint uiBaudRate;
		/// <summary>Parity.
		/// 
		/// </summary>
		public uint uiParity;
		/// <summary>The data length.
		/// 
		/// </summary>
		public uint uiByteSize;
		/// <summary>The length of stop bit.
		/// 
		/// </summary>
		public uint uiStopBit;
	}

	/// <summary>Interface to notify process processing event.
	/// 
	/// </summary>
	public interface BaseNotifyFirmProcess
	{
		/// <summary>Procedure for starting of the firmware.
		/// 
		/// </summary>
		void ProcessStartOfFirm();
		/// <summary>Procedure for ending of the firmware.
		/// 
		/// </summary>
		void ProcessEndOfFirm();
		/// <summary>Checks if it is possible to start firmware.
		/// 
		/// </summary>
		void CheckDeviceCondition();
		/// <summary>Gets currently connecting port.
		/// 
		/// </summary>
		/// <returns>Currently connecting port name.
		/// 
		/// </returns>
		string GetConnectedPortName();
	}
}
