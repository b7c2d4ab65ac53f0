using System;
using System.IO;
using System.Runtime.InteropServices;

namespace opos.process
{
	/// <summary>
	/// Loads a native module before its first P/Invoke, so that a missing module fails at once (the static
	/// constructors of the classes that import it call this). On Windows LoadLibrary loads "name" as Windows
	/// searches for it. Elsewhere (Mono) the module is looked for as the runtime maps DllImport names: "name",
	/// "libname.so" and "name.so", with a ".dll" ending dropped, first in the folder of this assembly (where it
	/// was copied from too, when it runs from a shadow copy), then on the library path of the system; dlopen
	/// loads it, and the runtime's own lookup of the DllImport name then finds it loaded (by its soname).
	/// </summary>
	public static class NativeInitializer
	{
		private const int RTLD_NOW = 2;
		private const int RTLD_GLOBAL = 0x100;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("libdl.so.2", EntryPoint = "dlopen")]
		private static extern IntPtr dlopen_libdl(string strFileName, int iFlags);

		[DllImport("libdl.so.2", EntryPoint = "dlerror")]
		private static extern IntPtr dlerror_libdl();

		/// <summary> Loads the named native module. </summary>
		/// <param name="strModuleName"> Module name as the DllImport attributes give it. </param>
		/// <exception cref="DllNotFoundException"> The module cannot be loaded. </exception>
		public static void InitializeNativeModule(string strModuleName)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				if (LoadLibrary(strModuleName) == IntPtr.Zero)
				{
					throw new DllNotFoundException(strModuleName + ": " + new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message);
				}
				return;
			}

			string strName = strModuleName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? strModuleName.Substring(0, strModuleName.Length - 4) : strModuleName;
			System.Reflection.Assembly objAssembly = typeof(NativeInitializer).Assembly;
			string[] astrFolders = { Path.GetDirectoryName(objAssembly.Location), Path.GetDirectoryName(new Uri(objAssembly.CodeBase).LocalPath), "" };
			string[] astrFiles = { strName, "lib" + strName + ".so", strName + ".so" };
			string strError = "";
			foreach (string strFolder in astrFolders)
			{
				foreach (string strFile in astrFiles)
				{
					string strPath = Path.Combine(strFolder, strFile);
					if (strFolder.Length > 0 && !File.Exists(strPath))
					{
						continue;
					}
					if (DlOpen(strPath, ref strError))
					{
						return;
					}
				}
			}
			throw new DllNotFoundException(strModuleName + ": " + strError);
		}

		/// <summary> dlopen from libdl. </summary>
		private static bool DlOpen(string strPath, ref string strError)
		{
			if (dlopen_libdl(strPath, RTLD_NOW | RTLD_GLOBAL) != IntPtr.Zero)
			{
				return true;
			}
			IntPtr ptrError = dlerror_libdl();
			if (ptrError != IntPtr.Zero)
			{
				strError = Marshal.PtrToStringAnsi(ptrError);
			}
			return false;
		}
	}
}
