/*
 * Audible alert task that can be started and asked to stop, each call returning success.
 */
namespace BririDex.Shared.Core.UI.Alert
{
    public interface IAudibleAlertTask
    {
        bool Start();
        bool PleaseStop();
    }
}
