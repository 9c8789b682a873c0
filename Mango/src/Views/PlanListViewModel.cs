/*
 * Backs the plan list page. It loads plans with the cache allowed on first load and then processes
 * offline tasks; on refresh it reloads with useCacheIfAvailable false. LoadData sorts each plan
 * into a category from its timestamps, tallies a summary shown in a header row, adds a separator,
 * orders everything by SortOrder and turns each entry into its row view model. Exceptions are
 * logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Skyline.Forms;

namespace Mango.Views
{
	internal class PlanListViewModel : BaseAppPageViewModel
	{

		public FastObservableCollection<object> Plans { get; set; } = new FastObservableCollection<object>();

		PlanListSummaryViewModel _planListSummary = new PlanListSummaryViewModel();

		public PlanListViewModel()
		{
			SelectedTabIndex = 2;
		}

		public async override Task OnPageLoadedAsync(Type previousPage, object viewParameter)
		{
			HeaderDisplayText = AppResources.TodaysPlans;
			await LoadData(true);
			await ProcessOfflineTasks();
		}

		public async override Task OnPageRefreshedAsync()
		{
			await LoadData(false);
		}

		async Task LoadData(bool useCacheIfAvailable)
		{
			try
			{
				// The list is cleared before the fetch, so a null result or an exception leaves
				// the page empty.
				Plans.Clear();

				var plans = await PlanServices.GetPlans(useCacheIfAvailable);
				if (plans != null)
				{
					var list = new List<PlanListData>();

					var summary = new PlanSummary { NumberOfPlans = plans.Count };
					foreach (var plan in plans)
					{
						// Without either timestamp the plan is NotStarted, and any CompletedAt
						// makes it RecentlyCompleted even when StartedAt is null.
						list.Add(new PlanListData { Plan = plan, PlanType = plan.StartedAt == null && plan.CompletedAt == null ? PlanListType.NotStarted : (plan.CompletedAt != null ? PlanListType.RecentlyCompleted : PlanListType.Active) });
						if (plan.CompletedAt != null)
							summary.PlansCompleted++;
						// Only plans that are in progress are counted, so PlansStarted plus
						// PlansCompleted never exceeds NumberOfPlans.
						if (plan.StartedAt != null && plan.CompletedAt == null)
							summary.PlansStarted++;
						summary.SkippedTasks += plan.TaskCount.Skipped;
						summary.TasksCompleted += plan.TaskCount.Completed;
						summary.TotalNumberOfTasks += plan.TaskCount.Total;
					}

					_planListSummary.IsTitleVisible = false;
					_planListSummary.LoadData(summary);

					// The separator has no Plan, and its place among the plans comes from
					// SortOrder alone.
					list.Add(new PlanListData { PlanType = PlanListType.RecentSeparator });
					var sorted = list.OrderBy(x => x.SortOrder).ToList();

					var itemsToAdd = new List<object>();
					foreach (var planlistdata in sorted)
					{
						switch (planlistdata.PlanType)
						{
							case PlanListType.Active:
								itemsToAdd.Add(new PlanListActivePlanViewModel { Plan = planlistdata.Plan });
								break;
							case PlanListType.RecentSeparator:
								itemsToAdd.Add(new PlanListRecentSeparatorViewModel());
								break;
							case PlanListType.NotStarted:
								itemsToAdd.Add(new PlanListNotStartedViewModel { Plan = planlistdata.Plan });
								break;
							case PlanListType.RecentlyCompleted:
								itemsToAdd.Add(new PlanListRecentlyCompletedViewModel { Plan = planlistdata.Plan });
								break;
						}
					}

					// The header is added ahead of the sorted rows and stays outside the sort.
					Plans.Add(new PlanListHeaderViewModel { PlanListSummary = _planListSummary });
					Plans.AddItems(itemsToAdd);
				}


				// Runs even when no plans came back.
				await RefreshHeaderAndTabMenuData();

			}
			catch (Exception exc)
			{
				LogUtil.Log(exc, typeof(PlanListViewModel).Name);
			}
		}

	}
}
