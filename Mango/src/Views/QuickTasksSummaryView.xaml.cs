/*
 * Backs the quick-tasks widget: the view only builds its XAML, and the view model holds one
 * summary whose remaining count feeds both a formatted sentence and a bare number. LoadData swaps
 * in a new summary, with null read as an empty one, then raises change notices so bound labels
 * re-read both properties.
 */
using System.Collections.Generic;
using Skyline.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mango.Models;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickTasksSummaryView : ContentView
    {
        public QuickTasksSummaryView()
        {
            InitializeComponent();
        }
    }

    class QuickTasksSummaryViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts with an empty summary so bindings read before LoadData find an object rather than
        /// null.
        /// </summary>
        private QuickTasksSummary _summary = new QuickTasksSummary();
        
        public string RemainingTasksMessage
        {
            get
            {
                return ICUMessageFormatter.FormatMessage("NumberOfTasksRemaining", new Dictionary<string, object>
                {
                    { "x", _summary.RemainingTasks }
                });
            }
        }

        public int RemainingTasks
        {
            get => _summary.RemainingTasks;
        }

        public void LoadData(QuickTasksSummary summary)
        {
            _summary = summary != null ? summary : new QuickTasksSummary();

            OnPropertyChanged(() => RemainingTasksMessage);
            OnPropertyChanged(() => RemainingTasks);
        }
    }
}
