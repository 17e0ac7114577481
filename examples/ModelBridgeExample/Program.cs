/*
 * Lists the model bridge tool's import bridges, shows one import bridge's parameters, then runs a
 * single conversion through the ModelBridgeDriver library. It needs five arguments and takes an
 * optional sixth, the token. A LocalMimbDriver is built on the tool home and the token, and all
 * three calls go through it. Only the conversion is handed a ConsoleLogger, which echoes the run's
 * log line by line. The exit code is 0 only when executeImportExport reports success; a usage
 * error, a failed run or a MimbException from any of the three calls gives 1, and other exceptions
 * are not caught.
 */
using System;
using System.Collections.Generic;
using ModelBridgeDriver;

namespace ModelBridgeExample
{
    /// <summary>
    /// Prints each message of the tool's log as "LEVEL text".
    /// </summary>
    class ConsoleLogger : ILogger
    {
        /// <summary>
        /// Only executeImportExport below receives this logger; getBridgeList and getBridgeInfo
        /// take none, so their messages never come here.
        /// </summary>
        public void printLogMessages(LogType log)
        {
            foreach (LogMessageType message in log.Messages)
            {
                Console.WriteLine(message.Type + " " + message.Message);
            }
        }
    }

    /// <summary>
    /// Lists the import bridges, shows the import bridge's parameters and converts inputFile into
    /// outputFile through the import and export bridges.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The usage text is printed and 1 returned before any driver is made; arguments past
            // the sixth are ignored.
            if (args.Length < 5)
            {
                Console.WriteLine("usage: ModelBridgeExample <mimbHome> <importBridgeId> <inputFile> <exportBridgeId> <outputFile> [token]");
                return 1;
            }
            // Without a sixth argument the token is passed as an empty string, not null.
            String token = (args.Length > 5) ? args[5] : "";
            MimbDriver driver = new LocalMimbDriver(args[0], token);
            try
            {
                Console.WriteLine("Import bridges:");
                foreach (BridgeType bridge in driver.getBridgeList(DirectionType.IMPORT).Bridges)
                {
                    // When DisplayName is null the null-conditional gives null, and concatenation
                    // turns that into empty text, so the line reads "ID ()".
                    Console.WriteLine("  " + bridge.BridgeIdentifier + " (" + bridge.DisplayName?.BridgeDisplayName + ")");
                }

                Console.WriteLine("Parameters of " + args[1] + ":");
                // The import id is looked up in the IMPORT direction; an unknown id surfaces as a
                // MimbException and is caught below.
                foreach (GetBridgeInformationResponseBridgeParameter parameter in driver.getBridgeInfo(args[1], DirectionType.IMPORT).Parameters)
                {
                    Console.WriteLine("  " + parameter.Identifier + " " + parameter.Type + (parameter.Mandatory ? " mandatory" : ""));
                }

                Console.WriteLine("Running " + args[1] + " -> " + args[3] + ":");
                // Each side gets only a parameter named File, so both bridges must accept one.
                Dictionary<string, string> importOptions = new Dictionary<string, string> { { "File", args[2] } };
                Dictionary<string, string> exportOptions = new Dictionary<string, string> { { "File", args[4] } };
                // A failed run comes back as false rather than an exception, and its error
                // messages go to the ConsoleLogger.
                bool succeeded = driver.executeImportExport(args[1], null, importOptions, args[3], null, exportOptions,
                    ValidationLevelType.BASIC, new ConsoleLogger(), LogLevelType.INFO);
                Console.WriteLine(succeeded ? "The run succeeded." : "The run failed.");
                return succeeded ? 0 : 1;
            }
            catch (MimbException ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return 1;
            }
        }
    }
}
