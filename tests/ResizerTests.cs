/*
 * Checks that GetMiniature shrinks the longer side to 200 keeping the ratio, so 400 by 100 gives
 * 200 by 50, and leaves smaller pictures as they are.
 */
using Xunit;

namespace ImageField.Tests
{
    public class ResizerTests
    {
        [Fact]
        public void GetMiniatureFitsInto200KeepingTheRatio()
        {
            Assert.Equal(new Dimension { Width = 200, Height = 50 }, Resizer.GetMiniature(400, 100));
            Assert.Equal(new Dimension { Width = 50, Height = 200 }, Resizer.GetMiniature(100, 400));
            Assert.Equal(new Dimension { Width = 150, Height = 120 }, Resizer.GetMiniature(150, 120));
        }
    }
}
