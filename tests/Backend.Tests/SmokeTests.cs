using Xunit;

namespace Backend.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void LibraryLoads()
        {
            Assert.NotNull(typeof(GarreDor.Common.GlobalVariables).Assembly);
        }
    }
}
