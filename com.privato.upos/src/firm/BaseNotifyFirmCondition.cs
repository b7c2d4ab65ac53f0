/*
 * Reports firmware progress as an int and a final result code.
 */
namespace com.privato.upos.firm
{

	public interface BaseNotifyFirmCondition
	{
		void NotifyProgress(int iProgress);
		void NotifyProcessEnd(int iResult);
	}
}
