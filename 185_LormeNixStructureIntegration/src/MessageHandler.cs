/*
 * Routes model messages to three delegates supplied by the host application: a query asking
 * whether a model is open, a save command, and an asynchronous display command. Each message
 * carries a model ID, which is turned into a file path through the model retrieval API before the
 * matching delegate is called. When that path comes back null, the query and the save answer false
 * and the display does nothing. The constructor refuses null delegates, so the handlers can call
 * them without further checks.
 */
namespace LormeNix.Structure.Integration
{
	using System;
	using System.Diagnostics;

	using LormeNix.Foundation.Utilities.Messaging;
	using LormeNix.Foundation.Utilities.Win32;
	using LormeNix.Common.BusinessManagers;
	using LormeNix.Integration.FramingModel;
	using LormeNix.ModelApp.Interfaces;
	// The model retrieval API returns the model's path as a DirectoryPath.
	using ModelPathInfo = LormeNix.Common.BusinessEntities.DirectoryPath;

	/// <summary>
	/// Represents a means of processing messages.
	/// </summary>
	public sealed class MessageHandler : IMessageHandler
	{
		private DisplayModelDelegate displayModelDelegate;
		private IsModelOpenDelegate isModelOpenDelegate;
		private SaveChangesDelegate saveChangesDelegate;
		/// <summary>
		/// All three delegates are required. The ArgumentNullException names the first missing one,
		/// checked in parameter order.
		/// </summary>
		public MessageHandler(
			DisplayModelDelegate displayModelDelegate, 
			IsModelOpenDelegate isModelOpenDelegate,
			SaveChangesDelegate saveChangesDelegate)
		{
			if (displayModelDelegate == null)
			{
				throw new ArgumentNullException("displayModelDelegate");
			}
			if (isModelOpenDelegate == null)
			{
				throw new ArgumentNullException("isModelOpenDelegate");
			}
			if (saveChangesDelegate == null)
			{
				throw new ArgumentNullException("saveChangesDelegate");
			}

			this.displayModelDelegate = displayModelDelegate;
			this.isModelOpenDelegate = isModelOpenDelegate;
			this.saveChangesDelegate = saveChangesDelegate;
		}
		/// <summary>
		/// Covers only the synchronous types. It returns false for DisplayModelCommand, which is
		/// accepted only by HandleAsynchronousMessage.
		/// </summary>
		public bool IsMessageHandled(object message)
		{
			var isMessageHandled = message is IsModelOpenQuery || message is SaveOpenModelCommand;

			return isMessageHandled;
		}

		/// <summary>
		/// The explicit casts are needed so that overload resolution picks the typed private
		/// overloads. Without them, this object overload would call itself without end. The bool
		/// result is returned boxed as an object.
		/// </summary>
		public object HandleMessage(object message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message", "The message cannot be processed because it is null.");
			}
			if (message is IsModelOpenQuery)
			{
				return HandleMessage((IsModelOpenQuery)message);
			}
			if (message is SaveOpenModelCommand)
			{
				return HandleMessage((SaveOpenModelCommand)message);
			}
			throw new InvalidOperationException(string.Format("The message cannot be processed because it is of an unexpected type:  '{0}'", message.GetType().Name));
		}

		/// <summary>
		/// A DisplayModelCommand is the only accepted type here. A null message or any other type
		/// throws, just as in the synchronous path.
		/// </summary>
		public void HandleAsynchronousMessage(object message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message", "The message cannot be processed because it is null.");
			}
			else if (message is DisplayModelCommand)
			{ 
				HandleMessage((DisplayModelCommand)message);
			}
			else
			{
				throw new InvalidOperationException(string.Format("The message cannot be processed because it is of an unexpected type:  '{0}'", message.GetType().Name));
			}
		}

		private DisplayModelDelegate DisplayModel
		{
			get
			{
				return displayModelDelegate;
			}
		}

		private IsModelOpenDelegate IsModelOpen
		{
			get
			{
				return isModelOpenDelegate;
			}
		}

		private SaveChangesDelegate SaveChanges
		{
			get
			{
				return saveChangesDelegate;
			}
		}


		/// <summary>
		/// Brings this process's main window to the front so the requested model appears in front
		/// of other windows.
		/// </summary>
		private void ActivateMainWindow()
		{
			Process currentProcess = Process.GetCurrentProcess();
			IntPtr mainWindow = currentProcess.MainWindowHandle;
			Win32API.SetForegroundWindow(mainWindow);
		}

		/// <summary>
		/// Callers treat a null FilePath as "model not found" and stop there.
		/// </summary>
		private string GetFilePath(Guid modelId)
		{
			ModelPathInfo modelPathInfo = ModelRetrievalAPI.GetModelPathByModelId(modelId);

			return modelPathInfo.FilePath;
		}

		private bool HandleMessage(IsModelOpenQuery message)
		{	
			string filePath = GetFilePath(message.ModelID);
			if (filePath == null)
			{
				return false;
			}
			
			// The CheckForUnsavedChanges flag is forwarded unchanged, so the host delegate decides
			// what it means.
			return IsModelOpen(filePath, message.CheckForUnsavedChanges);
		}

		private bool HandleMessage(SaveOpenModelCommand message)
		{
			string filePath = GetFilePath(message.ModelID);
			if (filePath == null)
			{
				return false;
			}

			// The host's save result is reported directly as the answer to the command.
			return SaveChanges(filePath); 
		}

		private void HandleMessage(DisplayModelCommand message)
		{
			// The window is activated before the path is resolved, so it comes forward even when
			// no path is found and nothing is displayed.
			ActivateMainWindow();

			// An explicit ModelFilePath wins over the lookup. For example, "C:\a.mdl" is used as
			// given, while null or "" falls back to looking up the path by ModelID.
			string filePath = string.IsNullOrEmpty(message.ModelFilePath) ? GetFilePath(message.ModelID) : message.ModelFilePath;
			if (filePath == null)
			{
				return;
			}
						
			DisplayModel(message.ModelID, message.StructureId, filePath, message.EngineeringJobFile, message.ViewToOpen, message.IDOfEntToView);
		}
	}
}
