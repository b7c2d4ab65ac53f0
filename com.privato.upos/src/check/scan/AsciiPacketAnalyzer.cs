/*
 * Parses scan packets whose image payload is hex text: each pair of characters from index 3 onward
 * becomes one byte appended to the inherited byte stream, and each block handler passes the status
 * byte at index 2 to CheckReadState.
 */
namespace com.privato.upos.check.scan
{
	public class AsciiPacketAnalyzer : CommonPacketAnalyzer
	{
		/// <summary>
		/// Reused decode buffer; it starts at 128 bytes and only ever grows.
		/// </summary>
		protected byte[] m_abyBinary;

		public AsciiPacketAnalyzer()
		{
			m_abyBinary = new byte[128];
		}

		protected override int CheckFileInfoBlock(byte[] abyData)
		{
			int iReturn = 0;

			iReturn = AnalyzeFileInformationData(abyData, 3);
			if (iReturn == 1)
			{
				iReturn = CheckReadState(abyData[2]);
			}
			return iReturn;
		}

		protected override int CheckSizeInfoBlock(byte[] abyData)
		{
			int iReturn = 0;

			AnalyzeSizeInformationData(abyData, 3);
			iReturn = CheckReadState(abyData[2]);
			return iReturn;
		}

		protected override int CheckImageDataBlock(byte[] abyData)
		{
			int iReturn = 0;
			int iDataLength = abyData.Length;

			if (m_abyBinary.Length < abyData.Length)
			{
				m_abyBinary = new byte[iDataLength];
			}

			byte[] abySet = new byte[2];
			byte byTimeData = 0;
			int iArrayPoint = 0;
			int iIncrease = 0;
			int iIndex;
			// Reads characters in pairs; for length 8 it reads pairs at indices 3 and 5 and leaves
			// index 7 unread.
			for (iIndex = 3; iIndex < iDataLength - 1; iIndex += 2)
			{
				iArrayPoint = 0;
				while (iArrayPoint < 2)
				{
					abySet[iArrayPoint] = abyData[iIndex + iArrayPoint];
					// A high nibble of 0x30 marks a digit; any other character takes its low
					// nibble plus 9, so 'F' (0x46) gives 15.
					if (((int)abySet[iArrayPoint] & 240) == 48)
					{
						abySet[iArrayPoint] = (byte)(abySet[iArrayPoint] & 15);
					}
					else
					{
						abySet[iArrayPoint] = (byte)((abySet[iArrayPoint] & 15) + 9);
					}
					iArrayPoint++;
				}

				// Example: the characters '3' and 'F' give 3 and 15, which combine into 0x3F.
				byTimeData = (byte)(((int)abySet[0] << 4) & 240 | (int)abySet[1] & 15);

				m_abyBinary[iIncrease] = byTimeData;
				iIncrease++;
			}

			m_objByteStream.Write(m_abyBinary, 0, iIncrease);
			iReturn = CheckReadState(abyData[2]);
			return iReturn;
		}

		protected override bool CheckPacket(byte[] abyData)
		{
			if (abyData == null)
			{
				return false;
			}

			if (abyData.Length < 2)
			{
				return false;
			}

			if (abyData[0] != 55 || abyData[1] != 116)
			{
				return false;
			}

			return true;
		}

		protected override int GetIdentificationStatus(byte[] abyData)
		{
			return (int)abyData[2] & 255;
		}

		protected override int GetBlockCode(byte[] abyData)
		{
			return (int)abyData[3] & 255;
		}
	}
}
