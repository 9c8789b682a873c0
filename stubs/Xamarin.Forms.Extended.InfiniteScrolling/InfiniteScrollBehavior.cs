// Stand-in for the scroll-to-load behavior (Xamarin.Forms.Extended.InfiniteScrollBehavior): the last row appearing loads the next page.
using System;
using System.Collections;

namespace Xamarin.Forms.Extended
{
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false);

        /// <summary>
        /// Bound to the page's busy flag; while true, no further page is asked for.
        /// </summary>
        public bool IsLoadingMore
        {
            get => (bool)GetValue(IsLoadingMoreProperty);
            set => SetValue(IsLoadingMoreProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);

            // A behavior does not inherit its ListView's binding context, so IsLoadingMore's binding follows it here.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.ItemAppearing += OnListViewItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.ItemAppearing -= OnListViewItemAppearing;
            BindingContext = null;

            base.OnDetachingFrom(bindable);
        }

        private void OnListViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((ListView)sender).BindingContext;
        }

        private async void OnListViewItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (IsLoadingMore)
            {
                return;
            }

            if (((ListView)sender).ItemsSource is IList items && items is IInfiniteScrollLoader loader
                && items.Count > 0 && Equals(items[items.Count - 1], e.Item))
            {
                await loader.LoadMoreAsync();
            }
        }
    }
}
