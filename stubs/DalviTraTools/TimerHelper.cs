// Stand-in for the editor host: its one-shot timer.
using System;
using System.Windows.Threading;

namespace DalviTra
{
    public static class TimerHelper
    {
        /// <summary>
        /// Runs the action once on the calling thread's dispatcher after the given delay.
        /// </summary>
        public static void Deley(int milliseconds, Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
