/*
 * Log handler that keeps every message in memory, in arrival order, so a failed request can be
 * examined afterwards.
 */
using System.Collections.Generic;

namespace ModelBridgeDriver
{
    public class BufferedLogHandler : LogHandler     
    {
        public List<LogMessageType> Messages { get; set; }
        public BufferedLogHandler()
        {
            this.Messages = new List<LogMessageType>();
        }
        override
        public void printLogMessage(LogMessageType obj)
        {
            Messages.Add(obj);
        }

        /// <summary>
        /// Empties the same list that Messages exposes.
        /// </summary>
        public void Clear()
        {
            Messages.Clear();
        }
    }
}
