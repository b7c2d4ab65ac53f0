using System;

namespace com.privato.pos.comm
{
	/// <summary> Marks the constant set of the USB driver interface (WinTMUsbConst). </summary>
	public interface IWinTMUsbConst
	{
	}
}
