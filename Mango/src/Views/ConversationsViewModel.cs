/*
 * Backs the conversations tab. It loads message threads, marks each one old unless its last
 * message falls in the current week, and shows them newest first. A page load uses cached data and
 * then refreshes the header and tab menu; a refresh passes false for the cache flag. Two commands
 * open the contacts page or a tapped thread. Failures go to analytics or the log and are not
 * rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;

namespace Mango.Views
{
    internal class ConversationsViewModel : BaseAppPageViewModel
    {
        #region fields

        ICommand _contactsClickedCommand;
        ICommand _conversationClickedCommand;

        #endregion

        #region properties

        public FastObservableCollection<Thread> Threads { get; set; } = new FastObservableCollection<Thread>();

        #endregion

        public ConversationsViewModel()
        {
            HeaderDisplayText = AppResources.Messages;
            SelectedTabIndex = 0;
        }

        #region commands

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ContactsClickedCommand => _contactsClickedCommand ?? (_contactsClickedCommand = new ViewModelCommand(this, async () =>
        {
            try
            {
                await AppNavigation.PushAsync(new ContactsView(), false, true);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"ContactsClickedCommand exception: {ex.Message} - {ex.InnerException?.Message}");
            }
        }));

        public ICommand ConversationClickedCommand => _conversationClickedCommand ?? (_conversationClickedCommand = new ViewModelCommand(this, async (item) =>
        {
            try
            {
                // A parameter that is not a Thread does nothing.
                if (item is Thread thread)
                {
                    // The tapped thread is passed as the view parameter of ThreadMessagesView.
                    await AppNavigation.PushAsync(new ThreadMessagesView(), false, false, thread);
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"ConversationClickedCommand exception: {ex.Message} - {ex.InnerException?.Message}");
            }
        }));

        #endregion

        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            await LoadData(true);
            await RefreshHeaderAndTabMenuData();
        }

        public override async Task OnPageRefreshedAsync()
        {
            await LoadData(false);
        }

        /// <summary>
        /// Called by MessagePollingTimer after it has fetched the threads, so the cached ones are current.
        /// </summary>
        public async Task HandleTimerEvent()
        {
            try
            {
                await LoadData(true);
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex, nameof(ConversationsViewModel));
            }
        }

        async Task LoadData(bool useCacheIfAvailable)
        {
            try
            {
                var threads = await MessageServices.GetThreads(useCacheIfAvailable);

                // The list is cleared before the null check, so a null result leaves the list
                // empty.
                Threads.Clear();
                if (threads != null)
                {
                    // Weeks are measured from DateTime.Now. A thread whose last message was in a
                    // previous week gets IsOld true.
                    threads.ForEach(x => x.IsOld = !x.LastMessageDate.IsInCurrentWeek(DateTime.Now));
                    // Threads are sorted by last message date, latest first, before being added in
                    // one batch.
                    Threads.AddItems(threads.OrderByDescending(x => x.LastMessageDate));
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex, nameof(ConversationsViewModel));
            }
        }
    }
}
