using System;
using System.Windows.Threading;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Runs for Duration milliseconds on the dispatcher, calling AdjustProperty on every tick with
    /// the elapsed share of the duration, from above 0 up to exactly 1 on the last tick.
    /// </summary>
    public abstract class Animation
    {
        private DispatcherTimer timer;
        private DateTime startTime;
        private Action finishFunction;

        public Animation()
        {
            this.Duration = 500;
        }

        /// <summary>
        /// Length of the animation in milliseconds.
        /// </summary>
        public double Duration { get; set; }

        public abstract void AdjustProperty(double percent);

        public void Start()
        {
            this.Start(null);
        }

        /// <summary>
        /// The finish function runs after the last tick, and also when Stop cuts the animation
        /// short, so whatever waits for it is not left waiting.
        /// </summary>
        public void Start(Action finishFunction)
        {
            this.Stop();
            this.finishFunction = finishFunction;
            this.startTime = DateTime.Now;
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromMilliseconds(15);
            this.timer.Tick += this.HandleTick;
            this.timer.Start();
        }

        public void Stop()
        {
            if (this.timer == null)
            {
                return;
            }
            this.timer.Stop();
            this.timer.Tick -= this.HandleTick;
            this.timer = null;
            Action action = this.finishFunction;
            this.finishFunction = null;
            if (action != null)
            {
                action();
            }
        }

        private void HandleTick(object sender, EventArgs e)
        {
            double percent = this.Duration <= 0 ? 1 : (DateTime.Now - this.startTime).TotalMilliseconds / this.Duration;
            if (percent > 1)
            {
                percent = 1;
            }
            this.AdjustProperty(percent);
            if (percent >= 1)
            {
                this.Stop();
            }
        }
    }
}
