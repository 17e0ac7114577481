/*
 * Serializes one bridge run onto a given request element: the base attributes first, then
 * identifier, display name and log flag, then one BridgeParameter child per user option.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class BridgeRunRequest : Request
    {
        public String BridgeId { get; set; }
        public String BridgeDisplayName { get; set; }
        public Boolean DisableLog { get; set; }
        public MimbOptions UserOptions { get; set; }
        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            element.SetAttribute("bridgeIdentifier", BridgeId);
            element.SetAttribute("bridgeDisplayName", BridgeDisplayName);
            element.SetAttribute("disableLog", (DisableLog == true)? "true":"false");
            // With no options object the element gets no BridgeParameter children.
            if (UserOptions != null)
            {
                foreach (MimbOption option in UserOptions)
                {
                    XmlElement userOption = doc.CreateElement("BridgeParameter");
                    element.AppendChild(userOption);
                    userOption.SetAttribute("bridgeParameterIdentifier", option.Name);
                    userOption.SetAttribute("clientSpecifiedText", option.ClientSpecifiedText);
                    // The value goes in as element text, so characters such as < or & are escaped
                    // by InnerText and do not break the document.
                    userOption.InnerText = option.Value;
                }
            }
        }
    }
}
