/*
 * Where the firmware's WMI classes are absent, a read returns false and leaves oValue as it was, a
 * write only logs, and starting or ending the watch twice never throws.
 */
using Xunit;

namespace MyAPP.Tests
{
    public class WMIECTests
    {
        [Fact]
        public void WithoutTheDeviceReadsFailAndTheWatchDoesNotThrow()
        {
            object oValue = 0x5A;
            Assert.False(WMIEC.WMIReadECRAM(0x765, ref oValue));
            Assert.Equal(0x5A, oValue);

            WMIEC.WMIWriteECRAM(0x767, 0x81);
            WMIEC.StartWMIReceiveEvent((sender, e) => { });
            WMIEC.EndWMIRecieveEvent();
            WMIEC.EndWMIRecieveEvent();
        }
    }
}
