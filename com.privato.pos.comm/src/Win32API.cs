using System;
using System.Runtime.InteropServices;

namespace com.privato.pos.comm
{
	/// <summary> The kernel32 calls of the parallel port I/O (TmlptParallelIO). Windows only: on other systems
	///  kernel32 is missing and every call throws DllNotFoundException. </summary>
	public class Win32API
	{
		/// <summary>Read access.</summary>
		public const uint GENERIC_READ = 0x80000000;
		/// <summary>Write access.</summary>
		public const uint GENERIC_WRITE = 0x40000000;
		/// <summary>Opens only an existing device.</summary>
		public const uint OPEN_EXISTING = 3;
		/// <summary>Win32 error: no such file or device.</summary>
		public const int ERROR_FILE_NOT_FOUND = 2;
		/// <summary>Win32 error: access denied.</summary>
		public const int ERROR_ACCESS_DENIED = 5;

		/// <summary> Time-outs of a communication device (COMMTIMEOUTS of Win32), in milliseconds. </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct COMMTIMEOUTS
		{
			public uint ReadIntervalTimeout;
			public uint ReadTotalTimeoutMultiplier;
			public uint ReadTotalTimeoutConstant;
			public uint WriteTotalTimeoutMultiplier;
			public uint WriteTotalTimeoutConstant;
		}

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);
	}
}
