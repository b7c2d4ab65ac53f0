namespace com.privato.uposcommon.hook
{
	
	
	
	/// <summary>Constants used in hook driver.</summary>
	/// <version> 1.03 </version>
	/// <since> 1.11.16080.0 </since>
	public class HookConst
	{
		/// <summary>
		/// Holds only constants; results are 0 for success and negative for errors, and device
		/// types are 0 for MSR and 1 for keylock.
		/// </summary>
		public HookConst()
		{
		}
		
		
		/// <summary>Processing has ended normally.</summary>
		public const int KBDHOOK_SUCCESS = 0;
		
		/// <summary>Start of keyboard hook processing failed.</summary>
		public const int ERROR_START_KBDHOOK_FAILED = - 1;
		
		/// <summary>MSR hook process is already started.</summary>
		public const int ERROR_KBDHOOK_MSR_ALREADY_OPENED = - 3;
		
		/// <summary>Keylock hook process is already started.</summary>
		public const int ERROR_KBDHOOK_LOCK_ALREADY_OPENED = - 4;
		
		/// <summary>End of keyboard hook process failed.</summary>
		public const int ERROR_STOP_KBDHOOK_FAILED = - 13;
		
		/// <summary>Device type is another value.</summary>
		public const int ERROR_CONNECT_WRONG_DEVICE_TYPE = - 40;
		
		/// <summary>Device type is another value.</summary>
		public const int ERROR_DISCONNECT_WRONG_DEVICE_TYPE = - 50;
		
		/// <summary>Device type is MSR.</summary>
		public const int DEV_TYPE_MSR = 0;
		
		/// <summary>Device type is keylock.</summary>
		public const int DEV_TYPE_KEYLOCK = 1;
		
		/// <summary>101 keyboard</summary>
		public const int KEYBOARD_101 = 101;

		/// <summary>106 keyboard</summary>
		public const int KEYBOARD_106 = 106;
		
		/// <summary>Thread wait time when no timeout is applied.
		/// </summary>
		public const long THREAD_STOP_TIMEOUT_TIME_NONE = - 1;
	}
}
