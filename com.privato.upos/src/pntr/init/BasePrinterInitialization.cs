/*
 * Runs printer start-up over a BasePortControl given through SetPortControl, with listeners of
 * type NotifyInitComplete that each receive a PrinterInitializeEvent. InitializeDevice comes in
 * three overloads: the second adds a reset counter and the third also adds a power-reset flag.
 * That int counter appears again in GetResetCounter, CheckInitializeProgress and the initialize
 * methods of the state, callback and statistics interfaces. The rest reads and writes device
 * details such as language, paper size, memory switches, firmware data and the last ASB values.
 */
namespace com.privato.upos.pntr.init
{
    using com.privato.pos.comm;
    using com.privato.upos.pntr.state;

    public delegate void NotifyInitComplete(PrinterInitializeEvent objEvent);
    public interface BasePrinterInitialization
    {
        /// <summary>
        /// Station indexes: receipt, slip, journal.
        /// </summary>
        const int REC = 0;
        /// <summary>
        /// SLP and JRN continue the numbering 0, 1, 2. The three values equal BaseStationSetting's
        /// RECEIPT, SLIP and JOURNAL, so the two sets can be mixed as plain ints.
        /// </summary>
        const int SLP = 1;
        const int JRN = 2;
        void SetPortControl(BasePortControl port);
        void SetInitializeTimeout(long lTimeout);
        void SetInitializeThreadTime(long lTime);
        int GetSlipFunction();
        int GetLanguageType();
        void SetLanguageType(int iLanguageType);
        int GetReceiptPaperSize();
        void SetReceiptPaperSize(int iReceiptPaperSize);
        void SetColorSetting(int iColorSetting);
        void SetAutoPowerOff(int iPowerOff);
        void Set_service(Service.com.privato.upos.BaseGetConfirmState service);
        int GetFirmID();
        string GetFirmVersion();
        string GetSerialNo();
        int GetOtherFunction();
        void SetPrinterSetting(byte[] abyCommand);
        /// <summary>
        /// The three last-ASB getters return ints of the kinds that BaseStateAnalyzer's AnalyzeASB,
        /// AnalyzeExtASB and AnalyzeInkASB accept.
        /// </summary>
        int GetLastASB();
        int GetLastExtASB();
        int GetLastInkASB();
        PrinterStateCapStruct GetPrinterStateCapStruct();
        int GetNullDataSize();
        void SetNullDataSize(int iDataSize, bool bClaim);
        void Close();
        void InitializeDevice();
        void InitializeDevice(int iResetCounter);
        void InitializeDevice(int iResetCounter, bool bPowerReset);
        int GetResetCounter();
        void SetDeviceSetting(int iID, object objSetting);
        object GetDeviceSetting(int iID);
        /// <summary>
        /// The first overload takes a whole byte array for a memory number. The second takes a
        /// switch number and an on/off flag for that memory number.
        /// </summary>
        void SetMemorySwitch(int iMemoryNo, byte[] abySetting);
        void SetMemorySwitch(int iMemoryNo, int iSwitchNo, bool bOn);
        void SetNVImageSetting(string strLogicalName, int iLevel);
        int CheckInitializeProgress(int iResetCounter);
        void CheckDetailInformation(bool bFlag);
        void AddPrinterInitializeListener(NotifyInitComplete objListener);
        void RemovePrinterInitializeListener(NotifyInitComplete objListener);
    }
    
}
