/*
 * Callback that receives the health-check dialog, plus internal and external check hooks.
 */
namespace com.privato.upos
{

	public interface CheckHealthCallback
	{
		void ActionCheckHealthInteractive(BaseCheckHealth dlg);
		void DoCheckHealthInternal();
		void DoCheckHealthExternal();
	}
}
