/*
 * Ordered log verbosity levels, sent over XML as their integer position, with NONE as 0.
 */
namespace ModelBridgeDriver
{
    public enum LogLevelType
    {
        NONE,
        FATAL,
        ERROR,
        WARNING,
        STATUS,
        INFO,
        DEBUG
    }
}
