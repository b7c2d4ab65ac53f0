using System;
using System.Collections.Concurrent;
using System.IO;
using com.privato.upos.keylock.io;
using Xunit;

/// <summary>
/// Keylock job: the keylock hook driver hands the key positions that the keyboard hook catches (stand-in
/// ThermalCSKbdHook, whose keyboard is the file KBDHOOK_INPUT) to an enabled listener.
/// </summary>
public class KeylockTests
{
	/// <summary>Plays the keylock service that opens the driver.</summary>
	private class KeylockDriver : AbstractKeylockHookDriver
	{
		public void Open(KeylockIOControlInfo objInfo)
		{
			SetKeylockIOControlInfo(objInfo);
			OpenDevice();
			SetCurrentKeyPosition(GetKeylockPosition());
		}

		public void Close()
		{
			CloseDevice();
		}
	}

	[Fact]
	public void KeyPositionsReachTheEnabledListenerUntilDisabled()
	{
		string strInput = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("KBDHOOK_INPUT", strInput);
		KeylockIOControlInfo objInfo = new KeylockIOControlInfo();
		objInfo.SetScanCode(new byte[] { 0x30, 0x31, 0x32 });
		BlockingCollection<int> objPositions = new BlockingCollection<int>();
		KeylockDataListener objListener = e => objPositions.Add(e.GetCurrentKeyPosition());
		// The keylock opened, used and closed ten times in one process; a read thread that ends by an exception
		// would end the process outside the test host.
		object objThreadError = null;
		UnhandledExceptionEventHandler fnThreadError = (s, e) => objThreadError = e.ExceptionObject;
		AppDomain.CurrentDomain.UnhandledException += fnThreadError;
		for (int i = 0; i < 10; i++)
		{
			File.WriteAllText(strInput, "0x31\n");
			KeylockDriver objDriver = new KeylockDriver();
			objDriver.Open(objInfo);
			try
			{
				// One keylock hook at a time.
				KeylockIOException objError = Assert.Throws<KeylockIOException>(() => new KeylockDriver().Open(objInfo));
				Assert.Equal(-4, objError.GetErrorCodeExtended());
				Assert.Equal(3, Assert.Throws<KeylockIOException>(() => objDriver.EnableDevice(objListener)).GetErrorCode());

				objDriver.AddKeylockDataListener(objListener);
				objDriver.EnableDevice(objListener);
				int iPosition;
				Assert.True(objPositions.TryTake(out iPosition, 5000));
				Assert.Equal(2, iPosition);
				// A key of the keyboard, then the keylock turned to its third position.
				File.AppendAllText(strInput, "65 0x32\n");
				Assert.True(objPositions.TryTake(out iPosition, 5000));
				Assert.Equal(3, iPosition);

				objDriver.DisableDevice(objListener);
				File.AppendAllText(strInput, "48\n");
				Assert.False(objPositions.TryTake(out iPosition, 500));
				Assert.Equal(1, objDriver.GetCurrentKeyPosition());
			}
			finally
			{
				objDriver.Close();
			}
		}
		AppDomain.CurrentDomain.UnhandledException -= fnThreadError;
		Assert.Null(objThreadError);
		File.Delete(strInput);
	}
}
