/*
 * Handles printer melody playback and a few slip-station settings. SoundMeldy checks the melody
 * type against the m_iMelodyParameter table and parses the "count,duration" string with
 * MelodyParameterAnalyze. It then derives a timeout, builds the command for station 0, sends it
 * synchronously, and blocks in WaitMelodyStopEvent. WaitMelodyStopEvent polls until m_bMelodyStop
 * becomes true, which SoundMeldy clears just before sending. The remaining methods set the device
 * info file name, the slip rotate font, the error-clear flag and the slip paper type, each after
 * checking its feature flag.
 */
using Opos.PointOfService.BasicShimServiceObjects;
using Opos.Shim.PosPrinter;
using ShimBasic;
using System;
using Microsoft.PointOfService;
using com.privato.uposcommon;
using com.privato.upos.build;
using com.privato.upos.firm;
using com.privato.upos.log;
using com.privato.upos.ose;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.util;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr
{
    /// <summary>
    /// OposPOSPrinter_CCO クラスの実装。
    /// POSPrinter UPOS 1.11 の デバイスオブジェクト。共通実装。
    /// スレッド排他制御
    /// ・Monitorクラスを使用、ただし、m_objConfirmStateのConfirmState操作については同期対象外とする。
    /// ・Monitorポーリング処理時はConfirmStateとの同期を行わない。
    /// ・ConfirmStateとの同期に例外を使用しているが、戻りがない場合は、finallyブロックで終了する。
    /// </summary>
    public abstract partial class CommonPrinterService :
        PosPrinterShimBasic,
        BaseAccessToService,
        CheckHealthCallback,
        BaseConfigProperties,
        BaseNotifyFirmProcess,
        BaseFirmEventListener,
        Service.com.privato.upos.BaseGetConfirmState
    {
        /// <summary>
        /// 効果音を鳴らす
        /// </summary>
        /// <param name="iData">効果音種類</param>
        /// <param name="obj">音令、持続時間</param>
        protected void SoundMeldy(int iData, Object obj)
        {
            int iType = iData;

            // A null table means the device has no melody support, so the call is rejected before
            // any argument is examined.
            if (m_iMelodyParameter == null)
            {
                throw new PosControlException("Function is not supported.",
                                ErrorCode.Illegal, 1003);
            }
            int i;
            // This pass only validates. It stops at the first row whose column 0 equals the type,
            // and throws 1004 if it checks the last row without a match.
            for (i = 0; i < m_iMelodyParameter.Length; i++)
            {
                if (m_iMelodyParameter[i][0] == iType)
                {
                    break;
                }
                else if (i == (m_iMelodyParameter.Length - 1))
                {
                    throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal,
                                1004);
                }
            }
            // The third argument must be a String in "count,duration" form; any other object,
            // including null, is rejected with 1004.
            if (!(obj is String))
            {
                throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal,
                                1004);
            }
            int iSt = 0;
            String strParam = (String)obj;
            byte[] bCmd = new byte[0];
            int[] iParam = new int[2];
            long lTimeout = 0;
            int iCode = 0;
            // iParam[0] is the count (1 to 255) and iParam[1] is the duration in multiples of 100
            // (100 to 60000), both already range-checked by MelodyParameterAnalyze.
            iParam = MelodyParameterAnalyze(strParam);
            for (i = 0; i < m_iMelodyParameter.Length; i++)
            {
                if (m_iMelodyParameter[i][0] == iType)
                {
                    iCode = m_iMelodyParameter[i][1];
                    // The timeout is the table's column 2 times the count, plus a 10% margin of at
                    // least 1000. For example, 3000 × 2 = 6000, and 600 is raised to 1000, giving
                    // 7000.
                    lTimeout = m_iMelodyParameter[i][2] * iParam[0];
                    long lMargin = lTimeout / 10;
                    if (lMargin < 1000)
                    {
                        lMargin = 1000;
                    }
                    lTimeout = lTimeout + lMargin;
                    break;
                }
            }
            bCmd = m_aobjCommandSetter[iSt].GetSoundMelodyCommand(iCode, iParam[0], iParam[1]);

            // The asynchronous-mode check comes after the command is built, so a rejected call
            // still costs the table lookup and parsing but sends nothing.
            bool bAsync = m_objProperties.GetAsyncMode();
            if (bAsync)
            {
                throw new PosControlException("Under asynchronous output.", ErrorCode.Illegal,
                                1005);
            }

            OutputDataStruct outputData = new OutputDataStruct();
            BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iSt);
            // A clone of the station setting is passed as the actual-info object, so the stored
            // setting object is not the one handed over as actual info.
            BasePrinterSetting objActualInfo = (BasePrinterSetting)objSetting.Clone();
            outputData.SetDataInformation(bCmd, objSetting, objActualInfo, true);

            // The flag is reset before sending so that a true value left over from an earlier
            // melody cannot end the wait at once.
            m_bMelodyStop = false;
            SendOutputData(outputData, 1, false, true, false);
            WaitMelodyStopEvent(lTimeout);
            // After the melody ends, the printer condition is checked. IllegalParameterException
            // is rewrapped with error code -1, and PrinterStateException is converted through the
            // exception creator.
            try
            {
                ((BaseConfirmState)m_objConfirmState).ConfirmCondition(-1);
            }
            catch (IllegalParameterException e)
            {
                throw new PosControlException("checkDeviceCondition",
                                (ErrorCode)(-1), e);
            }
            catch (PrinterStateException e)
            {
                throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
            }
        }
        /// <summary>
        /// 効果音の演奏パラメータを解析する
        /// </summary>
        /// <param name="strParam">演奏パラメータ文字列</param>
        /// <returns>変換した音令、持続時間</returns>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 3rd parameter is illegal.
        /// </exception>
        protected int[] MelodyParameterAnalyze(String strParam)
        {
            // The string must split into exactly two comma-separated fields, so "3,1000" passes
            // but "3" or "3,1000,5" throws 1004.
            String[] arrParam = strParam.Split(',');
            if (arrParam.Length != 2)
            {
                throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal,
                                1004);
            }
            // Splitting again with a limit of 2 yields the same two fields already checked above.
            arrParam = (strParam.Split(new char[] { ',' }, 2));
            int[] iRet = new int[arrParam.Length];
            int i = 0;
            for (i = 0; i < iRet.Length; i++)
            {
                try
                {
                    // A field that is not an integer, or that overflows Int32, is rethrown as 1004
                    // with the parse exception as its inner exception.
                    iRet[i] = Int32.Parse(arrParam[i]);
                }
                catch (Exception e)
                {
                    throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal,
                                    1004, e);
                }
            }
            if ((iRet[0] < 1) || (iRet[0] > 255))
            {
                throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal,
                                1004);
            }
            if ((iRet[1] < 100) || (iRet[1] > 60000))
            {
                throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal,
                                1004);
            }
            // The duration is rounded down to a multiple of 100, so 1250 becomes 1200; values
            // already on a multiple pass unchanged.
            if (((int)iRet[1] % 100) != 0)
            {
                iRet[1] = iRet[1] - (int)((int)iRet[1] % 100);
            }
            return iRet;
        }
        /// <summary>
        /// メロディー演奏が終了するまで待つ
        /// </summary>
        /// <param name="lTimeout">タイムアウト時間を取得する。</param>
        protected void WaitMelodyStopEvent(long lTimeout)
        {
            long lCurTime;
            // Ticks are 100 ns each, so dividing by 10000 gives the start time in milliseconds, in
            // the same unit as lTimeout.
            lCurTime = DateTime.Now.Ticks / 10000;
            // The lock object is local, so no other thread can pulse it; the Wait below always
            // runs to its full time and acts as a sleep.
            Object lockObject = new Object();

            lock (lockObject)
            {
                while (true)
                {
                    if (m_bMelodyStop)
                    {
                        break;
                    }

                    // The deadline is checked before the state poll on every pass, and a timeout
                    // is reported as Failure with code 1007.
                    if (lCurTime + lTimeout <= DateTime.Now.Ticks / 10000)
                    {
                        throw new PosControlException("Could not complete processing within the specified period.",
                                        ErrorCode.Failure, 1007);
                    }

                    // 状態判定
                    try
                    {
                        // Each pass checks the offline state. Code 2002 is converted directly, and
                        // code 5010 is replaced by a 111/5009 power-restored exception. Other
                        // state codes are ignored and polling continues.
                        m_objConfirmState.ConfirmOffline(); // 状態更新しない確認
                    }
                    catch (PrinterStateException e)
                    {
                        if (e.GetErrorCode() == 2002)
                        {
                            PosControlException posEx = m_objUPOSExceptionCreator.CreatePosControlException(e, true);
                            throw posEx;
                        }
                        else if (e.GetErrorCode() == 5010)
                        {
                            PosControlException posEx = m_objUPOSExceptionCreator.CreatePosControlException(
                                            111,
                                            5009,
                                            "The printer power was restored.", null);
                            throw posEx;
                        }
                    }
                    try
                    {
                        // 500000 ticks is 50 ms, so the loop polls at about that interval.
                        // Exceptions from Wait are swallowed so that polling can go on.
                        System.Threading.Monitor.Wait(lockObject, new TimeSpan(500000));
                    }
                    catch (Exception)
                    {
                        /* データ無し */
                    }
                }
            }
        }

        /// <summary>
        /// 初期化条件に応じたファイル名を取得する。
        /// </summary>
        /// <returns>デバイス特性ファイル名</returns>
        protected String GetDeviceInfoFileName()
        {
            int iEncording = 1;
            // When the init object exists, its device setting 2 is used as the encoding code;
            // otherwise m_iXmlTwoByteCharacter is mapped to the same codes.
            if (m_objPrinterInit != null)
            {
                iEncording = (int)m_objPrinterInit.GetDeviceSetting(2);
            }
            else
            {
                switch (m_iXmlTwoByteCharacter)
                {
                    case 1:
                        iEncording = 2;
                        break;
                    case 2:
                        iEncording = 8;
                        break;
                    case 3:
                        iEncording = 4;
                        break;
                    case 4:
                        iEncording = 16;
                        break;
                    default:
                        iEncording = 1;
                        break;
                }
            }

            String strFileName = m_strPhysicalDeviceName;

            // Codes 8 and 16 share "_sc", and unknown codes fall back to "_ank". For example,
            // m_iXmlTwoByteCharacter 3 maps to 4 and gives the physical device name plus
            // "_tc.txt".
            switch (iEncording)
            {
                case 1:
                    strFileName += "_ank";
                    break;
                case 2:
                    strFileName += "_jpn";
                    break;
                case 4:
                    strFileName += "_tc";
                    break;
                case 8:
                case 16:
                    strFileName += "_sc";
                    break;
                default:
                    strFileName += "_ank";
                    break;
            }
            strFileName += (".txt");
            return strFileName;
        }


        /// <summary>
        /// 副走査時のフォントを設定する。
        /// </summary>
        /// <param name="iFontType">フォント指定</param>
        /// <exception cref="PosControlException">
        /// 2nd parameter is illegal.
        /// </exception>
        protected void SetSlipRotateFontType(int iFontType)
        {
            if (!(m_bIsSlipRotateFontType))
            {
                throw new PosControlException("Function is not supported.", ErrorCode.Illegal,
                                1003);
            }
            // The font cannot change while slot 1 of m_aobjRotatePrint holds a rotation job.
            if (m_aobjRotatePrint[1] != null)
            {
                throw new PosControlException("Under rotation printing.", ErrorCode.Illegal,
                                1005);
            }

            // Station 1 is used unless the printer setting reports a slip selection other than -1,
            // in which case that selection is used.
            int iSt = 1;
            if (m_objPrinterSetting.GetSlipSelection() != -1)
            {
                iSt = m_objPrinterSetting.GetSlipSelection();
            }

            // Font 0 sets a character width of 6 and font 1 sets 9; any other value throws 1004
            // before anything is stored.
            if (iFontType == 0)
            {
                m_aobjStationSetting[iSt].SetCurrentCharWidth(6);
            }
            else if (iFontType == 1)
            {
                m_aobjStationSetting[iSt].SetCurrentCharWidth(9);
            }
            else
            {
                throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal,
                                1004);
            }

            m_iSlipRotateFontType = iFontType;
            // The sideways maximum character count is recomputed for the chosen station after both
            // the width and the font type are stored.
            UpdateSidewaysMaxChars(iSt);
        }

        /// <summary>
        /// EClassからのコールバック。errcクリア。
        /// </summary>
        public virtual void CancelError()
        {
            // This only sets the flag; it changes no other state here.
            m_bClearError = true;   // エラークリア
        }

        /// <summary>
        /// slip 受入排紙指定
        /// OPOSでのプロパティの実態の保持。
        /// メソッドであるのは、VisualBasicでのSetter/Getter利用不可のため。
        /// </summary>
        /// <param name="iType">受入印字･受入排紙 指定</param>
        protected virtual void SelectSlipPaperType(int iType)
        {
            // The feature flag is checked first, and then the slip print side must be 0. Either
            // failure leaves m_iSlipPaperType unchanged.
            if (!(m_bSelectSlipPaperFunc))
            {
                throw new PosControlException("Function is not supported.", ErrorCode.Illegal,
                                1003);
            }
            else if (m_objProperties.GetSlpPrintSide() != 0)
            {
                throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal,
                                1005);
            }
            // Only types 1 and 2 are stored; any other value throws 1004 and keeps the previous
            // type.
            switch (iType)
            {
                case 1:
                case 2:
                    m_iSlipPaperType = iType;
                    break;
                default:
                    throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal,
                                    1004);
            }
        }
    }
}
