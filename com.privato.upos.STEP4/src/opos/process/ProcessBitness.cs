/*
 * Reports process and OS bitness. Is64BitProcess checks pointer size, and IsWow64 asks kernel32's
 * IsWow64Process through a delegate looked up at run time. Is64BitOperatingSystem treats the OS as
 * 64-bit when either of them holds.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace opos.process
{
	public static class ProcessBitness
	{
		private const int INT_PTR_SIZE_64BIT_PROCESS = 8;
		private const int INT_PTR_SIZE_32BIT_PROCESS = 4;

		private delegate bool LPFN_ISWOW64PROCESS(IntPtr hProcess, out bool pbool);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr GetModuleHandle(string lpModuleName);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern LPFN_ISWOW64PROCESS GetProcAddress(IntPtr hModule, string lpProcName);
		
		public static bool IsWow64()
		{
			bool bRet = false;
			bool bFailFlag = false;
			try
			{
				// The export is looked up at run time, so a kernel32 without IsWow64Process gives
				// null and false; a failed call or any exception also yields false.
				LPFN_ISWOW64PROCESS iIsWow64Proc = GetProcAddress(ProcessBitness.GetModuleHandle("kernel32"), "IsWow64Process");
				if(iIsWow64Proc != null)
				{
					if(!iIsWow64Proc(Process.GetCurrentProcess().Handle, out bRet))
					{
						bFailFlag = true;
					}
				}
				else
				{
					bRet = false;
				}
			}
			catch
			{
				bFailFlag = true;
			}
			if(bFailFlag)
			{
				bRet = false;
			}
			return bRet;
		}

        public static bool Is64BitProcess()
		{
			return (IntPtr.Size == INT_PTR_SIZE_64BIT_PROCESS);
		}

		public static bool Is64BitOperatingSystem()
		{
			return (Is64BitProcess() || IsWow64());
		}
	}
}
