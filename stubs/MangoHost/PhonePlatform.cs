// Stands in for the phone's Xamarin.Forms platform (no renderer): one UI thread with its SynchronizationContext, timers, ticker and the services Forms asks for.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MangoHost
{
    /// <summary>
    /// Runs every queued action on one background thread that installs its own
    /// SynchronizationContext, so work awaited there resumes on the same thread; Post, timers and
    /// the ticker all feed the same queue. After each action, and after every 100 ms with nothing
    /// queued, AfterAction runs on that thread. IsIdle combines the queue, a count of HTTP
    /// activities still running and the time of the last action or response. QuitApplication and
    /// Dispose complete the queue: later invocations are dropped and the thread ends once the queue
    /// is drained.
    /// </summary>
    class PhonePlatform : IPlatformServices, IDisposable
    {
        #region Fields

        static readonly HttpClient Http = new HttpClient();

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly HashSet<Timer> _timers = new HashSet<Timer>();
        readonly Thread _thread;
        readonly Action<string> _print;
        readonly ActivityListener _requestListener;
        volatile bool _busy;
        int _requests;
        long _lastBusyTicks;

        #endregion

        #region Constructors

        public PhonePlatform(Action<string> print)
        {
            _print = print;
            // The phone is busy while the app waits for a server, as much as while its UI thread works.
            _requestListener = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.AllData,
                ActivityStarted = activity => Interlocked.Increment(ref _requests),
                ActivityStopped = activity =>
                {
                    Interlocked.Exchange(ref _lastBusyTicks, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref _requests);
                }
            };
            ActivitySource.AddActivityListener(_requestListener);
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        #endregion

        #region UI Thread

        /// <summary>
        /// Runs on the UI thread after every action it runs, and every 100 ms while it waits.
        /// </summary>
        public event Action AfterAction;

        /// <summary>
        /// True when nothing is queued or running on the UI thread, no HTTP request is waiting for an answer,
        /// and nothing has run or been answered for quiet.
        /// </summary>
        public bool IsIdle(TimeSpan quiet)
        {
            return !_busy && _queue.Count == 0 && Volatile.Read(ref _requests) == 0 && DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastBusyTicks) >= quiet.Ticks;
        }

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            while (!_queue.IsCompleted)
            {
                var ran = _queue.TryTake(out var action, 100);
                _busy = ran;
                try
                {
                    action?.Invoke();
                    AfterAction?.Invoke();
                }
                catch (Exception e)
                {
                    // On the phone an exception thrown on the UI thread ends the app; here it is shown.
                    _print("! " + e);
                }
                if (ran)
                {
                    Interlocked.Exchange(ref _lastBusyTicks, DateTime.UtcNow.Ticks);
                    _busy = false;
                }
            }
        }

        class UiSynchronizationContext : SynchronizationContext
        {
            readonly PhonePlatform _platform;

            public UiSynchronizationContext(PhonePlatform platform)
            {
                _platform = platform;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _platform.BeginInvokeOnMainThread(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_platform.IsInvokeRequired)
                    _platform.InvokeAsync(() => { d(state); return true; }).Wait();
                else
                    d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        class PhoneTicker : Ticker
        {
            readonly PhonePlatform _platform;
            Timer _timer;

            public PhoneTicker(PhonePlatform platform)
            {
                _platform = platform;
            }

            protected override void EnableTimer()
            {
                // A fixed 16 ms timer drives the animation ticker here, whereas the iOS platform
                // ticks in step with the display's refresh.
                _timer = new Timer(_ => _platform.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        #endregion

        #region IPlatformServices

        public bool IsInvokeRequired => Thread.CurrentThread != _thread;

        public string RuntimePlatform => Device.iOS;

        /// <summary>
        /// Always light here, unlike the iOS platform, which reports the theme the device currently
        /// uses.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        /// <summary>
        /// Calls callback on the UI thread every interval for as long as it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                    return;
                }
                lock (_timers)
                    _timers.Remove(timer);
                timer.Dispose();
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (_timers)
                _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker(this);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 12;
                case NamedSize.Small:
                case NamedSize.Caption: return 14;
                case NamedSize.Large:
                case NamedSize.Subtitle: return 22;
                case NamedSize.Title: return 28;
                default: return 17;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, whereas the iOS platform maps its known system
            // color names to real colors.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorage(Xamarin.Essentials.FileSystem.AppDataDirectory);
        }

        public void OpenUriAction(Uri uri)
        {
            // Only printed and nothing opens, unlike the platform, which hands the URI to the
            // system to open.
            _print("[Open] " + uri);
        }

        public void QuitApplication()
        {
            _print("[Quit]");
            _queue.CompleteAdding();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No renderer draws anything, so native views take no room.
            return new SizeRequest(Size.Zero);
        }

        #endregion

        public void Dispose()
        {
            _requestListener.Dispose();
            lock (_timers)
            {
                foreach (var timer in _timers)
                    timer.Dispose();
                _timers.Clear();
            }
            _queue.CompleteAdding();
        }
    }

    /// <summary>
    /// Fixed sizes of one phone screen (828 by 1792 pixels at a scale of 2 gives 414 by 896),
    /// whereas the platform's DeviceInfo reads them from the device it runs on.
    /// </summary>
    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(828, 1792);

        public override Size ScaledScreenSize => new Size(414, 896);

        public override double ScalingFactor => 2;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var (key, size) in new[] { (Device.Styles.TitleStyleKey, NamedSize.Title), (Device.Styles.SubtitleStyleKey, NamedSize.Subtitle),
                (Device.Styles.BodyStyleKey, NamedSize.Body), (Device.Styles.CaptionStyleKey, NamedSize.Caption),
                (Device.Styles.ListItemTextStyleKey, NamedSize.Default), (Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small) })
            {
                resources[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) } } };
            }
            return resources;
        }
    }

    class IsolatedStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public IsolatedStorage(string root)
        {
            _root = root;
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(_root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(_root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Path.Combine(_root, path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(_root, path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(File.Open(Path.Combine(_root, path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(File.Open(Path.Combine(_root, path), mode, access, share));
        }
    }
}
