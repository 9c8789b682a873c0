/*
 * Gives the plan list header one bindable summary view model and raises change notification
 * whenever it is swapped.
 */
using Skyline.Forms;

namespace Mango.Views
{
    internal class PlanListHeaderViewModel : BaseViewModel
    {
        public PlanListSummaryViewModel PlanListSummary
        {
            get => _planListSummary;
            set
            {
                _planListSummary = value;
                OnPropertyChanged(nameof(PlanListSummary));
            }
        }
        /// <summary>
        /// Starts non-null so the header can bind before a summary is assigned.
        /// </summary>
        PlanListSummaryViewModel _planListSummary = new PlanListSummaryViewModel();
    }
}
