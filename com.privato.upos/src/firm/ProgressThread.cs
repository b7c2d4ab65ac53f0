namespace com.privato.upos.firm
{
	/// <summary> Thread to get download progress of firmware.</summary>
	
	public class ProgressThread:CommonFirmThread
	{
		/// <summary> Threading Process  
		/// Gets download progress of firmware
		/// </summary>
		protected override void  ThreadProcess()
		{
			// The base step runs first so that any shared thread work happens before progress is
			// read.
			base.ThreadProcess();
			
			// Reads the value last stored by SetCallBackProgress; it is not a fresh query to the
			// device.
			int iProgress = FirmNativeAccess.NativeGetProgress();
			m_objNotifyFirmCondition.NotifyProgress(iProgress);
		}
	}
}
