// Stand-in written for this project for the FluentScheduler package, which is not served here.
// It covers only what the 008 Scheduler classes call: JobManager.AddJob/Start/StopAndBlock/RemoveJob/
// GetSchedule/AllSchedules, IJob, and the schedule chains built in ScheduledJobRegistry and
// ScheduledAlertesRegistry. Jobs really run: each schedule keeps its next run time and a
// System.Threading.Timer fires the job on a thread-pool thread at that time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace FluentScheduler
{
    /// <summary>A job class the application can run from a schedule.</summary>
    public interface IJob
    {
        void Execute();
    }

    /// <summary>
    /// Holds the schedules. The manager starts stopped: AddJob registers a schedule at once, but its
    /// timer is armed only while the manager is started (Start). StopAndBlock disarms every timer and
    /// waits for the jobs that are running. A schedule whose time passed while the manager was stopped
    /// runs once when Start is called.
    /// </summary>
    public static class JobManager
    {
        // Timers are armed for at most an hour and re-armed if the run is not due yet, which keeps
        // long waits (months) under the Timer limit and follows clock and daylight-saving changes.
        private static readonly TimeSpan MaxWait = TimeSpan.FromHours(1);

        private static readonly object Sync = new object();
        private static readonly List<Schedule> Schedules = new List<Schedule>();
        private static bool _started;
        private static int _runningJobs;

        [ThreadStatic]
        private static bool _insideJob;

        /// <summary>A snapshot of the registered schedules (safe to change the manager while looping).</summary>
        public static IEnumerable<Schedule> AllSchedules
        {
            get { lock (Sync) return Schedules.ToArray(); }
        }

        /// <summary>The first schedule with this name, or null.</summary>
        public static Schedule GetSchedule(string name)
        {
            lock (Sync) return Schedules.FirstOrDefault(s => s.Name == name);
        }

        /// <summary>
        /// Adds a job; the schedule action describes when it runs, e.g.
        /// s => s.WithName("x").ToRunEvery(1).Days().At(8, 30). A job's exception is caught and
        /// written to the trace; the schedule goes on.
        /// </summary>
        public static void AddJob(Action job, Action<Schedule> schedule)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            if (schedule == null) throw new ArgumentNullException(nameof(schedule));

            var s = new Schedule(job);
            schedule(s);
            lock (Sync)
            {
                s.Plan(DateTime.Now);
                Schedules.Add(s);
                if (_started) Arm(s);
            }
        }

        /// <summary>Starts the timers of all schedules (does nothing if already started).</summary>
        public static void Start()
        {
            lock (Sync)
            {
                if (_started) return;
                _started = true;
                foreach (var s in Schedules) Arm(s);
            }
        }

        /// <summary>Stops all timers and waits until the running jobs have finished.</summary>
        public static void StopAndBlock()
        {
            lock (Sync)
            {
                _started = false;
                foreach (var s in Schedules) s.Disarm();
                // When called from inside a job, that job itself is not waited for.
                while (_runningJobs > (_insideJob ? 1 : 0)) Monitor.Wait(Sync);
            }
        }

        /// <summary>Removes every schedule with this name; their future runs are cancelled.</summary>
        public static void RemoveJob(string name)
        {
            lock (Sync)
            {
                foreach (var s in Schedules.Where(s => s.Name == name).ToList())
                {
                    s.Disarm();
                    Schedules.Remove(s);
                }
            }
        }

        // Called with Sync held.
        private static void Arm(Schedule s)
        {
            s.Disarm();
            if (s.NextRun == null || s.IsRunning) return;

            var wait = s.NextRun.Value - DateTime.Now;
            if (wait < TimeSpan.Zero) wait = TimeSpan.Zero;
            if (wait > MaxWait) wait = MaxWait;

            int token = s.Token;
            s.Timer = new Timer(_ => OnTimer(s, token), null, (long)Math.Ceiling(wait.TotalMilliseconds), Timeout.Infinite);
        }

        private static void OnTimer(Schedule s, int token)
        {
            DateTime due;
            lock (Sync)
            {
                // A timer disarmed after it had already been queued is ignored through the token.
                if (!_started || token != s.Token || !Schedules.Contains(s) || s.NextRun == null) return;
                if (DateTime.Now < s.NextRun.Value)
                {
                    Arm(s);
                    return;
                }
                due = s.NextRun.Value;
                s.Disarm();
                s.IsRunning = true;
                _runningJobs++;
            }

            try
            {
                _insideJob = true;
                s.Job();
            }
            catch (Exception ex)
            {
                Trace.TraceError("FluentScheduler: the job '{0}' failed: {1}", s.Name, ex);
            }
            finally
            {
                _insideJob = false;
                lock (Sync)
                {
                    s.IsRunning = false;
                    _runningJobs--;
                    // Runs missed while the job was running are skipped, so one schedule never overlaps itself.
                    s.NextRun = s.After(due, DateTime.Now);
                    if (_started && Schedules.Contains(s)) Arm(s);
                    Monitor.PulseAll(Sync);
                }
            }
        }
    }
}
