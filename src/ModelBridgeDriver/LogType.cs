/*
 * Collects the messages found below a Log element.
 */
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
    public class LogType
    {
        public List<LogMessageType> Messages { get; set; }
        public LogType()
        {
            this.Messages = new List<LogMessageType>();
        }
       
        public void parse(XmlElement element)
        {
            // GetElementsByTagName matches the qualified name, so only messages written with the
            // common prefix are found, as in the error documents ModelBridgeImpl builds;
            // unprefixed Message elements are ignored.
            XmlNodeList nodeListMessage = element.GetElementsByTagName("common:Message");
            if (nodeListMessage != null)
            {
                for (int i = 0; i < nodeListMessage.Count; i++)
                {
                    XmlElement messageElement = (XmlElement)nodeListMessage[i];
                    LogMessageType message = new LogMessageType();
                    message.parse(messageElement);
                    Messages.Add(message);
                }
            }
            
        }
    }
}
