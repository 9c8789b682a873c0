/*
 * Shows one plan as a flat list: a header with device warning counts, then one row per round
 * location with a done or skipped status. Tapping a location inserts its tasks and dispensers
 * right below it. AddDetailItemsToList first removes all detail rows, so only one location is
 * expanded at a time. The plan comes from the page's view parameter. Dispensers are fetched once
 * on load and used for both the header counts and each location's details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mango.Assets;
using Mango.Helpers;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Skyline.Forms;

namespace Mango.Views
{
    internal class PlanViewModel : BaseAppPageViewModel
    {
        #region fields

        Plan _plan;
        /// <summary>
        /// Starts empty, so BuildDetailList works even before LoadData has fetched dispensers.
        /// </summary>
        List<Dispenser> _dispensers = new List<Dispenser>();

        #endregion

        #region properties

        public FastObservableCollection<object> PlanDetailsList { get; set; } = new FastObservableCollection<object>();

        #endregion

        public PlanViewModel()
        {
            HeaderDisplayText = AppResources.TodaysPlans;
            SelectedTabIndex = 2;
        }

        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            // Any other view parameter leaves _plan and the list unchanged.
            if (viewParameter is Plan plan)
            {
                _plan = plan;
                await LoadData();
            }
        }

        public void AddDetailItemsToList(PlanDetailLocationViewModel listItemLocation)
        {
            // Collapsing first removes the rows above this location that belonged to an earlier
            // expansion. That is why the index is looked up only afterwards.
            RemoveDetailItemsFromList();

            var index = PlanDetailsList.IndexOf(listItemLocation);
            var roundLocation = _plan?.RoundLocations?.FirstOrDefault(x => x.Id == listItemLocation.Id);
            // If the row is not in the list or its id is not in the plan, nothing is added, though
            // earlier details are already removed.
            if (index < 0 || roundLocation == null)
            {
                return;
            }

            foreach (var detailItem in BuildDetailList(roundLocation))
            {
                // Items go directly after the location row in order. Example: a location at index
                // 3 gets its three items at 4, 5 and 6.
                index++;
                PlanDetailsList.Insert(index, detailItem);
            }
        }

        public void RemoveDetailItemsFromList()
        {
            // Walking backwards keeps RemoveAt from shifting the next item to check.
            for (int i = PlanDetailsList.Count - 1; i >= 0; i--)
            {
                if (PlanDetailsList[i] is PlanDetailLocationTaskViewModel || PlanDetailsList[i] is PlanDetailLocationDeviceViewModel)
                {
                    PlanDetailsList.RemoveAt(i);
                }
                else if (PlanDetailsList[i] is PlanDetailLocationViewModel location)
                {
                    // Every location row is marked collapsed, including the one about to be
                    // expanded.
                    location.IsShowingDetail = false;
                }
            }
        }

        async Task LoadData()
        {
            try
            {
                // A null dispenser list becomes empty so later filters don't throw.
                _dispensers = await DeviceServices.GetDispensers(true) ?? new List<Dispenser>();

                var roundLocations = _plan.RoundLocations ?? new List<RoundLocation>();
                // Round locations without a Location are left out of the header's dispenser
                // filter.
                var locationIds = roundLocations.Where(x => x.Location != null).Select(x => x.Location.Id).ToList();

                var header = new PlanDetailHeaderViewModel { SelectedPlan = _plan };
                header.DeviceListSummary.IsTitleVisible = false;
                // The header counts only dispensers that sit at one of this plan's locations.
                header.DeviceListSummary.LoadData(BuildDeviceStatusList(_dispensers.Where(x => locationIds.Contains(x.LocationId)).ToList()));

                var items = new List<object> { header };
                foreach (var roundLocation in roundLocations)
                {
                    var breadcrumb = roundLocation.Location != null ? LocationToBreadcrumbHelper.GetBreadcrumbByLocation(roundLocation.Location.Id) : null;
                    // A location is done when it has tasks and completed plus skipped reaches the
                    // total. Example: total 5, completed 3, skipped 2 → done with a skip, so
                    // Normal and the skip icon. A total of 0 is never done.
                    var isDone = roundLocation.TaskCount != null && roundLocation.TaskCount.Total > 0
                        && roundLocation.TaskCount.Completed + roundLocation.TaskCount.Skipped >= roundLocation.TaskCount.Total;
                    var hasSkipped = roundLocation.TaskCount != null && roundLocation.TaskCount.Skipped > 0;

                    items.Add(new PlanDetailLocationViewModel
                    {
                        ParentVM = this,
                        Id = roundLocation.Id,
                        Location = string.IsNullOrEmpty(breadcrumb) ? roundLocation.Name : breadcrumb,
                        TaskCount = roundLocation.TaskCount,
                        Status = isDone ? (hasSkipped ? StatusColorType.Normal : StatusColorType.Green) : StatusColorType.None,
                        StatusImage = isDone ? (hasSkipped ? Icons.IconSkip : Icons.IconCheckmark) : ""
                    });
                }

                // The list is rebuilt in one replace after all rows are built, so it is never half
                // filled.
                PlanDetailsList.Clear();
                PlanDetailsList.AddItems(items);
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex, nameof(PlanViewModel));
            }
        }

        List<object> BuildDetailList(RoundLocation roundLocation)
        {
            var detailItemList = new List<object>();

            foreach (var schedule in roundLocation.Schedules ?? new List<RoundSchedule>())
            {
                // A missing repeat count is treated as 1.
                var repeats = schedule.Repeats ?? 1;
                // One completed count per schedule is shared by every task in that schedule.
                var completed = schedule.CompletedSchedules?.Count ?? 0;

                foreach (var task in schedule.RoundTasks ?? new List<RoundTask>())
                {
                    // Example: repeats 3 and completed 1 → "1/3", repeats shown, empty circle
                    // icon; completed 3 → filled circle. A skipped task shows the skip icon
                    // whatever the counts.
                    var taskItem = new PlanDetailLocationTaskViewModel
                    {
                        Title = task.Name,
                        Repeats = schedule.Repeats,
                        IsRepeatsVisible = repeats > 1,
                        RepeatsText = $"{completed}/{repeats}",
                        IsSkippedReasonVisible = task.SkippedTask != null,
                        SkippedReasonText = task.SkippedTask?.ReasonDescription ?? task.SkippedTask?.SkippedTaskReason,
                        TaskStatusImage = task.SkippedTask != null ? Icons.IconSkip : (completed >= repeats ? Icons.IconCheckmark_circle_filled : Icons.IconCheckmark_circle)
                    };

                    // An unmatched category leaves CategoryType at its default.
                    if (Enum.TryParse(task.Category, true, out TaskCategoryType categoryType))
                    {
                        taskItem.CategoryType = categoryType;
                    }

                    detailItemList.Add(taskItem);
                }
            }

            if (roundLocation.Location != null)
            {
                foreach (var dispenser in _dispensers.Where(x => x.LocationId == roundLocation.Location.Id))
                {
                    // The parse results are ignored. A failed, case-sensitive parse leaves each
                    // enum at its default value.
                    Enum.TryParse(dispenser.Status, out StatusColorType statusType);
                    Enum.TryParse(dispenser.Category, out DeviceType deviceType);
                    detailItemList.Add(new PlanDetailLocationDeviceViewModel
                    {
                        Device = deviceType,
                        Name = dispenser.Description,
                        Status = statusType
                    });
                }
            }

            return detailItemList;
        }

        List<DeviceStatus> BuildDeviceStatusList(List<Dispenser> dispensers)
        {
            var deviceList = new List<DeviceStatus>();

            // Only these four device types are counted, in this order; other categories never
            // appear in the header.
            foreach (var deviceType in new[] { DeviceType.ToiletPaper, DeviceType.Skincare, DeviceType.HandTowel, DeviceType.Bin })
            {
                var device = new DeviceStatus
                {
                    Device = deviceType,
                    YellowCount = dispensers.Count(x => x.Category == deviceType.ToString() && x.Status == StatusColorType.Yellow.ToString()),
                    RedCount = dispensers.Count(x => x.Category == deviceType.ToString() && x.Status == StatusColorType.Red.ToString())
                };

                // Device types with no yellow or red dispensers are left out.
                if (device.YellowCount > 0 || device.RedCount > 0)
                {
                    deviceList.Add(device);
                }
            }

            return deviceList;
        }
    }
}
