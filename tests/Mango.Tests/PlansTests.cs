/*
 * Drives the plan screens end to end through the AppTest phone harness, against seeded site data
 * whose names and counts the assertions pin down. OpenPlansAsync must run before anything that
 * reads the list. CellAt and Descendants then reach into the rendered cells, and callers wrap them
 * in Phone.RunAsync. The list test checks item order, the header summary, the pie slices and the
 * labels of an active plan's cell. The detail test opens a plan and expands and collapses its
 * locations. PlanConverterTests calls two converters directly, with no app running, to check how
 * times and task counts become text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mango.Assets;
using Mango.Helpers;
using Mango.Models;
using Mango.Views;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xunit;

namespace Mango.Tests
{
    public class PlansTests : AppTest
    {
        /// <summary>
        /// Signs in with a site chosen, switches to the plans tab and waits until the list holds
        /// items, so later indexes are valid.
        /// </summary>
        async Task OpenPlansAsync()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("PlansTabClicked");
            await WaitForPageAsync<PlanListView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
        }

        // The cell the page's list makes for item index, through its template selector.
        Cell CellAt(int index)
        {
            // Assumes the page content is a Grid with exactly one ListView among its children;
            // Single throws if there are none or several.
            var listView = ((Grid)((ContentPage)Phone.Page).Content).Children.OfType<ListView>().Single();
            // TemplatedItems yields the cell built for that index by the list's template selector,
            // so its views can be searched.
            return ((ITemplatedItemsView<Cell>)listView).TemplatedItems[index];
        }

        /// <summary>
        /// Walks the logical tree depth first, putting each child before its own descendants and
        /// keeping only those of type T.
        /// </summary>
        static IEnumerable<T> Descendants<T>(Element element)
        {
            // The recursion asks for Element rather than T, so children of non-T parents are still
            // searched.
            return ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants<Element>(c))).OfType<T>();
        }

        [Fact]
        public async Task ListShowsSummaryThenActiveNotStartedAndRecentlyCompletedPlans()
        {
            await OpenPlansAsync();

            var items = await Phone.ItemsAsync();
            // Expected order: header, one active plan, two not-started plans, a separator, then
            // one recently completed plan at index 5.
            Assert.Equal(new[] { typeof(PlanListHeaderViewModel), typeof(PlanListActivePlanViewModel), typeof(PlanListNotStartedViewModel),
                typeof(PlanListNotStartedViewModel), typeof(PlanListRecentSeparatorViewModel), typeof(PlanListRecentlyCompletedViewModel) },
                items.Select(i => i.GetType()));
            Assert.Equal("Morning round Building A", ((PlanListRecentlyCompletedViewModel)items[5]).Plan.PlanName);

            // Central Office: 4 plans, 56 tasks, 17 completed, 5 skipped (discarded ones count).
            var summary = ((PlanListHeaderViewModel)items[0]).PlanListSummary;
            // One plan completed and one started out of four; the counts come from the seeded
            // site.
            Assert.Equal("1 of 4 plans completed · 1 plan started", summary.PlansCompletedAndStartedMessage);
            Assert.Equal("5 skipped tasks", summary.SkippedTasksMessage);
            // 17 completed out of 56 tasks is 30.36%, which shows as 30%; counting skipped tasks
            // too would give 39%.
            Assert.Equal("30%", summary.CompletedPercentMessage);

            // The header's cell draws the pie: completed, skipped and remaining slices.
            var slices = await Phone.RunAsync(() => Descendants<PlanListSummaryView>(CellAt(0)).Single().FindByName<Grid>("PieChart").Children.OfType<Path>().Count());
            Assert.Equal(3, slices);

            // The active plan's cell: name, team, time (started, and the end of its last schedule two hours after the
            // seeded start), overall status, urgency counts.
            var started = ((PlanListActivePlanViewModel)items[1]).Plan.StartedAt.Value;
            // Keeps only labels that are visible and whose parent is visible, in tree order, so
            // hidden parts of the cell drop out.
            var texts = await Phone.RunAsync(() => Descendants<Label>(CellAt(1)).Where(l => l.IsVisible && ((VisualElement)l.Parent).IsVisible).Select(l => l.Text).ToList());
            // Expected times go through PlanConverterTests.Time so they use the same h:mm tt
            // format as the converter.
            Assert.Equal(new[] { "Midday round Floor 2", "Cleaning Team North", "•", PlanConverterTests.Time(started) + " - " + PlanConverterTests.Time(started.AddHours(2)),
                "4 of 14 tasks completed · 4 skipped tasks", "2" }, texts);
        }

        [Fact]
        public async Task APlanShowsItsLocationsAndALocationShowsAndHidesItsTasksAndDevices()
        {
            await OpenPlansAsync();
            // Index 5 is the recently completed plan found in the list test.
            await Phone.TapItemAsync("PlanClicked", 5);
            await WaitForPageAsync<PlanView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);

            var items = await Phone.ItemsAsync();
            // The detail list starts with one header, followed by one item per location.
            var header = (PlanDetailHeaderViewModel)items[0];
            Assert.Equal("Morning round Building A", header.SelectedPlan.PlanName);
            // The header lists device types in this order: toilet paper, hand towel, bin.
            Assert.Equal(new[] { DeviceType.ToiletPaper, DeviceType.HandTowel, DeviceType.Bin }, header.DeviceListSummary.DeviceList.Select(d => d.Device));
            var locations = items.Skip(1).Cast<PlanDetailLocationViewModel>().ToList();
            Assert.Equal(new[] { "Building A > Floor 1 > Reception", "Building A > Floor 1 > Restroom 1A", "Building A > Floor 1 > Kitchen 1" },
                locations.Select(l => l.Location));
            Assert.Equal(new[] { StatusColorType.Green, StatusColorType.Green, StatusColorType.Normal }, locations.Select(l => l.Status));

            // Item 3 is the third location, the kitchen; expanding it inserts its four tasks at 4
            // to 7 and its devices from 8 on.
            await Phone.TapItemAsync("LocationClicked", 3);
            items = await Phone.ItemsAsync();
            var tasks = items.Skip(4).Take(4).Cast<PlanDetailLocationTaskViewModel>().ToList();
            Assert.Equal(new[] { TaskCategoryType.Bin, TaskCategoryType.Table, TaskCategoryType.MopFloors, TaskCategoryType.DoorHandle }, tasks.Select(t => t.CategoryType));
            // Three tasks are done and the last was skipped, which the skip icon shows.
            Assert.Equal(new[] { Icons.IconCheckmark_circle_filled, Icons.IconCheckmark_circle_filled, Icons.IconCheckmark_circle_filled, Icons.IconSkip },
                tasks.Select(t => t.TaskStatusImage));
            // Only the skipped task shows a reason, taken as the text stored on it.
            Assert.Equal((true, "LocationLocked"), (tasks[3].IsSkippedReasonVisible, tasks[3].SkippedReasonText));
            var devices = items.Skip(8).Cast<PlanDetailLocationDeviceViewModel>().ToList();
            Assert.Equal(new[] { ("Hand towels by the sink", StatusColorType.Green), ("Kitchen bin", StatusColorType.Red) }, devices.Select(d => (d.Name, d.Status)));

            // Another location hides the first one's; tapping it again hides its own.
            await Phone.TapItemAsync("LocationClicked", 1);
            items = await Phone.ItemsAsync();
            // With the first location expanded instead, its four tasks sit at 2 to 5 and the next
            // location at 6.
            Assert.Equal(new[] { "Empty bins", "Wipe tables", "Mop floor", "Clean door handles" }, items.Skip(2).Take(4).Cast<PlanDetailLocationTaskViewModel>().Select(t => t.Title));
            Assert.IsType<PlanDetailLocationViewModel>(items[6]);
            // Header, three locations and four tasks make 8 items; the kitchen's tasks and devices
            // are gone.
            Assert.Equal(8, items.Count);

            await Phone.TapItemAsync("LocationClicked", 1);
            // Tapping the open location again leaves the header and the three locations.
            Assert.Equal(4, (await Phone.ItemsAsync()).Count);
            // Checks the location items captured before any tap: none is still marked as showing
            // detail.
            Assert.All(locations, l => Assert.False(l.IsShowingDetail));
        }
    }

    public class PlanConverterTests
    {
        /// <summary>
        /// Internal so that PlansTests can format expected times the same way.
        /// </summary>
        internal static string Time(DateTime time) => time.ToString("h:mm tt");

        /// <summary>
        /// Puts a time of day on today's date, so only the clock part reaches the format.
        /// </summary>
        static string Time(int hours, int minutes) => Time(DateTime.Today.Add(new TimeSpan(hours, minutes, 0)));

        [Fact]
        public void TimeTextTakesActualTimesBeforeScheduledOnesAndLeavesOutAMissingSide()
        {
            // Resets the shared AppCtx before building the converter, as both converter tests do.
            AppCtx.Clear();
            var converter = new PlanToTimeDisplayConverter();
            string Text(Plan plan) => (string)converter.Convert(plan, typeof(string), null, null);
            // Listed out of start order: the earliest start, 8:00, is in the second entry, and so
            // is the latest end, 11:30.
            var schedules = new List<RoundSchedule>
            {
                new RoundSchedule { StartTime = new TimeSpan(9, 0, 0), EndTime = new TimeSpan(10, 0, 0) },
                new RoundSchedule { StartTime = new TimeSpan(8, 0, 0), EndTime = new TimeSpan(11, 30, 0) }
            };

            // With no actual times, the span runs from the earliest scheduled start to the latest
            // scheduled end: 8:00 - 11:30.
            Assert.Equal(Time(8, 0) + " - " + Time(11, 30), Text(new Plan { RoundSchedules = schedules }));
            // StartedAt is 8.25 hours past midnight, 8:15, and takes the place of the scheduled
            // start; the end stays scheduled.
            Assert.Equal(Time(8, 15) + " - " + Time(11, 30), Text(new Plan { StartedAt = DateTime.Today.AddHours(8.25), RoundSchedules = schedules }));
            // CompletedAt is 12.75 hours, 12:45, and takes the place of the scheduled end.
            Assert.Equal(Time(8, 15) + " - " + Time(12, 45), Text(new Plan { StartedAt = DateTime.Today.AddHours(8.25), CompletedAt = DateTime.Today.AddHours(12.75), RoundSchedules = schedules }));
            // With no schedules and no completion only the start remains, and the separator is
            // left out.
            Assert.Equal(Time(8, 15), Text(new Plan { StartedAt = DateTime.Today.AddHours(8.25), RoundSchedules = new List<RoundSchedule>() }));
            // A plan with no times at all gives an empty string.
            Assert.Equal("", Text(new Plan()));
        }

        [Fact]
        public void OverallStatusAddsSkippedTasksOnlyWhenThereAreAny()
        {
            AppCtx.Clear();
            var converter = new RoundsTaskCountToOverallStatusConverter();
            string Text(RoundsTaskCount count) => (string)converter.Convert(count, typeof(string), null, null);

            // A total of 1 uses the singular "task", and a skip count of 0 adds nothing.
            Assert.Equal("1 of 1 task completed", Text(new RoundsTaskCount { Completed = 1, Total = 1 }));
            // A non-zero skip count is appended after a middle dot, also singular for 1.
            Assert.Equal("3 of 6 tasks completed · 1 skipped task", Text(new RoundsTaskCount { Completed = 3, Skipped = 1, Total = 6 }));
        }
    }
}
