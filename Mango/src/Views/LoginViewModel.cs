/*
 * Runs the login screen. A cached command raises a busy flag and awaits AuthClient.Login. On
 * success it registers device details and opens HomeView if the user has a selected location, or
 * SiteSelectView if not. On page load it checks offline status and hooks
 * AuthClient.LoginScreenClosing.
 */
using Mango.Auth;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mango.Views
{
	class LoginViewModel : BaseAppPageViewModel
	{
		/// <summary>
		/// Static, so every instance of this view model shares one busy flag.
		/// </summary>
		private static bool _isLoggingIn;

		public bool IsLoggingIn
		{
			get { return _isLoggingIn; }
			set
			{
				_isLoggingIn = value;
				OnPropertyChanged(nameof(IsLoggingIn));
			}
		}

		/// <summary>
		/// Command function to handle click events on a button.
		/// </summary>
		private System.Windows.Input.ICommand _loginClickedCommand;
		public System.Windows.Input.ICommand LoginClickedCommand
		{
			get
			{
				// Built on first read and cached, so later reads return the same command.
				return _loginClickedCommand ??
					(_loginClickedCommand = new ViewModelCommand(
						this,
						async () =>
						{
							var loggedIn = false;
							try
							{
								IsLoggingIn = true;

								loggedIn = await AuthClient.Login();
								if (loggedIn)
								{
									await SaveDeviceInfo();
									if (AppCtx.Instance.User.SelectedLocation != null)
										await AppNavigation.PushAsync(new HomeView());
									else
										await AppNavigation.PushAsync(new SiteSelectView());
								}
								else
									await AppNavigation.DisplayAlert("", AppResources.LoginErrorMessage, AppResources.Ok);
							}
							catch (Exception ex)
							{
								Analytics.TrackEvent($"{"LoginClickedCommand exception: " + ex.Message} - {ex.InnerException?.Message}");
								await AppNavigation.DisplayAlert("", ex.Message, AppResources.Ok);
								// If login succeeded but device registration or navigation threw,
								// the user is still sent to HomeView, whatever the selected
								// location.
								if (loggedIn)
									await AppNavigation.PushAsync(new HomeView());
							}
							finally
							{
								// Clears the flag on every path, including after
								// LoginScreenClosing has set it.
								IsLoggingIn = false;
							}
						}));
			}
		}

		public override Task OnPageLoadedAsync(Type previousPage, object viewParameter)
		{
			AppNavigation.CheckIfOffline();

			// Plain assignment, so each page load replaces any callback set earlier.
			AuthClient.LoginScreenClosing = LoginScreenClosing;

			return base.OnPageLoadedAsync(previousPage, viewParameter);
		}

		public void LoginScreenClosing()
		{
			IsLoggingIn = true;
		}

		async Task SaveDeviceInfo()
		{
			await DeviceInformationServices.RegisterDevice(new DeviceInformation
			{
				Model = DeviceInfo.Model,
				Manufacturer = DeviceInfo.Manufacturer,
				Name = DeviceInfo.Name,
				VersionString = DeviceInfo.VersionString,
				Platform = DeviceInfo.Platform.ToString(),
				Idiom = DeviceInfo.Idiom.ToString(),
				DeviceType = DeviceInfo.DeviceType.ToString()
			});
		}
	}
}
