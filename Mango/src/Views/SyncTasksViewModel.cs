/*
 * Uploads queued offline tasks once, then leaves the page. OnPageLoadedAsync runs ProcessQueue
 * behind a one-time flag, logs any exception to analytics and pops the page even on failure.
 * ProcessQueue sends stored tasks in order, creating or editing each, updates a progress message,
 * stops at the first failure and saves back only unsent tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Skyline.Forms;

namespace Mango.Views
{
	class SyncTasksViewModel : BaseAppPageViewModel
	{
		private string _syncProgressMessage;
		public string SyncProgressMessage
		{
			get { return _syncProgressMessage; }
			set
			{
				_syncProgressMessage = value;
				OnPropertyChanged(nameof(SyncProgressMessage));
			}
		}

		private bool _syncStarted; //Appearing and the page load both start the sync, only the first one runs it
		private ICommand _appearingCommand;
		public ICommand AppearingCommand => _appearingCommand ?? (_appearingCommand = new ViewModelCommand(this, async () => await OnPageLoadedAsync(null, null)));

		public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
		{
			if (_syncStarted)
				return;
			// Set before the first await, so a second trigger arriving during the sync returns at
			// the top.
			_syncStarted = true;
			try
			{
				await ProcessQueue();
			}
			catch (Exception e)
			{
				Microsoft.AppCenter.Analytics.Analytics.TrackEvent("OnPageLoadedAsync exception: " + e.Message + " - " + e.InnerException?.Message);
			}
			finally
			{
				await AppNavigation.PopAsync();
			}
		}

		public async Task ProcessQueue()
		{
			var offlineTasks = await Mango.Services.OfflineTaskServices.GetOfflineData();
			var numberOfTasks = offlineTasks.Count;
			var initialNumberOfTasks = numberOfTasks;
			
			for (var i = 0; i < numberOfTasks; i++)
			{
				// With 3 tasks, after one removal i is 0 and numberOfTasks is 2, giving 3-2+0+1,
				// which is task 2 of 3.
				SetSyncProgressMessage(initialNumberOfTasks - numberOfTasks + i + 1, initialNumberOfTasks);
				var task = offlineTasks[i];
				var success = task.Id == 0
					? await Services.ActiveQuickTaskServices.CreateQuickTask(task)
					: await Services.ActiveQuickTaskServices.EditQuickTask(task);

				if (!success)
					break;

				// Removal shifts the next task into slot i, so i steps back to reread that slot.
				offlineTasks.RemoveAt(i);
				i--;
				numberOfTasks--;
			}

			await Mango.Services.OfflineTaskServices.SaveOfflineData(offlineTasks);
		}

		private void SetSyncProgressMessage(int taskNumber, int numberOfTasks)
		{
			SyncProgressMessage = ICUMessageFormatter.FormatMessage("SyncProgress", new Dictionary<string, object>
			{
				{ "x", taskNumber },
				{ "y", numberOfTasks }
			});
		}
	}
}
