using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MyAPP
{
    // The battery-saving switch: the user's saved choice, whether it is offered now, and the
    // Windows power plan that applies it.
    internal static class UPS
    {
        private const string szUPSRegistryPath = @"\OEM\MyApp";
        private const string szUPSRegistryName = "UPSStatus";

        public static int UPSStatus = 0;  //saved choice, 0:off, 1:on
        public static int UPSEnable = 0;  //0:switch not offered, 1:offered

        public static void LoadUPSRegistry()
        {
            try
            {
                UPSStatus = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, szUPSRegistryPath, szUPSRegistryName, 0);
            }
            catch
            {
                UPSStatus = 0;
            }
        }

        public static void SetUPSRegistry()
        {
            try
            {
                using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey("SOFTWARE" + szUPSRegistryPath))
                {
                    oKey.SetValue(szUPSRegistryName, UPSStatus, RegistryValueKind.DWord);
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        // True when the AC line is offline.
        public static bool UPSCheckPowerBat()
        {
            return SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline;
        }

        // True when a system battery is present.
        public static bool UPSCheckBatMode()
        {
            return (SystemInformation.PowerStatus.BatteryChargeStatus & BatteryChargeStatus.NoSystemBattery) == 0;
        }

        // true: the Power saver plan, false: the Balanced plan.
        public static void UPSSetAPHPMode(bool bEnable)
        {
            try
            {
                ProcessStartInfo oStartInfo = new ProcessStartInfo("powercfg", "/setactive " + (bEnable ? "SCHEME_MAX" : "SCHEME_BALANCED"));
                oStartInfo.UseShellExecute = false;
                oStartInfo.CreateNoWindow = true;
                using (Process.Start(oStartInfo))
                {
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
