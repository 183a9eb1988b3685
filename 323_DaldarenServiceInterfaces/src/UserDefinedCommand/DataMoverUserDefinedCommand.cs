/*
 * Hands a data import off to an external DataMover.exe in the bridge configuration folder, then
 * closes this application. The UI enables the command only when the executable exists, the command
 * info is valid and no valid job is open. Execution aborts the current command, launches DataMover
 * without waiting, then closes the application.
 */
using System;
using System.Diagnostics;
using System.IO;
using LormeNix.Configuration;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep.MessageSettings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Properties.UserDefinedCommand;
using Daldaren.Shared.Properties.UserDefinedCommand.DataMoverCommand;
using Daldaren.ServiceInterfaces.ApplicationUI;

namespace Daldaren.ServiceInterfaces.UserDefinedCommand
{
	internal class DataMoverUserDefinedCommand : UserDefinedCommandBase
	{
		/// <summary>
		/// Filled on the first read of DataMoverLocation; null means the path has not been resolved
		/// yet.
		/// </summary>
		private string dataMoverPath;

		private string DataMoverLocation
		{
			get
			{
				if (dataMoverPath == null)
				{
					var configLibraryInstance = ConfigLibrary.Instance;
					var bridgePath = ConfigAreaEnum.Bridge;
					var configurationPath = configLibraryInstance.GetConfigurationPath(bridgePath, null);
					dataMoverPath = Path.Combine(configurationPath, "DataMover.exe");
				}
				return dataMoverPath;
			}
		}

		protected override bool ReadyToExecute
		{
			get
			{
				// Each read checks the file system again.
				if (!File.Exists(DataMoverLocation))
				{
					return false;
				}
				if (CommandInfo == null)
				{
					return false;
				}
				if (!CommandInfo.ValidCommand)
				{
					return false;
				}
				if (CommandHandler == null)
				{
					return false;
				}
				return true;
			}
		}

		protected override bool ShowWarningMessageBeforeRun
		{
			get
			{
				// The dialog appears on every read of this property, so reading it twice asks the
				// user twice.
				var messageButtons = DisplayPropertiesBaseMessaging.ShowMessage(
				    WarningProperties.PriorityLevel.YesNo,
				    Strings.Text(Strings.ID.UDC_DataMover_ImportWarningTitle), 
				    Strings.Text(Strings.ID.UDC_DataMover_ImportWarningMessage), 
				    MessageButtons.YesNo, 
				    Strings.ID.UDC_DataMover_ImportWarningMessage.ToString());
				return messageButtons == MessageButtons.Yes;
			}
		}

		private DataMoverCommandSpecifics DataMoverSpecifics
		{
			get
			{
				// Any other specifics type makes this cast throw InvalidCastException.
				return (DataMoverCommandSpecifics)CommandInfo.CommandSpecifics;
			}
		}

		public DataMoverUserDefinedCommand(UserDefinedCommandInfo commandInfo, IFileCommandHandler handler) : base(commandInfo, handler)
		{
		}

		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
			// When ReadyToExecute is true, CommandHandler is known to be non-null before
			// HasValidJobOpen is called.
			cmd.Enabled = ReadyToExecute && !CommandHandler.HasValidJobOpen();
		}

		protected override CommandStep ExecuteCommand()
		{              
			//Special: abort of command - no error, no warning - because user is informed and must know what to do
			CommandHandler.AbortCommand();
			// Start does not wait for DataMover, so it keeps running after the application closes.
			StartDataMoverImport();
			
			CommandHandler.CloseApplication();
			return new CommandStep();
		}

		private void StartDataMoverImport()
		{
			string username = Environment.GetEnvironmentVariable("USERNAME");

			Process process = new Process();

			process.StartInfo.FileName = DataMoverLocation;
			// Each value sits inside quotes with its own quotes escaped, and a null username
			// formats as an empty string.
			process.StartInfo.Arguments = string.Format("/target:Template /targetDB:Primary /templateFile:\"{0}\" /toOrg:\"<<Company Name>>\" /touser:\"{1}\" /file:\"{2}\"  /progress:yes", EscapeQuotes(DataMoverSpecifics.AbsoluteMDMTFile), EscapeQuotes(username), EscapeQuotes(DataMoverSpecifics.AbsoluteMDMFFile));

			process.Start();
		}

		private static string EscapeQuotes(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			// For example, a"b becomes a\"b.
			return value.Replace("\"", "\\\"");
		}
	}
}
