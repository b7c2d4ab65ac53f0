/*
 * Delegate type that receives card data events.
 */
namespace com.privato.upos.msr.io
{
	public delegate void CardDataListener(CardDataEvent objEvent);
}
