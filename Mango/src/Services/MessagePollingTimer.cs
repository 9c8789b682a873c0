/*
 * Runs a repeating Xamarin.Forms timer that polls the message threads every 10 seconds until it is
 * cancelled. Start and Cancel share one cancellation source. Each tick starts Poll without
 * awaiting it; Poll refreshes the threads and, when the current page's binding context is the
 * conversations view model, lets it handle the tick.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Mango.Utils;
using Mango.Views;
using Skyline.Forms;
using Xamarin.Forms;

namespace Mango.Services
{
    /// <summary>
    /// While started, fetches the signed-in user's threads every 10 seconds and lets the conversations
    /// page, when it is showing, reload them.
    /// </summary>
    internal class MessagePollingTimer
    {
        #region Fields

        private static readonly TimeSpan _interval = TimeSpan.FromSeconds(10);

        private CancellationTokenSource _cancellation;

        #endregion Fields

        #region Methods

        public void Start()
        {
            // Cancelling first stops any earlier timer, so calling Start again leaves only one
            // timer running.
            Cancel();
            // The lambda captures the local copy, so it keeps seeing its own source after Cancel
            // sets the field to null or a later Start replaces it.
            var cancellation = _cancellation = new CancellationTokenSource();
            Device.StartTimer(_interval, () =>
            {
                if (cancellation.IsCancellationRequested)
                {
                    // Returning false stops the timer, but this is only checked at the next tick,
                    // up to 10 seconds after Cancel.
                    return false;
                }
                // Poll is not awaited, so a slow poll can overlap the next tick.
                _ = Poll();
                return true;
            });
        }

        public void Cancel()
        {
            _cancellation?.Cancel();
            _cancellation = null;
        }

        private async Task Poll()
        {
            try
            {
                // With no user or no selected location, the tick does nothing.
                if (AppCtx.Instance.User?.SelectedLocation == null)
                {
                    return;
                }

                await MessageServices.GetThreads(false);

                if (AppNavigation.NavigationPage?.CurrentPage?.BindingContext is ConversationsViewModel conversations)
                {
                    await conversations.HandleTimerEvent();
                }
            }
            catch (Exception e)
            {
                // Every failure is logged and swallowed here, because the task is never awaited
                // and an exception would otherwise go unseen.
                LogUtil.Log(e, nameof(MessagePollingTimer));
            }
        }

        #endregion Methods
    }
}
