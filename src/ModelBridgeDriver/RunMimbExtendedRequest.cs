/*
 * Builds the XML request for a run pairing an import bridge request with an export bridge request.
 * The root element carries user identity, language, validation level and log level as attributes,
 * and holds optional Import and Export child elements, each filled by its own BridgeRunRequest.
 */
namespace ModelBridgeDriver
{
    using System.Xml;

    internal class RunMimbExtendedRequest : Request
    {
        public BridgeRunRequest ImportRequest
        {
            get;
            set;
        }

        public BridgeRunRequest ExportRequest
        {
            get;
            set;
        }

        public ValidationLevelType ValidationLevel
        {
            get;
            set;
        }

        public LogLevelType LogLevel
        {
            get;
            set;
        }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);

            // Written by name, so BASIC becomes "BASIC".
            element.SetAttribute("validationLevel", ValidationLevel.ToString());
            // Written as the enum position, so WARNING becomes "3".
            element.SetAttribute("logLevel", ((int)LogLevel).ToString());

            // A null side is left out entirely; when both are set, Import comes before Export.
            if (ImportRequest != null)
            {
                XmlElement importElement = doc.CreateElement("Import");
                element.AppendChild(importElement);
                ImportRequest.serialize(doc, importElement);
            }

            if (ExportRequest != null)
            {
                XmlElement exportElement = doc.CreateElement("Export");
                element.AppendChild(exportElement);
                ExportRequest.serialize(doc, exportElement);
            }
        }

        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "RunMimbExtendedRequest", string.Empty);
            doc.AppendChild(rootElement);

            // Runs after the root is attached, filling the RunMimbExtendedRequest element in
            // place.
            serialize(doc, rootElement);

            return doc.OuterXml;
        }
    }
}
