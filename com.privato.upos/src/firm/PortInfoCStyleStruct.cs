/*
 * Port settings laid out sequentially for native interop, with the port name held as a pointer.
 */
namespace com.privato.upos.firm
{
	using System;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential)]
	public struct PortInfoCStyleStruct
	{
		public uint uiType;
		public IntPtr pPortName;
		public uint uiBaudRate;
		public uint uiParity;
		public uint uiByteSize;
		public uint uiStopBit;
	}
}
