/*
 * Delegate type that receives an integer firmware progress value.
 */
namespace com.privato.upos.firm
{
	public delegate void CallBackDelegate(int progress);
}
