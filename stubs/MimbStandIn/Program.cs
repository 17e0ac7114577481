// Stand-in for the model bridge tool, an outside conversion engine that can't be had here. It
// answers the requests that ModelBridgeDriver sends, with two bridges of its own that read and
// write text files, so that every driver call runs on this machine. The caller id that the tool
// gets in MITI_OEM_CALLER_ID is the real tool's concern: this program never reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace MimbStandIn
{
    /// <summary>
    /// One parameter of a bridge, as a BridgeParameter element of GetBridgeInformationResponse
    /// describes it.
    /// </summary>
    class Parameter
    {
        public String Identifier;
        public String Description;
        public String Type;
        public Boolean Mandatory;
        public String OpenMode;
        public String FileExtension;
        public String DefaultValue;
        public String[] PossibleValues = new String[0];
    }

    class Bridge
    {
        public String Identifier;
        public String DisplayName;
        public String Direction;
        public String Description;
        public Parameter[] Parameters;
    }

    /// <summary>
    /// A failure that ends the request with a MimbErrorResponse of the given code.
    /// </summary>
    class MimbError : Exception
    {
        public String ErrorCode;

        public MimbError(String errorCode, String message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    class Program
    {
        private static String NS_COMMON = "http://modelbridge.example/integration/common/5";
        private static String NS_MIMB = "http://modelbridge.example/MIMB/Integration/5";
        // LogLevelType's names in its order: a request's numeric logLevel keeps the messages up to it.
        private static String[] LOG_LEVELS = { "NONE", "FATAL", "ERROR", "WARNING", "STATUS", "INFO", "DEBUG" };

        private static Bridge[] bridges =
        {
            new Bridge
            {
                Identifier = "TEXT_FILE_IMPORT", DisplayName = "Text File (Import)", Direction = "IMPORT",
                Description = "Reads the lines of a text file as the model.",
                Parameters = new[]
                {
                    new Parameter { Identifier = "File", Description = "The text file to read.", Type = "FILE", Mandatory = true, OpenMode = "READ", FileExtension = "txt" },
                    new Parameter { Identifier = "Encoding", Description = "The encoding of the file.", Type = "ENUMERATED", DefaultValue = "UTF-8", PossibleValues = new[] { "UTF-8", "ISO-8859-1" } },
                },
            },
            new Bridge
            {
                Identifier = "TEXT_FILE_EXPORT", DisplayName = "Text File (Export)", Direction = "EXPORT",
                Description = "Writes the lines of the model to a text file in UTF-8.",
                Parameters = new[]
                {
                    new Parameter { Identifier = "File", Description = "The text file to write.", Type = "FILE", Mandatory = true, OpenMode = "WRITE", FileExtension = "txt" },
                },
            },
        };

        private static XmlDocument reply = new XmlDocument();
        private static List<XmlElement> logMessages = new List<XmlElement>();
        private static Boolean logInResponse = !"false".Equals(Environment.GetEnvironmentVariable("MIMB_LOG_IN_RESPONSE"));
        private static int logLevel = LOG_LEVELS.Length - 1;

        /// <summary>
        /// Reads the request from standard input and writes the reply to standard output. A failure
        /// gives a MimbErrorResponse and exit code 1.
        /// </summary>
        static int Main(string[] args)
        {
            XmlElement root;
            int exitCode = 0;
            try
            {
                XmlDocument request = new XmlDocument();
                request.XmlResolver = null;
                request.LoadXml(new StreamReader(Console.OpenStandardInput(), Encoding.UTF8).ReadToEnd());
                root = handle(request.DocumentElement);
            }
            catch (Exception ex)
            {
                log("ERROR", ex.Message);
                root = createElement("MimbErrorResponse");
                root.SetAttribute("errorCode", (ex is MimbError) ? ((MimbError)ex).ErrorCode : "ERROR_BRIDGE");
                exitCode = 1;
            }

            root.SetAttribute("xmlns:common", NS_COMMON);
            XmlElement logElement = add(root, "Log");
            foreach (XmlElement message in logMessages)
            {
                logElement.AppendChild(message);
            }
            reply.AppendChild(root);

            byte[] bytes = new UTF8Encoding(false).GetBytes(reply.OuterXml);
            using (Stream output = Console.OpenStandardOutput())
            {
                output.Write(bytes, 0, bytes.Length);
            }
            return exitCode;
        }

        /// <summary>
        /// The root element's name selects the operation.
        /// </summary>
        private static XmlElement handle(XmlElement request)
        {
            String level = request.GetAttribute("logLevel");
            if (level.Length > 0)
            {
                logLevel = int.Parse(level);
            }

            switch (request.LocalName)
            {
                case "GetBridgeListRequest":
                    return getBridgeList(request);
                case "GetBridgeInformationRequest":
                    return getBridgeInformation(request);
                case "RunMimbExtendedRequest":
                    return run(request);
                case "TestMimbRequest":
                    return test(request);
                case "BrowseRequest":
                    return browse(request);
            }
            throw new MimbError("ERROR_REQUEST", "Unknown request: " + request.LocalName);
        }

        private static XmlElement getBridgeList(XmlElement request)
        {
            String direction = request.GetAttribute("direction");
            log("INFO", "Listing the " + direction + " bridges");
            XmlElement response = createElement("GetBridgeListResponse");
            response.SetAttribute("direction", direction);
            foreach (Bridge bridge in bridges.Where(b => b.Direction == direction))
            {
                XmlElement bridgeElement = add(response, "Bridge");
                bridgeElement.SetAttribute("bridgeIdentifier", bridge.Identifier);
                bridgeElement.SetAttribute("direction", bridge.Direction);
                add(bridgeElement, "DisplayName").SetAttribute("bridgeDisplayName", bridge.DisplayName);
                log("INFO", "Found bridge " + bridge.Identifier);
            }
            return response;
        }

        private static XmlElement getBridgeInformation(XmlElement request)
        {
            Bridge bridge = findBridge(request, request.GetAttribute("direction"));
            log("INFO", "Describing bridge " + bridge.Identifier);
            XmlElement response = createElement("GetBridgeInformationResponse");
            response.SetAttribute("bridgeIdentifier", bridge.Identifier);
            response.SetAttribute("bridgeDisplayName", bridge.DisplayName);
            response.SetAttribute("direction", bridge.Direction);
            response.SetAttribute("description", bridge.Description);
            XmlElement specification = add(response, "Specification");
            specification.SetAttribute("productName", bridge.DisplayName);
            specification.SetAttribute("version", "1.0");

            foreach (Parameter parameter in bridge.Parameters)
            {
                XmlElement parameterElement = add(response, "BridgeParameter");
                parameterElement.SetAttribute("bridgeParameterIdentifier", parameter.Identifier);
                parameterElement.SetAttribute("displayName", parameter.Identifier);
                parameterElement.SetAttribute("description", parameter.Description);
                parameterElement.SetAttribute("type", parameter.Type);
                parameterElement.SetAttribute("mandatory", parameter.Mandatory ? "true" : "false");
                parameterElement.SetAttribute("transferable", "false");
                if (parameter.OpenMode != null)
                {
                    parameterElement.SetAttribute("openMode", parameter.OpenMode);
                }
                if (parameter.FileExtension != null)
                {
                    add(parameterElement, "FileExtension").InnerText = parameter.FileExtension;
                }
                if (parameter.DefaultValue != null)
                {
                    add(parameterElement, "DefaultValue").InnerText = parameter.DefaultValue;
                }
                foreach (String value in parameter.PossibleValues)
                {
                    XmlElement valueElement = add(parameterElement, "PossibleValue");
                    valueElement.SetAttribute("identifier", value);
                    valueElement.InnerText = value;
                }
            }
            return response;
        }

        /// <summary>
        /// Imports the lines of the Import step's File, then exports them to the Export step's File.
        /// </summary>
        private static XmlElement run(XmlElement request)
        {
            XmlElement importStep = step(request, "Import");
            XmlElement exportStep = step(request, "Export");
            Bridge importBridge = findBridge(importStep, "IMPORT");
            Bridge exportBridge = findBridge(exportStep, "EXPORT");
            Dictionary<String, String> importValues = settings(importBridge, importStep);
            Dictionary<String, String> exportValues = settings(exportBridge, exportStep);

            log("INFO", "Importing " + importValues["File"] + " with bridge " + importBridge.Identifier);
            mustExist(importValues["File"]);
            String[] lines = File.ReadAllLines(importValues["File"], Encoding.GetEncoding(importValues["Encoding"]));
            log("INFO", "Imported " + lines.Length + " line(s)");

            log("INFO", "Exporting to " + exportValues["File"] + " with bridge " + exportBridge.Identifier);
            File.WriteAllLines(exportValues["File"], lines, new UTF8Encoding(false));
            log("INFO", "Exported " + lines.Length + " line(s)");
            return createElement("RunMimbResponse");
        }

        /// <summary>
        /// The settings hold when every mandatory parameter has a value and an import bridge's
        /// File exists.
        /// </summary>
        private static XmlElement test(XmlElement request)
        {
            Bridge bridge = findBridge(request, request.GetAttribute("direction"));
            log("INFO", "Testing the settings of bridge " + bridge.Identifier);
            Dictionary<String, String> values = settings(bridge, request);
            if (bridge.Direction == "IMPORT")
            {
                mustExist(values["File"]);
            }
            log("INFO", "The settings of bridge " + bridge.Identifier + " hold");
            return createElement("RunMimbResponse");
        }

        /// <summary>
        /// Writes the names of the .txt files in the folder that a FILE parameter's value names, or
        /// that holds the file it names, one a line, to the request's file.
        /// </summary>
        private static XmlElement browse(XmlElement request)
        {
            Bridge bridge = findBridge(request, request.GetAttribute("direction"));
            String identifier = request.GetAttribute("browseParameterIdentifier");
            Parameter parameter = bridge.Parameters.FirstOrDefault(p => p.Identifier == identifier);
            if (parameter == null || parameter.Type != "FILE")
            {
                throw new MimbError("ERROR_BRIDGE", "Parameter " + identifier + " of bridge " + bridge.Identifier + " cannot be browsed");
            }
            String path = Path.GetFullPath(settings(bridge, request)[identifier]);
            String folder = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
            if (!Directory.Exists(folder))
            {
                throw new MimbError("ERROR_BRIDGE", "Folder not found: " + folder);
            }

            log("INFO", "Browsing " + folder + " for parameter " + identifier);
            String[] names = Directory.GetFiles(folder, "*.txt").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            File.WriteAllLines(request.GetAttribute("file"), names);
            log("INFO", "Found " + names.Length + " text file(s)");
            return createElement("RunMimbResponse");
        }

        /// <summary>
        /// The bridge that the element's bridgeIdentifier names, which must be of the given direction.
        /// </summary>
        private static Bridge findBridge(XmlElement element, String direction)
        {
            String identifier = element.GetAttribute("bridgeIdentifier");
            Bridge bridge = bridges.FirstOrDefault(b => b.Identifier == identifier);
            if (bridge == null)
            {
                throw new MimbError("ERROR_BRIDGE", "Unknown bridge: " + identifier);
            }
            if (bridge.Direction != direction)
            {
                throw new MimbError("ERROR_BRIDGE", "Bridge " + identifier + " is not an " + direction + " bridge");
            }
            return bridge;
        }

        /// <summary>
        /// The parameters' defaults, overridden by the element's BridgeParameter children. Every
        /// mandatory parameter must have a value.
        /// </summary>
        private static Dictionary<String, String> settings(Bridge bridge, XmlElement element)
        {
            Dictionary<String, String> values = new Dictionary<String, String>();
            foreach (Parameter parameter in bridge.Parameters.Where(p => p.DefaultValue != null))
            {
                values[parameter.Identifier] = parameter.DefaultValue;
            }
            foreach (XmlElement option in element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "BridgeParameter"))
            {
                values[option.GetAttribute("bridgeParameterIdentifier")] = option.InnerText;
            }
            foreach (Parameter parameter in bridge.Parameters.Where(p => p.Mandatory))
            {
                if (!values.ContainsKey(parameter.Identifier) || values[parameter.Identifier].Length == 0)
                {
                    throw new MimbError("ERROR_BRIDGE", "Missing value for mandatory parameter " + parameter.Identifier);
                }
            }
            return values;
        }

        private static XmlElement step(XmlElement request, String name)
        {
            XmlElement element = request[name];
            if (element == null)
            {
                throw new MimbError("ERROR_REQUEST", "Missing " + name + " step");
            }
            return element;
        }

        private static void mustExist(String path)
        {
            if (!File.Exists(path))
            {
                throw new MimbError("ERROR_BRIDGE", "File not found: " + path);
            }
        }

        /// <summary>
        /// A message of a level above the request's logLevel is dropped. With MIMB_LOG_IN_RESPONSE
        /// set to false each message is one line of standard error, else it goes into the reply's
        /// Log.
        /// </summary>
        private static void log(String type, String text)
        {
            if (Array.IndexOf(LOG_LEVELS, type) > logLevel)
            {
                return;
            }
            XmlElement message = reply.CreateElement("common", "Message", NS_COMMON);
            message.SetAttribute("type", type);
            message.InnerText = text;
            if (logInResponse)
            {
                logMessages.Add(message);
            }
            else
            {
                Console.Error.WriteLine(message.OuterXml);
            }
        }

        private static XmlElement createElement(String name)
        {
            return reply.CreateElement(name, NS_MIMB);
        }

        private static XmlElement add(XmlElement parent, String name)
        {
            XmlElement element = createElement(name);
            parent.AppendChild(element);
            return element;
        }
    }
}
