/*
 * Android form lifecycle: prepare builds and returns the form's View from an inflater, container
 * and Bundle, initialize sets it up, then populate and refresh run asynchronously.
 */
using Android.OS;
using Android.Views;
using System.Threading.Tasks;

namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    public interface IUnifiedFrameworkForm
    {
        View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle);
        void UfInitializeForm(View oView, Bundle oBundle);

        Task UfPopulateForm();
        Task UfRefreshForm();
    }
}
