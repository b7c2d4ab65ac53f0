using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Sets the "value" attribute's value into the object named by "id".
	/// </summary>
	internal class ActionSet : Action
	{
		private string m_strValue = "";

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes(strName, strValue);
			if (strName == "value")
			{
				m_strValue = strValue;
			}
		}

		public override void Execute()
		{
			GetObject(m_strID).Set(m_strValue);
		}
	}
}
