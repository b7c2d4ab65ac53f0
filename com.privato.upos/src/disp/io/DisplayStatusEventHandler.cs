/*
 * Delegate type for handlers that receive a display status event.
 */
namespace com.privato.upos.disp.io
{

	public delegate void DisplayStatusEventHandler(DisplayStatusEvent objDisplayStatusEvent);
}
