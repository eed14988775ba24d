// Stand-in written for this project for the FluentScheduler package, which is not served here.
// The schedule rules and their date computations. The chains supported are the ones the
// 008 Scheduler classes build:
//   WithName(n).ToRunOnceAt(date)
//   WithName(n).ToRunEvery(i).Days().At(h, m)
//   WithName(n).ToRunEvery(i).Weeks().On(dayOfWeek).At(h, m)
//   WithName(n).ToRunEvery(i).Months().On(day).At(h, m)
//   WithName(n).ToRunEvery(i).Months().OnTheFirst(dayOfWeek).At(h, m)
//   WithName(n).ToRunNow().AndEvery(i).Days() | .Weeks() | .Months().On(day)  then .At(h, m)
//
// Rules:
// - ToRunEvery: the first run is the earliest time after now that matches the rule (today or later),
//   then every i days / weeks / months from that run.
// - ToRunNow().AndEvery(i): runs now; the run now counts for the current day / week / month, and
//   the next run is i days / weeks / months later, at the given time and day.
// - ToRunOnceAt(date): runs once at that time; a time already past when the job is added never runs.
// - Weeks go from Monday to Sunday. On(day) past the end of a month means the month's last day
//   (On(31) gives the 30th in April); a day below 1 means the 1st. An interval below 1 counts as 1.
// - A part left out takes the value of the start time (now, or the ToRunOnceAt date): without At the
//   time of day, without On the weekday or the day of the month.
using System;

namespace FluentScheduler
{
    public class Schedule
    {
        internal enum Unit { None, Days, Weeks, Months }

        private bool _runNow;
        private bool _every;
        private DateTime? _onceAt;
        private int _interval = 1;
        private Unit _unit;
        private TimeSpan? _timeOfDay;
        private DayOfWeek? _dayOfWeek;
        private int? _dayOfMonth;
        private DayOfWeek? _firstDayOfWeek;

        internal Schedule(Action job)
        {
            Job = job;
            Name = Guid.NewGuid().ToString();
        }

        /// <summary>The name given by WithName (a generated one otherwise).</summary>
        public string Name { get; private set; }

        internal Action Job { get; }

        // Kept by JobManager (under its lock).
        internal DateTime? NextRun { get; set; }
        internal bool IsRunning { get; set; }
        internal System.Threading.Timer Timer { get; set; }
        internal int Token { get; private set; }

        public Schedule WithName(string name)
        {
            Name = name;
            return this;
        }

        public Schedule ToRunNow()
        {
            _runNow = true;
            return this;
        }

        public Schedule ToRunOnceAt(DateTime time)
        {
            _onceAt = time;
            return this;
        }

        public TimeUnit ToRunEvery(int interval)
        {
            _every = true;
            _interval = Math.Max(1, interval);
            return new TimeUnit(this);
        }

        /// <summary>Repeats after ToRunNow (or ToRunOnceAt).</summary>
        public TimeUnit AndEvery(int interval)
        {
            return ToRunEvery(interval);
        }

        internal void SetUnit(Unit unit) { _unit = unit; }
        internal void SetDayOfWeek(DayOfWeek day) { _dayOfWeek = day; }
        internal void SetDayOfMonth(int day) { _dayOfMonth = day; }
        internal void SetFirstDayOfWeek(DayOfWeek day) { _firstDayOfWeek = day; }

        internal void SetTime(int hours, int minutes)
        {
            if (hours < 0 || hours > 23) throw new ArgumentOutOfRangeException(nameof(hours), hours, "Hours must be 0 to 23.");
            if (minutes < 0 || minutes > 59) throw new ArgumentOutOfRangeException(nameof(minutes), minutes, "Minutes must be 0 to 59.");
            _timeOfDay = new TimeSpan(hours, minutes, 0);
        }

        internal void Disarm()
        {
            Token++;
            Timer?.Dispose();
            Timer = null;
        }

        private bool Recurring => _unit != Unit.None;

        /// <summary>Completes the rule and sets the first run time.</summary>
        internal void Plan(DateTime now)
        {
            if (!_runNow && !_onceAt.HasValue && !_every)
                throw new InvalidOperationException("The schedule '" + Name + "' needs ToRunNow, ToRunOnceAt or ToRunEvery.");
            if (_every && !Recurring)
                throw new InvalidOperationException("The schedule '" + Name + "' needs Days(), Weeks() or Months() after ToRunEvery/AndEvery.");

            DateTime start = _runNow ? now : _onceAt ?? now;
            if (_timeOfDay == null) _timeOfDay = start.TimeOfDay;
            if (_dayOfWeek == null) _dayOfWeek = start.DayOfWeek;
            if (_dayOfMonth == null && _firstDayOfWeek == null) _dayOfMonth = start.Day;

            if (_runNow)
                NextRun = now;
            else if (_onceAt.HasValue)
                NextRun = _onceAt.Value > now ? _onceAt : After(_onceAt.Value, now);
            else
                NextRun = First(now);
        }

        /// <summary>The next run after the run due at <paramref name="last"/>, later than now; null if none.</summary>
        internal DateTime? After(DateTime last, DateTime now)
        {
            if (!Recurring) return null;
            DateTime next = Step(last);
            while (next <= now) next = Step(next);
            return next;
        }

        // The earliest time after now that matches the rule.
        private DateTime First(DateTime now)
        {
            DateTime next;
            switch (_unit)
            {
                case Unit.Days:
                    next = now.Date + _timeOfDay.Value;
                    return next > now ? next : next.AddDays(1);
                case Unit.Weeks:
                    next = now.Date.AddDays(DaysUntil(now.DayOfWeek, _dayOfWeek.Value)) + _timeOfDay.Value;
                    return next > now ? next : next.AddDays(7);
                default:
                    var month = new DateTime(now.Year, now.Month, 1);
                    next = InMonth(month);
                    return next > now ? next : InMonth(month.AddMonths(1));
            }
        }

        // The run <interval> days / weeks / months after the one at <last>.
        private DateTime Step(DateTime last)
        {
            switch (_unit)
            {
                case Unit.Days:
                    return last.Date.AddDays(_interval) + _timeOfDay.Value;
                case Unit.Weeks:
                    var monday = last.Date.AddDays(-DaysUntil(DayOfWeek.Monday, last.DayOfWeek));
                    return monday.AddDays(7 * _interval + DaysUntil(DayOfWeek.Monday, _dayOfWeek.Value)) + _timeOfDay.Value;
                default:
                    return InMonth(new DateTime(last.Year, last.Month, 1).AddMonths(_interval));
            }
        }

        // The run time in the month starting at <month>.
        private DateTime InMonth(DateTime month)
        {
            if (_firstDayOfWeek.HasValue)
                return month.AddDays(DaysUntil(month.DayOfWeek, _firstDayOfWeek.Value)) + _timeOfDay.Value;

            int day = Math.Min(Math.Max(_dayOfMonth.Value, 1), DateTime.DaysInMonth(month.Year, month.Month));
            return month.AddDays(day - 1) + _timeOfDay.Value;
        }

        // Days from one weekday forward to another (0 to 6).
        private static int DaysUntil(DayOfWeek from, DayOfWeek to)
        {
            return ((int)to - (int)from + 7) % 7;
        }
    }

    /// <summary>After ToRunEvery / AndEvery: the unit of the interval.</summary>
    public class TimeUnit
    {
        private readonly Schedule _schedule;

        internal TimeUnit(Schedule schedule) { _schedule = schedule; }

        public TimeOfDayUnit Days()
        {
            _schedule.SetUnit(Schedule.Unit.Days);
            return new TimeOfDayUnit(_schedule);
        }

        public WeekUnit Weeks()
        {
            _schedule.SetUnit(Schedule.Unit.Weeks);
            return new WeekUnit(_schedule);
        }

        public MonthUnit Months()
        {
            _schedule.SetUnit(Schedule.Unit.Months);
            return new MonthUnit(_schedule);
        }
    }

    /// <summary>Ends a chain with the time of day.</summary>
    public class TimeOfDayUnit
    {
        internal TimeOfDayUnit(Schedule schedule) { Schedule = schedule; }

        internal Schedule Schedule { get; }

        public void At(int hours, int minutes)
        {
            Schedule.SetTime(hours, minutes);
        }
    }

    /// <summary>After Weeks(): the weekday (optional), then the time.</summary>
    public class WeekUnit : TimeOfDayUnit
    {
        internal WeekUnit(Schedule schedule) : base(schedule) { }

        public TimeOfDayUnit On(DayOfWeek day)
        {
            Schedule.SetDayOfWeek(day);
            return new TimeOfDayUnit(Schedule);
        }
    }

    /// <summary>After Months(): the day of the month or the first given weekday, then the time.</summary>
    public class MonthUnit
    {
        private readonly Schedule _schedule;

        internal MonthUnit(Schedule schedule) { _schedule = schedule; }

        public TimeOfDayUnit On(int day)
        {
            _schedule.SetDayOfMonth(day);
            return new TimeOfDayUnit(_schedule);
        }

        public TimeOfDayUnit OnTheFirst(DayOfWeek day)
        {
            _schedule.SetFirstDayOfWeek(day);
            return new TimeOfDayUnit(_schedule);
        }
    }
}
