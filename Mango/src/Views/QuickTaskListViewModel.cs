/*
 * Backs a list page of quick tasks that shows either the active or the completed set, chosen by a
 * toggle. Page load, refresh, return from another page, toggle changes and load-more requests all
 * go through LoadData. LoadData fetches from the matching service, rebuilds the bound collection,
 * and then refreshes the header and tab data. A refresh first clears the selected service's data,
 * then reloads without using the cache.
 */
using Mango.Helpers;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mango.Views
{
    class QuickTaskListViewModel: BaseAppPageViewModel, ILoadMore
    {
        #region fields

        ICommand _newQuickTaskClickedCommand;

        #endregion

        #region properties

        /// <summary>
        /// Typed as object because a LoadMoreViewModel may follow the QuickTaskListItemViewModel
        /// entries.
        /// </summary>
        public FastObservableCollection<object> QuickTasks { get; set; } = new FastObservableCollection<object>();

        List<QuickTask> _activeQuickTasks;
        List<QuickTask> _completedQuickTasks;

        bool _isActiveToggled = true;

        #endregion

        public QuickTaskListViewModel() : base()
        {
            HeaderDisplayText = AppResources.QuickTasks;
            SelectedTabIndex = 5;
        }

        /// <summary>
        /// Always counts the active list, even while the completed set is shown, and reports 0
        /// before the first active load.
        /// </summary>
        public string ActiveTasks => $" ({(_activeQuickTasks != null ? _activeQuickTasks.Count() : 0)} {AppResources.Tasks})";

        public bool IsActiveToggled
        {
            get => _isActiveToggled;
            set
            {
                if (_isActiveToggled == value)
                    return;
                _isActiveToggled = value;

                // The reload is queued on the main thread and not awaited, so this setter raises
                // its change notification before the new list arrives. IsUpdatingData stays true
                // until the load finishes or its exception is tracked.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => 
                {
                    IsUpdatingData = true;
                    try
                    {
                        await LoadData(true);
                    }
                    catch (Exception ex)
                    {
                        Analytics.TrackEvent($"IsActiveToggled exception: {ex.Message} - {ex.InnerException?.Message}");
                    }
                    IsUpdatingData = false;
                });

                OnPropertyChanged(nameof(IsActiveToggled));
            }
        }

        public ICommand NewQuickTaskClickedCommand => _newQuickTaskClickedCommand ?? (_newQuickTaskClickedCommand = new ViewModelCommand(this, async () =>
        {
            try
            {
                await AppNavigation.PushAsync(new QuickTaskCreateView(), false, false);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"NewQuickTaskClickedCommand exception: {ex.Message} - {ex.InnerException?.Message}");
            }           
        }));

        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            await LoadData(true);
            // Offline tasks are processed only after the first list load has completed.
            await ProcessOfflineTasks();
        }

        public override async Task OnPageRefreshedAsync()
        {
            if (IsActiveToggled)
            {
                ActiveQuickTaskServices.ClearData();
            }
            else
            {
                CompletedQuickTaskServices.ClearData();
            }

            await LoadData(false);
        }

        public override async Task OnPageReturnedAsync(Type previousPage, object viewParameter)
        {
            IsUpdatingData = false;

            // When the returning page passes the string "cancel", the reload is skipped. Any other
            // value, including null, reloads with the cache allowed.
            if (viewParameter != null && viewParameter is string && (string)viewParameter == "cancel")
            {
                return;
            }

            await LoadData(true);
        }


        async Task LoadData(bool useCacheIfAvailable)
        {
            if (IsActiveToggled)
            {
                // Only the list matching the current toggle is fetched, so the other field keeps
                // whatever it last held.
                _activeQuickTasks = await ActiveQuickTaskServices.GetQuickTasksPaged(useCacheIfAvailable);
                BuildQuickTaskList(_activeQuickTasks, ActiveQuickTaskServices.GetItemTotalCount());
            }
            else
            {
                _completedQuickTasks = await CompletedQuickTaskServices.GetQuickTasksPaged(useCacheIfAvailable);
                BuildQuickTaskList(_completedQuickTasks, CompletedQuickTaskServices.GetItemTotalCount());
            }

            OnPropertyChanged(nameof(ActiveTasks));

            await RefreshHeaderAndTabMenuData();
        }

        void BuildQuickTaskList(List<QuickTask> quickTasks, int totalCount)
        {
            // The collection is rebuilt from scratch on every load, so the list passed in replaces
            // everything shown.
            QuickTasks.Clear();

            List<QuickTaskListItemViewModel> list = new List<QuickTaskListItemViewModel>();

            foreach (var t in quickTasks)
            {
                list.Add(new QuickTaskListItemViewModel()
                {
                    Task = t
                });
            }

            QuickTasks.AddItems(list);

            // The load-more entry is added only while fewer items are held than the service's
            // total. For example, 20 of 45 adds it, while 45 of 45 does not.
            if (quickTasks.Count < totalCount)
                QuickTasks.Add(new LoadMoreViewModel() { ParentVM = this });
        }

        public async Task LoadMore()
        {
            // Calls LoadData with the cache disallowed, then rebuilds the whole list from what the
            // service returns.
            await LoadData(false);
        }
    }
}
