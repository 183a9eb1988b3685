using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using RuntimeEnvironment = LormeNix.Foundation.Core.RuntimeEnvironment;
using LormeNix.Foundation.IncidentReportClient.Models;
using LormeNix.Foundation.IncidentReportClient.Properties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Utilities.Threading;
using Newtonsoft.Json;

namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// A helper class for generating incident reports.
    /// </summary>
    public class ExceptionReportGenerator
    {
        private readonly Assembly _applicationAssembly = Assembly.GetEntryAssembly();
        private readonly string _applicationName;
        private string _contactEmail = string.Empty;
        private string _contactName = string.Empty;
        private string _customerNumber = string.Empty;
        private string _buildVersion = string.Empty;

        private string _title;
        private string _errorMessage;
        private bool _showTechSupport = true;
        private bool? _isTrussIntegrationJob = null;
        private string _baseServiceUrl;
        protected string[] _recipientCCEmailAddresses;
        protected FileInfo _screenshotFileInfo;

        /// <summary>
        /// Gets a directory that is specifically used for this incident report.
        /// </summary>
        public static string IncidentReportsDirectory
        {
            get
            {
                // Lives under the logger's folder. Both the screenshot and the ini copy are
                // written here.
                return Path.Combine(SuiteLogger.Instance.LogFolder, "Incident Reports");
            }
        }

        /// <summary>
        /// Gets or sets the title of the report.
        /// </summary>
        public string Title
        {
            get
            {
                // A null backing field falls back to the resource text, so a value set to null
                // restores the default.
                return _title ?? Resources.ExceptionReport_Title;
            }
            set
            {
                _title = value?.Trim();
            }
        }

        /// <summary>
        /// Gets or sets the error message to display at the top of the report.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage ?? string.Format(Resources.ExceptionReport_Prompt_FormatString, ApplicationName);
            }
            set
            {
                _errorMessage = value?.Trim();
            }
        }

        /// <summary>
        /// Gets or sets the text of the report's send button (null: "Send"), as a crash recovery names it.
        /// </summary>
        public string SendButtonText { get; set; }

        /// <summary>
        /// Gets or sets the contact email of the user. The default value is an empty string.
        /// </summary>
        public string ContactEmail
        {
            get
            {
                return _contactEmail;
            }
            set
            {
                _contactEmail = value?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the contact name of the user. The default value is an empty string.
        /// </summary>
        public string ContactName
        {
            get
            {
                return _contactName;
            }
            set
            {
                _contactName = value?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the customer number of the user. The default value is an empty string.
        /// </summary>
        public string CustomerNumber
        {
            get
            {
                return _customerNumber;
            }
            set
            {
                _customerNumber = value?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current job is a truss integration job. The default value is null.
        /// </summary>
        public bool? IsTrussIntegrationJob
        {
            get
            {
                return _isTrussIntegrationJob;
            }
            set
            {
                _isTrussIntegrationJob = value;
            }
        }

        /// <summary>
        /// Gets or sets the version of the API being utilized. The default value is an empty string.
        /// </summary>
        public string BuildVersion
        {
            get
            {
                return _buildVersion;
            }
            set
            {
                _buildVersion = value?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the name of the application that is creating the report.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
        }

        /// <summary>
        /// Gets the CC addresses.
        /// </summary>
        public IEnumerable<string> RecipientCCEmailAddresses
        {
            get
            {
                return _recipientCCEmailAddresses ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Gets a value indicating the base service URL that incident report will be sent to.
        /// </summary>
        public string BaseServiceUrl
        {
            get
            {
                return _baseServiceUrl;
            }
            set
            {
                // Null selects the built-in service address. The constructor relies on this when
                // it passes null.
                _baseServiceUrl = (value ?? "https://incident-service.example");
            }
        }

        /// <summary>
        /// Gets the default email address where the incident report should be sent.
        /// </summary>
        protected virtual IEnumerable<string> DefaultRecipientCCEmailAddresses
        {
            get
            {
                return Enumerable.Empty<string>();
            }
        }

        private int ApplicationAddressSize
        {
            get
            {
                // Pointer size in bits, so the value is 32 or 64 depending on the running process.
                return Marshal.SizeOf(typeof(IntPtr)) * 8;
            }
        }

        /// <summary>
        /// Gets or sets whether to show tech support in incident report UI
        /// </summary>
        public bool ShowTechSupport
        {
            get
            {
                return _showTechSupport;
            }
            set
            {
                _showTechSupport = value;
            }
        }

        /// <summary>
        /// Ensures the directory exists before any instance writes a screenshot or copy into it.
        /// </summary>
        static ExceptionReportGenerator()
        {
            if (!Directory.Exists(IncidentReportsDirectory))
            {
                Directory.CreateDirectory(IncidentReportsDirectory);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionReportGenerator"/> class.
        /// </summary>
        /// <param name="applicationName">The application name. When the application name is not specified or an invalid value, the application name is assumed to be the identity of the entry assembly.</param>
        public ExceptionReportGenerator(string applicationName = null)
        {
            // Try to pick up what the build version is from entry assembly without building a model
            _applicationName = applicationName;
            if (string.IsNullOrWhiteSpace(_applicationName))
            {
                _applicationName = _applicationAssembly?.FullName ?? string.Empty;
            }
            // Calls a virtual member from the constructor, so a derived override runs before the
            // derived constructor body.
            _recipientCCEmailAddresses = DefaultRecipientCCEmailAddresses.ToArray();
            // The file version comes from the entry assembly's file on disk. It stays empty when
            // there is no entry assembly.
            BuildVersion = _applicationAssembly == null ? null : FileVersionInfo.GetVersionInfo(_applicationAssembly.Location).FileVersion;
            BaseServiceUrl = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionReportGenerator"/> class that shows tech support in its UI or not.
        /// </summary>
        public ExceptionReportGenerator(string applicationName, bool showTechSupport) : this(applicationName)
        {
            _showTechSupport = showTechSupport;
        }

        /// <summary>
        /// Captures a screenshot and saves it to disk.
        /// </summary>
        /// <returns></returns>
        public static FileInfo CreateScreenshot()
        {
            try
            {
                // store normal screenshot
                var screenshotFilename = "screenshot.gif";
                // A fixed name, so each capture overwrites the previous screenshot.
                var screenshotFilepath = Path.Combine(IncidentReportsDirectory, screenshotFilename);
                using (var screenShot = ScreenshotHelper.CaptureScreen())
                {
                    screenShot.Save(screenshotFilepath, ImageFormat.Gif);
                }
                return new FileInfo(screenshotFilepath);
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
                // Null means there is no screenshot. Callers then simply omit that attachment.
                return null;
            }
        }

        /// <summary>
        /// Prompts the user if an Excepion Report should be created for the specified exception.
        /// If the user chooses 'Yes' the Exception Report will then be created.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window this dialog will be parented to. Use IntPtr.Zero to parent the dialog to the desktop..</param>
        /// <param name="exception">The exception.</param>
        public void PromptToCreateExceptionReport(IntPtr ownerWindowHandle, Exception exception)
        {
            try
            {
                // When auto-send is set in the machine registry, the dialog is skipped and a
                // failed send is not reported to the user.
                var skipPrompt = GetAutoSendRegistryValue();
                var reportData = GetReportData(exception);

                if (skipPrompt || PromptUser(ownerWindowHandle, reportData))
                {
                    bool sendSucceeded = SendReport(reportData);
                    // if send fails and user didn't know we were trying to send, cache the data and let them know we have it
                    if (!skipPrompt && !sendSucceeded)
                    {
                        HandleSendFailure(ownerWindowHandle, reportData);
                    }
                }
            }
            catch(Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
            }
        }

        /// <summary>
        /// Sends the incident report with the specified information. No confirmation is given to the user.
        /// </summary>
        /// <param name="information">The information that will be displayed in the incident report.</param>
        public void SendIncidentReport(string information)
        {
            try
            {
                var report = GetReportData(information);
                SendReport(report);
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
            }
        }

        /// <summary>
        /// Prompts the user to confirm with UI if the Exception Report should be created.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window this dialog will be parented to. Use IntPtr.Zero to parent the dialog to the desktop..</param>
        /// <param name="reportData">The exception report data.</param>
        /// <returns>true if the user chooses 'Yes', otherwise false.</returns>
        protected virtual bool PromptUser(IntPtr ownerWindowHandle, CrashLogModel reportData)
        {
            // The dialog must be created on the UI thread, even when this is called from a worker
            // thread.
            return SmartDispatcher.Invoke(() =>
            {
                var viewModel = new CrashLogWindowViewModel(reportData)
                {
                    Title = Title,
                    ErrorMessage = ErrorMessage,
                    SendButtonText = SendButtonText,
                    ShowTechSupport = _showTechSupport
                };
                var window = new CrashLogWindow(ownerWindowHandle, viewModel);
                window.ShowDialog();
                // Closing the window without Send leaves DialogResult null, which counts as false.
                return window.DialogResult.GetValueOrDefault();
            });
        }

        /// <summary>
        /// Gets additional information that will be displayed in the description for a thrown exception.
        /// </summary>
        /// <param name="exception">The exception from which to derive.</param>
        /// <returns>An instance of <see cref="string"/>; or <see cref="string.Empty"/> if the derived class has no additional information to report.</returns>
        protected virtual string GetAdditionalInformation(Exception exception)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the attachments associated to the exception passed in.
        /// </summary>
        /// <param name="exception">The exception from which to derive.</param>
        /// <returns>A collection of attachments to include in the report.</returns>
        protected virtual IEnumerable<Attachment> GetAttachments(Exception exception)
        {
            var returnVal = new List<Attachment>();

            // add screenshot
            if (_screenshotFileInfo == null)
            {
                _screenshotFileInfo = ExceptionReportGenerator.CreateScreenshot();
            }
            if (_screenshotFileInfo != null)
            {
                returnVal.Add(new Attachment() { FilePath = _screenshotFileInfo.FullName, IsPreviewEnabled = true });
            }

            var iniFileInfo = this.GetIniFileInfo();
            if (iniFileInfo != null)
            {
                var path = Path.Combine(ExceptionReportGenerator.IncidentReportsDirectory, iniFileInfo.Name);
                var fileInfo = new FileInfo(path);
                // A read-only earlier copy would make the overwriting copy fail.
                if (fileInfo.Exists && fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
                iniFileInfo.CopyTo(path, true);
                // The attachment points at the copy just made in the reports directory.
                returnVal.Add(new Attachment() { FilePath = path, IsPreviewEnabled = true });
            }

            var logName = "LormeNixEvent.log";
            var logFullName = Path.Combine(SuiteLogger.Instance.LogFolder, logName);
            if (File.Exists(logFullName))
            {
                returnVal.Add(new Attachment() { FilePath = logFullName, IsPreviewEnabled = true });
            }

            return returnVal;
        }

        private string ParseBuildVersion()
        {
            var buildVersionParts = _buildVersion.Split('.');
            if(buildVersionParts.Length > 4)
            {
                // Parts 1-4: Major.Minor.Build.Revision
                return string.Join(".", buildVersionParts, 0, 4);
            }
            return _buildVersion;
        }

        private CrashLogModel CreateCrashLogModel()
        {
            var isFallback = false;
            var assembly = _applicationAssembly;
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
                isFallback = true;
            }

            var facade = new AssemblyFacade(assembly);
            var buildNumberString = facade.BuildVersionString;

            // Fall back to entry assembly version number if custom assembly info is not found
            if (buildNumberString == "0.0.0.0")
            {
                isFallback = true;
            }
            var reportData = new CrashLogModel
            {
                BitSize = this.ApplicationAddressSize,
                BuildNumber = isFallback ? this.ParseBuildVersion() : buildNumberString,
                BuildVersion = _buildVersion,
                BuildDateUtc = facade.BuildDateTime.ToUniversalTime(),
                InstallPath = Path.GetDirectoryName(assembly.Location),
                IsSEBuild = _isTrussIntegrationJob,
                OperatingSystemName = OperatingSystemInfo.Name,
                ProductName = this.ApplicationName,
                ContactEmail = _contactEmail,
                ContactName = _contactName,
                CustomerNumber = _customerNumber
            };

            foreach (var address in this.RecipientCCEmailAddresses)
            {
                reportData.CCAddresses.Add(address);
            }

            return reportData;
        }

        private CrashLogModel GetReportData(Exception exception)
        {
            string topStackFrame, subStackFrame;
            ParseException(exception, out topStackFrame, out subStackFrame);

            var incidentReport = this.CreateCrashLogModel();
            incidentReport.AdditionalInformation = this.GetAdditionalInformation(exception);
            incidentReport.StackTrace = exception.ToString();
            incidentReport.TopStackFrame = topStackFrame;
            incidentReport.SubStackFrame = subStackFrame;

            // add attachments
            this.GetAttachments(exception).ToList().ForEach(attachment => incidentReport.Attachments.Add(attachment));

            return incidentReport;
        }

        /// <summary>
        /// Reports built from text carry no stack data and no attachments.
        /// </summary>
        private CrashLogModel GetReportData(string info)
        {
            var incidentReport = this.CreateCrashLogModel();
            incidentReport.AdditionalInformation = info;
            return incidentReport;
        }

        private static void ParseException(Exception ex, out string topStackFrame, out string subStackFrame)
        {
            // Frames are taken from the innermost exception. Frame 0 gives the type and method,
            // and frame 1 adds the parameter types, for example "A.B.M(System.Int32,
            // System.String)".
            var stackTrace = new StackTrace(ex.GetBaseException());
            topStackFrame = string.Empty;
            subStackFrame = string.Empty;
            if (stackTrace.FrameCount > 0)
            {
                var tempMethod = stackTrace.GetFrame(0).GetMethod();
                topStackFrame = tempMethod.DeclaringType?.ToString() + "." + tempMethod.Name;
            }
            if (stackTrace.FrameCount > 1)
            {
                var tempMethod = stackTrace.GetFrame(1).GetMethod();
                subStackFrame = tempMethod.DeclaringType?.ToString() + "." + tempMethod.Name + "(" + string.Join(", ", tempMethod.GetParameters().Select(x => x.ParameterType)) + ")";
            }
        }

        private FileInfo GetIniFileInfo()
        {
            try
            {
                var fileInfo = new FileInfo(RuntimeEnvironment.Instance.GetFullPathToIni("LormeNix.ini"));
                return fileInfo.Exists ? fileInfo : null;
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
                return null;
            }
        }

        private bool GetAutoSendRegistryValue()
        {
            bool autoSend = false;
            try
            {
                var valueName = "IRAutoSend";
                using (var lormenixKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LormeNix\IncidentReport"))
                {
                    // Only a string value counts, compared case-insensitively with "True". A
                    // missing key or any error means no auto-send.
                    if (lormenixKey != null && lormenixKey.GetValueKind(valueName) == RegistryValueKind.String)
                    {
                        autoSend = ((string)lormenixKey.GetValue(valueName)).Equals("True", StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            catch { }

            return autoSend;
        }

        private bool SendReport(CrashLogModel reportData)
        {
            var sendSucceeded = false;

            using (var client = new CrashLogClient(_baseServiceUrl))
            {
                // When the API is unavailable, no request is sent and the result is false.
                if (client.IsApiAvailable)
                {
                    // Runs on the thread pool and blocks on it, so waiting on .Result does not
                    // deadlock a UI synchronization context.
                    sendSucceeded = Task.Run(() => client.SendAndSaveCrashLog(reportData, reportData.Attachments)).Result;
                }
            }
            return sendSucceeded;
        }

        private void HandleSendFailure(IntPtr ownerWindowHandle, CrashLogModel reportData)
        {
            try
            {
                // for convenience, delete reports if they are old
                var parentCachedReportFolder = Path.Combine(SuiteLogger.Instance.LogFolder, "Cached Incident Reports");
                if (Directory.Exists(parentCachedReportFolder))
                {
                    try
                    {
                        // Cached report folders created more than 7 days ago are deleted before a
                        // new one is added.
                        var minDateTimeToKeep = DateTime.Now - new TimeSpan(7/* days */, 0, 0, 0);
                        var parentCachedReportsDirectoryInfo = new DirectoryInfo(parentCachedReportFolder);
                        foreach (var subDirectoryToCheck in parentCachedReportsDirectoryInfo.GetDirectories().Where(sdi => sdi.CreationTime < minDateTimeToKeep))
                        {
                            FileHelper.DeleteDirectory(subDirectoryToCheck.FullName, false);
                        }
                    }
                    catch
                    {
                        // best effort
                    }
                }

                // Each failure gets its own second-resolution folder, for example
                // "20240131-154502".
                var cacheFolderPath = Path.Combine(parentCachedReportFolder, DateTime.Now.ToString("yyyyMMdd-HHmmss"));
                Directory.CreateDirectory(cacheFolderPath);
                using (var writer = new StreamWriter(Path.Combine(cacheFolderPath, "ReportData.json")))
                {
                    writer.AutoFlush = true;
                    writer.Write(JsonConvert.SerializeObject(reportData, Formatting.Indented));
                }

                foreach (var attachment in reportData.Attachments.Where(item => item.IncludeAttachment))
                {
                    try
                    {
                        // copy the file
                        var fileToCopy = attachment.FilePath;
                        var copiedFileName = Path.Combine(cacheFolderPath, Path.GetFileName(fileToCopy));
                        // Copying does not overwrite, so two attachments with the same file name
                        // keep only the first.
                        File.Copy(fileToCopy, copiedFileName);
                    }
                    catch
                    {
                    }
                }

                SmartDispatcher.Invoke(() =>
                {
                    var viewModel = new SubmitFailedWindowViewModel()
                    {
                        CacheFolderPath = cacheFolderPath,
                    };
                    var window = new SubmitFailedWindow(ownerWindowHandle)
                    {
                        ViewModel = viewModel,
                    };
                    window.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
            }
        }
    }
}
