/*
 * Parses one log message element: code, thread, timestamp, level, stack trace and text.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class LogMessageType
    {
        public String Code { get; set; }
        public String ThreadId { get; set; }
        public DateTime TimeStamp { get; set; }
        public LogLevelType Type { get; set; }
        public String Message { get; set; }
        public String StackTrace { get; set; }
        public void parse(XmlElement element)
        {
            Code = element.GetAttribute("code");
            ThreadId = element.GetAttribute("threadId");
            DateTime timestamp;
            // A missing or unparseable timestamp leaves TimeStamp at DateTime.MinValue.
            if (DateTime.TryParse(element.GetAttribute("timestamp"), out timestamp))
            {
                TimeStamp = timestamp;
            }
            String type = element.GetAttribute("type");
            // A missing type gives NONE; any other value must match a LogLevelType name exactly,
            // or Enum.Parse throws ArgumentException.
            if (type == null || type.Length == 0)
            {
                Type = LogLevelType.NONE;
            }
            else
            {
                Type = (LogLevelType)Enum.Parse(typeof(LogLevelType), type);
            }
            StackTrace = element.GetAttribute("stackTrace");
            // InnerText joins the text of all child nodes.
            Message = element.InnerText;
        }
    }
}
