/*
 * Wraps one Plan for binding and exposes a command that pushes a new PlanView with that plan,
 * reporting any navigation exception to analytics instead of letting it escape.
 */
using System;
using System.Windows.Input;
using Mango.Models;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;

namespace Mango.Views
{
    class PlanListRecentlyCompletedViewModel : BaseViewModel
    {        
        Plan _plan;
        ICommand _planClickedCommand;
        
        public Plan Plan
        {
            get => _plan;
            set
            {
                _plan = value;
                OnPropertyChanged(nameof(Plan));
            }
        }

        /// <summary>
        /// The command is built on first read and cached, so every later read returns the same
        /// instance.
        /// </summary>
        public ICommand PlanClickedCommand =>
            _planClickedCommand = _planClickedCommand ?? new ViewModelCommand(this, async ()=> {
                try
                {
                    // Plan is read when the command runs, not when it is created, so it passes
                    // whichever plan is current.
                    await AppNavigation.PushAsync(new PlanView(), true, false, Plan);
                }
                catch (Exception e) 
                {
                    // With no inner exception, the ?. yields null, which concatenates as an empty
                    // string.
                    Analytics.TrackEvent("PlanClickedCommand exception: " + e.Message + " - " + e.InnerException?.Message);
                }
            });
    }
}
