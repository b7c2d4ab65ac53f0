namespace com.privato.upos.pntr.cmd {
	
	//*****************************************************************************
	/// <summary>* This class declares a class name of CommandCreator set and an assembly in a file.
	/// </summary>
	//*****************************************************************************
	public class PrinterCommandClassNameStruct:com.privato.uposcommon.util.CommonStruct {
		//-----------------------
		// --[Method to set the information]--
		//-----------------------
		// Method that acquires the Command Class name
		public virtual string GetCommandCreatorClassName()
		{
			return m_strCommandCreatorClassName;
		}
		
		// Method that configures the Command Class name
		public virtual void SetCommandCreatorClassName(string strClassName)
		{
			if (strClassName == null)
			{
				// Null becomes an empty string, so the getter never returns null.
				strClassName = "";
			}
			m_strCommandCreatorClassName = strClassName;
		}
		
		// Method that configures the Command Class assembly name
		public virtual void SetCommandCreatorClassAssemName(string strClassAssemName)
		{
			if (strClassAssemName == null)
			{
				strClassAssemName = "";
			}
			m_strCommandCreatorClassAssemName = strClassAssemName;
		}
		
		//-----------------------
		// --[Method to acquire the information ]--
		//-----------------------
		// Method that acquires the Command Class assembly name.
		public virtual string GetMainClassAssemName()
		{
			// Returns the value set by SetCommandCreatorClassAssemName, even though this getter
			// has a different name.
			return m_strCommandCreatorClassAssemName;
		}
		//--[Data members]
		// Command Class name
		private string m_strCommandCreatorClassName = "";

		// Command Class assembly name
		private string m_strCommandCreatorClassAssemName = "";
	}
}
