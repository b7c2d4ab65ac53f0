using System;
using System.IO;
using System.Text;
using com.privato.upos.ej.io.parsers;

namespace com.privato.upos.ej.io.files
{
	/// <summary>
	/// A data (.ejl) or marker (.ejm) file of the journal: a text header of EJConst.HEADER_SIZE
	/// bytes naming the device, port and file, padded with spaces, then length-prefixed records.
	/// The files are opened shared, so the journal reads a file while its writer holds it.
	/// </summary>
	public class BinaryFile : CommonFile
	{
		protected HeaderParser m_HeaderParser;
		protected ContentParser m_ContentParser;
		protected readonly long m_MaxFileSize;

		public BinaryFile(String strDeviceName, String strPortName, String strDirectory, long lMaxFileSize)
		{
			m_iHeaderSize = EJConst.HEADER_SIZE;
			m_HeaderParser = HeaderParser.GetInstance();
			m_ContentParser = ContentParser.GetInstance();
			m_strDeviceName = strDeviceName;
			m_strPortName = strPortName;
			m_strDirectory = strDirectory;
			m_MaxFileSize = lMaxFileSize;
		}

		/// <summary>Names the file, in the journal's folder.</summary>
		public virtual void InitializeInstance(String strFileName)
		{
			m_strFileName = strFileName;
			m_strFullPath = Path.Combine(m_strDirectory, strFileName);
			IsInitialized = true;
		}

		public virtual int GetHeaderSize()
		{
			return m_iHeaderSize;
		}

		/// <summary>Creates the file with its header, replacing one of the same name.</summary>
		public override void Create(String path)
		{
			OpenStream(path, FileMode.Create);
			QueryHeaderStruct objHeader = new QueryHeaderStruct();
			objHeader.SetDeviceName(m_strDeviceName);
			objHeader.SetPortName(m_strPortName);
			objHeader.SetFileName(m_strFileName);
			try
			{
				m_objFileWriter.Writelines(m_HeaderParser.AssembleQueryHeader(objHeader));
				int iBalance = (int)(m_iHeaderSize - GetCurrentPosition() - Environment.NewLine.Length);
				if (iBalance < 0)
				{
					throw new EJException(EJConst.IO_E_ILLEGAL, "Header Size Exceeds limit");
				}
				m_objFileWriter.Writelines(new String[] { new String(' ', iBalance) });
			}
			catch (EJException e)
			{
				Close();
				File.Delete(path);
				if (e.GetErrorCode() == EJConst.IO_E_DISKFULL)
				{
					throw new EJException(EJConst.IO_E_MEDIUMFULL, "The medium is full", e);
				}
				throw;
			}
		}

		/// <summary>
		/// Opens the file and checks that its header names this journal's device, port and file.
		/// </summary>
		/// <exception cref="EJException">1 no such file, 3 the header is not this journal's.</exception>
		public override void Open(String path)
		{
			OpenStream(path, FileMode.Open);
			try
			{
				byte[] abyHeader = m_objFileReader.ReadBytes(m_iHeaderSize);
				String[] astrHeader = Encoding.UTF7.GetString(abyHeader).Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
				QueryHeaderStruct objHeader = m_HeaderParser.ParseQueryHeader(astrHeader);
				if (abyHeader.Length != m_iHeaderSize ||
					objHeader.GetFileName() != m_strFileName ||
					objHeader.GetDeviceName() != m_strDeviceName ||
					objHeader.GetPortName() != m_strPortName)
				{
					throw new EJException(EJConst.IO_E_BADHEADER, "Error verifying file header");
				}
			}
			catch (EJException)
			{
				Close();
				throw;
			}
		}

		/// <summary>
		/// Appends a record.
		/// </summary>
		/// <returns>The position the record starts at.</returns>
		/// <exception cref="EJException">9 the file would outgrow its limit, 24 the disk is full.</exception>
		public virtual long WriteContent(byte[] bytesToWrite)
		{
			CheckIsOpenedAndInitialized();
			if ((GetFileSize() + bytesToWrite.Length) > m_MaxFileSize)
			{
				throw new EJException(EJConst.IO_E_FILESIZE, "The size of this record exceeds the file size limit");
			}
			lock (m_FilesStream)
			{
				long lStart = m_FilesStream.Seek(0, SeekOrigin.End);
				m_objFileWriter.WriteBytes(bytesToWrite);
				return lStart;
			}
		}

		/// <summary>
		/// Reads the record at a position.
		/// </summary>
		/// <returns>The whole record, or null at the end of the file.</returns>
		/// <exception cref="EJException">8 the record is cut short.</exception>
		public virtual byte[] ReadContent(long lPosition)
		{
			CheckIsOpenedAndInitialized();
			lock (m_FilesStream)
			{
				if (lPosition >= GetFileSize())
				{
					return null;
				}
				m_FilesStream.Seek(lPosition, SeekOrigin.Begin);
				byte[] abyLength = m_objFileReader.ReadBytes(4);
				int iLength = (abyLength.Length == 4) ? m_ContentParser.ToInt(abyLength) : 0;
				if (iLength <= 4 || lPosition + iLength > GetFileSize())
				{
					throw new EJException(EJConst.IO_E_READ, "The record is broken");
				}
				byte[] abyContent = new byte[iLength];
				Buffer.BlockCopy(abyLength, 0, abyContent, 0, 4);
				Buffer.BlockCopy(m_objFileReader.ReadBytes(iLength - 4), 0, abyContent, 4, iLength - 4);
				return abyContent;
			}
		}

		protected virtual void OpenStream(String path, FileMode eMode)
		{
			Close();
			CheckIsInitialized();
			try
			{
				m_FilesStream = new FileStream(path, eMode, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
			}
			catch (UnauthorizedAccessException e)
			{
				throw new EJException(EJConst.IO_E_ACCESS, "File access error", e);
			}
			catch (FileNotFoundException e)
			{
				throw new EJException(EJConst.IO_E_NOTFOUND, "File name not found", e);
			}
			catch (Exception e)
			{
				throw new EJException(eMode == FileMode.Open ? EJConst.IO_E_OPEN : EJConst.IO_E_CREATE, "Error opening a file", e);
			}
			m_objFileReader = new FileReader(m_FilesStream, Encoding.UTF7);
			m_objFileWriter = new FileWriter(m_FilesStream, Encoding.UTF7);
			IsOpened = true;
		}
	}
}
