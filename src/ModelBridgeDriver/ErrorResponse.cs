/*
 * Reads an error reply: its errorCode attribute and the messages of its Log element.
 */
using System.Xml;

namespace ModelBridgeDriver
{
    public class ErrorResponse : Response
    {
        public string ErrorCode { get; set; }
        public LogType Log { get; set; }
        override protected void parse(XmlElement e)
        {
            ErrorCode = e.GetAttribute("errorCode");
            // Searches all descendants; with several Log elements only the last is kept, and with
            // none Log stays null.
            XmlNodeList nodeListLog = e.GetElementsByTagName("Log");
            if (nodeListLog != null)
            {
                for (int i = 0; i < nodeListLog.Count; i++)
                {
                    XmlElement logElement = (XmlElement)nodeListLog[i];
                    Log = new LogType();
                    Log.parse(logElement);
                }
            }
        }
    }
}
