using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Enables the object named by "id".
	/// </summary>
	internal class ActionEnable : Action
	{
		public override void Execute()
		{
			GetObject(m_strID).Enable();
		}
	}
}
