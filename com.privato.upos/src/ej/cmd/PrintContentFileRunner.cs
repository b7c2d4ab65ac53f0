using System;
using com.privato.upos.ej.io;

namespace com.privato.upos.ej.cmd
{
	/// <summary> Create PrintLogImplementor and initialize it.</summary>
	public class PrintContentFileRunner:OutputRunner
	{
		protected QueryIO m_objQueryIO;
		protected String m_fileNameFullPath;
		protected Int32 m_OutputID;
		
		/// <summary> Initialize class instance.</summary>
		/// <param name="implementor">
		/// </param>
		/// <param name="QueryIO">
		/// </param>
		public virtual void  InitializeInstance(PrintLogImplementor implementor, QueryIO QueryIO)
		{
			m_RunnerImplementor = implementor;
			m_objQueryIO = QueryIO;
		}
		
		/// <summary> Set specific information onto this instance.</summary>
		/// <param name="filename">
		/// </param>
		/// <param name="bAsync">
		/// </param>
		public virtual void  SetRunnerSpecifics(System.String filename, bool bAsync, System.Int32 OutputID)
		{
			m_bAsync = bAsync;
			m_OutputID = OutputID;
			m_fileNameFullPath = filename;
		}
		
		/// <summary> Load Log file and invoke Log printing process.</summary>
		public override void  Run()
		{
			try
			{
				// The log file is loaded before the implementor starts; a load failure closes the
				// file first.
				m_objQueryIO.LoadFile(m_fileNameFullPath, true);
			}
			catch (System.Exception e)
			{
				m_objQueryIO.CloseCurrentFile();
                // In asynchronous mode the error becomes an event instead of an exception.
                if (m_bAsync)
				{
					((PrintLogImplementor) m_RunnerImplementor).AnalyzeandFireErrorEvent(e);
					return ;
				}
				throw ;
			}
			((PrintLogImplementor) m_RunnerImplementor).SetAsync(m_bAsync, m_OutputID);
			// Asynchronous output runs on its own thread; otherwise Run blocks the caller until
			// printing ends.
			if (m_bAsync)
			{
				m_RunnerImplementor.Start();
			}
			else
			{
				m_RunnerImplementor.Run();
			}
		}
	}
}
