/*
 * Receives one log text at a time, flagged as XML or plain text.
 */
namespace ModelBridgeInterfaceDotNet
{
    public interface ILogHandler
    {
        void printLogMessage(string text, bool isXml);
    }
}
