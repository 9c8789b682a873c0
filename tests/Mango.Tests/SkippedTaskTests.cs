using System.Linq;
using System.Threading.Tasks;
using Mango.Models;
using Mango.Resx;
using Mango.Views;
using Xunit;

namespace Mango.Tests
{
    public class SkippedTaskTests : AppTest
    {
        async Task OpenSkippedTasksAsync()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("SkippedTasksTabClicked");
            await WaitForPageAsync<SkippedTaskListView>();
        }

        Task<string[]> ShownAsync() => Phone.RunAsync(() =>
            Phone.ListItems.Cast<SkippedTask>().Select(t => $"{t.Task.Name} | {t.ReasonDisplay} | {t.Breadcrumb} | {t.TaskCategoryType}").ToArray());

        [Fact]
        public async Task TheSitesSkippedTasksShowNewestFirstWithTheDiscardedOnesBehindTheSwitch()
        {
            await SignInToSiteAsync();
            Assert.Equal(3, await Phone.RunAsync(() => Phone.Value("SkippedTasksSummary.SkippedTasks")));
            Assert.Equal(3, await Phone.RunAsync(() => Phone.Value("SkippedTasksTabCount")));

            await Phone.TapAsync("SkippedTasksTabClicked");
            await WaitForPageAsync<SkippedTaskListView>();
            Assert.Equal("3 skipped tasks", await Phone.RunAsync(() => Phone.Value("HeaderDisplayText")));
            Assert.Equal(new[]
            {
                "Wipe tables | Meeting in progress | Building A > Floor 2 > Conference Room Oak | Table",
                "Refill soap | Equipment missing / failing | Building A > Floor 2 > Restroom 2A | Soap",
                "Clean door handles | Location locked | Building A > Floor 1 > Kitchen 1 | DoorHandle"
            }, await ShownAsync());

            await Phone.TypeAsync("IsActiveToggled", "false");
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 2 && !(bool)Phone.Value("IsUpdatingData"));
            Assert.Equal("2 skipped tasks", await Phone.RunAsync(() => Phone.Value("HeaderDisplayText")));
            Assert.Equal(new[]
            {
                "Mop floor | Floor being waxed | Building A > Floor 2 > Open Office 2 | MopFloors",
                "Refill paper rolls | Out of time | Building A > Floor 2 > Restroom 2A | Roll"
            }, await ShownAsync());
        }

        [Fact]
        public async Task ASkippedTaskStartsAQuickTaskFilledFromIt()
        {
            await OpenSkippedTasksAsync();
            await Phone.TapItemAsync("SkippedTaskClicked", 1);
            await WaitForPageAsync<QuickTaskCreateView>();

            var task = await Phone.RunAsync(() => (QuickTask)Phone.Value("QuickTask"));
            Assert.Equal(0, task.Id);
            Assert.Equal("Refill soap", task.Name);
            Assert.Equal("Check every soap dispenser and refill the empty ones.", task.Description);
            Assert.Equal("Soap", task.Category);
            Assert.Equal(TaskCategoryType.Soap, task.TaskCategoryType);
            Assert.Equal(1011, task.Location.Id);
            Assert.Equal("Building A > Floor 2 > Restroom 2A", task.Breadcrumb);
            Assert.Equal(AppResources.CreateQuickTaskTitle, await Phone.RunAsync(() => Phone.Value("QuickTaskTitleText")));

            await Phone.TapAsync("CancelClicked");
            await WaitForPageAsync<SkippedTaskListView>();
            Assert.Equal(3, (await Phone.ItemsAsync()).Count);
        }
    }
}
