using System;
using System.Collections;
using System.IO;
using com.privato.upos.ej.io.files;
using com.privato.upos.ej.io.parsers;
using com.privato.upos.pntr.io;

namespace com.privato.upos.ej.io
{
	/// <summary>
	/// The journal's data files: "device_logicalname_NNNN.ejl" in the journal's folder, numbered
	/// from 0001. Each record is one printer output; the records of the journal are numbered
	/// (the "transaction") from 1. The writer appends to the last file and goes on in a new one
	/// when the record would make the file outgrow GetMaxFileSize; the journal is full when its
	/// files would outgrow the medium size. The reader reads the records between two places
	/// (data file and position) one by one.
	/// </summary>
	public class BinaryIO : DataSourceProvider
	{
		protected AccessToEJService m_EJService;
		protected ContentParser m_objContentParser = ContentParser.GetInstance();
		protected string m_strDeviceName;
		protected string m_strPortName;
		protected string m_strDirectory;
		/// <summary>"device_logicalname", the start of the journal's file names.</summary>
		protected string m_strFilePrefix;

		/// <summary>The data file written to, and its number.</summary>
		protected BinaryFile m_objWriteFile;
		protected int m_iWriteLog;
		protected long m_lLastTransaction;

		/// <summary>The records loaded for reading: data file and position.</summary>
		protected ArrayList m_alRecords = new ArrayList();
		protected long m_lFirstTransaction;
		protected BinaryFile m_objReadFile;
		protected int m_iReadLog;
		protected int m_iDummyDataLength;

		/// <summary>Number of the last record written, or of the next record to read.</summary>
		protected long m_lCurrentTransaction;

		public BinaryIO(AccessToEJService objEJService)
		{
			m_EJService = objEJService;
			string strLogicalName;
			m_EJService.GetHeaderVeriSpecifics(out strLogicalName, out m_strDeviceName, out m_strPortName, out m_strDirectory);
			m_strFilePrefix = m_strDeviceName + "_" + strLogicalName;
		}

		#region Writing
		/// <summary>
		/// Opens the last data file for writing, or creates the first one, and reads the number
		/// of the last record.
		/// </summary>
		public virtual void LoadFile()
		{
			CloseWriteFile();
			int[] aiLogs = GetLogNumbers();
			m_iWriteLog = (aiLogs.Length == 0) ? 1 : aiLogs[aiLogs.Length - 1];
			m_objWriteFile = CreateFileObject(m_iWriteLog);
			m_lLastTransaction = 0;
			if (aiLogs.Length == 0)
			{
				m_objWriteFile.Create(m_objWriteFile.GetFullPath());
				return;
			}
			m_objWriteFile.Open(m_objWriteFile.GetFullPath());
			for (int i = aiLogs.Length - 1; i >= 0 && m_lLastTransaction == 0; i--)
			{
				BinaryFile objFile = (i == aiLogs.Length - 1) ? m_objWriteFile : OpenFile(aiLogs[i]);
				long lPosition = objFile.GetHeaderSize();
				byte[] abyRecord;
				while ((abyRecord = objFile.ReadContent(lPosition)) != null)
				{
					m_lLastTransaction = m_objContentParser.ParseBinaryContent(abyRecord).GetTransaction();
					lPosition += abyRecord.Length;
				}
				if (objFile != m_objWriteFile)
				{
					objFile.Close();
				}
			}
		}

		public virtual long GetLastTransaction()
		{
			return m_lLastTransaction;
		}

		/// <summary>
		/// Appends the record of a printer output, numbered one above the current transaction.
		/// </summary>
		/// <returns>Data file, start and end of the record.</returns>
		/// <exception cref="EJException">18 the medium is full.</exception>
		public virtual long[] WriteContent(OutputToEJStruct objData)
		{
			byte[] abyContent = m_objContentParser.AssembleBinaryContent(m_lCurrentTransaction + 1, objData);
			long lMediumSize = m_EJService.GetEJProperties().GetMediumSize();
			if (lMediumSize > 0 && GetUsedSize() + abyContent.Length > lMediumSize)
			{
				throw new EJException(EJConst.IO_E_MEDIUMFULL, "The medium is full");
			}
			if (m_objWriteFile.GetFileSize() > m_objWriteFile.GetHeaderSize() &&
				m_objWriteFile.GetFileSize() + abyContent.Length > m_EJService.GetMaxFileSize())
			{
				CloseWriteFile();
				m_iWriteLog++;
				m_objWriteFile = CreateFileObject(m_iWriteLog);
				m_objWriteFile.Create(m_objWriteFile.GetFullPath());
			}
			long lStart;
			try
			{
				lStart = m_objWriteFile.WriteContent(abyContent);
			}
			catch (EJException e)
			{
				if (e.GetErrorCode() == EJConst.IO_E_DISKFULL)
				{
					throw new EJException(EJConst.IO_E_MEDIUMFULL, "The medium is full", e);
				}
				throw;
			}
			m_lCurrentTransaction++;
			m_lLastTransaction = m_lCurrentTransaction;
			return new long[] { m_iWriteLog, lStart, lStart + abyContent.Length };
		}

		/// <summary>Data file and position of the journal's beginning.</summary>
		public virtual long[] GetHeadPosition()
		{
			int[] aiLogs = GetLogNumbers();
			return new long[] { (aiLogs.Length == 0) ? 1 : aiLogs[0], EJConst.HEADER_SIZE };
		}

		/// <summary>Data file and position of the journal's end, where the next record goes.</summary>
		public virtual long[] GetTailPosition()
		{
			if (m_objWriteFile != null && m_objWriteFile.IsOpened)
			{
				return new long[] { m_iWriteLog, m_objWriteFile.GetFileSize() };
			}
			int[] aiLogs = GetLogNumbers();
			if (aiLogs.Length == 0)
			{
				return GetHeadPosition();
			}
			int iLog = aiLogs[aiLogs.Length - 1];
			return new long[] { iLog, new FileInfo(Path.Combine(m_strDirectory, GetLogFileName(iLog))).Length };
		}

		/// <summary>Bytes the journal's files take.</summary>
		public virtual long GetUsedSize()
		{
			long lSize = 0;
			if (Directory.Exists(m_strDirectory))
			{
				foreach (string strFile in Directory.GetFiles(m_strDirectory, m_strFilePrefix + "*"))
				{
					lSize += new FileInfo(strFile).Length;
				}
			}
			return lSize;
		}

		/// <summary>Deletes every data file of the journal.</summary>
		public virtual void Erase()
		{
			CloseWriteFile();
			CloseCurrentFile();
			foreach (int iLog in GetLogNumbers())
			{
				File.Delete(Path.Combine(m_strDirectory, GetLogFileName(iLog)));
			}
			m_lLastTransaction = 0;
			m_lCurrentTransaction = 0;
		}

		public virtual void CloseWriteFile()
		{
			if (m_objWriteFile != null)
			{
				m_objWriteFile.Close();
				m_objWriteFile = null;
			}
		}
		#endregion

		#region Reading
		/// <summary>
		/// Loads the records from a place up to another for reading; the current transaction
		/// becomes the first of them.
		/// </summary>
		/// <exception cref="EJException">1 a data file of the range is missing.</exception>
		public virtual void LoadFiles(int iStartLog, int iEndLog, long lStartPos, long lEndPos)
		{
			CloseCurrentFile();
			m_alRecords.Clear();
			m_lFirstTransaction = 0;
			for (int iLog = iStartLog; iLog <= iEndLog; iLog++)
			{
				BinaryFile objFile = OpenFile(iLog);
				try
				{
					long lPosition = (iLog == iStartLog) ? lStartPos : objFile.GetHeaderSize();
					long lEnd = (iLog == iEndLog) ? lEndPos : objFile.GetFileSize();
					byte[] abyRecord;
					while (lPosition < lEnd && (abyRecord = objFile.ReadContent(lPosition)) != null)
					{
						if (m_alRecords.Count == 0)
						{
							m_lFirstTransaction = m_objContentParser.ParseBinaryContent(abyRecord).GetTransaction();
						}
						m_alRecords.Add(new long[] { iLog, lPosition });
						lPosition += abyRecord.Length;
					}
				}
				finally
				{
					objFile.Close();
				}
			}
			m_lCurrentTransaction = m_lFirstTransaction;
		}

		/// <summary>The next record as printer output, or null after the last.</summary>
		public virtual OutputDataStruct ReadDataSimple()
		{
			byte[] abyRecord = ReadDataAsIsSimple();
			if (abyRecord == null)
			{
				return null;
			}
			BinaryContentStruct objContent = m_objContentParser.ParseBinaryContent(abyRecord);
			m_iDummyDataLength = objContent.GetDummyDataLength();
			return CreateOutputData(m_EJService, objContent);
		}

		/// <summary>The next record as it is stored, or null after the last.</summary>
		public virtual byte[] ReadDataAsIsSimple()
		{
			if (IsEndofFile())
			{
				return null;
			}
			long[] alRecord = (long[])m_alRecords[(int)(m_lCurrentTransaction - m_lFirstTransaction)];
			if (m_objReadFile == null || m_iReadLog != alRecord[0])
			{
				CloseCurrentFile();
				m_objReadFile = OpenFile((int)alRecord[0]);
				m_iReadLog = (int)alRecord[0];
			}
			byte[] abyRecord = m_objReadFile.ReadContent(alRecord[1]);
			m_lCurrentTransaction++;
			return abyRecord;
		}

		public virtual void CloseCurrentFile()
		{
			if (m_objReadFile != null)
			{
				m_objReadFile.Close();
				m_objReadFile = null;
			}
		}

		public virtual bool IsEndofFile()
		{
			return m_lCurrentTransaction - m_lFirstTransaction >= m_alRecords.Count;
		}

		public virtual long GetCurrentTransaction()
		{
			return m_lCurrentTransaction;
		}

		public virtual void SetCurrentTransaction(long value)
		{
			m_lCurrentTransaction = value;
		}

		public virtual int GetDummyDataLength()
		{
			return m_iDummyDataLength;
		}
		#endregion

		/// <summary>
		/// Printer output of a record, sent as the journal's settings say; the record's data
		/// starts with its own device select.
		/// </summary>
		public static OutputDataStruct CreateOutputData(AccessToEJService objEJService, BinaryContentStruct objContent)
		{
			OutputDataStruct objOutput = new OutputDataStruct();
			objOutput.SetDataInformation(objContent.GetData(), null, null, false);
			objOutput.SetTransmitInformation(0, 0, objEJService.GetTransmitType(), objEJService.GetTransmitTimeout(),
				objEJService.GetOutputBufferSize());
			objOutput.SetStatisticsPrintStruct(objContent.GetStatisticsPrintStruct());
			return objOutput;
		}

		protected virtual string GetLogFileName(int iLog)
		{
			return m_strFilePrefix + "_" + iLog.ToString("D4") + EJConst.LOG_FILE_EXTENSION;
		}

		/// <summary>Numbers of the journal's data files, ascending.</summary>
		protected virtual int[] GetLogNumbers()
		{
			ArrayList aiLogs = new ArrayList();
			if (Directory.Exists(m_strDirectory))
			{
				foreach (string strFile in Directory.GetFiles(m_strDirectory, m_strFilePrefix + "_*" + EJConst.LOG_FILE_EXTENSION))
				{
					string strName = Path.GetFileNameWithoutExtension(strFile);
					int iLog;
					if (int.TryParse(strName.Substring(m_strFilePrefix.Length + 1), out iLog) && GetLogFileName(iLog) == Path.GetFileName(strFile))
					{
						aiLogs.Add(iLog);
					}
				}
			}
			aiLogs.Sort();
			return (int[])aiLogs.ToArray(typeof(int));
		}

		protected virtual BinaryFile CreateFileObject(int iLog)
		{
			BinaryFile objFile = new BinaryFile(m_strDeviceName, m_strPortName, m_strDirectory, m_EJService.GetMaxFileSize());
			objFile.InitializeInstance(GetLogFileName(iLog));
			return objFile;
		}

		protected virtual BinaryFile OpenFile(int iLog)
		{
			BinaryFile objFile = CreateFileObject(iLog);
			objFile.Open(objFile.GetFullPath());
			return objFile;
		}
	}
}
