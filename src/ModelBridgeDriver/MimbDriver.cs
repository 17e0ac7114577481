/*
 * Declares the operations a bridge driver must provide: listing bridges for a direction, fetching
 * one bridge's information, running an import paired with an export, testing a bridge, and
 * browsing a parameter. The run, test and browse methods take bridge information fetched earlier
 * through getBridgeInfo, an option map, a logger and a log level, and report their outcome as a
 * bool.
 */
namespace ModelBridgeDriver
{
    using ModelBridgeInterfaceDotNet;
    using System;
    using System.Collections.Generic;

    public abstract class MimbDriver
    {
        public static string XMI_INTERMEDIATE_STEP_DISPLAY_NAME = "MIMB Intermediate Step";

        public abstract GetBridgeListResponse getBridgeList(DirectionType direction);

        public abstract GetBridgeInformationResponse getBridgeInfo(string bridgeId, DirectionType direction);

        public abstract bool executeImportExport(
            string importBridgeId, GetBridgeInformationResponse importBridgeInfo, Dictionary<string, string> importOptions, 
            string exportBridgeId, GetBridgeInformationResponse exportBridgeInfo, Dictionary<string, string> exportOptions, 
            ValidationLevelType validationLevel, ILogger logger, LogLevelType logLevel);

        public abstract bool test(
            string bridgeId, DirectionType direction, GetBridgeInformationResponse bridgeInfo,
            Dictionary<string, string> options, ILogger logger, LogLevelType logLevel);

        public abstract bool browse(
            string bridgeId, DirectionType direction, GetBridgeInformationResponse bridgeInfo,
            Dictionary<string, string> options, string browseParameterIdentifier, string filePath,
            ILogger logger, LogLevelType logLevel);

        /// <summary>
        /// Language code kept for subclasses; the base class itself never reads it.
        /// </summary>
        public String Language
        {
            get;
            set;
        }
    }
}
