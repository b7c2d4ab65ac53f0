using System;

namespace com.privato.pos.comm
{
	/// <summary> Log setting of a port (PortInitStruct.SetLogStruct). No caller sets one, so ports are not logged;
	///  two settings are equal only when they are the same object. </summary>
	public class PortLogStruct
	{
	}
}
