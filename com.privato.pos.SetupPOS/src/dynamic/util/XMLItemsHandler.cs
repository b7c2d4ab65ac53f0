namespace com.privato.pos.SetupPOS.dynamic.util
{
	/// <summary>
	/// Holds the switch AttributeHandler reads: while it is set, the attribute changes that
	/// the setup XML asks for are skipped.
	/// </summary>
	public class XMLItemsHandler
	{
		public static bool m_IgnoreResetItems = false;
	}
}
