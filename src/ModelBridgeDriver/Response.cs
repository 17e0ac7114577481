/*
 * Turns a response XML string into the matching response object by checking the root element's
 * local name, then lets that object read its own fields through the abstract parse. Four root
 * names are recognised, with MimbErrorResponse mapping to ErrorResponse; any other root yields
 * null, and malformed XML makes LoadXml throw XmlException.
 */
namespace ModelBridgeDriver
{
    using System;
    using System.Xml;

    public abstract class Response
    {
        public static Response parse(string xmlResponse)
        {
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(xmlResponse);
            XmlElement root = doc.DocumentElement;

            if (root.LocalName.Equals("GetBridgeListResponse"))
            {
                GetBridgeListResponse response = new GetBridgeListResponse();
                response.parse(root);
                return response;
            }
            else if (root.LocalName.Equals("GetBridgeInformationResponse"))
            {
                GetBridgeInformationResponse response = new GetBridgeInformationResponse();
                response.parse(root);
                return response;
            }
            else if (root.LocalName.Equals("RunMimbResponse"))
            {
                RunMimbResponse response = new RunMimbResponse();
                response.parse(root);
                return response;
            }
            else if (root.LocalName.Equals("MimbErrorResponse"))
            {
                ErrorResponse response = new ErrorResponse();
                response.parse(root);
                return response;
            }

            return null;
        }

        /// <summary>
        /// Each subclass reads its fields from the root element it is handed.
        /// </summary>
        protected abstract void parse(XmlElement e);
    }
}
