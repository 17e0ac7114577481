/*
 * Reads the log returned by a bridge run from a RunMimbResponse element.
 */
namespace ModelBridgeDriver
{
    using System.Xml;

    internal class RunMimbResponse : Response
    {
        public LogType Log
        {
            get;
            set;
        }

        protected override void parse(XmlElement e)
        {
            // Searches all descendants; with several Log elements each replaces the previous one,
            // so the last in document order remains, and with none Log stays null.
            XmlNodeList logList = e.GetElementsByTagName("Log");
            if (logList != null)
            {
                for (int logIndex = 0; logIndex < logList.Count; logIndex++)
                {
                    XmlElement logElement = (XmlElement)logList[logIndex];
                    Log = new LogType();
                    Log.parse(logElement);
                }
            }
        }
    }
}
