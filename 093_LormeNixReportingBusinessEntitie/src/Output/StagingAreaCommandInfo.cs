/*
 * Carries one staging area request (compare a folder, list file paths, copy a file or copy a
 * folder) together with the caller's machine name and process id, and later the outcome of running
 * it. Instances come only from the static factories, each of which reads the caller identity from
 * a ClientEnvironment and fills in the request paths. The response members Attempted, Successful,
 * Response and FilePaths have public setters for whichever side runs the command. For folder
 * comparisons, success is not stored but derived by comparing the response with the expected
 * response.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Serializable()] // In order to pass around as .NET remoting parameters.
    public class StagingAreaCommandInfo
    {
        private string _callerMachineName;
        private int _callerProcessId;
        private StagingAreaCommandType _commandType;

        // Request-related.
        private string _expectedResponse;
        private string _sourcePath;
        private string _destinationPath;

        // Response-related.
        private bool _attempted;
        private bool _successful;
        private string _response;
        /// <summary>
        /// Backing field for FilePaths; nothing here creates the set, so it is null until assigned.
        /// </summary>
        private HashSet<string> _fileNames;

        // Constructor is private to make sure only the provided factory methods are used.
        private StagingAreaCommandInfo(
            string callerMachineName,
            int callerProcessId,
            StagingAreaCommandType commandType)
        {
            _callerMachineName = callerMachineName;
            _callerProcessId = callerProcessId;
            _commandType = commandType;
        }

        public string CallerMachineName
        {
            get { return _callerMachineName; }
        }

        public int CallerProcessId
        {
            get { return _callerProcessId; }
        }

        public StagingAreaCommandType CommandType
        {
            get { return _commandType; }
        }
        
        public string SourcePath
        {
            get { return _sourcePath; }
            private set { _sourcePath = value; } // Can only be set via the factory methods.
        }

        public string DestinationPath
        {
            get { return _destinationPath; }
            private set { _destinationPath = value; } // Can only be set via the factory methods.
        }

        public bool Attempted
        {
            get { return _attempted; }
            set { _attempted = value; }
        }

        public bool Successful
        {
            // For CompareFolder the getter ignores the stored value and compares Response with
            // ExpectedResponse each time it is read, so setting Successful has no visible effect
            // for that command.
            get
            {
                // Check what is returned, if necessary.
                if (_commandType == StagingAreaCommandType.CompareFolder)
                    return CheckResponse();

                return _successful;
            }
            set { _successful = value; }
        }

        public string Response
        {
            get { return _response; }
            set { _response = value; }
        }

        public HashSet<string> FilePaths
        {
            get { return _fileNames; }
            set { _fileNames = value; }
        }

        /// <summary>
        /// Only the CompareFolder factory sets this, and CheckResponse reads the backing field
        /// directly.
        /// </summary>
        private string ExpectedResponse
        {
            get { return _expectedResponse; }
            set { _expectedResponse = value; } // Can only be set via the factory methods.
        }

        public static StagingAreaCommandInfo GetCompareFolderCommand(
            string path,
            string expectedResponse,
            ClientEnvironment environment)
        {
            // environment is dereferenced for the caller's machine name and process id, so a null
            // throws NullReferenceException; the other factories behave the same way.
            var commandInfo = new StagingAreaCommandInfo(
                environment.MachineName,
                environment.ProcessId,
                StagingAreaCommandType.CompareFolder);

            commandInfo.SourcePath = path;
            commandInfo.ExpectedResponse = expectedResponse;

            return commandInfo;
        }

        public static StagingAreaCommandInfo GetQueryFilePathsCommand(
            string path,
            ClientEnvironment environment)
        {
            // Passes a null search pattern, so DestinationPath is null for this overload.
            return GetQueryFilePathsCommand(path, null, environment);
        }

        public static StagingAreaCommandInfo GetQueryFilePathsCommand(
            string path,
            string searchPattern,
            ClientEnvironment environment)
        {
            var commandInfo = new StagingAreaCommandInfo(
                environment.MachineName,
                environment.ProcessId,
                StagingAreaCommandType.QueryFilePaths);

            commandInfo.SourcePath = path;
            // For this command DestinationPath carries the search pattern rather than a
            // destination.
            commandInfo.DestinationPath = searchPattern;

            return commandInfo;
        }

        public static StagingAreaCommandInfo GetCopyFileCommand(
            string sourcePath,
            string destinationPath,
            ClientEnvironment environment)
        {
            var commandInfo = new StagingAreaCommandInfo(
                environment.MachineName,
                environment.ProcessId,
                StagingAreaCommandType.CopyFile);

            commandInfo.SourcePath = sourcePath;
            commandInfo.DestinationPath = destinationPath;

            return commandInfo;
        }

        public static StagingAreaCommandInfo GetCopyFolderCommand(
            string sourcePath,
            string destinationPath,
            ClientEnvironment environment)
        {
            var commandInfo = new StagingAreaCommandInfo(
                environment.MachineName,
                environment.ProcessId,
                StagingAreaCommandType.CopyFolder);

            commandInfo.SourcePath = sourcePath;
            commandInfo.DestinationPath = destinationPath;

            return commandInfo;
        }

        private bool CheckResponse()
        {
            // A case-sensitive comparison under the invariant culture. Two nulls compare equal, so
            // an unset expected value and an unset response count as success; a null against any
            // string fails, and an expected abc against a response of ABC fails on case.
            var result = String.Compare(_expectedResponse, _response, false, CultureInfo.InvariantCulture);

            return result == 0;
        }
    }
}
