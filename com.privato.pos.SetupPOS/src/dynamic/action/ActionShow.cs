using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Shows the object named by "id".
	/// </summary>
	internal class ActionShow : Action
	{
		public override void Execute()
		{
			GetObject(m_strID).Show();
		}
	}
}
