/*
 * Base for XML requests, holding the user identity and language written as attributes by
 * serialize.
 */
namespace ModelBridgeDriver
{
    using System;
    using System.Xml;

    public abstract class Request
    {
        public String UserIdentity
        {
            get;
            set;
        }

        public String Language
        {
            get;
            set;
        }

        public virtual void serialize(XmlDocument doc, XmlElement element)
        {
            // Null values become empty strings, so both attributes are always present.
            element.SetAttribute("userIdentity", UserIdentity == null ? "" : UserIdentity);
            element.SetAttribute("language", Language == null ? "" : Language);
        }

        /// <summary>
        /// Emits only an XML declaration and an empty Request element without calling serialize;
        /// the subclasses shown override it to name their root and fill it.
        /// </summary>
        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            XmlElement rootElement = doc.CreateElement(string.Empty, "Request", string.Empty);
            doc.AppendChild(rootElement);

            return doc.OuterXml;
        }
    }
}
