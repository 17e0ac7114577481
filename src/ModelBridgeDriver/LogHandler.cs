/*
 * Base for log handlers: turns each XML text line from the bridge interface into a LogMessageType
 * and passes it to the subclass's printLogMessage.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public abstract class LogHandler : ModelBridgeInterfaceDotNet.ILogHandler
    {
        public abstract void printLogMessage(LogMessageType obj);

        public LogHandler()
        {
        }

        public void printLogMessage(String text, Boolean isXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities referenced by a log
            // line.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(text);
                XmlElement element = doc.DocumentElement;
                // LocalName ignores the prefix, so common:Message also matches; a line whose root
                // is anything else is dropped without notice.
                if (element.LocalName.Equals("Message") == true)
                {
                    LogMessageType logMessage = new LogMessageType();
                    logMessage.parse(element);
                    printLogMessage(logMessage);
                }
            }
            catch (XmlException)
            {
                // Malformed lines go to the console instead of reaching the subclass.
                Console.WriteLine("Error parsing xml: " + text);
            }
        }
    }
}
