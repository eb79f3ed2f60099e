/*
 * Coordinated view kinds numbered from 1, leaving zero unnamed, and a platform view that can be
 * shown, hidden and compared with another.
 */
namespace BririDex.Shared.Core.UI.ViewCoordination
{
    public enum CoordinatedViewType
    {
        Content = 1,
        Activity = 2,
        Success = 3,
        Failure = 4
    };
    
    public interface IPlatformView
    {
        bool Show();
        bool Hide();
        bool SamePlatformView(IPlatformView oView);
    }
}
