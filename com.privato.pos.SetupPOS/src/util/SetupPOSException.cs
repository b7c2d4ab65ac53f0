using System;

namespace com.privato.pos.SetupPOS.util
{
	/// <summary>
	/// Error raised by SetupPOS itself; Main shows its message to the user.
	/// </summary>
	public class SetupPOSException : Exception
	{
		public SetupPOSException(string strMessage) : base(strMessage)
		{
		}
	}
}
