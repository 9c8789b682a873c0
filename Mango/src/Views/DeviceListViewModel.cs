/*
 * Builds the list of site locations that have yellow or red devices, and can expand one location
 * to show its dispensers inline. LoadData fetches locations and dispensers, then
 * AddDevicesToLocation gives each location one summary entry per alerting device category, plus
 * people-counter and visitor-feedback entries. Locations with no entries are dropped, and the rest
 * are ordered by composite score, then by name. The result is stored in _locationDevices and shown
 * through Locations. Locations also receives detail items from AddDetailItemsToList, and
 * LoadDevices refills it from _locationDevices when a search runs.
 */
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Skyline.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mango.Views
{
    internal class DeviceListViewModel : BaseAppPageViewModel
    {
        /// <summary>
        /// Every dispenser from the last load, for all locations. AddDevicesToLocation and
        /// BuildDetailList each filter it by LocationId.
        /// </summary>
        private List<Dispenser> _allDispensers = new List<Dispenser>();

        /// <summary>
        /// Null means no data has been built yet. LoadData only rebuilds while this is null, so a
        /// later page load keeps the existing list.
        /// </summary>
        private List<DeviceListLocationViewModel> _locationDevices = null;

        /// <summary>
        /// Holds both location and detail view models, so it is typed as object. Detail items
        /// always sit directly after the location they belong to.
        /// </summary>
        public FastObservableCollection<object> Locations { get; set; } = new FastObservableCollection<object>();

        private ICommand _searchCommand;
        /// <summary>
        /// The command is created once, on first access. Its string parameter is the search text
        /// handed to LoadDevices.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new Command<string>(LoadDevices));

        public DeviceListViewModel()
        {
            HeaderDisplayText = AppResources.Devices;
            SelectedTabIndex = 3;
        }

        /// <summary>
        /// Collapses the list. Every detail item is removed, and every other item is cast to a
        /// location view model and marked as not showing detail.
        /// </summary>
        public void RemoveDetailsFromList()
        {
            var listCount = Locations.Count;
            for (int i = 0; i < listCount; i++)
            {
                if (Locations[i] is DeviceListDetailViewModel)
                {
                    // Removing at i shifts the next item into i, so i and the count step back to
                    // revisit that slot. For [L, D, D, L], both D items at index 1 are removed in
                    // turn.
                    Locations.RemoveAt(i);
                    i--;
                    listCount--;
                }
                else
                {
                    ((DeviceListLocationViewModel)Locations[i]).IsShowingDetail = false;
                }
            }
        }

        public void AddDetailItemsToList(DeviceListLocationViewModel listItemLocation)
        {
            // Collapsing first means only one location is expanded at a time. It also makes the
            // later indices refer to a list of locations only.
            RemoveDetailsFromList();
            if (listItemLocation != null)
            {
                // If no location matches the Id, this stays 0, and the details go after the first
                // item.
                var currentLocationIndex = 0;
                var listCount = Locations.Count;
                for (int i = 0; i < listCount; i++)
                {
                    var currentLocation = Locations[i] as DeviceListLocationViewModel;
                    if (currentLocation != null && listItemLocation.Id == currentLocation.Id)
                    {
                        currentLocationIndex = i;
                        break;
                    }
                }

                var detailItemList = BuildDetailList(listItemLocation);

                // When the location is last, appending and inserting after it are the same. With 4
                // locations and a match at index 3, the details are appended. An empty list (count
                // 0, index 0 ≥ -1) also takes this branch.
                if (currentLocationIndex >= listCount - 1)
                {
                    foreach (var detailItem in detailItemList)
                        Locations.Add(detailItem);
                }
                else
                {
                    // Counting the offset up keeps the details in BuildDetailList order. With the
                    // location at index 2, three details land at 3, 4 and 5.
                    var offset = 1;
                    foreach (var detailItem in detailItemList)
                    {
                        Locations.Insert(currentLocationIndex + offset, detailItem);
                        offset++;
                    }
                }
            }
        }

        public async Task CreateQuickTask(DeviceListDetailViewModel item)
        {
            // The parameter is whichever location is currently expanded, or null if none is. The
            // tapped item is not used in the lookup.
            await AppNavigation.PushAsync(new QuickTaskCreateView(), false, false, FindParentLocation(item));
        }

        public async override Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            // Cached data is shown first. Offline tasks are processed only after the list has been
            // built.
            await LoadData(useCacheIfAvailable: true);
            await ProcessOfflineTasks();
        }

        public async override Task OnPageRefreshedAsync()
        {
            // Clearing the list makes LoadData rebuild, and it bypasses the cache this time.
            _locationDevices = null;
            await LoadData(useCacheIfAvailable: false);
        }

        private async Task LoadData(bool useCacheIfAvailable)
        {
            if (_locationDevices == null)
            {
                Locations.Clear();
                List<DeviceListLocationViewModel> currentLocations = new List<DeviceListLocationViewModel>();

                var allLocations = await SiteLocationServices.GetSiteLocations(useCacheIfAvailable);
                // The dispensers are kept in the field because AddDevicesToLocation and
                // BuildDetailList read them later.
                _allDispensers = await DeviceServices.GetDispensers(useCacheIfAvailable);

                foreach (var location in allLocations)
                {
                    currentLocations.Add(new DeviceListLocationViewModel
                    {
                        ParentVM = this,
                        Location = location
                    });
                }

                foreach (var location in currentLocations)
                {
                    AddDevicesToLocation(location);
                }

                // Removes locations whose DeviceList stayed empty. It uses the same step-back
                // indexing as RemoveDetailsFromList.
                var listCount = currentLocations.Count;
                for (int i = 0; i < listCount; i++)
                {
                    if (currentLocations[i].DeviceList.Count == 0)
                    {
                        currentLocations.RemoveAt(i);
                        i--;
                        listCount--;
                    }
                }

                // The highest CompositeSort comes first, and ties are ordered by Name ascending.
                var newData = currentLocations.OrderByDescending(a => a.CompositeSort).ThenBy(a => a.Name).ToList();
                _locationDevices = new List<DeviceListLocationViewModel>();
                _locationDevices.AddRange(newData);

                // Locations gets the same instances as _locationDevices, so search results reuse
                // these view models.
                Locations.AddItems(_locationDevices);

                await RefreshHeaderAndTabMenuData();
            }
        }

        /// <summary>
        /// Fills one location's DeviceList and CompositeSort. For example, three ToiletPaper
        /// dispensers here, one Yellow, one Red and one with another status, give YellowCount 1 and
        /// RedCount 1. The entry is added, and both counts go into the sort order.
        /// </summary>
        private void AddDevicesToLocation(DeviceListLocationViewModel location)
        {
            if (location != null)
            {
                var compositeSortOrder = new DeviceListCompositeSortOrder();

                List<DeviceStatus> deviceList = new List<DeviceStatus>();
                List<DeviceStatus> allDevices = new List<DeviceStatus>();
                // The order of these four entries sets the order in which device categories appear
                // in DeviceList.
                allDevices.Add(new DeviceStatus { Device = DeviceType.ToiletPaper });
                allDevices.Add(new DeviceStatus { Device = DeviceType.Skincare });
                allDevices.Add(new DeviceStatus { Device = DeviceType.HandTowel });
                allDevices.Add(new DeviceStatus { Device = DeviceType.Bin });
                List<Dispenser> dispensersAtLocation = _allDispensers.Where(x => x.LocationId == location.Id).ToList();
                foreach (var device in allDevices)
                {
                    // If device doesn't exist, don't show it (not in inventory)
                    if (dispensersAtLocation.Count > 0 && dispensersAtLocation.Where(x => x.Category == device.Device.ToString()).Count() > 0)
                    {
                        // Category and Status are compared as strings against the enum names, so
                        // they must match those names exactly, including case.
                        device.YellowCount = dispensersAtLocation.Where(x => x.Category == device.Device.ToString() && x.Status == StatusColorType.Yellow.ToString()).Count();
                        device.RedCount = dispensersAtLocation.Where(x => x.Category == device.Device.ToString() && x.Status == StatusColorType.Red.ToString()).Count();

                        // Show device only if yellow or red
                        if (device.YellowCount > 0 || device.RedCount > 0)
                        {
                            deviceList.Add(device);
                            switch (device.Device)
                            {
                                case DeviceType.ToiletPaper:
                                    compositeSortOrder.RedToiletPaper = device.RedCount;
                                    compositeSortOrder.YellowToiletPaper = device.YellowCount;
                                    break;
                                case DeviceType.Skincare:
                                    compositeSortOrder.RedSkincare = device.RedCount;
                                    compositeSortOrder.YellowSkincare = device.YellowCount;
                                    break;
                                case DeviceType.HandTowel:
                                    compositeSortOrder.RedHandTowel = device.RedCount;
                                    compositeSortOrder.YellowHandTowel = device.YellowCount;
                                    break;
                                case DeviceType.Bin:
                                    compositeSortOrder.RedBin = device.RedCount;
                                    compositeSortOrder.YellowBin = device.YellowCount;
                                    break;
                            }
                        }
                    }
                }

                // Add people counter if exists
                if (location.HasPeopleCounter.HasValue)
                {
                    if (location.HasPeopleCounter.Value == true)
                    {
                        DeviceStatus peopleCounter = new DeviceStatus { Device = DeviceType.People };
                        // The whole PeopleCount goes to the count that matches the status. Any
                        // other status leaves both counts at zero, so the entry is not added.
                        peopleCounter.YellowCount = location.PeopleCountStatus == StatusColorType.Yellow.ToString() ? location.PeopleCount : 0;
                        peopleCounter.RedCount = location.PeopleCountStatus == StatusColorType.Red.ToString() ? location.PeopleCount : 0;
                        // Show peopleCounter only if yellow or red
                        if (peopleCounter.YellowCount > 0 || peopleCounter.RedCount > 0)
                        {
                            deviceList.Add(peopleCounter);
                            compositeSortOrder.RedPeople = peopleCounter.RedCount;
                            compositeSortOrder.YellowPeople = peopleCounter.YellowCount;
                        }
                    }
                }

                // Add visitor button if yellow or red
                if (!String.IsNullOrEmpty(location.VisitorFeedbackStatus))
                {
                    DeviceStatus visitorFeedback = new DeviceStatus { Device = DeviceType.Feedback };
                    // Visitor feedback counts are only 0 or 1, because they reflect a status
                    // rather than a number of devices.
                    visitorFeedback.YellowCount = location.VisitorFeedbackStatus == StatusColorType.Yellow.ToString() ? 1 : 0;
                    visitorFeedback.RedCount = location.VisitorFeedbackStatus == StatusColorType.Red.ToString() ? 1 : 0;
                    if (visitorFeedback.YellowCount > 0 || visitorFeedback.RedCount > 0)
                    {
                        deviceList.Add(visitorFeedback);
                        compositeSortOrder.RedVisitor = visitorFeedback.RedCount;
                        compositeSortOrder.YellowVisitor = visitorFeedback.YellowCount;
                    }
                }

                location.DeviceList.AddItems(deviceList);
                // People is set from PeopleCount even when the location has no people counter or
                // its status is neither yellow nor red.
                compositeSortOrder.People = location.PeopleCount;
                // LoadData orders the locations by this value.
                location.CompositeSort = compositeSortOrder.GetCompositeSort();
            }
        }

        /// <summary>
        /// Creates one detail item per dispenser at the location, whatever its status.
        /// </summary>
        private List<DeviceListDetailViewModel> BuildDetailList(DeviceListLocationViewModel listItemLocation)
        {
            List<DeviceListDetailViewModel> detailItemList = new List<DeviceListDetailViewModel>();

            var dispenserDetails = _allDispensers.Where(x => x.LocationId == listItemLocation.Id).ToList();

            foreach (Dispenser dispenserDetail in dispenserDetails)
            {
                StatusColorType statusType;
                // If parsing fails, the out value is the enum's default (zero) value, and the item
                // is still added.
                Enum.TryParse<StatusColorType>(dispenserDetail.Status, out statusType);
                DeviceType deviceType;
                Enum.TryParse<DeviceType>(dispenserDetail.Category, out deviceType);
                detailItemList.Add(new DeviceListDetailViewModel
                {
                    ParentVM = this,
                    Device = deviceType,
                    Name = dispenserDetail.Description,
                    Status = statusType
                });
            }

            return detailItemList;
        }

        /// <summary>
        /// Finds the parent by looking for the location flagged IsShowingDetail, not by inspecting
        /// detailItem. It returns null when no location is expanded.
        /// </summary>
        private SiteLocation FindParentLocation(DeviceListDetailViewModel detailItem)
        {
            SiteLocation location = null;
            var listCount = Locations.Count;
            for (int i = 0; i < listCount; i++)
            {
                if (Locations[i] is DeviceListLocationViewModel)
                {
                    var detailLocation = (DeviceListLocationViewModel)Locations[i];
                    if (detailLocation.IsShowingDetail) // The location showing its details is the parent
                    {
                        location = detailLocation.Location;
                        break;
                    }
                }
            }

            return location;
        }

        /// <summary>
        /// Replaces the visible list with locations whose Breadcrumb contains the query, ignoring
        /// case by lowercasing both. Any expanded detail items are dropped. An empty query matches
        /// every location.
        /// </summary>
        private void LoadDevices(string query)
        {
            Locations.Clear();

            var results = _locationDevices.Where(x => x.Breadcrumb.ToLower().Contains(query.ToLower()));
            Locations.AddItems(results);
        }
    }
}
