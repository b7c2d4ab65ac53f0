using System.IO;
using System.Text;

namespace com.privato.upos.check.scan
{
	/// <summary> One scan as the scanner sends it, packet by packet: a file information block
	/// (color, format, resolutions and number of data bytes), a size information block (width and
	/// height in dots), image data blocks, the last one marked, or an error block.
	/// </summary>
	/// <remarks>
	/// A packet starts with 37h 74h ("7t") and its identification status: 'F' file information,
	/// 'S' size information, 'D' image data, 'E' the last image data, 'X' an error whose block code
	/// is '@' + the scan error (1 memory read ... 12 memory); the information blocks hold decimal
	/// numbers separated by commas. Subclasses read the blocks of their encoding.
	/// </remarks>
	public abstract class CommonPacketAnalyzer : BaseScanProcess
	{
		/// <summary> Results of a packet: more packets follow, the image is complete, an error
		/// (GetErrorCode)</summary>
		public const int RECEIVE_CONTINUE = 1;
		public const int RECEIVE_COMPLETE = 2;
		public const int RECEIVE_ERROR = 3;

		/// <summary> Identification statuses</summary>
		public const byte ID_FILE_INFO = (byte) 'F';
		public const byte ID_SIZE_INFO = (byte) 'S';
		public const byte ID_DATA = (byte) 'D';
		public const byte ID_DATA_END = (byte) 'E';
		public const byte ID_ERROR = (byte) 'X';

		/// <summary> Scan errors of the process</summary>
		public const int ERROR_CANCELED = 2;
		public const int ERROR_TIMEOUT = 101;
		public const int ERROR_RECEIVE = 102;

		/// <summary> Image data received so far</summary>
		protected MemoryStream m_objByteStream = new MemoryStream();

		/// <summary> Image of the scan (its data once complete)</summary>
		protected ScanImageDataStruct m_objImage = new ScanImageDataStruct();

		/// <summary> Number of data bytes the file information announced</summary>
		protected int m_iDataLength;

		protected bool m_bStarted;
		protected int m_iErrorCode;

		/// <summary> Reads the file information block</summary>
		protected abstract int CheckFileInfoBlock(byte[] abyData);

		/// <summary> Reads the size information block</summary>
		protected abstract int CheckSizeInfoBlock(byte[] abyData);

		/// <summary> Reads an image data block into the byte stream</summary>
		protected abstract int CheckImageDataBlock(byte[] abyData);

		/// <summary> Whether a packet is one of a scan</summary>
		protected abstract bool CheckPacket(byte[] abyData);

		protected abstract int GetIdentificationStatus(byte[] abyData);

		protected abstract int GetBlockCode(byte[] abyData);

		/// <summary> Starts a scan</summary>
		public virtual void StartScanProcess(ScanSettingStruct objSetting)
		{
			m_objByteStream = new MemoryStream();
			m_objImage = new ScanImageDataStruct();
			m_iDataLength = 0;
			m_iErrorCode = 0;
			m_bStarted = true;
		}

		/// <summary> Takes a packet of the scan</summary>
		/// <returns>RECEIVE_CONTINUE, RECEIVE_COMPLETE or RECEIVE_ERROR</returns>
		public virtual int ReceiveDataPacket(byte[] abyData)
		{
			if (!m_bStarted || !CheckPacket(abyData) || abyData.Length < 4)
			{
				return Error(ERROR_RECEIVE);
			}
			int iReturn;
			switch (GetIdentificationStatus(abyData))
			{
				case ID_FILE_INFO:
					iReturn = CheckFileInfoBlock(abyData);
					break;
				case ID_SIZE_INFO:
					iReturn = CheckSizeInfoBlock(abyData);
					break;
				case ID_DATA:
				case ID_DATA_END:
					iReturn = CheckImageDataBlock(abyData);
					break;
				case ID_ERROR:
					return Error(GetBlockCode(abyData) - '@');
				default:
					return Error(ERROR_RECEIVE);
			}
			if (iReturn == RECEIVE_COMPLETE)
			{
				// the image is whole only with the number of bytes announced
				if (m_objByteStream.Length != m_iDataLength)
				{
					return Error(ERROR_RECEIVE);
				}
				m_objImage.SetData(m_objByteStream.ToArray());
				m_bStarted = false;
			}
			return iReturn;
		}

		/// <summary> A packet that could not be read arrived</summary>
		/// <returns>the scan error</returns>
		public virtual int ReceiveErrorPacket()
		{
			Error(ERROR_RECEIVE);
			return m_iErrorCode;
		}

		/// <summary> The scan is cancelled</summary>
		public virtual void CancelScanProcess()
		{
			if (m_bStarted)
			{
				Error(ERROR_CANCELED);
			}
			m_bStarted = false;
		}

		/// <summary> The scanner ended a cancelled scan</summary>
		public virtual void NotifyCanceled()
		{
			m_bStarted = false;
		}

		/// <summary> Ends the scan</summary>
		public virtual void EndScanProcess()
		{
			m_bStarted = false;
			m_objByteStream = new MemoryStream();
		}

		/// <summary> No packet arrived in time</summary>
		public virtual void NotifyReceiveTimeout()
		{
			Error(ERROR_TIMEOUT);
		}

		/// <summary> Scan error of the last RECEIVE_ERROR</summary>
		public virtual int GetErrorCode()
		{
			return m_iErrorCode;
		}

		/// <summary> Image of a complete scan</summary>
		public virtual ScanImageDataStruct GetScanImageData()
		{
			return m_objImage;
		}

		/// <summary> Reads the file information: color, format, resolutions, number of data bytes</summary>
		/// <returns>RECEIVE_CONTINUE, or RECEIVE_ERROR when it is not readable</returns>
		protected virtual int AnalyzeFileInformationData(byte[] abyData, int iOffset)
		{
			int[] aiValues = ReadNumbers(abyData, iOffset, 5);
			if (aiValues == null)
			{
				return Error(ERROR_RECEIVE);
			}
			m_objImage.SetColor(aiValues[0]);
			m_objImage.SetFormat(aiValues[1]);
			m_objImage.SetXResolution(aiValues[2]);
			m_objImage.SetYResolution(aiValues[3]);
			m_iDataLength = aiValues[4];
			return RECEIVE_CONTINUE;
		}

		/// <summary> Reads the size information: width and height in dots</summary>
		/// <returns>RECEIVE_CONTINUE, or RECEIVE_ERROR when it is not readable</returns>
		protected virtual int AnalyzeSizeInformationData(byte[] abyData, int iOffset)
		{
			int[] aiValues = ReadNumbers(abyData, iOffset, 2);
			if (aiValues == null)
			{
				return Error(ERROR_RECEIVE);
			}
			m_objImage.SetWidth(aiValues[0]);
			m_objImage.SetHeight(aiValues[1]);
			return RECEIVE_CONTINUE;
		}

		/// <summary> Result of the read state of a block: more follow, or the image is complete</summary>
		protected virtual int CheckReadState(byte byState)
		{
			switch (byState)
			{
				case ID_FILE_INFO:
				case ID_SIZE_INFO:
				case ID_DATA:
					return RECEIVE_CONTINUE;
				case ID_DATA_END:
					return RECEIVE_COMPLETE;
				default:
					return Error(ERROR_RECEIVE);
			}
		}

		/// <summary> Records a scan error</summary>
		protected int Error(int iErrorCode)
		{
			m_iErrorCode = iErrorCode;
			return RECEIVE_ERROR;
		}

		/// <summary> Decimal numbers separated by commas, up to a NUL or the end</summary>
		/// <returns>the numbers, or null unless there are as many as asked for</returns>
		private static int[] ReadNumbers(byte[] abyData, int iOffset, int iCount)
		{
			int iEnd = System.Array.IndexOf(abyData, (byte) 0, iOffset);
			string strText = Encoding.ASCII.GetString(abyData, iOffset, (iEnd < 0 ? abyData.Length : iEnd) - iOffset);
			Tokenizer objTok = new Tokenizer(strText, ",");
			if (objTok.Count != iCount)
			{
				return null;
			}
			int[] aiValues = new int[iCount];
			for (int i = 0; i < iCount; i++)
			{
				if (!int.TryParse(objTok.NextToken(), out aiValues[i]))
				{
					return null;
				}
			}
			return aiValues;
		}
	}
}
