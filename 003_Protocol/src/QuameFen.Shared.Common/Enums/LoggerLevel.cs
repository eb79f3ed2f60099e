/*
 * Logging thresholds; TRACE sorts below INFO, and StringBuilderLogger compares against this order.
 */
namespace QuameFen.Shared.Common.Enums
{
    public enum LoggerLevelEnum
    {
        TRACE,
        INFO

    }

}
