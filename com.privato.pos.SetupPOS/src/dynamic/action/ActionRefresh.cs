/*
 * Refreshes the UI object whose ID was given from its data.
 */
using System;
using com.privato.pos.SetupPOS.dynamic;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	internal class ActionRefresh : Action
	{
		public override void Execute()
		{
			this.GetObject(m_strID).Refresh();
		}
	}
}
