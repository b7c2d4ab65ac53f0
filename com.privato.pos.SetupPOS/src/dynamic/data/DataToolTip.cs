namespace com.privato.pos.SetupPOS.@dynamic.data
{
	/// <summary>
	/// The tooltip text ("value") of a widget or page.
	/// </summary>
	public class DataToolTip : Data
	{
	}
}
