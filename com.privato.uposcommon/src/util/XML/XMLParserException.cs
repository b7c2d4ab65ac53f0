using System;

namespace com.privato.uposcommon.util.XML
{
	/// <summary>
	/// Reports a device-information file that cannot be read, or a device, section or key that
	/// it does not hold.
	/// </summary>
	public class XMLParserException : System.Exception
	{
		/// <summary>
		/// Constructor of XMLParserException.
		/// </summary>
		public XMLParserException(string strMessage) : base(strMessage)
		{
		}

		/// <summary>
		/// Constructor of XMLParserException.
		/// </summary>
		public XMLParserException(string strMessage, System.Exception objInner) : base(strMessage, objInner)
		{
		}
	}
}
