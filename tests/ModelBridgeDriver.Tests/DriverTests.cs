/*
 * Checks LocalMimbDriver end to end against the tool home under stubs/mimb, which is located from
 * the solution root. It then calls ModelBridgeInterface.request directly on tool homes that each
 * test builds as shell scripts. xUnit makes a new instance for each test, so each test gets its
 * own temporary folder for inputs, outputs and built homes, and Dispose deletes that folder.
 * RecordingLogger keeps every batch the driver hands its logger, so assertions can look both at
 * the batches and at the flattened messages. Raw replies are parsed with Response.parse and must
 * come back as ErrorResponse objects that carry a code and a log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelBridgeInterfaceDotNet;
using Xunit;

// The transport sets process-wide environment variables, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModelBridgeDriver.Tests
{
    /// <summary>
    /// Records each call of the driver's logger.
    /// </summary>
    class RecordingLogger : ILogger
    {
        /// <summary>
        /// Each entry is one printLogMessages call, so Calls.Count is the number of batches the
        /// driver delivered.
        /// </summary>
        public List<LogType> Calls = new List<LogType>();

        public void printLogMessages(LogType log)
        {
            lock (Calls)
            {
                Calls.Add(log);
            }
        }

        /// <summary>
        /// SelectMany is deferred, so this reflects Calls at the time it is enumerated, in call
        /// order and then message order.
        /// </summary>
        public IEnumerable<LogMessageType> Messages
        {
            get { return Calls.SelectMany(log => log.Messages); }
        }
    }

    /// <summary>
    /// Each job through LocalMimbDriver and the stand-in tool under stubs/mimb, then the
    /// transport's own error replies. The tool's homes are shell scripts, so not for Windows.
    /// </summary>
    [System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
    public class DriverTests : IDisposable
    {
        /// <summary>
        /// Static, so the solution root is searched for once; the folder and driver below are per
        /// instance, and so per test.
        /// </summary>
        private static string root = findRoot();
        private string folder = Directory.CreateTempSubdirectory("mimb-test-").FullName;
        private LocalMimbDriver driver = new LocalMimbDriver(Path.Combine(root, "stubs", "mimb"), "token");

        /// <summary>
        /// Walks up from the test binary's folder until it reaches the one that holds
        /// ModelBridge.slnx. If no ancestor holds it, Parent becomes null at the file-system root
        /// and the next FullName access throws, which fails the static initialisation.
        /// </summary>
        private static string findRoot()
        {
            DirectoryInfo directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "ModelBridge.slnx")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }

        public void Dispose()
        {
            // The recursive delete also removes any home built by request and every file the test
            // wrote.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// File.WriteAllLines writes UTF-8 and ends every line with a newline, so the import side
        /// reads the same lines back.
        /// </summary>
        private string textFile(string name, params string[] lines)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Only File is passed, so every other parameter keeps whatever the bridge supplies.
        /// </summary>
        private static Dictionary<string, string> file(string path)
        {
            return new Dictionary<string, string> { { "File", path } };
        }

        [Fact]
        public void ListsTheBridgesOfOneDirection()
        {
            List<BridgeType> bridges = driver.getBridgeList(DirectionType.IMPORT).Bridges;

            // The predicate overload fails unless exactly one listed bridge has this id; the next
            // check proves that the direction filter keeps the export bridge out.
            BridgeType bridge = Assert.Single(bridges, b => b.BridgeIdentifier == "TEXT_FILE_IMPORT");
            Assert.Equal("Text File (Import)", bridge.DisplayName.BridgeDisplayName);
            Assert.DoesNotContain(bridges, b => b.BridgeIdentifier == "TEXT_FILE_EXPORT");
        }

        [Fact]
        public void ReadsBridgeParametersAndFailsOnAnUnknownBridge()
        {
            List<GetBridgeInformationResponseBridgeParameter> parameters = driver.getBridgeInfo("TEXT_FILE_IMPORT", DirectionType.IMPORT).Parameters;

            GetBridgeInformationResponseBridgeParameter file = parameters.Single(p => p.Identifier == "File");
            Assert.Equal(ParameterType.FILE, file.Type);
            Assert.Equal(OpenModeType.READ, file.OpenMode);
            Assert.True(file.Mandatory);
            // FileExtensions is compared element by element with a one-element array.
            Assert.Equal(new[] { "txt" }, file.FileExtensions);
            GetBridgeInformationResponseBridgeParameter encoding = parameters.Single(p => p.Identifier == "Encoding");
            Assert.Equal(ParameterType.ENUMERATED, encoding.Type);
            Assert.Equal("UTF-8", encoding.DefaultValue.value);
            Assert.Equal(new[] { "UTF-8", "ISO-8859-1" }, encoding.PossibleValues.Select(v => v.Value));

            // The unknown bridge is raised as a MimbException whose message is the tool's error
            // text. Its Log still holds the ERROR entry with that same text.
            MimbException ex = Assert.Throws<MimbException>(() => driver.getBridgeInfo("NO_SUCH_BRIDGE", DirectionType.IMPORT));
            Assert.Equal("Unknown bridge: NO_SUCH_BRIDGE", ex.Message);
            Assert.Contains(ex.Log.Messages, m => m.Type == LogLevelType.ERROR && m.Message == ex.Message);
        }

        [Fact]
        public void ConvertsAnImportIntoAnExportAndReportsAFailedRun()
        {
            string input = textFile("input.txt", "first line", "second line");
            string output = Path.Combine(folder, "output.txt");
            RecordingLogger logger = new RecordingLogger();

            Assert.True(driver.executeImportExport("TEXT_FILE_IMPORT", null, file(input), "TEXT_FILE_EXPORT", null, file(output),
                ValidationLevelType.BASIC, logger, LogLevelType.INFO));
            Assert.Equal(new[] { "first line", "second line" }, File.ReadAllLines(output));
            Assert.NotEmpty(logger.Calls);
            // Every logger call must carry exactly one message, so a driver that delivered the
            // whole log as one batch would fail here.
            Assert.All(logger.Calls, log => Assert.Single(log.Messages));
            Assert.Contains(logger.Messages, m => m.Type == LogLevelType.INFO);

            // A missing input yields false, not an exception, and the ERROR message names the
            // missing path.
            string missing = Path.Combine(folder, "missing.txt");
            RecordingLogger failed = new RecordingLogger();
            Assert.False(driver.executeImportExport("TEXT_FILE_IMPORT", null, file(missing), "TEXT_FILE_EXPORT", null, file(output),
                ValidationLevelType.BASIC, failed, LogLevelType.INFO));
            Assert.Contains(failed.Messages, m => m.Type == LogLevelType.ERROR && m.Message == "File not found: " + missing);
        }

        [Fact]
        public void TestsTheSettingsOfABridge()
        {
            string input = textFile("input.txt", "line");
            RecordingLogger logger = new RecordingLogger();

            Assert.True(driver.test("TEXT_FILE_IMPORT", DirectionType.IMPORT, null, file(input), logger, LogLevelType.INFO));
            // An empty option map leaves the mandatory File unset, so the call gives false. The
            // logger is shared, so Contains sees the messages of both calls.
            Assert.False(driver.test("TEXT_FILE_IMPORT", DirectionType.IMPORT, null, new Dictionary<string, string>(), logger, LogLevelType.INFO));
            Assert.Contains(logger.Messages, m => m.Type == LogLevelType.ERROR && m.Message == "Missing value for mandatory parameter File");
        }

        [Fact]
        public void BrowsesAFileParameter()
        {
            // b.txt is written before a.txt, so the expected order a, b comes from sorting, not
            // from creation order.
            textFile("b.txt", "b");
            textFile("a.txt", "a");
            textFile("c.csv", "c");
            string browseFile = Path.Combine(folder, "browse.out");
            RecordingLogger logger = new RecordingLogger();

            // File names the folder itself. c.csv and browse.out don't end in .txt, so neither may
            // appear in the listing.
            Assert.True(driver.browse("TEXT_FILE_IMPORT", DirectionType.IMPORT, null, file(folder), "File", browseFile, logger, LogLevelType.INFO));
            Assert.Equal(new[] { "a.txt", "b.txt" }, File.ReadAllLines(browseFile));
            // A parameter id the bridge doesn't have makes browse return false.
            Assert.False(driver.browse("TEXT_FILE_IMPORT", DirectionType.IMPORT, null, file(folder), "NoSuchParameter", browseFile, logger, LogLevelType.INFO));
        }

        /// <summary>
        /// Makes a home whose bin/MIMB.sh reads the request and then runs the given script, and
        /// sends it a request with the caller id "ab".
        /// </summary>
        private string request(string script)
        {
            // Every call in one test writes the same home/bin/MIMB.sh, so a later script replaces
            // the earlier one.
            string home = Path.Combine(folder, "home");
            string executable = Path.Combine(home, "bin", "MIMB.sh");
            Directory.CreateDirectory(Path.GetDirectoryName(executable));
            // The script drains standard input before running the given command, so only that
            // command's output and exit code reach the caller.
            File.WriteAllText(executable, "#!/bin/sh\ncat > /dev/null\n" + script + "\n");
            // Without the execute bit the home's script could not be started; the mode grants
            // read, write and execute to the owner only.
            File.SetUnixFileMode(executable, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return ModelBridgeInterface.Create(home, "ab").request("<GetBridgeListRequest/>", null);
        }

        private static ErrorResponse errorResponse(string reply)
        {
            // Assert.IsType demands the exact type, so a subclass of ErrorResponse would fail.
            return Assert.IsType<ErrorResponse>(Response.parse(reply));
        }

        [Fact]
        public void RequestGivesErrorRepliesForAFailedStartExitOrEmptyReply()
        {
            // no-home is never created, so starting the tool fails. The transport answers with
            // ERROR_EXE and two FATAL messages, and the driver turns the same failure into a
            // MimbException.
            string noHome = Path.Combine(folder, "no-home");
            ErrorResponse failedStart = errorResponse(ModelBridgeInterface.Create(noHome, "t").request("<GetBridgeListRequest/>", null));
            Assert.Equal("ERROR_EXE", failedStart.ErrorCode);
            Assert.Equal(2, failedStart.Log.Messages.Count);
            Assert.All(failedStart.Log.Messages, m => Assert.Equal(LogLevelType.FATAL, m.Type));
            Assert.Throws<MimbException>(() => new LocalMimbDriver(noHome, "t").getBridgeList(DirectionType.IMPORT));

            // The exit code appears in parentheses in the first message. "echo; echo" prints only
            // two newlines, and that output counts as an empty reply with a single message.
            Assert.Contains("MIMB did not complete successfully (13)", errorResponse(request("exit 13")).Log.Messages[0].Message);
            Assert.Equal("MIMB response is empty.", Assert.Single(errorResponse(request("echo; echo")).Log.Messages).Message);
        }

        [Fact]
        public void RequestHandsTheToolTheEncodedCallerId()
        {
            // "ab" padded to "        ab": the seven pairs of spaces cancel and leave the mask's
            // first seven chars "<OEM_TO", then ' '^'a'^'K' = 0A, 'a'^'b'^'E' = 46, 'b'^'N' = 2C.
            Assert.Equal("<Id>3C4F454D5F544F0A462C</Id>", request("echo \"<Id>$MITI_OEM_CALLER_ID</Id>\"").Trim());
        }

        [Fact]
        public void RequestWithoutAHandlerGetsTheLogInTheReplyAfterACallWithOne()
        {
            // The driver call runs first, and the raw reply below must still carry the tool's log
            // text inline. The transport sets process-wide environment variables, so this checks
            // that a call made with a handler leaves nothing behind that moves a later call's log
            // out of the reply.
            driver.getBridgeList(DirectionType.IMPORT);

            string reply = ModelBridgeInterface.Create(Path.Combine(root, "stubs", "mimb"), "t").request("<GetBridgeListRequest direction=\"IMPORT\"/>", null);
            Assert.Contains("Listing the IMPORT bridges", reply);
        }
    }
}
