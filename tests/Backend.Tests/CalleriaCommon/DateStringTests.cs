using System;
using System.Globalization;
using System.Threading;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.CalleriaCommon
{
    public class DateStringTests
    {
        // Order dates from third-party APIs come in any day/month order; DateString.validate tries the orders of the
        // parts until one parses (25-12-2026 is no US date, 12-25-2026 is).
        [Fact]
        public void DayFirstDateIsReadByTryingThePartOrders()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal(new DateTime(2026, 12, 25), DateString.validate("25-12-2026"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
