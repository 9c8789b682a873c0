using System.Collections.Generic;
using Mango.Models;
using Skyline.Forms;

namespace Mango.Views
{
    class SkippedTasksSummaryViewModel : BaseViewModel
    {
        private SkippedTasksSummary _summary = new SkippedTasksSummary();

        public string SkippedTasksMessage
        {
            get
            {
                return ICUMessageFormatter.FormatMessage("NumberOfSkippedTasks", new Dictionary<string, object>
                {
                    { "x", _summary.SkippedTasks }
                });
            }
        }

        public int SkippedTasks
        {
            get => _summary.SkippedTasks;
        }

        public void LoadData(SkippedTasksSummary summary)
        {
            _summary = summary != null ? summary : new SkippedTasksSummary();

            OnPropertyChanged(() => SkippedTasksMessage);
            OnPropertyChanged(() => SkippedTasks);
        }
    }
}
