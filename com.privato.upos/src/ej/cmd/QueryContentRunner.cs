using com.privato.upos.ej.cmd.implementors;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// Runs a query of the journal's content into a file, on its own thread or inline.
	/// </summary>
	public class QueryContentRunner : InputRunner
	{
		public virtual void InitializeInstance(QueryContentImplementor implementor)
		{
			m_RunnerImplementor = implementor;
		}

		public virtual void SetRunnerSpecifics(bool bAsync)
		{
			m_bAsync = bAsync;
		}

		public override void Run()
		{
			((QueryContentImplementor)m_RunnerImplementor).SetAsync(m_bAsync);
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
