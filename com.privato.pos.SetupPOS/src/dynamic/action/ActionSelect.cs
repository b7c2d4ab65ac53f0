using System;

namespace com.privato.pos.SetupPOS.@dynamic.action
{
	internal class ActionSelect : Action
	{
		private string m_strValue = "";

		/// <summary>
		/// Constructor of the class
		/// </summary>		
		public ActionSelect()
		{
		}

		/// <summary>
		/// Sets the attributes of the action.
		/// Overrides base class method
		/// </summary> 
		/// <param name="strName">Attribute name</param>
		/// <param name="strValue">Attribute value</param>
		public override void SetAttributes(string strName, string strValue) 
		{
			// The base keeps the common attributes such as the id; only "value" is stored here.
			base.SetAttributes(strName,strValue);
			
			if (strName == "value")
				m_strValue = strValue;
		}


		/// <summary>
		/// Executes the action
		/// </summary> 
		public override void Execute()
		{
			// Selects the stored value, which is empty unless a "value" attribute was set.
			GetObject(m_strID).Select(m_strValue);
		}
	}
}
