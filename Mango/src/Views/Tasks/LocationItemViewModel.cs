/*
 * Holds one selectable location entry in a task list, with flags for its place in a parent and
 * child tree.
 */
using System;
using Mango.Models;
using Mango.Resx;
using Skyline.Forms;
using Xamarin.Forms;

namespace Mango.Views.Tasks
{
    public class LocationItemViewModel : BaseViewModel
    {
        public int Id { get; set; }
        public String Name { get; set; }
        public bool HasParent { get; set; }
        public bool HasChildren { get; set; }
        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set {
                _isSelected = value;
                // Raised on every assignment, even when the value does not change.
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }

}
