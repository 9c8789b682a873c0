// Stand-in for Skyline.Forms AppNavigation (the app's page stack, page view model callbacks, alerts and offline state).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Skyline.Forms
{
    public static class AppNavigation
    {
        public static class Constants
        {
            public static class PageGroups
            {
                /// <summary>
                /// The pages of the main navigation page given to Initialize.
                /// </summary>
                public const string Main = "Main";
            }
        }

        #region Properties

        public static NavigationPage NavigationPage { get; private set; }

        public static bool IsOffline { get; private set; }

        #endregion

        #region Setup

        /// <summary>
        /// Takes the app's navigation page; its root page's view model is loaded with viewParameter.
        /// </summary>
        public static void Initialize(NavigationPage navigationPage, object viewParameter)
        {
            NavigationPage = navigationPage;

            Connectivity.ConnectivityChanged -= OnConnectivityChanged;
            Connectivity.ConnectivityChanged += OnConnectivityChanged;
            CheckIfOffline();

            LoadPageAsync(navigationPage.CurrentPage, null, viewParameter);
        }

        public static void CheckIfOffline()
        {
            IsOffline = Connectivity.NetworkAccess != NetworkAccess.Internet;
            UpdatePageViewModelsOffline();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Shows page. With resetStack the page becomes the only page of the stack, otherwise it goes on top.
        /// Its view model then gets OnPageLoadedAsync(type of the page shown before, viewParameter).
        /// </summary>
        public static Task PushAsync(Page page, bool animated = false, bool resetStack = true, object viewParameter = null)
        {
            return RunOnMainThreadAsync(async () =>
            {
                var previousPage = NavigationPage.CurrentPage;

                await NavigationPage.PushAsync(page, animated);

                if (resetStack)
                {
                    foreach (var oldPage in NavigationPage.Navigation.NavigationStack.Where(p => p != page).ToList())
                    {
                        NavigationPage.Navigation.RemovePage(oldPage);
                    }
                }

                await LoadPageAsync(page, previousPage?.GetType(), viewParameter);
            });
        }

        /// <summary>
        /// Removes the top page; the page shown again gets OnPageReturnedAsync(type of the removed page, parameter).
        /// </summary>
        public static Task PopAsync(object parameter = null)
        {
            return RunOnMainThreadAsync(async () =>
            {
                var poppedPage = await NavigationPage.PopAsync(false);
                if (poppedPage == null)
                    return;

                if (NavigationPage.CurrentPage?.BindingContext is BasePageViewModel viewModel)
                {
                    viewModel.IsOffline = IsOffline;
                    await viewModel.OnPageReturnedAsync(poppedPage.GetType(), parameter);
                }
            });
        }

        /// <summary>
        /// The view model of type T of a page in the group's stack (the topmost such page), or null.
        /// </summary>
        public static T GetPageViewModel<T>(string group) where T : class
        {
            if (group != Constants.PageGroups.Main || NavigationPage == null)
                return null;

            return NavigationPage.Navigation.NavigationStack.Select(p => p.BindingContext).OfType<T>().LastOrDefault();
        }

        #endregion

        #region Alerts

        public static Task DisplayAlert(string title, string message, string cancel)
        {
            return RunOnMainThreadAsync(() => NavigationPage.CurrentPage.DisplayAlert(title, message, cancel));
        }

        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return RunOnMainThreadAsync(() => NavigationPage.CurrentPage.DisplayAlert(title, message, accept, cancel));
        }

        public static Task<string> DisplayActionSheet(string title, string cancel, List<string> buttons)
        {
            return RunOnMainThreadAsync(() => NavigationPage.CurrentPage.DisplayActionSheet(title, cancel, null, buttons.ToArray()));
        }

        #endregion

        #region Private Methods

        static async Task LoadPageAsync(Page page, Type previousPageType, object viewParameter)
        {
            if (!(page?.BindingContext is BasePageViewModel viewModel))
                return;

            viewModel.IsOffline = IsOffline;
            viewModel.IsUpdatingData = true;
            try
            {
                await viewModel.OnPageLoadedAsync(previousPageType, viewParameter);
            }
            finally
            {
                viewModel.IsUpdatingData = false;
            }
        }

        static void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            IsOffline = e.NetworkAccess != NetworkAccess.Internet;
            RunOnMainThreadAsync(() =>
            {
                UpdatePageViewModelsOffline();
                return Task.CompletedTask;
            });
        }

        static void UpdatePageViewModelsOffline()
        {
            if (NavigationPage == null)
                return;

            foreach (var viewModel in NavigationPage.Navigation.NavigationStack.Select(p => p.BindingContext).OfType<BasePageViewModel>())
            {
                viewModel.IsOffline = IsOffline;
            }
        }

        // Callers may run on a pool thread (after Task.Run or an awaited service call); pages change on the UI thread only.
        static Task RunOnMainThreadAsync(Func<Task> action)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : action();
        }

        static Task<T> RunOnMainThreadAsync<T>(Func<Task<T>> action)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : action();
        }

        #endregion
    }
}
