using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
    /// <summary>
    /// An ordered list of log messages. It is never null after construction.
    /// </summary>
    public class LogType
    {
        public List<LogMessageType> Messages { get; set; }
        public LogType()
        {
            this.Messages = new List<LogMessageType>();
        }
       
        public void parse(XmlElement element)
        {
            // Matches on the qualified name, so messages must use the "common" prefix exactly as
            // the error documents in ModelBridgeImpl do.
            XmlNodeList nl = element.GetElementsByTagName("common:Message");
            if (nl != null)
            {
                for (int i = 0; i < nl.Count; i++)
                {
                    XmlElement e2 = (XmlElement)nl[i];
                    LogMessageType cr = new LogMessageType();
                    cr.parse(e2);
                    Messages.Add(cr);
                }
            }
            
        }
    }
}
