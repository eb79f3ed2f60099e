/*
 * Android screen lifecycle: initialize from a Bundle, populate and refresh asynchronously, and
 * pause or clean up synchronously.
 */
using Android.OS;
using System.Threading.Tasks;

namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    public interface IUnifiedFrameworkScreen
    {
        void UfInitializeScreen(Bundle oBundle);

        Task UfPopulateScreen();

        void UfPauseScreen();
        void UfCleanupScreen();

        Task UfRefreshScreen();
    }
}
