/*
 * Removes the configured "value" from the UI object whose ID was given, using an empty string when
 * no value attribute was set.
 */
using System;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	internal class ActionRemove : Action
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
			GetObject(m_strID).Remove(m_strValue);
		}
	}
}
