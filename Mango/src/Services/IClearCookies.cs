/*
 * Platform contract whose Clear call removes stored browser cookies.
 */
namespace Mango.Services
{
    public interface IClearCookies
    {
        void Clear();
    }
}
