/*
 * Keeps statistics per string category. Open takes a data struct, a port, the list of category
 * names and a save file name, and the other members each name a category for counting, setting,
 * reset, retrieve, update, save or item changes. Print counts arrive as the StatisticsPrintStruct
 * that the cmd interfaces return. NotifyInitialization takes a start flag with the shared reset
 * counter.
 */
namespace com.privato.upos.stat
{
    public interface BaseStatistics
    {
        void SetPrintData(StatisticsPrintStruct objPrintStruct);
        void Open(StatisticsDataStruct objDataStruct, com.privato.pos.comm.BasePortControl objPortControl, string[] strCategories, string strSaveFileName);
        void Close();
        void ResetStatistics(string strCategory, string statisticsBuffer);
        string RetrieveStatistics(string strCategory, string statisticsBuffer);
        void UpdateStatistics(string strCategory, string statisticsBuffer);
        void CountData(string strCategory, int iStatisticsID, int iValue);
        void SetData(string strCategory, int iStatisticsID, string strValue);
        void SaveStatisticsData(string strCategory, bool bRelease);
        void UpdateItemProperty(string strCategory, int iStatisticsID, string strItemName, string strValue);
        void NotifyInitialization(bool bStart, int iResetCounter);
        void CountLockPositionChange(string strCategory, int iKeyPosition);
        void SetGetDeviceDataFlag(bool bGetDeviceDataFlag);
        string GetStatisticsData(string strCategory, string strSysName);
    }
    /// <summary>
    /// Holds only constants, in groups whose values overlap. The value 1 is DVS_DATA_KIND_RESET,
    /// DVS_RESOURCE_JAR, PARSEMODE_UPOSSTAT and DVS_CMD_TYPE_GSI at once, so a bare int means
    /// nothing without knowing its group. The DVS_TYPE_ values (11 to 13) and the DVS_ATTR_ values
    /// (101 to 115) collide with no other group.
    /// </summary>
    public struct StatisticsInternalConst
    {
        public const int DVS_DATA_KIND_COUNT = 0;
        public const int DVS_DATA_KIND_RESET = 1;
        public const int DVS_DATA_KIND_SAVE = 2;
        public const int DVS_RESOURCE_JAR = 1;
        public const int DVS_RESOURCE_SAVE = 2;
        public const int DVS_RESOURCE_TEXT = 3;
        public const int DVS_TYPE_STRING = 11;
        public const int DVS_TYPE_NUMERIC = 12;
        public const int DVS_TYPE_HOURS = 13;
        public const int DVS_ATTR_ID = 101;
        public const int DVS_ATTR_GROUP = 102;
        public const int DVS_ATTR_TYPE = 103;
        public const int DVS_ATTR_DEFINE = 104;
        public const int DVS_ATTR_COUNT_MODE = 105;
        public const int DVS_ATTR_RETRIEVE = 106;
        public const int DVS_ATTR_UPDATE = 107;
        public const int DVS_ATTR_RESET = 108;
        public const int DVS_ATTR_SAVE = 109;
        public const int DVS_ATTR_DEFAULT_VALUE = 110;
        public const int DVS_ATTR_FAILED_VALUE = 111;
        public const int DVS_ATTR_READ_COMMAND = 112;
        public const int DVS_ATTR_UPDATE_COMMAND = 113;
        public const int DVS_ATTR_RESET_COMMAND = 114;
        public const int DVS_ATTR_SURELY = 115;
        public const int PARSEMODE_UPOSSTAT = 1;
        public const int PARSEMODE_SAVEDATA = 2;
        public const int PARSEMODE_DEVICE = 3;
        public const int PARSEMODE_STATISTICS = 4;
        public const int DVS_CMD_TYPE_GSI = 1;
        public const int DVS_CMD_TYPE_GSG = 2;
    }
}
