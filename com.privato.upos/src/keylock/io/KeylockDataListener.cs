/*
 * Delegate type that receives keylock data events.
 */
namespace com.privato.upos.keylock.io
{
	public delegate void KeylockDataListener(KeylockDataEvent objEvent);
}
