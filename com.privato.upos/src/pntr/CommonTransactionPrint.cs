/*
 * Collects the command byte arrays of one printer transaction in order and joins them into one
 * array on request. It also holds the printer settings from the first and the latest FormatString,
 * and the print counts added for the buffered data. AppendData fills the buffer, GetData joins it,
 * and FlushData empties it and zeroes the counts. SetMode can change the mode only while the
 * buffer is empty.
 */
namespace com.privato.upos.pntr {
	using System;
	using System.Text;

	using com.privato.uposcommon;
	using com.privato.uposcommon.util;
	using Service.com.privato.upos;

	using com.privato.upos.stat;
	using com.privato.upos.pntr;
	
	using com.privato.upos.pntr.cmd;
	using com.privato.upos.pntr.state;
	using com.privato.upos.pntr.prop;

	using com.privato.upos.pntr.barcode;
	
	using com.privato.uposcommon.codeconv.bitmapconv;

	public class CommonTransactionPrint : BaseTransactionPrint {
		
		protected BasePrinterSetting m_objStartPrinterSetting;
		protected BasePrinterSetting m_objBufferingPrinterSetting;
		protected StatisticsPrintStruct m_objPrintStruct;
		/// <summary>
		/// Each element is one command array as passed to AppendData, and GetData joins them in
		/// insertion order.
		/// </summary>
		protected System.Collections.ArrayList m_vBufferedData = new System.Collections.ArrayList(0);
		
		protected int m_iTransactionMode = 12;
		
		/// <summary>
		/// Get data of transaction buffer.
		/// </summary>
		/// <returns> data of print buffer</returns>
		public virtual byte[] GetData() {
			byte[] data = null;
			
			// An empty buffer gives a zero-length array, never null; otherwise buffered arrays of
			// 3 and 5 bytes come back as one array of 8, in the order they were appended.
			if(m_vBufferedData.Count == 0) {
				return new byte[ 0];
			}
			
			System.IO.MemoryStream temp = new System.IO.MemoryStream();
			temp.Flush();
			
			for(int i = 0; i < m_vBufferedData.Count; i++) {
				data = (byte[]) m_vBufferedData[i];
				temp.Write(data, 0, data.Length);
			}
			
			return temp.ToArray();
		}
		
		/// <summary>
		/// 最後に発行されたFormatString時点のプリンタの設定値を返す。
		/// </summary>
		/// <returns>最後に発行したFormatStringプリンタの設定値</returns>
		public virtual BasePrinterSetting GetPrintSetting() {
			return m_objBufferingPrinterSetting;
		}

		/// <summary>
		/// 最後に発行されたFormatString時点のプリンタの設定値を登録する。
		/// </summary>
		/// <param name="objPrintSetting">最後に発行したFormatStringプリンタの設定値</param>
		public virtual void SetPrintSetting(BasePrinterSetting objPrintSetting) {
			if(m_objBufferingPrinterSetting != null &&
				objPrintSetting != null) {
				// The new setting gets the transmit image size of the replaced one through
				// IncrementTransmitImageSize, so that size is not dropped with it; if either
				// setting is null, nothing is passed on.
				int currentTransmitSize = m_objBufferingPrinterSetting.GetTransmitImageSize();
				objPrintSetting.IncrementTransmitImageSize(currentTransmitSize);
			}
			m_objBufferingPrinterSetting = objPrintSetting;
		}

		/// <summary>
		/// 始めに発行されたFormatString時点のプリンタの設定値を返す。
		/// </summary>
		/// <returns>始めに発行されたFormatStringプリンタの設定値</returns>
		public virtual BasePrinterSetting GetStartSetting() {
			return m_objStartPrinterSetting;
		}

		/// <summary>
		/// 始めに発行されたFormatString時点のプリンタの設定値を登録する。
		/// </summary>
		/// <param name="objPrinterSetting">始めに発行されたFormatString時点のプリンタの設定値</param>
		public virtual void SetStartSetting(BasePrinterSetting objPrinterSetting) {
			m_objStartPrinterSetting = objPrinterSetting;
		}
		
		public virtual int GetMode() {
			return m_iTransactionMode;
		}
		
		/// <exception cref="PrinterCommandException"/>
		/// <exception cref="IllegalParameterException"/>
		public virtual void SetMode(int iMode) {
			// Only 11 and 12 are accepted; any other value throws IllegalParameterException with
			// code 1004. Changing to the other mode while data is buffered throws, but setting the
			// current mode again is always accepted.
			switch(iMode) {
				case 11:
				case 12:
					//----Buffered data exist, and becomes a mode different...
					if((m_iTransactionMode != iMode) && (m_vBufferedData.Count != 0))
						throw new PrinterCommandException(-1, "CommonTransactionPrint:setMode");
					m_iTransactionMode = iMode;
					break;
				default:
					throw new IllegalParameterException(1004,
							"CommonTransactionPrint");
			}
		}
		
		/// <summary>
		/// 現在蓄積されている印字によるカウントデータを戻す。
		/// </summary>
		/// <returns>現在蓄積されている印字によるカウントデータ</returns>
		public virtual StatisticsPrintStruct GetStatisticsPrintStruct() {
			if(m_objPrintStruct == null) return null;
			
			// Returns a copy and then zeroes the held counts, so each count is handed out once; a
			// second call with no print in between returns zeroed counts.
			StatisticsPrintStruct objPrintStruct = (StatisticsPrintStruct) m_objPrintStruct.Clone();
			m_objPrintStruct.ResetCountData();
			return objPrintStruct;
		}
		
		public virtual void AppendData(byte[] abyCommandData) {
			
			// Null and empty arrays are skipped, so this method adds no null or empty element.
			if(abyCommandData == null || abyCommandData.Length == 0) {
				return ;
			}
			//-----Set command
			m_vBufferedData.Add(abyCommandData);
		}
		
		public virtual void FlushData() {
			//-----Clear buffered data
			m_vBufferedData.Clear();
			//-----Clear display buffer data
			if(m_objPrintStruct != null)
				m_objPrintStruct.ResetCountData();
		}
		
		/// <summary>
		/// 指定印字データに加算する。
		/// </summary>
		/// <param name=" objPrintStruct">指定印字データ</param>
		public virtual void IncrementPrintData(StatisticsPrintStruct objPrintStruct) {
			if(objPrintStruct == null) {
				return ;
			}
			// The first struct passed in is copied, not kept, so later changes to the caller's
			// struct do not reach the held counts.
			if(m_objPrintStruct == null) {
				m_objPrintStruct = (StatisticsPrintStruct) objPrintStruct.Clone();
				return ;
			}
			//-----印字量を加算
			m_objPrintStruct.SetCharPrintedCount(objPrintStruct.GetCharPrintedCount());
			m_objPrintStruct.SetLinePrintedCount(objPrintStruct.GetLinePrintedCount());
			m_objPrintStruct.SetLineFeedCount(objPrintStruct.GetLineFeedCount());
			m_objPrintStruct.SetRecPaperCutCount(objPrintStruct.GetRecPaperCutCount());
			m_objPrintStruct.SetBarCodePrintedCount(objPrintStruct.GetBarCodePrintedCount());
			m_objPrintStruct.SetStampFireCount(objPrintStruct.GetStampFireCount());
		}
	}
}
