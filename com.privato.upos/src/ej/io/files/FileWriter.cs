using System;
using System.IO;
using System.Text;

namespace com.privato.upos.ej.io.files
{
	/// <summary>
	/// Writes text lines and bytes to a journal file. Both writers share the file's stream and
	/// are flushed after each call, so the stream's position is always that of the data written.
	/// </summary>
	public class FileWriter : BaseFileWriter
	{
		protected FileStream m_filestream;
		protected BinaryWriter m_binaryWriter;
		protected StreamWriter m_stringWriter;

		public FileWriter(FileStream filestream, Encoding encoding)
		{
			m_filestream = filestream;
			m_binaryWriter = new BinaryWriter(filestream);
			m_stringWriter = new StreamWriter(filestream, encoding);
		}

		/// <summary>
		/// Writes each string followed by a line ending.
		/// </summary>
		public virtual void Writelines(string[] stringsToWrite)
		{
			try
			{
				lock (m_filestream)
				{
					foreach (string strLine in stringsToWrite)
					{
						m_stringWriter.Write(strLine + Environment.NewLine);
					}
					m_stringWriter.Flush();
				}
			}
			catch (Exception e)
			{
				throw CreateWriteException(e);
			}
		}

		public virtual void WriteBytes(byte[] bytesToWrite)
		{
			try
			{
				lock (m_filestream)
				{
					m_binaryWriter.Write(bytesToWrite);
					m_binaryWriter.Flush();
				}
			}
			catch (Exception e)
			{
				throw CreateWriteException(e);
			}
		}

		public virtual void Flush()
		{
			try
			{
				m_stringWriter.Flush();
				m_binaryWriter.Flush();
			}
			catch (Exception e)
			{
				throw CreateWriteException(e);
			}
		}

		/// <summary>
		/// Closes the writers and with them the shared stream; a stream closed before (by the
		/// reader) is passed over.
		/// </summary>
		public virtual void Close()
		{
			try
			{
				m_stringWriter.Close();
			}
			catch (ObjectDisposedException)
			{
			}
			try
			{
				m_binaryWriter.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// A full disk (ERROR_DISK_FULL, ERROR_HANDLE_DISK_FULL) is code 24, any other failure
		/// code 7.
		/// </summary>
		protected virtual EJException CreateWriteException(Exception e)
		{
			int iWin32Error = e.HResult & 0xFFFF;
			if (e is IOException && (iWin32Error == 0x70 || iWin32Error == 0x27))
			{
				return new EJException(EJConst.IO_E_DISKFULL, "The disk is full", e);
			}
			return new EJException(EJConst.IO_E_WRITE, "Error writing to a file", e);
		}
	}
}
