/*
 * Platform contract that opens a URL in a browser and awaits a string result.
 */
using System.Threading.Tasks;

namespace Mango.Auth
{
    public interface INativeBrowser
    {
        Task<string> LaunchBrowserAsync(string url);
    }
}
