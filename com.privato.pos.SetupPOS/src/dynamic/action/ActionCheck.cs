using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Checks the object named by "id".
	/// </summary>
	internal class ActionCheck : Action
	{
		public override void Execute()
		{
			GetObject(m_strID).Check();
		}
	}
}
