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
		/// Value of a key in whichever section of the device holds it (the first in file order).
		/// </summary>
		/// <exception cref="XMLParserException">No section holds the key.</exception>
		string GetValue(string strKey);

		/// <summary>
		/// Name of the device.
		/// </summary>
		string GetDeviceName();
	}
}
