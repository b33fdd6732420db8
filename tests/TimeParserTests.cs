/*
 * A fixed "now" is passed in, so each case depends only on the gap and not on the clock.
 */
using System;
using Xunit;

namespace Tests
{
    // TimeParser.DateDiff labels the times of mails and chat lines.
    public class TimeParserTests
    {
        [Fact]
        public void DateDiffPicksDaysHoursOrMinutes()
        {
            DateTime now = new DateTime(2026, 3, 10, 12, 0, 0);
            // A gap of two whole days is shown as a month and day rather than as hours.
            Assert.Equal("3月8日", TimeParser.DateDiff(new DateTime(2026, 3, 8, 12, 0, 0), now));
            // Two hours and five minutes is shown in hours only; the extra minutes are dropped.
            Assert.Equal("2小时前", TimeParser.DateDiff(now.AddHours(-2).AddMinutes(-5), now));
            Assert.Equal("5分钟前", TimeParser.DateDiff(now.AddMinutes(-5), now));
        }
    }
}
