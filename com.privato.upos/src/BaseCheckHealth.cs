/*
 * Declares a health-check dialog: set its title, message, text field and action button, show or
 * destroy it, record completion or an error, and attach one callback.
 */
namespace com.privato.upos
{

	public interface BaseCheckHealth
	{
		void SetTitle(string strTitle);
		void SetActionButtonText(string strTitle);
		void SetMessage(string strMessage);
		void SetTextField(string strText);
		void SetActionButtonVisible(bool bVisible);
		string GetResultString();
		System.Exception GetException();
		void SetError(System.Exception objException);
		void ShowHealthDialog();
		void DestroyDialog();
		void SetComplete();
		void AddActionCallback(CheckHealthCallback callback);
		void RemoveActionCallback();
	}
}
