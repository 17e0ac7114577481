/*
 * Request to browse one parameter of a bridge: adds direction, browse parameter, file and log
 * level to the run request attributes, and ToString wraps it in a standalone BrowseRequest
 * document.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    class BrowseRequest : BridgeRunRequest
    {
        public DirectionType Direction { get; set; }
        public String BrowseParameterIdentifier { get; set; }
        public String BrowseFile { get; set; }
        public LogLevelType LogLevel { get; set; }
        public ValidationLevelType ValidationLevel { get; set; }
        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            // Any direction other than EXPORT is written as IMPORT.
            element.SetAttribute("direction", (Direction == DirectionType.EXPORT) ? "EXPORT" : "IMPORT");
            element.SetAttribute("browseParameterIdentifier", BrowseParameterIdentifier);
            element.SetAttribute("file", BrowseFile);
            // The log level goes out as the enum's integer value, not its name.
            element.SetAttribute("logLevel", ((int)LogLevel).ToString());
        }

        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The document has no root yet, so InsertBefore with a null reference node appends the
            // declaration, and the root added next follows it.
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "BrowseRequest", string.Empty);
            doc.AppendChild(rootElement);
            serialize(doc, rootElement);
            return doc.OuterXml;
        }
    }
}
