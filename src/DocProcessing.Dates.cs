using System;
using System.Linq;

namespace obbevan
{
    public static partial class DocProcessing
    {
        /// <summary>
        /// The date of a monthly recurrence in the month of d, by what RecWindowS stores. With no2
        /// 0 (by start date) it is d, moved off a weekend by month: 0 no change, 1 previous
        /// weekday, 2 next weekday, 3 closest weekday. Otherwise (by pattern) it is the no2-th
        /// (1..4, 5 the last) day of the month of the kind in day: 0 any day, 1 weekday, 2 weekend
        /// day, 3..9 Sunday..Saturday.
        /// </summary>
        public static DateTime MonthlyDate(DateTime d, byte no2, byte day, byte month)
        {
            if (no2 == 0)
            {
                // back is the number of days from a Saturday (1) or Sunday (2) to the Friday
                // before; the Monday after is 3 - back days on.
                int back = d.DayOfWeek == DayOfWeek.Saturday ? 1 : d.DayOfWeek == DayOfWeek.Sunday ? 2 : 0;
                if (back == 0 || month == 0) return d;
                return (month == 1 || (month == 3 && back == 1)) ? d.AddDays(-back) : d.AddDays(3 - back);
            }
            // Sunday (0) and Saturday (6) are the weekend: the day numbers that 6 divides.
            var days = Enumerable.Range(1, DateTime.DaysInMonth(d.Year, d.Month))
                .Select(k => new DateTime(d.Year, d.Month, k))
                .Where(c => day == 0 || (day < 3 && ((int)c.DayOfWeek % 6 == 0) == (day == 2)) || (int)c.DayOfWeek == day - 3)
                .ToList();
            return no2 == 5 ? days[days.Count - 1] : days[no2 - 1];
        }
    }
}
