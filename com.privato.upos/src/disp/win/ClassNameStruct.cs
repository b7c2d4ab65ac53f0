namespace com.privato.upos.disp.win
{
	/// <summary>
	/// Holds class and assembly name pairs for the display parts; all start empty rather than null.
	/// </summary>
	public class ClassNameStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Class name of TextDisplayData</summary>
		public virtual string GetTextDisplayData()
		{
			// Each Get returns an empty string until its setter is called.
			return m_strTextDisplayData;
		}
		/// <summary> Class name of TextDisplayData</summary>
		public virtual void SetTextDisplayData(string strClassName)
		{
			m_strTextDisplayData = strClassName;
		}
		/// <summary> Class name of GraphicDisplayData</summary>
		public virtual string GetGraphicDisplayData()
		{
			return m_strGraphicDisplayData;
		}
		/// <summary> Class name of GraphicDisplayData</summary>
		public virtual void SetGraphicDisplayData(string strClassName)
		{
			m_strGraphicDisplayData = strClassName;
		}
		/// <summary> Class name of AnalyzeTextData</summary>
		public virtual string GetAnalyzeTextData()
		{
			return m_strAnalyzeTextData;
		}
		/// <summary> Class name of AnalyzeTextData</summary>
		public virtual void SetAnalyzeTextData(string strClassName)
		{
			m_strAnalyzeTextData = strClassName;
		}
		/// <summary> Class name of TextMarquee</summary>
		public virtual string GetTextMarquee()
		{
			return m_strTextMarquee;
		}
		/// <summary> Class name of TextMarquee</summary>
		public virtual void SetTextMarquee(string strClassName)
		{
			m_strTextMarquee = strClassName;
		}
		/// <summary> Class name of GraphicMarquee</summary>
		public virtual string GetGraphicMarquee()
		{
			return m_strGraphicMarquee;
		}
		/// <summary> Class name of GraphicMarquee</summary>
		public virtual void SetGraphicMarquee(string strClassName)
		{
			m_strGraphicMarquee = strClassName;
		}
		/// <summary> Class name of TextTeletype</summary>
		public virtual string GetTextTeletype()
		{
			return m_strTextTeletype;
		}
		/// <summary> Class name of TextTeletype</summary>
		public virtual void SetTextTeletype(string strClassName)
		{
			m_strTextTeletype = strClassName;
		}
		/// <summary> Class name of GraphicTeletype</summary>
		public virtual string GetGraphicTeletype()
		{
			return m_strGraphicTeletype;
		}
		/// <summary> Class name of GraphicTeletype</summary>
		public virtual void SetGraphicTeletype(string strClassName)
		{
			m_strGraphicTeletype = strClassName;
		}
		/// <summary> Class name of DisplayImage</summary>
		public virtual string GetDisplayImage()
		{
			return m_strDisplayImage;
		}
		/// <summary> Class name of DisplayImage</summary>
		public virtual void SetDisplayImage(string strClassName)
		{
			m_strDisplayImage = strClassName;
		}
		/// <summary> Assembly name of TextDisplayData</summary>
		public virtual string GetTextDisplayDataAssem()
		{
			return m_strTextDisplayDataAssem;
		}
		/// <summary> Assembly name of TextDisplayData</summary>
		public virtual void SetTextDisplayDataAssem(string strAssemblyName)
		{
			m_strTextDisplayDataAssem = strAssemblyName;
		}
		/// <summary> Assembly name of GraphicDisplayData</summary>
		public virtual string GetGraphicDisplayDataAssem()
		{
			return m_strGraphicDisplayDataAssem;
		}
		/// <summary> Assembly name of GraphicDisplayData</summary>
		public virtual void SetGraphicDisplayDataAssem(string strAssemblyName)
		{
			m_strGraphicDisplayDataAssem = strAssemblyName;
		}
		/// <summary> Assembly name of AnalyzeTextData</summary>
		public virtual string GetAnalyzeTextDataAssem()
		{
			return m_strAnalyzeTextDataAssem;
		}
		/// <summary> Assembly name of AnalyzeTextData</summary>
		public virtual void SetAnalyzeTextDataAssem(string strAssemblyName)
		{
			m_strAnalyzeTextDataAssem = strAssemblyName;
		}
		/// <summary> Assembly name of TextMarquee</summary>
		public virtual string GetTextMarqueeAssem()
		{
			return m_strTextMarqueeAssem;
		}
		/// <summary> Assembly name of TextMarquee</summary>
		public virtual void SetTextMarqueeAssem(string strAssemblyName)
		{
			m_strTextMarqueeAssem = strAssemblyName;
		}
		/// <summary> Assembly name of GraphicMarquee</summary>
		public virtual string GetGraphicMarqueeAssem()
		{
			return m_strGraphicMarqueeAssem;
		}
		/// <summary> Assembly name of GraphicMarquee</summary>
		public virtual void SetGraphicMarqueeAssem(string strAssemblyName)
		{
			m_strGraphicMarqueeAssem = strAssemblyName;
		}
		/// <summary> Assembly name of TextTeletype</summary>
		public virtual string GetTextTeletypeAssem()
		{
			return m_strTextTeletypeAssem;
		}
		/// <summary> Assembly name of TextTeletype</summary>
		public virtual void SetTextTeletypeAssem(string strAssemblyName)
		{
			m_strTextTeletypeAssem = strAssemblyName;
		}
		/// <summary> Assembly name of GraphicTeletype</summary>
		public virtual string GetGraphicTeletypeAssem()
		{
			return m_strGraphicTeletypeAssem;
		}
		/// <summary> Assembly name of GraphicTeletype</summary>
		public virtual void SetGraphicTeletypeAssem(string strAssemblyName)
		{
			m_strGraphicTeletypeAssem = strAssemblyName;
		}
		/// <summary> Assembly name of DisplayImage</summary>
		public virtual string GetDisplayImageAssem()
		{
			return m_strDisplayImageAssem;
		}
		/// <summary> Assembly name of DisplayImage</summary>
		public virtual void SetDisplayImageAssem(string strAssemblyName)
		{
			m_strDisplayImageAssem = strAssemblyName;
		}

        #region Private Field

        /// <summary>
        /// Class names below pair one to one with the assembly names that follow.
        /// </summary>
        private string m_strTextDisplayData = "";
		private string m_strGraphicDisplayData = "";
		private string m_strAnalyzeTextData = "";
		private string m_strTextMarquee = "";
		private string m_strGraphicMarquee = "";
		private string m_strTextTeletype = "";
		private string m_strGraphicTeletype = "";
		private string m_strDisplayImage = "";

		private string m_strTextDisplayDataAssem = "";
		private string m_strGraphicDisplayDataAssem = "";
		private string m_strAnalyzeTextDataAssem = "";
		private string m_strTextMarqueeAssem = "";
		private string m_strGraphicMarqueeAssem = "";
		private string m_strTextTeletypeAssem = "";
		private string m_strGraphicTeletypeAssem = "";
		private string m_strDisplayImageAssem = "";

        #endregion 
    }
}
