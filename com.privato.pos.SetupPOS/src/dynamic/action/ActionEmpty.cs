/*
 * Empties the UI object whose ID was given.
 */
using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	internal class ActionEmpty : Action
	{
		public override void Execute()
		{
			GetObject(m_strID).Empty();
		}
	}
}
