/*
 * Alert kinds for the ranger UI; None is zero, so an unset value reads as None.
 */
namespace QuameFen.Shared.Core.UI.Alert
{
    public enum RangerAlertType
    {
        None,
        Ping,
        NewPatrol,
        UpdatedPatrol,
        Home,
        Timed,
        TimedAndLogged
    }
}
