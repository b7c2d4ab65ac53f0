using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	//
	// Description: Class and assembly names of the barcode command creator and of the code
	// factory it takes its symbology classes from.
	//

	public class BarCodeNameStruct : CommonStruct
	{
		public virtual string GetCreateBarCodeClassName() { return m_strCreateBarCodeClassName; }
		public virtual void SetCreateBarCodeClassName(string strName) { m_strCreateBarCodeClassName = NotNull(strName); }
		public virtual string GetCreateBarCodeClassAssemName() { return m_strCreateBarCodeClassAssemName; }
		public virtual void SetCreateBarCodeClassAssemName(string strName) { m_strCreateBarCodeClassAssemName = NotNull(strName); }
		public virtual string GetCommandFactoryClassName() { return m_strCommandFactoryClassName; }
		public virtual void SetCommandFactoryClassName(string strName) { m_strCommandFactoryClassName = NotNull(strName); }
		public virtual string GetCommandFactoryClassAssemName() { return m_strCommandFactoryClassAssemName; }
		public virtual void SetCommandFactoryClassAssemName(string strName) { m_strCommandFactoryClassAssemName = NotNull(strName); }

		// Null becomes an empty string, so the getters never return null.
		private static string NotNull(string strValue)
		{
			return (strValue == null) ? "" : strValue;
		}

		private string m_strCreateBarCodeClassName = "";
		private string m_strCreateBarCodeClassAssemName = "";
		private string m_strCommandFactoryClassName = "";
		private string m_strCommandFactoryClassAssemName = "";
	}
}
