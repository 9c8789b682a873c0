// Stand-in for the scroll-to-load list (Xamarin.Forms.Extended.InfiniteScrollCollection): loads its next page through OnLoadMore.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    /// <summary>
    /// Lets InfiniteScrollBehavior ask a collection of any item type for its next page.
    /// </summary>
    internal interface IInfiniteScrollLoader
    {
        Task LoadMoreAsync();
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Runs OnLoadMore when OnCanLoadMore allows it (or is not set) and adds what it returns.
        /// </summary>
        public async Task LoadMoreAsync()
        {
            if (OnLoadMore == null || !(OnCanLoadMore?.Invoke() ?? true))
            {
                return;
            }

            AddRange(await OnLoadMore());
        }
    }
}
