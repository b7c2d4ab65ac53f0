/*
 * Disables the UI object whose ID was given.
 */
using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	internal class ActionDisable : Action
	{
		public override void Execute()
		{
			this.GetObject(m_strID).Disable();
		}
	}
}
