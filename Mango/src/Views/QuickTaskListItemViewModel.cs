/*
 * Wraps one QuickTask as a list row whose click command opens QuickTaskCreateView for that task,
 * reporting navigation failures to App Center Analytics rather than throwing.
 */
using System;
using Mango.Models;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System.Windows.Input;

namespace Mango.Views
{
    class QuickTaskListItemViewModel : BaseViewModel
    {
        public QuickTask Task { get; set; }

        private ICommand _quickTaskClickedCommand;

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand QuickTaskClickedCommand => _quickTaskClickedCommand ?? (_quickTaskClickedCommand = new ViewModelCommand(this, async () =>
        {
            try
            {
                await AppNavigation.PushAsync(new QuickTaskCreateView(), false, false, Task);
            }
            catch (Exception e)
            {
                Analytics.TrackEvent($"QuickTaskClickedCommand exception: {e.Message} - {e.InnerException?.Message}");
            }
        }));
    }
}
