/*
 * An action that, when run, adds the Item children gathered while parsing to the object named by
 * its id.
 */
using System;
using System.Collections;
using com.privato.pos.SetupPOS.dynamic.data;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Adds its child items to the choice named by "id".
	/// </summary>
	internal class ActionAdd : Action
	{
		private ArrayList m_listItems = new ArrayList();

		public override void Add(Element objNew)
		{
			base.Add(objNew);
			// base.Add still receives every child, including the UIParent. Only Item children are
			// kept here for Execute to hand on.
			if (objNew is Item)
			{
				m_listItems.Add(objNew);
			}
		}

		public override void Execute()
		{
			ui.UIObject objTarget = GetObject(m_strID);
			foreach (Item objItem in m_listItems)
			{
				objTarget.Add(objItem);
			}
		}

		internal string GetUIObjectID()
		{
			return m_strID;
		}

		internal ArrayList GetListAddedItems()
		{
			return m_listItems;
		}
	}
}
