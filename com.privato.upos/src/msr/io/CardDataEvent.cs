namespace com.privato.upos.msr.io
{
	/// <summary>
	/// Event of a card read, handed to a CardDataListener.
	/// </summary>
	public class CardDataEvent
	{
	}
}
