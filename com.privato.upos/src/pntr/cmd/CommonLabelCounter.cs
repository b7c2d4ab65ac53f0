/*
 * Builds the byte sequences for four label counter commands: the counter format, the counter mode,
 * the counter value, and the increase/print command. Each command has a setter and a getter. The
 * setter stores a prefix string and accepts only an empty string or one fixed prefix. The getter
 * emits bytes only while the stored prefix equals that fixed value, so the setter must be called
 * first. Otherwise the getter returns an empty array. A getter also returns an empty array, rather
 * than throwing, when any argument is out of range.
 */
using System;
namespace com.privato.upos.pntr.cmd
{
	//
	// Description: Label Counter definition
	//

	public class CommonLabelCounter
	{
		// Update the label counter format.
		public virtual void SetCommandCounterFormat( string strNewCommand)
		{
			if( strNewCommand == null)
				strNewCommand = "";

			// The field is cleared before validation, so a rejected value disables the command
			// instead of keeping the previous prefix, and then the exception is thrown. A null
			// argument was mapped to "" above and also disables it.
			this.m_strCounterFormat = "";

			if( strNewCommand.Equals("") ||
				strNewCommand.Equals("\u001DC0"))
			{
				this.m_strCounterFormat = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCounterFormat.");
			}
		}

		// Generate the byte row of the assignment command of the label counter format.
		public virtual byte[] GetCommandCounterFormat(int iColumn , int iFormat)
		{
			byte[] bRet = new byte[0];

			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();

			// With the field at its default "" or set to "", no command is produced and the empty
			// array is returned.
			if( m_strCounterFormat.Equals("\u001DC0"))
			{
				// Range check.
				if( iColumn < 0 || iColumn > 5)
				{
					return bRet;
				}

				byte nFormat = 0;
				// Only formats 0, 1 and 2 are mapped. Any other value returns the empty array,
				// just as a column outside 0 to 5 does.
				switch( iFormat)
				{
					case 0:
						nFormat = 0;
						break;
					case 1:
						nFormat = 1;
						break;
					case 2:
						nFormat = 2;
						break;
					default:
						return bRet;
				}

				// The command is the stored prefix, then the column, then the format, in that
				// order.
				baRet.Append( m_strCounterFormat);
				baRet.Append( iColumn);
				baRet.Append( nFormat);

				bRet = baRet.GetBytes();
			}

			return bRet;
		}

		// Update the label counter mode.
		public virtual void SetCommandCounterMode( string strNewCommand)
		{
			if( strNewCommand == null)
				strNewCommand = "";

			this.m_strCounterMode = "";

			if( strNewCommand.Equals("") ||
				strNewCommand.Equals("\u001DC;"))
			{
				this.m_strCounterMode = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCounterMode.");
			}
		}

		//	Generate the byte row of the assignment command of the label counter mode.
		//
		public virtual byte[] GetCommandCounterMode(int iRangeStart, 
			 int   iRangeEnd,
			 int   iStep,
			 int   iRepeat,
			 int  iValue )
		{
			byte[] bRet = new byte[0];

			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();

			// As with the format getter, an empty stored prefix yields an empty array without
			// checking the arguments.
			if( m_strCounterMode.Equals("\u001DC;"))
			{
				// Range check.
				if(iRangeStart < 0 || iRangeStart > 65535)
				{
					return bRet;
				}
				if(iRangeEnd < 0 || iRangeEnd > 65535)
				{
					return bRet;
				}
				if(iStep < 0 || iStep > 255)
				{
					return bRet;
				}
				if(iRepeat < 0 || iRepeat > 255)
				{
					return bRet;
				}
				if(iValue < 0 || iValue > 65535)
				{
					return bRet;
				}

				// Each number is written as decimal text and followed by ";". For example, 1, 99,
				// 1, 1, 1 gives the prefix followed by "1;99;1;1;1;".
				baRet.Append( m_strCounterMode);
				baRet.Append( iRangeStart.ToString() );
				baRet.Append( ";");
				baRet.Append( iRangeEnd.ToString() );
				baRet.Append( ";");
				baRet.Append( iStep.ToString() );
				baRet.Append( ";");
				baRet.Append( iRepeat.ToString() );
				baRet.Append( ";");
				baRet.Append( iValue.ToString() );
				baRet.Append( ";");

				bRet = baRet.GetBytes();
			}

			return bRet;
		}

		// Update the counter data increase/print command.
		public virtual void SetCommandCounterPrint( string strNewCommand)
		{
			if( strNewCommand == null)
				strNewCommand = "";

			this.m_strCounterPrint = "";

			if( strNewCommand.Equals("") ||
				strNewCommand.Equals("\u001Dc"))
			{
				this.m_strCounterPrint = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCounterPrint.");
			}
		}

		//	Generate the byte row of the assignment command of the counter data.
		public virtual byte[] GetCommandCounterPrint()
		{
			byte[] bRet = new byte[0];

			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();

			// This command takes no parameters, so the output is the stored prefix alone.
			if( m_strCounterPrint.Equals("\u001Dc"))
			{
				baRet.Append( m_strCounterPrint);

				bRet = baRet.GetBytes();
			}

			return bRet;
		}

		// Update the command to set to counter
		public virtual void SetCommandCounterValue( string strNewCommand)
		{
			if( strNewCommand == null)
				strNewCommand = "";

			this.m_strCounterValue = "";

			if( strNewCommand.Equals("") ||
				strNewCommand.Equals("\u001DC2"))
			{
				this.m_strCounterValue = strNewCommand;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCounterValue.");
			}
		}

		//
		//	Generate the byte row of the assignment command of the counter data.
		public virtual byte[] GetCommandCounterValue(int iCount)
		{
			byte[] bRet = new byte[0];

			com.privato.uposcommon.util.ByteArray baRet = new com.privato.uposcommon.util.ByteArray();

			if( m_strCounterValue.Equals("\u001DC2"))
			{
				// Range Check
				if(iCount < 0 || iCount > 65535)
				{
					return bRet;
				}
				baRet.Append(m_strCounterValue);
				// The first part appended is count % 256 and the second is count / 256. For
				// example, 300 gives 44 then 1.
				int iHcount  = (iCount % 256);
				int    iLcount  = (iCount / 256);

				baRet.Append(iHcount);
				baRet.Append(iLcount);

				bRet = baRet.GetBytes();
			}

			return bRet;
		}

		/// <summary>
		/// All four prefixes start empty, so every getter returns an empty array until its matching
		/// setter stores the accepted prefix.
		/// </summary>
		protected string m_strCounterFormat	= "";
		protected string m_strCounterMode	= "";
		protected string m_strCounterPrint	= "";
		protected string m_strCounterValue	= "";
	}
} // end of com.privato.upos.pntr.cmd namespace
