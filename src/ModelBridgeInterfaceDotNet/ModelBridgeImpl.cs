/*
 * Runs the bridge script as a child process for each request: the request XML goes in on standard
 * input, each non-empty standard output line becomes part of the reply, and each non-empty
 * standard error line goes to the log handler. Settings reach the child through environment
 * variables set on the current process before it starts, which the child inherits. Start failures,
 * exit codes outside an accepted range and empty output are turned into MimbErrorResponse
 * documents, so callers always get XML back.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime;

namespace ModelBridgeInterfaceDotNet
{
    class ModelBridgeImpl : ModelBridgeInterface
    {

        /// <summary>
        /// Root folder whose bin subfolder holds the script.
        /// </summary>
        private string mimbHome;
        private string oemLicenseToken;
        /// <summary>
        /// Namespaces written into the error documents built below.
        /// </summary>
        private static string NS_COMMON = "http://modelbridge.example/integration/common/5";
        private static string NS_MIMB = "http://modelbridge.example/MIMB/Integration/5";
        /// <summary>
        /// Name of the environment variable that carries the encoded token to the child.
        /// </summary>
        private static string MITI_OEM_CALLER_ID = "MITI_OEM_CALLER_ID";
        
        public ModelBridgeImpl(string mimbHome, string oemLicenseToken)
        {
            this.mimbHome = mimbHome;
            this.oemLicenseToken = oemLicenseToken;
        }

        private static Boolean isWindowsPlatform()
        {
            return System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows);
        }

        override
        public String request(String request, ILogHandler logHandler)
        {
            // Filled from the output callback and read only after WaitForExit, when all output has
            // been delivered.
            System.Text.StringBuilder replyBuilder = new System.Text.StringBuilder();
            string response = "";

            String executableName = "MIMB.sh";
            if (isWindowsPlatform() == true)
            {
                executableName = "MIMB.bat";
            }

            // On Windows the script is MIMB.bat, elsewhere MIMB.sh; for example, home /opt/m on
            // Linux runs /opt/m/bin/MIMB.sh.
            String executable = Path.Combine(mimbHome, "bin", executableName);
            
            // The encoded token is placed in the environment before the process starts and cleared
            // again after it exits.
            setMIRCallerId(oemLicenseToken);

            // With a handler present, log messages are expected on standard error rather than
            // inside the response, so they can be forwarded as they arrive. Without one they go
            // back into the response, whatever an earlier call set.
            if (logHandler != null)
            {
                System.Environment.SetEnvironmentVariable("MIMB_LOG_IN_RESPONSE", "false");
            }
            else
            {
                System.Environment.SetEnvironmentVariable("MIMB_LOG_IN_RESPONSE", "true");
            }

            System.Diagnostics.Process process = null;
            try
            {
                process = new System.Diagnostics.Process();
                process.StartInfo.FileName = executable;
                // Tells the script to read the request from standard input and write the reply to
                // standard output, matching the redirections below.
                process.StartInfo.Arguments = "-r STDIN -y STDOUT";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                // Both streams are decoded as UTF-8, the same encoding used to write the request.
                process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                process.StartInfo.StandardErrorEncoding = Encoding.UTF8;
                process.StartInfo.CreateNoWindow = true;
                DataReceivedEventHandler outputHandler = new DataReceivedEventHandler(
                    delegate (object sender, DataReceivedEventArgs e) {
                    string text = e.Data;
                    if (!String.IsNullOrEmpty(text))
                    {
                        replyBuilder.AppendLine(text);
                    }
                });
                // Standard error is read even without a handler, so the child can keep writing;
                // each line is treated as one XML log message.
                DataReceivedEventHandler errorHandler = new DataReceivedEventHandler(
                    delegate (object sender, DataReceivedEventArgs e) {
                    string text = e.Data;
                    if (!String.IsNullOrEmpty(text) && logHandler != null)
                    {
                        logHandler.printLogMessage(text, true);
                    }
                });
                process.OutputDataReceived += outputHandler;
                process.ErrorDataReceived += errorHandler;
                
                process.Start();
                
                // Asynchronous reads can only begin after Start, and both must start before the
                // wait so that the callbacks receive the output.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                
            }
            catch (Exception ex)
            {
                // A start failure, such as a missing script, returns an ERROR_EXE document, and
                // the handler gets no log lines.
                response = createErrorResponse(ex.ToString());
                process?.Dispose();
                return response;
            }

            // The request is written as raw UTF-8 bytes to the base stream; closing the input
            // gives the script end of input so it can finish.
            byte[] buf = Encoding.UTF8.GetBytes(request);
            process.StandardInput.BaseStream.Write(buf, 0, buf.Length);
            process.StandardInput.Flush();
            process.StandardInput.Close();

            // The parameterless WaitForExit also waits for the redirected output and error
            // callbacks to finish, so replyBuilder is complete afterwards.
            process.WaitForExit();

            int exitStatus = process.ExitCode;
            process.Dispose();
            // Exit codes from -6 to 12 are accepted; for example 13 or -7 gives an error document
            // naming the code, while 0 returns the collected output.
            if (exitStatus < -6 || exitStatus > 12)
            {
                response = createErrorResponse("MIMB did not complete successfully (" + exitStatus.ToString() + ")");
            }
            else
            {
                response = replyBuilder.ToString();
            }
            
            setMIRCallerId(null);
            // An empty reply becomes an error document with no errorCode, holding one NONE
            // message.
            if (response == null || response.Length == 0)
            {
                response = generateMimbErrorResponse("MIMB response is empty.");
            }

            return response;
        }
        /// <summary>
        /// Error document with a single NONE message; the common prefix on Message is what
        /// LogType.parse looks for.
        /// </summary>
        private string generateMimbErrorResponse(String text)
        {
            return "<MimbErrorResponse"
                + " xmlns=\"" + NS_MIMB + "\""
                + " xmlns:common=\"" + NS_COMMON + "\""
                + " xmlns:mimb_exe=\"" + NS_MIMB + "\""
                + " >"
                + "<Log>"
                + "<common:Message type='NONE'>" + text + "</common:Message>"
                + "</Log>"
                + "</MimbErrorResponse>";
        }

        /// <summary>
        /// Error document for a process that could not be started. The message is escaped as XML
        /// text, so exception text with '&lt;' or '&amp;' keeps the document well-formed.
        /// </summary>
        private string createErrorResponse(String message)
        {
            // Marked with errorCode ERROR_EXE and two FATAL messages, the second pointing at the
            // Java setup.
            return "<MimbErrorResponse"
                + " xmlns=\"" + NS_MIMB + "\""
                + " xmlns:common=\"" + NS_COMMON + "\""
                + " xmlns:mimb_exe=\"" + NS_MIMB + "\""
                + " errorCode=\"ERROR_EXE\""
                + " >"
                + "<Log>"
                + "<common:Message type=\"FATAL\">Create process failed with error " + System.Security.SecurityElement.Escape(message) + "</common:Message>"
                + "<common:Message type=\"FATAL\">Please check that JAVA is properly installed and configured</common:Message>"
                + "</Log>"
                + "</MimbErrorResponse>";
        }

        /// <summary>
        /// null sets the variable to the empty string; any other value is first encoded by
        /// OemTokenEncryption.
        /// </summary>
        private void setMIRCallerId(String id)
        {
            String v = "";
            if (id != null)
            {
                v = OemTokenEncryption.encryptOemToken(id);
            }
            System.Environment.SetEnvironmentVariable(MITI_OEM_CALLER_ID, v);
        }
    }
}
