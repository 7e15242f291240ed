// Stand-in for the maker's library TsDotNetLib, which can't be had: sends a window message to another window.

using System;
using System.Runtime.InteropServices;

namespace TsDotNetLib
{
    #region IPCMethods class

    /// <summary>
    /// Talks to other processes through window messages.
    /// </summary>
    public static class IPCMethods
    {
        #region Win32

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region Public methods

        /// <summary>
        /// Finds the window by its class and title and sends it the message.
        /// </summary>
        public static void SendCommandByWindowMessage(string className, string windowName, int msg, int wParam, int lParam)
        {
            IntPtr hWnd = FindWindow(className, windowName);
            if (hWnd != IntPtr.Zero)
                SendMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
        }

        #endregion
    }
    #endregion
}
