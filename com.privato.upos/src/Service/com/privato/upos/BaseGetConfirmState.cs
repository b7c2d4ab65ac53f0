/*
 * Exposes one common confirm-state object from the printer state namespace.
 */
namespace Service.com.privato.upos
{

	public interface BaseGetConfirmState
	{
		global::com.privato.upos.pntr.state.BaseConfirmState GetConfirmStateCommon();
	}
}
