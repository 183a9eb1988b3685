/*
 * Turns the tool's command-line arguments into one selected operation, a list of database
 * connection strings, a de-duplicated list of package files, and output and logging flags. The
 * constructor records the program's folder; ResolvePath uses it to anchor relative package and log
 * paths, and the constructor points configuration at an ini file beside the program when one
 * exists. ParseCommandLine reads the arguments once, expanding each package argument through
 * AddPackages and TryEnumerateFileNames. It then builds connection strings from /server and
 * /database, or from configured defaults. Validate checks that the state ParseCommandLine left
 * suits the chosen action. Both methods report failure through ErrorMessage, which holds the text
 * of the last failed check.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using LormeNix.Configuration;
using LormeNix.Reporting.ReportingDatabaseTool.Properties;

namespace LormeNix.Reporting.ReportingDatabaseTool.Runtime
{
	class Options
	{
		public bool DisplayHelp
		{
			get { return _displayHelp; }
		}

		public Operation Action
		{
			get { return _action; }
		}

		public IList<string> ConnectionStrings
		{
			get { return _connectionStrings; }
		}

		public IList<string> PackagePaths
		{
			get { return _packagePaths; }
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
		}

		/// <summary>
		/// Set by /quiet.
		/// </summary>
		public bool SurpressOutput
		{ get { return _surpressOutput; } }

		/// <summary>
		/// Set by /continueonerror.
		/// </summary>
		public bool ContinueOnError
		{ get { return _continueOnError; } }

		/// <summary>
		/// Set by /log, whether or not a path follows it.
		/// </summary>
		public bool OutputToLog
		{ get { return _outputToLog; } }

		/// <summary>
		/// Null when /log was not followed by a value; otherwise resolved against the program
		/// folder.
		/// </summary>
		public string LogPath
		{ get { return _logPath; } }

		/// <summary>
		/// Set by /overwritelog, which ParseCommandLine rejects unless /log is also given.
		/// </summary>
		public bool OverwriteLog
		{ get { return _overwriteLog; } }

    /// <summary>
    /// The lists are created here so that ParseCommandLine can always append to them.
    /// </summary>
    public Options()
		{
			_displayHelp = false;
			_packagePathsAllowed = false;
			_action = Operation.Unknown;
      _connectionStrings = new List<string>();
      _packagePaths = new List<string>();

			// Store path to the program folder
			_programsPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// When no ini file sits beside the program, no configuration location is set here.
			string iniPath = Path.Combine(_programsPath, "LormeNix.ini");
			if (File.Exists(iniPath))
			{
				// Load connection strings from this file
				ConfigLibrary.SetLormeNixINILoc(iniPath);
			}
		}

		/// <summary>
		/// Stops reading at the first failing argument and returns false with ErrorMessage set.
		/// Checks that span several arguments (server/database pairing, /overwritelog needing /log,
		/// package paths allowed or defaulted) run only after every argument was read successfully.
		/// packageNames is shared by every AddPackages call, so one file named twice, for example
		/// by a pattern and then by its own path, is listed once.
		/// </summary>
		public bool ParseCommandLine(string[] arguments)
		{
			bool parseSucceeded = true;
			string server = null;
			string database = null;
			HashSet<string> packageNames = new HashSet<string>();

			// Read the switches
			for (int index = 0; parseSucceeded && index < arguments.Length; index++)
			{
				string argument = arguments[index];
				// An empty argument is rejected before argument[0] is read, which would otherwise
				// throw on an empty string.
				if (argument == string.Empty)
				{
					parseSucceeded = false;
					_errorMessage = string.Format(Resources.Options_UnknownSwitchFormat, argument);
				}
				else
				{
					// Only the first character marks a switch, and the rest is upper-cased, so
					// "-query" and "/QUERY" match the same case; anything else is a package path
					// or pattern.
					if (argument[0] == '/' ||
						argument[0] == '-')
					{
						switch (argument.Substring(1).ToUpperInvariant())
						{
							// Boolean switches
							case "NOGUI":
							// Accepted and given no effect.
							case "FORCE":
                // Ignored
                break;

							// Any of these sets DisplayHelp, which lets Validate accept a command
							// line with no action.
							case "?":
							case "HELP":
							case "VERSION":
								_displayHelp = true;
								break;

							case "CONTINUEONERROR":
								_continueOnError = true;
								break;

							case "QUIET":
								_surpressOutput = true;
								break;

							// Actions
							case "QUERY":
								// Each action case accepts only the first action, so "/query
								// /install" and even "/query /query" both fail with the
								// multiple-actions error.
								if (_action == Operation.Unknown)
								{
									_action = Operation.Query;
									// Only Query, Install and Merge allow package paths; after the
									// loop the others fail if any path was given.
									_packagePathsAllowed = true;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							case "INSTALL":
								if (_action == Operation.Unknown)
								{
									_action = Operation.Install;
									_packagePathsAllowed = true;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							case "EXPORT":
								if (_action == Operation.Unknown)
								{
									_action = Operation.Export;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							case "MERGE":
							// GLOBALMERGE selects the same Merge operation.
							case "GLOBALMERGE":
								if (_action == Operation.Unknown)
								{
									_action = Operation.Merge;
									_packagePathsAllowed = true;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							case "CLEAN":
								if (_action == Operation.Unknown)
								{
									_action = Operation.Clean;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							case "FINDFILTEREDGROUPS":
								if (_action == Operation.Unknown)
								{
									_action = Operation.FindFilteredGroups;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							// This switch selects FindNonReportingAssociations.
							case "CHECKRELATEDTABLES":
								if (_action == Operation.Unknown)
								{
									_action = Operation.FindNonReportingAssociations;
								}
								else
								{
									_errorMessage = Resources.Options_MultipleActionsError;
									parseSucceeded = false;
								}
								break;

							// Parameters
							case "SERVER":
								// The index is advanced so the value is not read again as a switch
								// or a package path.
								index++;
								// All switch sections share one scope, so the DATABASE case below
								// reuses this variable.
								string value;
								if (TryGetArgument(index, arguments, out value))
								{
									// Record provided value
                  server = value;
                }
								else
								{
									_errorMessage = string.Format(Resources.Options_MissingArgumentAfterSwitchFormat, argument);
									parseSucceeded = false;
								}
								break;

							case "DATABASE":
								index++;

                if (TryGetArgument(index, arguments, out value))
								{
									// Record provided value
                  database = value;
                }
								else
								{
									_errorMessage = string.Format(Resources.Options_MissingArgumentAfterSwitchFormat, argument);
									parseSucceeded = false;
								}
								break;

							// The path after /log is optional: the next argument is read without
							// advancing, and is consumed only when it does not look like a switch.
							// "/log run.txt" gives <program folder>\run.txt, while "/log /quiet"
							// turns logging on, leaves LogPath null and still parses /quiet.
							case "LOG":
								_outputToLog = true;

                string path;
                if (TryGetArgument(index + 1, arguments, out path))
                {
                  _logPath = ResolvePath(path);
                  index++;
                }

								break;

              case "OVERWRITELOG":
                _overwriteLog = true;
                break;

							// Any other switch ends parsing with the unknown-switch message.
							default:
								parseSucceeded = false;
								_errorMessage = string.Format(Resources.Options_UnknownSwitchFormat, argument);
								break;
						}
					}
					else
					{
						// Package path or pattern
						parseSucceeded = AddPackages(ResolvePath(argument), packageNames);
					}
				}
			}

			// A later check here replaces the message left by an earlier one, so ErrorMessage
			// reports the last one that failed.
			if (parseSucceeded)
			{
        // With neither switch given, the configured defaults are used; they may add nothing, which
        // Validate rejects for every action except Query and Unknown.
        if (string.IsNullOrWhiteSpace(server) && string.IsNullOrWhiteSpace(database))
        {
          _connectionStrings.AddRange(GetDefaultDatabaseConnections());
        }
        else if (string.IsNullOrWhiteSpace(server))
        {
          // Giving only one of /server and /database is an error.
          parseSucceeded = false;
          _errorMessage = Resources.Options_NoServerSpecified;
        }
        else if (string.IsNullOrWhiteSpace(database))
        {
          parseSucceeded = false;
          _errorMessage = Resources.Options_NoDatabaseSpecified;
        }
        else
        {
          // The built string uses Windows integrated security, so it holds no user name or
          // password.
          SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
          builder.IntegratedSecurity = true;
          builder.DataSource = server;
          builder.InitialCatalog = database;
          _connectionStrings.Add(builder.ConnectionString);
        }

        if (_overwriteLog && !_outputToLog)
        {
          // Cannot specify /overwritelog without /log
          parseSucceeded = false;
          _errorMessage = Resources.Options_OverwriteSpecifiedWithoutLogging;
        }

				// Default package folders are tried only when the command line named no packages.
				if (_packagePathsAllowed)
				{
					// Check if no paths were supplied
					if (_packagePaths.Count < 1)
					{
						// Check for default paths
						string defaultPath;
						// Even if the default folder holds no packages, parsing still succeeds;
						// for Query, Validate then fails on the empty list.
						if (TryGetDefaultPackagePath(out defaultPath))
						{
							// Use the default paths
							AddPackages(defaultPath, packageNames);
						}
					}
				}
				else
				{
					// Paths are not allowed
					if (_packagePaths.Count > 0)
					{
						// Export, Clean, FindFilteredGroups, FindNonReportingAssociations and a
						// help-only command line all reject package paths.
						_errorMessage = Resources.Options_PackagePathsNotAllowed;
						parseSucceeded = false;
					}
				}
			}

			return parseSucceeded;
		}

		/// <summary>
		/// Meant to follow a successful ParseCommandLine, because it only reads what parsing
		/// stored. Query needs at least one package but no connection check; every other action
		/// needs at least one connection string.
		/// </summary>
		public bool Validate()
		{
			bool isValid = true;

			switch (_action)
			{
				case Operation.Unknown:
					// No action is acceptable only when help was requested.
					if (!_displayHelp)
					{
						isValid = false;
						_errorMessage = Resources.Options_NoActionSpecified;
					}
					break;

				case Operation.Query:
					if (_packagePaths.Count < 1)
					{
						isValid = false;
						_errorMessage = Resources.Options_MissingPackagePath;
					}
					break;

				default:
          // FYI: PackagePaths don't need to be validated here because they will get
          // their defaults if they don't exist.
          if (_connectionStrings.Count < 1)
					{
						isValid = false;
						_errorMessage = Resources.Options_ServerAndDatabaseRequired;
					}
					break;
			}

			return isValid;
		}

		/// <summary>
		/// Relative paths are joined to the program's folder, not to the current directory:
		/// "pkgs\a.pkg" becomes "&lt;program folder&gt;\pkgs\a.pkg".
		/// </summary>
		public string ResolvePath(string inputPath)
		{
			string outputPath;
			if (Path.IsPathRooted(inputPath))
			{
				// Root path, Nothing to do
				outputPath = inputPath;
			}
			else
			{
				// Relative path
				// Combine with program folder
				outputPath = Path.Combine(_programsPath, inputPath);
			}

			return outputPath;
		}

		/// <summary>
		/// Tries "Report Packages\" and then "ReportPackages\" under the program folder; on success
		/// the out value is that folder path, which AddPackages searches for *.pkg files.
		/// </summary>
		public bool TryGetDefaultPackagePath(out string defaultPackagePath)
		{
			defaultPackagePath = ResolvePath(_defaultPackages);
			if (!PathDirectoryExists(defaultPackagePath))
			{
				// Not found, try the alternate names
				defaultPackagePath = ResolvePath(_alternateDefaultPackages);
				// On failure the out value is null and the method returns false.
				if (!PathDirectoryExists(defaultPackagePath))
				{
					// Not found
					defaultPackagePath = null;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks the directory part of a path, so "X\Report Packages\" checks "X\Report Packages"
		/// itself because of the trailing separator.
		/// </summary>
		private bool PathDirectoryExists(string pathPattern)
		{
			return Directory.Exists(Path.GetDirectoryName(pathPattern));
		}

		/// <summary>
		/// Adds the files a path, folder or pattern names to PackagePaths, skipping any whose
		/// upper-cased path is already in usedNames, so the first spelling and first position are
		/// kept. Returns true even when every match was a duplicate.
		/// </summary>
		private bool AddPackages(string pathPattern, HashSet<string> usedNames)
		{
			bool success = true;
			PathType? pathType;
			IList<string> fileNames;
			if (!TryEnumerateFileNames(pathPattern, out pathType, out fileNames))
			{
				// Not found
				// Prepare error message
				if (pathType.HasValue)
				{
					// pathType is null only when the pattern was blank or classification was
					// interrupted by an exception.
					switch (pathType.Value)
					{
						case PathType.File:
							_errorMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Options_PackageFileDoesNotExist, pathPattern);
							break;

						case PathType.Folder:
							_errorMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Options_FolderContainsNoPackages, pathPattern);
							break;

						case PathType.Pattern:
							_errorMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Options_PatternDoesNotMatch, pathPattern);
							break;

						case PathType.Nonexistent:
							_errorMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Options_PathDoesNotExist, pathPattern);
							break;
					}
				}
				else
				{
					_errorMessage = Resources.Options_NoPackagePathSpecified;
				}

				success = false;
			}
			else
			{
				foreach (string path in fileNames)
				{
					// Normalise the name
					string normalised = path.ToUpperInvariant();

					// Store in the hashSet
					if (usedNames.Add(normalised))
					{
						// Add to the package paths
						_packagePaths.Add(path);
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Classifies the path and lists matching files. "C:\p\*.pkg" has an extension and a
		/// wildcard, so it is a Pattern searched in C:\p. "C:\p\a.pkg" is a File that is only
		/// tested for existence. "C:\p" has no extension and is not a file, so it is a Folder
		/// searched for *.pkg. Returns true only if at least one file was found.
		/// </summary>
		private static bool TryEnumerateFileNames(string pathPattern, out PathType? pathType, out IList<string> fileNames)
		{
			pathType = null;

			List<string> names = new List<string>();
			try
			{
				if (!string.IsNullOrWhiteSpace(pathPattern))
				{
					// Extract the directory and file name parts
					string directoryName = null;
					string fileName = null;

					// A path counts as naming a file when it has an extension or names an existing
					// file; otherwise it is taken as a folder.
					if (Path.HasExtension(pathPattern) || File.Exists(pathPattern))
					{
						// Existing or non-existent file, No directory or FILE.ext component
						directoryName = Path.GetDirectoryName(pathPattern);
						fileName = Path.GetFileName(pathPattern);

						// Check for empty directoryName
						if (string.IsNullOrEmpty(directoryName))
						{
							// A bare file name with no directory part is looked up in the current
							// directory.
							directoryName = ".";
						}

						// Check for empty fileName
						if (string.IsNullOrEmpty(fileName))
						{
							// With no file name part, the path is treated as a folder and searched
							// with the default pattern.
							pathType = PathType.Folder;
							fileName = _defaultSearchPattern;
						}
					}
					else
					{
						// Folder or folder/pattern
						pathType = PathType.Folder;
						directoryName = pathPattern;
						fileName = _defaultSearchPattern;
					}

					// A file name holding '*' or '?' is a pattern; any other name is an exact
					// file.
					if (!pathType.HasValue)
					{
						// Determine if this is an explicit file
						if (fileName.IndexOfAny(new char[] { '*', '?' }) >= 0)
						{
							pathType = PathType.Pattern;
						}
						else
						{
							pathType = PathType.File;
						}
					}

					// A missing directory overrides the earlier classification, so the caller
					// reports that the path does not exist.
					DirectoryInfo directoryInfo = new DirectoryInfo(directoryName);
					if (directoryInfo.Exists)
					{
						// Folder exists
						if (pathType == PathType.Folder || pathType == PathType.Pattern)
						{
							// Match against FILE.ext from "FOLDER\FILE.ext"
							foreach (FileInfo file in directoryInfo.EnumerateFiles(fileName))
							{
								// Full paths are stored so they do not depend on the folder the
								// tool runs in.
								names.Add(file.FullName);
							}
						}
						else
						{
							// Just check for file.Exists()
							string filePath = Path.Combine(directoryInfo.FullName, fileName);
							// An exact file name is not expanded; it is only checked for
							// existence.
							if (File.Exists(filePath))
							{
								names.Add(filePath);
							}
						}
					}
					else
					{
						// Folder does not exist
						pathType = PathType.Nonexistent;
					}
				}
			}
			catch (Exception e)
			{
				// Something went wrong with the file name
				// Ignore the error and skip this folder
				Trace.WriteLine("Error enumerating file pattern: " + e.Message);
			}

			// Sort the results and return them
			names.Sort(FilePathComparer.Instance);
			// Sorting makes the package order independent of the order the file system returns
			// files in.
			fileNames = names;
			return fileNames.Count > 0;
		}

    /// <summary>
    /// Orders paths alphabetically with the invariant culture, ignoring case, so "a.pkg" sorts
    /// before "B.pkg".
    /// </summary>
    class FilePathComparer : IComparer<string>
		{
			public static readonly IComparer<string> Instance = new FilePathComparer();

			public int Compare(string lhs, string rhs)
			{
				return string.Compare(lhs, rhs, true, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Returns the argument at index as a switch's value. It returns false if index is past the
		/// end (result is then empty) or if the argument starts with '/' or '-', so "/server -x"
		/// reports a missing value.
		/// </summary>
		private static bool TryGetArgument(
			int index,
			string[] args,
			out string result)
		{
			bool isArgValue;
			if (index < args.Length)
			{
				result = args[index];
				isArgValue = result.StartsWith("/") == false &&
										 result.StartsWith("-") == false;
			}
			else
			{
				result = string.Empty;
				isArgValue = false;
			}

			return isArgValue;
		}

		/// <summary>
		/// Nonexistent means the directory part of the path was not found.
		/// </summary>
		enum PathType
		{
			File,
			Folder,
			Pattern,
			Nonexistent,
		}

    /// <summary>
    /// Reads the "DBDefault" and "DBSecondary" settings through ConfigLibrary, which the
    /// constructor points at the ini file when one exists. Returns zero, one or two connection
    /// strings, with the default first.
    /// </summary>
    public static IList<string> GetDefaultDatabaseConnections()
    {
      List<string> connectionStrings = new List<string>(2);
      string connectionDefault = ConfigLibrary.GetCurrentConfigurationData("DBDefault");
      string connectionSecondary = ConfigLibrary.GetCurrentConfigurationData("DBSecondary");

      // Bit 1 marks a non-blank default and bit 2 a non-blank secondary, so both present gives 3
      // and neither gives 0, which falls to the default case and returns an empty list.
      int connectionFlags = (string.IsNullOrWhiteSpace(connectionDefault) ? 0 : 1);
      connectionFlags |= (string.IsNullOrWhiteSpace(connectionSecondary) ? 0 : 2);
      switch (connectionFlags)
      {
        case 1:
          connectionStrings.Add(connectionDefault);
          break;

        case 2:
          connectionStrings.Add(connectionSecondary);
          break;

        case 3:
          // Check if the connection strings are the same
          SqlConnectionStringBuilder connectionBuilderDefault = new SqlConnectionStringBuilder(connectionDefault);
          SqlConnectionStringBuilder connectionBuilderSecondary = new SqlConnectionStringBuilder(connectionSecondary);
          // Only the server and database are compared, ignoring case, so two strings naming the
          // same database with different other settings yield just the default.
          if (connectionBuilderDefault.DataSource.Equals(connectionBuilderSecondary.DataSource, StringComparison.CurrentCultureIgnoreCase) &&
            connectionBuilderDefault.InitialCatalog.Equals(connectionBuilderSecondary.InitialCatalog, StringComparison.CurrentCultureIgnoreCase))
          {
            // Use the default
            connectionStrings.Add(connectionDefault);
          }
          else
          {
            // Use default and secondary
            connectionStrings.Add(connectionDefault);
            connectionStrings.Add(connectionSecondary);
          }
          break;

        default:
          break;
      }

      return connectionStrings;
    }

		/// <summary>
		/// The trailing separators make PathDirectoryExists test these folders themselves rather
		/// than the program folder.
		/// </summary>
		private const string _defaultPackages = @"Report Packages\";
		private const string _alternateDefaultPackages = @"ReportPackages\";
		/// <summary>
		/// The search pattern used when a package argument names a folder.
		/// </summary>
		private const string _defaultSearchPattern = "*.pkg";

		private bool _displayHelp;
    private bool _surpressOutput;
    private bool _continueOnError;
    private bool _outputToLog;
    private bool _overwriteLog;
		/// <summary>
		/// Set only by the Query, Install and Merge switches.
		/// </summary>
		private bool _packagePathsAllowed;
		private Operation _action;
		private List<string> _connectionStrings;
		private List<string> _packagePaths;
    /// <summary>
    /// Holds the message from the most recent failed check in ParseCommandLine, AddPackages or
    /// Validate.
    /// </summary>
    private string _errorMessage;
    private string _logPath;
		private string _programsPath;
	}
}
