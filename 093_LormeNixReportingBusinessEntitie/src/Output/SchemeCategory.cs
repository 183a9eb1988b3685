using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
	/// <summary>
	/// Models a scheme category.
	/// </summary>
	[Serializable]
	public class SchemeCategory : BaseLormeNixOwnedEntity, ILocalizableEntity
	{
		#region Private Fields

		private string _name;
		private string _description;
		private Guid? _sharedImageId;
		[Associate("_sharedImageId", true)]
		private SharedImage _sharedImage;
		private int _sequence;
		private EntityCollection<SchemeCategoryRelation> _schemeCategoryRelations;
		[NonSerialized] [ClientOnly] private ReadOnlyCollection<SchemeCategoryRelation> _readOnlySchemeCategoryRelations;
		private Guid? _blockId;

		// The following fields are client side only.
		[NonSerialized] private string _uiName;
		[NonSerialized] private string _uiDescription;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the name.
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
		/// Gets or sets the description.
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
		/// Gets or sets the shared image ID.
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
		/// Navigation - gets or sets the shared image.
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
		/// Gets or sets the block ID.
		/// </summary>
		public Guid? BlockId
		{
			get { return _blockId; }
			set
			{
				if (_blockId != value)
				{
					_blockId = value;
					OnPropertyChanged(nameof(BlockId));
				}
			}
		}

		/// <summary>
		/// Gets the output scheme relations, sorted into scheme sequence order.
		/// </summary>
		/// <value>
		/// The output scheme relations.
		/// </value>
		public ReadOnlyCollection<SchemeCategoryRelation> SchemeCategoryRelations
		{
			get { return _schemeCategoryRelations.LazyCreateReadOnlyCollection(ref _readOnlySchemeCategoryRelations); }
		}

		/// <summary>
		/// Returns the output scheme relations, sorted into scheme sequence order, that are fit to display.
		/// </summary>
		public IReadOnlyList<SchemeCategoryRelation> SelectableSchemeCategoryRelations
		{
			get
			{
				var selectableSchemeCategoryRelations = new EntityCollection<SchemeCategoryRelation>();
				foreach (var schemeCategoryRelation in _schemeCategoryRelations)
				{
					if (schemeCategoryRelation.OutputScheme.IsAllowed && schemeCategoryRelation.OutputScheme.IsActive)
					{
						selectableSchemeCategoryRelations.Add(schemeCategoryRelation);
					}
				}

				return new ReadOnlyObservableCollection<SchemeCategoryRelation>(selectableSchemeCategoryRelations);
			}
		}

		#endregion

		#region ILocalizableEntity

		/// <summary>
		/// Gets the Id of this instance.
		/// </summary>
		public Guid LocalizationId => Id;

		/// <summary>
		/// Gets the <see cref="Name"/>.
		/// </summary>
		public string UiName { get => LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); set => LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }

		/// <summary>
		/// Gets the <see cref="Description"/>.
		/// </summary>
		public string UiDescription { get => LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); set => LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemeCategory class.
		/// </summary>
		public SchemeCategory()
		{
			_schemeCategoryRelations = new EntityCollection<SchemeCategoryRelation>();
		}

		/// <summary>
		/// Initializes a new instance of the SchemeCategory class.
		/// </summary>
		/// <param name="id">The identifier; A value of Guid.Empty indicates a new entity</param>
		/// <param name="name">The name</param>
		/// <param name="description">The description</param>
		/// <param name="sharedImageId">The shared image ID</param>
		/// <param name="sequence">The sequence</param>
		/// <param name="blockId">The block id</param>
		/// <param name="timestamp">The timestamp</param>
		/// <param name="isUserDefined">Whether this instance is user defined</param>
		/// <param name="isActive">Whether this instance is active</param>
		public SchemeCategory(Guid id, string name, string description, Guid? sharedImageId, int sequence, Guid? blockId,
			SqlBinary timestamp, bool isUserDefined, bool isActive)
			: base(id, isUserDefined, isActive)
		{
			_schemeCategoryRelations = new EntityCollection<SchemeCategoryRelation>();

			_name = name;
			_description = description;
			_sharedImageId = sharedImageId;
			_sequence = sequence;
			_blockId = blockId;
			TimeStamp = timestamp;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the output scheme relations, which are editable.
		/// </summary>
		/// <returns>The output scheme relations.</returns>
		public EntityCollection<SchemeCategoryRelation> GetEditableSchemeCategoryRelations()
		{
			return _schemeCategoryRelations;
		}

		/// <summary>
		/// Gets the display name of the entity.
		/// </summary>
		/// <value>The name of the entity display.</value>
		public override string EntityDisplayName
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// Serialise the object to the specified serialisation writer.
		/// </summary>
		/// <param name="writer">The serialisation writer</param>
		public override void SaveToXml(XmlWriter writer)
		{
			writer.WriteStartElement("SchemeCategory");
			writer.WriteElementString("Id", Id.ToString());
			writer.WriteElementString("Name", Name);
			writer.WriteElementString("Description", Description);
			writer.WriteElementString("SharedImageId", SharedImageId.ToString());
			writer.WriteElementString("BlockId", BlockId.ToString());
			writer.WriteElementString("Sequence", Sequence.ToString());
			writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
			writer.WriteElementString("IsActive", IsActive.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads the object from the specified xml node.
		/// </summary>
		/// <param name="node">The xml node</param>
		/// <returns>True if object is loaded; otherwise false</returns>
		public override bool LoadXml(XmlNode node)
		{
			Initialise();

			if (node != null)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.LocalName == "SchemeCategory")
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

								case "BlockId":
									_blockId = new Guid(itemElement.InnerText);
									break;

								case "Sequence":
									int sequence;
									if (Int32.TryParse(itemElement.InnerText, out sequence))
									{
										_sequence = sequence;
									}
									break;

								case "IsUserDefined":
									bool isUserDefined;
									if (bool.TryParse(itemElement.InnerText, out isUserDefined))
									{
										IsUserDefined = isUserDefined;
									}
									break;

								case "IsActive":
									bool isActive;
									if (bool.TryParse(itemElement.InnerText, out isActive))
									{
										IsActive = isActive;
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

		/// <summary>
		/// Returns a list of the scheme category relation ids sorted by sequence.
		/// </summary>
		/// <returns>The sorted relation Ids</returns>
		public override IList<Guid> GetSortedRelationIds()
		{
			var sortedRelationIds = new List<Guid>();

			if (_schemeCategoryRelations != null && _schemeCategoryRelations.Count > 0)
			{
				_schemeCategoryRelations.Sort(SchemeCategoryRelation.CompareBySequence);
				foreach (var schemeCategoryRelation in _schemeCategoryRelations)
				{
					sortedRelationIds.Add(schemeCategoryRelation.OutputSchemeId);
				}
			}

			return sortedRelationIds;
		}

		/// <summary>
		/// Loads the relation objects.
		/// </summary>
		/// <param name="relations">The relations</param>
		public override void LoadRelations(IList<IDataMoverIntegration> relations)
		{
			_schemeCategoryRelations.Clear();
			if (relations != null)
			{
				int sequence = 0;
				foreach (var relation in relations)
				{
					var outputScheme = relation as OutputScheme;
					if (outputScheme != null)
					{
						var schemeCategoryRelation = new SchemeCategoryRelation(Guid.NewGuid(), outputScheme.Id, sequence, null, null);
						schemeCategoryRelation.OutputScheme = outputScheme;
						_schemeCategoryRelations.Add(schemeCategoryRelation);

						sequence++;
					}
				}
			}
		}

		/// <summary>
		/// Sorts the relations according to their sequence, and allows the ListView to be in the same order.
		/// </summary>
		public void SortRelations()
		{
			if (_schemeCategoryRelations != null && _schemeCategoryRelations.Count > 1)
			{
				_schemeCategoryRelations.Sort(SchemeCategoryRelation.CompareBySequence);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Initializes the instance.
		/// </summary>
		private void Initialise()
		{
			_name = string.Empty;
			_description = string.Empty;
			_sequence = 0;
			_sharedImageId = null;
			_sharedImage = null;
			_blockId = null;

			IsUserDefined = true;
			IsActive = true;
		}

		#endregion
	}
}
