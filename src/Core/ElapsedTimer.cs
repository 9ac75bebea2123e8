/*
 * Measures milliseconds summed over any number of start/stop intervals. stop adds the running
 * interval to duration, and Duration adds the live interval while the timer runs.
 */
using System;

namespace ZalmeNia.Core  {

/// <summary>
/// 以毫秒计时，可多次启动和停止并累计时长
/// </summary>
    public class ElapsedTimer
    {
        private long startTime;
        private long duration;
        private bool stopped;

        public virtual long Duration
        {
            get
            {
                if (stopped)
                {
                    return duration;
                }
                return duration + currentTimeMillis() - startTime;
            }
        }

        public ElapsedTimer() : this(true)
        {
        }

        public ElapsedTimer(bool startNow)
        {
            // The timer begins in the stopped state because start only records a start time when
            // stopped.
            stopped = true;
            if (startNow)
            {
                start();
            }
        }

        public virtual void start()
        {
            if (stopped)
            {
                startTime = currentTimeMillis();
                stopped = false;
            }
        }

        public virtual void stop()
        {
            if (!stopped)
            {
                duration += currentTimeMillis() - startTime;
                stopped = true;
            }
        }

        private long currentTimeMillis()
        {
            // DateTime ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds.
            // Only differences between these readings are used.
            return (DateTime.Now.Ticks - 621355968000000000L) / 10000L;
        }
    }
}
