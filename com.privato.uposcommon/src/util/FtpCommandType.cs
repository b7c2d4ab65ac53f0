/*
 * Integer-backed categories of FTP commands, numbered 1 to 4.
 */
namespace com.privato.uposcommon.util
{
    public enum FtpCommandType : int
    {
        FtpControlCommand = 1,
        FtpDataReceiveCommand = 2,
        FtpDataSendCommand = 3,
        FtpCommandNotSupported = 4,
    }
}
