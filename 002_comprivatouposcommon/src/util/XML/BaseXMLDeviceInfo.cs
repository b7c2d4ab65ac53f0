namespace com.privato.uposcommon.util.XML
{
	/// <summary>
	/// The information of one device read from its device-information file.
	/// </summary>
	public interface BaseXMLDeviceInfo
	{
		/// <summary>
		/// Value of a key in a section; "" when it is written empty.
		/// </summary>
		/// <exception cref="XMLParserException">The section or the key is not written.</exception>
		string GetValue(string strSection, string strKey);

		/// <summary>
		/// Name of the device.
		/// </summary>
		string GetDeviceName();
	}
}
