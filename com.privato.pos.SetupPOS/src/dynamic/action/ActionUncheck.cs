using System;

namespace com.privato.pos.SetupPOS.@dynamic.action
{
	internal class ActionUncheck : Action
	{
		/// <summary>
		/// Constructor of the class
		/// </summary>		
		public ActionUncheck()
		{
		}

		/// <summary>
		/// Executes the action
		/// </summary> 
		public override void Execute()
		{
			// Clears the tick box of the object named by this action's id.
			GetObject(m_strID).Uncheck();
		}
	}
}
