/*
 * Stand-in for ThermalCSKbdHook.dll, the native keyboard hook that
 * com.privato.uposcommon.hook.KbdHookInterface reaches. The hook catches the input of a card reader
 * (MSR, device type 0) and of a keylock (device type 1) that sit on the keyboard, among the keys,
 * and hands it on to the callback that KbdHookStart was given.
 *
 * Here the keyboard is a file named by the environment variable KBDHOOK_INPUT (read when a hook
 * starts); a run appends lines to it:
 * - a line that starts with a digit holds key codes, decimal or hexadecimal (0x..), separated by
 *   blanks or commas. The codes that the keylock hook was started with (its sentinel: the scan code
 *   of each key position, position 1 first) are the keylock's and are handed on one by one (one
 *   byte each); the other codes are the keyboard's and are passed over.
 * - any other line that is not empty is the data of one card, handed on whole to the MSR hook.
 * A started hook hands on only what is appended after it started: a thread per device type watches
 * the file every 20 ms. KbdHookGetKeylockPosition gives the position of the latest keylock code in
 * the whole file (-1: none, or the keylock hook is not started). The MSR sentinel is not used.
 * Results are those of HookConst: 0; -1 the thread cannot start; -3/-4 MSR/keylock hook already
 * started; -13 the hook is not started; -40/-50 wrong device type.
 */
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define DEV_MSR 0
#define DEV_KEYLOCK 1
#define MAX_CODES 64

typedef void (*KbdDataCallBack)(int iDevType, const void *pData, int iLength);

typedef struct {
    int bStarted;             /* the hook is started */
    int bRunning;             /* its thread runs */
    int bStop;                /* asks the thread to end */
    pthread_t thread;
    long lOffset;             /* how far the thread has read the file */
    char *strFile;            /* KBDHOOK_INPUT when the hook started; NULL: no input */
    int aiCode[MAX_CODES];    /* keylock: scan code of each position */
    int iCodes;
    KbdDataCallBack fnCallBack;
} Hook;

static Hook s_aHook[2];
static pthread_mutex_t s_mutex = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t s_cond = PTHREAD_COND_INITIALIZER;

/* The key position of a keylock code, 0 for another key. */
static int key_position(const Hook *pHook, long lCode)
{
    int i;
    for (i = 0; i < pHook->iCodes; i++) {
        if (pHook->aiCode[i] == lCode) {
            return i + 1;
        }
    }
    return 0;
}

/*
 * Reads the complete lines of the file from *plOffset on and moves *plOffset past them. With
 * bDeliver, hands on what belongs to the device type. Returns the position of the latest keylock
 * code read (-1: none).
 */
static int read_lines(int iDevType, long *plOffset, int bDeliver)
{
    Hook *pHook = &s_aHook[iDevType];
    FILE *fp = pHook->strFile ? fopen(pHook->strFile, "rb") : NULL;
    char strLine[4096];
    int iPosition = -1;
    if (fp == NULL) {
        return -1;
    }
    fseek(fp, 0, SEEK_END);
    if (ftell(fp) < *plOffset) {
        *plOffset = 0;  /* the file was made anew */
    }
    fseek(fp, *plOffset, SEEK_SET);
    while (fgets(strLine, sizeof strLine, fp) != NULL) {
        size_t iLength = strlen(strLine);
        if (strLine[iLength - 1] != '\n') {
            break;  /* not written out yet */
        }
        *plOffset += (long)iLength;
        while (iLength > 0 && (strLine[iLength - 1] == '\n' || strLine[iLength - 1] == '\r')) {
            strLine[--iLength] = '\0';
        }
        if (isdigit((unsigned char)strLine[0])) {
            char *p = strLine;
            while (*p != '\0') {
                char *pEnd;
                long lCode;
                int iPos;
                if (*p == ' ' || *p == '\t' || *p == ',') {
                    p++;
                    continue;
                }
                lCode = strtol(p, &pEnd, (p[0] == '0' && (p[1] == 'x' || p[1] == 'X')) ? 16 : 10);
                if (pEnd == p) {
                    break;
                }
                p = pEnd;
                iPos = iDevType == DEV_KEYLOCK ? key_position(pHook, lCode) : 0;
                if (iPos > 0) {
                    unsigned char byCode = (unsigned char)lCode;
                    iPosition = iPos;
                    if (bDeliver) {
                        pHook->fnCallBack(DEV_KEYLOCK, &byCode, 1);
                    }
                }
            }
        } else if (iLength > 0 && iDevType == DEV_MSR && bDeliver) {
            pHook->fnCallBack(DEV_MSR, strLine, (int)iLength);
        }
    }
    fclose(fp);
    return iPosition;
}

/* The thread of a hook: hands on what is appended to the file until it is asked to end. */
static void *watch(void *pArg)
{
    int iDevType = (int)(intptr_t)pArg;
    Hook *pHook = &s_aHook[iDevType];
    pthread_mutex_lock(&s_mutex);
    while (!pHook->bStop) {
        struct timespec ts;
        pthread_mutex_unlock(&s_mutex);
        read_lines(iDevType, &pHook->lOffset, 1);
        pthread_mutex_lock(&s_mutex);
        clock_gettime(CLOCK_REALTIME, &ts);
        ts.tv_nsec += 20000000L;
        if (ts.tv_nsec >= 1000000000L) {
            ts.tv_sec++;
            ts.tv_nsec -= 1000000000L;
        }
        if (!pHook->bStop) {
            pthread_cond_timedwait(&s_cond, &s_mutex, &ts);
        }
    }
    pthread_mutex_unlock(&s_mutex);
    return NULL;
}

int KbdHookStart(int iDevType, const int *aiSentinel, int iCount, KbdDataCallBack fnCallBack)
{
    Hook *pHook;
    const char *strFile = getenv("KBDHOOK_INPUT");
    if (iDevType != DEV_MSR && iDevType != DEV_KEYLOCK) {
        return -40;
    }
    pHook = &s_aHook[iDevType];
    pthread_mutex_lock(&s_mutex);
    if (pHook->bStarted) {
        pthread_mutex_unlock(&s_mutex);
        return iDevType == DEV_MSR ? -3 : -4;
    }
    pHook->iCodes = iCount < MAX_CODES ? iCount : MAX_CODES;
    memcpy(pHook->aiCode, aiSentinel, sizeof(int) * (size_t)pHook->iCodes);
    pHook->fnCallBack = fnCallBack;
    pHook->strFile = (strFile != NULL && strFile[0] != '\0') ? strdup(strFile) : NULL;
    pHook->lOffset = 0;
    read_lines(iDevType, &pHook->lOffset, 0);  /* only new input is handed on */
    pHook->bStop = 0;
    if (pthread_create(&pHook->thread, NULL, watch, (void *)(intptr_t)iDevType) != 0) {
        free(pHook->strFile);
        pHook->strFile = NULL;
        pthread_mutex_unlock(&s_mutex);
        return -1;
    }
    pHook->bStarted = pHook->bRunning = 1;
    pthread_mutex_unlock(&s_mutex);
    return 0;
}

void KbdHookStopThread(int iDevType)
{
    Hook *pHook;
    if (iDevType != DEV_MSR && iDevType != DEV_KEYLOCK) {
        return;
    }
    pHook = &s_aHook[iDevType];
    pthread_mutex_lock(&s_mutex);
    if (!pHook->bRunning) {
        pthread_mutex_unlock(&s_mutex);
        return;
    }
    pHook->bRunning = 0;
    pHook->bStop = 1;
    pthread_cond_broadcast(&s_cond);
    pthread_mutex_unlock(&s_mutex);
    pthread_join(pHook->thread, NULL);
}

int KbdHookStop(int iDevType)
{
    Hook *pHook;
    if (iDevType != DEV_MSR && iDevType != DEV_KEYLOCK) {
        return -50;
    }
    pHook = &s_aHook[iDevType];
    KbdHookStopThread(iDevType);
    pthread_mutex_lock(&s_mutex);
    if (!pHook->bStarted) {
        pthread_mutex_unlock(&s_mutex);
        return -13;
    }
    pHook->bStarted = 0;
    free(pHook->strFile);
    pHook->strFile = NULL;
    pthread_mutex_unlock(&s_mutex);
    return 0;
}

int KbdHookGetKeylockPosition(void)
{
    long lOffset = 0;
    int iPosition = -1;
    pthread_mutex_lock(&s_mutex);
    if (s_aHook[DEV_KEYLOCK].bStarted) {
        iPosition = read_lines(DEV_KEYLOCK, &lOffset, 0);
    }
    pthread_mutex_unlock(&s_mutex);
    return iPosition;
}
