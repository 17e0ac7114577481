/*
 * Parses a bridge information reply into the bridge's identity, direction, description,
 * specification and parameter list, delegating each parameter to
 * GetBridgeInformationResponseBridgeParameter.parse.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
    public class GetBridgeInformationResponse : Response
    {

        public String BridgeIdentifier { get; set; }
        public String BridgeDisplayName { get; set; }
        public DirectionType Direction { get; set; }
        public String Description { get; set; }
        public List<GetBridgeInformationResponseBridgeParameter> Parameters { get; set; }
        public BridgeSpecificationType Specification { get; set; }

        override protected void parse(XmlElement e)
        {
            BridgeIdentifier = e.GetAttribute("bridgeIdentifier");
            BridgeDisplayName = e.GetAttribute("bridgeDisplayName");
            String direction = e.GetAttribute("direction");
            // Enum.Parse is case-sensitive and throws ArgumentException when the direction
            // attribute is missing or names no DirectionType member.
            Direction = (DirectionType)Enum.Parse(typeof(DirectionType), direction);
            Description = e.GetAttribute("description");

            // If several Specification elements appear anywhere below, the last one wins; with
            // none, Specification remains null.
            XmlNodeList nodeListSpecification = e.GetElementsByTagName("Specification");
            for (int i = 0; i < nodeListSpecification.Count; i++)
            {
                XmlElement element = (XmlElement)nodeListSpecification[i];
                Specification = new BridgeSpecificationType();
                Specification.parse(element);
            }

            // Parameters is always a new list, empty when there are no BridgeParameter elements;
            // they are collected from every depth in document order.
            Parameters = new List<GetBridgeInformationResponseBridgeParameter>();
            XmlNodeList nodeListParameter = e.GetElementsByTagName("BridgeParameter");
            for (int i = 0; i < nodeListParameter.Count; i++)
            {
                XmlElement element = (XmlElement)nodeListParameter[i];
                GetBridgeInformationResponseBridgeParameter param = new GetBridgeInformationResponseBridgeParameter();
                param.parse(element);
                Parameters.Add(param);
            }
        }
    }
}
