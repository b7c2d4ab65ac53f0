namespace com.privato.upos.pntr.state
{
	
	/// <summary> Information structure for exclusively used physical device<br>
	/// </summary>
	public class DeviceInfoStruct:uposcommon.util.CommonStruct
	{
		/// <summary> Physical device name<br>
		/// </summary>
		private System.String m_strPhysicalDeviceName = "";
		
		/// <summary> Use port name (Lpt1 etc) <br>
		/// </summary>
		private System.String m_strPortName = "";
		
		/// <summary> Port type (serial "S" etc) <br>
		/// </summary>
		private int m_iPortType = - 1;
		
		/// <summary> Get physical device name<br>
		/// 
		/// </summary>
		/// <returns> Physical device name<br>
		/// </returns>
		public virtual System.String GetPhysicalDeviceName()
		{
			
			return m_strPhysicalDeviceName;
		}
		
		/// <summary> Set physical device name<br>
		/// 
		/// </summary>
		/// <param name="strPhysicalDeviceName">Physical device name<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetPhysicalDeviceName(System.String strPhysicalDeviceName)
		{
			
			// Null becomes an empty string, so the getter never returns null.
			if (strPhysicalDeviceName == null)
			{
				m_strPhysicalDeviceName = "";
				return ;
			}
			
			m_strPhysicalDeviceName = strPhysicalDeviceName;
		}
		
		/// <summary> Get port name<br>
		/// 
		/// </summary>
		/// <returns> Port name<br>
		/// </returns>
		public virtual System.String GetPortName()
		{
			
			return m_strPortName;
		}
		
		/// <summary> Port name<br>
		/// 
		/// </summary>
		/// <param name="strPortName">Port name<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetPortName(System.String strPortName)
		{
			
			// Null becomes an empty string here too, keeping GetPortName non-null.
			if (strPortName == null)
			{
				m_strPortName = "";
				return ;
			}
			
			m_strPortName = strPortName;
		}
		
		/// <summary> Port type<br>
		/// 
		/// </summary>
		/// <returns> Port type<br>
		/// </returns>
		public virtual int GetPortType()
		{
			
			// This is -1 until SetPortType is called.
			return m_iPortType;
		}
		
		/// <summary> Set port type<br>
		/// 
		/// </summary>
		/// <param name="iPortType">Port type<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetPortType(int iPortType)
		{
			
			m_iPortType = iPortType;
		}
	}
}
