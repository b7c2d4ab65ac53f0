using com.privato.pos.comm;

namespace com.privato.upos.disp.io
{
	/// <summary> Class to definition of Communication information</summary>
    public class DisplayPortStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Port type</summary>
		public virtual int GetPortType()
		{
			// Plain holder for display communication settings and reflection names.
			return m_iPortType;
		}
		/// <summary> Port type</summary>
		public virtual void SetPortType(int iPortType)
		{
			m_iPortType = iPortType;
		}
		/// <summary> Interface type</summary>
		public virtual int GetConnectType()
		{
			return m_iConnectType;
		}
		/// <summary> Interface type</summary>
		public virtual void SetConnectType(int iConnectType)
		{
			m_iConnectType = iConnectType;
		}
		/// <summary> Control type</summary>
		public virtual int GetFlowType()
		{
			return m_iFlowType;
		}
		/// <summary> Control type</summary>
		public virtual void SetFlowType(int iFlowType)
		{
			m_iFlowType = iFlowType;
		}
		/// <summary> Printer name</summary>
		public virtual string GetPOSPrinterName()
		{
			return m_strPOSPrinterName;
		}
		/// <summary> Printer name</summary>
		public virtual void SetPOSPrinterName(string strPOSPrinterName)
		{
			m_strPOSPrinterName = strPOSPrinterName;
		}
		/// <summary> Port initialize structure</summary>
		public virtual PortInitStruct GetPortInitStruct()
		{
			return m_objPortInitStruct;
		}
		/// <summary> Port initialize structure</summary>
		public virtual void SetPortInitStruct(PortInitStruct objPortInitStruct)
		{
			m_objPortInitStruct = objPortInitStruct;
		}
		/// <summary> Support Statistical Information Function</summary>
		public virtual bool GetSupportStatistics()
		{
			return m_bSupportStatistics;
		}
		/// <summary> Support Statistical Information Function</summary>
		public virtual void SetSupportStatistics(bool bSupportStatistics)
		{
			m_bSupportStatistics = bSupportStatistics;
		}
		/// <summary> Switch of Printer's memory initial</summary>
		public virtual int GetPrinterMemorySwitch()
		{
			return m_iPrinterMemorySwitch;
		}
		/// <summary> Switch of Printer's memory initial</summary>
		public virtual void SetPrinterMemorySwitch(int iPrinterMemorySwitch)
		{
			m_iPrinterMemorySwitch = iPrinterMemorySwitch;
		}
		/// <summary> Response Time-out the printer's initialize</summary>
		public virtual int GetPrinterInitResponseTimeout()
		{
			return m_iPrinterInitResponseTimeout;
		}
		/// <summary> Response Time-out the printer's initialize</summary>
		public virtual void SetPrinterInitResponseTimeout(int iPrinterInitResponseTimeout)
		{
			m_iPrinterInitResponseTimeout = iPrinterInitResponseTimeout;
		}
		/// <summary> Initial thread interval time</summary>
		public virtual int GetPrinterInitThreadInterval()
		{
			return m_iPrinterInitThreadInterval;
		}
		/// <summary> Initial thread interval time</summary>
		public virtual void SetPrinterInitThreadInterval(int iPrinterInitThreadInterval)
		{
			m_iPrinterInitThreadInterval = iPrinterInitThreadInterval;
		}
		/// <summary> Class-name by reflection that used for printer initialized</summary>
		public virtual string GetPrinterInitClassName()
		{
			return m_strPrinterInitClassName;
		}
		/// <summary> Class-name by reflection that used for printer initialized</summary>
		public virtual void SetPrinterInitClassName(string strPrinterInitClassName)
		{
			m_strPrinterInitClassName = strPrinterInitClassName;
		}
		/// <summary> Assembly name by reflection that used for printer initialized</summary>
		public virtual string GetPrinterInitAssemName()
		{
			return m_strPrinterInitAssemName;
		}
		/// <summary> Assembly name by reflection that used for printer initialized</summary>
		public virtual void SetPrinterInitAssemName(string strPrinterInitAssemName)
		{
			m_strPrinterInitAssemName = strPrinterInitAssemName;
		}
		/// <summary> Class-name by reflection that used for printer analyzer</summary>
		public virtual string GetPrinterAnalyzerClassName()
		{
			return m_strPrinterAnalyzerClassName;
		}
		/// <summary> Class-name by reflection that used for printer analyzer</summary>
		public virtual void SetPrinterAnalyzerClassName(string strPrinterAnalyzerClassName)
		{
			m_strPrinterAnalyzerClassName = strPrinterAnalyzerClassName;
		}
		/// <summary> Assembly name by reflection that used for printer analyzer</summary>
		public virtual string GetPrinterAnalyzerAssemName()
		{
			return m_strPrinterAnalyzerAssemName;
		}
		/// <summary> Assembly name by reflection that used for printer analyzer</summary>
		public virtual void SetPrinterAnalyzerAssemName(string strPrinterAnalyzerAssemName)
		{
			m_strPrinterAnalyzerAssemName = strPrinterAnalyzerAssemName;
		}
		/// <summary> Port type</summary>
		private int m_iPortType;
		/// <summary> Interface type</summary>
		private int m_iConnectType;
		/// <summary> Control type (XON/XOFF)</summary>
		private int m_iFlowType = 1;
		/// <summary> Printer name which is shown on OS</summary>
		private string m_strPOSPrinterName = "";
		/// <summary> Port initialize structure</summary>
		private PortInitStruct m_objPortInitStruct;
		/// <summary> Support Statistical Information Function</summary>
		private bool m_bSupportStatistics;
		/// <summary> Switch of Printer's memory initial</summary>
		private int m_iPrinterMemorySwitch;
		/// <summary> Response Time-out the printer's initialize</summary>
		private int m_iPrinterInitResponseTimeout;
		/// <summary> Initial thread interval time</summary>
		private int m_iPrinterInitThreadInterval;
		/// <summary> Class-name by reflection that used for printer initialized</summary>
		private string m_strPrinterInitClassName = "";
		/// <summary> Assembly name by reflection that used for printer initialized</summary>
		private string m_strPrinterInitAssemName = "";
		/// <summary> Class-name by reflection that used for printer analyzer</summary>
		private string m_strPrinterAnalyzerClassName = "";
		/// <summary> Assembly name by reflection that used for printer analyzer</summary>
		private string m_strPrinterAnalyzerAssemName = "";
	}
}
