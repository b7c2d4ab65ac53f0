namespace com.privato.upos.drw
{
	/// <summary>	Defines the callback interface which is notified by cash drawer
	/// device. The notified status is set as the StatusUpdateEvent and
	/// the service fires it to Java server.
	/// <para>Tabsize = 4 </para>
	/// </summary>
	public interface CashDrawerEventCallback
	{
		/// <summary>	Set the status as the StatusUpdateEvent, and fires it to
		/// Java server.
		/// </summary>
		/// <param name="objEvent">OPOS StatusUpdateEvent</param>
		void FireCashDrawerStatusUpdate(Microsoft.PointOfService.StatusUpdateEventArgs objEvent);
	}
}
