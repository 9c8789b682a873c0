// Stand-in for Skyline.Forms NullEventHandler (a parameterless callback a view model raises to its view).
namespace Skyline.Forms
{
    public delegate void NullEventHandler();
}
