// Stand-in for Skyline.Forms BasePageViewModel (view model of a page that AppNavigation pushes and pops).
using System;
using System.Threading.Tasks;

namespace Skyline.Forms
{
    public class BasePageViewModel : BaseViewModel
    {
        #region Fields

        int _selectedTabIndex;
        bool _isOffline;
        bool _isUpdatingData;

        #endregion

        #region Properties

        public string PageID { get; } = Guid.NewGuid().ToString();

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        public bool IsOffline
        {
            get
            {
                return _isOffline;
            }
            set
            {
                _isOffline = value;
                OnPropertyChanged(nameof(IsOffline));
            }
        }

        public bool IsUpdatingData
        {
            get
            {
                return _isUpdatingData;
            }
            set
            {
                _isUpdatingData = value;
                OnPropertyChanged(nameof(IsUpdatingData));
            }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Called by AppNavigation after the page was pushed, with the type of the page shown before and the push's parameter.
        /// </summary>
        public virtual Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called by AppNavigation when the page is shown again after a pop, with the popped page's type and the pop's parameter.
        /// </summary>
        public virtual Task OnPageReturnedAsync(Type previousPage, object viewParameter)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
