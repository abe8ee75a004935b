using System;
using System.Management;

namespace MyAPP
{
    // Access to the embedded controller (EC) through the firmware's ACPI-WMI interface.
    internal static class WMIEC
    {
        // The firmware's ACPI-WMI interface, in namespace root\WMI: a method object whose method
        // takes one Data word and answers one Return word, and an event class whose events carry
        // the hotkey scancode in ULong.
        private const string szWMINamespace = @"root\WMI";
        private const string szWMIMethodClass = "AcpiTest_MULong";
        private const string szWMIMethodName = "GetSetULong";
        private const string szWMIMethodInput = "Data";
        private const string szWMIMethodOutput = "Return";
        private const string szWMIEventClass = "AcpiTest_EventULong";

        // The Data word: EC RAM address in bits 0-15, the byte to write in bits 16-23 and the
        // function in bits 24-31. A read answers the byte in the low bits of Return.
        private const int iECDataShift = 16;
        private const int iECFunctionShift = 24;
        private const UInt64 ulECFunctionRead = 0x01;
        private const UInt64 ulECFunctionWrite = 0x02;

        private static ManagementEventWatcher oEventWatcher = null;

        /// <summary>
        /// Reads one EC RAM byte into oValue. Returns false on any failure, oValue unchanged.
        /// </summary>
        public static bool WMIReadECRAM(UInt64 ulAddress, ref object oValue)
        {
            try
            {
                oValue = InvokeECMethod((ulECFunctionRead << iECFunctionShift) | (ulAddress & 0xFFFF));
                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one EC RAM byte. A failure is only logged.
        /// </summary>
        public static void WMIWriteECRAM(UInt64 ulAddress, UInt64 ulValue)
        {
            try
            {
                InvokeECMethod((ulECFunctionWrite << iECFunctionShift) | ((ulValue & 0xFF) << iECDataShift) | (ulAddress & 0xFFFF));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private static object InvokeECMethod(UInt64 ulData)
        {
            using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(szWMINamespace, "SELECT * FROM " + szWMIMethodClass))
            {
                foreach (ManagementObject oInstance in oSearcher.Get())
                {
                    using (oInstance)
                    using (ManagementBaseObject oInParams = oInstance.GetMethodParameters(szWMIMethodName))
                    {
                        oInParams[szWMIMethodInput] = ulData;
                        using (ManagementBaseObject oOutParams = oInstance.InvokeMethod(szWMIMethodName, oInParams, null))
                        {
                            return oOutParams[szWMIMethodOutput];
                        }
                    }
                }
            }

            throw new InvalidOperationException(szWMIMethodClass + " not found");
        }

        /// <summary>
        /// Watches the firmware's events and hands each to oHandler. Where the event class is
        /// absent, no watch runs and nothing is thrown.
        /// </summary>
        public static void StartWMIReceiveEvent(EventArrivedEventHandler oHandler)
        {
            try
            {
                oEventWatcher = new ManagementEventWatcher(szWMINamespace, "SELECT * FROM " + szWMIEventClass);
                oEventWatcher.EventArrived += oHandler;
                oEventWatcher.Start();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                EndWMIRecieveEvent();
            }
        }

        /// <summary>
        /// Stops and disposes the watch, if one runs.
        /// </summary>
        public static void EndWMIRecieveEvent()
        {
            if (oEventWatcher == null)
            {
                return;
            }

            try
            {
                oEventWatcher.Stop();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            oEventWatcher.Dispose();
            oEventWatcher = null;
        }
    }
}
