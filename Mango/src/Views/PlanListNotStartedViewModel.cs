/*
 * Wraps a Plan for the plan list; tapping it pushes a PlanView given that Plan, and navigation
 * failures are logged as analytics events rather than thrown.
 */
using Mango.Models;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Mango.Views
{
    // Representation of a plan in the Plan List view
    class PlanListNotStartedViewModel : BaseViewModel
    {
        private Plan _plan;
        public Plan Plan
        {
            get => _plan;
            set
            {
                _plan = value;

                // Fires even when the same Plan is reassigned.
                OnPropertyChanged(nameof(Plan));
            }
        }

        private ICommand _planClickedCommand;
        /// <summary>
        /// Built lazily on first access, then reused.
        /// </summary>
        public ICommand PlanClickedCommand =>
            _planClickedCommand ?? (_planClickedCommand = new ViewModelCommand(this, async () =>
            {
                try
                {
                    await AppNavigation.PushAsync(new PlanView(), true, false, Plan);
                }
                catch (Exception ex)
                {
                    // A missing inner exception concatenates as empty text.
                    Analytics.TrackEvent("PlanClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                }
            }));
    }
}
