using System;
using System.Threading;
using Opos.utility;
using Opos.PointOfService;
using Opos.posprinter;
using Opos;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;

using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.init;

using com.privato.pos.comm;
using com.privato.upos.firm;
using Service.com.privato.upos;
using com.privato.uposcommon;
using com.privato.uposcommon.util.XML;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr
{
    /// <summary>サーバ側Printerクラスのスーパークラス。
    /// CommonPrinterインターフェースに対応する共通処理、
    /// およびその下位クラスがインタフェースごとに持つ（はずの）
    /// 共通処理の実体をメンバとして持つ。
    /// </summary>
    public abstract partial class CommonPrinterService : PosPrinterShimBasic, BaseAccessToService, CheckHealthCallback, BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener, BaseGetConfirmState
    {
        #region CommonServiceより降りてきたメソッド
        /// <summary>PosPrinterShimBasic.SetSlipStationのオーバーライド。</summary>
        /// <remarks>指定したスリップのステーションを選択する。</remarks> 
        /// <param name="iData">PosPrintersテーブルに定義されているplSlipValues。</param>
        /// <exception cref="PosControlException">
		/// 拡張エラーコード1003： SlipFunctionPropertyにSFPLCHECKON、またはSFPLCHECKOPがセットされていない場合。<br/>
		/// 拡張エラーコード1004： 引数が不正な値の場合。<br/> 
		/// 拡張エラーコード1005： 一時停止中、紙詰まり中、印字中、回転印字中、スリップ印字中の場合。<br/> 
		/// POSPrinterスーパークラスの例外
		/// </exception>
        protected virtual void SetSlipStation(System.Int32 iData)
        {
            // The slip function value must contain bit value 2; this test comes before the
            // argument check, so a device without that bit reports 1003 even when the argument is
            // also out of range.
            if ((this.m_objPrinterInit.GetSlipFunction() & 2) != 2)
            {
                throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
            }

            // Only 0 and 1 are accepted here; they are turned into the stored slip selection value
            // a few lines below.
            if ((iData != 0) && (iData != 1))
            {
                throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
            }

            // The selection cannot change while the slip station is in page mode; a null entry
            // means no page mode object exists for the slip, and the check passes.
            if (this.m_aobjPageMode[BasePrinterInitialization.SLP] != null
                && this.m_aobjPageMode[BasePrinterInitialization.SLP].IsPageMode())
            {
                throw new PosControlException("Under pagemode printing.", ErrorCode.Illegal, 1005);
            }
            
            // 一時停止中（紙詰まり中）かどうかを確認する。
            if (this.m_objProperties.GetSlpPrintSide() != 0)
            {
                throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
            }

            // Maps the argument to the stored selection: 0 gives 1 and 1 gives 3. For example
            // iData 1 yields iValue 3, which is then compared with the running rotate and
            // transaction prints and written to every setting object below.
            int iValue = 1;
            if (iData == 1)
            {
                iValue = 3;
            }

            // A rotate print or transaction print in progress on the slip station recorded a slip
            // selection when it started; switching to a different selection now is refused with
            // 1005, while selecting the same value again is allowed.
            if ((this.m_aobjRotatePrint[BasePrinterInitialization.SLP] != null)
                && (this.m_aobjRotatePrint[BasePrinterInitialization.SLP].GetStartSetting().GetSlipSelection() != iValue))
            {
                throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
            }

            if ((this.m_aobjTransactionPrint[BasePrinterInitialization.SLP] != null)
                && (this.m_aobjTransactionPrint[BasePrinterInitialization.SLP].GetStartSetting().GetSlipSelection() != iValue))
            {
                throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
            }

            // スリップ選択の退避。
            this.m_iCurrentSlipIndex = iValue;

            // Device-specific state is switched first, then the common printer setting and the
            // properties object, all to the same value. m_iCurrentSlipIndex is assigned before
            // this block, so it holds the new value even if one of these calls throws and the
            // exception is swallowed by the catch.
            try
            {
                // 機種依存設定の変更。
                this.m_objConfirmState.SelectSlipInstance(this.m_iCurrentSlipIndex);
                // インタフェース共通設定の変更。
                this.m_objPrinterSetting.SetSlipSelection(this.m_iCurrentSlipIndex);
                this.m_objProperties.SetSlipSelection(this.m_iCurrentSlipIndex);
            }
            catch (Exception)
            {
                // ここでエラーは発生しない。
                // 正しい値以外がきたら、ここまで到達していない。
            }
        }

        /// <summary>PosPrinterShim.SetCode128Typeをオーバーライド。</summary>
        /// <param name="iData">PosPrintersテーブルに定義されているplSlipValues。</param>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 拡張エラーコード:1003 ：サポートしていない場合<br/>
        /// 拡張エラーコード:1004 ：パラメータが異常な場合<br/>
        /// POSPrinterスーパークラスの例外
        /// </exception>
        protected virtual void SetCode128Type(System.Int32 iData)
        {
            // パラメータチェック。
            // ただし、Code128または機能がサポートされている場合にのみ可能。
            if ((iData != 0)
                        && (iData != 1)
                        && (iData != 2))
            {
                // The range check runs before the support check, so an out-of-range value gives
                // 1004 even on a device whose station has no Code128 entry.
                throw new PosControlException("The 2nd parameter is illegal.",
                    ErrorCode.Illegal, 1004);
            }

            // Support is judged by the barcode list of the station returned by
            // m_objPrinterSetting.GetStation(). Any PosControlException from CheckBarCodeType,
            // whether 1003, 1004 or the code -1 no-list error, is reported as 1003 with the
            // original as inner exception. The value stored afterwards is read by
            // AppendCode128Function.
            try
            {
                this.CheckBarCodeType(
                    this.m_objPrinterSetting.GetStation(), com.privato.upos.CommonProperties.PTR_BCS_CODE128);
            }
            catch (PosControlException ex)
            {
                throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003, ex);
            }

            // バイナリ変換タイプの変更。
            this.m_iCode128Type = iData;

        }

        /// <summary>PosPrinterShim.SetBinaryConversionTypeをオーバーライド。</summary>
        /// <param name="iData">PosPrintersテーブルに定義されているplSlipValues。</param>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 拡張エラーコード:1004 ：パラメータが異常な場合<br/>
        /// POSPrinterスーパークラスの例外
        /// </exception>
        protected virtual void SetBinaryConversionType(System.Int32 iData)
        {
            // バイナリ変換タイプの変更。
            if (iData != com.privato.upos.CommonProperties.BINARYCONVERSION_NONE
                        && iData != com.privato.upos.CommonProperties.BINARYCONVERSION_NIBBLE
                        && iData != com.privato.upos.CommonProperties.BINARYCONVERSION_DECIMAL)
            {
                // Any value other than the three conversion constants is rejected, and the current
                // conversion setting stays unchanged.
                throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
            }

            // The stored value is passed to ConvertStringToBytes by ConvertBarCodeData, but only
            // for symbologies whose GetBarCodeType result is not 1.
            this.m_iBinaryConversion = iData;
        }

        /// <summary>機種固有の状態クラスを返します。</summary> 
        /// <returns>機種固有の状態クラス</returns>
        public virtual BaseConfirmState GetConfirmState()
        {
            // Returns the same field as GetConfirmStateCommon, so both accessors give the same
            // object unless a subclass overrides one of them.
            return this.m_objConfirmState;
        }

        /// <summary>共通の状態クラスを返します。</summary> 
        /// <returns>共通の状態クラス</returns>
        public virtual BaseConfirmState GetConfirmStateCommon()
        {
            // Reads m_objConfirmState, exactly like GetConfirmState.
            return this.m_objConfirmState;
        }

        /// <summary>機種固有の設定クラスを返します。</summary> 
        /// <returns>機種固有の設定クラス</returns>
        public virtual BasePrinterSetting GetPrinterSetting()
        {
            // Returns m_objDeviceSetting, which is a different field from the m_objPrinterSetting
            // used by the slip and barcode methods in this class.
            return this.m_objDeviceSetting;
        }
        #endregion

        #region 置き換えのため使われなくなったメソッド
        /// <summary>PosPrinterShim.SetCharcterFontInfoのオーバーライド。</summary>
        /// <param name="iStationIndex">ステーションを特定するインデックス。</param>
        /// <remarks>
        /// 現在の文字のフォント情報を設定する。
        /// </remarks>
        protected virtual void SetCharcterFontInfo(Int32 iStationIndex)
        {
            // Only the journal, receipt and slip indices dispatch to a setter; any other index
            // leaves font information untouched and raises no exception.
            switch (iStationIndex)
            {
                case BasePrinterInitialization.JRN:
                    SetJrnCharcterFontInfo();
                    break;

                case BasePrinterInitialization.REC:
                    this.SetRecCharcterFontInfo();
                    break;

                case BasePrinterInitialization.SLP:
                    this.SetSlpCharcterFontInfo();
                    break;
            }
        }

        /// <summary>サブクラスから呼ばれるメソッド</summary>
        protected virtual void SetPrinterSetting(Int32 iStationIndex)
        {
            // Hands the station setting stored in m_aobjStationSetting to the common printer
            // setting under the same index; the index must lie within the bounds of
            // m_aobjStationSetting.
            m_objPrinterSetting.SetStationSettingObject(iStationIndex, m_aobjStationSetting[iStationIndex]);
        }

        /// <summary>機種依存の為消す</summary>
        protected virtual void DeleteImageCommandStruct()
        {
            // The control object holds an image command entry per station chosen through
            // SetStationIndex, so the station is switched before each clear: receipt first, then
            // slip.
            if (this.m_objImageCommandControl != null)
            {
                this.m_objImageCommandControl.SetStationIndex(BasePrinterInitialization.REC);
                this.m_objImageCommandControl.SetImageCommandInfo(null);
                this.m_objImageCommandControl.SetStationIndex(BasePrinterInitialization.SLP);
                this.m_objImageCommandControl.SetImageCommandInfo(null);
            }
            // The field is set null whether or not it held an object, so later callers always see
            // no image command control after this method.
            this.m_objImageCommandControl = null;
        }

        /// <summary>SetBarCodeListが名称被り為消す</summary>
        protected virtual void InitializeBarCodeSetting()
        {
            // Delegates to SetBarCodeList; overriding either method changes how the barcode lists
            // are built during enable.
            SetBarCodeList();       // 一番名称似ているので合わす。
        }

        /// <summary>　統計情報（旧XML）の初期化を行う」 </summary>
        protected virtual void InitializeStatistics()
        {
            // When statistics are enabled, the helper is configured, a data structure is built
            // from the serial number, firmware version, port type and physical device name, output
            // starts on m_objPort, and the claim error count gathered so far is recorded under
            // counter 1012. The count is zeroed afterwards in either case, so counts gathered
            // while statistics are disabled are dropped.
            if (m_bXmlSupportStats)
            {
                // 機能情報取得
                m_objServiceHelper.SetCapability(m_bXmlSupportStats, m_bXmlSupportStats);
                // XMLデータクラス作成
                m_objServiceHelper.CreateDataStruct(m_strXmlStatisticsClass, m_strXmlStatisticsClassAssem,
                    m_objPrinterInit.GetSerialNo(), m_objPrinterInit.GetFirmVersion(),
                    m_objPortInitStruct.GetPortType(), m_strPhysicalDeviceName);
                // XML出力開始
                m_objServiceHelper.CreateStatisticsInstance(m_objPort);
                // Claimエラーカウンタの保存
                m_objServiceHelper.CountData(1012, m_iClaimErrorCount);
            }
            // Claimエラーカウンタの初期化
            m_iClaimErrorCount = 0;
        }

        /// <summary>統計情報（旧XML）終了処理</summary>
        protected virtual void DeleteStatistics()
        {
            // 統計情報（旧XML形式）常駐時には、そのデータを強制更新する。
            m_objServiceHelper.SaveStatisticsData(true);
            // 統計情報（旧XML形式）用クラスを解放します。
            m_objServiceHelper.DeleteStatisticsInstance();
        }

        /// <summary>デバイスのステータスの通知処理を設定し、デバイスの初期化を行う。</summary>
        protected virtual void DeviceStatusUpdate()
        {
            // Builds a bit mask of state kinds to watch, starting from the fixed base value 152
            // and ORing in one bit per enabled option. Example: power notify 1 and cartridge
            // notify 1 with no other option gives 152 | 1 | 2 = 155.
            Int32 iCheckStatus = 152;
            Int32 iCartFullSetting = this.m_objProperties.GetCartridgeNotify();

            if (this.m_objProperties.GetPowerNotify()
                        == 1)
            {
                iCheckStatus = iCheckStatus
                            | 1;
            }

            if (iCartFullSetting
                        == 1)
            {
                iCheckStatus = iCheckStatus
                            | 2;
            }

            // Each test compares the masked GetOtherFunction value with the whole mask; for these
            // single-bit masks that is the same as a nonzero AND.
            if ((this.m_objPrinterInit.GetOtherFunction()
                        & 33554432)
               == 33554432)
            {
                iCheckStatus = iCheckStatus
                            | 4;
            }

            if (this.GetCapPresent(1))
            {
                iCheckStatus = iCheckStatus
                            | 32;
            }

            if ((this.m_objPrinterInit.GetOtherFunction()
                        & 64)
                        == 64)
            {
                iCheckStatus = iCheckStatus
                            | 64;

            }

            if ((this.m_objPrinterInit.GetOtherFunction()
                        & 256)
                        == 256)
            {
                iCheckStatus = iCheckStatus
                            | 256;
            }

            // Registers UpdateState with the mask; an IllegalParameterException is rethrown as a
            // PosControlException with code -1 and extended code 0.
            try
            {
                ((BaseConfirmState)this.m_objConfirmState).AddStateListener(this.UpdateState,
                        iCheckStatus, true);
            }
            catch (IllegalParameterException e)
            {
                throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), 0, e);
            }

            // エラーの確認を行う。
            this.FireFlagWhenIdleEvent(this.m_objProperties.GetFlagWhenIdle());

            // 更新を通知する。
            if (!m_bInitNotifyStatusUpdate)
            {
                // The initial notification is sent only while m_bInitNotifyStatusUpdate is false,
                // and the flag is set right after, so later enables in this class do not send it
                // again.
                this.m_objConfirmState.NotifyStatusUpdate(this.UpdateState);
                m_bInitNotifyStatusUpdate = true;
            }

            // イメージ設定を初期化する。
            this.InitializeImageSetting();
            // Setting this flag makes EnableDevice skip its own copy of the registration steps;
            // DisableDevice clears it so the next enable registers again.
            m_bStatusUpdateDone = true;
        }

        /// <summary>プリンタを有効にする。</summary>
        protected virtual void EnableDevice()
        {
            // This block repeats the registration done by DeviceStatusUpdate and runs only when
            // that method has not completed since the last DisableDevice.
            if (!m_bStatusUpdateDone)
            {
                // Same mask as in DeviceStatusUpdate: base 152 plus bits 1, 2, 4, 32, 64 and 256
                // chosen by the notify properties, GetOtherFunction and GetCapPresent(1). A bit
                // added to one copy has to be added to the other for both enable paths to watch
                // the same states.
                Int32 iCheckStatus = 152;
                Int32 iCartFullSetting = this.m_objProperties.GetCartridgeNotify();

                if (this.m_objProperties.GetPowerNotify()
                    == 1)
                {
                    iCheckStatus = iCheckStatus
                        | 1;
                }

                if (iCartFullSetting
                    == 1)
                {
                    iCheckStatus = iCheckStatus
                        | 2;
                }

                if ((this.m_objPrinterInit.GetOtherFunction()
                    & 33554432)
                    == 33554432)
                {
                    iCheckStatus = iCheckStatus
                        | 4;
                }

                if (this.GetCapPresent(1))
                {
                    iCheckStatus = iCheckStatus
                        | 32;
                }

                if ((this.m_objPrinterInit.GetOtherFunction()
                    & 64)
                    == 64)
                {
                    iCheckStatus = iCheckStatus
                        | 64;

                }

                if ((this.m_objPrinterInit.GetOtherFunction()
                    & 256)
                    == 256)
                {
                    iCheckStatus = iCheckStatus
                        | 256;
                }

                try
                {
                    ((BaseConfirmState)this.m_objConfirmState).AddStateListener(this.UpdateState,
                        iCheckStatus, true);
                }
                catch (IllegalParameterException e)
                {
                    throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), 0, e);
                }

                // エラーの確認を行う。
                this.FireFlagWhenIdleEvent(this.m_objProperties.GetFlagWhenIdle());

                // 更新を通知する。
                if (!m_bInitNotifyStatusUpdate)
                {
                    this.m_objConfirmState.NotifyStatusUpdate(this.UpdateState);
                    m_bInitNotifyStatusUpdate = true;
                }
            }


            // The version string is compared by value: "false" resumes the async thread and, while
            // m_bInitialized is false, runs the initialization steps; "true" only resumes the
            // thread; any other string does neither, so the async thread is not resumed here.
            String sUposVer = com.privato.upos.CommonProperties.GetUposVersion();
            if (sUposVer == "false")
            {
                //非同期キューを有効化。
                this.m_objAsyncThread.ResumeThread();
                // 初期化を行います。
                if (!this.m_bInitialized)
                {
                    // These steps run on every enable while m_bInitialized is false; this method
                    // does not set that flag itself.
                    UpdateProperties();
                    UpdateUsingCommand();
                    this.InitializeImageSetting();
                    this.InitializeBarCodeSetting();
                    this.InitializeStatistics();
                }
            }
            else if (sUposVer == "true")
            {
                // 非同期キューを有効化。
                this.m_objAsyncThread.ResumeThread();
            }
        }

        /// <summary>プリンタを無効にする。</summary>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// POSPrinterスーパークラスの例外
        /// </exception>
        protected virtual void DisableDevice()
        {
            // The version string is read first because it decides below whether a failed listener
            // removal is reported or ignored.
            String sVersion = com.privato.upos.CommonProperties.GetUposVersion();

            // 外部イベントを無効状態にする。
            this.m_bStatusUpdateDone = false;
            // m_bStatusUpdateDone is cleared before the listener is removed, so the next
            // EnableDevice registers UpdateState again even if removal fails.
            try
            {
                // 状態監視スレッドの停止要求を行う。
                this.m_objConfirmState.RemoveStateListener(this.UpdateState);
            }
            catch (IllegalParameterException e)
            {
                // Only the "true" version setting turns a failed removal into a
                // PosControlException; otherwise the error is ignored and the power state, thread
                // suspension and wait below still run.
                if (sVersion == "true")
                {
                    throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), 0, e);
                }
            }

            // プロパティのPowerStateを変更
            this.m_objProperties.SetPowerState(com.privato.upos.CommonProperties.PTR_PS_UNKNOWN);
            // 非同期キューを無効化。
            this.m_objAsyncThread.SuspendThread();



            // キューの処理が止まるまで待つ。
            long lStartTime = DateTime.Now.Ticks / 10000;
            // Ticks divided by 10000 gives milliseconds, so the loop waits up to twice
            // m_lXmlTransmitTimeout milliseconds; for example a timeout of 3000 allows about 6000
            // ms. It stops early once the async thread reports suspended or the data queue has no
            // item in processing.
            System.Object objLock = new System.Object();
            lock (objLock)
            {
                while (lStartTime + m_lXmlTransmitTimeout * 2 >= DateTime.Now.Ticks / 10000)
                {
                    if (this.m_objAsyncThread.IsSuspend()
                        || this.m_objDataQueue.GetProcessingCount() == 0)
                    {
                        break;
                    }
                    try
                    {
                        // TimeSpan(250000) is 250000 ticks, which is 25 ms. objLock is a local
                        // object that no other thread can pulse, so each Wait returns after that
                        // interval and the loop checks its conditions again.
                        System.Threading.Monitor.Wait(objLock, new TimeSpan(250000));
                    }
                    catch (ThreadInterruptedException)
                    {
                        // ここでは何もしない。この先でチェックして終わる
                    }
                }
            }

            // Device応答待ちを解除する。
            System.Object objLockErrorWait = this.m_objWaitErrorResponse;
            // Code 11 is written while holding the lock of m_objWaitErrorResponse and the same
            // object is pulsed, so a thread waiting on it for an error response wakes and reads 11
            // instead of waiting further. Pulse releases at most one waiting thread.
            lock (objLockErrorWait)
            {
                // キャンセルのレスポンスコードを作る。
                this.m_iErrorResponse = 11;
                // 応答待ちに対して応答を返す。
                System.Threading.Monitor.Pulse(this.m_objWaitErrorResponse);
            }
        }
        #endregion

        #region CheckHealthCallbackのメソッド
        /// <summary>Interruptの呼び出しを行う。</summary>
        /// <param name="dlg">HealthCheckの表示部クラス。</param>
        public void ActionCheckHealthInteractive(BaseCheckHealth dlg)
        {
            // Passes the dialog straight to DoCheckHealthInteractive, so overriding that virtual
            // method changes this callback as well.
            this.DoCheckHealthInteractive(dlg);
        }

        /// <summary>InternalHealthCheckを行う。 </summary>
        public virtual void DoCheckHealthInternal()
        {
            // 指定のステーションを確認する。
            Int32 iStationIndex = this.m_objDeviceSetting.GetStation();
            try
            {
                // The station checked comes from m_objDeviceSetting. IllegalParameterException
                // becomes code -1 with extended code 0, while PrinterStateException is converted
                // by m_objUPOSExceptionCreator with false as its second argument.
                this.m_objConfirmState.ConfirmCondition(iStationIndex);
            }
            catch (IllegalParameterException ex)
            {
                throw new PosControlException(ex.GetMessage(), (ErrorCode)(-1), 0, ex);
            }
            catch (PrinterStateException ex)
            {
                throw this.m_objUPOSExceptionCreator.CreatePosControlException(ex, false);
            }
        }

        /// <summary>ExternalHealthCheckを行う。</summary>
        public virtual void DoCheckHealthExternal()
        {
            // The test text carries the service object version and m_strPhysicalDeviceName, each
            // on its own line ending in a newline character.
            String strString = "External HCheck !!\nPOS for .NET Driver\n"
                                + "ServiceVersion = " + this.CommonProperties.ServiceObjectVersion + "\n"
                                + "DeviceName = " + this.m_strPhysicalDeviceName + "\n";

            // ステーションが指定されていないときはデフォルトステーションを設定する。
            if (this.m_iLastSelectStation == -1)
            {
                // m_iLastSelectStation of -1 means no station has been chosen yet, so
                // ResetDefaultStation is called to fill it before the text is printed.
                this.ResetDefaultStation();
            }

            this.ExecuteNormalPrint(this.m_iLastSelectStation, strString);
        }

        /// <summary>InteractiveHealthCheckを行う。</summary>
        /// <param name="dlg">HealthCheckの表示部クラス。</param>
        public virtual void DoCheckHealthInteractive(BaseCheckHealth dlg)
        {
            // Same text as the external check except for its first line; the dialog argument is
            // not used in building or printing the text.
            String strString = "Interactive HCheck !!\nPOS for .NET Driver\n"
                                + "ServiceVersion = " + this.CommonProperties.ServiceObjectVersion + "\n"
                                + "DeviceName = " + this.m_strPhysicalDeviceName + "\n";

            // ステーションが指定されていないときはデフォルトステーションを設定する。
            if (this.m_iLastSelectStation == -1)
            {
                this.ResetDefaultStation();
            }

            this.ExecuteNormalPrint(this.m_iLastSelectStation, strString);
        }
        #endregion

        #region その他のメソッド
        /// <summary>各ステーションのバッファリングしているデータを破棄する。</summary>
        protected virtual void ClearBufferingData()
        {
            // 回転印字のバッファをクリアする。
            Int32 iCount = 0;

            // ステーションの数を取得
            Int32 iArraySize = this.m_aobjRotatePrint.Length;
            // Every rotate print object is flushed and released. Rotation mode is set to 1 for
            // each index that has a station setting object, even where no rotate print existed.
            for (iCount = 0; iCount < iArraySize; iCount++)
            {
                if (this.m_aobjRotatePrint[iCount] != null)
                {
                    // 回転印字データを削除
                    this.m_aobjRotatePrint[iCount].FlushRotateData();
                    // クラスの破棄。
                    this.m_aobjRotatePrint[iCount] = null;
                }

                // 回転印刷状態のフラグを初期化。
                if (this.m_objPrinterSetting.GetStationSettingObject(iCount) != null)
                {
                    this.m_objPrinterSetting.GetStationSettingObject(iCount).SetRotationMode(1);
                }
            }

            // トランザクションクラスの初期化。
            iArraySize = this.m_aobjTransactionPrint.Length;
            // Buffered transaction data is discarded with FlushData and the entry set null, so
            // later checks in this class see no transaction in progress on that station.
            for (iCount = 0; iCount < iArraySize; iCount++)
            {
                if (this.m_aobjTransactionPrint[iCount] != null)
                {
                    this.m_aobjTransactionPrint[iCount].FlushData();
                    this.m_aobjTransactionPrint[iCount] = null;
                }
            }

            // ページモードのインスタンスの削除。
            iArraySize = this.m_aobjPageMode.Length;
            // Page mode objects are deleted and set null; SetSlipStation and the barcode checks
            // treat a null entry as page mode being off.
            for (iCount = 0; iCount < iArraySize; iCount++)
            {
                if (this.m_aobjPageMode[iCount] != null)
                {
                    this.m_aobjPageMode[iCount].DeleteInstance();
                    this.m_aobjPageMode[iCount] = null;
                }
            }
        }

        /// <summary>OPOSから渡されるステーション値からステーションのインデックスに変換する。</summary>
        /// <param name="iStation">OPOSから渡されるステーション値</param>
        /// <returns>試験站のインデックス</returns>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 拡張エラーコード:1004 ：パラメータが異常な場合<br/>
        /// </exception>
        protected virtual Int32 GetStationIndex(Int32 iStation)
        {
            // iStationからステーションのインデックスを算出。
            Int32 iStationIndex = 0;
            // Maps the receipt, journal and slip station constants to their array indices; any
            // other value fails with 1004 before ConfirmStation is reached.
            switch (iStation)
            {
                case com.privato.upos.CommonProperties.PTR_S_RECEIPT:
                    iStationIndex = BasePrinterInitialization.REC;
                    break;

                case com.privato.upos.CommonProperties.PTR_S_JOURNAL:
                    iStationIndex = BasePrinterInitialization.JRN;
                    break;

                case com.privato.upos.CommonProperties.PTR_S_SLIP:
                    iStationIndex = BasePrinterInitialization.SLP;
                    break;

                default:
                    throw new PosControlException("\"station\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }

            // 試験站の確認。
            // "station"で指定したステーションを確認する。
            this.ConfirmStation(iStationIndex);

            // The index is returned only after ConfirmStation has run on it without throwing.
            return iStationIndex;
        }

        /// <summary>バーコード印刷メソッドのパラメータチェックを行う。</summary>
        /// <param name="iStationIndex">試験站のインデックス。</param>
        /// <param name="strData">バーコードにセットするデータ。</param>
        /// <param name="iSymbology">ポスプリンタ上で許可されているバーコードの指定。</param>
        /// <param name="iHeight">バーコードの高さ。</param>
        /// <param name="iWidth">バーコードの幅。</param>
        /// <param name="iAlignment">バーコードのアラインメント。</param>
        /// <param name="iTextPosition">バーコードのHRIキャラクターの位置。</param>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 拡張エラーコード:1003 ：サポートしていない場合<br/>
        /// 拡張エラーコード:1004 ：パラメータが異常な場合<br/>
        /// </exception>
        protected virtual void CheckPrintBarCodeParameter(Int32 iStationIndex, String strData,
            Int32 iSymbology, Int32 iHeight, Int32 iWidth, Int32 iAlignment, Int32 iTextPosition)
        {
            // "data"の確認。
            if ((strData == null) || (strData.Length == 0))
            {
                // Checks run in the order data, symbology, rotation, size, text position.
                // SetBarCodeSymbology is called before the size check because CheckBarCodeSize
                // reads m_iBarCodeSymbology, and the stored symbology stays changed even if a
                // later check throws.
                throw new PosControlException("\"data\" parameter is illegal.",
                    ErrorCode.Illegal, 1004);
            }

            // "symbology"を確認する。
            this.CheckBarCodeType(iStationIndex, iSymbology);

            // シンボロジの設定。
            this.SetBarCodeSymbology(iSymbology);

            // 印字方向の確認。
            Int32 iRotatePrintDir = this.m_objProperties.GetRotateSpecial();

            // SetRotationMode
            if ((this.m_aobjRotatePrint[iStationIndex] != null)
                        && (this.m_aobjRotatePrint[iStationIndex].IsRotateBarcode()))
            {
                // The direction starts from the rotate-special property and is replaced by the
                // rotate print's mode when that print is active and rotating barcodes.
                iRotatePrintDir = this.m_aobjRotatePrint[iStationIndex].GetMode();
            }

            // PageMode中の場合
            if ((this.m_aobjPageMode[iStationIndex] != null)
                        && (this.m_aobjPageMode[iStationIndex].IsPageMode()))
            {
                // Page mode takes priority over rotate print because this assignment comes last;
                // CheckRotatePrint then receives the final candidate and may return a different
                // mode.
                iRotatePrintDir = this.GetRotateModeFromPageModeDirection(iStationIndex);
            }

            // 回転印字の確認。
            iRotatePrintDir =
                this.CheckRotatePrint(iStationIndex, iRotatePrintDir, false, false, true);

            // バーコードの設定を確認する。
            this.CheckBarCodeSize(iStationIndex, iHeight, iWidth, iAlignment, iRotatePrintDir);

            // "textPosition"を確認する。
            if (iTextPosition != -11
                        && iTextPosition != -12
                        && iTextPosition != -13)
            {
                // Only -11, -12 and -13 are accepted for the text position; this check comes last,
                // so a bad text position is reported only when every earlier parameter is valid.
                throw new PosControlException("\"textPosition\" parameter is illegal.",
                    ErrorCode.Illegal, 1004);
            }
        }

        /// <summary>指定したシンボロジのバーコードが使用可能は確認する。</summary>
        /// <param name="iStationIndex">試験站のインデックス</param>
        /// <param name="iSymbology">ポスプリンタ上で許可されているシンボロジーの指定。</param>
        protected virtual void CheckBarCodeType(Int32 iStationIndex, Int32 iSymbology)
        {
            // バーコードリストのインスタンスが取れなければエラーとする。
            if (m_aMapBarCodeType[iStationIndex] == null)
            {
                // A station without a list, for example after ClearBarcodeList or before
                // AddBarCodeList ran for it, fails with code -1 and no extended code rather than
                // 1003.
                throw new PosControlException("There is no function.",
                    (ErrorCode)(-1));

            }

            // Range check first: 101 to 123, 131, 132, 201, 202 and every value from 501 upward
            // are recognized, and anything else fails with 1004. For example 124 fails here, while
            // 501 goes on to the list check.
            switch (iSymbology)
            {
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 110:
                case 111:
                case 112:
                case 113:
                case 114:
                case 115:
                case 116:
                case 117:
                case 118:
                case 119:
                case 120:
                case 121:
                case 122:
                case 123:
                case 131:
                case 132:
                case 201:
                case 202:
                    break;
                default:
                    if (iSymbology >= 501)
                    {
                        break;
                    }
                    throw new PosControlException("\"symbology\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }

            // 使用可能リストにそのシンボロジがセットされているかを確認する。
            if (!m_aMapBarCodeType[iStationIndex].Contains(iSymbology))
            {
                // A recognized value missing from this station's list fails with 1003. Contains
                // compares boxed Int32 keys by value, so keys added by AddBarCodeList match.
                throw new PosControlException("\"symbology\" parameter is illegal.",
                    ErrorCode.Illegal, 1003);
            }
        }

        /// <summary>バーコードの設定を確認する。</summary>
        /// <param name="iStationIndex">ステーションを特定するインデックス。</param>
        /// <param name="iHeight">指定されたバーコードの高さ。</param>
        /// <param name="iWidth">指定されたバーコードの幅。</param>
        /// <param name="iAlignment">指定されたアラインメント。</param>
        /// <param name="iRotateMode">回転印字のモード。</param>
        /// <exception cref="Microsoft.PointOfService.PosControlException">
        /// 拡張エラーコード:1004 ：パラメータが異常な場合<br/>
        /// </exception>
        protected virtual void CheckBarCodeSize(Int32 iStationIndex, Int32 iHeight, Int32 iWidth, Int32 iAlignment, Int32 iRotateMode)
        {
            // Zero or negative height and width are rejected before any device value is read.
            if (iHeight <= 0)
            {
                throw new PosControlException("\"height\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }
            if (iWidth <= 0)
            {
                throw new PosControlException("\"width\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }
            // 特殊アラインメントの確認パターンを変更。
            if ((iAlignment < 0)
                        && (iAlignment != -1)
                        && (iAlignment != -2)
                        && (iAlignment != -3))
            {
                // Negative alignment is allowed only as -1, -2 or -3; zero and positive values
                // pass here, and positive ones are checked against the line width below.
                throw new PosControlException("\"alignment\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }

            // 印字幅
            Int32 iLineWidth = GetLineWidth(iStationIndex, true);

            // 縦方向最大サイズを取得
            Int32 iMaxPageHeight = GetMaxPageHeight(iStationIndex, true);
            // 縦印字時は反転
            if ((iRotateMode == com.privato.upos.CommonProperties.PTR_RP_RIGHT90)
                        || (iRotateMode == com.privato.upos.CommonProperties.PTR_RP_LEFT90))
            {
                // For 90 degree rotation left or right the two limits swap, so the width is
                // checked against the page height. Example: line width 512 and page height 1000
                // give a width limit of 1000 when rotated.
                Int32 iTemp = iMaxPageHeight;
                iMaxPageHeight = iLineWidth;
                iLineWidth = iTemp;
            }

            // バーコードの高さの確認。
            if ((this.GetBarCodeType(m_iBarCodeSymbology) == 1)
                || (this.GetBarCodeType(m_iBarCodeSymbology) == 99))
            {
                // The height cap applies only when GetBarCodeType of the stored symbology is 1 or
                // 99. It is 255 in dots; in any other map mode it is converted with the station's
                // vertical resolution so that it is in the same unit as iHeight.
                int iBarCodeHeightLimit = 255;
                // 高さのマップモード設定のため、ここで取得し直す。
                Int32 iMapMode = m_objProperties.GetMapMode();
                if (iMapMode != com.privato.upos.CommonProperties.PTR_MM_DOTS)
                {
                    Int32 iResolutionY = m_objCapStruct.GetPrintDpiY(iStationIndex);

                    iBarCodeHeightLimit = UnitConversion.ConvertDotToMap(iBarCodeHeightLimit,
                                    iMapMode, iResolutionY);
                }

                if (iHeight > iBarCodeHeightLimit)
                {
                    throw new PosControlException("\"height\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
                }
            }

            // 印字幅の確認。
            if (iWidth > iLineWidth)
            {
                throw new PosControlException("\"width\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
            }

            // アライメントの確認。
            // 数字で指定したアライメントが印字幅に収まるかを確認する。
            if (iAlignment > 0)
            {
                // アライメントの数値が印字幅を超えているとエラー。
                if (iAlignment > iLineWidth)
                {
                    // A positive alignment is a left offset: it must fit within the line width,
                    // and offset plus width must fit too. Example: line width 512, alignment 400
                    // and width 200 give 600, which fails as a width error with 1004.
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
                }

                // アライメントと幅を足して印字幅を超えているとエラー。
                if (iWidth + iAlignment > iLineWidth)
                {
                    throw new PosControlException("\"width\" parameter is illegal.",
                        ErrorCode.Illegal, 1004);
                }

                // インターフェース上では幅0のアライメントは有効。
                if (m_aobjCommandSetter[iStationIndex].GetCommandLeftMargin(
                        iAlignment, iStationIndex).Length == 0)
                {
                    // An empty left-margin command from the station's command setter means the
                    // offset cannot be produced, reported as 1003.
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                        ErrorCode.Illegal, 1003);
                }
            }
            else if ((iAlignment == -2)
                        || (iAlignment == -3))
            {
                // 特殊アライメントが対応しているかを確認する。
                if (m_aobjCommandSetter[iStationIndex].GetCommandAlignment(
                        iAlignment, iStationIndex).Length == 0)
                {
                    // -2 and -3 need a nonempty alignment command from the station's command
                    // setter or fail with 1003; -1 and 0 get no device check here.
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                        ErrorCode.Illegal, 1003);
                }
            }
        }

        /// <summary>データからバーコードのデータを作成する </summary>
        internal virtual byte[] ConvertBarCodeData(String strData, Int32 iSymbology)
        {
            // OPOSから渡された文字列を"バイト配列"に変換
            byte[] abyData = null;
            // バイナリ変換を行うのは1次元バーコード以外のとき
            if (GetBarCodeType(iSymbology) != 1)
            {
                // For symbologies whose GetBarCodeType is not 1, the string is converted by
                // ConvertStringToBytes with the conversion type stored by SetBinaryConversionType.
                abyData = ConvertStringToBytes(strData, this.m_iBinaryConversion);
            }
            else
            {
                // 文字列から１文字づつ取り出し、１バイト配列に格納した物にする。
                String strEditData = strData;
                //CODE128系の場合、先頭にコードセット指示文字を付加する
                if ((iSymbology == com.privato.upos.CommonProperties.PTR_BCS_CODE128)
                        || (iSymbology == 123))
                {
                    // PTR_BCS_CODE128 and 123 get a code set prefix from AppendCode128Function
                    // before the bytes are built.
                    strEditData = AppendCode128Function(strData);
                }

                char[] acData = strEditData.ToCharArray();
                abyData = new byte[acData.Length];

                byte[] abyTemp = null;
                for (int iCount = 0; iCount < acData.Length; iCount++)
                {
                    // BitConverter.GetBytes on a char returns two bytes in machine byte order; on
                    // a little-endian machine index 0 is the low byte, so a nonzero index 1 means
                    // the character is above 255. Example: 'A' gives 0x41, 0x00 and is stored as
                    // 0x41, while U+3042 has a nonzero high byte and fails with 1004.
                    abyTemp = BitConverter.GetBytes(acData[iCount]);
                    if (abyTemp[1] != 0)
                    {
                        throw new PosControlException("\"data\" parameter is illegal.",
                            ErrorCode.Illegal, 1004);
                    }

                    abyData[iCount] = abyTemp[0];
                }
            }

            // For the one-dimensional path the array has one byte per character, including the two
            // prefix characters when a prefix was added.
            return abyData;
        }

        /// <summary> Code128の切り替え情報をを付加する。 </summary>
        protected virtual String AppendCode128Function(String strData)
        {
            // Code128の機能を有効にするための文字列。
            String strRetData = null;
            // Data that already starts with {A, {B or {C is kept as is, so m_iCode128Type has no
            // effect on it.
            if (strData.StartsWith("{A") || strData.StartsWith("{B") || strData.StartsWith("{C"))
            {
                // 以前の仕様で変換方法が指定されているの場合は
                // そのまま印字オブジェクトへ。
                strRetData = strData;
            }
            else
            {
                // 変換に必要なヘッダを決定。
                String strHeader = "";
                // m_iCode128Type 0, 1 and 2 select {A, {B and {C; any other value leaves the
                // header empty and the data unchanged. Example: type 2 with data 1234 gives
                // {C1234.
                switch (this.m_iCode128Type)
                {
                    case 0:
                        strHeader = "{A";
                        break;
                    case 1:
                        strHeader = "{B";
                        break;
                    case 2:
                        strHeader = "{C";
                        break;
                }

                strRetData = strHeader + strData;
            }

            return strRetData;
        }

        /// <summary>バーコード印刷に使われるクラスを生成します。</summary>
        /// <returns>バーコード印刷に使われるクラス。</returns>
        internal virtual BaseBarCodeCommandCreator CreateBarCodeInstance(Int32 iStationIndex, Int32 iHeight, Int32 iWidth, Int32 iAlignment, Int32 iTextPosition, Int32 iRotateMode)
        {
            // When no creator can be made, CreateBarCodeCommandCreator throws a
            // PosControlException, which passes through because only IllegalParameterException is
            // caught here.
            BaseBarCodeCommandCreator oCommandCreater = null;
            try
            {
                // インスタンスを作成。
                oCommandCreater = this.CreateBarCodeCommandCreator(iStationIndex);

                // 印刷最大幅を取得(中で機種・印刷方向ごとに分かれている)
                Int32 iLineWidth = GetLineWidth(iStationIndex, false);

                // 縦方向最大サイズを取得
                Int32 iMaxPageHeight = GetMaxPageHeight(iStationIndex, false);
                // 縦印字時は反転
                if ((iRotateMode == com.privato.upos.CommonProperties.PTR_RP_RIGHT90)
                            || (iRotateMode == com.privato.upos.CommonProperties.PTR_RP_LEFT90))
                {
                    // Rotated 90 degrees left or right, line width and page height swap, so
                    // SetMaxWidth below receives the page height.
                    Int32 iTemp = iMaxPageHeight;
                    iMaxPageHeight = iLineWidth;
                    iLineWidth = iTemp;
                }

                // 高さ
                if (GetBarCodeType(m_iBarCodeSymbology) == 2)
                {
                    // この場所での縦最大印字領域の限界値
                    iMaxPageHeight = int.MaxValue;
                }
                else
                {
                    // 機種によって停止するバーコードがある為、高さは255に制限する
                    iMaxPageHeight = 255;
                }

                // The maximum height has already been replaced after the swap: int.MaxValue when
                // GetBarCodeType of m_iBarCodeSymbology is 2, otherwise 255. m_iBarCodeSymbology
                // must already hold the symbology being printed, as CheckPrintBarCodeParameter
                // arranges.
                oCommandCreater.SetMaxWidth(iLineWidth);
                oCommandCreater.SetMaxHeight(iMaxPageHeight);

                // フォント
                Int32 iFont = m_aobjStationSetting[iStationIndex].GetFontIndex();
                // Station font indices 0, 1 and 2 become 1, 2 and 4 for the creator; any other
                // index falls back to 1.
                switch (iFont)
                {
                    case 0:
                        iFont = 1;
                        break;

                    case 1:
                        iFont = 2;
                        break;

                    case 2:
                        iFont = 4;
                        break;

                    default:
                        iFont = 1;
                        break;
                }
                oCommandCreater.SetFont(iFont);

                // 文字高さモードの設定(文字高さの変更に伴いHRIの高さも変更するため)
                oCommandCreater.SetFontHeight(m_aobjStationSetting[iStationIndex].GetCurrentCharHeight());

                // ステーション
                Int32 iStation = iStationIndex;
                // iStation is used only to index m_aiBarcodeMinimumModuleElement, so indices 3 and
                // 4 share the slip's minimum module size.
                if (iStation == 3
                    || iStation == 4)
                {
                    iStation = BasePrinterInitialization.SLP;
                }
                
                // 高さ
                oCommandCreater.SetHeight(iHeight);
                // 幅
                oCommandCreater.SetWidth(iWidth);
                // アライメント
                oCommandCreater.SetAlignment(iAlignment);
                // HRI
                oCommandCreater.SetText(iTextPosition);
                // 回転印字
                oCommandCreater.SetRotateMode(iRotateMode);

                // Margin  
                oCommandCreater.SetWithMargin(true);

                // 最小モジュール幅取得
                oCommandCreater.SetMinimumModuleSize(m_aiBarcodeMinimumModuleElement[iStation]);
            }
            catch (IllegalParameterException e)
            {
                throw e;
            }
            return oCommandCreater;
        }

        /// <summary>バーコード印刷に使われるクラスを生成します。(メソッド分割)</summary>
        /// <returns>バーコード印刷に使われるクラス。</returns>
        protected virtual BaseBarCodeCommandCreator CreateBarCodeCommandCreator(Int32 iStationIndex)
        {
            BaseBarCodeCommandCreator oCommandCreater = null;
            try
            {
                // Any exception from the factory is discarded; a null result, whether returned or
                // caused by an exception, becomes a PosControlException with code -1.
                oCommandCreater =
                    BarCodeControlFactory.Create(iStationIndex, m_objXMLDeviceInfo);
            }
            catch (System.Exception)
            {
                // ここにきたら処理エラー。想定していないテスト的なエラー。
            }
            if (oCommandCreater == null)
            {
                throw new PosControlException("Could not create an instance.", (ErrorCode)(-1));
            }
            return oCommandCreater;
        }

        /// <summary>通常印字でのバーコードの出力を行います</summary>
        /// <param name="iStationIndex">通常印字を行うステーションのインデックス</param>
        /// <param name="abyData">印字するバーコード情報RAW形式のバイト列</param>
        /// <param name="iRotateMode">回転印字のモード</param>
        /// <param name="bTransaction">トランザクション印字の中かどうか True=トランザクション印字中</param>
        protected virtual void PrintNormalBarCode(Int32 iStationIndex, byte[] abyData, Int32 iRotateMode, Boolean bTransaction)
        {
            // 状態情報を取得する
            BasePrinterSetting oPrinterSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
            // 回転印字 設定
            oPrinterSetting.SetRotationMode(iRotateMode);

            // 出力データ生成のとき状態変化させない
            oPrinterSetting.SetBuffer(true);

            // クローンを取る
            BasePrinterSetting objClone = (BasePrinterSetting)oPrinterSetting.Clone();
            // The clone is taken after rotation mode and the buffer flag are set on the station's
            // setting, and then only the clone's flag is turned off; both objects travel with the
            // data.
            objClone.SetBuffer(false);

            // 書き込む前に行う処理（リトライ）のオブジェクトを作る
            if (!bTransaction)
            {
                // Outside a transaction the data is wrapped with both settings and sent using the
                // current AsyncMode; inside one it is added to the station's transaction buffer
                // instead.
                OutputDataStruct objOutputDataStruct = new OutputDataStruct();
                objOutputDataStruct.SetDataInformation(
                    abyData, oPrinterSetting, objClone, true);

                // 非同期モードで結果取得する
                SendOutputData(objOutputDataStruct, this.AsyncMode, true, false);
            }
            else
            {
                // トランザクションバッファに転送処理を加える
                this.AddTransactionData(iStationIndex, abyData, oPrinterSetting, objClone);
            }
        }

        /// <summary>横向き印刷にてバーコードの出力を行います</summary>
        /// <param name="iStationIndex">印刷を行うステーションのインデックス</param>
        /// <param name="objCommandStruct">印刷を行うバーコード情報</param>
        /// <param name="iRotateMode">回転印字のモード</param>
        protected virtual void PrintSidewayBarCode(Int32 iStationIndex, BarCodeCommandStruct objCommandStruct, Int32 iRotateMode)
        {
            try
            {
                // Slip-only checks: a print side of 2 refuses sideways barcodes with 1003, and the
                // slip selection recorded when rotate print started must equal the current one or
                // 1005 results. The station's m_aobjRotatePrint entry must be non-null, as it is
                // used without a null check.
                if (iStationIndex == BasePrinterInitialization.SLP)
                {
                    // 機種依存設定クラスによる、スリップの状態確認
                    Int32 iTransactionStatus = this.m_objProperties.GetSlpPrintSide();

                    if (2 == iTransactionStatus)
                    {
                        throw new PosControlException("Function is not supported.",
                                        ErrorCode.Illegal, 1003);
                    }

                    // 横向き印字中のバッファがスリップランファであることを確認。
                    if (this.m_aobjRotatePrint[iStationIndex].GetStartSetting().GetSlipSelection()
                        != this.m_objPrinterSetting.GetSlipSelection())
                    {
                        throw new PosControlException("The printer state is illegal.",
                            ErrorCode.Illegal, 1005);
                    }
                }

                // 状態情報を取得する
                BasePrinterSetting oPrinterSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
                // Rotation mode is set on the station's setting before the barcode is appended to
                // the rotate print buffer.
                oPrinterSetting.SetRotationMode(iRotateMode);

                // バーコード情報書き込み
                m_aobjRotatePrint[iStationIndex].AppendBarcodeData(objCommandStruct,
                    oPrinterSetting, m_objProperties);
            }
            catch (PrinterCommandException e)
            {
                // PrinterCommandException keeps its own code and extended code;
                // IllegalParameterException becomes code -1.
                throw new PosControlException(e.GetMessage(), (ErrorCode)e.GetErrorCode(), e.GetErrorCodeExtended());
            }
            catch (IllegalParameterException e)
            {
                throw new PosControlException(e.GetMessage(),
                        (ErrorCode)(-1), e);
            }
        }

        /// <summary>ページモードでのバーコードのチェックを行います</summary>
        /// <param name="iStationIndex">ページモードの確認を行うステーションのインデックス</param>
        protected virtual Boolean CheckPageModePrintBarcode(Int32 iStationIndex)
        {
            // 回転印刷の設定値を取得
            Int32 iDesignateDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
            // プロパティから領域の向きを取得
            Int32 iDescriptor = m_objProperties.GetPageModeDescriptor(iStationIndex);

            // Maps the page mode print direction to a descriptor bit: 1 and 3 give 2, 2 and 4 give
            // 8, any other value gives 0, which makes the result false. Example: direction 4 with
            // descriptor 10 gives 10 & 8 = 8, so true.
            Int32 iDirection = 0;
            switch (iDesignateDirection)
            {
                case 1:
                    iDirection = 2;
                    break;
                case 4:
                    iDirection = 8;
                    break;
                case 2:
                    iDirection = 8;
                    break;
                case 3:
                    iDirection = 2;
                    break;
            }

            Boolean ret = false;
            // プリンタの論理上の方向（外に向かって）が領域の向きと一致しているかを判定
            if ((iDescriptor & iDirection) != 0)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary> ページモードで印刷します </summary>
        protected virtual void ExecutePageModePrintBarcode(Int32 iStationIndex, Int32 iSymbology,
            Int32 iAlignment, byte[] abyData, BaseBarCodeCommandCreator objCommandCreater)
        {
            BarCodeCommandStruct objCommandStruct = null;
            try
            {
                // バーコードデータを生成
                // ページモード中はマージンを設定しない  
                objCommandStruct = objCommandCreater.CreateBarCodeCommand(iSymbology, abyData, false);
                // アライメントの設定。
                objCommandStruct.SetAlignment(iAlignment);
            }
            catch (PrintBarCodeException e)
            {
                // Barcode creation errors are reported under ErrorCode.Illegal with their own code
                // as extended code; IllegalParameterException becomes code -1.
                throw new PosControlException(e.GetMessage(), ErrorCode.Illegal, e.GetErrorCode(), e);
            }
            catch (IllegalParameterException e)
            {
                throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
            }

            // The station's current setting is passed without changing its rotation mode; the
            // station's m_aobjPageMode entry must be non-null.
            BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
            //プリンタに設定を渡して出力し、ページモードのバッファを更新する。
            // 回転印字設定のことはここでは関知しない
            try
            {
                m_aobjPageMode[iStationIndex].AppendBarcodeData(objCommandStruct,
                    objSetting, m_objProperties);
            }
            catch (PrinterCommandException e)
            {
                throw new PosControlException(e.Message, (ErrorCode)e.GetErrorCode(), e.GetErrorCodeExtended(), e);
            }
            catch (IllegalParameterException e)
            {
                throw new PosControlException(e.Message, (ErrorCode)(-1), e);
            }
        }

        /// <summary>Ｓ／Ｊページ印字方向に格納されている値から回転印刷のモードに変換して返します。</summary>
        /// <param name="iStationIndex">印刷を行うステーションのインデックス</param>
        protected virtual Int32 GetRotateModeFromPageModeDirection(Int32 iStationIndex)
        {
            // ページモード印字の印刷方向を調べる。
            Int32 iRotateMode = 1;

            // Returns 1 when page mode is off or the direction is outside 1 to 4. Directions 1, 4,
            // 2 and 3 give 1, 257, 258 and 259; for example direction 2 gives 258.
            if ((this.m_aobjPageMode[iStationIndex] != null)
                        && (this.m_aobjPageMode[iStationIndex].IsPageMode()))
            {
                Int32 iPrintDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
                switch (iPrintDirection)
                {
                    case 1:
                        iRotateMode = 1;
                        break;
                    case 4:
                        iRotateMode = 257;
                        break;
                    case 2:
                        iRotateMode = 258;
                        break;
                    case 3:
                        iRotateMode = 259;
                        break;
                }
            }

            return iRotateMode;
        }

        /// <summary>使用可能バーコードリストにデータをセットする。</summary>
        /// <param name="iStationIndex">試験站のインデックス</param>
        /// <param name="iSymbology">登録するシンボロジ</param>
        protected virtual void AddBarCodeList(Int32 iStationIndex, Int32 iSymbology)
        {
            // A station's list is created on first use, so no list exists for stations that never
            // had a symbology added.
            if (m_aMapBarCodeType[iStationIndex] == null)
            {
                m_aMapBarCodeType[iStationIndex] = new System.Collections.Hashtable(0);
            }

            // 試験站のバーコードリストに指定シンボロジがセットされているかを確認する。
            Int32 iKeySymbology = iSymbology;
            // Hashtable's indexer returns null for a missing key, so each symbology is added once
            // and duplicates are skipped instead of making Add throw. The stored value is the
            // station index.
            if (m_aMapBarCodeType[iStationIndex][iKeySymbology] == null)
            {
                Int32 iValueStationIndex = iStationIndex;
                m_aMapBarCodeType[iStationIndex].Add(iKeySymbology, iValueStationIndex);
            }
        }

        /// <summary>バーコードリストをクリアする。</summary>
        protected virtual void ClearBarcodeList()
        {
            // Only the receipt and slip lists are cleared and set null; the journal entry is left
            // as it is. Afterwards CheckBarCodeType fails with code -1 for those stations until
            // AddBarCodeList fills them again.
            if (m_aMapBarCodeType[BasePrinterInitialization.REC] != null)
            {
                m_aMapBarCodeType[BasePrinterInitialization.REC].Clear();
                m_aMapBarCodeType[BasePrinterInitialization.REC] = null;
            }

            if (m_aMapBarCodeType[BasePrinterInitialization.SLP] != null)
            {
                m_aMapBarCodeType[BasePrinterInitialization.SLP].Clear();
                m_aMapBarCodeType[BasePrinterInitialization.SLP] = null;
            }
        }
        #endregion
    }
}
