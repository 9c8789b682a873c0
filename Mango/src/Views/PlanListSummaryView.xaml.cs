/*
 * Draws the plan summary as a pie chart of Xamarin.Forms shapes inside PieChart, with completed,
 * skipped and remaining slices. Each time the binding context changes, the view moves its
 * BuildPieChart subscription to the new view model and redraws at once. A plan with no tasks shows
 * a plain gray disc. A slice that fills the whole circle is drawn as an ellipse, because an arc
 * whose start and end points coincide draws nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanListSummaryView : ContentView
    {
        private const double ChartSize = 72;
        private PlanListSummaryViewModel _viewModel;

        public PlanListSummaryView()
        {
            InitializeComponent();
            BindingContextChanged += PlanListSummaryView_BindingContextChanged;
        }

        void PlanListSummaryView_BindingContextChanged(object sender, EventArgs e)
        {
            // Unhooks the previous view model, so its events no longer redraw this view.
            if (_viewModel != null)
                _viewModel.BuildPieChart -= DrawPieChart;

            _viewModel = BindingContext as PlanListSummaryViewModel;

            if (_viewModel != null)
            {
                _viewModel.BuildPieChart += DrawPieChart;
                DrawPieChart();
            }
        }

        private void DrawPieChart()
        {
            try
            {
                PieChart.Children.Clear();

                var summary = _viewModel?.PlanSummary;
                if (summary == null)
                    return;

                double total = summary.TotalNumberOfTasks;
                // A zero or negative total gets a gray disc and avoids dividing by zero below.
                if (total <= 0)
                {
                    PieChart.Children.Add(new Ellipse { Fill = new SolidColorBrush(ResourceColor("AppColorVeryLightGray")) });
                    return;
                }

                // The remainder is what is neither completed nor skipped. Example: total 10,
                // completed 6 and skipped 1 leave 3.
                var slices = new List<KeyValuePair<double, Color>>
                {
                    new KeyValuePair<double, Color>(summary.TasksCompleted, ResourceColor("AppColorAccentVeryLight")),
                    new KeyValuePair<double, Color>(summary.SkippedTasks, ResourceColor("AppColorDarkGray")),
                    new KeyValuePair<double, Color>(total - summary.TasksCompleted - summary.SkippedTasks, ResourceColor("AppColorVeryLightGray"))
                };

                // On screen y grows downward, so -90 degrees is the top of the circle and slices
                // run clockwise from twelve o'clock.
                var startAngle = -90d;
                foreach (var slice in slices)
                {
                    // Empty or negative slices are skipped and do not advance the start angle.
                    if (slice.Key <= 0)
                        continue;

                    // Example: 6 of 10 tasks gives 0.6 × 360 = 216 degrees.
                    var sweepAngle = slice.Key / total * 360d;
                    if (sweepAngle >= 360d)
                    {
                        PieChart.Children.Add(new Ellipse { Fill = new SolidColorBrush(slice.Value) });
                        break;
                    }

                    // Each wedge starts at the center, runs out to the edge, arcs along the circle
                    // and closes back to the center.
                    var figure = new PathFigure { StartPoint = new Point(ChartSize / 2, ChartSize / 2), IsClosed = true };
                    figure.Segments.Add(new LineSegment(PointOnCircle(startAngle)));
                    // The large-arc flag is set past 180 degrees. Example: 216 → true, so the arc
                    // takes the longer way round.
                    figure.Segments.Add(new ArcSegment(PointOnCircle(startAngle + sweepAngle), new Size(ChartSize / 2, ChartSize / 2), 0, SweepDirection.Clockwise, sweepAngle > 180d));
                    var geometry = new PathGeometry();
                    geometry.Figures.Add(figure);

                    PieChart.Children.Add(new Path { Data = geometry, Fill = new SolidColorBrush(slice.Value) });
                    startAngle += sweepAngle;
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"DrawPieChart exception: {ex.Message} - {ex.InnerException?.Message}");
            }
        }

        private static Point PointOnCircle(double angle)
        {
            // With radius 36, -90 degrees gives (36 + 0, 36 − 36) = (36, 0), the top center of the
            // 72×72 chart.
            var radians = angle * Math.PI / 180d;
            return new Point(ChartSize / 2 + ChartSize / 2 * Math.Cos(radians), ChartSize / 2 + ChartSize / 2 * Math.Sin(radians));
        }

        private static Color ResourceColor(string key)
        {
            // A missing key or a non-Color value throws here, and DrawPieChart's catch reports it.
            return (Color)Application.Current.Resources[key];
        }
    }
}
