/*
 * Signs the user out when the page appears, then opens the login page only if logout reports
 * success.
 */
using System;
using System.Threading.Tasks;

using Mango.Auth;
using Mango.Utils;

using Skyline.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogoutView : ContentPage
	{
		public LogoutView ()
		{
			InitializeComponent ();
		}

		protected override async void OnAppearing ()
		{
			base.OnAppearing ();

			try
			{
				await Task.Delay (200);

				// A false result leaves the user on this page with the spinner still running.
				if (await AuthClient.Logout ())
				{
					RedirectLoginView ();
				}
			}
			catch (Exception oException)
			{
				// The error is logged under this page type's name, and the page stays open.
				LogUtil.Log (oException, typeof (LogoutView).Name);
			}
		}

		private async void RedirectLoginView ()
		{
			await AppNavigation.PushAsync (new LoginView (), false, true);
		}
	}
}
