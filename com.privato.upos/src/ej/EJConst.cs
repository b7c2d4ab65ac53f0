namespace com.privato.upos.ej
{
	/// <summary>
	/// Constants of the electronic journal: the error codes of EJException, the extended codes
	/// it reports, the file names and the settings it reads.
	/// </summary>
	public class EJConst
	{
		#region EJException codes
		/// <summary>The file does not exist.</summary>
		public const int IO_E_NOTFOUND = 1;
		/// <summary>The file object has no file name yet.</summary>
		public const int IO_E_NOTOPEN = 2;
		/// <summary>The header of the file is not one of this journal.</summary>
		public const int IO_E_BADHEADER = 3;
		/// <summary>The file may not be accessed.</summary>
		public const int IO_E_ACCESS = 4;
		/// <summary>The file cannot be opened.</summary>
		public const int IO_E_OPEN = 5;
		/// <summary>The file cannot be created.</summary>
		public const int IO_E_CREATE = 6;
		/// <summary>Writing failed.</summary>
		public const int IO_E_WRITE = 7;
		/// <summary>Reading failed.</summary>
		public const int IO_E_READ = 8;
		/// <summary>The record does not fit into the file's size limit.</summary>
		public const int IO_E_FILESIZE = 9;
		/// <summary>The file is not open.</summary>
		public const int IO_E_FAILURE = 10;
		/// <summary>The marker is unknown.</summary>
		public const int IO_E_MARKER = 11;
		/// <summary>The from-marker lies after the to-marker.</summary>
		public const int IO_E_MARKERORDER = 12;
		/// <summary>The marker exists already.</summary>
		public const int IO_E_EXISTS = 13;
		/// <summary>The journal's medium is full.</summary>
		public const int IO_E_MEDIUMFULL = 18;
		/// <summary>The call is not allowed now.</summary>
		public const int IO_E_ILLEGAL = 19;
		/// <summary>The disk is full.</summary>
		public const int IO_E_DISKFULL = 24;
		#endregion

		#region ResultCodeExtended of UnifiedPOS
		/// <summary>The marker exists already (EEJ_EXISTING).</summary>
		public const int EEJ_EXISTING = 201;
		/// <summary>The medium is full (EEJ_MEDIUM_FULL).</summary>
		public const int EEJ_MEDIUM_FULL = 202;
		#endregion

		#region Files and settings
		/// <summary>Extension of the journal's data files.</summary>
		public const string LOG_FILE_EXTENSION = ".ejl";
		/// <summary>Extension of the journal's marker file.</summary>
		public const string MARKER_FILE_EXTENSION = ".ejm";
		/// <summary>Size of the header of a data or marker file.</summary>
		public const int HEADER_SIZE = 3072;

		/// <summary>Folder of the journal's files (configuration entry).</summary>
		public const string ENTRY_EJ_DIRECTORY = "EJDirectory";
		/// <summary>Kilobytes the journal may hold (configuration entry).</summary>
		public const string ENTRY_EJ_MAXIMUM_SIZE = "EJMaximumSize";
		/// <summary>Section of the journal in the device-information file.</summary>
		public const string XML_SECTION = "ElectronicJournal";
		#endregion
	}
}
