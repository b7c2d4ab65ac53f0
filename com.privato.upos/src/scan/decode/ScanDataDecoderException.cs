namespace com.privato.upos.scan.decode
{
	/// <summary>
	/// Raised by the scan data decoder and its symbology table when data or settings cannot be used.
	/// </summary>
	public class ScanDataDecoderException : System.Exception
	{
		/// <param name="strMessage">What cannot be used.</param>
		public ScanDataDecoderException(string strMessage) : base(strMessage)
		{
		}
	}
}
