using System;
using System.IO;
using System.Text;
using System.Threading;

using Microsoft.PointOfService;

using com.privato.pos.comm;

namespace com.privato.upos.firm
{
	/// <summary>
	/// Compares and updates the firmware of a device through the native flash library
	/// (FirmNativeAccess), on the port of the service.
	/// </summary>
	/// <remarks>
	/// An update runs on a thread of its own: the service releases its port for it
	/// (BaseNotifyFirmProcess.ProcessStartOfFirm) and takes it back after it
	/// (ProcessEndOfFirm); the listener (BaseFirmEventListener) hears of its progress, with the
	/// UnifiedPOS StatusUpdate values 2101 to 2199, of any error and of its end (2200 when done).
	/// </remarks>
	public class CommonFirmware : BaseFirmware, BaseNotifyFirmCondition
	{
		/// <summary>Milliseconds between two readings of the progress.</summary>
		protected const int PROGRESS_INTERVAL = 100;
		/// <summary>StatusUpdate of the progress (UnifiedPOS SUE_UF_PROGRESS), plus the percent done.</summary>
		protected const int SUE_UF_PROGRESS = 2100;
		/// <summary>StatusUpdate: the update is done (UnifiedPOS SUE_UF_COMPLETE).</summary>
		protected const int SUE_UF_COMPLETE = 2200;
		/// <summary>StatusUpdate: the update failed, the device is as it was (SUE_UF_FAILED_DEV_OK).</summary>
		protected const int SUE_UF_FAILED_DEV_OK = 2201;
		/// <summary>StatusUpdate: the update failed, the device's state is unknown (SUE_UF_FAILED_DEV_UNKNOWN).</summary>
		protected const int SUE_UF_FAILED_DEV_UNKNOWN = 2204;
		/// <summary>StatusUpdate: the update is done, the device was not taken back (SUE_UF_COMPLETE_DEV_NOT_RESTORED).</summary>
		protected const int SUE_UF_COMPLETE_DEV_NOT_RESTORED = 2205;

		/// <summary>What the firmware process works with.</summary>
		protected FirmwareInitStruct m_objFirmwareInitStruct;
		/// <summary>Thread of the running update, or null.</summary>
		protected Thread m_objUpdateThread;
		/// <summary>The last percent reported.</summary>
		protected int m_iLastProgress;

		public virtual bool InitializeFirmware(FirmwareInitStruct objFirmwareInitStruct)
		{
			m_objFirmwareInitStruct = objFirmwareInitStruct;
			// The library is loaded (FirmNativeAccess's static constructor) before the runtime
			// looks up its first function, which it may do before running that constructor.
			try
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(FirmNativeAccess).TypeHandle);
			}
			catch (TypeInitializationException)
			{
				return false;
			}
			return FirmNativeAccess.NativeInitialize();
		}

		public virtual void FinalizeFirmware()
		{
			// An update that runs is not broken off.
			while (!IsSuspendRecoverFromFirmwareProcess())
			{
				Thread.Sleep(10);
			}
			FirmNativeAccess.NativeFinalize();
		}

		/// <summary>
		/// Compares the firmware file with the firmware in the device.
		/// </summary>
		/// <returns>1 the file's is older, 2 the same, 3 newer (UnifiedPOS CFV_FIRMWARE_*).</returns>
		public virtual int CompareFirmware(string strFileName)
		{
			CheckFirmwareFile(strFileName);
			m_objFirmwareInitStruct.GetNotifyProcess().CheckDeviceCondition();
			int iResult = FirmNativeAccess.NativeFirmwareCompare(GetFileNameBytes(strFileName), CreatePortInfo());
			WriteLog("CompareFirmware " + strFileName + ": " + iResult);
			if (iResult == -1)
			{
				throw new PosControlException("The firmware file is not valid for the device.", ErrorCode.Illegal);
			}
			if (iResult < 0)
			{
				throw new PosControlException("The firmware of the device cannot be read.", ErrorCode.Failure);
			}
			return iResult;
		}

		/// <summary>
		/// Starts writing the firmware file into the device; it goes on after this returns.
		/// </summary>
		public virtual void UpdateFirmware(string strFileName)
		{
			CheckFirmwareFile(strFileName);
			lock (this)
			{
				if (!IsSuspendRecoverFromFirmwareProcess())
				{
					throw new PosControlException("The firmware is being updated.", ErrorCode.Busy);
				}
				m_objFirmwareInitStruct.GetNotifyProcess().CheckDeviceCondition();
				byte[] abyFileName = GetFileNameBytes(strFileName);
				FirmPortInfoStruct objPortInfo = CreatePortInfo();
				m_objUpdateThread = new Thread(new ParameterizedThreadStart(RunUpdate));
				m_objUpdateThread.IsBackground = true;
				m_objUpdateThread.Start(new object[] { strFileName, abyFileName, objPortInfo });
			}
		}

		public virtual void SuspendRecoverFromFirmwareProcess()
		{
			// A firmware write is not broken off, as that would leave the device without
			// firmware: the update runs to its end, which IsSuspendRecoverFromFirmwareProcess tells.
		}

		public virtual bool IsSuspendRecoverFromFirmwareProcess()
		{
			Thread objThread = m_objUpdateThread;
			return objThread == null || !objThread.IsAlive;
		}

		/// <summary>
		/// Reports the percent written: each change when NotifyAllProgressEvent is set, else each
		/// time it passes a multiple of FirmProgressRange; 100 percent is the end event's (2200).
		/// </summary>
		public virtual void NotifyProgress(int iProgress)
		{
			lock (m_objFirmwareInitStruct)
			{
				int iRange = m_objFirmwareInitStruct.GetFirmProgressRange();
				if (iProgress <= m_iLastProgress || iProgress >= 100)
				{
					return;
				}
				if (!m_objFirmwareInitStruct.GetNotifyAllProgressEvent() && iRange > 0
					&& iProgress / iRange == m_iLastProgress / iRange)
				{
					return;
				}
				m_iLastProgress = iProgress;
			}
			m_objFirmwareInitStruct.GetFirmEventListener().FirmProgressEventOccurred(new FirmProgressEvent(SUE_UF_PROGRESS + iProgress));
		}

		public virtual void NotifyProcessEnd(int iResult)
		{
			WriteLog("UpdateFirmware end: " + iResult);
			m_objFirmwareInitStruct.GetFirmEventListener().FirmProcessEndEventOccurred(new FirmProcessEndEvent(iResult));
		}

		/// <summary>
		/// The thread's start: the arguments of RunUpdate.
		/// </summary>
		private void RunUpdate(object objArguments)
		{
			object[] aobjArguments = (object[]) objArguments;
			RunUpdate((string) aobjArguments[0], (byte[]) aobjArguments[1], (FirmPortInfoStruct) aobjArguments[2]);
		}

		/// <summary>
		/// The update, on its thread.
		/// </summary>
		protected virtual void RunUpdate(string strFileName, byte[] abyFileName, FirmPortInfoStruct objPortInfo)
		{
			BaseNotifyFirmProcess objNotifyProcess = m_objFirmwareInitStruct.GetNotifyProcess();
			try
			{
				objNotifyProcess.ProcessStartOfFirm();
			}
			catch (Exception e)
			{
				NotifyError(e);
				NotifyProcessEnd(SUE_UF_FAILED_DEV_OK);
				return;
			}
			WriteLog("UpdateFirmware " + strFileName);
			m_iLastProgress = 0;
			FirmNativeAccess.NativeUpdateInitialize();
			ProgressThread objProgressThread = new ProgressThread();
			objProgressThread.SetNotifyFirmCondition(this, PROGRESS_INTERVAL);
			objProgressThread.Start();
			int iResult = FirmNativeAccess.NativeFirmwareUpdate(abyFileName, objPortInfo);
			objProgressThread.StopThread();
			NotifyProgress(FirmNativeAccess.NativeGetProgress());

			int iEnd = (iResult == 0) ? SUE_UF_COMPLETE : ((iResult == -1) ? SUE_UF_FAILED_DEV_OK : SUE_UF_FAILED_DEV_UNKNOWN);
			if (iResult != 0)
			{
				NotifyError(new PosControlException("The firmware cannot be written: " + iResult, ErrorCode.Failure));
			}
			try
			{
				objNotifyProcess.ProcessEndOfFirm();
			}
			catch (Exception e)
			{
				NotifyError(e);
				if (iResult == 0)
				{
					iEnd = SUE_UF_COMPLETE_DEV_NOT_RESTORED;
				}
			}
			NotifyProcessEnd(iEnd);
		}

		protected virtual void NotifyError(Exception objException)
		{
			WriteLog("UpdateFirmware error: " + objException.Message);
			m_objFirmwareInitStruct.GetFirmEventListener().FirmProcessErrorEventOccurred(new FirmProcessErrorEvent(objException));
		}

		/// <summary>
		/// The port that the firmware goes through: the one the service is connected to.
		/// </summary>
		protected virtual FirmPortInfoStruct CreatePortInfo()
		{
			FirmPortInfoStruct objPortInfo = new FirmPortInfoStruct();
			PortInitStruct objPortInitStruct = m_objFirmwareInitStruct.GetPortInitStruct();
			if (objPortInitStruct != null)
			{
				objPortInfo.SetCommunicationType(objPortInitStruct.GetPortType());
				objPortInfo.SetPortName(objPortInitStruct.GetPortName());
				if (objPortInitStruct is SerialInitStruct)
				{
					objPortInfo.SetBaudRate(((SerialInitStruct)objPortInitStruct).GetBaudRate());
				}
			}
			string strPortName = m_objFirmwareInitStruct.GetNotifyProcess().GetConnectedPortName();
			if (strPortName != null && strPortName.Length != 0)
			{
				objPortInfo.SetPortName(strPortName);
			}
			return objPortInfo;
		}

		protected static void CheckFirmwareFile(string strFileName)
		{
			if (!File.Exists(strFileName))
			{
				throw new PosControlException("The firmware file does not exist.", ErrorCode.NoExist);
			}
		}

		/// <summary>
		/// The file name as the library takes it: a string ending in 0.
		/// </summary>
		protected static byte[] GetFileNameBytes(string strFileName)
		{
			return Encoding.Default.GetBytes(Path.GetFullPath(strFileName) + "\0");
		}

		/// <summary>
		/// Appends a line to the firmware log, when there is one; a log grown to its size starts
		/// again.
		/// </summary>
		protected virtual void WriteLog(string strMessage)
		{
			FirmwareLogStruct objLog = m_objFirmwareInitStruct.GetLogStruct();
			if (objLog == null || objLog.GetLogFileName() == null || objLog.GetLogFileName().Length == 0)
			{
				return;
			}
			string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + objLog.GetDeviceCategory() + " "
				+ objLog.GetDeviceName() + " " + objLog.GetServiceVersion() + " " + strMessage + Environment.NewLine;
			try
			{
				FileInfo objFile = new FileInfo(objLog.GetLogFileName());
				if (objFile.Exists && objLog.GetLogFileSize() > 0 && objFile.Length + strLine.Length > objLog.GetLogFileSize())
				{
					objFile.Delete();
				}
				File.AppendAllText(objLog.GetLogFileName(), strLine);
			}
			catch (IOException)
			{
				// A log that cannot be written does not stop the firmware process.
			}
		}
	}
}
