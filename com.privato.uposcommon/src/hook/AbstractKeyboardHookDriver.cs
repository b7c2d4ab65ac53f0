namespace com.privato.uposcommon.hook
{
	
	
	/// <summary>Driver base class for keyboard hook.</summary>
	/// <version> 1.03 </version>
	/// <since> 1.11.16080.0 </since>
	public abstract class AbstractKeyboardHookDriver:BaseNativeAccess
	{
		/// <summary>Reading data from device.</summary>
		/// <since>1.11.16080.0</since>
		public abstract void  ReadData();
		
		
		/// <summary>Gets card reader's data.</summary>
		/// <returns>Card number(*)<br>
		/// If failed returns null.</br></returns>
		/// <since>1.11.16080.0</since>
		protected virtual System.String GetMSRData()
		{
			// Returns null when reading fails.
			return KbdHookInterface.GetMSRData();
		}
		
		
		/// <summary>Gets keylock data.</summary>
		/// <returns>Keylock position<br>
		/// If failed returns UPOSKeylockConst.LOCK_KP_*</br></returns>
		/// <since>1.11.16080.0</since>
		protected virtual int GetKeylockData()
		{
			return KbdHookInterface.GetKeylockData();
		}
		
		/// <summary>
		/// Reads the current keylock position, as opposed to GetKeylockData above.
		/// </summary>
		protected virtual int GetKeylockPosition()
		{
			return KbdHookInterface.GetCurrentKeylockPosition();
		}
		
		
		/// <summary>Starts keyboard hook.</summary>
		/// <param name="iDeviceType">Device type (HookConst.DEV_TYPE_XXX)
		/// </param>
		/// <param name="objSentinel">Invalid number.
		/// In case of MSR it is the number of characters.
		/// In case of keylock it is the end number.</param>
		/// <returns>Processing result<br>
		/// HookConst.KBDHOOK_*<br></br>
		/// </br></returns>
		/// <since>1.11.16080.0</since>
		protected virtual int StartHook(int iDeviceType, System.Object objSentinel)
		{
			// The meaning of objSentinel depends on the device type: a character count for MSR and
			// an end number for keylock.
			return KbdHookInterface.StartHook(iDeviceType, objSentinel);
		}
		
		
		/// <summary>Ends keyboard hook.</summary>
		/// <param name="iDeviceType">Device type (HookConst.DEV_TYPE_XXX)</param>
		/// <returns>Processing result<br>
		/// HookConst.KBDHOOK_ *<br></br>
		/// </br></returns>
		protected virtual int StopHook(int iDeviceType)
		{
			// Returns a HookConst.KBDHOOK_* result code.
			return KbdHookInterface.StopHook(iDeviceType);
		}
		
		
		/// <summary>Kills read thread.</summary>
		/// <param name="iDeviceType">Device type (HookConst.DEV_TYPE_XXX)</param>
		protected virtual void  StopThread(int iDeviceType)
		{
			// Stops the native read thread for the given device type, separate from the managed
			// thread's StopThread.
			KbdHookInterface.StopThread(iDeviceType);
		}
	}
}
