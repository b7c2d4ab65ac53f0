using System;
using com.privato.upos.ej.io.files;
using com.privato.upos.stat;

namespace com.privato.upos.ej.io.parsers
{
	/// <summary>
	/// Builds and reads the records of the journal's files. A record is
	/// <code>
	/// int32  length of the whole record (this field included)
	/// int64  number of the record
	/// int32  length of the filler data in the printer output
	/// int32  station, then 6 x int32 the statistics counts: characters, lines, line feeds,
	///        paper cuts, bar codes, stamps
	/// byte[] the printer output
	/// </code>
	/// all numbers little endian.
	/// </summary>
	public class ContentParser
	{
		/// <summary>Bytes in front of the printer output.</summary>
		public const int CONTENT_HEADER_SIZE = 44;

		private static readonly ContentParser g_objInstance = new ContentParser();

		protected ContentParser()
		{
		}

		public static ContentParser GetInstance()
		{
			return g_objInstance;
		}

		/// <summary>The int32 at the start of the bytes.</summary>
		public virtual int ToInt(byte[] abyData)
		{
			return BitConverter.ToInt32(abyData, 0);
		}

		/// <summary>
		/// The record of one printer output.
		/// </summary>
		/// <param name="lTransaction">Number of the record.</param>
		/// <param name="objData">The output as the printer service queued it.</param>
		public virtual byte[] AssembleBinaryContent(long lTransaction, OutputToEJStruct objData)
		{
			byte[] abyData = objData.GetData();
			StatisticsPrintStruct objStat = objData.GetStatisticsPrintStruct();
			byte[] abyContent = new byte[CONTENT_HEADER_SIZE + abyData.Length];
			int[] aiHeader = {
				abyContent.Length, 0, 0, objData.GetDummyDataSize(), objStat.GetStation(),
				objStat.GetCharPrintedCount(), objStat.GetLinePrintedCount(), objStat.GetLineFeedCount(),
				objStat.GetRecPaperCutCount(), objStat.GetBarCodePrintedCount(), objStat.GetStampFireCount() };
			for (int i = 0; i < aiHeader.Length; i++)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(aiHeader[i]), 0, abyContent, i * 4, 4);
			}
			Buffer.BlockCopy(BitConverter.GetBytes(lTransaction), 0, abyContent, 4, 8);
			Buffer.BlockCopy(abyData, 0, abyContent, CONTENT_HEADER_SIZE, abyData.Length);
			return abyContent;
		}

		/// <summary>
		/// Reads a record.
		/// </summary>
		/// <exception cref="EJException">The record is shorter than its header or than its length
		/// says.</exception>
		public virtual BinaryContentStruct ParseBinaryContent(byte[] abyContent)
		{
			if (abyContent.Length < CONTENT_HEADER_SIZE || ToInt(abyContent) != abyContent.Length)
			{
				throw new EJException(EJConst.IO_E_READ, "The record is broken");
			}
			BinaryContentStruct objContent = new BinaryContentStruct();
			objContent.SetTransaction(BitConverter.ToInt64(abyContent, 4));
			objContent.SetDummyDataLength(BitConverter.ToInt32(abyContent, 12));
			StatisticsPrintStruct objStat = new StatisticsPrintStruct(BitConverter.ToInt32(abyContent, 16));
			objStat.SetCharPrintedCount(BitConverter.ToInt32(abyContent, 20));
			objStat.SetLinePrintedCount(BitConverter.ToInt32(abyContent, 24));
			objStat.SetLineFeedCount(BitConverter.ToInt32(abyContent, 28));
			objStat.SetRecPaperCutCount(BitConverter.ToInt32(abyContent, 32));
			objStat.SetBarCodePrintedCount(BitConverter.ToInt32(abyContent, 36));
			objStat.SetStampFireCount(BitConverter.ToInt32(abyContent, 40));
			objContent.SetStatisticsPrintStruct(objStat);
			byte[] abyData = new byte[abyContent.Length - CONTENT_HEADER_SIZE];
			Buffer.BlockCopy(abyContent, CONTENT_HEADER_SIZE, abyData, 0, abyData.Length);
			objContent.SetData(abyData);
			return objContent;
		}
	}
}
