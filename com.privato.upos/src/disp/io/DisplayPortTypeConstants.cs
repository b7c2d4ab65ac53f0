namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Port types (entry PortType) the port control tells apart.
	/// </summary>
	public class DisplayPortTypeConstants
	{
		public const int SERIAL = DisplayIOConst.PORT_TYPE_SERIAL;
		public const int NETWORK = DisplayIOConst.PORT_TYPE_ETHERNET;
	}
}
