/*
 * Holds a bridge's identifier and its direction, both read from attributes of one XML element by
 * parse.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class BridgeIdentifierType
    {
        public String BridgeIdentifier { get; set; }
        public DirectionType Direction { get; set; }
        public void parse(XmlElement e)
        {
            BridgeIdentifier = e.GetAttribute("bridgeIdentifier");
            // Only the exact, case-sensitive text IMPORT gives IMPORT; any other value, including
            // a missing attribute, gives EXPORT.
            if (e.GetAttribute("direction").Equals("IMPORT") == true)
            {
                Direction = DirectionType.IMPORT;
            }
            else
            {
                Direction = DirectionType.EXPORT;
            }
        }
    }
}
