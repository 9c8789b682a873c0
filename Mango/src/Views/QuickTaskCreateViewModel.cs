/*
 * Backs a screen for creating, editing or deleting a quick task, including an optional photo and a
 * location chosen from a site-location tree. OnPageLoadedAsync must run first: it loads the tree
 * into _locationTree and builds the QuickTask being edited from whatever object the page was
 * opened with. The location picker shares _selectedLocationId and the Locations collection.
 * ChooseLocation opens the picker, the site-location commands move through tree levels and mark a
 * pending choice, and SetLocation copies that choice onto QuickTask. The Create command checks the
 * task, combines its due date and time, then queues it offline or sends it to the create or edit
 * service.
 */
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Mango.Helpers;
using System.Threading.Tasks;
using Mango.Views.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Skyline.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mango.Views
{
    class QuickTaskCreateViewModel : BaseAppPageViewModel
    {
        /// <summary>
        /// Holds one level of the location tree, meaning the siblings currently shown in the
        /// picker. BuildScreenDisplay refills this same instance rather than replacing it, so
        /// anything bound to it keeps working.
        /// </summary>
        public ObservableCollection<LocationItemViewModel> Locations { get; set; } = new ObservableCollection<LocationItemViewModel>();

        /// <summary>
        /// Starts as an empty list, so SearchTree and BreadcrumbDisplay return nothing until
        /// OnPageLoadedAsync replaces it with the loaded tree.
        /// </summary>
        private List<SiteLocationTreeItem> _locationTree = new List<SiteLocationTreeItem>();

        /// <summary>
        /// This is the location marked in the picker but not yet committed. QuickTask.Location
        /// changes only when SetLocationClickedCommand runs, and CancelSetLocationClickedCommand
        /// clears this value. Null means nothing is marked.
        /// </summary>
        private int? _selectedLocationId;

        public QuickTaskCreateViewModel()
        {
        }

        /// <summary>
        /// Starts true. OnPageLoadedAsync sets it false for a completed task, and
        /// CreateClickedCommand turns it off while a save is running.
        /// </summary>
        private bool _canSave = true;
        public bool CanSave
        {
            get => _canSave;
            set
            {
                _canSave = value;
                OnPropertyChanged(nameof(CanSave));
            }
        }

        private bool _canDelete;
        public bool CanDelete
        {
            get => _canDelete;
            set
            {
                _canDelete = value;
                OnPropertyChanged(nameof(CanDelete));
            }
        }

        private QuickTask _quickTask;
        public QuickTask QuickTask
        {
            get => _quickTask;
            set
            {
                _quickTask = value;
                OnPropertyChanged(nameof(QuickTask));
            }
        }

        private bool _isSetLocation;
        public bool IsSetLocation
        {
            get => _isSetLocation;
            set
            {
                _isSetLocation = value;
                OnPropertyChanged(nameof(IsSetLocation));
            }
        }

        /// <summary>
        /// True while there is no photo preview. The SelectedPhotoSource setter raises this
        /// property's change, because it has no backing field of its own.
        /// </summary>
        public bool IsUploadPhoto => SelectedPhotoSource == null;

        private ImageSource _selectedPhotoSource;
        public ImageSource SelectedPhotoSource
        {
            get => _selectedPhotoSource;
            set
            {
                _selectedPhotoSource = value;
                OnPropertyChanged(nameof(SelectedPhotoSource));
                OnPropertyChanged(() => IsUploadPhoto);
            }
        }

        private MediaFile _file;
        public MediaFile File
        {
            get => _file;
            set
            {
                _file = value;
                // Assigning a file rebuilds the preview image, and assigning null clears the
                // preview. Either way IsUploadPhoto follows through the SelectedPhotoSource
                // setter.
                if (File != null)
                {
                    SetImageSource();
                }
                else
                {
                    SelectedPhotoSource = null;
                }
                OnPropertyChanged(nameof(File));
            }
        }

        private string _quickTaskTitleText;
        public string QuickTaskTitleText
        {
            get => _quickTaskTitleText;
            set
            {
                _quickTaskTitleText = value;
                OnPropertyChanged(nameof(QuickTaskTitleText));
            }
        }

        private string _quickTaskActionText;
        public string QuickTaskActionText
        {
            get => _quickTaskActionText;
            set
            {
                _quickTaskActionText = value;
                OnPropertyChanged(nameof(QuickTaskActionText));
            }
        }

        /// <summary>
        /// All displayed items come from one sibling list, so they share a parent. If any of them
        /// has a parent, the picker is below the root and can go back up.
        /// </summary>
        public bool IsBackButtonVisible => Locations.Any(x => x.HasParent);

        public string BreadcrumbDisplay
        {
            get
            {
                // Shows the breadcrumb of the pending picker choice rather than of
                // QuickTask.Location. It returns an empty string when nothing is marked or when
                // the id is not in the tree.
                if (_selectedLocationId.HasValue)
                {
                    var selectedLocation = SearchTree(_locationTree, _selectedLocationId.Value);
                    if (selectedLocation != null)
                        return selectedLocation.Breadcrumb;
                }
                return "";
            }
        }

        private ICommand _cancelClickedCommand;
        /// <summary>
        /// Each command is created the first time it is read and then cached in its backing field,
        /// so bindings always get the same instance.
        /// </summary>
        public ICommand CancelClickedCommand => _cancelClickedCommand ?? (_cancelClickedCommand = new ViewModelCommand(this, async () =>
        {
            await AppNavigation.PopAsync("cancel");
        }));

        private ICommand _createClickedCommand;
        public ICommand CreateClickedCommand => _createClickedCommand ?? (_createClickedCommand = new ViewModelCommand(this, async () =>
        {
            // The earlier value is kept so the finally block can restore it. A completed task
            // opened with CanSave false therefore stays unsaveable after any attempt.
            var previousCanSave = CanSave;
            CanSave = false;
            try
            {
                IsUpdatingData = true;
                // Builds the local due moment from the separate date and time fields, with seconds
                // set to zero. For example, a DueTime of 14:30:45 on a given DueDate becomes
                // 14:30:00 on that day.
                QuickTask.Due = new DateTime(
                    QuickTask.DueDate.Year,
                    QuickTask.DueDate.Month,
                    QuickTask.DueDate.Day,
                    QuickTask.DueTime.Hours,
                    QuickTask.DueTime.Minutes,
                    0,
                    DateTimeKind.Local);
                var continueProcess = true;
                // A missing name or location stops the save with an error alert. The finally block
                // then restores CanSave.
                if (string.IsNullOrWhiteSpace(QuickTask.Name))
                {
                    await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskCreateTaskRequired, AppResources.Ok);
                    IsUpdatingData = false;
                    return;
                }
                if (QuickTask.Location == null)
                {
                    await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskCreateLocationRequired, AppResources.Ok);
                    IsUpdatingData = false;
                    return;
                }

                if (QuickTask.Due.HasValue)
                {
                    // A due moment in the past does not block the save. The user confirms through
                    // a two-button alert, and choosing Cancel leaves continueProcess false, so
                    // nothing is sent.
                    if (QuickTask.Due.Value < DateTime.Now)
                    {
                        continueProcess = await AppNavigation.DisplayAlert("", AppResources.DueDateWarningMessage, AppResources.Ok, AppResources.Cancel);
                    }
                }

                if (continueProcess)
                {
                    // Only a newly attached or loaded file path is copied. When File is null,
                    // FilePath is left as it was.
                    if (File != null)
                        QuickTask.FilePath = File.Path;
                    // When offline, the task is queued for later and the page closes at once
                    // without a success alert. The finally block still resets the flags.
                    if (AppNavigation.IsOffline)
                    {
                        await OfflineTaskServices.AddToOfflineQueue(QuickTask);
                        await AppNavigation.PopAsync();
                        return;
                    }

                    bool success;
                    // An Id of 0 marks a task that does not exist on the server yet. Any other id
                    // is sent as an edit.
                    if (QuickTask.Id == 0)
                    {
                        success = await ActiveQuickTaskServices.CreateQuickTask(QuickTask);
                    } else
                    {
                        success = await ActiveQuickTaskServices.EditQuickTask(QuickTask);
                    }
                    IsUpdatingData = false;
                    if (success)
                    {
                        await AppNavigation.DisplayAlert(AppResources.Success, AppResources.QuickTaskCreateSuccessMessage, AppResources.Ok);
                        await AppNavigation.PopAsync();
                    }
                    else
                    {
                        await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskCreateErrorMessage, AppResources.Ok);
                    }
                }
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("QuickTaskCreate exception: " + exc.Message + " - " + exc.InnerException?.Message);
                IsUpdatingData = false;
                await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskCreateErrorMessage, AppResources.Ok);
            }
            finally
            {
                IsUpdatingData = false;
                CanSave = previousCanSave;
            }
        }));

        private ICommand _uploadImageClickedCommand;
        public ICommand UploadImageClickedCommand => _uploadImageClickedCommand ?? (_uploadImageClickedCommand = new ViewModelCommand(this, async () =>
        {
            try
            {
                // When a preview already exists, tapping upload offers to remove it instead of
                // adding another. Removing it sets IsFilePathChanged so the save can tell that the
                // attachment was dropped.
                if (SelectedPhotoSource != null)
                {
                    if (await AppNavigation.DisplayAlert("", AppResources.PhotoRemoveQuestion, AppResources.Yes, AppResources.No))
                    {
                        File = null;
                        QuickTask.IsFilePathChanged = true;
                    }

                    return;
                }

                // Cancelling the action sheet returns a value that matches neither option, so the
                // command does nothing further.
                var result = await AppNavigation.DisplayActionSheet(AppResources.UploadPhoto, AppResources.Cancel, new List<string>() { AppResources.TakePhoto, AppResources.CameraRoll });
                PermissionStatus permissionResult;
                if (result == AppResources.TakePhoto)
                {
                    // Permission is checked first and requested only if it is not already granted.
                    // The request result decides whether the camera is used.
                    permissionResult = await Permissions.CheckStatusAsync<Permissions.Camera>();
                    if (permissionResult != PermissionStatus.Granted)
                    {
                        permissionResult = await Permissions.RequestAsync<Permissions.Camera>();
                    }

                    if (permissionResult == PermissionStatus.Granted)
                    {
                        // The media plugin is initialized before its capability flags are read,
                        // because those flags decide whether a photo can be taken at all.
                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await AppNavigation.DisplayAlert(AppResources.NoCamera, AppResources.NoCameraMessage, AppResources.Ok);
                            return;
                        }

                        // A new GUID names each captured file so that captures do not collide.
                        // Assigning File updates the preview through its setter, and a null result
                        // clears it.
                        File = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { SaveMetaData = false, Name = Guid.NewGuid().ToString() + ".png" });
                    }
                    else
                    {
                        await AppNavigation.DisplayAlert(AppResources.PhotoPermissionDenied, AppResources.CameraAccessDenied, AppResources.Ok);
                    }
                }
                else if (result == AppResources.CameraRoll)
                {
                    // This follows the same check-then-request order as the camera branch, but
                    // uses the Photos permission and the pick-support flag.
                    permissionResult = await Permissions.CheckStatusAsync<Permissions.Photos>();
                    if (permissionResult != PermissionStatus.Granted)
                    {
                        permissionResult = await Permissions.RequestAsync<Permissions.Photos>();
                    }

                    if (permissionResult == PermissionStatus.Granted)
                    {
                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await AppNavigation.DisplayAlert("", AppResources.CantShowPhotoLibrary, AppResources.Ok);
                            return;
                        }

                        File = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
                    }
                    else
                    {
                        await AppNavigation.DisplayAlert(AppResources.PhotoPermissionDenied, AppResources.CameraRollAccessDenied, AppResources.Ok);
                    }
                }
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("UploadImageClickedCommand exception: " + exc.Message + " - " + exc.InnerException?.Message);
            }
        }));

        private ICommand _chooseLocationClickedCommand;
        public ICommand ChooseLocationClickedCommand => _chooseLocationClickedCommand ?? (_chooseLocationClickedCommand = new ViewModelCommand(this, () =>
        {
            // If the task already has a location, the picker opens on the level that contains it,
            // with that location marked as pending. Otherwise it opens at the root. If the stored
            // id is not in the tree, Locations is not rebuilt and keeps whatever level it last
            // showed.
            if (QuickTask.Location != null)
            {
                var locationChild = SearchTree(_locationTree, QuickTask.Location.Id);
                if (locationChild != null)
                {
                    _selectedLocationId = locationChild.Id;
                    if (locationChild.Parent != null)
                    {
                        BuildScreenDisplay(locationChild.Parent.Children);
                    }
                    else
                    {
                        BuildScreenDisplay(_locationTree);
                    }
                }
            }
            else
            {
                BuildScreenDisplay(_locationTree);
            }
            // Setting IsSetLocation switches the view into picker mode. Notifications for the
            // computed properties are raised by hand, because no setter covers them.
            IsSetLocation = true;
            OnPropertyChanged(() => BreadcrumbDisplay);
            OnPropertyChanged(() => IsBackButtonVisible);
        }));

        private ICommand _setLocationClickedCommand;
        public ICommand SetLocationClickedCommand => _setLocationClickedCommand ?? (_setLocationClickedCommand = new ViewModelCommand(this, async () =>
        {
            if (_selectedLocationId.HasValue)
            {
                // Only the id is stored on the new Location. The breadcrumb is looked up
                // separately so the task shows the full path.
                QuickTask.Location = new Mango.Models.Location { Id = _selectedLocationId.Value };
                QuickTask.Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocation(_selectedLocationId.Value);
            }
            else
            {
                // Committing with nothing marked shows an error and leaves the picker open.
                await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskCreateLocationRequired, AppResources.Ok);
                return;
            }
            IsSetLocation = false;
            OnPropertyChanged(() => BreadcrumbDisplay);
            OnPropertyChanged(() => IsBackButtonVisible);
            OnPropertyChanged(() => QuickTask);
        }));

        private ICommand _cancelSetLocationClickedCommand;
        public ICommand CancelSetLocationClickedCommand => _cancelSetLocationClickedCommand ?? (_cancelSetLocationClickedCommand = new ViewModelCommand(this, () =>
        {
            // Clears only the pending choice. QuickTask.Location keeps whatever was last
            // committed.
            _selectedLocationId = null;
            IsSetLocation = false;
            OnPropertyChanged(() => BreadcrumbDisplay);
            OnPropertyChanged(() => IsBackButtonVisible);
        }));

        private ICommand _siteLocationClickedCommand;
        public ICommand SiteLocationClickedCommand => _siteLocationClickedCommand ?? (_siteLocationClickedCommand = new ViewModelCommand(this, (object item) =>
        {
            try
            {
                if (item != null)
                {
                    if (item is LocationItemViewModel locationVM)
                    {
                        // Tapping an item toggles it and clears every other item, so at most one
                        // item on the level is marked. Tapping the marked item again unmarks it.
                        foreach (var location in Locations)
                        {
                            if (location.Id == locationVM.Id)
                            {
                                location.IsSelected = !location.IsSelected;
                            }
                            else
                            {
                                location.IsSelected = false;
                            }
                        }

                        // Reading the id back from the collection means a deselecting tap sets
                        // _selectedLocationId to null.
                        _selectedLocationId = Locations.Where(x => x.IsSelected).FirstOrDefault()?.Id;

                        OnPropertyChanged(() => BreadcrumbDisplay);
                        OnPropertyChanged(() => IsBackButtonVisible);
                    }
                }
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("SiteLocationClickedCommand exception: " + exc.Message + " - " + exc.InnerException?.Message);
            }
        }));

        private ICommand _siteLocationDetailClickedCommand;
        public ICommand SiteLocationDetailClickedCommand => _siteLocationDetailClickedCommand ?? (_siteLocationDetailClickedCommand = new ViewModelCommand(this, (object item) =>
        {
            try
            {
                if (item != null)
                {
                    if (item is LocationItemViewModel locationVM)
                    {
                        // Drilling down happens only for items with children. A leaf tap just
                        // refreshes the computed properties. BuildScreenDisplay keeps the pending
                        // mark if it appears on the new level.
                        if (locationVM.HasChildren)
                        {
                            var locationChild = SearchTree(_locationTree, locationVM.Id);
                            if (locationChild != null)
                            {
                                BuildScreenDisplay(locationChild.Children);
                            }
                        }
                        OnPropertyChanged(() => BreadcrumbDisplay);
                        OnPropertyChanged(() => IsBackButtonVisible);
                    }
                }
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("SiteLocationDetailClickedCommand exception: " + exc.Message + " - " + exc.InnerException?.Message);
            }
        }));

        private ICommand _backClickedCommand;
        public ICommand BackClickedCommand => _backClickedCommand ?? (_backClickedCommand = new ViewModelCommand(this, () =>
        {
            try
            {
                // The first shown item stands for the whole level, since all items share a parent.
                // For example, on a Site > Building > Floor tree, the picker showing floors goes
                // to the children of the Site, which are the buildings. If the parent has no
                // parent, it goes to the root list. An empty level makes First throw, and the
                // catch below logs it.
                var firstLocation = Locations.First();
                if (firstLocation.HasParent)
                {
                    var locationChild = SearchTree(_locationTree, firstLocation.Id);
                    if (locationChild.Parent?.Parent != null)
                    {
                        BuildScreenDisplay(locationChild.Parent.Parent.Children);
                    }
                    else
                    {
                        BuildScreenDisplay(_locationTree);
                    }
                }
                OnPropertyChanged(() => BreadcrumbDisplay);
                OnPropertyChanged(() => IsBackButtonVisible);
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("BackClickedCommand exception: " + exc.Message + " - " + exc.InnerException?.Message);
            }
        }));

        private ICommand _deleteQuickTaskClickedCommand;
        public ICommand DeleteQuickTaskClickedCommand => _deleteQuickTaskClickedCommand ?? (_deleteQuickTaskClickedCommand = new ViewModelCommand(this, async () =>
        {
            try
            {
                // Nothing is deleted unless the user confirms. The service is called with the id
                // of the task being edited.
                if (await AppNavigation.DisplayAlert("", AppResources.DeleteQuickTaskConfirmation, AppResources.Yes, AppResources.Cancel))
                {
                    IsUpdatingData = true;
                    var deleted = await ActiveQuickTaskServices.DeleteQuickTask(QuickTask.Id);
                    IsUpdatingData = false;
                    if (deleted)
                    {
                        await AppNavigation.DisplayAlert(AppResources.Success, AppResources.QuickTaskDeleteSuccessMessage, AppResources.Ok);
                        await AppNavigation.PopAsync();
                    }
                    else
                    {
                        await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskDeleteErrorMessage, AppResources.Ok);
                    }
                }
            }
            catch (Exception exc)
            {
                Analytics.TrackEvent("DeleteQuickTaskClickedCommand exception: " + exc.Message + " - " + exc.InnerException?.Message);
                IsUpdatingData = false;
                await AppNavigation.DisplayAlert(AppResources.Error, AppResources.QuickTaskDeleteErrorMessage, AppResources.Ok);
            }
        }));

        public async override Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            // The tree must be loaded before QuickTask is built, because the picker commands and
            // breadcrumbs search it.
            _locationTree = await SiteLocationServices.GetSiteLocationTree(treeEditMode: true);
            // The page parameter decides how the task starts. A SkippedTask gives a new task with
            // its name, category and location. A QuickTask gives a copy to edit. A SiteLocation
            // gives a new task at that location. Anything else gives an empty task of category
            // Other.
            if (viewParameter != null 
                && viewParameter is SkippedTask task)
            {
                QuickTask = new QuickTask
                {
                    Name = task.Task?.Name,
                    Description = task.Task?.Description,
                    Category = task.Task?.Category,
                    Location = task.RoundLocation?.Location,
                    TaskCategoryType = task.TaskCategoryType
                };

                if (QuickTask.Location != null)
                {
                    QuickTask.Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocation(QuickTask.Location.Id);
                }
            }
            else if (viewParameter != null 
                && viewParameter is QuickTask editQuickTask)
            {
                // A copy is edited rather than the passed object, so the caller's task does not
                // change unless a save reloads it.
                QuickTask = new QuickTask
                {
                    Id = editQuickTask.Id,
                    Name = editQuickTask.Name,
                    Description = editQuickTask.Description,
                    DueDate = editQuickTask.Due?.Date ?? DateTime.Now.AddHours(1).Date,
                    DueTime = editQuickTask.Due?.TimeOfDay ?? new TimeSpan(DateTime.Now.AddHours(1).Hour, DateTime.Now.Minute, 0),
                    Category = editQuickTask.Category,
                    Location = editQuickTask.Location,
                    Breadcrumb = editQuickTask.Breadcrumb,
                    CreatedAt = editQuickTask.CreatedAt,
                    Files = editQuickTask.Files,
                    TaskCategoryType = editQuickTask.TaskCategoryType,
                    CompletedAt = editQuickTask.CompletedAt
                };
                // A completed task is opened read-only, with saving off. Deletion is offered only
                // for tasks that are not completed.
                if (QuickTask.CompletedAt != null)
                {
                    CanSave = false;
                }
                else
                {
                    CanDelete = true;
                }
                // Only the first attachment is downloaded for the preview.
                if (QuickTask.Files != null && QuickTask.Files.Count > 0)
                {
                    var bytes = await QuickTaskServices.GetAttachmentFromBlobStorage(QuickTask.Files[0].Name);
                    if (bytes != null)
                    {
                        // The factory builds a new MemoryStream over the same bytes on every call.
                        // The preview can therefore read the image more than once.
                        File = new MediaFile("", () =>
                        {
                            return new MemoryStream(bytes);
                        });
                    }
                }
            }
            else if (viewParameter != null
                && viewParameter is SiteLocation editLocation)
            {
                if (editLocation != null)
                {
                    QuickTask = new QuickTask
                    {
                        TaskCategoryType = TaskCategoryType.Other,
                        Category = TaskCategoryType.Other.ToString(),
                        Location = new Mango.Models.Location
                        {
                            Id = editLocation.Id,
                            Name = editLocation.Name
                        },
                        Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocation(editLocation.Id)
                    };
                } else
                {
                    QuickTask = new QuickTask
                    {
                        Category = TaskCategoryType.Other.ToString(),
                        TaskCategoryType = TaskCategoryType.Other
                    };
                }
            }
            else
            {
                QuickTask = new QuickTask
                {
                    Category = TaskCategoryType.Other.ToString(),
                    TaskCategoryType = TaskCategoryType.Other
                };
            }

            // An Id of 0 means a new task and picks the create captions. This holds for every
            // branch above except an edited existing task.
            if (QuickTask.Id == 0)
            {
                QuickTaskTitleText = AppResources.CreateQuickTaskTitle;
                QuickTaskActionText = AppResources.CreateQuickTaskAction;
            }
            else
            {
                QuickTaskTitleText = AppResources.EditQuickTaskTitle;
                QuickTaskActionText = AppResources.EditQuickTaskAction;
            }
            OnPropertyChanged(() => QuickTask);
        }

        private void SetImageSource()
        {
            // FromStream receives a factory rather than a stream, so _file.GetStream is called
            // each time the image is loaded.
            SelectedPhotoSource = ImageSource.FromStream(() =>
            {
                return _file.GetStream();
            });
        }

        private void BuildScreenDisplay(List<SiteLocationTreeItem> items)
        {
            var locationsConverted = ConvertTreeItemsToVM(items);
            // The pending choice is marked again when the level is rebuilt, so moving between
            // levels does not lose it.
            if (_selectedLocationId.HasValue)
            {
                foreach (var loc in locationsConverted)
                {
                    if (loc.Id == _selectedLocationId.Value)
                    {
                        loc.IsSelected = true;
                    }
                }
            }
            // The shared collection is cleared and refilled in place, which raises change
            // notifications to the bound list.
            Locations.Clear();
            foreach (var loc in locationsConverted)
            {
                Locations.Add(loc);
            }
        }

        private List<LocationItemViewModel> ConvertTreeItemsToVM(List<SiteLocationTreeItem> treeItems)
        {
            var returnItems = new List<LocationItemViewModel>();
            // The flags are taken from the tree links. An item with a null or empty child list
            // counts as a leaf, and a root item has no parent.
            foreach (var item in treeItems)
            {
                returnItems.Add(new LocationItemViewModel
                {
                    Name = item.Name,
                    Id = item.Id,
                    HasChildren = item.Children != null && item.Children.Count > 0,
                    HasParent = item.Parent != null,
                    IsSelected = false
                });
            }

            return returnItems;
        }

        /// <summary>
        /// Searches depth-first, checking each node before its children, and returns the first node
        /// with the id. It returns null when no node in the given lists matches.
        /// </summary>
        private SiteLocationTreeItem SearchTree(List<SiteLocationTreeItem> treeItems, int locationId)
        {
            SiteLocationTreeItem returnValue = null;
            foreach (var item in treeItems)
            {
                if (item.Id == locationId)
                    return item;

                returnValue = SearchTree(item.Children, locationId);
                if (returnValue != null)
                {
                    return returnValue;
                }
            }

            return returnValue;
        }
    }
}
