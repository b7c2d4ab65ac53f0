/*
 * Builds POS for .NET PosControlException objects from printer state exceptions (optionally tied
 * to a station index), from communication exceptions, or from explicit error codes and messages.
 */
namespace com.privato.upos.pntr
{
	using Microsoft.PointOfService;

	using pntr.state;
	using pos.comm;
	public interface BaseUPOSExceptionCreator
	{
		PosControlException CreatePosControlException(PrinterStateException orgException, bool bAfterQueue);
		PosControlException CreatePosControlException(PrinterStateException orgException, int iStationIndex, bool bAfterQueue);
		PosControlException CreatePosControlException(CommControlException orgException);
		PosControlException CreatePosControlException(int iErrorCode, string strMessage, System.Exception orgException);
		/// <summary>
		/// Also carries an extended error code.
		/// </summary>
		PosControlException CreatePosControlException(int iErrorCode, int iErrorCodeExtended, string strMessage, System.Exception orgException);
	}
}
