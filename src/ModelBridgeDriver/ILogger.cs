/*
 * Receives batches of log messages; PartnerLogHandler passes one message per call.
 */
namespace ModelBridgeDriver
{
    public interface ILogger
    {
        void printLogMessages(LogType log);
    }
}
