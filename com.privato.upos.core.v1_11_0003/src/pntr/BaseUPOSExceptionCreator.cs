/*
 * Declares factories that build a PosControlException from a printer-state exception, a
 * communication exception, or plain error codes.
 */
using System;
using Microsoft.PointOfService;
using com.privato.pos.comm;
using com.privato.upos.pntr.state;
/// <summary>
/// Summary description for BaseUPOSExceptionCreator.
/// </summary>
namespace com.privato.upos.pntr
{
	public interface BaseUPOSExceptionCreator
	{
		PosControlException CreatePosControlException(PrinterStateException orgException, bool bAfterQueue);
		/// <summary>
		/// This overload adds a station index to the PrinterStateException. The last two overloads
		/// take an error code, an optional extended code, a message and the inner exception.
		/// </summary>
		PosControlException CreatePosControlException(PrinterStateException orgException, int iStationIndex, bool bAfterQueue);
		PosControlException CreatePosControlException(CommControlException orgException);
		PosControlException CreatePosControlException(int iErrorCode, String strMessage, Exception orgException);
		PosControlException CreatePosControlException(int iErrorCode, int iErrorCodeExtended, String strMessage, Exception orgException);
	}
}
