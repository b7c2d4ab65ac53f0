/*
 * Sends print jobs to a printer port and, when a journal copy is asked for, queues a copy of the
 * same output for an electronic journal. OutputToPrinter is the printer-service path. It borrows
 * the journal service and transaction queue from whichever instance registered for the same port
 * in a shared static table. It then builds and writes the bytes through OutputToPrinterImp and
 * afterwards builds the journal copy. EJOutputToPrinter is the journal's own path, sending bytes
 * the journal already built. Both paths share the transmit ID counters, station indexes and
 * wait-removal flags under a lock on the instance, and SetEJRelatedInstances must follow Open for
 * the port registration to take place.
 */
namespace com.privato.upos.pntr.io
{
    using Microsoft.PointOfService;
    using System;
    using System.IO;

    using com.privato.pos.comm;
    using com.privato.upos;
    using com.privato.upos.ej;
    using com.privato.upos.ej.io;
    using com.privato.upos.stat;
    using com.privato.upos.pntr.state;
    using com.privato.upos.pntr.prop;
    using com.privato.uposcommon;
    using com.privato.uposcommon.util;

    /// <summary>
    /// OutputToPrinterForGSR_EJ supplies the response command and the print wait used here when
    /// process-ID mode is on; the port, service and transmit counters come from the base class.
    /// </summary>
    public abstract class CommonOutputToPrinterAndEJ : CommonOutputToPrinter, LogDataPrinter
    {
        // ##UPOS_FOR_GSR_ONLY
        protected TransactionDataQueue m_TransactionQueue = null;

        protected AccessToEJService m_EJService = null;

        /// <summary>
        /// Used by CheckError to query each station; filled from the service in OutputToPrinterImp
        /// when still null.
        /// </summary>
        protected BaseConfirmState m_objConfirmState = null;

        /// <summary>
        /// Set by EJOutputToPrinter and cleared at the end of each OutputToPrinter that does not
        /// throw, so the first printer-service output after journal output resets its start
        /// setting.
        /// </summary>
        protected bool m_PrinterLastUsedByEJ = false;  // true:CommandEJPrinter false:OutputToPrintService

        protected bool m_bIsOpen = false;  // true:already open false:not open
        /// <summary>
        /// When true, OutputToPrinterImp appends a response command after the data and waits for
        /// printing to finish, whatever the transmit type; OutputToPrinter sets it on every call,
        /// and EJOutputToPrinter reuses whatever value was set last.
        /// </summary>
        protected bool m_bUseProcessID = false;

        /// <summary>
        /// The journal's instance of each port: the printer service's instance on the same port
        /// queues its journal copies to that journal.
        /// </summary>
        private static System.Collections.Hashtable g_JournalOutputs = new System.Collections.Hashtable();


        public CommonOutputToPrinterAndEJ()
            : base()
        {
        }


        public virtual void SetConfirmState(BaseConfirmState baseConfirmState)
        {
            // The service's confirm state wins whenever a service is attached; the argument is
            // kept only while there is none.
            if (m_Service == null)
                m_objConfirmState = baseConfirmState;
            else
                m_objConfirmState = m_Service.GetConfirmState();
        }


        public virtual void SetEJRelatedInstances(AccessToEJService EJService, TransactionDataQueue dataQueue)
        {
            m_EJService = EJService;
            m_TransactionQueue = dataQueue;
            // Registers this instance as the journal for its port so that OutputToPrinter on other
            // instances sharing the port picks up this journal service and queue; with no port yet
            // nothing is registered, so this must come after Open.
            lock (g_JournalOutputs)
            {
                if (m_objPort != null)
                {
                    g_JournalOutputs[m_objPort] = this;
                }
            }
        }


        /// <summary>
        /// Builds one byte stream (an optional select prefix, the command body and an optional
        /// response request), writes it to the port, waits as the transmit type demands, updates
        /// the station settings, and turns a failed wait into an exception.
        /// </summary>
        protected virtual void OutputToPrinterImp(OutputDataStruct dataStruct, bool fromPrinterService)
        {
            lock (this)
            {
                // The confirm state is fetched lazily here because CheckError below needs it.
                if (m_Service != null && m_objConfirmState == null)
                {
                    m_objConfirmState = m_Service.GetConfirmState();
                }

                if (dataStruct == null)
                {
                    throw m_UPOSExceptionCreator.CreatePosControlException(-1,
                                                        "", null);
                }

                // The printer-service path needs a service to render the command; the journal path
                // sends bytes it already has.
                if (m_objPort == null ||
                    (m_Service == null && fromPrinterService == true))
                {
                    throw m_UPOSExceptionCreator.CreatePosControlException(-1,
                                                        "", null);
                }

                int iTransmitType = dataStruct.GetTransmitType();
                // Transmit type 2 and process-ID mode both wait on a printer response, so both
                // need the response analyzer.
                if (iTransmitType == 2 ||
                    m_bUseProcessID == true)
                {
                    if (m_ResponseAnalyzer == null)
                    {
                        throw m_UPOSExceptionCreator.CreatePosControlException(-1,
                                                            "", null);
                    }
                }

                MemoryStream mem = new MemoryStream();

                // ==========  commandˆÈŠO‚Ì“d•¶ì¬‚ğŠ®—¹‚³‚¹‚Ü‚· ==========
                BasePrinterSetting[] aobjPrinterSetting = dataStruct.GetEndSetting();

                try
                {
                    m_aiStationIndex = dataStruct.GetStationIndex();

                    // For a non-zero flow type the stations are checked before sending; a wrapped
                    // PrinterStateException with error code 2004 is tolerated and the output goes
                    // ahead, while any other error stops it.
                    if (dataStruct.GetFlowType() != 0)
                    {
                        try
                        {
                            CheckError(m_aiStationIndex, false);
                        }
                        catch (PosControlException ex)
                        {
                            PrinterStateException psex = ex.InnerException as PrinterStateException;
                            if (psex == null || psex.GetErrorCode() != 2004)
                            {
                                throw ex;
                            }
                        }
                    }

                    // One wait-removal flag per end setting, read by CheckError to let error 1023
                    // pass at that position; with no end settings a single false flag is kept.
                    if (aobjPrinterSetting == null)
                    {
                        m_abBecomeWaitRemoval = new bool[1];
                    }
                    else
                    {
                        m_abBecomeWaitRemoval = new bool[aobjPrinterSetting.Length];
                        for (int i = 0; i < aobjPrinterSetting.Length; i++)
                        {
                            m_abBecomeWaitRemoval[i] = aobjPrinterSetting[i].GetBecomeWaitRemoval();
                        }
                    }

                    // The select prefix goes first, ahead of the command body.
                    if (dataStruct.GetAppendDeviceSelect() == true)
                    {
                        byte[] commandSelect = {0x1b, 0x3d, 0x01};
                        mem.Write(commandSelect, 0, commandSelect.Length);
                    }

                    byte[] command;
                    // The printer-service path renders the command from the data, and the journal
                    // path sends its first prepared byte array as it is.
                    if (fromPrinterService == true)
                    {
                        command = CreateOutputData(dataStruct);
                    }
                    else
                    {
                        byte[][] outputData = dataStruct.GetOutputData();
                        command = outputData[0];
                    }
                    mem.Write(command, 0, command.Length);

                    // The new ID is one past the last successfully written ID, e.g. last 7 gives
                    // 8; m_iLastTransmitID moves only after WritePort succeeds.
                    m_iTransmitID = m_iLastTransmitID + 1;
                    dataStruct.SetTransmitID(m_iTransmitID);
                    if (iTransmitType == 2 ||
                        m_bUseProcessID == true)
                    {
                        // Appended after the data; WaitEndOfPrint below waits for this ID to be
                        // reported printed.
                        byte[] responseCommand = GetResponseCommand(m_iTransmitID);
                        mem.Write(responseCommand, 0, responseCommand.Length);
                    }
                }
                catch (PosControlException ex)
                {
                    throw ex;
                }
                catch (System.Exception ex)
                {
                    throw m_UPOSExceptionCreator.CreatePosControlException(-1,
                                                        "", ex);
                }
                // ==========  ‚±‚±‚Ü‚Å ==========


                // ==========  queue‰ò‚Ü‚Å‚Ì“d•¶‚ğ‘—M‚µ‚Ü‚· ==========
                long lTimeout = dataStruct.GetTimeoutTime();


                try
                {
                    // A negative port timeout is passed to WritePort as -1, and the bytes actually
                    // sent, prefix and response command included, then replace the data's output,
                    // which OutputToPrinter later works from.
                    if (dataStruct.GetPortTimeout() < 0)
                    {
                        m_objPort.WritePort(mem.ToArray(), (int)(mem.Length),
                                            dataStruct.GetMaxOutputSize(), m_iTransmitID,
                                            dataStruct.GetFlowType(), -1, this);
                        byte[][] outData = new byte[1][];
                        outData[0] = mem.ToArray();
                        dataStruct.SetOutputData(outData);
                    }
                    else
                    {
                        m_objPort.WritePort(mem.ToArray(), (int)(mem.Length),
                                            dataStruct.GetMaxOutputSize(), m_iTransmitID,
                                            dataStruct.GetFlowType(), dataStruct.GetPortTimeout(), this);
                    }
                }
                catch (CommControlException ex)
                {
                    // Rolls back the ID so the next attempt reuses it, e.g. 8 back to 7, then lets
                    // CheckError raise a station error first; only when it raises none is the
                    // communication error converted.
                    m_iTransmitID--;

                    CheckError(m_aiStationIndex, false);

                    throw m_UPOSExceptionCreator.CreatePosControlException(ex);
                }

                m_iLastTransmitID = m_iTransmitID;
                bool bRet = true;


                // Type 1 waits for transmission only and type 2 for transmission then printing;
                // other types do not wait. In process-ID mode the print wait runs even after a
                // failed transmit wait, and its result replaces bRet.
                if (iTransmitType == 1 ||
                    iTransmitType == 2)
                {
                    bRet = WaitEndOfTransmit(lTimeout);
                }

                if ((bRet == true && iTransmitType == 2) ||
                    m_bUseProcessID == true)
                {
                    bRet = WaitEndOfPrint(m_iTransmitID, lTimeout);
                }

                // The wait-removal flags apply only while this output is in flight.
                for (int i = 0; i < m_abBecomeWaitRemoval.Length; i++)
                {
                    m_abBecomeWaitRemoval[i] = false;
                }

                // On success each setting's transmit image size is cleared. On failure the station
                // is set to -1, except that when the printer cannot clear its buffer and the
                // setting is buffered, it is set to -1 only if CheckError reports no hardware or
                // one of the listed extended codes.
                if (aobjPrinterSetting != null)
                {
                    for (int i = 0; i < aobjPrinterSetting.Length; i++)
                    {
                        if (bRet == true)
                        {
                            aobjPrinterSetting[i].ClearTransmitImageSize();
                        }
                        else
                        {
                            if (m_bSupportedClearBuffer == false && aobjPrinterSetting[i].GetBuffer())
                            {
                                try
                                {
                                    CheckError(m_aiStationIndex);
                                }
                                catch (PosControlException ex)
                                {
                                    int errorCode = (int)ex.ErrorCode;
                                    int errorCodeExtended = ex.ErrorCodeExtended;
                                    if ((errorCode == (int)ErrorCode.NoHardware) ||
                                        (errorCodeExtended == 5008) ||
                                        (errorCodeExtended == 5003) ||
                                        (errorCodeExtended == 5005) ||
                                        (errorCodeExtended == 5002) ||
                                        (errorCodeExtended == 5010) ||
                                        (errorCodeExtended == 5001) ||
                                        (errorCodeExtended == 204))
                                    {
                                        aobjPrinterSetting[i].SetStation(-1);
                                    }
                                }
                            }
                            else
                            {
                                aobjPrinterSetting[i].SetStation(-1);
                            }

                        }
                    }
                    // Setting i is pushed back with station index i, so the station index array
                    // must be at least as long as the settings array.
                    for (int i = 0; i < aobjPrinterSetting.Length; i++)
                    {
                        m_Service.UpdateDeviceSetting(m_aiStationIndex[i], aobjPrinterSetting[i]);
                    }
                }
                else if (m_bAppendedLF == true)
                {
                    m_Service.GetPrinterSetting().SetBuffer(false);
                }


                // CheckError runs first so that a station error takes precedence. m_aiStationIndex
                // is cleared on both branches, which makes later CheckError calls return at once.
                if (bRet == false)
                {                   
                    try
                    {
                        CheckError(m_aiStationIndex);
                    }
                    catch (PosControlException ex)
                    {
                        m_aiStationIndex = null;
                        throw ex;
                    }

                    m_aiStationIndex = null;

                    // NotifyStateResponse stores the transmit ID current at the time as the
                    // power-on ID, so a match means power came back during this output rather than
                    // a plain timeout.
                    if (m_iLastPowerONID == m_iTransmitID)
                    {
                        throw m_UPOSExceptionCreator.CreatePosControlException((int)ErrorCode.Failure, 5009,
                            "The printer power was restored.", null);
                    }
                    else
                    {
                        throw m_UPOSExceptionCreator.CreatePosControlException((int)ErrorCode.Failure, 1007,
                            "It could not complete output within the specified period.", null);
                    }
                }
                // ==========  ‚±‚±‚Ü‚Å ==========
            }
        }  // OutputToPrinterImp()


        public override void OutputToPrinter(OutputDataStruct dataStruct)  // class OutputToPrinter.OutputToPrinter()
        {   // ##UPOS_FOR_GSR_ONLY
            // Takes the journal service and queue from the instance registered for this port, or
            // clears them when none is registered; the registered instance keeps its own.
            lock (g_JournalOutputs)
            {
                CommonOutputToPrinterAndEJ objJournal = (m_objPort == null) ? null : (CommonOutputToPrinterAndEJ)g_JournalOutputs[m_objPort];
                if (objJournal != this)
                {
                    m_EJService = (objJournal == null) ? null : objJournal.m_EJService;
                    m_TransactionQueue = (objJournal == null) ? null : objJournal.m_TransactionQueue;
                }
            }
            // After journal output, the first start setting is reset through
            // UpdateProperties(null) and station 0 before this output is built.
            if (m_PrinterLastUsedByEJ == true)
            {
                BasePrinterSetting[] objStartSetting = dataStruct.GetStartSetting();
                if (objStartSetting != null && objStartSetting[0] != null)
                {
                    objStartSetting[0].UpdateProperties(null);
                    objStartSetting[0].SetStation(0);
                }
            }

            // With a live journal copy requested, the code waits for printing to finish, so a
            // failed print throws from OutputToPrinterImp before anything is queued.
            if (dataStruct.GetWriteToEJ() == true &&
                m_EJService != null && m_TransactionQueue != null &&
                m_bIgnoreWaitPrint == false)
            {
                m_bUseProcessID = true;
            }
            else
            {
                m_bUseProcessID = false;
            }

            OutputToPrinterImp(dataStruct, true);


            // A suspended journal service gets no copy, although the printer output has already
            // gone out.
            if (dataStruct.GetWriteToEJ() == true &&
                m_EJService != null && m_TransactionQueue != null &&
                !m_EJService.Suspended)
            {
                // ==========  ó‚¯‚ÄŒÄ‚Ño‚µ‚½‚æ‚¤‚ÈƒR[ƒh‚É•ÏŠ·‚µ‚Ü‚· ==========
                ByteArray output2eject = new ByteArray();

                byte[] bCommandSelect = {0x1b, 0x3d, 0x01};
                output2eject.Append(bCommandSelect);


                // At transaction start, a clone of the printer setting, with station -1 treated as
                // 0, is compared against null, and any difference is added as setting commands
                // ahead of the data.
                if (m_EJService.GetEJProperties().GetStateStruct().GetIsTransactionStart() == true)
                {
                    BasePrinterSetting setting = (BasePrinterSetting)(m_Service.GetPrinterSetting().Clone());
                    if (setting.GetStation() == -1)
                    {
                        setting.SetStation(0);
                    }
                    long compareProp = setting.CompareProperties(null);
                    if (compareProp != 0)
                    {
                        output2eject.Append(m_Service.GetCommandCreator(0).GetAppendedCommand(compareProp, setting));
                    }
                }

                // Works on the output data as OutputToPrinterImp left it: cutter commands are
                // zeroed in that same array, and the data is then rendered again through
                // CreateOutputData.
                byte[][] outputdata = dataStruct.GetOutputData();
                byte[][] outputdataNew = new byte[1][];
                outputdataNew[0] = ReplaceCutterCommand(outputdata[0]);
                dataStruct.SetOutputData(outputdataNew);
                byte[] command = CreateOutputData(dataStruct);
                output2eject.Append(command);


                // The queue entry gets its own statistics object: a clone of the data's object, or
                // a new one built with 0.
                StatisticsPrintStruct statStruct = dataStruct.GetStatisticsPrintStruct();
                if (statStruct != null)
                {
                    statStruct = (StatisticsPrintStruct)(statStruct.Clone());
                }
                else
                {
                    statStruct = new StatisticsPrintStruct(0);
                }

                // FindDummyDataSize scans the same cutter-cleaned bytes.
                OutputToEJStruct writeData = new OutputToEJStruct(statStruct,
                                                        output2eject.GetBytes(), FindDummyDataSize(outputdataNew[0]));

                // Offered while holding the queue's own sync root.
                lock (m_TransactionQueue.GetSyncRoot())
                {
                    m_TransactionQueue.Offer(writeData);
                }
                // ==========   ==========
            }

            // Reached only when nothing above threw, so a failed output leaves the journal flag as
            // it was.
            m_PrinterLastUsedByEJ = false;
        }  // OutputToPrinter()

        /// <summary>
        /// Returns the largest two-byte length that follows any occurrence of the three-byte
        /// header, read low byte first, or 0 when there is none.
        /// </summary>
        protected int FindDummyDataSize(byte[] baseCommand)
        {
            byte[] dummyHeader = {0x1d, 0x28, 0x4c}; // 0x1d 0x28 0x4c

            int maxDataSize = 0;
            int baseCommandLength = baseCommand.Length;
            int dummyHeaderLength = dummyHeader.Length;
            bool hasPattern = true;

            // The bound keeps both length bytes, at i+3 and i+4, inside the array.
            for (int i = 0; i + dummyHeaderLength + 1 < baseCommandLength; i++)
            {
                for (int k = 0; k < dummyHeaderLength; k++)
                {
                    if (baseCommand[i + k] != dummyHeader[k])
                    {
                        hasPattern = false;
                        break;
                    }
                }

                if (hasPattern == true)
                {
                    int low = baseCommand[i + dummyHeaderLength];         // 0x05
                    int hi = baseCommand[i + dummyHeaderLength + 1];      // 0x00
                    // Example: the bytes 0x05, 0x00 after the header give 5 + 0 * 256 = 5.
                    int dataSize = low + hi * 256;

                    if (maxDataSize < dataSize)
                    {
                        maxDataSize = dataSize;
                    }

                    // Jumps ahead by dataSize + 1 before the loop's own increment: with the header
                    // at 0 and a size of 5, i becomes 6 and the next check starts at 7. The scan
                    // stops early once i plus the largest size passes the last index.
                    i = i + (dataSize - 1) + 2;

                    if ((i + maxDataSize) > (baseCommandLength - 1))
                    {
                        return maxDataSize;
                    }

                }
                else
                {
                    hasPattern = true;
                }
            }

            return maxDataSize;
        }


        protected byte[] ReplaceCutterCommand(byte[] baseCommand)
        {
            // The cutter command from command creator 0 is the pattern to zero out. A nine-byte
            // pattern is matched with index 5 ignored. A pattern of any other length is matched
            // twice, with byte 4 set first to 0x69 and then to 0x6d, and both passes zero matches
            // in the same array that is returned.
            byte[] searchCommand = m_Service.GetCommandCreator(0).GetCommandCutter(0x64);
            byte[] result;
            if (searchCommand.Length == 9)
            {
                int iDummyCount = 5;  // 1b 69 ddd ccc
                result = ReplaceCommand(baseCommand, searchCommand, iDummyCount);
            }
            else
            {
                searchCommand[4] = 0x69;  // 'i' :SP542
                result = ReplaceCommand(baseCommand, searchCommand, -1);
                searchCommand[4] = 0x6d;  // 'm' :other printer
                result = ReplaceCommand(baseCommand, searchCommand, -1);
            }
            return result;

        }  // ReplaceCutterCommand()


        /// <summary>
        /// Zeroes every non-overlapping match of replaceCommand in OriginalCommand, in place.
        /// Position iBlindByte is not compared, and -1 means compare every byte. The loop runs through
        /// length1 - length2, so a match ending on the very last byte is also replaced.
        /// </summary>
        protected byte[] ReplaceCommand(byte[] OriginalCommand, byte[] replaceCommand, int iBlindByte)
        {
            int length1 = OriginalCommand.Length;
            int length2 = replaceCommand.Length;

            int i = 0;

            bool bRet = true;

            // A pattern longer than the command never enters the loop, and the array comes back
            // unchanged.
            while (i <= (length1 - length2))
            {
                for (int j = i; j < (i + length2); j++)
                {
                    int iTemp = j - i;
                    if (iTemp == iBlindByte)
                    {
                        continue;
                    }
                    else
                    {
                        if (replaceCommand[j - i] != OriginalCommand[j])
                        {
                            bRet = false;
                            break;
                        }
                    }
                }

                // After a match the scan jumps past it; e.g. pattern AA in AAA zeroes bytes 0 and
                // 1 and leaves byte 2.
                if (bRet == false)
                {
                    i++;
                }

                if (bRet == true)
                {
                    for (int j = i; j < (i + length2); j++)
                    {
                        OriginalCommand[j] = 0x00;    // null
                    }
                    i = i + length2;
                }
                bRet = true;
            }
            return OriginalCommand;

        }  // ReplaceCommand()


        public override void Open(BasePortControl port, BaseAccessToService service)
        {   // ##UPOS_FOR_GSR_ONLY
            // A repeat Open skips base.Open, keeping the first port, and only attaches a service
            // when none is set yet.
            if (m_bIsOpen)
            {
                if (m_Service == null && service != null)
                {
                    m_Service = service;
                }
                return;
            }

            base.Open(port, service);

            m_bIsOpen = true;
        }  // Open()


        public override void DeleteService()
        {   // ##UPOS_FOR_GSR_ONLY
            // Only the service is dropped and the port stays open; printer-service output then
            // throws in OutputToPrinterImp until Open supplies a new service.
            m_Service = null;
        }


        public override void Close()
        {   // ##UPOS_FOR_GSR_ONLY
            // Unregisters only if this instance is the port's registered journal, so another
            // instance's entry is left alone.
            lock (g_JournalOutputs)
            {
                if (m_objPort != null && g_JournalOutputs[m_objPort] == this)
                {
                    g_JournalOutputs.Remove(m_objPort);
                }
            }
            base.Close();

            m_bIsOpen = false;

            // Cleared so that the next Open and SetEJRelatedInstances start fresh; the confirm
            // state is fetched again from the service on the next output.
            m_objConfirmState = null;
            m_TransactionQueue = null;
            m_EJService = null;
        }


        public void EJOutputToPrinter(OutputDataStruct datastruct)
        {
            // The journal path sends prepared bytes without the service check and keeps the
            // m_bUseProcessID value the last OutputToPrinter left. Statistics go to m_EJService,
            // which must already be set whenever the data carries them.
            OutputToPrinterImp(datastruct, false);

            if (datastruct.GetStatisticsPrintStruct() != null)
            {
                m_EJService.SetStatisticsPrintData(datastruct.GetStatisticsPrintStruct());
            }

            // Makes the next OutputToPrinter reset its first start setting.
            if (m_PrinterLastUsedByEJ == false)
            {
                m_PrinterLastUsedByEJ = true;
            }
        }


        protected override void CheckError(int[] aiStationIndex, bool bAfterQueue)
        {
            // Checks the field, not the parameter, so clearing m_aiStationIndex turns off every
            // check here.
            if (m_aiStationIndex == null)
            {
                return;
            }

            for (int i = 0; i < aiStationIndex.Length; i++)
            {
                try
                {
                    // Index -1 asks only whether the printer is offline; every other index checks
                    // that station's condition.
                    if (aiStationIndex[i] == -1)
                    {
                        m_objConfirmState.ConfirmOffline();
                    }
                    else
                    {
                        m_objConfirmState.ConfirmCondition(aiStationIndex[i]);
                    }
                }
                catch (IllegalParameterException)
                {
                    // A station that raises IllegalParameterException is skipped.
                    continue;
                }
                catch (PrinterStateException ex)
                {
                    // Error code 1 is tolerated on any station except the last, e.g. for stations
                    // [0, 1] it is skipped on 0 and thrown on 1. Code 1023 is ignored where that
                    // position's wait-removal flag is set, and anything else becomes a
                    // PosControlException marked with bAfterQueue.
                    if (i < aiStationIndex.Length - 1 &&
                        ex.GetErrorCode() == 1)
                    {
                        continue;
                    }

                    if (ex.GetErrorCode() == 1023 &&
                        m_abBecomeWaitRemoval != null && m_abBecomeWaitRemoval[i] == true)
                    {
                        continue;
                    }
                    throw m_UPOSExceptionCreator.CreatePosControlException(ex, bAfterQueue);
                }
            }
        }  // CheckError()
    }
}
