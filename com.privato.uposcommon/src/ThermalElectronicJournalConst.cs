namespace com.privato.uposcommon
{
	/// <summary>
	/// Title: ThermalElectronicJournalConst.cs
	///
	/// Description: Constant of ElectronicJournal.<br>
	/// </summary>
	public class ThermalElectronicJournalConst
	{
		#region For Original Service

		/// <summary>
		/// Specified when something wrong and wait for response.
		/// </summary>
		public const int UPOS_EEJ_PRINTING = 12001;

		//-------------------------
		// For New service

		/// <summary>
		/// Specified when something wrong and wait for response.
		/// </summary>
		public const int UPOS_EEJ_PTR_PRINTING = 12002;

		/// <summary>
		/// Specified when something wrong and wait for response.
		/// </summary>
		public const int UPOS_EEJ_MEDIUM_USED = 12003;

		/// <summary>
		/// Specified when something wrong and wait for response.
		/// </summary>
		public const int UPOS_EEJ_MARKER_ORDER = 12004;

		/// <summary>
		/// Specified when something wrong and wait for response.
		/// </summary>
		public const int UPOS_EEJ_BADFILE = 12005;

		/// <summary>
		/// DirectIO command number.
		/// recover from error function.
		/// </summary>
		public const int EJ_DI_RECOVER_ERROR = 0;
		#endregion
	}
}
