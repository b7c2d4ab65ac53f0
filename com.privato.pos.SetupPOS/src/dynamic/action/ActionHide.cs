/*
 * Hides the object that GetObject returns for the stored m_strID when executed.
 */
using com.privato.pos.SetupPOS.dynamic.ui;

namespace com.privato.pos.SetupPOS.dynamic.action {
	class ActionHide : Action {

		override public void Execute () { 
			GetObject (m_strID).Hide ();
		}
	}
}
