/*
 * Adapts single log messages from the bridge interface into one-message batches for a partner
 * ILogger.
 */
namespace ModelBridgeDriver
{
    using ModelBridgeInterfaceDotNet;
    using System.Collections.Generic;

    public class PartnerLogHandler : LogHandler
    {
        private ILogger partnerLogger;

        public PartnerLogHandler(ILogger partnerLogger)
        {
            this.partnerLogger = partnerLogger;
        }

        public override void printLogMessage(LogMessageType obj)
        {
            // With no partner logger, messages are dropped without error.
            if (partnerLogger != null)
            {
                LogType log = new LogType();
                // A fresh list on each call, so separate messages never share a batch.
                log.Messages = new List<LogMessageType>();
                log.Messages.Add(obj);
                partnerLogger.printLogMessages(log);
            }
        }
    }
}
