using System.Linq;
using System.Threading.Tasks;
using Mango.Assets;
using Mango.Models;
using Mango.Views;
using Xamarin.Forms;
using Xunit;

namespace Mango.Tests
{
    public class DevicesTests : AppTest
    {
        /// <summary>
        /// The list fills after the page shows, so this waits for at least one row before any test
        /// reads the list.
        /// </summary>
        async Task OpenDevicesAsync()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("DevicesTabClicked");
            await WaitForPageAsync<DeviceListView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
        }

        /// <summary>
        /// A row must be a location row or a dispenser row; any other row type makes the cast throw
        /// and fails the test.
        /// </summary>
        async Task<string[]> NamesAsync()
        {
            return (await Phone.ItemsAsync()).Select(i => i is DeviceListLocationViewModel l ? l.Name : ((DeviceListDetailViewModel)i).Name).ToArray();
        }

        [Fact]
        public async Task OnlyYellowOrRedLocationsShowMostUrgentFirstAndAPullReloadsThem()
        {
            await OpenDevicesAsync();

            // Reception (green feedback) and Gym (green soap) stay out; red toilet paper outranks a red feedback,
            // which outranks a red bin.
            Assert.Equal(new[] { "Restroom 1A", "Restroom B1", "Kitchen 1", "Restroom 2A" }, await NamesAsync());

            // Row 0 is the most urgent location; the assertion fixes the order of its device
            // summaries, one per device type.
            var restroom = (DeviceListLocationViewModel)(await Phone.ItemsAsync())[0];
            Assert.Equal("Building A > Floor 1 > Restroom 1A", restroom.Breadcrumb);
            Assert.Equal(new[] { DeviceType.ToiletPaper, DeviceType.HandTowel, DeviceType.Bin, DeviceType.People, DeviceType.Feedback },
                restroom.DeviceList.Select(d => d.Device));
            var paper = restroom.DeviceList[0];
            // Compared as one tuple, so a mismatch reports all three values together.
            Assert.Equal((1, 1, true), (paper.RedCount, paper.YellowCount, paper.IsSecondCountVisible));
            // Index 3 is the People summary; its red count of 240 comes from the seed data.
            Assert.Equal(240, restroom.DeviceList[3].RedCount);

            // Pulled, the list loads afresh (the shown dispensers go).
            await Phone.TapItemAsync("LocationClicked", 0);
            // Expanding row 0 inserts its five dispensers after it, so the four locations become
            // nine rows.
            Assert.Equal(9, (await NamesAsync()).Length);
            Assert.True(await Phone.TapAsync("PullToRefresh"));
            // Right after the pull the list may still hold those nine rows, so the wait needs both
            // four rows and IsRefreshing back to false.
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 4 && !(bool)Phone.Value("IsRefreshing"));
        }

        [Fact]
        public async Task SearchFiltersByBreadcrumbAndClearingShowsAll()
        {
            await OpenDevicesAsync();

            // Typing alone filters, and matching ignores case: "FLOOR 1" keeps only the two
            // locations whose breadcrumb holds Floor 1.
            await Phone.TypeAsync("SearchText", "FLOOR 1");
            Assert.Equal(new[] { "Restroom 1A", "Kitchen 1" }, await NamesAsync());

            await Phone.TypeAsync("SearchText", "2a");
            // The search command then runs on the same text and must leave the same single row.
            Assert.True(await Phone.TapAsync("SearchCommand"));
            Assert.Equal(new[] { "Restroom 2A" }, await NamesAsync());

            // An empty search text brings back all four locations.
            await Phone.TypeAsync("SearchText", "");
            Assert.Equal(4, (await NamesAsync()).Length);
        }

        [Fact]
        public async Task ALocationShowsItsDispensersAndOneStartsAQuickTaskThere()
        {
            await OpenDevicesAsync();

            // Row 0 expands, and its five dispensers are inserted right after it.
            await Phone.TapItemAsync("LocationClicked", 0);
            Assert.Equal(new[] { "Restroom 1A", "Toilet paper, stall 1", "Toilet paper, stall 2", "Soap by the sink", "Hand towels by the door",
                "Bin under the sink", "Restroom B1", "Kitchen 1", "Restroom 2A" }, await NamesAsync());

            // Another location closes the first and shows its own under it.
            await Phone.TapItemAsync("LocationClicked", 6);
            // Restroom B1 was row 6 while Restroom 1A was open; once 1A closes it is row 1,
            // followed by its two dispensers.
            Assert.Equal(new[] { "Restroom 1A", "Restroom B1", "Toilet paper", "Sanitary bin", "Kitchen 1", "Restroom 2A" }, await NamesAsync());
            // Closing clears the first location's IsShowingDetail flag as well as removing its
            // rows.
            Assert.False(((DeviceListLocationViewModel)(await Phone.ItemsAsync())[0]).IsShowingDetail);

            // The dispenser's row as its cell shows it: status colour and device icon.
            var (color, yellow, icon) = await Phone.RunAsync(() =>
            {
                // The ListView is found under the page's root Grid. TemplatedItems[2] is the cell
                // of row 2, Toilet paper, the first dispenser under Restroom B1.
                var listView = ((Grid)((ContentPage)Phone.Page).Content).Children.OfType<ListView>().Single();
                var grid = (Grid)((ViewCell)((ITemplatedItemsView<Cell>)listView).TemplatedItems[2]).View;
                // The last BoxView holds the status colour and the first Label the icon glyph; the
                // yellow comes from the app's resources, so no colour value is fixed in the test.
                return (grid.Children.OfType<BoxView>().Last().Color, (Color)Application.Current.Resources["AppColorStatusYellow"], grid.Children.OfType<Label>().First().Text);
            });
            Assert.Equal(yellow, color);
            Assert.Equal(Icons.IconDispenser_roll, icon);

            // Row 3 is Sanitary bin, Restroom B1's second dispenser; tapping it opens the
            // quick-task page.
            await Phone.TapItemAsync("ItemTapped", 3);
            await WaitForPageAsync<QuickTaskCreateView>();
            // The task must carry the tapped dispenser's location: id 1022 and Restroom B1's
            // breadcrumb.
            var task = (QuickTask)await Phone.ValueAsync("QuickTask");
            Assert.Equal(1022, task.Location.Id);
            Assert.Equal("Building B > Ground Floor > Restroom B1", task.Breadcrumb);
        }
    }
}
