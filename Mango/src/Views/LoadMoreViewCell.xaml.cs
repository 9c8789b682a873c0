/*
 * The cell's button binds to LoadMoreClickedCommand, so its binding context must be a
 * LoadMoreViewModel; each tap is forwarded to ParentVM.LoadMore, and any exception is reported to
 * analytics instead of propagating.
 */
using Mango.Helpers;
using Mango.Resx;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadMoreViewCell : ViewCell
    {
        public LoadMoreViewCell()
        {
            InitializeComponent();
        }
    }

    class LoadMoreViewModel : BaseViewModel
    {
        public ILoadMore ParentVM { get; set; }
        ICommand _loadMoreClickedCommand;
        /// <summary>
        /// Built on first read and cached, so every binding shares one command instance.
        /// </summary>
        public ICommand LoadMoreClickedCommand => _loadMoreClickedCommand ?? (_loadMoreClickedCommand = new ViewModelCommand(this, () =>
        {
            try
            {
                // With no ParentVM assigned, a tap does nothing.
                if (ParentVM != null)
                {
                    ParentVM.LoadMore();
                }
            }
            catch (Exception e)
            {
                // The null-conditional keeps this line from throwing when there is no inner
                // exception.
                Analytics.TrackEvent($"LoadMoreClickedCommand exception: {e.Message} - {e.InnerException?.Message}");
            }
        }));
    }
}
