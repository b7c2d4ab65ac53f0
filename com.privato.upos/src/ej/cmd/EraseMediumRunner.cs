/*
 * Runs an erase-medium operation through an EraseMediumImplementor, started asynchronously or run
 * inline. InitializeInstance sets the implementor and SetRunnerSpecifics sets the mode and output
 * ID; both must come before Run, which passes them to the implementor first.
 */
using com.privato.upos.ej.cmd.implementors;

namespace com.privato.upos.ej.cmd
{
    public class EraseMediumRunner : OutputRunner
    {
        protected int m_iOutputID;
        public virtual void InitializeInstance(EraseMediumImplementor implementor)
        {
            m_RunnerImplementor = implementor;
        }

        public void SetRunnerSpecifics(bool bAsync, int OutputId)
        {
            m_iOutputID = OutputId;
            m_bAsync = bAsync;
        }

        public override void Run()
        {
            ((EraseMediumImplementor)m_RunnerImplementor).SetAsync(m_bAsync, m_iOutputID);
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
