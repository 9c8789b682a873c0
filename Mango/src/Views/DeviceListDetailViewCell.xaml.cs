  /*
   * Code-behind for a list row whose XAML layout binds Status, Device and Name.
   */
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;

  namespace Mango.Views
  {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListDetailViewCell : ViewCell
    {
      public DeviceListDetailViewCell()
      {
        // Builds the grid declared in the XAML file.
        InitializeComponent();
      }
    }
  }
