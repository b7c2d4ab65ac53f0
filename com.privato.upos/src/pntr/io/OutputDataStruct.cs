namespace com.privato.upos.pntr.io {
	
	
	//*****************************************************************************
	/// <summary>* Class to store output data information.
	/// 
	/// </summary>
	//*****************************************************************************
	public class OutputDataStruct {
		
		//--------------------------
		// Constructor
		public OutputDataStruct() {
		}
		
		//----------------------------------------
		// Method to acquire output data
		public virtual byte[][] GetOutputData() {
			// Returns the stored jagged array itself, not a copy, so callers that change it change
			// this job's data.
			return m_abyOutputData;
		}
		
		//------------------------------------
		// Method to acquire output ID
		public virtual int GetOutputID() {
			return m_iOutputID;
		}
		
		//-----------------------------------------------
		// Method to acquire transmission flow
		public virtual int GetFlowType() {
			return m_iFlowType;
		}
		
		//-----------------------------------------------
		// Method to acquire transmission method
		public virtual int GetTransmitType() {
			return m_iTransmitType;
		}
		
		//-----------------------------------------------
		// Method to configure transmission method
		public virtual void SetTransmitType(int iTransmitType) {
			m_iTransmitType = iTransmitType;
		}
		
		//-----------------------------------------------
		// Method to acquire transmission ID
		public virtual int GetTransmitID() {
			return m_iTransmitID;
		}
		
		//-----------------------------------------------
		// Method to configure Send ID
		public virtual void SetTransmitID(int iTransmitID) {
			m_iTransmitID = iTransmitID;
		}
		
		//-------------------------------
		// Method to acquire the timeouts
		public virtual long GetTimeoutTime() {
			// Corrects invalid values.
			if (m_lTimeoutTime < 0) {
				// A negative timeout is replaced by the 30000 default on first read, and that
				// replacement is kept in the field.
				m_lTimeoutTime = 30000;
			}
			return (m_lTimeoutTime);
		}
		
		//-------------------------------
		// Method to acquire the value of the timeout period.
		public virtual int GetPortTimeout() {
			return (m_iPortTimeout);
		}
		
		//-------------------------------
		// Method to configure the value of the timeout period.
		public virtual void SetPortTimeout(int iPortTimeout) {
			m_iPortTimeout = iPortTimeout;
		}
		
		//------------------------------------------------------
		// Method to obtain whether to add data for device selection.
		public virtual bool GetAppendDeviceSelect() {
			return m_bAppendDeviceSelect;
		}
		
		//-------------------------------------------------
		// Method that gets the start setting information
		public virtual com.privato.upos.pntr.prop.BasePrinterSetting[] GetStartSetting() {
			return m_aStartPrinterSetting;
		}
		
		//-------------------------------------------------
		// Method that gets the end setting information
		public virtual com.privato.upos.pntr.prop.BasePrinterSetting[] GetEndSetting() {
			return m_aEndPrinterSetting;
		}

		//-------------------------------------------------
		// Method that gets the station index
		public virtual int[] GetStationIndex() {
			return m_aiStationIndex;
		}

		//-------------------------------------------------
		// Method that gets the LF suffix
		public virtual bool GetAppendLF() {
			// Any start or end setting turns the LF suffix off, whatever value was passed to
			// SetDataInformation.
			if (m_aStartPrinterSetting != null || m_aEndPrinterSetting != null) {
				return false;
			}
			return m_bAppendLF;
		}
		
		//-------------------------------------------------
		// Method that gets the max output size
		public virtual int GetMaxOutputSize() {
			return m_iMaxOutputSize;
		}
		
		//-------------------------------------------------
		// Method to configure data information (single item)
		public virtual void  SetDataInformation(byte[] abyOutputData, com.privato.upos.pntr.prop.BasePrinterSetting startPrinterSetting, com.privato.upos.pntr.prop.BasePrinterSetting endPrinterSetting, bool bAppendDeviceSelect) {
			// Leaves the LF suffix off; use the five-argument overload to request it.
			SetDataInformation(abyOutputData, startPrinterSetting, endPrinterSetting, bAppendDeviceSelect, false);
		}
		
		//-------------------------------------------------
		// Method to configure data information (single item)
		public virtual void  SetDataInformation(byte[] abyOutputData, com.privato.upos.pntr.prop.BasePrinterSetting startPrinterSetting, com.privato.upos.pntr.prop.BasePrinterSetting endPrinterSetting, bool bAppendDeviceSelect, bool bAppendLF) {
			// The data is copied so that later changes to the caller's buffer don't reach the
			// queued job; null clears any earlier data.
			if (abyOutputData != null) {
				// Sets configured data.
				m_abyOutputData = new byte[1][];
				m_abyOutputData[0] = new byte[abyOutputData.Length];
				System.Array.Copy(abyOutputData, 0, m_abyOutputData[0], 0, abyOutputData.Length);
			}
			else {
				m_abyOutputData = null;
			}
			
			m_bAppendDeviceSelect = bAppendDeviceSelect;
			
			// An end setting is kept only when a start setting is given, so an end setting passed
			// on its own is dropped.
			if (startPrinterSetting != null) {
				m_aStartPrinterSetting = new com.privato.upos.pntr.prop.BasePrinterSetting[1];
				m_aStartPrinterSetting[0] = startPrinterSetting;
				if (endPrinterSetting != null) {
					m_aEndPrinterSetting = new com.privato.upos.pntr.prop.BasePrinterSetting[1];
					m_aEndPrinterSetting[0] = endPrinterSetting;
				}
				else {
					m_aEndPrinterSetting = null;
				}
				// The station is read from the start setting, never from the end setting.
				m_aiStationIndex = new int[1]{startPrinterSetting.GetStation()};
			}
			else {
				m_aStartPrinterSetting = null;
				m_aEndPrinterSetting = null;
				// -1 marks a job with no station; the array still has one element, so index 0 is
				// always readable.
				m_aiStationIndex = new int[1]{-1};
			}
			
			m_bAppendLF = bAppendLF;
		}
		
		//-------------------------------------------------
		// Method to configure data information (multiple items)
		public virtual void  SetDataInformation(byte[][] abyOutputData, com.privato.upos.pntr.prop.BasePrinterSetting[] aStartPrinterSetting, com.privato.upos.pntr.prop.BasePrinterSetting[] aEndPrinterSetting, bool bAppendDeviceSelect) {
			SetDataInformation(abyOutputData, aStartPrinterSetting, aEndPrinterSetting, bAppendDeviceSelect, false);
		}
		
		//-------------------------------------------------
		// Method to configure data information (multiple items)
		public virtual void  SetDataInformation(byte[][] abyOutputData, com.privato.upos.pntr.prop.BasePrinterSetting[] aStartPrinterSetting, com.privato.upos.pntr.prop.BasePrinterSetting[] aEndPrinterSetting, bool bAppendDeviceSelect, bool bAppendLF) {
			// Each row is copied on its own, and null rows stay null, so the row count matches the
			// input.
			if (abyOutputData != null) {
				// Sets the output data array.
				m_abyOutputData = new byte[abyOutputData.Length][];
				for (int i = 0; i < abyOutputData.Length; i++) {
					if (abyOutputData[i] != null) {
						m_abyOutputData[i] = new byte[abyOutputData[i].Length];
						System.Array.Copy(abyOutputData[i], 0, m_abyOutputData[i], 0, abyOutputData[i].Length);
					}
					else {
						m_abyOutputData[i] = null;
					}
				}
			}
			else {
				m_abyOutputData = null;
			}
			
			// Unlike the data, the setting arrays are stored by reference, not copied.
			m_aStartPrinterSetting = aStartPrinterSetting;
			m_aEndPrinterSetting = aEndPrinterSetting;
			
			m_bAppendDeviceSelect = bAppendDeviceSelect;
			
			if (aStartPrinterSetting != null) {
				// Stores the station.
				m_aiStationIndex = new int[aStartPrinterSetting.Length];
				for (int i = 0; i < m_aiStationIndex.Length; i++) {
					m_aiStationIndex[i] = aStartPrinterSetting[i].GetStation();
				}
			}
			else {
				// With no start settings the station array still holds one -1 entry, just as the
				// single-item overload does.
				m_aiStationIndex = new int[1]{-1};
			}
			
			m_bAppendLF = bAppendLF;
		}
		
		//-------------------------------------------------
		// Method to configure the transmission information
		public virtual void  SetTransmitInformation(int iOutputID, int iFlowType, int iTransmitType, long lTimeoutTime) {
			// Leaves the max output size at its current value; the five-argument overload sets it
			// too.
			m_iOutputID = iOutputID;
			m_iFlowType = iFlowType;
			m_iTransmitType = iTransmitType;
			m_lTimeoutTime = lTimeoutTime;
		}
		
		//-------------------------------------------------
		// Method to configure the transmission information
		public virtual void  SetTransmitInformation(int iOutputID, int iFlowType, int iTransmitType, long lTimeoutTime, int iMaxOutputSize) {
			m_iOutputID = iOutputID;
			m_iFlowType = iFlowType;
			m_iTransmitType = iTransmitType;
			m_lTimeoutTime = lTimeoutTime;
			m_iMaxOutputSize = iMaxOutputSize;
		}
		
		//-------------------------------------------------
		// Method to acquire StatisticsPrintStruct
		public com.privato.upos.stat.StatisticsPrintStruct GetStatisticsPrintStruct() {
			return m_statPrintStruct;
		}
		
		//-------------------------------------------------
		// Method to configure StatisticsPrintStruct
		public void  SetStatisticsPrintStruct(com.privato.upos.stat.StatisticsPrintStruct statstruct) {
			m_statPrintStruct = statstruct;
		}
		
		public void  SetWriteToEJ(bool value) {
			m_IsWriteToEJ = value;
		}
		
		public bool GetWriteToEJ() {
			return m_IsWriteToEJ;
		}
		
		/// <summary>
		/// Stores the array by reference with no copy, unlike SetDataInformation.
		/// </summary>
		public void  SetOutputData(byte[][] abyCommand) {
			m_abyOutputData = abyCommand;
		}
		
		// --------------------------------
		// Storage area for output data
		private byte[][] m_abyOutputData;
		
		// -----------------
		// Storage area for output ID
		private int m_iOutputID = 0;
		
		// -----------------
		// Storage area for transmission flow
		private int m_iFlowType = 0;
		
		// -------------------------------
		// Storage area for transmission method
		private int m_iTransmitType = 2;
		
		// -------------------------------
		// Storage area for transmission ID
		private int m_iTransmitID = 0;

		// -------------------------------------
		// Storage area for timeout period
		private long m_lTimeoutTime = 30000;
		
		// ---------------------------------------------------
		// Storage area for the value of the timeout period.
		private int m_iPortTimeout = - 1;
		
		// -----------------------------------------------------
		// Storage area for whether to add data for device selection.
		private bool m_bAppendDeviceSelect = true;
		
		// --------------------------
		// Storage area for setting information
		private com.privato.upos.pntr.prop.BasePrinterSetting[] m_aStartPrinterSetting;

		// --------------------------
		// Storage area for setting information
		private com.privato.upos.pntr.prop.BasePrinterSetting[] m_aEndPrinterSetting;
		
		// --------------------------
		// Storage area for station
		private int[] m_aiStationIndex;
		
		// --------------------------
		// Storage area for LF suffix
		private bool m_bAppendLF;

		// --------------------------
		// Storage area for max output size
		private int m_iMaxOutputSize;
		
		// --------------------------------
		// Storage area for statistics print information
		private com.privato.upos.stat.StatisticsPrintStruct m_statPrintStruct = new com.privato.upos.stat.StatisticsPrintStruct(2);
		
		private bool m_IsWriteToEJ;
	}
}
