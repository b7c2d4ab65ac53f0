/*
 * Receives cash drawer status updates as POS for .NET StatusUpdateEventArgs.
 */
namespace com.privato.upos.drw
{
	using Microsoft.PointOfService;

	public interface CashDrawerEventCallback
	{
		void FireCashDrawerStatusUpdate(StatusUpdateEventArgs objEvent);
	}
}
