using System;
using com.privato.pos.SetupPOS.dynamic.events;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Unloads the page named by "id": the dialog first moves off it, then the page and its
	/// widgets are removed. An unloaded page cannot be loaded again.
	/// </summary>
	internal class ActionUnload : Action
	{
		public override void Execute()
		{
			UIPage objPage = GetObject(m_strID) as UIPage;
			if (objPage == null)
			{
				throw new SetupPOSException("Not a page - " + m_strID);
			}
			int iIndex = m_objUIParent.Children.IndexOf(objPage);
			if ((iIndex < 0) || !objPage.Loaded)
			{
				return;
			}
			m_objUIParent.FirePageEvent(PageEventArgs.EVENT_PAGE_UNLOAD, iIndex);
			m_objUIParent.Children.Remove(objPage);
			objPage.Unload();
		}
	}
}
