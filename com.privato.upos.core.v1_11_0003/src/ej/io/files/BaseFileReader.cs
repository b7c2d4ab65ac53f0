#region Using directives
using System;
using System.IO;
using com.privato.upos.util.trace;
#endregion

namespace com.privato.upos.ej.io.files
{
	/// <summary>	Defines the interface to read data from Marker file, Log file or
	/// Query file. Each one is read by the derived class; MarkerFileReader, LogFileReader
	/// or QueryFileReader.
	/// <para>Tabsize = 4</para>
	/// </summary>
	public interface BaseFileReader
	{
		/// <summary>	Reads data from Marker file, Log file or Query file by line to the
		/// specified value as an array of strings. The Marker file is stored
		/// marker data which signifies the range of valid EJ data in a text format.
		/// The EJ file is stored EJ data as a column-based format. The Query file
		/// is stored query data based on transaction numbers.
		/// </summary>
		/// <param name="numberofLinesToRead">
		/// 1. If parameter is 1 MarkerStruct class.
		/// 2. If parameter is 1 or more, array of strings.
		/// 2. If parameter is less than 0, all of strings.
		/// <returns>Array of strings which the line is separated every EOL code.</returns>
		/// <exception cref="FileNotFoundException">
		/// If file does not found, the exception is thrown.
		/// </exception>
		/// </param>
		string[] Readlines(int numberofLinesToRead);

		/// <summary>	Reads binary data from EJ file from the position of an array to
		/// the specified value. The file is a little bit different from the
		/// <code>Readlines()</code> method; the structure of EJ file is column-based format,
		/// that is, each column has journal, receipt or slip data every transaction.
		/// </summary>
		/// <param name="numberofBytesToRead">
		/// 1. If parameter is 1 MarkerStruct class.
		/// 2. If parameter is 1 or more, array of bytes.
		/// 2. If parameter is less than 0, all of bytes.
		/// <returns>Array of bytes.</returns>
		/// <exception cref="FileNotFoundException">
		/// If file does not found, the exception is thrown.
		/// </exception>
		/// </param>
		byte[] ReadBytes(int numberofBytesToRead);

		/// <summary>	Closes an EJ file or Query file.  </summary>
		void Close();
		
	}
}
