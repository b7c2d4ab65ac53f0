using System;
namespace com.privato.upos.pntr.cmd
{
	//
	// Description: Character code table (ESC t n) and international character set (ESC R n)
	// commands.
	//

	public class CommonCharacterCode
	{
		protected string m_strCodepage = "";
		protected string m_strInternationalChar = "";

		// Character sets and the code table number n of ESC t n that prints them.
		protected static readonly int[,] g_aiCodeTable = new int[,] {
			{437, 0}, {998, 0}, {850, 2}, {860, 3}, {863, 4}, {865, 5}, {851, 11}, {853, 12},
			{857, 13}, {737, 14}, {1252, 16}, {999, 16}, {866, 17}, {852, 18}, {858, 19},
			{720, 32}, {775, 33}, {855, 34}, {861, 35}, {862, 36}, {864, 37}, {869, 38},
			{1098, 41}, {1125, 44}, {1250, 45}, {1251, 46}, {1253, 47}, {1254, 48}, {1255, 49},
			{1256, 50}, {1257, 51}, {1258, 52}, {254, 255}, {255, 255} };

		// Code table number n of ESC t n for a character set, -1 when the printer has no table
		// for it (Unicode and the two-byte sets are not selected by ESC t).
		public static int GetCodeTableNumber(int iCodepage)
		{
			for (int i = 0; i < g_aiCodeTable.GetLength(0); i++)
			{
				if (g_aiCodeTable[i, 0] == iCodepage)
				{
					return g_aiCodeTable[i, 1];
				}
			}
			return -1;
		}

		public virtual void SetCommandCodepage(string strNewCommand)
		{
			if (strNewCommand == null)
				strNewCommand = "";

			this.m_strCodepage = "";
			if (strNewCommand.Equals("") || strNewCommand.Equals("\u001Bt"))
			{
				this.m_strCodepage = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCodepage.");
			}
		}

		// ESC t n for the character set; empty when the command is not set or the set has no
		// code table. bKanjiFont and bInternationalCharSet do not change the command.
		public virtual byte[] GetCommandCodepage(int iCodepage, bool bKanjiFont, bool bInternationalCharSet)
		{
			int iTable = GetCodeTableNumber(iCodepage);
			if (!m_strCodepage.Equals("\u001Bt") || iTable < 0)
			{
				return new byte[0];
			}
			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();
			baRet.Append(m_strCodepage);
			baRet.Append(iTable);
			return baRet.GetBytes();
		}

		public virtual void SetCommandInternationalChar(string strNewCommand)
		{
			if (strNewCommand == null)
				strNewCommand = "";

			this.m_strInternationalChar = "";
			if (strNewCommand.Equals("") || strNewCommand.Equals("\u001BR"))
			{
				this.m_strInternationalChar = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandInternationalChar.");
			}
		}

		// ESC R n; the country code is the n of the command (0 U.S.A., 1 France, 8 Japan, ...).
		public virtual byte[] GetCommandInternationalChar(int iCountryCode)
		{
			if (!m_strInternationalChar.Equals("\u001BR") || iCountryCode < 0 || iCountryCode > 255)
			{
				return new byte[0];
			}
			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();
			baRet.Append(m_strInternationalChar);
			baRet.Append(iCountryCode);
			return baRet.GetBytes();
		}
	}
}
