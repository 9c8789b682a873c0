/*
 * Contract for a type that loads additional items when awaited.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace Mango.Helpers
{
    interface ILoadMore
    {
        Task LoadMore();
    }
}
