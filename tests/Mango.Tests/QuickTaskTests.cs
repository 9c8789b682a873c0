/*
 * Drives the quick-task screens end to end through the AppTest phone harness. It covers the paged,
 * refreshable list with its active or completed switch, and the editor that creates, edits,
 * deletes and validates tasks. It also covers attaching and removing photos, and queueing tasks
 * while offline and syncing them once back online. The private helpers at the bottom are the steps
 * each test combines. OpenListAsync runs first; NewTaskAsync and OpenEditorAsync leave the editor
 * open with its task loaded; SaveAsync expects the success alert and a return to the list. Photos
 * reach the media plugin by writing bytes into the data directory and pointing PhotoSource at that
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mango.Resx;
using Mango.Services;
using Mango.Views;
using Plugin.Media.Abstractions;
using Xunit;

namespace Mango.Tests
{
    public class QuickTaskTests : AppTest
    {
        /// <summary>
        /// Two short byte arrays that differ only in their last byte, so a saved photo can be told
        /// apart from the other.
        /// </summary>
        static readonly byte[] PhotoA = { 137, 80, 78, 71, 1 }, PhotoB = { 137, 80, 78, 71, 2 };

        [Fact]
        public async Task TheListIsPagedRefreshedSwitchedAndOpensATask()
        {
            await OpenListAsync();
            var items = await Phone.ItemsAsync();
            // The first page is 50 tasks plus a trailing load-more item: 51 items.
            Assert.Equal(51, items.Count);
            Assert.Equal("Unclog sink (4)", (await NamesAsync())[0]);
            Assert.Equal("Building A > Floor 2 > Restroom 2A", ((QuickTaskListItemViewModel)items[0]).Task.Breadcrumb);
            Assert.IsType<LoadMoreViewModel>(items[50]);

            // Loading more adds 4 tasks and drops the load-more item: 50 + 4 = 54, all with
            // distinct names.
            await Phone.TapItemAsync("LoadMoreClicked", 50);
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 54);
            Assert.All(await Phone.ItemsAsync(), i => Assert.IsType<QuickTaskListItemViewModel>(i));
            Assert.Equal(54, (await NamesAsync()).Distinct().Count());

            await Phone.TapAsync("PullToRefresh");
            // A refresh goes back to the first page; waiting for IsRefreshing to drop avoids
            // counting mid-refresh.
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 51 && !(bool)Phone.Value("IsRefreshing"));

            await OpenEditorAsync(1);
            Assert.Equal("Clean smeared mirror (3)", await Phone.ValueAsync("QuickTask.Name"));
            // An active task can be deleted; the completed case is checked in the editor-refusal
            // test.
            Assert.Equal(true, await Phone.ValueAsync("CanDelete"));
            await Phone.TapAsync("CancelClicked");
            await WaitForPageAsync<QuickTaskListView>();
            Assert.Equal(51, (await Phone.ItemsAsync()).Count);

            await Phone.TypeAsync("IsActiveToggled", "false");
            // Switching to completed tasks gives 6 items, each with a CompletedAt set.
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 6 && !(bool)Phone.Value("IsUpdatingData"));
            Assert.All(await Phone.ItemsAsync(), i => Assert.NotNull(((QuickTaskListItemViewModel)i).Task.CompletedAt));

            // Offline with nothing in memory, the completed tasks come from their cache file.
            await Phone.SetOnlineAsync(false);
            await Phone.RunAsync(() => CompletedQuickTaskServices.ClearData());
            // Going to active and back makes the completed list load again, now with only the
            // cache to read from.
            await Phone.TypeAsync("IsActiveToggled", "true");
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 51 && !(bool)Phone.Value("IsUpdatingData"));
            await Phone.TypeAsync("IsActiveToggled", "false");
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 6 && !(bool)Phone.Value("IsUpdatingData"));
        }

        [Fact]
        public async Task CreateWithAPhotoSavesItOnTheServer()
        {
            // Whichever photo source is picked, the plugin hands back the file written here.
            Plugin.Media.Media.PhotoSource = WritePhoto("a.png", PhotoA);
            await OpenListAsync();
            await NewTaskAsync("Mop the stairs");
            await Phone.TypeAsync("QuickTask.Description", "Wet floor sign");
            await Phone.TapAsync("ChooseLocationClicked");
            await Phone.TapItemAsync("SiteLocationDetailClicked", 0);
            // Drills two levels down; the back button then shows, and Back climbs one level.
            await Phone.TapItemAsync("SiteLocationDetailClicked", 0);
            Assert.Equal(true, await Phone.ValueAsync("IsBackButtonVisible"));
            await Phone.TapAsync("BackClicked");
            await Phone.TapItemAsync("SiteLocationDetailClicked", 0);
            await Phone.TapItemAsync("SiteLocationClicked", 1);
            // The picked location is the second child under Building A > Floor 1, and the
            // breadcrumb reflects it before it is set.
            Assert.Equal("Building A > Floor 1 > Restroom 1A", await Phone.ValueAsync("BreadcrumbDisplay"));
            await Phone.TapAsync("SetLocationClicked");
            Assert.Equal("Building A > Floor 1 > Restroom 1A", await Phone.ValueAsync("QuickTask.Breadcrumb"));
            await AddPhotoAsync(AppResources.TakePhoto);
            await SaveAsync();

            // The new task is at the top at once, and still after a refresh from the server.
            Assert.Equal("Mop the stairs", (await NamesAsync())[0]);
            await RefreshAsync();
            Assert.Equal("Mop the stairs", (await NamesAsync())[0]);
            await OpenEditorAsync(0);
            Assert.Equal("Wet floor sign", await Phone.ValueAsync("QuickTask.Description"));
            // Due date and time are the ones NewTaskAsync typed.
            Assert.Equal(new DateTime(2030, 1, 2), await Phone.ValueAsync("QuickTask.DueDate"));
            Assert.Equal(new TimeSpan(10, 30, 0), await Phone.ValueAsync("QuickTask.DueTime"));
            // The same bytes come back after saving and refreshing.
            Assert.Equal(PhotoA, await PhotoAsync());
        }

        [Fact]
        public async Task EditSavesChangesAndAReplacedOrRemovedPhoto()
        {
            Plugin.Media.Media.PhotoSource = WritePhoto("a.png", PhotoA);
            await OpenListAsync();
            await OpenEditorAsync(0);
            // An existing task opens with the edit title and its stored breadcrumb.
            Assert.Equal(AppResources.EditQuickTaskTitle, await Phone.ValueAsync("QuickTaskTitleText"));
            Assert.Equal("Building A > Floor 2 > Restroom 2A", await Phone.ValueAsync("QuickTask.Breadcrumb"));
            await Phone.TypeAsync("QuickTask.Name", "Unclog sink now");
            await AddPhotoAsync(AppResources.TakePhoto);
            await SaveAsync();

            // Points the picker at a second photo before the first one is replaced.
            Plugin.Media.Media.PhotoSource = WritePhoto("b.png", PhotoB);
            await OpenEditorAsync(0);
            Assert.Equal(PhotoA, await PhotoAsync());
            // The first photo is removed before the new one is added, so the task is expected to
            // end with one file.
            await RemovePhotoAsync();
            await AddPhotoAsync(AppResources.CameraRoll);
            await SaveAsync();

            await RefreshAsync();
            Assert.Equal("Unclog sink now", (await NamesAsync())[0]);
            await OpenEditorAsync(0);
            // After the replacement the task holds exactly one file, and it is PhotoB.
            Assert.Single((List<Models.File>)await Phone.ValueAsync("QuickTask.Files"));
            Assert.Equal(PhotoB, await PhotoAsync());
            await RemovePhotoAsync();
            await SaveAsync();

            await RefreshAsync();
            await OpenEditorAsync(0);
            Assert.Empty((List<Models.File>)await Phone.ValueAsync("QuickTask.Files"));
            // With the photo removed and saved, the editor offers an upload again.
            Assert.Equal(true, await Phone.ValueAsync("IsUploadPhoto"));
        }

        [Fact]
        public async Task DeleteAfterConfirmationRemovesTheTask()
        {
            await OpenListAsync();
            await OpenEditorAsync(0);
            await Phone.TapAsync("DeleteQuickTaskClicked");
            // Deleting asks first, then reports success.
            Assert.Equal(AppResources.DeleteQuickTaskConfirmation, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Yes);
            Assert.Equal(AppResources.QuickTaskDeleteSuccessMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await WaitForPageAsync<QuickTaskListView>();
            // The task is gone from the list at once and, below, still gone after a refresh.
            Assert.DoesNotContain("Unclog sink (4)", (await NamesAsync()));

            await RefreshAsync();
            Assert.Equal("Clean smeared mirror (3)", (await NamesAsync())[0]);
            Assert.DoesNotContain("Unclog sink (4)", (await NamesAsync()));
        }

        [Fact]
        public async Task OfflineTasksAreQueuedAndSyncedBackOnline()
        {
            await OpenListAsync();
            await Phone.SetOnlineAsync(false);
            // Clears the in-memory active tasks while offline, so reopening the tab has to use the
            // cached list.
            await Phone.RunAsync(() => ActiveQuickTaskServices.ClearData());
            await Phone.TapAsync("HomeTabClicked");
            await WaitForPageAsync<HomeView>();
            await Phone.TapAsync("QuickTasksTabClicked");
            await WaitForPageAsync<QuickTaskListView>();
            Assert.Equal("Unclog sink (4)", (await NamesAsync())[0]);

            await NewTaskAsync("Offline one");
            await SetLocationAsync();
            // Offline, the create button saves to the queue and returns to the list.
            await Phone.TapAsync("CreateClicked");
            await WaitForPageAsync<QuickTaskListView>();
            // The second task's photo file is deleted before syncing.
            Plugin.Media.Media.PhotoSource = WritePhoto("gone.png", PhotoB);
            await NewTaskAsync("Offline two");
            await SetLocationAsync();
            await AddPhotoAsync(AppResources.CameraRoll);
            await Phone.TapAsync("CreateClicked");
            await WaitForPageAsync<QuickTaskListView>();
            // Both tasks are queued offline, and the visible list is unchanged.
            Assert.Equal(2, (await OfflineTaskServices.GetOfflineData()).Count);
            Assert.Equal("Unclog sink (4)", (await NamesAsync())[0]);

            // With its photo file gone, the second queued task is expected to stay in the queue
            // after the sync.
            File.Delete(Plugin.Media.Media.PhotoSource);
            await Phone.SetOnlineAsync(true);
            SyncTasksViewModel sync = null;
            // Records the view model of the first pushed page that is a SyncTasksViewModel; ??=
            // keeps that first non-null match.
            await Phone.RunAsync(() => Skyline.Forms.AppNavigation.NavigationPage.Pushed += (s, e) => sync ??= e.Page.BindingContext as SyncTasksViewModel);
            await Phone.TapAsync("HomeTabClicked");
            // Returning home online with queued tasks asks whether to sync.
            Assert.Equal(AppResources.SyncTasksNeededMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Yes);
            await Phone.WaitUntilAsync(() => sync != null && Skyline.Forms.AppNavigation.NavigationPage.CurrentPage is HomeView);
            // Progress ended at "2 of 2", so both tasks were tried; only the one whose photo was
            // removed is still queued.
            Assert.Equal("Sending task 2 of 2", sync.SyncProgressMessage);
            var kept = await OfflineTaskServices.GetOfflineData();
            Assert.Equal("Offline two", Assert.Single(kept).Name);

            await Phone.TapAsync("QuickTasksTabClicked");
            // The leftover task prompts again on the tab switch; it is declined here.
            await WaitForAlertAsync();
            await Phone.AnswerAsync(AppResources.No);
            await WaitForPageAsync<QuickTaskListView>();
            await RefreshAsync();
            Assert.Equal("Offline one", (await NamesAsync())[0]);
            // Offline one reached the server exactly once.
            Assert.Single(await NamesAsync(), n => n == "Offline one");
        }

        [Fact]
        public async Task TheEditorRefusesNoNameNoLocationAndACompletedTask()
        {
            await OpenListAsync();
            // An empty name is refused before the location is checked.
            await NewTaskAsync("");
            await Phone.TapAsync("CreateClicked");
            Assert.Equal(AppResources.QuickTaskCreateTaskRequired, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await Phone.TypeAsync("QuickTask.Name", "No place");
            await Phone.TapAsync("CreateClicked");
            Assert.Equal(AppResources.QuickTaskCreateLocationRequired, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await Phone.TapAsync("ChooseLocationClicked");
            // Setting a location with nothing picked is refused as well.
            await Phone.TapAsync("SetLocationClicked");
            Assert.Equal(AppResources.QuickTaskCreateLocationRequired, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await Phone.TapAsync("CancelSetLocationClicked");
            await Phone.TapAsync("CancelClicked");
            await WaitForPageAsync<QuickTaskListView>();

            // Switches to completed tasks and opens the first one to check that it cannot be saved
            // or deleted.
            await Phone.TypeAsync("IsActiveToggled", "false");
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 6 && !(bool)Phone.Value("IsUpdatingData"));
            await OpenEditorAsync(0);
            await Phone.TypeAsync("QuickTask.Name", "Changed after completion");
            // TapAsync reports false: the save command does not run for a completed task.
            Assert.False(await Phone.TapAsync("CreateClicked"));
            Assert.Equal(false, await Phone.ValueAsync("CanDelete"));
            await Phone.TapAsync("CancelClicked");
            await WaitForPageAsync<QuickTaskListView>();
            await RefreshAsync();
            // The edit never reached the server.
            Assert.DoesNotContain("Changed after completion", (await NamesAsync()));
        }

        [Fact]
        public async Task APastDueDateAsksBeforeSaving()
        {
            await OpenListAsync();
            await NewTaskAsync("Late task");
            await SetLocationAsync();
            // Yesterday's date triggers the warning; Cancel keeps the editor open, and CanSave
            // turns true again.
            await Phone.TypeAsync("QuickTask.DueDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            await Phone.TapAsync("CreateClicked");
            Assert.Equal(AppResources.DueDateWarningMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Cancel);
            await Phone.WaitUntilAsync(() => (bool)Phone.Value("CanSave"));
            Assert.IsType<QuickTaskCreateView>(Phone.Page);

            await Phone.TapAsync("CreateClicked");
            await WaitForAlertAsync();
            // Ok on the warning goes ahead with the save.
            await Phone.AnswerAsync(AppResources.Ok);
            Assert.Equal(AppResources.QuickTaskCreateSuccessMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await WaitForPageAsync<QuickTaskListView>();
            await RefreshAsync();
            Assert.Equal("Late task", (await NamesAsync())[0]);
        }

        /// <summary>
        /// Every test starts here: it signs in with a site, opens the quick-task tab and waits for
        /// the first items.
        /// </summary>
        async Task OpenListAsync()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("QuickTasksTabClicked");
            await WaitForPageAsync<QuickTaskListView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
        }

        /// <summary>
        /// Reads names on the UI side and skips rows that are not tasks, such as the load-more
        /// item.
        /// </summary>
        Task<List<string>> NamesAsync() => Phone.RunAsync(() => Phone.ListItems.OfType<QuickTaskListItemViewModel>().Select(i => i.Task.Name).ToList());

        async Task RefreshAsync()
        {
            await Phone.TapAsync("PullToRefresh");
            // Finished once refreshing has stopped and the list has items again.
            await Phone.WaitUntilAsync(() => !(bool)Phone.Value("IsRefreshing") && Phone.ListItems.Count > 0);
        }

        async Task OpenEditorAsync(int index)
        {
            await Phone.TapItemAsync("QuickTaskClicked", index);
            await WaitForEditorAsync();
        }

        /// <summary>
        /// Waits for both the editor page and its QuickTask, since the page can show before the
        /// task is set.
        /// </summary>
        async Task WaitForEditorAsync()
        {
            await WaitForPageAsync<QuickTaskCreateView>();
            await Phone.WaitUntilAsync(() => Phone.Value("QuickTask") != null);
        }

        // A new task named name, due 2 January 2030 at 10:30.
        async Task NewTaskAsync(string name)
        {
            // Opens a blank editor, then fills in the name and a due date far ahead, so no
            // past-date warning appears.
            await Phone.TapAsync("NewQuickTaskClicked");
            await WaitForEditorAsync();
            await Phone.TypeAsync("QuickTask.Name", name);
            await Phone.TypeAsync("QuickTask.DueDate", "2030-01-02");
            await Phone.TypeAsync("QuickTask.DueTime", "10:30:00");
        }

        // Building B, the second root location.
        async Task SetLocationAsync()
        {
            await Phone.TapAsync("ChooseLocationClicked");
            await Phone.TapItemAsync("SiteLocationClicked", 1);
            await Phone.TapAsync("SetLocationClicked");
        }

        /// <summary>
        /// source is the action-sheet answer; the step is done when IsUploadPhoto turns false,
        /// meaning a photo is attached.
        /// </summary>
        async Task AddPhotoAsync(string source)
        {
            await Phone.TapAsync("UploadImageClicked");
            await WaitForAlertAsync();
            await Phone.AnswerAsync(source);
            await Phone.WaitUntilAsync(() => !(bool)Phone.Value("IsUploadPhoto"));
        }

        /// <summary>
        /// The same button removes an attached photo after a confirmation; the step is done once
        /// IsUploadPhoto is true again.
        /// </summary>
        async Task RemovePhotoAsync()
        {
            await Phone.TapAsync("UploadImageClicked");
            Assert.Equal(AppResources.PhotoRemoveQuestion, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Yes);
            await Phone.WaitUntilAsync(() => (bool)Phone.Value("IsUploadPhoto"));
        }

        /// <summary>
        /// Only for saves expected to succeed; any other alert fails the assertion.
        /// </summary>
        async Task SaveAsync()
        {
            await Phone.TapAsync("CreateClicked");
            Assert.Equal(AppResources.QuickTaskCreateSuccessMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await WaitForPageAsync<QuickTaskListView>();
        }

        /// <summary>
        /// Copies the editor's MediaFile stream into a byte array on the UI side; a null File
        /// throws when GetStream is called.
        /// </summary>
        Task<byte[]> PhotoAsync() => Phone.RunAsync(() =>
        {
            using var stream = new MemoryStream();
            ((MediaFile)Phone.Value("File")).GetStream().CopyTo(stream);
            return stream.ToArray();
        });

        /// <summary>
        /// Writes into DataDirectory and returns the full path, ready for PhotoSource or
        /// File.Delete.
        /// </summary>
        string WritePhoto(string name, byte[] bytes)
        {
            var path = Path.Combine(DataDirectory, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
