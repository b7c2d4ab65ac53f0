/*
 * Returns a COM port name as a string.
 */
namespace com.privato.upos.keylock
{

	public interface BaseGetPortName
	{
		string GetComPortName();
	}
}
