using System;
using obbevan;
using Xunit;

// The monthly recurrence date rule (DocProcessing.MonthlyDate), with the values RecWindowS
// stores. December 2026 starts on a Tuesday; 5 and 6 December are a Saturday and a Sunday.
public class DocProcessingTests
{
    [Theory]
    [InlineData("2026-11-20", 1, 1, 0, "2026-11-02")] // first weekday (1 November is a Sunday)
    [InlineData("2027-01-05", 5, 1, 0, "2027-01-29")] // last weekday (31 January is a Sunday)
    [InlineData("2026-12-20", 1, 2, 0, "2026-12-05")] // first weekend day
    [InlineData("2026-12-05", 5, 2, 0, "2026-12-27")] // last weekend day
    [InlineData("2027-02-10", 5, 0, 0, "2027-02-28")] // last day
    [InlineData("2026-12-20", 2, 5, 0, "2026-12-08")] // second Tuesday
    [InlineData("2026-12-05", 5, 8, 0, "2026-12-25")] // last Friday
    [InlineData("2027-01-05", 5, 8, 0, "2027-01-29")]
    [InlineData("2027-02-05", 5, 8, 0, "2027-02-26")]
    [InlineData("2027-03-05", 5, 8, 0, "2027-03-26")]
    [InlineData("2026-12-05", 0, 0, 0, "2026-12-05")] // Saturday: no change
    [InlineData("2026-12-05", 0, 0, 1, "2026-12-04")] // previous weekday
    [InlineData("2026-12-05", 0, 0, 2, "2026-12-07")] // next weekday
    [InlineData("2026-12-05", 0, 0, 3, "2026-12-04")] // closest weekday
    [InlineData("2026-12-06", 0, 0, 1, "2026-12-04")] // Sunday: previous weekday
    [InlineData("2026-12-06", 0, 0, 2, "2026-12-07")] // next weekday
    [InlineData("2026-12-06", 0, 0, 3, "2026-12-07")] // closest weekday
    [InlineData("2026-12-08", 0, 0, 2, "2026-12-08")] // a weekday stays
    public void MonthlyDateFollowsPatternAndWeekendMove(string date, byte no2, byte day, byte month, string expected)
    {
        Assert.Equal(DateTime.Parse(expected), DocProcessing.MonthlyDate(DateTime.Parse(date), no2, day, month));
    }
}
