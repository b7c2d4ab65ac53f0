/*
 * Single-method contract for an extended interactive health-check step.
 */
namespace com.privato.upos
{

	public interface CheckHealthCallbackInteractive
	{
		void CheckExtendInteractive();
	}
}
