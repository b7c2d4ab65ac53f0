using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// QR Code model 1 by the printer's two-dimensional code command (GS ( k, cn = 49): model,
	/// module size, error correction level M, store the data and print. The version is the
	/// smallest that holds the data as bytes at level M; the module size is the largest (1 to 16
	/// dots) for which the symbol (17 + 4 × version modules a side) fits the requested width.
	/// </summary>
	public class QR1Creator : Base2DCode, BaseCode
	{
		protected const byte GS = 0x1D;
		protected const int QUIET_ZONE_MODULES = 4;

		/// <summary>Bytes a symbol of each version (1 to 40) holds at error correction level M.</summary>
		protected static readonly int[] g_aiCapacity = {
			14, 26, 42, 62, 84, 106, 122, 152, 180, 213, 251, 287, 331, 362, 412, 450, 504, 560, 624, 666,
			711, 779, 857, 911, 997, 1059, 1125, 1190, 1264, 1370, 1452, 1538, 1628, 1722, 1809, 1911, 1989, 2099, 2213, 2331 };

		protected int m_iHeight;
		protected int m_iWidth;
		protected int m_iMaxHeight;
		protected int m_iMaxWidth;
		protected int m_iLeftMargin;
		protected int m_iRightMargin;
		protected int m_iTopMargin;
		protected int m_iBottomMargin;
		/// <summary>n1 of the model selection (49 model 1, 50 model 2).</summary>
		protected byte m_byModel = 49;
		/// <summary>Largest version of the model.</summary>
		protected int m_iMaxVersion = 14;

		public QR1Creator()
		{
		}

		public virtual int GetHeight() { return m_iHeight; }
		public virtual void SetHeight(int iHeight) { m_iHeight = iHeight; }
		public virtual int GetWidth() { return m_iWidth; }
		public virtual void SetWidth(int iWidth) { m_iWidth = iWidth; }
		public virtual void SetMaxHeight(int iMaxHeight) { m_iMaxHeight = iMaxHeight; }
		public virtual void SetMaxWidth(int iMaxWidth) { m_iMaxWidth = iMaxWidth; }
		public virtual int GetLeftMargin() { return m_iLeftMargin; }
		public virtual int GetRightMargin() { return m_iRightMargin; }
		public virtual int GetTopMargin() { return m_iTopMargin; }
		public virtual int GetBottomMargin() { return m_iBottomMargin; }
		public virtual void SetMinimumModuleSize(int iSize) { }

		public virtual byte[] CreateBarCodeCommand(byte[] abyBarCodeData)
		{
			if (abyBarCodeData == null || abyBarCodeData.Length == 0)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			if (m_iWidth < 1 || (m_iMaxWidth > 0 && m_iWidth > m_iMaxWidth))
			{
				throw new IllegalParameterException(1004, "width");
			}

			int iVersion = 0;
			for (int i = 0; i < m_iMaxVersion; i++)
			{
				if (abyBarCodeData.Length <= g_aiCapacity[i])
				{
					iVersion = i + 1;
					break;
				}
			}
			if (iVersion == 0)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}
			int iModules = 17 + 4 * iVersion;
			int iModule = Math.Min(16, m_iWidth / iModules);
			if (iModule < 1)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}

			ByteArray objCommand = new ByteArray();
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 4, 0, 49, 65, m_byModel, 0 });
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 49, 67, (byte)iModule });
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 49, 69, 49 });
			int iStore = abyBarCodeData.Length + 3;
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, (byte)(iStore & 0xFF), (byte)(iStore >> 8), 49, 80, 48 });
			objCommand.Append(abyBarCodeData);
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 49, 81, 48 });

			m_iWidth = iModules * iModule;
			m_iHeight = iModules * iModule;
			m_iLeftMargin = QUIET_ZONE_MODULES * iModule;
			m_iRightMargin = QUIET_ZONE_MODULES * iModule;
			m_iTopMargin = QUIET_ZONE_MODULES * iModule;
			m_iBottomMargin = QUIET_ZONE_MODULES * iModule;
			return objCommand.GetBytes();
		}
	}
}
