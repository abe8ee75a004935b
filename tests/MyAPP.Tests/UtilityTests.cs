/*
 * Exercises the registry read with a present value, a missing value and a missing key, and the
 * process starter with a present and an absent program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace MyAPP.Tests
{
    // Both classes write HKLM\SOFTWARE\OEM\MyApp, so they run one after the other.
    [Collection("Registry")]
    public class UtilityTests
    {
        [Fact]
        public void RegistrySoftwareKeyReadReadsUnderSoftwareOrGivesTheDefault()
        {
            // The test value is written under SOFTWARE, while the read is given only the path
            // after it, with its leading backslash.
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OEM\MyApp"))
            {
                oKey.SetValue("Title_xx-TEST", "Brand");
            }

            try
            {
                Assert.Equal("Brand", Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\MyApp", "Title_xx-TEST", null));
                Assert.Equal(0x409, Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\MyApp", "Missing_xx-TEST", 0x409));
                // A missing key returns the default before any value lookup, so the null default
                // comes back.
                Assert.Null(Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\MissingKey", "Title_xx-TEST", null));
            }
            finally
            {
                // Only the test value is removed, and the key itself stays.
                using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OEM\MyApp"))
                {
                    oKey.DeleteValue("Title_xx-TEST", false);
                }
            }
        }

        [Fact]
        public void CheckProcessExistAndCreateStartsTheProgramInItsFolder()
        {
            string szFolder = Path.Combine(Path.GetTempPath(), "MyAPPTray-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(szFolder);
            string szProgram = Path.Combine(szFolder, "MyAPPTray.exe");
            // The script records its working folder in started.txt, so the marker lands in
            // szFolder and holds its path only if the starter set the working folder.
            File.WriteAllText(szProgram, "#!/bin/sh\npwd > started.txt\n");
            Process.Start("chmod", "+x " + szProgram).WaitForExit();

            // The program is started only when no process named MyAPPTray runs already.
            Utility.CheckProcessExistAndCreate("MyAPPTray", szFolder);

            string szMarker = Path.Combine(szFolder, "started.txt");
            // Polls up to 100 times 50 ms, about 5 s, for the marker; the extra 100 ms lets the
            // write finish before reading.
            for (int i = 0; i < 100 && !File.Exists(szMarker); i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(100);
            Assert.Equal(szFolder, File.ReadAllText(szMarker).Trim());
            Directory.Delete(szFolder, true);
        }

        [Fact]
        public void CheckProcessExistAndCreateReturnsWhenTheProgramIsMissing()
        {
            // Starting a program in a missing folder throws inside the starter, which catches and
            // logs it, so the test passes simply by returning.
            Utility.CheckProcessExistAndCreate("MyColor", Path.Combine(Path.GetTempPath(), "MissingFolder-" + Guid.NewGuid().ToString("N")));
        }
    }
}
