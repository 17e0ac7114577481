/*
 * Reads a bridge's specification details from attributes of one element; an absent attribute
 * leaves its string property empty.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public class BridgeSpecificationType
    {
        public String Version { get; set; }
        public String Methodology { get; set; }
        public String ProductName { get; set; }
        public String ProductVersion { get; set; }
        public String ProductCompany { get; set; }
        public String ProductWeb { get; set; }
        public bool IsMultiModel { get; set; }
        public bool IsDriverLiveDownloadEnabled { get; set; }
        public void parse(XmlElement e)
        {
            Version = e.GetAttribute("version");
            Methodology = e.GetAttribute("methodology");
            ProductCompany = e.GetAttribute("productCompany");
            ProductName = e.GetAttribute("productName");
            ProductVersion = e.GetAttribute("productVersion");
            ProductWeb = e.GetAttribute("productWeb");
            // These flags are true only for the exact lowercase text true; TRUE, 1 or a missing
            // attribute all give false.
            IsDriverLiveDownloadEnabled = e.GetAttribute("isDriverLiveDownloadEnabled").Equals("true");
            IsMultiModel = e.GetAttribute("isMultiModel").Equals("true");
        }
    }
}
