using System;
using System.Threading;

namespace DXLog.net
{
    /// <summary>
    /// Raises Minute at the start of every UTC minute (the entry lines' clocks follow it).
    /// </summary>
    public class Scheduler
    {
        public delegate void SchedulerDelegate();
        public event SchedulerDelegate Minute;
        private readonly Timer _timer;

        public Scheduler()
        {
            _timer = new Timer(Tick, null, MillisecondsToNextMinute(), Timeout.Infinite);
        }

        private static int MillisecondsToNextMinute()
        {
            DateTime now = DateTime.UtcNow;
            return 60000 - (now.Second * 1000 + now.Millisecond) + 1;
        }

        private void Tick(object state)
        {
            try
            {
                Minute?.Invoke();
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Error("Scheduler minute", ex);
            }
            finally
            {
                _timer.Change(MillisecondsToNextMinute(), Timeout.Infinite);
            }
        }
    }
}
