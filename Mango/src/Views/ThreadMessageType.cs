/*
 * Three chat message kinds, numbered by declaration order: Self is 0, Other 1, Break 2.
 */
namespace Mango.Views
{
    public enum ThreadMessageType
    {
        Self,
        Other,
        Break
    }
}
