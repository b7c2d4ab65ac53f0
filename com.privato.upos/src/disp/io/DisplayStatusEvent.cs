/*
 * Event arguments that carry two power status integers, set in the constructor and read back
 * through the two getters. Nothing shown here changes them afterward.
 */
using System;
namespace com.privato.upos.disp.io
{
    public class DisplayStatusEvent : System.EventArgs
    {
        protected int m_iPowerStatus;
        protected int m_iEventPowerStatus;

        /// <summary> Constructor</summary>
        public DisplayStatusEvent(int iPowerStatus, int iEventPowerStatus, System.Object objSource)
        {
            m_iPowerStatus = iPowerStatus;
            m_iEventPowerStatus = iEventPowerStatus;
        }

        /// <summary> Returns the power status</summary>
        public virtual int GetPowerStatus()
        {
            return m_iPowerStatus;
        }

        /// <summary> Returns the event power status</summary>
        public virtual int GetEventPowerStatus()
        {
            return m_iEventPowerStatus;
        }
    }
}
