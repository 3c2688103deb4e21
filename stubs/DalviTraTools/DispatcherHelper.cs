// Stand-in for the editor host: its dispatch helper.
using System;
using System.Windows.Threading;

namespace DalviTra
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Queues the action at background priority, so it runs after layout and rendering.
        /// </summary>
        public static void BeginBackGroundInvoke(Action action)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }
    }
}
