using System;
using Mango.Models;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedBarChartView : ContentView
    {
        private double? _chartWidth;
        public CompletedBarChartView()
        {
            InitializeComponent();
            SizeChanged += CompletedBarChartView_SizeChanged;
            BindingContextChanged += CompletedBarChartView_BindingContextChanged;
        }

        void CompletedBarChartView_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext != null && _chartWidth.HasValue)
                UpdateChart();
        }

        void CompletedBarChartView_SizeChanged(object sender, EventArgs e)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0)
            {
                _chartWidth = width;
                UpdateChart();
            }
        }

        private void UpdateChart()
        {
            try
            {
                if (_chartWidth.HasValue && _chartWidth.Value > 0)
                {
                    if (BindingContext is Plan plan)
                    {
                        double completed = plan.TaskCount.Completed;
                        double skipped = plan.TaskCount.Skipped;
                        double total = plan.TaskCount.Total;
                        var notCompleted = total - completed - skipped;
                        if (total > 0)
                        {
                            var barCompleted = (completed / total) * _chartWidth.Value;
                            if (double.IsNaN(barCompleted))
                                barCompleted = 0;
                            BoxCompleted.WidthRequest = barCompleted;
                            var barSkipped = (skipped / total) * _chartWidth.Value;
                            if (double.IsNaN(barSkipped))
                                barSkipped = 0;
                            BoxSkipped.WidthRequest = barSkipped;
                            BoxSkipped.Margin = new Thickness(barCompleted, 0, 0, 0);
                            var barNotCompleted = (notCompleted / total) * _chartWidth.Value;
                            if (double.IsNaN(barNotCompleted))
                                barNotCompleted = 0;
                            BoxNotCompleted.WidthRequest = barNotCompleted;
                            BoxNotCompleted.Margin = new Thickness(barCompleted + barSkipped, 0, 0, 0);
                        }
                        else
                            BoxCompleted.WidthRequest = BoxSkipped.WidthRequest = BoxNotCompleted.WidthRequest = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"UpdateChart exception: {ex.Message} - {ex.InnerException?.Message}");
                BoxCompleted.IsVisible = false;
                BoxNotCompleted.IsVisible = false;
                BoxSkipped.IsVisible = false;
            }
        }
    }
}
