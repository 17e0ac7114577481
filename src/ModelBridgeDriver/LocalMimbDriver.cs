/*
 * Drives a local bridge installation: each public call builds a request object, serializes it with
 * ToString, sends it through a fresh ModelBridgeInterface made from the home path and token, and
 * parses the reply with Response.parse. Listing and information calls buffer the log and, when the
 * reply is not the expected type, throw a MimbException built from that buffer. Run, test and
 * browse calls stream the log to the caller's ILogger through PartnerLogHandler and report success
 * only when a RunMimbResponse comes back. Option dictionaries become MimbOptions in
 * prepareUserOptions, which fetches bridge information first when none is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelBridgeDriver
{
    public class LocalMimbDriver : MimbDriver
    {
        /// <summary>
        /// Installation folder handed to ModelBridgeInterface.Create on every request, together
        /// with the token below.
        /// </summary>
        private String mimbHome;
        private String oemPartnerToken;
        /// <summary>
        /// Copied into every request; null when the two-argument constructor is used.
        /// </summary>
        private String userIdentity;

        public LocalMimbDriver(String mimbHomePath, String oemPartnerToken)
        {
            this.mimbHome = mimbHomePath;
            this.oemPartnerToken = oemPartnerToken;
            this.userIdentity = null;
            // Both constructors default Language to en, and it is copied into every request.
            this.Language = "en";
        }

        public LocalMimbDriver(String mimbHomePath, String oemPartnerToken, String userIdentity)
        {
            this.mimbHome = mimbHomePath;
            this.oemPartnerToken = oemPartnerToken;
            this.userIdentity = userIdentity;
            this.Language = "en";
        }

        /// <summary>
        /// Returns the list for one direction or throws MimbException; WithSpecification false is
        /// sent as specification="false".
        /// </summary>
        override public GetBridgeListResponse getBridgeList(DirectionType direction)
        {
            GetBridgeListRequest request = new GetBridgeListRequest();
            request.Direction = direction;
            request.Language = Language;
            request.WithSpecification = false;
            request.UserIdentity = userIdentity;

            BufferedLogHandler logHandler = new BufferedLogHandler();
            // The buffered handler collects the log lines streamed during the call, so a failure
            // can report them.
            Response response = executeRequest(request, logHandler);
            if (response is GetBridgeListResponse)
            {
                return (GetBridgeListResponse)response;
            }
            else
            {
                // handleErrorResponse always throws, so the null return is never reached.
                handleErrorResponse(response, logHandler);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as getBridgeList: returns the parsed information or throws MimbException
        /// carrying the buffered log.
        /// </summary>
        override public GetBridgeInformationResponse getBridgeInfo(String bridgeId, DirectionType direction)
        {
            GetBridgeInformationRequest request = new GetBridgeInformationRequest();
            request.BridgeIdentifier = bridgeId;
            request.Direction = direction;
            request.BridgeDisplayName = "";
            request.Language = Language;
            request.UserIdentity = userIdentity;

            BufferedLogHandler logHandler = new BufferedLogHandler();
            Response response = executeRequest(request, logHandler);
            if (response is GetBridgeInformationResponse)
            {
                return (GetBridgeInformationResponse)response;
            }
            else
            {
                handleErrorResponse(response, logHandler);
                return null;
            }
        }

        /// <summary>
        /// Returns false for any reply other than RunMimbResponse, error replies included; no
        /// exception is thrown for a failed run, and its messages reach only the logger.
        /// </summary>
        override public Boolean executeImportExport(string importBridgeId, GetBridgeInformationResponse importBridgeInfo, Dictionary<string, string> importOptions, string exportBridgeId, GetBridgeInformationResponse exportBridgeInfo, Dictionary<string, string> exportOptions, ValidationLevelType validationLevel, ILogger logger, LogLevelType logLevel)
        {
            RunMimbExtendedRequest request = prepareExecuteRequest(importBridgeId, importBridgeInfo, importOptions, exportBridgeId, exportBridgeInfo, exportOptions, validationLevel, logger, logLevel);

            ModelBridgeInterfaceDotNet.ILogHandler logHandler = new PartnerLogHandler(logger);
            if (executeRequest(request, logHandler) is RunMimbResponse)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Options are resolved against the bridge's parameters first, which costs an extra
        /// getBridgeInfo round trip when bridgeInfo is null.
        /// </summary>
        override public Boolean test(string bridgeId, DirectionType direction, GetBridgeInformationResponse bridgeInfo, Dictionary<string, string> options, ILogger logger, LogLevelType logLevel)
        {
            MimbOptions userOptions = prepareUserOptions(bridgeId, direction, bridgeInfo, options);
            TestRequest request = new TestRequest();
            request.BridgeId = bridgeId;
            request.BridgeDisplayName = "";
            request.UserOptions = userOptions;
            request.DisableLog = false;
            request.LogLevel = logLevel;
            request.Direction = direction;
            request.Language = Language;
            request.UserIdentity = userIdentity;

            ModelBridgeInterfaceDotNet.ILogHandler logHandler = new PartnerLogHandler(logger);
            if (executeRequest(request, logHandler) is RunMimbResponse)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like test, but also names the parameter and file to browse; the result is again true
        /// only for a RunMimbResponse.
        /// </summary>
        override public Boolean browse(string bridgeId, DirectionType direction, GetBridgeInformationResponse bridgeInfo, Dictionary<string, string> options, string browseParameterIdentifier, string filePath, ILogger logger, LogLevelType logLevel)
        {
            MimbOptions userOptions = prepareUserOptions(bridgeId, direction, bridgeInfo, options);
            BrowseRequest request = new BrowseRequest();
            request.BridgeId = bridgeId;
            request.BridgeDisplayName = "";
            request.UserOptions = userOptions;
            request.Direction = direction;
            request.BrowseParameterIdentifier = browseParameterIdentifier;
            request.BrowseFile = filePath;
            request.DisableLog = false;
            request.LogLevel = logLevel;
            request.Language = Language;
            request.UserIdentity = userIdentity;
            request.ValidationLevel = ValidationLevelType.BASIC;
            

            ModelBridgeInterfaceDotNet.ILogHandler logHandler = new PartnerLogHandler(logger);
            if (executeRequest(request, logHandler) is RunMimbResponse)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always throws. Both callers pass a buffer, so the exception text is the first ERROR or
        /// FATAL buffered message, replacing any errorCode from an ErrorResponse, and is empty when
        /// there is none; the exception's Log carries the buffered messages. Example: errorCode E1
        /// with buffered messages [WARNING w, ERROR e] throws MimbException("e").
        /// </summary>
        private void handleErrorResponse(Response response, BufferedLogHandler bufferedHandler)
        {
            LogType log = new LogType();

            String errorCode = "";
            if (response is ErrorResponse)
            {
                errorCode = ((ErrorResponse)response).ErrorCode;
            }
            
            if (bufferedHandler != null)
            {
                errorCode = getErrorMessage(bufferedHandler.Messages);
                log.Messages = bufferedHandler.Messages;
            }
            MimbException mimbException = new MimbException(errorCode);
            mimbException.Log = log;
            throw mimbException;
        }

        /// <summary>
        /// Scans in arrival order and returns the first ERROR or FATAL text; a null list, or one
        /// without such a message, gives the empty string.
        /// </summary>
        private static string getErrorMessage(List<LogMessageType> logMessages)
        {
            if (logMessages != null)
            {
                foreach (LogMessageType logMessage in logMessages)
                {
                    if (logMessage.Type == LogLevelType.ERROR || logMessage.Type == LogLevelType.FATAL)
                    {
                        return logMessage.Message;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// One child process round trip per call; a new interface object is created each time,
        /// holding only the home path and token.
        /// </summary>
        private Response executeRequest(Request request, ModelBridgeInterfaceDotNet.ILogHandler logHandler)
        {
            String requestString = request.ToString();
            ModelBridgeInterfaceDotNet.ModelBridgeInterface interf = ModelBridgeInterfaceDotNet.ModelBridgeInterface.Create(this.mimbHome, this.oemPartnerToken);
            String responseString = interf.request(requestString, logHandler);

            return Response.parse(responseString);
        }

        /// <summary>
        /// Builds the two-step run: an import request with options resolved for IMPORT and an
        /// export request with options resolved for EXPORT, wrapped with identity, language,
        /// validation level and log level.
        /// </summary>
        private RunMimbExtendedRequest prepareExecuteRequest(String importBridgeId, GetBridgeInformationResponse importBridgeInfo, Dictionary<string, string> importOptions, String exportBridgeId, GetBridgeInformationResponse exportBridgeInfo, Dictionary<string, string> exportOptions, ValidationLevelType validationLevel, ILogger logger, LogLevelType logLevel)
        {
            MimbOptions importUserOptions = prepareUserOptions(importBridgeId, DirectionType.IMPORT, importBridgeInfo, importOptions);
            BridgeRunRequest importBridgeRequest = new BridgeRunRequest();
            importBridgeRequest.BridgeId = importBridgeId;
            if (importBridgeInfo != null && importBridgeInfo.BridgeDisplayName != null)
            {
                importBridgeRequest.BridgeDisplayName = importBridgeInfo.BridgeDisplayName;
                // Logging is disabled for a step whose display name equals
                // XMI_INTERMEDIATE_STEP_DISPLAY_NAME; without bridge information or a name,
                // logging stays on and BridgeDisplayName is left unset.
                importBridgeRequest.DisableLog = MimbDriver.XMI_INTERMEDIATE_STEP_DISPLAY_NAME.Equals(importBridgeInfo.BridgeDisplayName);
            }
            else
            {
                importBridgeRequest.DisableLog = false;
            }
            importBridgeRequest.UserIdentity = this.userIdentity;
            importBridgeRequest.UserOptions = importUserOptions;
            importBridgeRequest.Language = this.Language;

            MimbOptions exportUserOptions = prepareUserOptions(exportBridgeId, DirectionType.EXPORT, exportBridgeInfo, exportOptions);
            BridgeRunRequest exportBridgeRequest = new BridgeRunRequest();
            exportBridgeRequest.BridgeId = exportBridgeId;
            if (exportBridgeInfo != null && exportBridgeInfo.BridgeDisplayName != null)
            {
                exportBridgeRequest.BridgeDisplayName = exportBridgeInfo.BridgeDisplayName;
                exportBridgeRequest.DisableLog = MimbDriver.XMI_INTERMEDIATE_STEP_DISPLAY_NAME.Equals(exportBridgeInfo.BridgeDisplayName);
            }
            else
            {
                exportBridgeRequest.DisableLog = false;
            }
            exportBridgeRequest.UserIdentity = this.userIdentity;
            exportBridgeRequest.UserOptions = exportUserOptions;
            exportBridgeRequest.Language = this.Language;

            RunMimbExtendedRequest request = new RunMimbExtendedRequest();
            request.ImportRequest = importBridgeRequest;
            request.ExportRequest = exportBridgeRequest;
            // When the driver has no identity, the outer request's UserIdentity is left as
            // constructed.
            if (userIdentity != null)
            {
                request.UserIdentity = userIdentity;
            }
            request.Language = this.Language;
            request.ValidationLevel = validationLevel;
            request.LogLevel = logLevel;
            return request;
        }

        /// <summary>
        /// Builds options in two passes: first, in parameter order, each known parameter that has a
        /// non-null value in the dictionary; then every dictionary key that is not a known
        /// parameter. Example: parameters [A, B] and options {B: 1, C: 2} give [B=1, C=2], with A
        /// left out for lack of a value. bridgeOptionValues must not be null, and every option gets
        /// empty client text.
        /// </summary>
        private MimbOptions prepareUserOptions(String bridgeId, DirectionType direction, GetBridgeInformationResponse bridgeInfo, Dictionary<string, string> bridgeOptionValues)
        {
            MimbOptions userOptions = new MimbOptions();
            if (bridgeInfo == null)
            {
                // getBridgeInfo throws MimbException when the lookup fails, which aborts option
                // preparation.
                bridgeInfo = getBridgeInfo(bridgeId, direction);
            }

            HashSet<String> providedOptionNames = new HashSet<String>();
            if (bridgeInfo != null)
            {
                List<GetBridgeInformationResponseBridgeParameter> parameters = bridgeInfo.Parameters;
                if (parameters != null)
                {
                    foreach (GetBridgeInformationResponseBridgeParameter parameter in parameters)
                    {
                        String optionName = parameter.Identifier;
                        String optionValue = null;
                        bridgeOptionValues.TryGetValue(optionName, out optionValue);
                        // The name is recorded even without a value, so a known parameter mapped
                        // to null is dropped rather than passed on by the second pass.
                        providedOptionNames.Add(optionName);
                        if (optionValue != null)
                        {
                            userOptions.addOption(optionName, optionValue, "");
                        }
                    }
                }
            }

            // Unknown names are passed through unchecked, even with a null value.
            foreach (string optionNameNotProvided in bridgeOptionValues.Keys)
            {
                if (providedOptionNames.Contains(optionNameNotProvided) == false)
                {
                    String optionValue = null;
                    bridgeOptionValues.TryGetValue(optionNameNotProvided, out optionValue);
                    userOptions.addOption(optionNameNotProvided, optionValue, "");
                }
            }
            return userOptions;
        }
    }
}
