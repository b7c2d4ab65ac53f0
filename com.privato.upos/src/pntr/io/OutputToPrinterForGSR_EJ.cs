/*
 * Adds the printer-response side to the printer-and-journal output. On Open it hands itself to the
 * response analyzer, and each transmission that waits for printing ends with a status request
 * command. WaitEndOfPrint blocks on m_objLockPrinted until NotifyID marks the current output
 * printed, NotifyStateResponse marks it failed, or the timeout runs out. Both notifications set
 * the printed, error or power-on IDs from m_iTransmitID and pulse the waiting threads.
 */
namespace com.privato.upos.pntr.io
{
    using System;
    using com.privato.pos.comm;
    using com.privato.upos.io;
    using com.privato.upos.ej;
    using com.privato.upos.ej.io;
    using com.privato.upos.stat;
    
    public class OutputToPrinterForGSR_EJ : CommonOutputToPrinterAndEJ, BaseOutputResponse
    {
        public override void Open(BasePortControl port, BaseAccessToService service, BasePrinterResponseAnalyzer responseAnalyzer)
        {	// ##UPOS_FOR_GSR_ONLY
            base.Open(port, service);

            // The instance is passed to the analyzer through SetOutputResponse; with a null
            // analyzer the earlier one stays in place.
            if (responseAnalyzer != null)
            {
                m_ResponseAnalyzer = responseAnalyzer;
                m_ResponseAnalyzer.SetOutputResponse(this);
            }
        }	// Open()


        public override void Close()
        {	// ##UPOS_FOR_GSR_ONLY
            // Detaches from the analyzer before the base close runs.
            if (m_ResponseAnalyzer != null)
            {
                m_ResponseAnalyzer.SetOutputResponse(null);
                m_ResponseAnalyzer = null;
            }

            base.Close();
        }


        /// <summary>
        /// The bytes are the same for every transmit ID, because the ID is not encoded.
        /// </summary>
        protected override byte[] GetResponseCommand(int iTransmitID)
        {   // ##UPOS_FOR_GSR_ONLY
            byte[] responseCommand = {0x1d, 0x72, 0x01                      // GS r n(1:mechanism error, 8:general state)
                                     };
            return responseCommand;
        }


        protected override bool WaitEndOfPrint(int iTransmitID, long lTimeout)
        {   // ##UPOS_FOR_GSR_ONLY
            long lCurTimeout = lTimeout;
            // Ticks / 10000 gives milliseconds, and after each wake the remaining time is
            // recomputed from the start: a 3000 ms timeout woken after 1200 ms waits 1800 more. An
            // error ID at or past the transmit ID ends the wait early with false.
            long lStartTime = System.DateTime.Now.Ticks / 10000;

            lock (m_objLockPrinted)
            {
                do
                {
                    if (m_iLastPrintedID >= iTransmitID || m_iLastErrorID >= iTransmitID)
                    {
                        break;
                    }

                    try
                    {
                        // Monitor.Wait releases the lock so that the notify methods can take it
                        // and pulse; an interrupt just leads on to the time check.
                        System.Threading.Monitor.Wait(m_objLockPrinted, TimeSpan.FromMilliseconds(lCurTimeout));
                    }
                    catch (System.Threading.ThreadInterruptedException)
                    {
                    }

                    lCurTimeout = lTimeout - (System.DateTime.Now.Ticks / 10000 - lStartTime);
                }
                while (lCurTimeout > 0);

                if (m_iLastPrintedID >= iTransmitID)
                {
                    return true;
                }
            }
            return false;
        }


        public virtual void NotifyID(int iID)
        {   // ##UPOS_FOR_GSR_ONLY
            lock (m_objLockPrinted)
            {
                // Ignores iID and marks everything sent so far as printed, because responses are
                // not tagged per transmission: up to the output in hand (m_iTransmitID), as the
                // answer can come before its WritePort returns.
                m_iLastPrintedID = m_iTransmitID;

                System.Threading.Monitor.Pulse(m_objLockPrinted);
            }
        }


        public virtual void NotifyStateResponse(int iStateType)
        {   // ##UPOS_FOR_GSR_ONLY
            lock (m_objLockPrinted)
            {
                lock (m_objLockTransmitted)
                {
                    // State type 1 marks this output as both failed and powered on, which lets
                    // OutputToPrinterImp report the power-restored error, and wakes both the
                    // transmit and print waits.
                    if (iStateType == 1)
                    {
                        m_iLastErrorID = m_iTransmitID;
                        m_iLastPowerONID = m_iTransmitID;
                        System.Threading.Monitor.Pulse(m_objLockTransmitted);
                        System.Threading.Monitor.Pulse(m_objLockPrinted);
                        return;
                    }

                    // Any other state is checked against the current stations: an error marks the
                    // output failed and wakes both waits, and no error changes nothing.
                    try
                    {
                        if (m_aiStationIndex != null)
                        {
                            CheckError(m_aiStationIndex);
                        }
                    }
                    catch (Microsoft.PointOfService.PosControlException)
                    {
                        m_iLastErrorID = m_iTransmitID;

                        System.Threading.Monitor.Pulse(m_objLockTransmitted);
                        System.Threading.Monitor.Pulse(m_objLockPrinted);
                    }
                }
            }
        }
    }
}
