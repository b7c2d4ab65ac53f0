using com.privato.upos.pntr.io;

namespace com.privato.upos.ej.io
{
	/// <summary>	Defines the interface that writes EJ data out.
	/// <para>Tabsize = 4</para>
	/// </summary>
	public interface DataSourceProvider
	{
		/// <summary>	Reads EJ data from log files ordered marker but without
		/// judgement of the start position.
		/// </summary>
		/// <returns>	Data which is written by <code>CreateOutputDataStruct</code> method.  </returns>
		OutputDataStruct ReadDataSimple();

		/// <summary>	Reads EJ data from log files but the data can be read once.  </summary>
		/// <returns>	Binary data read from log file.  </returns>
		byte[] ReadDataAsIsSimple();

		/// <summary>	Closes the EJ log files or query file in use.  </summary>
		void CloseCurrentFile();
		
		/// <summary> Checks whether the files are ended or not.
		/// This method should be called after <code>CloseCurrentFile()</code> method.
		/// </summary>
		/// <returns>	True if the file processing has been ended.  </returns> 
		bool IsEndofFile();

		/// <summary>Gets the current transaction number. </summary>
		/// <returns>The current transaction number.</returns>
		long GetCurrentTransaction();
		
		/// <summary>Sets the current transaction number. </summary>
		void SetCurrentTransaction(long value);

		/// <summary>Gets the lenght of dummy data.</summary>
		/// <returns> The length of dummy data.</returns>
		int GetDummyDataLength();
	}
}
