using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Wpf
{
    // The entry grid (ExtGrid.SalesToSR) and the LOV grid reject/mark a batch when
    // ChangeDateFormat(expiry) <= today + allowed days: a month/year expiry must mean
    // the month's last day, and a text that is no expiry must give "" (no check).
    public class ExpiryDateTests
    {
        [Fact]
        public void MonthYearExpiryRunsToTheLastDayOfTheMonth()
        {
            ValidateFuncions validate = new ValidateFuncions();
            Assert.Equal("2024-02-29", validate.ChangeDateFormat("02/24"));
            Assert.Equal("2025-12-31", validate.ChangeDateFormat("12/2025"));
            Assert.Equal("", validate.ChangeDateFormat("13/25"));
            Assert.False(validate.CheckIsValidExpiryDate("13/25"));
        }
    }
}
