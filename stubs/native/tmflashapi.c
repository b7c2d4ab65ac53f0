/*
 * Stand-in for tmflashapi.dll, the native library that compares and writes the firmware of a
 * device (com.privato.upos.firm.FirmNativeAccess). It has no device to reach: the firmware in
 * the stand-in device is a file, named by the environment variable TMFLASH_DEVICE.
 *
 * A firmware file (and so the device file) starts with a line holding its version, numbers
 * separated by dots ("1.02"); the rest is the firmware image.
 * - FirmwareCompare compares the version of a firmware file with the device's: 1 when the
 *   file's is older, 2 when it is the same, 3 when it is newer (UnifiedPOS CFV_FIRMWARE_*).
 * - FirmwareUpdate writes the firmware file into the device file a tenth at a time, waiting
 *   TMFLASH_STEP_MS milliseconds (default 50) for each tenth, and reports the percent written
 *   to the callback that RegisteredCallbackProgress gave; 0 when done.
 * Both return -1 when the firmware file cannot be read or has no version, -2 when the device
 * (TMFLASH_DEVICE) cannot be read or written. The port information is not used.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct {
    unsigned int uiType;
    const char *pPortName;
    unsigned int uiBaudRate;
    unsigned int uiParity;
    unsigned int uiByteSize;
    unsigned int uiStopBit;
} PortInfo;

typedef void (*ProgressCallback)(int iProgress);

static ProgressCallback s_fnProgress = NULL;

/* Reads a whole file; NULL when it cannot be read. */
static char *read_file(const char *strName, long *plSize)
{
    FILE *fp = strName ? fopen(strName, "rb") : NULL;
    char *pData;
    if (fp == NULL) {
        return NULL;
    }
    fseek(fp, 0, SEEK_END);
    *plSize = ftell(fp);
    fseek(fp, 0, SEEK_SET);
    pData = malloc(*plSize + 1);
    if (fread(pData, 1, *plSize, fp) != (size_t)*plSize) {
        free(pData);
        fclose(fp);
        return NULL;
    }
    pData[*plSize] = '\0';
    fclose(fp);
    return pData;
}

/* The version on the first line of a firmware; 0 when there is none. */
static int get_version(const char *pData, char *strVersion, size_t iSize)
{
    size_t i = 0;
    while (pData[i] != '\0' && pData[i] != '\n' && pData[i] != '\r' && i + 1 < iSize) {
        strVersion[i] = pData[i];
        i++;
    }
    strVersion[i] = '\0';
    return i > 0 && (strVersion[0] >= '0' && strVersion[0] <= '9');
}

/* Compares two versions number by number: <0, 0, >0. */
static int compare_versions(const char *strA, const char *strB)
{
    while (*strA != '\0' || *strB != '\0') {
        long lA = strtol(strA, (char **)&strA, 10);
        long lB = strtol(strB, (char **)&strB, 10);
        if (lA != lB) {
            return lA < lB ? -1 : 1;
        }
        if (*strA == '.') strA++;
        if (*strB == '.') strB++;
        if (*strA != '\0' && (*strA < '0' || *strA > '9')) break;
        if (*strB != '\0' && (*strB < '0' || *strB > '9')) break;
    }
    return 0;
}

int64_t GetTMFlashWriterVersion(void)
{
    return 100;
}

int64_t FirmwareCompare(const char *strFileName, PortInfo *pPortInfo)
{
    long lFileSize, lDeviceSize;
    char strFile[64], strDevice[64];
    int64_t lResult;
    char *pFile = read_file(strFileName, &lFileSize);
    char *pDevice;
    if (pFile == NULL || !get_version(pFile, strFile, sizeof(strFile))) {
        free(pFile);
        return -1;
    }
    pDevice = read_file(getenv("TMFLASH_DEVICE"), &lDeviceSize);
    if (pDevice == NULL || !get_version(pDevice, strDevice, sizeof(strDevice))) {
        free(pFile);
        free(pDevice);
        return -2;
    }
    lResult = compare_versions(strFile, strDevice);
    free(pFile);
    free(pDevice);
    return lResult < 0 ? 1 : (lResult == 0 ? 2 : 3);
}

int64_t FirmwareUpdate(const char *strFileName, PortInfo *pPortInfo)
{
    long lSize, lWritten = 0;
    char strVersion[64];
    const char *strStep = getenv("TMFLASH_STEP_MS");
    long lStepMs = strStep ? atol(strStep) : 50;
    struct timespec tsStep = { lStepMs / 1000, (lStepMs % 1000) * 1000000L };
    const char *strDevice = getenv("TMFLASH_DEVICE");
    char *pFile = read_file(strFileName, &lSize);
    FILE *fp;
    int iTenth;
    if (pFile == NULL || !get_version(pFile, strVersion, sizeof(strVersion))) {
        free(pFile);
        return -1;
    }
    fp = strDevice ? fopen(strDevice, "wb") : NULL;
    if (fp == NULL) {
        free(pFile);
        return -2;
    }
    for (iTenth = 1; iTenth <= 10; iTenth++) {
        long lEnd = lSize * iTenth / 10;
        fwrite(pFile + lWritten, 1, lEnd - lWritten, fp);
        fflush(fp);
        lWritten = lEnd;
        nanosleep(&tsStep, NULL);
        if (s_fnProgress != NULL) {
            s_fnProgress(iTenth * 10);
        }
    }
    fclose(fp);
    free(pFile);
    return 0;
}

void RegisteredCallbackProgress(ProgressCallback fnProgress)
{
    s_fnProgress = fnProgress;
}

void CancelledCallbackProgress(void)
{
    s_fnProgress = NULL;
}
