/*
 * Event priorities numbered 10, 20 and 30, rising from Verbose to Critical; zero is unnamed.
 */
namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
    public enum AppEventPriorityType
    {
        Verbose = 10, 
        Informative = 20,
        Critical = 30
    };
}
