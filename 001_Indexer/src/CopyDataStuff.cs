/*
 * Declares the Win32 pieces for sending a WM_COPYDATA message: the message id, user32 imports of
 * SendMessage and FindWindow, the COPYDATASTRUCT layout passed by reference as lParam, and a
 * fixed-size Unicode message struct.
 */
namespace Indexer
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    internal class CopyDataStuff
    {
        internal const int WM_COPYDATA = 0x4A;

        // Nested Types
        [SuppressUnmanagedCodeSecurity]
        internal class NativeMethod
        {
            // Methods
            [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStuff.COPYDATASTRUCT lParam);
            [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        }

        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct IpcStruct
        {
            /// <summary>
            /// Marshalled inline as a 256-character UTF-16 buffer, so the struct has a fixed size
            /// and longer strings are truncated to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x100)]
            public string Message;
        }
    }
}
