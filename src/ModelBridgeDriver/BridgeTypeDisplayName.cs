/*
 * Holds a display name taken from the bridgeDisplayName attribute; parse does not set lastUsed.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class BridgeTypeDisplayName
    {
        public String BridgeDisplayName { get; set; }
        public Boolean lastUsed { get; set; }
        public void parse(XmlElement e)
        {
            BridgeDisplayName = e.GetAttribute("bridgeDisplayName");
        }
    }
}
