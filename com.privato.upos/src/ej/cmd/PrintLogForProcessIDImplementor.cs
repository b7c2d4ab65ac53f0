/*
 * Prints journal log records from a data source one at a time and holds back output until the
 * printer reports that it has caught up. Run installs this object as the printer output's response
 * receiver and marks file printing busy. It then calls ThreadProcess in a loop, or waits one
 * second at a time while suspended. ThreadProcess reads a record, sends it and keeps its transmit
 * ID. NotifyID stores each reported completion ID and wakes WaitTransaction, which blocks until
 * the returned ID reaches the last sent ID or the timeout passes. Failures are rethrown to a
 * synchronous caller. In asynchronous mode they become error events and suspend the loop.
 */
using System;
using Microsoft.PointOfService;
using com.privato.upos.ej.io;
using com.privato.upos.ej.state;
using com.privato.upos.pntr.io;

namespace com.privato.upos.ej.cmd
{
    /// <summary>
    /// Implementing BaseOutputResponse lets the printer output object report completed IDs back
    /// through NotifyID.
    /// </summary>
    public class PrintLogForProcessIDImplementor : PrintLogImplementor, BaseOutputResponse
    {
        /// <summary>
        /// Number of records sent before ThreadProcess stops to wait for acknowledgement; taken
        /// from the service in SetInstance.
        /// </summary>
        protected int m_iMaxProcessingSize;
        /// <summary>
        /// Records sent since the last wait; reset to zero after each wait.
        /// </summary>
        protected int m_iProcessingCount;
        /// <summary>
        /// Transmit ID of the most recently sent record; WaitTransaction waits until
        /// m_iLastReturnedID reaches it.
        /// </summary>
        protected int m_iLastSentProcessID;
        /// <summary>
        /// Last completed ID reported through NotifyID; read and written only under
        /// m_objLockLastReturned.
        /// </summary>
        protected int m_iLastReturnedID;
        /// <summary>
        /// Monitor shared by NotifyID and WaitTransaction, so that a reported ID wakes the waiting
        /// thread.
        /// </summary>
        protected Object m_objLockLastReturned = new Object();
        /// <summary>
        /// The response receiver that was registered before Run. It is handed back whenever this
        /// object suspends, stops, finishes or leaves with an error.
        /// </summary>
        protected BaseOutputResponse m_objPrevCallee;
        /// <summary>
        /// Milliseconds allowed for outstanding output. It is set from the service first and then
        /// replaced by each record's own timeout.
        /// </summary>
        protected long m_lWaitTransactionTimeout;

        public override void SetInstance(DataSourceProvider DataIO,
            AccessToEJService ejService,
            LogDataPrinter outputToPrinter, bool bCloseDataSourceProvider)
        {
            base.SetInstance(DataIO, ejService, outputToPrinter, bCloseDataSourceProvider);

            m_iMaxProcessingSize = m_EJService.GetMaxProcessingSize();
            m_lWaitTransactionTimeout = ejService.GetTransmitTimeout();
            // A transmit timeout of 0 is replaced by 30000, so the first wait is limited to 30
            // seconds; WaitTransaction applies no time limit when the timeout is 0.
            if (m_lWaitTransactionTimeout == 0L)
            {
                m_lWaitTransactionTimeout = (long)30000;
            }
        }

        public override void Run()
        {
            // The current receiver is saved before this object takes its place, so that it can be
            // restored when printing ends.
            m_objPrevCallee = ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).GetOutputResponse();
            ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(this);

            m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_BUSY);

            if (m_bAsync)
            {
                // In asynchronous mode the EJ state is copied into the service's common state
                // before the loop starts.
                int iState = m_EJService.GetEJProperties().GetState();
                m_EJService.SetCommonState(iState);
            }
            this.m_bStop = false;
            this.m_bSuspend = false;
            
            while (!m_bStop)
            {
                if (m_bSuspend)
                {
                    try
                    {
                        // While suspended, the earlier receiver gets the completion reports, and
                        // the thread wakes every second (or sooner on a Pulse of this object) to
                        // check the flags again.
                        lock (this)
                        {
                            m_bSuspendedThread = true;
                            ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
                            System.Threading.Monitor.Wait(this, 1000);
                        }
                    }
                    catch
                    {
                        
                    }
                }
                else
                {
                    // On resume, this object takes the completion reports again before the next
                    // record is handled.
                    m_bSuspendedThread = false;
                ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(this);
                try {
                        
                        // An interrupt raised during a pass ends only that pass; the loop then
                        // checks m_bStop and m_bSuspend again.
                        ThreadProcess();
                    } catch (System.Threading.ThreadInterruptedException e) {
                }
                }
             
            }
        }
        
        /// <summary>
        /// Restores the earlier receiver and sets file printing to idle before the base stop runs.
        /// </summary>
        public override void StopThread()
        {
            ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
            m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
            base.StopThread();
        }

        /// <summary> Get log data from a file and output it, and Wait the output process.</summary>
        protected override void ThreadProcess()
        {
            if (!this.m_IsInit)
            {
                // Thrown with IO_E_ILLEGAL when the base initialisation flag is not set.
                throw new EJException(EJConst.IO_E_ILLEGAL, "Thread not initialized");
            }
           
            if (m_bSuspend)
            {
                // A pending suspend interrupts the thread and returns without reading a record.
                Interrupt();
                return;
            }

            OutputDataStruct outputData;
            try
            {
                // Taking the current transaction and reading under the data source lock keeps the
                // saved position matched to the record that was read.
                lock (m_DataIO)
                {
                    m_CurrentTrans = m_DataIO.GetCurrentTransaction();
                    // A null result is handled below as the end of the data.
                    outputData = this.m_DataIO.ReadDataSimple();
                }
            }
            catch (Exception e)
            {
                // A synchronous caller gets the exception after the receiver and the idle state
                // are restored. In asynchronous mode the error is reported as an event instead.
                if (!m_bAsync)
                {
                    ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
                    m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
                    throw;
                }
                m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_ERROR);

                AnalyzeandFireErrorEvent(e);

                // The transaction noted before the read is set back on the data source before
                // suspending.
                this.m_DataIO.SetCurrentTransaction(m_CurrentTrans);
                // Suspending makes Run wait in its one-second loop instead of calling
                // ThreadProcess again.
                m_bSuspend = true;
                return;
            }

            if (null == outputData)
            {
                try
                {
                    // At the end of the data, the method first waits for every record already sent
                    // to be acknowledged before finishing.
                    WaitTransaction(m_lWaitTransactionTimeout);
                }
                catch (PosControlException pce)
                {
                    if (!m_bAsync)
                    {
                        ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
                        m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
                        throw;
                    }
                    m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_ERROR);
                    DeviceErrorEventArgs errorEvent = new DeviceErrorEventArgs(
                        pce.ErrorCode,
                            pce.ErrorCodeExtended,
                            ErrorLocus.Output,
                            ErrorResponse.Retry);
                    m_EJService.FireOposEvent(errorEvent, this);
                    m_DataIO.SetCurrentTransaction(m_CurrentTrans);
                    m_bSuspend = true;
                    return;
                }

                // The current file is closed only when this instance was told to close the data
                // source provider.
                if (m_bCloseDataSourceProvider)
                {
                    m_DataIO.CloseCurrentFile();
                }
                ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
                m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);

                if (m_bAsync)
                {
                    // Asynchronous callers learn of completion through an OutputComplete event
                    // that carries m_OutputID.
                    OutputCompleteEventArgs outEvent = new OutputCompleteEventArgs(m_OutputID);
                    m_EJService.FireOposEvent(outEvent, this);
                }
                // Setting m_bStop ends Run's loop after this pass.
                this.m_bStop = true;
                return;
            }
            try
            {
                m_lWaitTransactionTimeout = outputData.GetTimeoutTime();
                // For example, with a size of 5 the first five calls send and raise the count to
                // 5. The sixth call waits for all five, resets the count to 0 and then sends.
                if (m_iProcessingCount >= m_iMaxProcessingSize)
                {
                    WaitTransaction(m_lWaitTransactionTimeout);
                    m_iProcessingCount = 0;
                }
                // Holding the output object's lock keeps the condition check and the send together
                // for this record.
                lock (m_OutputToPrinter)
                {
                    try
                    {
                        m_EJService.ConfirmCondition();
                    }
                    catch (com.privato.upos.pntr.state.PrinterStateException e)
                    {
                        
                        // Extended code 1024 is rethrown with that same extended code; any other
                        // printer state error is converted by CreateUPOSException.
                        if (!this.m_bAsync)
                        {
                            // Electronic journal does not exist
                            if (e.GetErrorCodeExtended() == 1024)
                            {
                                throw new PosControlException(e.Message, ErrorCode.Failure, 1024, e);
                            }
                            
                            throw m_EJService.CreateUPOSException(e);
                        }
                        // In asynchronous mode the same conversion is thrown and caught locally,
                        // so its codes go into a retryable error event.
                        try
                        {
                            if (e.GetErrorCodeExtended() == 1024)
                            {
                                throw new PosControlException(e.Message, ErrorCode.Failure, 1024, e);
                            }
                            throw m_EJService.CreateUPOSException(e);
                        }
                        catch (PosControlException pce)
                        {
                            DeviceErrorEventArgs errorEvent = new DeviceErrorEventArgs(
                                    pce.ErrorCode,
                                        pce.ErrorCodeExtended,
                                        ErrorLocus.Output,
                                        ErrorResponse.Retry);
                            m_EJService.FireOposEvent(errorEvent, this);
                        }
                        m_DataIO.SetCurrentTransaction(m_CurrentTrans);
                        m_bSuspend = true;
                        return;
                    }
                    m_OutputToPrinter.EJOutputToPrinter(outputData);
                    // The transmit ID is kept only after a successful send, so the next wait
                    // covers this record.
                    m_iLastSentProcessID = outputData.GetTransmitID();
                }
                m_iProcessingCount++;
            }
            catch (PosControlException pce)
            {
                // On a send failure, the data source's dummy data length is passed to the service
                // before the error is rethrown or reported.
                int iDummyDataLength = m_DataIO.GetDummyDataLength();
                m_EJService.SetSizeDummyDataToSend(iDummyDataLength);

                if (!m_bAsync)
                {
                    ((BaseOutputToPrinterForID_EJ)m_OutputToPrinter).SetOutputResponse(m_objPrevCallee);
                    m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
                    throw;
                }
                m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_ERROR);
                DeviceErrorEventArgs errorEvent = new DeviceErrorEventArgs(
                    pce.ErrorCode,
                        pce.ErrorCodeExtended,
                        ErrorLocus.Output,
                        ErrorResponse.Retry);
                m_DataIO.SetCurrentTransaction(m_CurrentTrans);
                m_EJService.FireOposEvent(errorEvent, this);
                m_bSuspend = true;
                return;
            }
        }

        protected virtual void WaitTransaction(long timeout)
        {
            long currentTime;
            long limitTime;
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; a 30000 ms
            // timeout puts the limit 30 seconds ahead.
            currentTime = DateTime.Now.Ticks/10000;
            limitTime = currentTime + timeout;
            lock (m_objLockLastReturned)
            {
                // The wait continues while the last completed ID is behind the last sent ID; a
                // timeout of 0 or less never ends it by time.
                while (m_iLastReturnedID < m_iLastSentProcessID)
                {
                    if (timeout > 0 && (DateTime.Now.Ticks/10000) >= limitTime)
                    {
                        break;
                    }
                    try
                    {
                        // Each wait lasts at most the whole timeout. A Pulse from NotifyID ends it
                        // early, and the condition is then checked again.
                        System.Threading.Monitor.Wait(m_objLockLastReturned, (int)timeout);
                    }
                    catch (System.Threading.ThreadInterruptedException e)
                    {
                    }
                }
            }

            // The deadline is checked again outside the lock, and reaching it gives extended error
            // 1007.
            if (timeout > 0 && (DateTime.Now.Ticks/10000) >= limitTime)
            {
                throw new PosControlException("It could not complete output within the specified period.",
                    Microsoft.PointOfService.ErrorCode.Failure, 1007, null);
            }
        }

        #region Interface

        /// <summary> Notifies the ID of the last completed output.</summary>
        /// <param name="iID"></param>
        public virtual void NotifyID(System.Int32 iID)
        {
            // Stores the reported ID and wakes one thread that is waiting in WaitTransaction.
            lock (m_objLockLastReturned)
            {
                m_iLastReturnedID = iID;
                System.Threading.Monitor.Pulse(m_objLockLastReturned);
            }
        }

        /// <summary>
        /// State responses are ignored by this implementor.
        /// </summary>
        public virtual void NotifyStateResponse(System.Int32 iStateType)
        {}
        #endregion    
    }

}
