/*
 * Runs the display service's initialization on a worker thread once it is resumed. Start binds the
 * service, starts the thread and parks it suspended. ResumeThread clears the flag and interrupts
 * the thread, so that ThreadProcess calls ThreadIntialize_Display, which suspends it again after
 * success. All flag and timeout writes happen under lock(this).
 */
using OposException = Microsoft.PointOfService.PosControlException;
using com.privato.uposcommon.util;
namespace com.privato.upos.disp.io
{
    public class DisplayIntializationThread : CommonThread
    {
        private CommonDisplayService m_Init;
        public virtual void Start(CommonDisplayService init)
        {
            lock (this)
            {
                m_Init = init;
                base.Start();
                m_bSuspend = true;
                // A timeout passed to SetSleepTime takes effect only at the next Start, because
                // SetSleepTime itself resets the active timeout to 25.
                m_lSleepTimeout = m_lTempSleepTime;
            }
        }

        public override void ResumeThread()
        {
            lock (this)
            {
                m_bSuspend = false;
                Interrupt();
            }
        }

        public virtual void SetSleepTime(long lSleepTime)
        {
            lock (this)
            {
                m_lSleepTimeout = 25;
                m_lTempSleepTime = lSleepTime;
            }
        }

        private long m_lTempSleepTime = 25;

        override protected void ThreadProcess()
        {
            if ((m_Init == null) || m_bSuspend)
            {
                return ;
            }

            try
            {
                m_Init.ThreadIntialize_Display();
                // When an OposException is thrown this line is skipped, so m_bSuspend stays false.
                m_bSuspend = true;
            }
            catch (OposException e)
            {
            } // ignore thread fatal error
        }
    }
}
