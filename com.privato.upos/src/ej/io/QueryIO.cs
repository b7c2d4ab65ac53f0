using System;
using com.privato.upos.ej.io.files;
using com.privato.upos.ej.io.parsers;
using com.privato.upos.pntr.io;

namespace com.privato.upos.ej.io
{
	/// <summary>
	/// A query file: QueryContent writes the journal's records between two markers into it as
	/// they are stored, PrintContentFile reads them back to print them. The file name is taken
	/// in the journal's folder unless it holds a drive. The transaction of the reader counts the
	/// records read; going back one reads the last record again.
	/// </summary>
	public class QueryIO : DataSourceProvider
	{
		protected AccessToEJService m_EJService;
		protected QueryFile m_objQueryFile;
		protected ContentParser m_objContentParser = ContentParser.GetInstance();
		protected long m_lCurrentTransaction;
		protected BinaryContentStruct m_objLastContent;
		protected bool m_bReadAgain;
		protected int m_iDummyDataLength;

		public QueryIO(AccessToEJService objEJService)
		{
			m_EJService = objEJService;
		}

		/// <summary>
		/// Opens a query file to read it, or creates it to write into it.
		/// </summary>
		/// <param name="strFileName">Name of the file.</param>
		/// <param name="bRead">True to open an existing file for reading, false to create it.</param>
		/// <exception cref="EJException">1 the file to read does not exist, 3 it is not a query file of
		/// this journal.</exception>
		public virtual void LoadFile(string strFileName, bool bRead)
		{
			CloseCurrentFile();
			string strLogicalName, strDeviceName, strPortName, strDirectory;
			m_EJService.GetHeaderVeriSpecifics(out strLogicalName, out strDeviceName, out strPortName, out strDirectory);
			m_objQueryFile = new QueryFile(strLogicalName, strDeviceName, strPortName, strDirectory, m_EJService.GetMaxQueryFileSize());
			bool bExists = m_objQueryFile.InitializeInstance(strFileName);
			string strFullPath = m_objQueryFile.GetFullPath();
			m_lCurrentTransaction = 0;
			m_bReadAgain = false;
			if (!bRead)
			{
				m_objQueryFile.Create(strFullPath);
			}
			else if (!bExists)
			{
				throw new EJException(EJConst.IO_E_NOTFOUND, "File name not found");
			}
			else
			{
				m_objQueryFile.Open(strFullPath);
			}
		}

		/// <summary>Appends a record as the journal stores it.</summary>
		/// <exception cref="EJException">9 the file would outgrow GetMaxQueryFileSize.</exception>
		public virtual void WriteContent(byte[] abyRecord)
		{
			m_objQueryFile.WriteContent(abyRecord);
		}

		public virtual OutputDataStruct ReadDataSimple()
		{
			if (!m_bReadAgain)
			{
				if (m_objQueryFile.GetRemainingSpace() <= 0)
				{
					return null;
				}
				try
				{
					m_objLastContent = m_objQueryFile.ReadContent();
				}
				catch (EJException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new EJException(EJConst.IO_E_READ, "The query file is broken", e);
				}
			}
			m_bReadAgain = false;
			m_lCurrentTransaction++;
			m_iDummyDataLength = m_objLastContent.GetDummyDataLength();
			return BinaryIO.CreateOutputData(m_EJService, m_objLastContent);
		}

		/// <summary>The next record as it is stored, or null after the last.</summary>
		public virtual byte[] ReadDataAsIsSimple()
		{
			throw new EJException(EJConst.IO_E_ILLEGAL, "A query file is read as printer output");
		}

		public virtual void CloseCurrentFile()
		{
			if (m_objQueryFile != null)
			{
				m_objQueryFile.Close();
			}
		}

		public virtual bool IsEndofFile()
		{
			return !m_bReadAgain && m_objQueryFile.GetRemainingSpace() <= 0;
		}

		public virtual long GetCurrentTransaction()
		{
			return m_lCurrentTransaction;
		}

		/// <summary>Going back one record reads it again; other values are only kept.</summary>
		public virtual void SetCurrentTransaction(long value)
		{
			m_bReadAgain = (value == m_lCurrentTransaction - 1 && m_objLastContent != null);
			m_lCurrentTransaction = value;
		}

		public virtual int GetDummyDataLength()
		{
			return m_iDummyDataLength;
		}
	}
}
