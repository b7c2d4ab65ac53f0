#region Using directives
using System;
using com.privato.upos.ej.io;
using com.privato.upos.pntr.trans;
#endregion

namespace com.privato.upos.ej.io.files
{
	/// <summary>	Defines the interface to write data into Marker file and Log file.
	/// <para>Tabsize = 4</para>
	/// </summary>
	public interface BaseFileWriter
	{
		/// <summary>	Writes data to Marker file or Log file line by line.
		/// The Marker file is stored EJ data as text format.
		/// The Log file is stored EJ data as column-based format.
		/// This is called by <code>WriteUpdateMarkerFile()</code> method.
		/// </summary>
		/// <param name="stringsToWrite">
		/// Array of strings to write into a marker file or a log file.
		/// The strings contains writing string or EOL code which have
		/// by <code>Environment.NewLine</code> property.
		/// </param>
		void Writelines(string[] stringsToWrite);

		/// <summary>	Writes data to a EJ file.
		/// The structure of EJ file is column-based format,
		/// so each column has journal, receipt or slip data every transaction.
		/// The array of bytes consists of journal, receipt or slip data to be written.
		/// </summary>
		/// <param name="bytesToWrite">
		/// Array of bytes to write into a log file.
		/// Includes strings and writing string or EOL code which have
		/// by <code>Environment.NewLine</code> property.
		/// </param>
		void WriteBytes(byte[] bytesToWrite);

		/// <summary>	Flushes data from buffer of a file stream. This method should
		/// be called when writing data is completed.
		/// </summary>
		void Flush();

		/// <summary>	Closes EJ log file or query file. This method should be called
		/// when writing data is completed.
		/// </summary>
		void Close();
	}
}
