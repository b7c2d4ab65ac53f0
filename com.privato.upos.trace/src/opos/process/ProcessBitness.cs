/*
 * Reports whether the current process is 64-bit, whether it runs under WOW64, and whether the
 * operating system is 64-bit. IsWow64 looks up IsWow64Process in kernel32 at run time, so a
 * missing export gives false instead of a load failure.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace opos.process {
    public static class ProcessBitness {
        private const int INT_PTR_SIZE_64BIT_PROCESS = 8;
        private const int INT_PTR_SIZE_32BIT_PROCESS = 4;
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [return: MarshalAs(UnmanagedType.Bool)]
        private delegate bool LPFN_ISWOW64PROCESS(
            [In] IntPtr hProcess,
            [Out] out bool pbool);
        /// <summary>
        /// Declaring the delegate as the return type makes the marshaler wrap the function pointer;
        /// a null pointer comes back as null.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true)]
        private static extern LPFN_ISWOW64PROCESS GetProcAddress(IntPtr hModule, string lpProcName);

        public static bool IsWow64() {
            bool isWow64 = false;
            bool hasError = false;
            try {
                LPFN_ISWOW64PROCESS LPFN = GetProcAddress(GetModuleHandle("kernel32"), "IsWow64Process");

                if (LPFN != null) {
                    // A false return means the call failed, so the out value is ignored.
                    if (!LPFN(Process.GetCurrentProcess().Handle, out isWow64)) {
                        hasError = true;
                    }
                } else {
                    isWow64 = false;
                }
            } catch {
                hasError = true;
            }

            if (hasError) {
                isWow64 = false;
            }

            return isWow64;
        }

        public static bool Is64BitProcess() {
            return IntPtr.Size == INT_PTR_SIZE_64BIT_PROCESS;
        }

        public static bool Is64BitOperatingSystem() {
            // A 32-bit process under WOW64 also implies a 64-bit OS; IsWow64 runs only when the
            // first test is false.
            return (Is64BitProcess() || IsWow64());
        }
    }
}
