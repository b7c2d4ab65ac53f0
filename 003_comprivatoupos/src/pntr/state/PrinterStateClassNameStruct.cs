namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// Class and assembly names of the printer state classes, from the PrinterState section of the
	/// device-information file (InitStructCreator.CreateClassNameStruct): the main state and the
	/// states of the ink, the stations and the validation.
	/// </summary>
	public class PrinterStateClassNameStruct : uposcommon.util.CommonStruct
	{
		private string m_strMainClassName = "";
		private string m_strMainClassAssemName = "";
		private string m_strInkClassName = "";
		private string m_strInkClassAssemName = "";
		private string m_strJournalClassName = "";
		private string m_strJournalClassAssemName = "";
		private string m_strReceiptClassName = "";
		private string m_strReceiptClassAssemName = "";
		private string m_strSlipClassName = "";
		private string m_strSlipClassAssemName = "";
		private string m_strSlipReverseClassName = "";
		private string m_strSlipReverseClassAssemName = "";
		private string m_strValidationClassName = "";
		private string m_strValidationClassAssemName = "";

		public virtual string GetMainClassName() { return m_strMainClassName; }
		public virtual void SetMainClassName(string strName) { m_strMainClassName = strName; }
		public virtual void SetMainClassAssemName(string strName) { m_strMainClassAssemName = strName; }
		public virtual void SetInkClassName(string strName) { m_strInkClassName = strName; }
		public virtual void SetInkClassAssemName(string strName) { m_strInkClassAssemName = strName; }
		public virtual void SetJournalClassName(string strName) { m_strJournalClassName = strName; }
		public virtual void SetJournalClassAssemName(string strName) { m_strJournalClassAssemName = strName; }
		public virtual void SetReceiptClassName(string strName) { m_strReceiptClassName = strName; }
		public virtual void SetReceiptClassAssemName(string strName) { m_strReceiptClassAssemName = strName; }
		public virtual void SetSlipClassName(string strName) { m_strSlipClassName = strName; }
		public virtual void SetSlipClassAssemName(string strName) { m_strSlipClassAssemName = strName; }
		public virtual void SetSlipReverseClassName(string strName) { m_strSlipReverseClassName = strName; }
		public virtual void SetSlipReverseClassAssemName(string strName) { m_strSlipReverseClassAssemName = strName; }
		public virtual void SetValidationClassName(string strName) { m_strValidationClassName = strName; }
		public virtual void SetValidationClassAssemName(string strName) { m_strValidationClassAssemName = strName; }
	}
}
