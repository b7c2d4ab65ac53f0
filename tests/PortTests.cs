using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.privato.pos.comm;
using com.privato.uposcommon.util;
using Xunit;

/// <summary>The device stand-in (stubs/native/CSMivolixPHJNI.c) reads process-wide settings: tests that drive it
/// join this collection, so they do not run in parallel.</summary>
[CollectionDefinition("Device")]
public class DeviceCollection { }

/// <summary>Configuration entry of a device, as the host hands it in.</summary>
public class TestEntry : BaseConfigProperties
{
	public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
	public TestEntry(params string[] astrPairs)
	{
		for (int i = 0; i + 1 < astrPairs.Length; i += 2) Values[astrPairs[i]] = astrPairs[i + 1];
	}
	public string GetPropertyValue(string strName) { string v; return Values.TryGetValue(strName, out v) ? v : null; }
	public UPOSEntry ToEntry() { UPOSEntry e = new UPOSEntry(); e.CreateEntry(this); return e; }
}

/// <summary>Device settings of a test: a state file and a record file in a fresh folder.</summary>
public class DeviceFixture : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "dev" + Guid.NewGuid().ToString("N"));
	public DeviceFixture()
	{
		Directory.CreateDirectory(Dir);
		State("online");
		Environment.SetEnvironmentVariable("CSMIVOLIX_STATE_FILE", Path.Combine(Dir, "state"));
		Environment.SetEnvironmentVariable("CSMIVOLIX_RECORD", Path.Combine(Dir, "{port}.bin"));
	}
	/// <summary>The state file is written over in place, padded with spaces, so that the stand-in never reads it empty
	/// (as online) while it changes.</summary>
	public void State(string s)
	{
		using (FileStream f = new FileStream(Path.Combine(Dir, "state"), FileMode.OpenOrCreate, FileAccess.Write))
		{
			byte[] aby = Encoding.ASCII.GetBytes(s.PadRight((int) f.Length));
			f.Write(aby, 0, aby.Length);
		}
	}
	public byte[] Recorded(string strPort) { string f = Path.Combine(Dir, strPort + ".bin"); return File.Exists(f) ? File.ReadAllBytes(f) : new byte[0]; }
	public void Dispose() { Directory.Delete(Dir, true); }
}

[Collection("Device")]
public class PortTests : IDisposable
{
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	public void Dispose() { m_objDevice.Dispose(); }

	static PortInitStruct Struct(string strPort, string strPrinter = "") { return CommHelper.GetIoStruct(new TestEntry("PortName", strPort, "PortType", "2").ToEntry(), strPrinter); }

	[Fact]
	public void WriteIsRecordedAndStatusRequestAnsweredOnSharedPort()
	{
		PortInitStruct pis = Struct("ESDPRT001");
		BasePortControl port = PortControlFactory.CreateInstance(pis);
		// The drawer names its printer; the port object is shared all the same.
		Assert.Same(port, PortControlFactory.CreateInstance(Struct("ESDPRT001", "Printer")));
		var data = new BlockingCollection<byte>();
		var sent = new BlockingCollection<CommSendEvent>();
		port.DataEvent += e => { foreach (byte b in e.GetData().Take(e.GetLength())) data.Add(b); };
		port.SendEvent += e => sent.Add(e);
		try
		{
			port.OpenPort();
			port.OpenPort(this);
			Assert.Equal(2, port.GetOpenCounter());
			Assert.Equal(2, port.GetCapPowerStatus());
			byte[] aby = { 0x41, 0x42, 0x10, 0x04, 0x01, 0x1D, 0x49, 0x43 };
			port.WritePort(aby, aby.Length, 3, 7, 1, -1, this);
			CommSendEvent objSent;
			Assert.True(sent.TryTake(out objSent, 5000));
			Assert.Equal(new[] { 7, CommSendConstants.COMMON_SUCCESS, aby.Length }, new[] { objSent.GetID(), objSent.GetType(), objSent.GetSize() });
			Assert.Equal(aby, m_objDevice.Recorded("ESDPRT001"));
			// DLE EOT 1 answers one status byte; GS I 67 the model name in a 0x5F block.
			byte[] abyReply = Enumerable.Range(0, 9).Select(i => { byte b; Assert.True(data.TryTake(out b, 5000)); return b; }).ToArray();
			Assert.Equal(new byte[] { 0x12, 0x5F }, abyReply.Take(2));
			Assert.Equal("ST-EP4\0", Encoding.ASCII.GetString(abyReply, 2, 7));
			// The printer ID request of the driver answers UTF-16LE text with a NUL.
			PortHandlerIOStruct objIO = GetPHInfomation.GetDeviceInformation("TM.PrinterID.67", 0x4007000B, port);
			Assert.Equal("ST-EP4\0", Encoding.Unicode.GetString(objIO.GetRecvData(), 0, objIO.GetRecvByte()));
			Assert.True(port.GetAsyncMode());
		}
		finally
		{
			port.ClosePort();
			port.ClosePort(this);
			PortControlFactory.DeleteInstance(pis);
			PortControlFactory.DeleteInstance(pis);
		}
		Assert.Throws<CommControlException>(() => port.GetPowerStatus());
	}

	[Fact]
	public void PowerOffIsReportedAndStopsControlledWrites()
	{
		PortInitStruct pis = Struct("ESDPRT002");
		BasePortControl port = PortControlFactory.CreateInstance(pis);
		var power = new BlockingCollection<int>();
		port.PowerEvent += e => power.Add(e.GetPower());
		port.OpenPort();
		try
		{
			Assert.Equal(0, port.GetPowerStatus());
			m_objDevice.State("off");
			int iPower;
			Assert.True(power.TryTake(out iPower, 5000));
			Assert.Equal(4, iPower);
			Assert.Equal(2002, CommHelper.GetPowerStatus(iPower, 2, pis));
			Assert.Equal(2004, CommHelper.GetPowerStatus(iPower, 1, pis));
			CommControlException e = Assert.Throws<CommControlException>(() => port.WritePort(new byte[] { 0x41 }, 1, 0, 1, 1, -1, this));
			Assert.Equal(ResCommException.ERR_POWEROFF, e.GetErrorCode());
			Assert.Empty(m_objDevice.Recorded("ESDPRT002"));
		}
		finally
		{
			port.ClosePort();
			PortControlFactory.DeleteInstance(pis);
		}
		// A device that is off when the port opens fails the open.
		port = PortControlFactory.CreateInstance(pis);
		Assert.Equal(ResCommException.ERR_POWEROFF, Assert.Throws<CommControlException>(() => port.OpenPort()).GetErrorCode());
		PortControlFactory.DeleteInstance(pis);
	}

	[Fact]
	public void UnknownPortNameFailsToOpen()
	{
		PortInitStruct pis = Struct("NOSUCHPORT");
		BasePortControl port = PortControlFactory.CreateInstance(pis);
		CommControlException e = Assert.Throws<CommControlException>(() => port.OpenPort());
		Assert.Equal(ResCommException.ERR_NO_DEVICE, e.GetErrorCode());
		Assert.Equal(0, port.GetOpenCounter());
		PortControlFactory.DeleteInstance(pis);
	}

	[Fact]
	public void SettingsAndPowerStatesFollowTheEntry()
	{
		PortInitStruct objUsb = Struct("COM1"), objSerial = CommHelper.GetIoStruct(new TestEntry("PortName", "COM1", "BaudRate", "19200").ToEntry());
		Assert.IsType<PortHandlerInitStruct>(objUsb);
		Assert.Equal("COM1", ((PortHandlerInitStruct) objUsb).GetLogicalPortName());
		Assert.Equal(19200, ((SerialInitStruct) objSerial).GetBaudRate());
		Assert.IsType<ParallelInitStruct>(CommHelper.GetIoStruct(new TestEntry("PortName", "LPT1", "PortType", "1").ToEntry()));
		Assert.Throws<UPOSEntryException>(() => CommHelper.GetIoStruct(new TestEntry("PortType", "0").ToEntry()));
		// Equal settings share a port; the port type takes part in the comparison.
		Assert.Equal(Struct("COM1", "X"), objUsb);
		((SerialInitStruct) objSerial).SetBaudRate(9600);
		Assert.NotEqual(objSerial, objUsb);
		// CTS offline counts as online with the FIFO flow, DSR offline with XON/XOFF; no reporting is unknown.
		Assert.Equal(2001, CommHelper.GetPowerStatus(2, 2, objUsb));
		Assert.Equal(2003, CommHelper.GetPowerStatus(1, 2, objUsb));
		((SerialInitStruct) objUsb).SetFlowType(CommFlowConstants.XONXOFF);
		Assert.Equal(2001, CommHelper.GetPowerStatus(1, 2, objUsb));
		Assert.Equal(2000, CommHelper.GetPowerStatus(0, 0, objUsb));
		Assert.Equal(2004, CommHelper.GetEventPowerStatus(-1, 2, objUsb));
	}
}
