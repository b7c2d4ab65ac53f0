/*
 * Delegate type for handlers of teletype notification events.
 */
namespace com.privato.upos.disp.win
{
	public delegate void TeletypeNotifyHandler(TeletypeNotifyEvent e);
}
