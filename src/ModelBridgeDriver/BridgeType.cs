/*
 * Adds the display name to the identifier and direction parse; used for each Bridge entry of a
 * bridge list reply.
 */
using System.Xml;

namespace ModelBridgeDriver
{
    public class BridgeType : BridgeIdentifierType
    {

        public BridgeTypeDisplayName DisplayName { get; set; }
        public BridgeSpecificationType Specification { get; set; }
        /// <summary>
        /// Declared with new, so it hides the base parse and runs only when called through a
        /// BridgeType reference.
        /// </summary>
        new public void parse(XmlElement e)
        {
            base.parse(e);
            // Searches all descendants: with several DisplayName elements the last one wins, and
            // with none DisplayName stays null.
            XmlNodeList nodeListDisplayName = e.GetElementsByTagName("DisplayName");
            for (int i = 0; i < nodeListDisplayName.Count; i++)
            {
                XmlElement elem = (XmlElement)nodeListDisplayName.Item(i);
                BridgeTypeDisplayName disp = new BridgeTypeDisplayName();
                disp.parse(elem);
                DisplayName = disp;
            }
        }

    }
}
