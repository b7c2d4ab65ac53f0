using System;
namespace com.privato.upos.pntr.cmd
{
	//
	// Description: Maintenance counter commands (GS g 0 resets a counter, GS g 2 sends it back).
	//

	public class CommonMaintenanceCounter
	{
		protected string m_strGetMaintenance = "";
		protected string m_strResetMaintenance = "";

		// Update the command that asks for a maintenance counter.
		public virtual void SetCommandGetMaintenance(string strNewCommand)
		{
			if (strNewCommand == null)
				strNewCommand = "";

			this.m_strGetMaintenance = "";
			if (strNewCommand.Equals("") || strNewCommand.Equals("\u001Dg2"))
			{
				this.m_strGetMaintenance = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandGetMaintenance.");
			}
		}

		// GS g 2 m nL nH: the counter iId (0 to 65535) is sent back.
		public virtual byte[] GetCommandGetMaintenance(int iId)
		{
			return GetCommand(m_strGetMaintenance, "\u001Dg2", iId);
		}

		// Update the command that resets a maintenance counter.
		public virtual void SetCommandResetMaintenance(string strNewCommand)
		{
			if (strNewCommand == null)
				strNewCommand = "";

			this.m_strResetMaintenance = "";
			if (strNewCommand.Equals("") || strNewCommand.Equals("\u001Dg0"))
			{
				this.m_strResetMaintenance = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandResetMaintenance.");
			}
		}

		// GS g 0 m nL nH: the counter iId is set back to 0.
		public virtual byte[] GetCommandResetMaintenance(int iId)
		{
			return GetCommand(m_strResetMaintenance, "\u001Dg0", iId);
		}

		// The command, m = 0 and the counter id low byte first; empty when the command is not
		// set or the id is out of range.
		protected virtual byte[] GetCommand(string strCommand, string strExpected, int iId)
		{
			if (!strCommand.Equals(strExpected) || iId < 0 || iId > 0xFFFF)
			{
				return new byte[0];
			}
			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();
			baRet.Append(strCommand);
			baRet.Append(0x00);
			baRet.Append(iId & 0xFF);
			baRet.Append((iId >> 8) & 0xFF);
			return baRet.GetBytes();
		}
	}
}
