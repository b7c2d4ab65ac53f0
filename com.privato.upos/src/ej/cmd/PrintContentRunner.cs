using System;
using com.privato.upos.ej.io;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// PrintContentRunner handles Async actions.
	/// </summary>
	public class PrintContentRunner : OutputRunner
	{

		/// <summary>
		/// Initialize PrintContentRunner by setting member variables.
		/// </summary>
		/// <param name="implementor">PrintLogImplementor object to handle PrintEJournal action.</param>
		/// <param name="binaryIO">BinaryIO object to execute IO action.</param>
		public virtual void InitializeInstance(PrintLogImplementor implementor, BinaryIO binaryIO)
		{
			// The implementor must be a PrintLogImplementor because Run casts m_RunnerImplementor
			// back to that type.
			m_RunnerImplementor = implementor;
			m_objBinaryIO = binaryIO;
		}

		/// <summary>
		/// Setting target parameter of PrintEJournal.
		/// </summary>
		/// <param name="iStartLog">Start index of journalision.</param>
		/// <param name="iEndLog">End index of journalision.</param>
		/// <param name="iStartPos">Start position of journalision.</param>
		/// <param name="iEndPos">End position of journalision.</param>
		/// <param name="bAsync">CALLER mode(TRUE: Async, FASLSE: Sync).</param>
		/// <param name="OutputID">ID of output request.</param>
		public virtual void SetRunnerSpecifics(int iStartLog, int iEndLog, long iStartPos, long iEndPos, bool bAsync, int OutputID)
		{
			// Call this before Run; Run reads these fields to load files and to choose the sync or
			// async path.
			m_iStartLog = iStartLog;
			m_iEndLog = iEndLog;
			m_iStartPos = iStartPos;
			m_iEndPos = iEndPos;
			m_bAsync = bAsync;
			m_OutputID = OutputID;
		}

		/// <summary>
		/// Execute output of EJournal.
		/// </summary>
		public override void Run()
		{
			try
			{
				// Files are loaded on the calling thread even in async mode, so a load failure
				// happens before any thread starts.
				m_objBinaryIO.LoadFiles(m_iStartLog, m_iEndLog, m_iStartPos, m_iEndPos);
			}
			catch(System.Exception e)
			{
				// In async mode the caller gets no exception; the failure is reported as an error
				// event and no output runs.
				if(m_bAsync )
				{
					((PrintLogImplementor)m_RunnerImplementor).AnalyzeandFireErrorEvent(e);
					return;
				}
				// In sync mode the original exception is rethrown with its stack trace kept.
				throw;
			}
			((PrintLogImplementor)m_RunnerImplementor).SetAsync(m_bAsync, m_OutputID);
			// The async mode and output ID are passed in before Start so the background run sees
			// them.
			if(m_bAsync)
				m_RunnerImplementor.Start();
			else
			{
				// Locking on the implementor serializes sync runs that share this implementor.
				lock(m_RunnerImplementor)
				{
					m_RunnerImplementor.Run();
				}
			}
		}

		/// <summary>
		/// BinaryIO object to execute IO action.
		/// </summary>
		protected BinaryIO m_objBinaryIO;

		/// <summary>
		/// Indicates start index of journalision.
		/// </summary>
		protected int m_iStartLog;

		/// <summary>
		/// Indicates end index of journalision.
		/// </summary>
		protected int m_iEndLog;

		/// <summary>
		/// Indicates start position of journalision.
		/// </summary>
		protected long m_iStartPos;

		/// <summary>
		/// Indicates end position of journalision.
		/// </summary>
		protected long m_iEndPos;

		/// <summary>
		/// Indicate output ID.
		/// </summary>
		protected int m_OutputID;
	}
}
