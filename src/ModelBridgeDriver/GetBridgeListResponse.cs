/*
 * Parses a bridge list reply: its direction and one BridgeType per Bridge element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
    public class GetBridgeListResponse : Response
    {
        public DirectionType Direction { get; set; }
        public List<BridgeType> Bridges { get; set; }

        override protected void parse(XmlElement e)
        {
            String direction = e.GetAttribute("direction");
            // Throws ArgumentException when the direction attribute is missing or is not a
            // DirectionType name.
            Direction = (DirectionType)Enum.Parse(typeof(DirectionType), direction);
            Bridges = new List<BridgeType>();

            // Bridges
            XmlNodeList nodeListBridge = e.GetElementsByTagName("Bridge");
            // Bridge elements are taken from any depth in document order; Bridges is empty, not
            // null, when there are none.
            for (int i = 0; i < nodeListBridge.Count; i++)
            {
                XmlElement element = (XmlElement)nodeListBridge.Item(i);
                BridgeType bt = new BridgeType();
                bt.parse(element);
                Bridges.Add(bt);
            }
        }
    }
}
