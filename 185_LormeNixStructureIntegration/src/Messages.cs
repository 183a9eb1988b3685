/*
 * Serializable messages consumed by MessageHandler. ModelMessage fixes the model ID at
 * construction. The open-model query adds a read-only flag, and the save command needs only the
 * ID. The display command carries optional, settable details that are passed on to the display
 * delegate.
 */
namespace LormeNix.Structure.Integration
{
	using System;
	using Daldaren.Shared;

	[Serializable]
	abstract class ModelMessage
	{
		private readonly Guid modelID;

		protected ModelMessage(Guid modelID)
		{
			this.modelID = modelID;
		}

		public Guid ModelID
		{
			get
			{
				return modelID;
			}
		}
	}

	[Serializable]
	sealed class IsModelOpenQuery : ModelMessage
	{
		private readonly bool checkForUnsavedChanges;
		/// <summary>
		/// The flag defaults to false when a caller passes only the model ID.
		/// </summary>
		public IsModelOpenQuery(Guid modelID, bool checkForUnsavedChanges = false)
			: base(modelID)
		{
			this.checkForUnsavedChanges = checkForUnsavedChanges;
		}
		public bool CheckForUnsavedChanges
		{
			get
			{
				return checkForUnsavedChanges;
			}
		}
	}

	[Serializable]
	sealed class SaveOpenModelCommand : ModelMessage
	{
		public SaveOpenModelCommand(Guid modelID)
			: base(modelID)
		{
		}
	}

	[Serializable]
	sealed class DisplayModelCommand : ModelMessage
	{
		/// <summary>
		/// Each nullable field stays null unless the caller sets it, and MessageHandler passes all
		/// of them on unchanged.
		/// </summary>
		private Guid? _structureId;
		private string _modelFilePath;
		private string _engineeringJobFile;
		private ViewType? _viewToOpen;
		private Guid? _idOfEntToView;
		public Guid? StructureId
		{
			get { return _structureId; }
			set { _structureId = value; }
		}
		/// <summary>
		/// When this is set to a non-empty value, MessageHandler uses it instead of looking up the
		/// path by ModelID.
		/// </summary>
		public string ModelFilePath
		{
			get { return _modelFilePath; }
			set { _modelFilePath = value; }
		}
		public string EngineeringJobFile
		{
			get { return _engineeringJobFile; }
			set { _engineeringJobFile = value; }
		}
		public ViewType? ViewToOpen
		{
			get { return _viewToOpen; }
			set { _viewToOpen = value; }
		}
		public Guid? IDOfEntToView
		{
			get { return _idOfEntToView; }
			set { _idOfEntToView = value; }
		}
		public DisplayModelCommand(Guid modelID)
			: base(modelID)
		{
		}
	}
}
