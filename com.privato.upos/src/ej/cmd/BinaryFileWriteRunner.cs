/*
 * Runs the asynchronous recording step for a binary file writer. InitializeInstance supplies the
 * owner and the binary and marker I/O objects. Run then loads the binary file, loads the marker
 * contents if they are not loaded yet, moves the binary I/O to its last transaction, and starts
 * the owner. If either load throws, the exception goes to the owner's AnalyzeandFireErrorEvent and
 * Run returns without calling Start.
 */
using System;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd
{
	//------------------------------------------------------------
	//	    FILE      : BinaryFileWriteRunner.cs
	//	    @created  : 2007/07/17
	//	    @modified : 2007/07/17
	//-----------------------------------------------------------
	/// <summary> 実際に記録処理を行うクラス。

	/// OutputRunner　を継承し、各処理系は
	/// 継承したこのクラスを利用していきます。
	/// </summary>
	public class BinaryFileWriteRunner:OutputRunner
	{
		/// <summary> バイナリファイル入出力</summary>
		protected com.privato.upos.ej.io.BinaryIO m_objBinaryIO;

		/// <summary> マーカー入出力</summary>
		protected com.privato.upos.ej.io.MarkerIO m_objMarkerIO;

		/// <summary> コンストラクタ</summary>
		public BinaryFileWriteRunner()
		{
            m_bAsync = true;
		}
		
		/// <summary> 付随情報を収めるメソッド
		/// </summary>
		/// <param name="implementor">オーナーへの参照
		/// </param>
		/// <param name="BinaryIO">BinaryIOへの参照
		/// </param>
		/// <param name="MarkerIO">MarkerIOへの参照
		/// </param>
		public virtual void  InitializeInstance(BinaryFileWriteImplementor implementor, com.privato.upos.ej.io.BinaryIO BinaryIO, com.privato.upos.ej.io.MarkerIO MarkerIO)
		{
			// Run reads all three references, so this must be called before Run.
			m_RunnerImplementor = implementor;
			m_objBinaryIO = BinaryIO;
			m_objMarkerIO = MarkerIO;
		}
		
		/// <summary> サブクラス用追加処理メソッド</summary>
		public virtual void  SetRunnerSpecifics()
		{
		}
		
		/// <summary> runメソッド</summary>
		public override void Run()
		{
			try
			{
				m_objBinaryIO.LoadFile();
			}
			catch (System.Exception e)
			{
                ((BinaryFileWriteImplementor)(object)m_RunnerImplementor).AnalyzeandFireErrorEvent(e);
				return ;
			}

			try
			{
				if (!m_objMarkerIO.GetIsLoaded())
				{
					// The marker contents are loaded only once, so a later Run skips this step
					// after a successful load.
					m_objMarkerIO.LoadMarkerContents();
				}
			}
			catch (System.Exception e)
			{
                ((BinaryFileWriteImplementor)(object)m_RunnerImplementor).AnalyzeandFireErrorEvent(e);
				return ;
			}
			
			//最後のトランザクションから、続ける
			m_objBinaryIO.SetCurrentTransaction(m_objBinaryIO.GetLastTransaction());
			
			// Start is reached only after both loads succeed and the current transaction points at
			// the last one, so recording continues after the data already in the file.
			m_RunnerImplementor.Start();
		}
	}
}
