/*
 * Starts the SetupPOS Windows Forms application so that only one copy runs at a time. A named
 * mutex decides whether another copy is already running. If one is, that copy's window is found by
 * its localized title and brought to the front, and this process exits. Otherwise logging starts,
 * and the configuration is checked for installation, file access and XML format, in that order.
 * The main frame then runs until it is closed, and any exception is logged and shown in a dialog.
 * The finally block releases localization, stops the log and closes the mutex.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS
{
    /// <summary>
    /// Summary description for SetupPOS.
    /// </summary>
    class SetupPOS
    {
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [STAThread]
        internal static void Main(string[] astrArguments)
        {
            // -------------- check if there is another instance running ---------------
            Mutex objMutex = new Mutex(true, "RP1SetupPOS");
            // WaitOne with a zero timeout returns at once: true when this process owns the mutex,
            // false when another running instance holds it.
            if (!objMutex.WaitOne(0, false))
            {
                Process objProcess = GetCurrentProcess();
                BringToFront(objProcess);
                objMutex.Close();
                // This return comes before the try, so logging never starts and the finally block
                // does not run; that is why the mutex is closed just above.
                return;
            }
            // Keeps the mutex object reachable through the whole run of Main, so the
            // single-instance hold is not lost early.
            GC.KeepAlive(objMutex);
            // -------------------------------------------------------------------------
            Localize localize = Localize.Instance;

            try
            {
                Log.Start();
                Log.EnableDetails(false);
                Log.Trace("Welcome to SetupPOS");
                Log.PrintSystemProperties();

                // check installation
                if (!EntryManager.ValidInstallation)
                {
                    Log.Fatal("POS for .NET Install Error filename = " + EntryManager.Filename);
                    MessageBox.Show(localize.GetString("POS.NetNotInstalledMessage"),
                                    localize.GetString("CriticalError"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    // Each failed check returns from inside the try, so the finally block still
                    // releases localization and stops the log.
                    return;
                }

                // check access to configuration file
                if (!EntryManager.AccessPermission)
                {
                    Log.Fatal("Error accessing file, filename = " + EntryManager.Filename);
                    MessageBox.Show(localize.GetString("ConfigurationFileAccessError"),
                                    localize.GetString("CriticalError"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    return;
                }

                // check correct format
                if (EntryManager.Instance == null)
                {
                    // A null Instance is taken to mean the configuration file could not be parsed.
                    Log.Fatal("Bad XML format, filename = " + EntryManager.Filename);
                    MessageBox.Show(localize.GetString("ConfigurationFileFormatError"),
                                    localize.GetString("CriticalError"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    return;
                }

                // main
                MainFrame frame = MainFrame.Instance;
                // CreateComponents must run before Application.Run, which blocks in the message
                // loop until the frame closes.
                frame.CreateComponents();
                Application.Run(frame);

            } // try
            catch (Exception e)
            {
                Log.Fatal(e);
                try
                {
                    string extra = "";
                    // GetBaseException returns the innermost exception. Only when that one is a
                    // SetupPOSException is the outer exception's message added on a new line under
                    // the shutdown text.
                    if (e.GetBaseException() is SetupPOSException) extra = "\n" + e.Message;
                    MessageBox.Show(localize.GetString("ShutDown_Message") + extra,
                                 localize.GetString("CriticalError"),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Hand);
                }
                catch (SetupPOSException se)
                {
                    // A SetupPOSException thrown while the dialog is built is only logged as a
                    // warning; any other exception leaves the catch once the finally block has
                    // run.
                    Log.Warn(se);
                }
            } // catch
            finally
            {
                // clear
                localize.Release();
                Log.Trace("SetupPOS session ended.");
                Log.Stop();
                objMutex.Close();
            }

        } // Main

        /// <summary>
        /// Despite its name, this searches the other processes for one whose main window title
        /// equals the localized "title" string, skipping this process by its Id. It returns null
        /// when none matches.
        /// </summary>
        private static Process GetCurrentProcess()
        {
            Localize localize = Localize.Instance;
            string title = localize.GetString("title");
            localize.Release();

            Process objCurrent = Process.GetCurrentProcess();
            Process[] objProcesses = Process.GetProcesses();
            foreach (Process objProcess in objProcesses)
            {
                // Reading another process's properties can throw, so such a process is skipped and
                // the search goes on.
                try
                {
                    if ((objProcess.Id != objCurrent.Id) &&
                        (objProcess.MainWindowTitle.Equals(title)))
                        return objProcess;
                }
                catch (Exception) { }
            }
            return null;
        }

        private static void BringToFront(Process objProcess)
        {
            // Null means no other window was found, so there is nothing to bring forward.
            if (objProcess == null) return;
            // Any failure in the Win32 calls is swallowed, so a failed activation still lets this
            // second instance exit quietly.
            try
            {
                IntPtr lhWnd = objProcess.MainWindowHandle;
                // Reads a value of the main window; when the tested bit is set, the window is
                // shown again before it is given focus.
                uint GWL_STYLE = GetWindowLong(lhWnd, (-16));
                if ((GWL_STYLE & 0x20000000) == 0x20000000)
                {
                    // Axia una finestra minimizzata
                    ShowWindowAsync(lhWnd, 9);
                }
                // GetWindow with command 6 returns a window related to the main one. When one
                // exists it receives focus; otherwise the main window itself does.
                IntPtr hWnd = GetWindow(lhWnd, 6);
                if (!hWnd.Equals(IntPtr.Zero))
                {
                    SetForegroundWindow(hWnd);
                }
                else
                {
                    SetForegroundWindow(lhWnd);
                }
            }
            catch (Exception) { }
        }

    } // end class
} // end namespace
