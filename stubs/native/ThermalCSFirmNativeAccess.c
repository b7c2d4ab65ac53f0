/*
 * Stand-in for ThermalCSFirmNativeAccess.dll, the native module whose T() the POS printer service
 * (declared in com.privato.upos.pntr.CommonPrinterService) asks in Thermal1stII.InitSoftware, with the
 * device's serial number and the limit 480. Thermal1stII asks it only when statistics are on and its
 * DeviceDescription is "MIVOLIX TM-T88III Printer" (its own; no registered service has it), from
 * InitializeStatistics (the first enable, under a POS for .NET older than 1.11) and from NotifyInitComplete
 * (an initialization found a device of another serial number). A result that is a multiple of ten arms
 * the timed refusal: that many seconds later Thermal1stII.CheckOpenClaimEnable, which printing, DirectIO,
 * cutting and most properties run, throws ErrorCode.Extended (extended 0), and does so from then on; Claim
 * and Enable are not refused. That check stays in force, so this stand-in always returns a multiple of
 * ten: the largest one not above the limit it is given (iParam2), never less than ten. The data (the
 * device's serial number) is not used.
 */
int T(const unsigned char *abyData, int iParam1, int iParam2)
{
	int iResult = (iParam2 / 10) * 10;
	(void) abyData;
	(void) iParam1;
	return iResult < 10 ? 10 : iResult;
}
