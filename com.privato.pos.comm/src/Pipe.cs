using System;

namespace com.privato.pos.comm
{
	/// <summary> USB pipe numbers (UsbInitStruct). </summary>
	public enum Pipe : int
	{
		/// <summary>Output (bulk out) pipe.</summary>
		EOUT = 0,
		/// <summary>Input (bulk in) pipe.</summary>
		EIN = 1,
	}
}
