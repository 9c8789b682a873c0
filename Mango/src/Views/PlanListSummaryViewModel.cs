/*
 * Holds a plan summary and turns its counts into display strings for a summary view. LoadData
 * swaps in new data, announces that each derived message changed, and then fires BuildPieChart so
 * a subscriber can redraw its chart from the same data.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using Mango.Models;
using Skyline.Forms;

namespace Mango.Views
{
    class ChartData
    {
        public int Value { get; set; }
        public SKColor Color { get; set; }
        public ChartData() { }
    }

    class PlanListSummaryViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised at the end of LoadData, after PlanSummary is replaced; it is null-checked there,
        /// so no subscriber is required.
        /// </summary>
        public NullEventHandler BuildPieChart;

        private bool _isTitleVisible = true;

        public bool IsTitleVisible { get { return _isTitleVisible; } set { _isTitleVisible = value; OnPropertyChanged("IsTitleVisible"); } }
        public PlanSummary PlanSummary { get; private set; } = new PlanSummary();
        public string PlansCompletedAndStartedMessage
        {
            get
            {
                string txt = ICUMessageFormatter.FormatMessage("NumberOfPlansCompleted", new Dictionary<string, object>() { { "x", PlanSummary.PlansCompleted }, { "y", PlanSummary.NumberOfPlans } });
                // The started count is appended only when above zero, joined by a middle dot.
                if (PlanSummary.PlansStarted > 0)
                {
                    txt += " · ";
                    txt += ICUMessageFormatter.FormatMessage("NumberOfPlansStarted", new Dictionary<string, object>() { { "x", PlanSummary.PlansStarted } });
                }
                return txt;
            }
        }
        public string SkippedTasksMessage
        {
            get
            {
                return ICUMessageFormatter.FormatMessage("NumberOfSkippedTasks", new Dictionary<string, object>() { { "x", PlanSummary.SkippedTasks } });
            }
        }
        public string CompletedPercentMessage
        {
            get
            {
                var completedPercent = 0;
                // With no tasks the result stays "0%", avoiding division by zero; for 3 of 8
                // tasks, 37.5 rounds to even and gives "38%".
                if (PlanSummary.TotalNumberOfTasks > 0)
                {
                    completedPercent = Convert.ToInt32(((float)PlanSummary.TasksCompleted / (float)PlanSummary.TotalNumberOfTasks) * 100d);
                }
                return $"{completedPercent}%";
            }
        }
        public void LoadData(PlanSummary planSummary)
        {
            // A null argument becomes an empty summary, so the message getters always have an
            // object to read.
            PlanSummary = planSummary != null ? planSummary : new PlanSummary();
            OnPropertyChanged(() => PlansCompletedAndStartedMessage);
            OnPropertyChanged(() => SkippedTasksMessage);
            OnPropertyChanged(() => CompletedPercentMessage);
            BuildPieChart?.Invoke();
        }
    }
}
