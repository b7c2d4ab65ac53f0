using System;
using com.privato.pos.SetupPOS.dynamic.events;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Loads the page named by "id": the dialog shows it at its place among the pages.
	/// </summary>
	internal class ActionLoad : Action
	{
		public override void Execute()
		{
			UIPage objPage = GetObject(m_strID) as UIPage;
			if (objPage == null)
			{
				throw new SetupPOSException("Not a page - " + m_strID);
			}
			if (objPage.Loaded)
			{
				return;
			}
			m_objUIParent.Add(objPage);
			m_objUIParent.FirePageEvent(PageEventArgs.EVENT_PAGE_LOAD, m_objUIParent.Children.IndexOf(objPage));
		}
	}
}
