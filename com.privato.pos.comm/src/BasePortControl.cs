using System;

namespace com.privato.pos.comm
{
	/// <summary>Receives data read from the port.</summary>
	public delegate void CommDataOccurred(CommDataEvent objEvent);
	/// <summary>Receives a change of the port power status.</summary>
	public delegate void CommPowerOccurred(CommPowerEvent objEvent);
	/// <summary>Receives an error of the port.</summary>
	public delegate void CommPortOccurred(CommPortEvent objEvent);
	/// <summary>Receives the end of a transmission.</summary>
	public delegate void CommSendOccurred(CommSendEvent objEvent);

	/// <summary>
	/// Port control object that the services use (PortControlFactory.CreateInstance). One object serves every
	/// user of equal PortInitStructs; the port is physically open while at least one user has opened it.
	/// In asynchronous mode (the default) received data comes as DataEvent. WritePort queues its data and waits
	/// until it is sent; each WritePort ends with a SendEvent carrying its ID.
	/// </summary>
	public interface BasePortControl
	{
		/// <summary>Data read from the port (asynchronous mode only).</summary>
		event CommDataOccurred DataEvent;
		/// <summary>The port power status changed.</summary>
		event CommPowerOccurred PowerEvent;
		/// <summary>The port failed while it was read.</summary>
		event CommPortOccurred PortEvent;
		/// <summary>A WritePort ended.</summary>
		event CommSendOccurred SendEvent;

		/// <summary>Opens the port for one more user.</summary>
		void OpenPort();
		/// <summary>Opens the port for one more user, the sender.</summary>
		void OpenPort(object objSender);
		/// <summary>Closes the port for one user; the last one closes it physically.</summary>
		void ClosePort();
		/// <summary>Drops the queued data of the sender and closes the port for it.</summary>
		void ClosePort(object objSender);
		/// <summary>Writes data with flow control iFlow (0: none) in pieces of iMaxOutputSize (0: whole),
		///  after the data queued before it, and waits for the end; iTimeout -1 is the transmit timeout of the port.</summary>
		void WritePort(byte[] abyData, int iLength, int iMaxOutputSize, int iID, int iFlow, int iTimeout, object objSender);
		/// <summary>Writes data at once, without flow control, and waits for the end.</summary>
		void WritePort(byte[] abyData, int iLength, int iMaxOutputSize, int iTimeout, object objSender);
		/// <summary>Writes data and waits for the end, without a SendEvent.</summary>
		/// <returns>Number of bytes written.</returns>
		int WritePortSync(byte[] abyData, int iOffset, int iLength, int iFlow, int iTimeout, object objSender);
		/// <summary>Removes queued data of the sender with that type and ID.</summary>
		void RemoveData(int iType, int iID, object objSender);
		/// <summary>Removes all queued data of the sender.</summary>
		void DeletePortReserveObject(object objSender);
		/// <summary>Sets asynchronous (true) or synchronous mode.</summary>
		void SetAsyncMode(bool bAsync);
		/// <summary>Gets the mode.</summary>
		bool GetAsyncMode();
		/// <summary>Gets the port power status (see CommPowerEvent.GetPower).</summary>
		int GetPowerStatus();
		/// <summary>Gets the power reporting capability (0 none, 1 standard, 2 advanced).</summary>
		int GetCapPowerStatus();
		/// <summary>Gets the initialization structure.</summary>
		PortInitStruct GetPortInitStruct();
		/// <summary>Executes an I/O control request of the port driver.</summary>
		void IoControl(CommonIOStruct cis);
		/// <summary>Gets the number of users that opened the port.</summary>
		int GetOpenCounter();
		/// <summary>Resets the device on the port.</summary>
		void ResetPort();
		/// <summary>Whether the port driver has been initialized.</summary>
		bool IsPHInitialized();
		/// <summary>Gets the name of the connected port.</summary>
		string GetConnectedPortName();
	}
}
