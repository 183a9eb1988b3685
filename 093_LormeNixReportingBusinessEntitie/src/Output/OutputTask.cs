using System;
using System.Xml;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using ReportDefinition = LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition;

namespace LormeNix.Reporting.BusinessEntities.Output
{
	/// <summary>
	/// Models an output task.
	/// </summary>
	[Serializable]
	public class OutputTask : BaseDataMoverEntity, ILocalizableEntity
	{
		#region Private Fields

		private string _name;
		private string _description;
		private Guid? _sharedImageId;
		[Associate("_sharedImageId", true)]
		private SharedImage _sharedImage;
		private OutputTaskAction _action;
		private TaskContextType _taskContextType;
		private Guid? _outputSchemeId;
		[Associate("_outputSchemeId", true)]
		private OutputScheme _outputScheme;
		private Guid? _reportDefinitionId;
		[Associate("_reportDefinitionId", true)]
		private ReportDefinition _reportDefinition;
		private Guid? _blockId;
		private bool? _userDefined;
		private int _sequence;
		private string _multiContext;

		// The following field is client side only and not serialised.
		[NonSerialized]
		private Guid? _parentGalleryId;

		// The following fields is either Task name or un-support Output Scheme name and is client side only and not serialised.
		[NonSerialized]
		private string _uiName;
		// This field is client side only and not serialised.
		[NonSerialized]
		private string _uiDescription;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the name. Not for un-supported outputs.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged(nameof(Name));
				}
			}
		}

		/// <summary>
		///  Gets or sets the description. Not for un-supported outputs.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged(nameof(Description));
				}
			}
		}

		/// <summary>
		/// Gets or sets the shared image ID. Not for un-supported outputs.
		/// </summary>
		public Guid? SharedImageId
		{
			get { return _sharedImageId; }
			set
			{
				if (_sharedImageId != value)
				{
					_sharedImageId = value;
					OnPropertyChanged(nameof(SharedImageId));
				}
			}
		}

		/// <summary>
		/// Navigation - gets or sets the shared image. Not for un-supported outputs.
		/// </summary>
		public SharedImage SharedImage
		{
			get { return _sharedImage; }
			set
			{
				if (_sharedImage != value)
				{
					_sharedImage = value;
					_sharedImageId = ((_sharedImage != null) ? value?.Id : null);
					OnPropertyChanged(nameof(SharedImage));
				}
			}
		}

		/// <summary>
		/// Gets or sets the action.
		/// </summary>
		public OutputTaskAction Action
		{
			get { return _action; }
			set
			{
				if (_action != value)
				{
					_action = value;
					OnPropertyChanged(nameof(Action));
				}
			}
		}

		/// <summary>
		/// Gets or sets the task context type.
		/// </summary>
		public TaskContextType TaskContextType
		{
			get { return _taskContextType; }
			set
			{
				if (_taskContextType != value)
				{
					_taskContextType = value;
					OnPropertyChanged(nameof(TaskContextType));
				}
			}
		}

		/// <summary>
		/// Gets or sets the output scheme ID.
		/// </summary>
		public Guid? OutputSchemeId
		{
			get { return _outputSchemeId; }
			set
			{
				if (_outputSchemeId != value)
				{
					_outputSchemeId = value;
					OnPropertyChanged(nameof(OutputSchemeId));
				}
			}
		}

		/// <summary>
		/// Navigation - gets or sets the output scheme.
		/// </summary>
		public OutputScheme OutputScheme
		{
			get { return _outputScheme; }
			set
			{
				if (_outputScheme != value)
				{
					_outputScheme = value;
					_outputSchemeId = (value != null ? value.Id : default(Guid?));
					OnPropertyChanged(nameof(OutputScheme));
				}
			}
		}

		/// <summary>
		/// Gets or sets the report definition ID.
		/// </summary>
		public Guid? ReportDefinitionId
		{
			get { return _reportDefinitionId; }
			set
			{
				if (_reportDefinitionId != value)
				{
					_reportDefinitionId = value;
					OnPropertyChanged(nameof(ReportDefinitionId));
				}
			}
		}

		/// <summary>
		/// Navigation - gets or sets the report definition.
		/// </summary>
		public ReportDefinition ReportDefinition
		{
			get { return _reportDefinition; }
			set
			{
				if (_reportDefinition != value)
				{
					_reportDefinition = value;
					_reportDefinitionId = (value != null ? value.Id : default(Guid?));
					OnPropertyChanged(nameof(ReportDefinition));
				}
			}
		}

		/// <summary>
		/// Gets or sets the block ID.
		/// </summary>
		public Guid? BlockId
		{
			get { return _blockId; }
			set { _blockId = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is user defined.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is user defined; otherwise, <c>false</c>.
		/// </value>
		public bool? UserDefined
		{
			get { return _userDefined; }
			set
			{
				if (_userDefined != value)
				{
					_userDefined = value;
					OnPropertyChanged(nameof(UserDefined));
				}
			}
		}

		/// <summary>
		/// Gets or sets the sequence.
		/// </summary>
		public int Sequence
		{
			get { return _sequence; }
			set
			{
				if (_sequence != value)
				{
					_sequence = value;
					OnPropertyChanged(nameof(Sequence));
				}
			}
		}

		/// <summary>
		/// Gets or sets the multi context.
		/// </summary>
		public string MultiContext
		{
			get { return _multiContext; }
			set
			{
				if (_multiContext != value)
				{
					_multiContext = value;
					OnPropertyChanged(nameof(MultiContext));
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is active.
		/// </summary>
		/// <value>
		///   <c>True</c> if this instance is active; otherwise, <c>false</c>.
		/// </value>
		public bool IsActive
		{
			get
			{
				// If this task is for an output scheme, the active state is determined by the scheme itself.
				if (_outputScheme != null)
				{
					return _outputScheme.IsActive;
				}

				// If this task is for a report definition, the active state is determined by the report definition itself.
				if (_reportDefinition != null)
				{
					return _reportDefinition.IsActive;
				}

				// This task is not active.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is allowed to be used.
		/// </summary>
		/// <value>
		///   <c>True</c> if this instance is allowed; otherwise, <c>false</c>.
		/// </value>
		public bool IsAllowed
		{
			get
			{
				// If this task is for an output scheme, the allowed state is determined by the scheme itself.
				if (_outputScheme != null)
				{
					return _outputScheme.IsAllowed;
				}

				// If this task is for a report definition, the allowed state is determined by the report definition itself.
				if (_reportDefinition != null)
				{
					return _reportDefinition.IsAllowed;
				}

				// This task is not allowed.
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the parent gallery id.
		/// </summary>
		/// <value>
		/// The parent gallery id.
		/// </value>
		public Guid? ParentGalleryId
		{
			get { return _parentGalleryId; }
			set { _parentGalleryId = value; }
		}

		#endregion

		#region ILocalizableEntity

		/// <summary>
		/// Gets the localization id
		/// </summary>
		public Guid LocalizationId => Id;

		/// <summary>
		/// Gets the name for UI. Can be either a Task Name or Scheme Name.
		/// </summary>
		public string UiName { get => LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); set => LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }

		/// <summary>
		/// Gets the description for UI.
		/// </summary>
		public string UiDescription { get => LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); set => LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the OutputTask class.
		/// </summary>
		public OutputTask()
		{
			Initialise(true);
		}

		/// <summary>
		/// Initializes a new instance of the OutputTask class.
		/// </summary>
		/// <param name="id">The identifier; A value of Guid.Empty indicates a new entity</param>
		/// <param name="name">The name</param>
		/// <param name="description">The description</param>
		/// <param name="sharedImageId">The shared image id</param>
		/// <param name="action">The action</param>
		/// <param name="taskContextType">The task context type</param>
		/// <param name="outputSchemeId">The output scheme id</param>
		/// <param name="reportDefinitionId">The report definition id</param>
		/// <param name="userDefined">if set to <c>true</c> this instance is user defined.</param>
		/// <param name="blockId">The block id</param>
		/// <param name="timestamp">The timestamp</param>
		/// <param name="sequence">The sequence.</param>
		/// <param name="multiContext">The multi context.</param>
		public OutputTask(Guid id, string name, string description, Guid? sharedImageId, OutputTaskAction action,
			TaskContextType taskContextType, Guid? outputSchemeId, Guid? reportDefinitionId, bool? userDefined, Guid? blockId,
			SqlBinary timestamp, int sequence, string multiContext)
			: base(id)
		{
			_name = name;
			_description = description;
			_sharedImageId = sharedImageId;
			_action = action;
			_taskContextType = taskContextType;
			_outputSchemeId = outputSchemeId;
			_reportDefinitionId = reportDefinitionId;
			_userDefined = userDefined;
			_blockId = blockId;
			TimeStamp = timestamp;
			_sequence = sequence;
			_multiContext = multiContext;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the display name of the entity.
		/// </summary>
		/// <value>
		/// The name of the entity display.
		/// </value>
		public override string EntityDisplayName
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is user defined. Task will be deleted if false
		/// </summary>
		public override bool IsUserDefined
		{
			get { return _userDefined ?? true; }
			set { UserDefined = value; }
		}

		/// <summary>
		/// Serialise the object to the specified serialisation writer.
		/// </summary>
		/// <param name="writer">The serialisation writer</param>
		public override void SaveToXml(XmlWriter writer)
		{
			writer.WriteStartElement("OutputTask");
			writer.WriteElementString("Id", Id.ToString());
			writer.WriteElementString("Name", Name);
			writer.WriteElementString("Description", Description);
			XmlHelper.WriteNullableGuidElement(writer, "SharedImageId", SharedImageId);
			XmlHelper.WriteNullableGuidElement(writer, "ReportDefinitionId", ReportDefinitionId);
			XmlHelper.WriteNullableGuidElement(writer, "OutputSchemeId", OutputSchemeId);
			writer.WriteElementString("Action", Action.ToString());
			writer.WriteElementString("TaskContextType", TaskContextType.ToString());
			writer.WriteElementString("BlockId", BlockId.ToString());
			writer.WriteElementString("Sequence", Sequence.ToString());
			writer.WriteElementString("MultiContext", _multiContext);
			writer.WriteElementString("UserDefined", _userDefined.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads the object from the specified xml node.
		/// </summary>
		/// <param name="node">The xml node</param>
		/// <returns>True if object is loaded; otherwise false</returns>
		public override bool LoadXml(XmlNode node)
		{
			Initialise(false);

			if (node != null)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.LocalName == "OutputTask")
				{
					Guid id = Guid.Empty;
					for (XmlNode elementNode = element.FirstChild; elementNode != null; elementNode = elementNode.NextSibling)
					{
						XmlElement itemElement = elementNode as XmlElement;
						if (itemElement != null && !itemElement.IsEmpty)
						{
							switch (itemElement.LocalName)
							{
								case "Id":
									Guid.TryParse(itemElement.InnerText, out id);
									break;

								case "Name":
									_name = itemElement.InnerText;
									break;

								case "Description":
									_description = itemElement.InnerText;
									break;

								case "SharedImageId":
									_sharedImageId = new Guid(itemElement.InnerText);
									break;

								case "ReportDefinitionId":
									_reportDefinitionId = new Guid(itemElement.InnerText);
									break;

								case "OutputSchemeId":
									_outputSchemeId = new Guid(itemElement.InnerText);
									break;

								case "BlockId":
									_blockId = new Guid(itemElement.InnerText);
									break;

								case "Action":
									OutputTaskAction action;
									if (Enum.TryParse(itemElement.InnerText, out action))
									{
										_action = action;
									}
									break;

								case "TaskContextType":
									TaskContextType taskContextType;
									if (Enum.TryParse(itemElement.InnerText, out taskContextType))
									{
										_taskContextType = taskContextType;
									}
									break;

								case "MultiContext":
									_multiContext = itemElement.InnerText;
									break;

								case "Sequence":
									int sequence;
									if (Int32.TryParse(itemElement.InnerText, out sequence))
									{
										_sequence = sequence;
									}
									break;

								case "UserDefined":
									bool userDefined;
									if (bool.TryParse(itemElement.InnerText, out userDefined))
									{
										_userDefined = userDefined;
									}
									break;
							}
						}
					}

					if (id != Guid.Empty)
					{
						_id = id;
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		/// <param name="useDefaultValue">True to use default, false otherwise</param>
		private void Initialise(bool useDefaultValue)
		{
			_name = string.Empty;
			_description = string.Empty;
			_sharedImageId = null;
			_sharedImage = null;
			_action = OutputTaskAction.Unknown;
			_taskContextType = TaskContextType.None;
			_outputSchemeId = null;
			_outputScheme = null;
			_reportDefinitionId = null;
			_reportDefinition = null;
			_blockId = null;
			_userDefined = useDefaultValue;
			_sequence = -1; //outputs are loaded by gallery, we don't want to set a 0 value here and mess with default sorting order
			_multiContext = string.Empty;
		}

		#endregion
	}
}
