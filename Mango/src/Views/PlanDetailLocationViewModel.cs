/*
 * Represents one location row in a plan list and toggles whether its detail items are shown.
 * Tapping the row asks ParentVM to add or remove the detail items, then flips IsShowingDetail.
 * Assigning the composite sort order also recomputes SortOrder.
 */
using Mango.Models;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace Mango.Views
{
	class PlanDetailLocationViewModel : BaseViewModel
	{
		public PlanViewModel ParentVM { get; set; }
		public int Id { get; set; }
		public string Location { get; set; }
		public RoundsTaskCount TaskCount { get; set; }
		public StatusColorType Status { get; set; }
		public string StatusImage { get; set; }
		bool _isShowingDetail = false;
		public bool IsShowingDetail {
			get { return _isShowingDetail; }
			set
			{
				_isShowingDetail = value;
				OnPropertyChanged("IsShowingDetail");
			}
		}

		DeviceListCompositeSortOrder _deviceListCompositeSortOrder = null;
		public DeviceListCompositeSortOrder DeviceCompositeSortOrder {
			get { return _deviceListCompositeSortOrder; }
			set
			{
				// A null sort order leaves SortOrder null, and neither property raises a change
				// notification.
				_deviceListCompositeSortOrder = value;
				SortOrder = _deviceListCompositeSortOrder?.GetCompositeSort();
			}
		}

		public string SortOrder { get; set; }

		ICommand _locationClickedCommand;
		/// <summary>
		/// The command is built on first access and reused afterwards.
		/// </summary>
		public ICommand LocationClickedCommand => _locationClickedCommand ?? (_locationClickedCommand = new ViewModelCommand(this, () =>
		{
			try
			{
				var isShowing = !IsShowingDetail;
				if (isShowing)
				{
					ParentVM.AddDetailItemsToList(this);
				}
				else
				{
					ParentVM.RemoveDetailItemsFromList();
				}

				// The flag is set only after the parent call returns, so an exception leaves it
				// unchanged.
				IsShowingDetail = isShowing;
			}
			catch (Exception ex)
			{
				// The exception is recorded as an App Center event and not rethrown.
				Analytics.TrackEvent($"LocationClickedCommand exception: {ex.Message} - {ex.InnerException?.Message}");

			}
		}));
	}
}
