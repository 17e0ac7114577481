/*
 * Request for one bridge's details, serialized as bridge identifier and direction on a
 * GetBridgeInformationRequest root element.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    class GetBridgeInformationRequest :Request
    {
        public String BridgeIdentifier { get; set; }
        public DirectionType Direction { get; set; }
        public String BridgeDisplayName { get; set; }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            element.SetAttribute("bridgeIdentifier", BridgeIdentifier);
            // Any direction other than EXPORT is written as IMPORT.
            element.SetAttribute("direction", (Direction == DirectionType.EXPORT) ? "EXPORT" : "IMPORT");
        }

        /// <summary>
        /// Builds a fresh document with a UTF-8 declaration and a root filled by serialize;
        /// OuterXml returns declaration and root as one string.
        /// </summary>
        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "GetBridgeInformationRequest", string.Empty);
            doc.AppendChild(rootElement);
            serialize(doc, rootElement);
            return doc.OuterXml;
        }
    }
}
