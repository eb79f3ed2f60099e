/*
 * Alert priorities from Trace up to Highest, and a manager, generic over the navigation value
 * type, that refreshes and posts notifications, optionally audible.
 */
namespace BririDex.Shared.Core.UI.Alert
{
    public enum AlertPriority { Trace, Lowest, Low, Normal, High, Highest }

    public interface IAlertManager<T>
    {
        bool Refresh();

        bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority);
        bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority, bool bAudible);
    }
}
