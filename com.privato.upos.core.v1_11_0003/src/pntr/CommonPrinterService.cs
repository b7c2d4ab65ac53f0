/*
 * Claims, initializes and tears down a printer device for a point-of-service printer service built
 * on the POS for .NET shim. ClaimDevice builds the state, response-analyzer and initialization
 * objects (CreateResponseInstance), runs printer initialization and, when GetUposVersion returns
 * "true", also starts the output object, queue and async thread plus the image, bar code and
 * statistics setup. ReleaseDevice undoes this in a fixed order, and the Delete* helpers drop the
 * references those steps filled in. Reflection-based CreateInstance builds the output,
 * async-thread and page-mode classes named in configuration, and every failure is turned into a
 * PosControlException.
 */
using System;
using System.IO;


using System.Reflection;
using System.Threading;
using System.Runtime.Remoting;
using System.Windows.Forms;
using Opos.PointOfService.BasicShimServiceObjects;
using Microsoft.PointOfService;
using System.Diagnostics.CodeAnalysis;

using com.privato.pos.comm;

using com.privato.upos.pntr.nv;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;

using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
namespace com.privato.upos.pntr {
    public abstract partial class CommonPrinterService:PosPrinterShimBasic, BaseAccessToService, CheckHealthCallback, BaseConfigProperties, com.privato.upos.firm.BaseNotifyFirmProcess, com.privato.upos.firm.BaseFirmEventListener, Service.com.privato.upos.BaseGetConfirmState {
        
        
        /// <summary>
        /// Maps each integer to the Rotation member with the same numeric value, keeping positions.
        /// An integer that matches none of the four cases leaves its slot at the enum's default
        /// value (zero) rather than throwing.
        /// </summary>
        protected virtual Rotation[] ConvertArrayToRotationList(int[] aiRotationList) {
            Rotation[] erRotation = new Rotation[aiRotationList.Length];
            for (int i = 0; i < aiRotationList.Length; i++) {
                switch (aiRotationList[i]) {
                    case (int)Rotation.Normal  : erRotation[i] = Rotation.Normal; break;
                    case (int)Rotation.Right  : erRotation[i] = Rotation.Right; break;
                    case (int)Rotation.Left  : erRotation[i] = Rotation.Left; break;
                    case (int)Rotation.Inverted  : erRotation[i] = Rotation.Inverted; break;
                }
            }
            return erRotation;
        }

        
        /// <summary>
        /// Builds an object from a class name and optional assembly name. The caller casts the
        /// result to the base type it expects, so a class that does not derive from that type fails
        /// at the caller's cast.
        /// </summary>
        protected virtual object CreateInstance(string strClassName, string strAssemName) {
            object objPageMode = null;
            // With no assembly name, Type.GetType only searches the calling assembly and the core
            // library unless the name is assembly-qualified. The object is then built by
            // reflection through the constructor found from the first constructor's parameter
            // types, called with an empty argument list.
            if (strAssemName == null || strAssemName.Equals("")) {
                Type objType = Type.GetType(strClassName);
                ConstructorInfo[] constructors = objType.GetConstructors();
                ParameterInfo[] paramInfos = constructors[0].GetParameters();
                Type[] types = new Type[paramInfos.Length];
                for (int i = 0; i < paramInfos.Length; i++) {
                    types[i] = paramInfos[i].ParameterType;
                }
                objPageMode = objType.GetConstructor(types).Invoke(new object[0]);
            } else {
                ObjectHandle objPageModeHandle = null;
                objPageModeHandle = Activator.CreateInstance(strAssemName, strClassName);
                object objUnWrapPageMode = objPageModeHandle.Unwrap();
                objPageMode = objUnWrapPageMode;
            }
            return objPageMode;
        }
        
        
        /// <summary>
        /// The order matters: output objects are stopped before the response objects they were
        /// opened with are deleted, and DeleteInitInformation must run while m_objPrinterInit still
        /// exists, because DeleteResponseInstance sets it to null.
        /// </summary>
        protected virtual void ReleaseDevice() {
            //ReleaseErrorCommand
            ReleaseRecoverError();
            //SuspendFirmProcess
            m_objServiceHelper.SuspendRecoverFromFirmwareProcess();
            //StatisticsNull
            DeleteStatistics();
            //InstanceNull
            DeleteOutputInstance();
            DeleteInitInformation();
            DeleteResponseInstance();
            
            // Buffered data is dropped only after the output thread has been stopped, so no new
            // data is written once it is cleared.
            ClearBufferingData();
            
            // m_bInitialized is reset only when GetUposVersion returns "false"; under "true" it
            // keeps its value across a release.
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
            if (strUposVersion == "false") {
                m_bInitialized = false;
            }

        }
        
        
        /// <summary>
        /// Clears a pending error before release. Only the error states 5002 and 5003 trigger
        /// RecoverError, and a PosControlException from it is swallowed so the release always
        /// continues.
        /// </summary>
        protected virtual void ReleaseRecoverError() {
            if (m_objConfirmState != null) {
                int iResult = m_objConfirmState.GetPrinterPropStruct().GetErrorState();
                if ((iResult == 5002) || (iResult == 5003)) {
                    try {
                        RecoverError();
                    } catch (PosControlException) {
                    }
                }
            }
        }
        
        
        /// <summary>
        /// On a USB serial-compatible port the mode flag is set before opening, so it is in effect
        /// when the port opens. A CommControlException counts as a claim error and is rethrown as a
        /// PosControlException.
        /// </summary>
        protected virtual void OpenPort() {
            try {
                if (m_objPort is PortControl_USBSerialCompatible) {
                    ((PortControl_USBSerialCompatible)m_objPort).SetUSBSerialMode(m_bUSBSerialCompatible);
                }
                m_objPort.OpenPort();
            } catch (CommControlException e) {
                m_iClaimErrorCount++;
                throw m_objUPOSExceptionCreator.CreatePosControlException(e);
            }
        }
        
        
        /// <summary>
        /// Each step has its own try, so a failed close still goes on to drop this service's port
        /// reservation. Both failures are ignored.
        /// </summary>
        protected virtual void ClosePort() {
            try {
                m_objPort.ClosePort();
            } catch (CommControlException) {
            }
            try {
                m_objPort.DeletePortReserveObject(this);
            } catch (CommControlException) {
            }
        }
        
        
        
        /// <summary>
        /// The response objects must exist first, because InitializePrinter uses m_objPrinterInit
        /// and m_objResponseAnalyzer. The output thread is only created under "true", and
        /// CreateOutputInstance relies on the analyzer and init object made here.
        /// </summary>
        protected virtual void InitializeDevice() {
            CreateResponseInstance();
            InitializePrinter();
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
            if (strUposVersion == "true") {
                CreateOutputInstance();
            }
        }
        
        
        
        /// <summary>
        /// Creates, in this order, the state object, the response analyzer linked to it, and the
        /// initialization object. A factory that returns null fails with ErrorCode.NoService, and
        /// an IllegalParameterException becomes a PosControlException with code -1.
        /// </summary>
        protected virtual void CreateResponseInstance() {
            try {
                m_objConfirmState = (BasePrinterState)PrinterStateFactory.CreateInstance(m_objEntry, m_strPhysicalDeviceName);
                if (m_objConfirmState == null) {
                    throw new PosControlException("Could not create an instance.",ErrorCode.NoService,  0);
                }
                
                m_objConfirmState.SetUsbSerialMode(m_bUSBSerialCompatible);
                
                m_objResponseAnalyzer = ResponseAnalyzerFactory.CreateInstance(m_objPort, m_strXmlResAnalyzeClass, m_strXmlResAnalyzeClassAssem);
                if (m_objResponseAnalyzer == null) {
                    throw new PosControlException("Could not create an instance.",ErrorCode.NoService,  0);
                }
                
                // The analyzer reports printer responses to the state object, so state tracking
                // depends on this link.
                m_objResponseAnalyzer.SetStateAnalyze((BaseStateAnalyzer)m_objConfirmState);
                
                if (m_objPort is PortControl_USBSerialCompatible) {
                    ((PortControl_USBSerialCompatible)m_objPort).EndorseFontMode = m_bEndorseFont;
                }
                
                m_objPrinterInit = com.privato.upos.pntr.init.PrinterInitializeFactory.CreateInstance(m_objPort, m_strXmlInitClass, m_strXmlInitClassAssem);
                if (m_objPrinterInit == null) {
                    throw new PosControlException("Could not create an instance.",ErrorCode.NoService,  0);
                }
                // Gives the state object a first copy of the capabilities the init object reports;
                // InitializePrinter refreshes it after the device has been initialized.
                PrinterStateCapStruct objPrinterCapStruct = m_objPrinterInit.GetPrinterStateCapStruct();
                m_objConfirmState.SetPrinterCapStruct(objPrinterCapStruct);
            } catch (IllegalParameterException ex) {
                throw new PosControlException(ex.GetMessage(), unchecked((ErrorCode)(-1)), (Exception)ex);
            }
        }
        
        
        
        /// <summary>
        /// Each object is deleted only if present, so repeated calls are harmless. Listeners are
        /// removed with new delegates: delegates built from the same target and method compare
        /// equal, so they match the ones added in InitializePrinter.
        /// </summary>
        protected virtual void DeleteResponseInstance() {
            if (m_objPrinterInit != null) {
                m_objPrinterInit.RemovePrinterInitializeListener(new com.privato.upos.pntr.init.NotifyInitComplete(this.NotifyInitComplete));
                PrinterInitializeFactory.DeleteInstance(m_objPort);
                m_objPrinterInit = null;
            }
            if (m_objResponseAnalyzer != null) {
                string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
                if (strUposVersion == "true") {
                    m_objResponseAnalyzer.RemovePrinterResponseListener(new NotifyPrinterResponse(this.NotifyPrinterResponse));
                }
                ResponseAnalyzerFactory.DeleteInstance(m_objPort);
                m_objResponseAnalyzer = null;
            }
            if (m_objConfirmState != null) {
                PrinterStateFactory.DeleteInstance(m_objConfirmState);
                m_objConfirmState = null;
                // The current slip index goes back to 1 together with the state object, so a later
                // claim starts from 1.
                m_iCurrentSlipIndex = 1;
            }
        }
        
        
        
        /// <summary>
        /// Sends the init settings and, under "true", runs device initialization and takes the
        /// offline-command flag from the reported capabilities. Listeners are only registered if
        /// these steps succeed.
        /// </summary>
        protected virtual void InitializePrinter() {
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
            try {
                SetInitInformation();
                if (strUposVersion == "true") {
                    m_objPrinterInit.InitializeDevice();
                    
                    PrinterStateCapStruct tCapStruct = m_objPrinterInit.GetPrinterStateCapStruct();
                    m_bOfflineCommandExecute = tCapStruct.GetOfflineCommandExecuteFunction();
                    
                    m_objServiceHelper.SetOfflineCommandExecute(m_bOfflineCommandExecute);
                }
                m_objResponseAnalyzer.AddPrinterResponseListener(new NotifyPrinterResponse(this.NotifyPrinterResponse), true);
                m_objPrinterInit.AddPrinterInitializeListener(new com.privato.upos.pntr.init.NotifyInitComplete(this.NotifyInitComplete));
            } catch (PosControlException pe) {
                // On failure the original exception pe is rethrown by default, but first the
                // printer state is checked so that a more specific state error can replace it.
                m_iClaimErrorCount++;
                
                // ConfirmCondition(-1) queries the current condition. Error codes -2 and 2004 are
                // ignored, and 201 keeps pe only when offline command execution is enabled; any
                // other code replaces pe with a converted state exception.
                try {
                    ((com.privato.upos.pntr.state.BaseConfirmState)m_objConfirmState).ConfirmCondition(-1);
                } catch (IllegalParameterException iex) {
                    throw new PosControlException(iex.GetMessage(), unchecked((ErrorCode)(-1)), (Exception)iex);
                } catch (PrinterStateException pex) {
                    if (pex.GetErrorCode() != -2 && pex.GetErrorCode() != 2004) {
                        if (m_bOfflineCommandExecute && pex.GetErrorCode() == 201) {
                            throw pe;
                        }
                        throw m_objUPOSExceptionCreator.CreatePosControlException(pex, false);
                    }
                }
                
                // int.MinValue from GetLastASB skips the detail check. Otherwise the last ASB and
                // ink ASB values are analyzed, and a resulting state error is handled the same way
                // as above.
                int iLastASB = m_objPrinterInit.GetLastASB();
                int iLastInkASB = m_objPrinterInit.GetLastInkASB();
                if (iLastASB != int.MinValue) {
                    try {
                        m_objConfirmState.CheckDetailsOfASB(iLastASB, iLastInkASB);
                    } catch (PrinterStateException pex) {
                        if (m_bOfflineCommandExecute && pex.GetErrorCode() == 201) {
                            throw pe;
                        }
                        throw m_objUPOSExceptionCreator.CreatePosControlException(pex, false);
                    }
                }

                throw pe;
            }

            // Reached only after successful initialization; replaces the capability copy set in
            // CreateResponseInstance with what the init object reports now.
            try {
                if (strUposVersion == "true") {
                    PrinterStateCapStruct objPrinterCapStruct = m_objPrinterInit.GetPrinterStateCapStruct();
                    m_objConfirmState.SetPrinterCapStruct(objPrinterCapStruct);
                }
            } catch (IllegalParameterException e) {
                throw new PosControlException(e.GetMessage(), unchecked((ErrorCode)(-1)), (Exception)e);
            }
        }
        

        
        /// <summary>
        /// Passes timeouts, statistics support, NV image settings and device settings to the init
        /// object, then builds one byte stream of commands to send during initialization.
        /// </summary>
        protected virtual void SetInitInformation() {
            m_objPrinterInit.SetInitializeTimeout(m_iXmlInitializeResponseTimeout);
            m_objPrinterInit.SetInitializeThreadTime(m_iXmlInitThreadTime);
            m_objPrinterInit.CheckDetailInformation(m_bXmlSupportStats);
            if (m_bXmlUsedNVRAM) {
                m_objPrinterInit.SetNVImageSetting(m_strLogicalName, m_iXmlNVRAMLevel);
            }
            m_objPrinterInit.SetDeviceSetting(7, m_iXmlMemorySwitch);
            m_objPrinterInit.SetDeviceSetting(13, m_iXmlOutputBufferSize);
            
            // The stream holds the optional initialize command, then the download image data,
            // then, if GetCapPresent(1), the reverse-eject command from command setter 1. An
            // IOException is swallowed, and whatever was written before it is still sent.
            MemoryStream baseOutputData = new MemoryStream();
            try {
                byte[] baseCommand;
                if (m_abyInitializeCommand != null) {
                    baseCommand = m_abyInitializeCommand;
                    baseOutputData.Write(baseCommand, 0, baseCommand.Length);
                }
                
                byte[] download = GetDownloadImageData();
                baseOutputData.Write(download, 0, download.Length);
                
                if (GetCapPresent(1)) {
                    byte[] baseCommand2 = m_aobjCommandSetter[1].GetCommandSlipReverseEject(m_bXmlSlpReverseEject);
                    byte[] slipReverseEject = baseCommand2;
                    baseOutputData.Write(slipReverseEject, 0, slipReverseEject.Length);
                }
            } catch (IOException) {
            }
            m_objPrinterInit.SetPrinterSetting(baseOutputData.ToArray());
            // When a device setting object exists its transmit image size is used once and then
            // cleared. Without one, 128 is passed with the flag set to true.
            if (m_objDeviceSetting != null) {
                m_objPrinterInit.SetNullDataSize(m_objDeviceSetting.GetTransmitImageSize(), false);
                m_objDeviceSetting.ClearTransmitImageSize();
            } else {
                m_objPrinterInit.SetNullDataSize(128, true);
            }
        }
        

        
        /// <summary>
        /// Resets the init object: empty NV image name, an empty setting byte array, and -1 for
        /// device settings 6, 1, 2 and 3. It does nothing once m_objPrinterInit is null.
        /// </summary>
        protected virtual void DeleteInitInformation() {
            if (m_objPrinterInit != null) {
                m_objPrinterInit.SetNVImageSetting("", 0);
                m_objPrinterInit.SetPrinterSetting(new byte[0]);
                int iCancel = -1;
                m_objPrinterInit.SetDeviceSetting(6, iCancel);
                m_objPrinterInit.SetDeviceSetting(1, iCancel);
                m_objPrinterInit.SetDeviceSetting(2, iCancel);
                m_objPrinterInit.SetDeviceSetting(3, iCancel);
            }
        }
        

        
        /// <summary>
        /// Guarded by m_objAsyncThread, so a second call while a thread exists creates nothing.
        /// Every exception, including the null checks thrown here, is wrapped into a
        /// PosControlException with code -1 that keeps the message.
        /// </summary>
        protected virtual void CreateOutputInstance() {
            try {
                if (m_objAsyncThread == null) {
                    m_objOutputToPrinter = (BaseOutputToPrinter)CreateInstance(m_strXmlOutputClass, m_strXmlOutputClassAssem);
                    if (m_objOutputToPrinter == null) {
                        throw new PosControlException("Could not create an instance.", unchecked((ErrorCode)(-1)));
                    }
                    
                    // Buffer clearing is enabled only if bit value 16384 is set in the init
                    // object's other-function flags.
                    m_objOutputToPrinter.SetSupportedBufferClear((m_objPrinterInit.GetOtherFunction() & 16384) == 16384);
                    m_objOutputToPrinter.Open(m_objPort, (BaseAccessToService)this, m_objResponseAnalyzer);
                    m_objOutputToPrinter.SetCreateExceptionClass(m_objUPOSExceptionCreator);
                    
                    // The queue limits how much data is processed at once, using
                    // m_iXmlAsyncProcessingSize, and is shared with the async thread below.
                    m_objDataQueue = new AsyncDataQueue();
                    if (m_objDataQueue == null) {
                        throw new PosControlException("Could not create an instance.", unchecked((ErrorCode)(-1)));
                    }
                    m_objDataQueue.SetMaxProcessingSize(m_iXmlAsyncProcessingSize);
                    
                    m_objAsyncThread = (AsyncThread)CreateInstance(m_strXmlAsyncThreadClass, m_strXmlAsyncThreadClassAssem);
                    if (m_objAsyncThread == null) {
                        throw new PosControlException("Could not create an instance.", unchecked((ErrorCode)(-1)));
                    }
                    m_objAsyncThread.SetInstance(m_objOutputToPrinter, this, null, m_objDataQueue);
                    // The thread is started and then suspended at once, so it exists but processes
                    // nothing until it is resumed elsewhere.
                    m_objAsyncThread.Start();
                    m_objAsyncThread.SuspendThread();
                }
            } catch (Exception ex) {
                throw new PosControlException(ex.Message, unchecked((ErrorCode)(-1)), ex);
            }
        }
        

        
        /// <summary>
        /// The queue is emptied first so the thread gets no further work. The thread is then
        /// stopped, the output object closed and the written data cleared.
        /// </summary>
        protected virtual void DeleteOutputInstance() {
            if (m_objDataQueue != null) {
                m_objDataQueue.RemoveAll(true);
                m_objDataQueue = null;
            }
            
            if (m_objAsyncThread != null) {
                // Waits for the state to become Idle for at most twice m_lXmlTransmitTimeout
                // milliseconds, checking every 25 ms. For example, a 3000 ms timeout allows up to
                // about 6000 ms. The thread is stopped whether or not Idle is reached.
                long lStart = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                object objLock = new object();
                lock (objLock) {
                    while (lStart + m_lXmlTransmitTimeout * 2 >= DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) {
                        if ((CommonProperties.State == ControlState.Idle  )) {
                            break;
                        }
                        try {
                            Monitor.Wait(objLock, new System.TimeSpan(25 * TimeSpan.TicksPerMillisecond));
                        } catch (ThreadInterruptedException) {
                        }
                    }
                }
                m_objAsyncThread.StopThread();

                m_objAsyncThread = null;
            }
            
            if (m_objOutputToPrinter != null) {
                m_objOutputToPrinter.Close();
                m_objOutputToPrinter = null;
            }
            ClearWritingData(true);
        }
        

        
        /// <summary>
        /// Sets up the image objects in order: bitmap setters and image data structures per
        /// station, the NV image control when NVRAM is used, then the image command structure.
        /// </summary>
        protected virtual void InitializeImageSetting() {
            m_objImageControlFactory = new ImageControlFactory();
            CreateSetBitmapInstance();
            CreateImageDataStruct();

            if (m_bXmlUsedNVRAM) {
                m_objNVControl = NVImage.GetInstance(m_strLogicalName, m_iXmlNVRAMLevel);
            }
            
            CreateImageCommandStruct();
        }
        

        
        /// <summary>
        /// A setter is created only for stations 0 and 1 that report bitmap capability, and an
        /// existing one is reused.
        /// </summary>
        protected virtual void CreateSetBitmapInstance() {
            if (GetCapBitmap(0)) {
                if (m_aobjSetBitmap[0] == null) {
                    m_aobjSetBitmap[0] = m_objImageControlFactory.CreateSetBitmap(m_objXMLDeviceInfo);
                }
            }
            if (GetCapBitmap(1)) {
                if (m_aobjSetBitmap[1] == null) {
                    m_aobjSetBitmap[1] = m_objImageControlFactory.CreateSetBitmap(m_objXMLDeviceInfo);
                }
            }
        }
        
        
        /// <summary>
        /// Clears every setter slot and also drops the NV image control created in
        /// InitializeImageSetting.
        /// </summary>
        protected virtual void DeleteSetBitmapInstance() {
            for (int i = 0, loopTo = m_aobjSetBitmap.Length; i < loopTo; i++) {
                m_aobjSetBitmap[i] = null;
            }
            if (m_objNVControl != null) {
                m_objNVControl = null;
            }
        }
        

        
        /// <summary>
        /// An existing structure is reused but reconfigured on every call. When horizontal and
        /// vertical DPI differ, the ratio Y/X is set; for example, X 180 and Y 360 give 2.0.
        /// </summary>
        protected virtual void CreateImageDataStruct() {
            int iStationIndex = 0;
            int iDpiX = 1;
            int iDpiY = 1;

            if (GetCapBitmap(0)) {
                iStationIndex = 0;
                if (m_aobjImageDataStruct[iStationIndex] == null) {
                    m_aobjImageDataStruct[iStationIndex] = new ImageDataStruct(GetLineWidth(iStationIndex, false));
                }
                m_aobjImageDataStruct[iStationIndex].SetReduceMode(m_iXmlHalftone);
                m_aobjImageDataStruct[iStationIndex].SetAdjustingWithDMA(false);
                m_aobjImageDataStruct[iStationIndex].SetMaxPaperWidth(GetLineWidth(iStationIndex, false));
                // Only station 0 can get a second color, m_rgbXmlCustom1Color, and only when
                // m_bXmlTwoColor is set; station 1 always gets a single color.
                if (!m_bXmlTwoColor) {
                    m_aobjImageDataStruct[iStationIndex].SetColor(new int[] { 0 });
                } else {
                    m_aobjImageDataStruct[iStationIndex].SetColor(new int[] { 0, m_rgbXmlCustom1Color });
                }
                
                
                iDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);
                iDpiY = m_objCapStruct.GetPrintDpiY(iStationIndex);
                if (iDpiX != iDpiY) {
                    m_aobjImageDataStruct[iStationIndex].SetDPIRatio(((float)iDpiY) / iDpiX);
                }
            }
            
            if (GetCapBitmap(1)) {
                iStationIndex = 1;
                if (m_aobjImageDataStruct[iStationIndex] == null) {
                    m_aobjImageDataStruct[iStationIndex] = new ImageDataStruct(GetLineWidth(iStationIndex, false));
                }
                m_aobjImageDataStruct[iStationIndex].SetReduceMode(m_iXmlHalftone);
                m_aobjImageDataStruct[iStationIndex].SetAdjustingWithDMA(false);
                m_aobjImageDataStruct[iStationIndex].SetMaxPaperWidth(GetLineWidth(iStationIndex, false));
                m_aobjImageDataStruct[iStationIndex].SetColor(new int[] { 0 });
                
                
                iDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);
                iDpiY = m_objCapStruct.GetPrintDpiY(iStationIndex);
                if (iDpiX != iDpiY) {
                    m_aobjImageDataStruct[iStationIndex].SetDPIRatio(((float)iDpiY) / iDpiX);
                }
            }
        }
        
        
        protected virtual void DeleteImageDataStruct() {
            for (int i = 0, loopTo = m_aobjImageDataStruct.Length; i < loopTo; i++) {
                m_aobjImageDataStruct[i] = null;
            }
        }

        /// <summary>
        /// Under "false" a pre-initialization object temporarily stands in for m_objPrinterInit
        /// while properties and commands are updated, and the original is then put back. Under
        /// "true" the full image, bar code and statistics setup follows instead.
        /// </summary>
        protected virtual void ClaimDevice() {
            BasePrinterInitialization objPrevInit = null;
            try {
                string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
                
                if (strUposVersion == "false") {
                    InitializeDevice();
                    
                    objPrevInit = m_objPrinterInit;
                    m_objPrinterPreInit = new com.privato.upos.pntr.init.preInit.PrinterPreInitialization(this);
                    m_objPrinterInit = m_objPrinterPreInit;
                    UpdateProperties();
                    
                    UpdateUsingCommand();
                    
                    m_objPrinterInit = objPrevInit;
                } else if (strUposVersion == "true") {
                    InitializeDevice();
                    UpdateProperties();
                    UpdateUsingCommand();
                    InitializeImageSetting();
                    InitializeBarCodeSetting();
                    InitializeStatistics();
                }
            } catch (Exception ex) {
                string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
                if (strUposVersion == "false") {
                    m_objPrinterInit = objPrevInit;
                }
                
                ReleaseDevice();
                ClosePort();
                throw ex;
            }
        }
        

        /// <summary>
        /// Drops the capability structure and every command setter; later calls that use
        /// m_aobjCommandSetter or m_objCapStruct need them created again.
        /// </summary>
        protected virtual void DeleteCommandInstance() {
            m_objCapStruct = null;
            for (int i = 0, loopTo = m_aobjCommandSetter.Length; i < loopTo; i++) {
                m_aobjCommandSetter[i] = null;
            }
        }
        
        
        protected virtual void DeletePropInstance() {
            m_objPrinterSetting = null;
            m_objDeviceSetting = null;
            for (int i = 0, loopTo = m_aobjStationSetting.Length; i < loopTo; i++) {
                m_aobjStationSetting[i] = null;
            }
            if (m_objProperties != null) {
                m_objProperties.Reset();
            }
        }
        
        
        /// <summary>
        /// Clears the exception creator and service helper, which ReleaseDevice and OpenPort use,
        /// so this must run after any release.
        /// </summary>
        protected virtual void DeleteOtherInstance() {
            m_objXMLParser = null;
            m_objXMLDeviceInfo = null;
            m_objUPOSExceptionCreator = null;
            m_objServiceHelper = null;
        }
        

        
        /// <summary>
        /// The internal character list is set before the per-station properties. Statistics and
        /// firmware capabilities come from configuration flags, and firmware capability is set both
        /// on the property object and on CommonProperties.
        /// </summary>
        protected virtual void InitializeProperties() {
            SetInternalCharList();
            
            InitializeCommonProperties();
            InitializeJournalProperties();
            InitializeReceiptProperties();
            InitializeSlipProperties();
            
            m_objProperties.SetCapStatisticsReporting(m_bXmlSupportStats);
            m_objProperties.SetCapUpdateStatistics(m_bXmlSupportStats);
            m_objProperties.SetCapCompareFirmwareVersion(m_bCapFirmwareSupport);
            m_objProperties.SetCapUpdateFirmware(m_bCapFirmwareSupport);
            
            CommonProperties.CapCompareFirmwareVersion = m_bCapFirmwareSupport;
            CommonProperties.CapUpdateFirmware = m_bCapFirmwareSupport;
        }

        /// <summary>
        /// Does nothing for a station without page-mode capability. The instance is stored only
        /// after all setup succeeds, so a failure leaves the slot unchanged.
        /// IllegalParameterException from SetPrinterService carries an extra 0 argument; other ones
        /// are wrapped by the outer catch.
        /// </summary>
        protected virtual void InitializePageModeStation(int iStationIndex) {
            if (m_objProperties.GetCapStnPageMode(iStationIndex)) {
                BasePageMode pageModeInstance = null;

                pageModeInstance = CreatePageModeInstance(m_astrXmlPageModeClass[iStationIndex], m_astrXmlPageModeClassAssem[iStationIndex]);
                try {
                    pageModeInstance.InitializePageModeInstance(iStationIndex, m_objProperties);
                    pageModeInstance.SetCommandCreator(m_aobjCommandSetter[iStationIndex]);
                    pageModeInstance.SetDeviceCapability(m_objCapStruct);
                    pageModeInstance.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
                    try {
                        pageModeInstance.SetPrinterService(this);
                    } catch (IllegalParameterException e) {
                        throw new PosControlException(e.GetMessage(), unchecked((ErrorCode)(-1)), 0, (Exception)e);
                    }
                    // Slip emphasis is applied only to station index 1.
                    if (iStationIndex == 1) {
                        pageModeInstance.SetEmphasis(m_iSlipEmphasis);
                    }
                } catch (IllegalParameterException e) {
                    throw new PosControlException(e.GetMessage(), unchecked((ErrorCode)(-1)), (Exception)e);
                }
                m_aobjPageMode[iStationIndex] = pageModeInstance;
            }
        }
        
        /// <summary>
        /// Any reflection or cast failure becomes a PosControlException with code -1 that keeps the
        /// message.
        /// </summary>
        protected virtual BasePageMode CreatePageModeInstance(string strClassName, string strAssemblyName) {
            BasePageMode pageModeInstance = null;

            try {
                pageModeInstance = (BasePageMode)CreateInstance(strClassName, strAssemblyName);
            } catch (Exception e) {
                throw new PosControlException(e.Message, unchecked((ErrorCode)(-1)), e);
            }

            return pageModeInstance;
        }

        /// <summary>
        /// Deletes stations 2, 0 and 1 in that order; each slot is released only if it is filled
        /// and is then set to null.
        /// </summary>
        protected virtual void DeletePageModeInstance() {
            DeletePageModeInstance(2);
            DeletePageModeInstance(0);
            DeletePageModeInstance(1);
        }

        protected virtual void DeletePageModeInstance(int iStationIndex) {
            if (m_aobjPageMode[iStationIndex] != null) {
                m_aobjPageMode[iStationIndex].DeleteInstance();
                m_aobjPageMode[iStationIndex] = null;
            }
        }
    }
}
