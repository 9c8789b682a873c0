using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Mango.Models;
using Mango.Services;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;

namespace Mango.Views
{
    class SkippedTaskListViewModel : BaseAppPageViewModel
    {
        #region fields

        ICommand _skippedTaskClickedCommand;

        bool _isActiveToggled = true;

        #endregion

        #region properties

        public FastObservableCollection<SkippedTask> SkippedTasks { get; set; } = new FastObservableCollection<SkippedTask>();

        #endregion

        public SkippedTaskListViewModel() : base()
        {
            SelectedTabIndex = 4;
        }

        public bool IsActiveToggled
        {
            get => _isActiveToggled;
            set
            {
                if (_isActiveToggled == value)
                {
                    return;
                }

                _isActiveToggled = value;

                Task.Run(async () =>
                {
                    IsUpdatingData = true;
                    await LoadData(true);
                    IsUpdatingData = false;
                });

                OnPropertyChanged(nameof(IsActiveToggled));
            }
        }

        public ICommand SkippedTaskClickedCommand => _skippedTaskClickedCommand ?? (_skippedTaskClickedCommand = new ViewModelCommand(this, async (item) =>
        {
            try
            {
                if (item is SkippedTask skippedTask)
                {
                    await AppNavigation.PushAsync(new QuickTaskCreateView(), false, false, skippedTask);
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"SkippedTaskClickedCommand exception: {ex.Message} - {ex.InnerException?.Message}");
            }
        }));

        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            await LoadData(true);
            await ProcessOfflineTasks();
        }

        public override async Task OnPageRefreshedAsync()
        {
            await LoadData(false);
        }

        public override async Task OnPageReturnedAsync(Type previousPage, object viewParameter)
        {
            IsUpdatingData = false;

            if (viewParameter != null && viewParameter is string && (string)viewParameter == "cancel")
            {
                return;
            }

            await LoadData(true);
        }

        async Task LoadData(bool useCacheIfAvailable)
        {
            List<SkippedTask> skippedTasks;
            if (IsActiveToggled)
            {
                skippedTasks = await NonDiscardedSkippedTaskServices.GetSkippedTasks(useCacheIfAvailable);
            }
            else
            {
                skippedTasks = await DiscardedSkippedTaskServices.GetSkippedTasks(useCacheIfAvailable);
            }

            SkippedTasks.Clear();
            if (skippedTasks != null)
            {
                SkippedTasks.AddItems(skippedTasks.OrderByDescending(x => x.SkippedAtSort));
            }

            HeaderDisplayText = ICUMessageFormatter.FormatMessage("NumberOfSkippedTasks", new Dictionary<string, object>
            {
                { "x", SkippedTasks.Count }
            });

            await RefreshHeaderAndTabMenuData();
        }
    }
}
