using System;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Checks that MaxiCode data fits its mode. The data is counted in codewords as the symbol
	/// encodes it: a character of code set A takes one codeword, a run of 9 digits takes 6, a
	/// lower-case letter one more on each change of set, and a byte above 127 two. Modes 2 and 3
	/// keep the postal code, class and country in the primary message, so only the message header
	/// and the secondary message count against the 84 codewords of the secondary part; mode 4 and
	/// 6 hold 93 codewords and mode 5 (more error correction) 77.
	/// </summary>
	public class MaxiCodeInfo
	{
		protected byte[] m_abyData;
		protected byte m_byMode;

		public MaxiCodeInfo(byte[] abyData, byte byMode)
		{
			m_abyData = (abyData == null) ? new byte[0] : abyData;
			m_byMode = byMode;
		}

		/// <exception cref="IllegalParameterException">The data does not fit the mode.</exception>
		public virtual void CheckData()
		{
			int iCapacity;
			byte[] abyCounted = m_abyData;
			switch (m_byMode)
			{
				case (byte)'2':
				case (byte)'3':
					iCapacity = 84;
					abyCounted = GetSecondaryPart(m_abyData);
					break;
				case (byte)'5':
					iCapacity = 77;
					break;
				case (byte)'4':
				case (byte)'6':
					iCapacity = 93;
					break;
				default:
					throw new IllegalParameterException(1004, "mode");
			}
			if (CountCodewords(abyCounted) > iCapacity)
			{
				throw new IllegalParameterException(1004, "data");
			}
		}

		/// <summary>
		/// The message header ("[)>" RS "01" GS and two digits) and what follows the third group
		/// separator after it.
		/// </summary>
		protected virtual byte[] GetSecondaryPart(byte[] abyData)
		{
			int iStart = 0;
			int iHeader = 0;
			if (abyData.Length >= 9 && abyData[0] == '[' && abyData[1] == ')' && abyData[2] == '>'
				&& abyData[3] == 30 && abyData[6] == 29)
			{
				iHeader = 9;
				iStart = 9;
			}
			int iSeparators = 0;
			int iIndex = iStart;
			while (iIndex < abyData.Length && iSeparators < 3)
			{
				if (abyData[iIndex] == 29)
				{
					iSeparators++;
				}
				iIndex++;
			}
			byte[] abyResult = new byte[iHeader + (abyData.Length - iIndex)];
			Array.Copy(abyData, 0, abyResult, 0, iHeader);
			Array.Copy(abyData, iIndex, abyResult, iHeader, abyData.Length - iIndex);
			return abyResult;
		}

		/// <summary>Codewords the data takes.</summary>
		protected virtual int CountCodewords(byte[] abyData)
		{
			int iCount = 0;
			bool bSetB = false;
			int iIndex = 0;
			while (iIndex < abyData.Length)
			{
				int iDigits = 0;
				while (iIndex + iDigits < abyData.Length && abyData[iIndex + iDigits] >= '0' && abyData[iIndex + iDigits] <= '9')
				{
					iDigits++;
				}
				if (iDigits >= 9)
				{
					iCount += (iDigits / 9) * 6;
					iIndex += (iDigits / 9) * 9;
					continue;
				}
				byte byData = abyData[iIndex];
				if (byData > 127)
				{
					iCount += 2;
				}
				else if (byData >= 'a' && byData <= 'z')
				{
					iCount += bSetB ? 1 : 2;
					bSetB = true;
				}
				else
				{
					iCount += bSetB ? 2 : 1;
					bSetB = false;
				}
				iIndex++;
			}
			return iCount;
		}
	}
}
