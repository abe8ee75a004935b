using System;
using System.Runtime.InteropServices;

namespace MyAPP
{
    // user32 calls that find a companion tool's window and post it a message.
    internal static class NativeMethod
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(IntPtr hWnd, uint uMsg, int wParam, int lParam);
    }
}
