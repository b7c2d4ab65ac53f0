namespace com.privato.upos.pntr
{
	using System;
	using Microsoft.PointOfService;

	using com.privato.upos.pntr.state;
	using com.privato.pos.comm;

	/// <summary>
	/// The exception creator that a service uses when its device-information file names none
	/// that can be created: printer state and port errors become the UnifiedPOS error that says
	/// the same.
	/// </summary>
	public class CommonUPOSExceptionCreator : BaseUPOSExceptionCreator
	{
		/// <summary>
		/// A state error: its code gives the error code (a UnifiedPOS error code as it is, power
		/// off NoHardware, offline Offline, a printer's extended error Extended, else Failure),
		/// and is the extended code unless the state error has one of its own.
		/// </summary>
		public virtual PosControlException CreatePosControlException(PrinterStateException orgException, bool bAfterQueue)
		{
			int iCode = orgException.GetErrorCode();
			ErrorCode eErrorCode = ErrorCode.Failure;
			if (iCode >= (int)ErrorCode.Closed && iCode <= (int)ErrorCode.Deprecated)
			{
				eErrorCode = (ErrorCode)iCode;
			}
			else if (iCode == (int)PowerState.Off || iCode == (int)PowerState.OffOffline)
			{
				eErrorCode = ErrorCode.NoHardware;
			}
			else if (iCode == (int)PowerState.Offline)
			{
				eErrorCode = ErrorCode.Offline;
			}
			else if ((iCode > 200 && iCode < 300) || (iCode > 5000 && iCode < 6000))
			{
				eErrorCode = ErrorCode.Extended;
			}
			int iExtended = (orgException.GetErrorCodeExtended() != 0) ? orgException.GetErrorCodeExtended() : iCode;
			return new PosControlException(orgException.GetMessage(), eErrorCode, iExtended, orgException);
		}

		/// <summary>
		/// A state error of a station; the station does not change the error here.
		/// </summary>
		public virtual PosControlException CreatePosControlException(PrinterStateException orgException, int iStationIndex, bool bAfterQueue)
		{
			return CreatePosControlException(orgException, bAfterQueue);
		}

		/// <summary>
		/// A port error (ResCommException.ERR_*).
		/// </summary>
		public virtual PosControlException CreatePosControlException(CommControlException orgException)
		{
			ErrorCode eErrorCode;
			int iExtended = 0;
			switch (orgException.GetErrorCode())
			{
				case ResCommException.ERR_OCCURRED_OPENED:
					eErrorCode = ErrorCode.Illegal;
					iExtended = 1005;
					break;
				case ResCommException.ERR_NO_DEVICE:
					eErrorCode = ErrorCode.Illegal;
					iExtended = 1001;
					break;
				case ResCommException.ERR_BUSY:
					eErrorCode = ErrorCode.Offline;
					break;
				case ResCommException.ERR_ILLEGAL_INIT_STRUCT:
					eErrorCode = ErrorCode.NoService;
					break;
				case ResCommException.ERR_NOT_INITIALIZED:
					eErrorCode = ErrorCode.Closed;
					break;
				case ResCommException.ERR_NOT_OPENED:
					eErrorCode = ErrorCode.NotClaimed;
					break;
				case ResCommException.ERR_UNSUPPORTED_API:
					eErrorCode = ErrorCode.Illegal;
					iExtended = 1003;
					break;
				case ResCommException.ERR_ILLEGAL_PARAMETER:
					eErrorCode = ErrorCode.Illegal;
					iExtended = 1004;
					break;
				case ResCommException.ERR_NOT_ACCEPTED:
					eErrorCode = ErrorCode.Offline;
					iExtended = 1001;
					break;
				case ResCommException.ERR_POWEROFF:
					eErrorCode = ErrorCode.NoHardware;
					break;
				case ResCommException.ERR_IO:
				case ResCommException.ERR_NATIVE_METHOD:
				case ResCommException.ERR_UNKNOWN:
					eErrorCode = ErrorCode.Illegal;
					break;
				default:
					eErrorCode = ErrorCode.Failure;
					break;
			}
			return new PosControlException(orgException.Message, eErrorCode, iExtended, orgException);
		}

		public virtual PosControlException CreatePosControlException(int iErrorCode, string strMessage, System.Exception orgException)
		{
			return new PosControlException(strMessage, (ErrorCode)iErrorCode, orgException);
		}

		public virtual PosControlException CreatePosControlException(int iErrorCode, int iErrorCodeExtended, string strMessage, System.Exception orgException)
		{
			return new PosControlException(strMessage, (ErrorCode)iErrorCode, iErrorCodeExtended, orgException);
		}
	}
}
