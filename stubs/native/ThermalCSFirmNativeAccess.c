/*
 * Stand-in for ThermalCSFirmNativeAccess.dll, the native module whose T() the POS printer service
 * (com.privato.upos.pntr.CommonPrinterService, used by Thermal1stII) asks when a device is
 * claimed. A result that is a multiple of ten arms the service's timed refusal: after that many
 * seconds every Claim/Enable fails with ErrorCode.Extended. That check stays in force, so this
 * stand-in always returns a multiple of ten: the largest one not above the limit it is given
 * (iParam2), never less than ten. The data (the device's serial number) is not used.
 */
int T(const unsigned char *abyData, int iParam1, int iParam2)
{
	int iResult = (iParam2 / 10) * 10;
	(void) abyData;
	(void) iParam1;
	return iResult < 10 ? 10 : iResult;
}
