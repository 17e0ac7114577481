/*
 * Request for the list of bridges in one direction, optionally with their specifications,
 * serialized onto a GetBridgeListRequest root.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class GetBridgeListRequest : Request
    {
        public DirectionType Direction { get; set; }
        public Boolean WithSpecification { get; set; }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            // Any direction other than EXPORT becomes IMPORT; the specification flag is written as
            // true or false.
            element.SetAttribute("direction", (Direction == DirectionType.EXPORT) ? "EXPORT" : "IMPORT");
            element.SetAttribute("specification", (WithSpecification == true) ? "true" : "false");
        }

        /// <summary>
        /// Same document building as the other requests: declaration first, then the root that
        /// serialize fills.
        /// </summary>
        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "GetBridgeListRequest", string.Empty);
            doc.AppendChild(rootElement);
            serialize(doc, rootElement);
            return doc.OuterXml;
        }
    }
}
