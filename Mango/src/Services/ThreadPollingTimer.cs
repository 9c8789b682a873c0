/*
 * Polls a thread view model on the Xamarin.Forms device timer. A static token source marks the
 * current run, so Start ends any earlier run before beginning a new one.
 */
using System;
using System.Threading;
using Mango.Views;
using Xamarin.Forms;

namespace Mango.Services
{
    /// <summary>
    /// While started, asks the open thread's view model every 5 seconds to look for new messages.
    /// </summary>
    internal static class ThreadPollingTimer
    {
        #region Fields

        private static readonly TimeSpan _interval = TimeSpan.FromSeconds(5);

        private static CancellationTokenSource _cancellation;

        #endregion Fields

        #region Static Methods

        public static void Start(ThreadMessagesViewModel viewModel)
        {
            Stop();
            // The callback captures this local token, so after Stop or a later Start cancels it,
            // the old timer returns false on its next tick and ends.
            var cancellation = _cancellation = new CancellationTokenSource();
            Device.StartTimer(_interval, () =>
            {
                if (cancellation.IsCancellationRequested)
                {
                    return false;
                }
                // The returned task is not awaited, so a slow call can still be running when the
                // next tick fires.
                _ = viewModel.HandleTimerEvent();
                return true;
            });
        }

        public static void Stop()
        {
            _cancellation?.Cancel();
            _cancellation = null;
        }

        #endregion Static Methods
    }
}
