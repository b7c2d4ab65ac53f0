using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace com.privato.uposcommon.hook
{
	/// <summary>Access to the keyboard hook, the native module ThermalCSKbdHook. The hook catches the input of
	/// a card reader (MSR) and of a keylock among the keys and hands it on to a KbdDataCallBack; the reads here
	/// wait until it has handed on data or the hook of that device type is stopped.</summary>
	public class KbdHookInterface
	{
		[DllImport("ThermalCSKbdHook.dll", CallingConvention = CallingConvention.Cdecl)]
		private extern static int KbdHookStart(int iDevType, int[] aiSentinel, int iCount, KbdDataCallBack objCallBack);

		[DllImport("ThermalCSKbdHook.dll", CallingConvention = CallingConvention.Cdecl)]
		private extern static int KbdHookStop(int iDevType);

		[DllImport("ThermalCSKbdHook.dll", CallingConvention = CallingConvention.Cdecl)]
		private extern static void KbdHookStopThread(int iDevType);

		[DllImport("ThermalCSKbdHook.dll", CallingConvention = CallingConvention.Cdecl)]
		private extern static int KbdHookGetKeylockPosition();

		/// <summary>The callback the module calls; held here so that it is never collected.</summary>
		private static KbdDataCallBack g_objCallBack = new KbdDataCallBack(OnData);

		/// <summary>Data handed on and not yet read, by device type (HookConst.DEV_TYPE_*).</summary>
		private static Queue[] g_aobjData = { new Queue(), new Queue() };

		/// <summary>Whether the reads of a device type wait for data (its hook and thread run).</summary>
		private static bool[] g_abReading = new bool[2];

		/// <summary>Reads that wait, by device type. StopThread returns when none does, and a read of a stopped hook
		/// takes no lock, so that an interrupt sent to a stopped read thread never finds it waiting (under Mono it
		/// would then be thrown later, outside the read).</summary>
		private static int[] g_aiWaiting = new int[2];

		/// <summary>Loads the module before its first call.</summary>
		static KbdHookInterface()
		{
			opos.process.NativeInitializer.InitializeNativeModule("ThermalCSKbdHook.dll");
		}

		// The runtime may look a native function up when it compiles the method that calls it, before that
		// method has run the static constructor; so only these methods, compiled at their first call, call the
		// module.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int Start(int iDevType, int[] aiSentinel) { return KbdHookStart(iDevType, aiSentinel, aiSentinel.Length, g_objCallBack); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int Stop(int iDevType) { return KbdHookStop(iDevType); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void StopNativeThread(int iDevType) { KbdHookStopThread(iDevType); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int KeylockPosition() { return KbdHookGetKeylockPosition(); }

		/// <summary>Starts the hook of a device type.</summary>
		/// <param name="iDeviceType">HookConst.DEV_TYPE_*</param>
		/// <param name="objSentinel">What the hook recognizes the device's input by: a number or an array of
		/// codes (the keylock's scan codes, position 1 first).</param>
		/// <returns>HookConst.KBDHOOK_SUCCESS or an error code of HookConst.</returns>
		public static int StartHook(int iDeviceType, Object objSentinel)
		{
			int[] aiSentinel = new int[0];
			if (objSentinel is Array)
			{
				aiSentinel = new int[((Array) objSentinel).Length];
				for (int i = 0; i < aiSentinel.Length; i++)
				{
					aiSentinel[i] = Convert.ToInt32(((Array) objSentinel).GetValue(i));
				}
			}
			else if (objSentinel != null)
			{
				aiSentinel = new int[]{Convert.ToInt32(objSentinel)};
			}
			int iResult = Start(iDeviceType, aiSentinel);
			if (iResult == HookConst.KBDHOOK_SUCCESS)
			{
				lock (g_aobjData)
				{
					g_abReading[iDeviceType] = true;
				}
			}
			return iResult;
		}

		/// <summary>Ends the hook of a device type (and its thread); data not read are dropped.</summary>
		/// <returns>HookConst.KBDHOOK_SUCCESS or an error code of HookConst.</returns>
		public static int StopHook(int iDeviceType)
		{
			int iResult = Stop(iDeviceType);
			if (iResult == HookConst.KBDHOOK_SUCCESS)
			{
				lock (g_aobjData)
				{
					g_abReading[iDeviceType] = false;
					g_aobjData[iDeviceType].Clear();
					Monitor.PulseAll(g_aobjData);
				}
			}
			return iResult;
		}

		/// <summary>Stops the module's thread of a device type; the reads then no longer wait (it returns when those
		/// that waited have left their wait).</summary>
		public static void StopThread(int iDeviceType)
		{
			StopNativeThread(iDeviceType);
			if (iDeviceType == HookConst.DEV_TYPE_MSR || iDeviceType == HookConst.DEV_TYPE_KEYLOCK)
			{
				lock (g_aobjData)
				{
					g_abReading[iDeviceType] = false;
					Monitor.PulseAll(g_aobjData);
					while (g_aiWaiting[iDeviceType] > 0)
					{
						Monitor.Wait(g_aobjData);
					}
				}
			}
		}

		/// <summary>Waits for the data of the next card.</summary>
		/// <returns>The card's data; null when the hook is stopped.</returns>
		public static String GetMSRData()
		{
			return (String) Read(HookConst.DEV_TYPE_MSR);
		}

		/// <summary>Waits for the next scan code of the keylock.</summary>
		/// <returns>The scan code; -1 when the hook is stopped.</returns>
		public static int GetKeylockData()
		{
			Object objData = Read(HookConst.DEV_TYPE_KEYLOCK);
			return objData == null ? -1 : (int) objData;
		}

		/// <summary>The keylock's present position, without waiting.</summary>
		/// <returns>The position (1 for the first scan code of the sentinel); -1 when unknown.</returns>
		public static int GetCurrentKeylockPosition()
		{
			return KeylockPosition();
		}

		/// <summary>Takes the next data of a device type, waiting while its hook reads; a wait that is interrupted
		/// gives back null, as a stopped hook does.</summary>
		private static Object Read(int iDeviceType)
		{
			if (!g_abReading[iDeviceType])
			{
				return null;
			}
			lock (g_aobjData)
			{
				while (g_aobjData[iDeviceType].Count == 0)
				{
					if (!g_abReading[iDeviceType])
					{
						return null;
					}
					g_aiWaiting[iDeviceType]++;
					try
					{
						Monitor.Wait(g_aobjData);
					}
					catch (ThreadInterruptedException)
					{
						return null;
					}
					finally
					{
						g_aiWaiting[iDeviceType]--;
						Monitor.PulseAll(g_aobjData);
					}
				}
				return g_aobjData[iDeviceType].Dequeue();
			}
		}

		/// <summary>Called by the module with a card's data (MSR) or one scan code (keylock).</summary>
		private static void OnData(int iDevType, IntPtr objData, int iLength)
		{
			if ((iDevType != HookConst.DEV_TYPE_MSR && iDevType != HookConst.DEV_TYPE_KEYLOCK) || iLength <= 0)
			{
				return;
			}
			byte[] abyData = new byte[iLength];
			Marshal.Copy(objData, abyData, 0, iLength);
			lock (g_aobjData)
			{
				g_aobjData[iDevType].Enqueue(iDevType == HookConst.DEV_TYPE_KEYLOCK ? (Object) (int) abyData[0] : System.Text.Encoding.ASCII.GetString(abyData));
				Monitor.PulseAll(g_aobjData);
			}
		}
	}
}
