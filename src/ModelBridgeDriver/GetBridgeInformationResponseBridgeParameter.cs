/*
 * Parses one bridge parameter's description from a single element: identity and flags from
 * attributes, type and open mode as enums, then accepted file extensions, default value and
 * possible values from descendant elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
    public class GetBridgeInformationResponseBridgeParameter
    {
        public List<GetBridgeInformationResponseBridgeParameterPossibleValue> PossibleValues { get; set; }
        public List<String> FileExtensions { get; set; }
        public BridgeParameterValue DefaultValue { get; set; }
        public String Identifier { get; set; }
        public String DisplayName { get; set; }
        public ParameterType Type { get; set; }
        public Boolean Mandatory { get; set; }
        public String Description { get; set; }
        public Boolean Transferable { get; set; }
        public OpenModeType OpenMode { get; set; }
        public void parse(XmlElement e)
        {
            Identifier = e.GetAttribute("bridgeParameterIdentifier");
            DisplayName = e.GetAttribute("displayName");
            Description = e.GetAttribute("description");
            // Both flags are true only for the exact text true.
            Mandatory = e.GetAttribute("mandatory").Equals("true");
            Transferable = e.GetAttribute("transferable").Equals("true");            
            Type = ParameterType.STRING;
            String type = e.GetAttribute("type");
            // Throws ArgumentException when type is missing or is not a ParameterType name, so
            // every parameter element must declare a valid type.
            Type = (ParameterType)Enum.Parse(typeof(ParameterType), type);
            OpenMode = OpenModeType.DEFAULT;
            // openMode is read only for FILE and DIRECTORY, where it must be a valid OpenModeType
            // name; every other type keeps DEFAULT.
            if (Type == ParameterType.FILE || Type == ParameterType.DIRECTORY)
            {
                String openMode = e.GetAttribute("openMode");
                OpenMode = (OpenModeType)Enum.Parse(typeof(OpenModeType), openMode);
            }

            
            // Extensions come from the text of FileExtension elements at any depth below the
            // parameter, in document order.
            FileExtensions = new List<String>();
            XmlNodeList nodeListExtensions = e.GetElementsByTagName("FileExtension");
            for (int i = 0; i < nodeListExtensions.Count; i++)
            {
                XmlElement eExtension = (XmlElement)nodeListExtensions[i];
                FileExtensions.Add(eExtension.InnerText);
            }
            
            // DefaultValue is never null: without a DefaultValue element its value is the empty
            // string, and with several the last one's text wins.
            DefaultValue = new BridgeParameterValue();
            DefaultValue.value = "";
            XmlNodeList nodeListDefault = e.GetElementsByTagName("DefaultValue");
            for (int i = 0; i < nodeListDefault.Count; i++)
            {
                XmlElement eDefault = (XmlElement)nodeListDefault[i];
                DefaultValue.value = eDefault.InnerText;
            }
            
            // Each PossibleValue element adds one entry, so duplicates are kept.
            PossibleValues = new List<GetBridgeInformationResponseBridgeParameterPossibleValue>();
            XmlNodeList nodeListPossibleValue = e.GetElementsByTagName("PossibleValue");
            for (int i = 0; i < nodeListPossibleValue.Count; i++)
            {
                XmlElement eValue = (XmlElement)nodeListPossibleValue[i];
                GetBridgeInformationResponseBridgeParameterPossibleValue v = new GetBridgeInformationResponseBridgeParameterPossibleValue();
                v.parse(eValue);
                PossibleValues.Add(v);
            }
        }
    }
}
