// Stand-in for Skyline.Forms BaseViewModel (base of every view model; its IsCommandEnabled gates ViewModelCommand).
namespace Skyline.Forms
{
    public class BaseViewModel : BaseModel
    {
        bool _isCommandEnabled = true;

        public bool IsCommandEnabled
        {
            get
            {
                return _isCommandEnabled;
            }
            set
            {
                _isCommandEnabled = value;
                OnPropertyChanged(nameof(IsCommandEnabled));
            }
        }
    }
}
