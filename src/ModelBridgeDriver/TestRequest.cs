/*
 * Builds the XML for a bridge test request under a TestMimbRequest root, adding log level and
 * direction to whatever the base run request writes.
 */
namespace ModelBridgeDriver
{
    using System.Xml;

    public class TestRequest : BridgeRunRequest
    {
        public LogLevelType LogLevel
        {
            get;
            set;
        }

        public DirectionType Direction
        {
            get;
            set;
        }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            
            // Written as the enum position, so DEBUG becomes "6".
            element.SetAttribute("logLevel", ((int)LogLevel).ToString());
            // Any value other than EXPORT is written as IMPORT.
            element.SetAttribute("direction", Direction == DirectionType.EXPORT ? "EXPORT" : "IMPORT");
        }

        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "TestMimbRequest", string.Empty);
            doc.AppendChild(rootElement);

            // Runs after the root is attached, so the base and test attributes land on the
            // TestMimbRequest element.
            serialize(doc, rootElement);

            return doc.OuterXml;
        }
    }
}
