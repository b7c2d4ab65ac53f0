namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// Class name of the main printer state, from the PrinterState section of the device-information
	/// file (InitStructCreator.CreateClassNameStruct); the other names of that section are not kept.
	/// </summary>
	public class PrinterStateClassNameStruct : uposcommon.util.CommonStruct
	{
		private string m_strMainClassName = "";

		public virtual string GetMainClassName() { return m_strMainClassName; }
		public virtual void SetMainClassName(string strName) { m_strMainClassName = strName; }
		public virtual void SetMainClassAssemName(string strName) { }
		public virtual void SetInkClassName(string strName) { }
		public virtual void SetInkClassAssemName(string strName) { }
		public virtual void SetJournalClassName(string strName) { }
		public virtual void SetJournalClassAssemName(string strName) { }
		public virtual void SetReceiptClassName(string strName) { }
		public virtual void SetReceiptClassAssemName(string strName) { }
		public virtual void SetSlipClassName(string strName) { }
		public virtual void SetSlipClassAssemName(string strName) { }
		public virtual void SetSlipReverseClassName(string strName) { }
		public virtual void SetSlipReverseClassAssemName(string strName) { }
		public virtual void SetValidationClassName(string strName) { }
		public virtual void SetValidationClassAssemName(string strName) { }
	}
}
