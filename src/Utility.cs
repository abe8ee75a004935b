using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace MyAPP
{
    internal static class Utility
    {
        private const int iWaitForInputIdle = 5000;  //ms a started program gets to be ready for input

        /// <summary>
        /// Reads szName under hive\SOFTWARE + szPath (szPath starts with a backslash). Returns
        /// oDefault when the key or the value is missing.
        /// </summary>
        public static object RegistrySoftwareKeyRead(RegistryHive hive, string szPath, string szName, object oDefault)
        {
            using (RegistryKey oBaseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey oKey = oBaseKey.OpenSubKey("SOFTWARE" + szPath))
            {
                if (oKey == null)
                {
                    return oDefault;
                }

                return oKey.GetValue(szName, oDefault);
            }
        }

        /// <summary>
        /// Starts szFolder\szProcessName.exe, with szFolder as working folder, when no process of
        /// that name runs, and waits a bounded time until it is ready for input. A missing
        /// program or one without a window is not an error for the caller.
        /// </summary>
        public static void CheckProcessExistAndCreate(string szProcessName, string szFolder)
        {
            try
            {
                if (Process.GetProcessesByName(szProcessName).Length > 0)
                {
                    return;
                }

                ProcessStartInfo oStartInfo = new ProcessStartInfo(Path.Combine(szFolder, szProcessName + ".exe"));
                oStartInfo.WorkingDirectory = szFolder;
                oStartInfo.UseShellExecute = false;
                using (Process oProcess = Process.Start(oStartInfo))
                {
                    oProcess.WaitForInputIdle(iWaitForInputIdle);
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
