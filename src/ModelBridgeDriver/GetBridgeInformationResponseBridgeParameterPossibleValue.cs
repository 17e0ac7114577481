/*
 * One allowed value of a parameter: the identifier attribute paired with the element's text.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class GetBridgeInformationResponseBridgeParameterPossibleValue
    {
        public String Identifier { get; set; }
        public String Value { get; set; }
        public void parse(XmlElement e)
        {
            Identifier = e.GetAttribute("identifier");
            Value = e.InnerText;
        }
    }
}
