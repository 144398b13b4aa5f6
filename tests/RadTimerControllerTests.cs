/*
 * Checks that RadTimerController.ContinuouslyTick reads true with no prior setup.
 */
using Telerik.WinControls;
using Xunit;

namespace RalriVo.Tests
{
    public class RadTimerControllerTests
    {
        [Fact]
        public void ContinuouslyTickIsOnByDefault()
        {
            Assert.True(RadTimerController.ContinuouslyTick);
        }
    }
}
