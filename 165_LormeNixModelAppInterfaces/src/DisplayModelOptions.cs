using System;

namespace LormeNix.ModelApp.Interfaces
{
	/// <summary>
	/// This class defines the options for how a model should be displayed in BC.
	/// </summary>
	[Serializable]
	public class DisplayModelOptions
	{
		/// <summary>
		/// Set only by the constructor, so a model ID cannot change once the options are built.
		/// </summary>
		private readonly Guid _modelID;
		private string _engineeringJobFile;
		/// <summary>
		/// Nullable so that leaving the structure unset is distinct from an empty Guid.
		/// </summary>
		private Guid? _structureID;
		private string _modelFilePath;
		/// <summary>
		/// Null means no view was requested.
		/// </summary>
		private ModelView? _viewToOpen;
		private Guid? _framingIDOfViewedItem;

		/// <summary>
		/// The model ID of the model to be opened in BC.
		/// </summary>
		public Guid ModelID
		{
			get { return _modelID; }
		}
		
		/// <summary>
		/// The DKS engineering job file to be opened.
		/// </summary>
		public string EngineeringJobFile
		{
			get { return _engineeringJobFile; }
		}
		
		/// <summary>
		/// The structure ID to be opened.
		/// </summary>
		public Guid? StructureID
		{
			get { return _structureID; }
			set { _structureID = value; }
		}
		
		/// <summary>
		/// The fully qualified path of the model file to be opened.
		/// </summary>
		/// <remarks>This should only be used if there is reason to believe the model file is not
		/// in the proper location.</remarks>
		public string ModelFilePath
		{
			get { return _modelFilePath; }
			set { _modelFilePath = value; }
		}

		/// <summary>
		/// Defines which view should be opened when opening a model.
		/// </summary>
		public ModelView? ViewToOpen
		{
			get { return _viewToOpen; }
			set { _viewToOpen = value; }
		}

		/// <summary>
		/// Defines which structure or material list is to be selected when opening BC.
		/// </summary>
		public Guid? FramingIDOfViewedItem
		{
			get
			{
				return _framingIDOfViewedItem;
			}
			set
			{
				_framingIDOfViewedItem = value;
			}
		}

		/// <summary>
		/// Creates a DisplayModelOptions object.
		/// </summary>
		/// <param name="modelID">The model ID for the model to be ioppened.</param>
		/// <param name="engineeringJobFile">The DKS engingeering job file associated with the model.</param>
		public DisplayModelOptions(Guid modelID, string engineeringJobFile)
		{
			// Neither argument is checked, so a null job file is stored as given.
			_modelID = modelID;
			_engineeringJobFile = engineeringJobFile;
		}
	}
}
