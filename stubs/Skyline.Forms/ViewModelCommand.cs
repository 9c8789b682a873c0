// Stand-in for Skyline.Forms ViewModelCommand (an ICommand that can run while its owner's IsCommandEnabled is true).
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Skyline.Forms
{
    public class ViewModelCommand : ICommand
    {
        #region Fields

        readonly BaseViewModel _owner;
        readonly Action _execute;
        readonly Action<object> _executeWithParameter;

        #endregion

        #region Constructors

        public ViewModelCommand(BaseViewModel owner, Action execute) : this(owner)
        {
            _execute = execute;
        }

        public ViewModelCommand(BaseViewModel owner, Action<object> execute) : this(owner)
        {
            _executeWithParameter = execute;
        }

        ViewModelCommand(BaseViewModel owner)
        {
            _owner = owner;
            if (_owner != null)
            {
                _owner.PropertyChanged += OnOwnerPropertyChanged;
            }
        }

        #endregion

        #region ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _owner == null || _owner.IsCommandEnabled;
        }

        public void Execute(object parameter)
        {
            if (_execute != null)
            {
                _execute();
            }
            else
            {
                _executeWithParameter(parameter);
            }
        }

        #endregion

        void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseViewModel.IsCommandEnabled))
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
