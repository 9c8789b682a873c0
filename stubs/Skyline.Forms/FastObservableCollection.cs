// Stand-in for Skyline.Forms FastObservableCollection (adds many items with one Reset notification).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Skyline.Forms
{
    public class FastObservableCollection<T> : ObservableCollection<T>
    {
        public void AddItems(IEnumerable<T> items)
        {
            CheckReentrancy();

            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
