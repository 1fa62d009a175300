// Stand-in for SharePoint's timer job schedules: each holds the values that its schedule control edits.
using System;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Empty here; SharePoint's SPSchedule also works out a job's next occurrence.
    /// </summary>
    public abstract class SPSchedule
    {
    }

    public class SPOneTimeSchedule : SPSchedule
    {
        public SPOneTimeSchedule(DateTime time)
        {
            Time = time;
        }

        public DateTime Time { get; private set; }
    }

    public class SPMinuteSchedule : SPSchedule
    {
        public int BeginSecond { get; set; }
        public int EndSecond { get; set; }
        public int Interval { get; set; }
    }

    public class SPHourlySchedule : SPSchedule
    {
        public int BeginMinute { get; set; }
        public int EndMinute { get; set; }
    }

    public class SPDailySchedule : SPSchedule
    {
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int BeginSecond { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
        public int EndSecond { get; set; }
    }

    public class SPWeeklySchedule : SPSchedule
    {
        public DayOfWeek BeginDayOfWeek { get; set; }
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int BeginSecond { get; set; }
        public DayOfWeek EndDayOfWeek { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
        public int EndSecond { get; set; }
    }

    public class SPMonthlySchedule : SPSchedule
    {
        public int BeginDay { get; set; }
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int BeginSecond { get; set; }
        public int EndDay { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
        public int EndSecond { get; set; }
    }

    public class SPYearlySchedule : SPSchedule
    {
        public int BeginMonth { get; set; }
        public int BeginDay { get; set; }
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int BeginSecond { get; set; }
        public int EndMonth { get; set; }
        public int EndDay { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
        public int EndSecond { get; set; }
    }
}
