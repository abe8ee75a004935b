/*
 * Checks that the saved UPS choice survives a write and read through HKLM\SOFTWARE\OEM\MyApp, and
 * that a missing value loads as 0.
 */
using Microsoft.Win32;
using Xunit;

namespace MyAPP.Tests
{
    [Collection("Registry")]
    public class UPSTests
    {
        /// <summary>
        /// CreateSubKey makes sure the key exists, and DeleteValue with false does not throw when
        /// the value is already gone.
        /// </summary>
        private static void DeleteUPSStatus()
        {
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OEM\MyApp"))
            {
                oKey.DeleteValue("UPSStatus", false);
            }
        }

        [Fact]
        public void SetUPSRegistryIsReadBackByLoadUPSRegistry()
        {
            try
            {
                foreach (int iChoice in new int[] { 1, 0 })
                {
                    UPS.UPSStatus = iChoice;
                    UPS.SetUPSRegistry();
                    // Flipping the field before loading means the assertion passes only if the
                    // value came from the registry: write 1, set 0, load gives 1.
                    UPS.UPSStatus = 1 - iChoice;
                    UPS.LoadUPSRegistry();
                    Assert.Equal(iChoice, UPS.UPSStatus);
                }
            }
            finally
            {
                DeleteUPSStatus();
            }
        }

        [Fact]
        public void LoadUPSRegistryGivesZeroWithoutAStoredChoice()
        {
            // With no stored value, the read returns its default 0, and the preset 1 shows that
            // the load ran.
            DeleteUPSStatus();
            UPS.UPSStatus = 1;
            UPS.LoadUPSRegistry();
            Assert.Equal(0, UPS.UPSStatus);
        }
    }
}
