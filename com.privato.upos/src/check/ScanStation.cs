using System;

namespace com.privato.upos.check
{
	using com.privato.upos.check.image;

    /// <summary> Scan station content class.
    /// 
    /// </summary>
    public class ScanStation
    {
		/// <summary> Scan station</summary>
		protected int m_iStationType;
		
		/// <summary> State flag</summary>
		protected int m_iStateFlag;

        /// <summary> Scan station flag</summary>
        protected int m_iScanStationType;
		
		/// <summary> Check image capture effective property properties</summary>
		protected StationProperties m_objProperties;
		
		/// <summary> Trimming parameter</summary>
		protected TrimConfigStruct m_objTrimConfig;

        /// <summary> Contrast parameter</summary>
        protected ContrastConfigStruct m_objContrastConfig;

        /// <summary> Constructor<br>
        /// </summary>
		public ScanStation()
		{
			// Trim and properties objects always exist after construction, while the contrast
			// object stays null until SetContrastConfig is called.
			m_objProperties = new StationProperties();
			m_objTrimConfig = new TrimConfigStruct();
		}
		
		/// <summary> Get scan station<br>
		/// 
		/// </summary>
		/// <returns> Scan station<br>
		/// </returns>
		public virtual int GetStationType()
		{
			// Plain field access with no validation; any int is stored and returned as is, and the
			// same holds for every setter in this class.
			return m_iStationType;
		}
		
		/// <summary> Set scan station<br>
		/// 
		/// </summary>
		/// <param name="iStationType">Scan station<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetStationType(int iStationType)
		{
			m_iStationType = iStationType;
		}
		
		/// <summary> Get state flag<br>
		/// 
		/// </summary>
		/// <returns> State flag<br>
		/// </returns>
		public virtual int GetStateFlag()
		{
			return m_iStateFlag;
		}
		
		/// <summary> Set state flag<br>
		/// 
		/// </summary>
		/// <param name="iStateFlag">Value of the state flag which want to be set<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetStateFlag(int iStateFlag)
		{
			m_iStateFlag = iStateFlag;
		}
		
        /// <summary> Get scan station flag</summary>
        public virtual int GetScanStationFlag()
        {
            return m_iScanStationType;
        }

        /// <summary> Set scan station flag</summary>
        /// <param name="iScanStationFlag">Value of scan station flag that want to set</param>
        /// <exception cref="System.SystemException">every exception</exception>
        public virtual void SetScanStationFlag(int iScanStationFlag)
        {
            m_iScanStationType = iScanStationFlag;
        }
		
		/// <summary> Get check image capture effective property</summary>
		/// <returns> Check image capture effective property
		/// </returns>
		public virtual StationProperties GetStationProperties()
		{
			// The stored instance itself is returned, so callers that modify it change this
			// station's settings too.
			return m_objProperties;
		}
		
		/// <summary> Set check image capture effective property</summary>
		/// <param name="objProperties">Check image capture effective property</param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetStationProperties(StationProperties objProperties)
		{
			// Null is accepted and stored, and GetStationProperties then returns null.
			m_objProperties = objProperties;
		}
		
		/// <summary> Get trimming parameter<br>
		/// 
		/// </summary>
		/// <returns> Trimming parameter<br>
		/// </returns>
		public virtual TrimConfigStruct GetTrimConfig()
		{
			return m_objTrimConfig;
		}
		
		/// <summary> Set trimming parameter<br>
		/// 
		/// </summary>
		/// <param name="objTrimConfig">Trimming parameter<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetTrimConfig(TrimConfigStruct objTrimConfig)
		{
			m_objTrimConfig = objTrimConfig;
		}

        /// <summary> Set contrast parameter</summary>
        /// <param name="objContrastConfig">Contrast parameter</param>
        /// <exception cref="System.SystemException">every exceptioin</exception>
        public void SetContrastConfig(ContrastConfigStruct objContrastConfig)
        {
            m_objContrastConfig = objContrastConfig;
        }

        /// <summary> Get contrast parameter</summary>
        /// <returns>Contrast parameter</returns>
        public ContrastConfigStruct GetContrastConfig()
        {
            // Null until SetContrastConfig has been called, because the constructor never creates
            // a contrast object.
            return m_objContrastConfig;
        }
    }
}
