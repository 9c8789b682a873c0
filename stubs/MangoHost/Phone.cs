// Stands in for the phone Mango runs on, without a screen: sets up the platform and device, runs Mango.App, shows its pages and alerts as text and takes touches by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Mango;
using Mango.Auth;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using ActionSheetArguments = Xamarin.Forms.Internals.ActionSheetArguments;
using AlertArguments = Xamarin.Forms.Internals.AlertArguments;
using ISystemResourcesProvider = Xamarin.Forms.Internals.ISystemResourcesProvider;

namespace MangoHost
{
    public class Phone : IDisposable
    {
        #region Fields

        static readonly MethodInfo GetContext = typeof(BindableObject).GetMethod("GetContext", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly string[] EditableProperties = { "Text", "SelectedIndex", "SelectedItem", "Date", "Time", "IsToggled", "IsChecked", "Value" };

        readonly PhonePlatform _platform;
        readonly List<PhoneAlert> _alerts = new List<PhoneAlert>();
        readonly TextWriter _out;
        List<string> _screen = new List<string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up the platform, the browser and the device: app data in appDataDirectory (default a folder under
        /// the temp dir), online, the camera's photo from photoSource. Prints pages and alerts to output.
        /// </summary>
        public Phone(TextWriter output = null, string appDataDirectory = null, string photoSource = null)
        {
            _out = TextWriter.Synchronized(output ?? TextWriter.Null);
            _platform = new PhonePlatform(Print);
            _platform.AfterAction += CheckPage;
            Device.PlatformServices = _platform;
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<INativeBrowser>(new NativeBrowser());

            FileSystem.AppDataDirectory = appDataDirectory ?? Path.Combine(Path.GetTempPath(), "MangoPhone");
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            DeviceInfo.Model = "iPhone12,1";
            DeviceInfo.Manufacturer = "Apple";
            DeviceInfo.Name = "Mango Phone";
            DeviceInfo.VersionString = "14.4";
            DeviceInfo.Platform = new DevicePlatform("iOS");
            DeviceInfo.Idiom = new DeviceIdiom("Phone");
            DeviceInfo.DeviceType = DeviceType.Physical;
            VersionTracking.CurrentVersion = "1.0.0";
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Media.PhotoSource = photoSource;

            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
                ShowAlert(new PhoneAlert(args.Title, args.Message, new[] { args.Accept, args.Cancel }, button => args.SetResult(button == args.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
                ShowAlert(new PhoneAlert(args.Title, null, args.Buttons.Prepend(args.Destruction).Append(args.Cancel), args.SetResult)));
        }

        #endregion

        #region Properties

        public App App { get; private set; }

        /// <summary>
        /// The page showing (the last one sent Appearing).
        /// </summary>
        public Page Page { get; private set; }

        /// <summary>
        /// Alerts and action sheets waiting for an answer, oldest first.
        /// </summary>
        public IReadOnlyList<PhoneAlert> Alerts
        {
            get
            {
                lock (_alerts)
                    return _alerts.ToList();
            }
        }

        /// <summary>
        /// The items of the page's lists, numbered as `show` and TapItemAsync number them (read on the UI thread:
        /// inside RunAsync or a WaitUntilAsync condition).
        /// </summary>
        public List<object> ListItems => Items().Select(i => i.Item).ToList();

        #endregion

        #region Public Methods

        /// <summary>
        /// The value at path (e.g. "QuickTask.Name") from the page's BindingContext, or null (read on the UI thread).
        /// </summary>
        public object Value(string path)
        {
            object value = Page?.BindingContext;
            foreach (var name in path.Split('.'))
                value = value?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(value);
            return value;
        }

        /// <summary>
        /// Launches the app: a new App, then start (the app context and the texts' culture start as in a new process).
        /// </summary>
        public Task StartAsync()
        {
            return RunAsync(() =>
            {
                AppCtx.Clear();
                Mango.Resx.AppResources.Culture = null;
                App = new App();
                App.SendStart();
            });
        }

        public Task RunAsync(Action action)
        {
            return _platform.InvokeAsync(() => { action(); return true; });
        }

        public Task<T> RunAsync<T>(Func<T> func)
        {
            return _platform.InvokeAsync(func);
        }

        public Task RunAsync(Func<Task> func)
        {
            return _platform.InvokeAsync(func).Unwrap();
        }

        /// <summary>
        /// Waits until the UI thread has had nothing to do for quietMs (at most timeoutMs).
        /// </summary>
        public async Task WaitIdleAsync(int quietMs = 500, int timeoutMs = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!_platform.IsIdle(TimeSpan.FromMilliseconds(quietMs)) && DateTime.UtcNow < deadline)
                await Task.Delay(50);
        }

        /// <summary>
        /// Waits until condition (run on the UI thread) holds; throws TimeoutException with the screen after timeoutMs.
        /// </summary>
        public async Task WaitUntilAsync(Func<bool> condition, int timeoutMs = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!await RunAsync(condition))
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("Condition not met. The phone shows:" + Environment.NewLine + await ShowAsync());
                await Task.Delay(50);
            }
        }

        public Task<bool> AnswerAsync(string button) => RunAsync(() => Answer(button));

        public Task<bool> TapAsync(string command) => RunAsync(() => Tap(command));

        public Task<bool> TapItemAsync(string command, int index) => RunAsync(() => TapItem(command, index));

        public Task<bool> TypeAsync(string path, string value) => RunAsync(() => Type(path, value));

        public Task<bool> ScrollAsync() => RunAsync(Scroll);

        public Task<string> ShowAsync() => RunAsync(Show);

        public Task<List<object>> ItemsAsync() => RunAsync(() => ListItems);

        public Task<object> ValueAsync(string path) => RunAsync(() => Value(path));

        public Task SetOnlineAsync(bool online) => RunAsync(() => Connectivity.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None);

        public Task SleepAsync() => RunAsync(() => App.SendSleep());

        public Task ResumeAsync() => RunAsync(() => App.SendResume());

        /// <summary>
        /// Opens a notification for page, as the phone's platform does: the app resumes with its deep link page set.
        /// </summary>
        public Task NotifyAsync(string page) => RunAsync(() =>
        {
            AppCtx.Instance.PushNotificationDeepLinkPage = page;
            App.SendResume();
        });

        /// <summary>
        /// Runs one console line on the UI thread (an alert's button, show, offline, online, sleep, resume,
        /// notify page, Path=value, Command N, Command), then prints what changed on the screen since the last
        /// line once the UI thread is idle.
        /// </summary>
        public async Task RunLineAsync(string line)
        {
            try
            {
                await RunAsync(() => Run(line));
            }
            catch (Exception e)
            {
                Print("! " + e.Message);
            }
            await WaitIdleAsync();

            var screen = await RunAsync(Screen);
            var changed = screen.Except(_screen).ToList();
            _screen = screen;
            foreach (var text in changed.Take(40))
                Print(text);
            if (changed.Count > 40)
                Print($"  ... {changed.Count - 40} more (show)");
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            _platform.Dispose();
        }

        #endregion

        #region Screen

        void Print(string text)
        {
            _out.WriteLine(text);
        }

        // The page on top: the last modal page, else the main page, inside navigation pages.
        Page Showing()
        {
            var page = App?.MainPage;
            page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
            while (page is NavigationPage navigationPage)
                page = navigationPage.CurrentPage;
            return page;
        }

        // After every UI thread action: the page on top appears, the one before disappears.
        void CheckPage()
        {
            var page = Showing();
            if (page == Page)
                return;

            var previous = Page;
            Page = page;
            for (Element element = page; element != null; element = element.Parent)
            {
                if (element is Page shownPage)
                    shownPage.IsPlatformEnabled = true;
            }
            if (previous != null)
                ((IPageController)previous).SendDisappearing();
            if (page == null)
                return;

            Print($"[{page.GetType().Name}] {Header(page)}".TrimEnd());
            ((IPageController)page).SendAppearing();
        }

        void ShowAlert(PhoneAlert alert)
        {
            lock (_alerts)
                _alerts.Add(alert);
            Print(alert.ToString());
        }

        static string Header(Page page)
        {
            return page.BindingContext?.GetType().GetProperty("HeaderDisplayText")?.GetValue(page.BindingContext) as string ?? page.Title;
        }

        string Show()
        {
            var text = new StringBuilder($"[{Page?.GetType().Name}] {(Page == null ? "" : Header(Page))}".TrimEnd());
            foreach (var line in Screen())
                text.Append(Environment.NewLine).Append(line);
            foreach (var alert in Alerts)
                text.Append(Environment.NewLine).Append(alert);
            return text.ToString();
        }

        // The page's bound values and list items, one a line.
        List<string> Screen()
        {
            var items = Items();
            return Values(Page?.BindingContext).Select(v => $"  {v.Name} = {v.Value}")
                .Concat(Parts(Page?.BindingContext).SelectMany(p => Values(p.Value).Select(v => $"  {p.Name}.{v.Name} = {v.Value}")))
                .Concat(items.Select((item, i) => $"  {i}: {Describe(item.Item)}")).ToList();
        }

        static string Describe(object item)
        {
            if (item == null || item.GetType().GetMethod("ToString", System.Type.EmptyTypes).DeclaringType != typeof(object))
                return item?.ToString() ?? "null";

            var values = Values(item).Where(v => v.Value is string text && text.Length > 0).Take(4).ToList();
            // An item that only wraps a model (a cell's view model): the model's texts, as its cell shows them.
            if (values.Count == 0)
                values = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && !IsSimple(p.PropertyType))
                    .SelectMany(p => Values(ValueOf(p, item)).Where(v => v.Value is string text && text.Length > 0).Select(v => (p.Name + "." + v.Name, v.Value))).Take(4).ToList();
            if (values.Count == 0)
                values = Values(item).Take(4).ToList();
            return item.GetType().Name + " " + string.Join(", ", values.Select(v => $"{v.Name}={v.Value}"));
        }

        // The public readable properties of source holding simple values.
        static IEnumerable<(string Name, object Value)> Values(object source)
        {
            if (source == null)
                return Enumerable.Empty<(string, object)>();

            return source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .Select(p => (p.Name, ValueOf(p, source)));
        }

        // What the getter shows; a getter that throws shows its error.
        static object ValueOf(PropertyInfo property, object source)
        {
            try
            {
                return property.GetValue(source);
            }
            catch (TargetInvocationException e)
            {
                return "! " + e.InnerException?.Message;
            }
        }

        // The view models a page's view model holds for its views (e.g. a summary), by property name.
        static IEnumerable<(string Name, object Value)> Parts(object source)
        {
            return (source?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance) ?? new PropertyInfo[0])
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !IsSimple(p.PropertyType))
                .Select(p => (p.Name, ValueOf(p, source))).Where(v => v.Item2 is INotifyPropertyChanged && !(v.Item2 is IEnumerable));
        }

        static bool IsSimple(System.Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        static IEnumerable<Element> Elements(Element root)
        {
            if (root == null)
                yield break;

            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                foreach (var element in Elements(child))
                    yield return element;
            }
        }

        // What a finger can reach on the page: its elements, their gesture recognizers and behaviors.
        List<BindableObject> Touchables()
        {
            return Elements(Page).SelectMany(e => new BindableObject[] { e }
                .Concat((e as View)?.GestureRecognizers.OfType<BindableObject>() ?? Enumerable.Empty<BindableObject>())
                .Concat((e as VisualElement)?.Behaviors.OfType<BindableObject>() ?? Enumerable.Empty<BindableObject>())).ToList();
        }

        // Each list's items (ListView, CollectionView, bindable layouts) with the list and the item's place in it.
        List<(Element List, int Index, object Item)> Items()
        {
            var items = new List<(Element, int, object)>();
            foreach (var element in Elements(Page))
            {
                var source = element is ListView listView ? listView.ItemsSource
                    : element is ItemsView itemsView ? itemsView.ItemsSource
                    : element is Layout layout ? BindableLayout.GetItemsSource(layout) : null;
                var index = 0;
                foreach (var item in source ?? Enumerable.Empty<object>())
                    items.Add((element, index++, item));
            }
            return items;
        }

        #endregion

        #region Touch

        void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || Answer(line))
                return;

            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0].ToLowerInvariant())
            {
                case "show":
                    Print(words.Length > 1 ? string.Join(Environment.NewLine, Values(Value(words[1])).Select(v => $"  {words[1]}.{v.Name} = {v.Value}")) : Show());
                    return;
                case "scroll":
                    Scroll();
                    return;
                case "offline":
                    Connectivity.NetworkAccess = NetworkAccess.None;
                    return;
                case "online":
                    Connectivity.NetworkAccess = NetworkAccess.Internet;
                    return;
                case "sleep":
                    App.SendSleep();
                    return;
                case "resume":
                    App.SendResume();
                    return;
                case "notify":
                    AppCtx.Instance.PushNotificationDeepLinkPage = words.Length > 1 ? words[1] : "";
                    App.SendResume();
                    return;
            }

            var equals = line.IndexOf('=');
            if (equals > 0)
                Type(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
            else if (words.Length == 2 && int.TryParse(words[1], out var index))
                TapItem(words[0], index);
            else
                Tap(line);
        }

        bool Answer(string button)
        {
            PhoneAlert alert;
            lock (_alerts)
            {
                alert = _alerts.FirstOrDefault(a => a.Buttons.Any(b => b.Equals(button, StringComparison.OrdinalIgnoreCase)));
                if (alert == null)
                    return false;
                _alerts.Remove(alert);
            }
            alert.Answer(alert.Buttons.First(b => b.Equals(button, StringComparison.OrdinalIgnoreCase)));
            return true;
        }

        bool Tap(string name)
        {
            var found = FindCommand(name);
            if (found == null)
                return Fail($"? no command {name} on {Page?.GetType().Name}");
            return Execute(found.Value.Command, found.Value.Parameter, name, found.Value.Touchable);
        }

        // Item N of the page's lists: its own command of that name, else the page's command with the item, else a row tap.
        bool TapItem(string name, int index)
        {
            var items = Items();
            if (index < 0 || index >= items.Count)
                return Fail($"? no item {index} ({items.Count} items)");

            var (list, position, item) = items[index];
            var own = CommandOf(item, name);
            if (own != null)
                return Execute(own, null, name);
            var found = FindCommand(name);
            if (found != null)
                return Execute(found.Value.Command, item, name);
            if (list is ListView listView)
            {
                listView.NotifyRowTapped(position, null);
                return true;
            }
            if (list is SelectableItemsView selectable)
            {
                selectable.SelectedItem = item;
                return true;
            }
            return Fail($"? no command {name} for item {index}");
        }

        // Types value into the element whose Text (or SelectedIndex, Date, ...) is bound to path; the binding carries it.
        bool Type(string path, string value)
        {
            foreach (var element in Elements(Page))
            {
                var properties = element.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    .Where(f => f.FieldType == typeof(BindableProperty)).Select(f => (BindableProperty)f.GetValue(null))
                    .Where(p => EditableProperties.Contains(p.PropertyName));
                foreach (var property in properties)
                {
                    var context = GetContext.Invoke(element, new object[] { property });
                    var binding = context?.GetType().GetField("Binding").GetValue(context) as Binding;
                    if (binding?.Path == null || !(binding.Path.Equals(path, StringComparison.OrdinalIgnoreCase) || binding.Path.EndsWith("." + path, StringComparison.OrdinalIgnoreCase)))
                        continue;

                    if (element is Picker picker)
                    {
                        var choice = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                        picker.SelectedIndex = choice >= 0 ? choice : int.Parse(value);
                    }
                    else
                    {
                        element.SetValue(property, property.ReturnType == typeof(string) ? value : TypeDescriptor.GetConverter(property.ReturnType).ConvertFromInvariantString(value));
                    }
                    return true;
                }
            }
            return Fail($"? no field bound to {path} on {Page?.GetType().Name}");
        }

        // The command named name on the page's view model, the view models of its views, or the view models they expose;
        // with the element bound to it and that element's CommandParameter.
        (ICommand Command, object Parameter, BindableObject Touchable)? FindCommand(string name)
        {
            var touchables = Touchables();
            var contexts = touchables.Select(t => t.BindingContext).Prepend(Page?.BindingContext).Where(c => c != null).Distinct().ToList();
            contexts.AddRange(contexts.SelectMany(c => c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !IsSimple(p.PropertyType)).Select(p => ValueOf(p, c)))
                .Where(v => v is INotifyPropertyChanged && !(v is IEnumerable)).ToList());

            foreach (var context in contexts)
            {
                var command = CommandOf(context, name);
                if (command == null)
                    continue;

                foreach (var touchable in touchables)
                {
                    foreach (var property in touchable.GetType().GetProperties().Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType)))
                    {
                        if (property.GetValue(touchable) == command)
                            return (command, touchable.GetType().GetProperty(property.Name + "Parameter")?.GetValue(touchable), touchable);
                    }
                }
                return (command, null, null);
            }
            return null;
        }

        static ICommand CommandOf(object source, string name)
        {
            var property = source?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p =>
                typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0
                && (p.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || p.Name.Equals(name + "Command", StringComparison.OrdinalIgnoreCase)));
            return property?.GetValue(source) as ICommand;
        }

        // As a tap on a disabled button, a command that cannot execute does nothing. A refresh command is pulled,
        // not tapped: the refresh view or list bound to it starts refreshing and runs it.
        bool Execute(ICommand command, object parameter, string name, BindableObject touchable = null)
        {
            if (!command.CanExecute(parameter) || (touchable as VisualElement)?.IsEnabled == false)
                return Fail($"? {name} is disabled");
            if (touchable is RefreshView refreshView)
                refreshView.IsRefreshing = true;
            else if (touchable is ListView listView && listView.RefreshCommand == command)
                listView.BeginRefresh();
            else
                command.Execute(parameter);
            return true;
        }

        // Scrolls the page's lists to their end: the last row appears, as the platform's list sends it.
        bool Scroll()
        {
            foreach (var listView in Elements(Page).OfType<ListView>())
            {
                var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                if (cells.Count > 0)
                    listView.SendCellAppearing(cells[cells.Count - 1]);
            }
            return true;
        }

        bool Fail(string message)
        {
            Print(message);
            return false;
        }

        #endregion
    }

    /// <summary>
    /// An alert or action sheet waiting for one of its buttons.
    /// </summary>
    public class PhoneAlert
    {
        internal PhoneAlert(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => b != null).ToList();
            Answer = answer;
        }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        internal Action<string> Answer { get; }

        public override string ToString()
        {
            return $"[Alert] {Title}: {Message} [{string.Join(" | ", Buttons)}]";
        }
    }
}
