using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
  /// <summary>
  /// Describes a schemes or report item
  /// </summary>
  public class ReportingItemDescriptor : BaseObservable, IEquatable<ReportingItemDescriptor>, IXmlSerializable
  {
    #region Public comparers

    /// <summary>
    /// Represents an comparers that can only compare the sequence of a reporting item descriptor
    /// </summary>
    public static readonly IComparer<ReportingItemDescriptor> CompareBySequence = ReportingItemDescriptorBySequenceComparer.Instance;

    /// <summary>
    /// Compares reporting item descriptors by their sequence.
    /// </summary>
    internal class ReportingItemDescriptorBySequenceComparer : IComparer<ReportingItemDescriptor>
    {
      /// <summary>
      /// Gets the instance.
      /// </summary>
      /// <value>The instance.</value>
      public static ReportingItemDescriptorBySequenceComparer Instance
      {
        // Lazily creates one shared comparer, which CompareBySequence captures when the type is
        // initialised.
        get
        {
          if(_instance == null)
          {
            _instance = new ReportingItemDescriptorBySequenceComparer();
          }

          return _instance;
        }
      }
      private static ReportingItemDescriptorBySequenceComparer _instance;
      
      /// <summary>
      /// Compares two descriptors by sequence, null being the smallest.
      /// </summary>
      public int Compare(ReportingItemDescriptor x, ReportingItemDescriptor y)
      {
        // Nulls sort before every descriptor, and two nulls count as equal, so a collection may
        // hold null entries while it is sorted.
        if (x == null && y == null)
        {
          return 0;
        }

        if (x != null && y == null)
        {
          return 1;
        }

        if (x == null)
        {
          return -1;
        }

        // Only Sequence is compared, so descriptors with equal sequences compare as 0 whatever
        // item they wrap.
        return x.Sequence.CompareTo(y.Sequence);
      }
    }
    #endregion

    /// <summary>
    /// ReadXml expects these element names in exactly the order WriteXml writes them; renaming or
    /// reordering one breaks reading of XML saved earlier.
    /// </summary>
    private const string StartElementTag = "ReportingItemDescriptor";
    private const string EntityIdTag = "EntityId";
    private const string SequenceTag = "Sequence";
    private const string IsSelectedTag = "IsSelected";
    private const string IsSelectableTag = "IsSelectable";

    #region Fields

    private BaseEntity _item;
    private int _sequence;
    private bool _isSelected;
    private bool _isSelectable;
    private bool _isUserDefined;
    private string _name;
    private string _description;
    private SharedImage _sharedImage;
    private string _uiName;
    private string _uiDescription;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating whether this instance is selected.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
    /// </value>
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        if (_isSelected != value)
        {
          _isSelected = value;
          // The tag constant doubles as the property name, so it must stay equal to "IsSelected"
          // for bindings to see the change.
          OnPropertyChanged(IsSelectedTag);
        }
      }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this instance is selectable.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is selectable; otherwise, <c>false</c>.
    /// </value>
    public bool IsSelectable
    {
      get
      {
        return _isSelectable;
      }
      set
      {
        if (_isSelectable != value)
        {
          _isSelectable = value;
          // The tag constant doubles as the property name, so it must stay equal to
          // "IsSelectable".
          OnPropertyChanged(IsSelectableTag);
        }
      }
    }

    /// <summary>
    /// Gets the name of the item
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
    }

    /// <summary>
    /// Gets the description of the item
    /// </summary>
    public string Description
    {
      get
      {
        return _description;
      }
    }
   
    /// <summary>
    /// Gets the shared image associated to this entity.
    /// </summary>
    public SharedImage SharedImage
    {
      get
      {
        return _sharedImage;
      }
    }

    /// <summary>
    /// Gets the value indicating if the underlying item is a user defined one
    /// </summary>
    public bool IsUserDefined
    {
      get
      {
        return _isUserDefined;
      }
    }

    /// <summary>
    /// Gets the reference of the underlying item.
    /// </summary>
    public BaseEntity Item
    {
      get
      {
        return _item;
      }
    }

    /// <summary>
    /// Gets the Id of the item
    /// </summary>
    public Guid Id
    {
      get
      {
        // Reads through the wrapped entity; every construction path calls LoadWrappedEntity, which
        // throws rather than leaving it unset.
        return _item.Id;
      }
    }

    /// <summary>
    /// Gets the wrapped item as a Scheme if that is the type of the item else returns null
    /// </summary>
    public OutputScheme Scheme
    {
      get
      {
        return _item as OutputScheme;
      }
    }

    /// <summary>
    /// Gets the wrapped item as a report definition if that is the type of the item else returns null
    /// </summary>
    public ReportDefinition Report
    {
      get
      {
        return _item as ReportDefinition;
      }
    }

    /// <summary>
    /// Gets the wrapped item as a report block if that is the type of the item else returns null
    /// </summary>
    public ReportBlock Block
    {
      get
      {
        return _item as ReportBlock;
      }
    }

    /// <summary>
    /// Gets the sequence.
    /// </summary>
    /// <value>The sequence.</value>
    public int Sequence
    {
      get
      {
        return _sequence;
      }
    }

    /// <summary>
    /// User interface name (not searchable, not sortable, can be refactored on page refresh)
    /// For Example, on Main page report or scheme row that have not been out of date update their UI name...
    /// </summary>
    public string UiName { get { return _uiName; } }

    /// <summary>
    /// User interface description (not searchable, not sortable, can be refactored on page refresh)
    /// For Example, on Main page report or scheme row that have not been out of date update their UI name...
    /// </summary>
    public string UiDescription { get { return _uiDescription; } }

    #endregion

    //Parameterless constructor for serialization.
    internal ReportingItemDescriptor()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportingItemDescriptor"/> class.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="sequence">The sequence.</param>
    /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
    public ReportingItemDescriptor(BaseEntity item, int sequence, bool isSelected)
    {
      // Throws ArgumentException unless item is an OutputScheme, ReportDefinition or ReportBlock;
      // a null item also falls to that branch.
      LoadWrappedEntity(item, false);
      _sequence = sequence;
      _isSelected = isSelected;
      // New descriptors are always selectable; only ReadXml can restore a false value.
      _isSelectable = true;      
    }

    /// <summary>
    /// Refreshes and reloads the underlying entity.
    /// </summary>
    public void RefreshEntity()
    {
       // Re-reads the same instance with change notification, so bound views pick up edits made to
       // the entity in place.
       LoadWrappedEntity(_item, true);
    }

    /// <summary>
    /// Sorts the collection by sequence, moving the item with the smallest sequence into each position in turn.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public static void SortObservableCollectionBySequence(
      ObservableCollection<ReportingItemDescriptor> collection)
    {
      if (collection == null)
      {
        throw new ArgumentNullException("collection");
      }
           
      // A selection sort built on Move, so observers receive Move notifications instead of a
      // Reset. It stops one short of the end because the last item is then already in place; empty
      // and one-item collections are left untouched. Example: sequences 3,1,2 become 1,3,2 and
      // then 1,2,3.
      for (int index = 0; index < collection.Count -1; index++)
      {
        //Try to find the item with the smallest sequence 
        //and move it to the current index, do so for each one.
        int smallestIndex = index;
        for (int smallSearchIndex = index + 1; smallSearchIndex < collection.Count; smallSearchIndex++)
        {
          // The strict less-than keeps the first of equal sequences, and Move shifts the others
          // without reordering them, so ties keep their original relative order.
          if (CompareBySequence.Compare(collection[smallSearchIndex], collection[smallestIndex]) < 0)
          {
            smallestIndex = smallSearchIndex;
          }
        }

        if (smallestIndex != index)
        {
          collection.Move(smallestIndex, index);
        }
      }
    }

    /// <summary>
    /// Tries to the get the entities.
    /// </summary>
    /// <typeparam name="TEntity">The type of the entity.</typeparam>
    public static bool TryGetEntities<TEntity>(ICollection<ReportingItemDescriptor> descriptors,out List<TEntity> entities) where TEntity : BaseEntity
    {
      // The list is always created, so callers get a non-null list even when the result is false.
      entities = new List<TEntity>();

      foreach (ReportingItemDescriptor item in descriptors)
      {
        TEntity entity = item.GetEntity<TEntity>();

        if(entity != null)
        {
          entities.Add(entity);
        }
      }

      // False means no descriptor wraps a TEntity, not that the input was empty or invalid.
      return entities.Count > 0;
    }

    /// <summary>
    /// Loads the descriptor.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="notifyChanges"></param>
    /// <exception cref="System.ArgumentException"></exception>
    private void LoadWrappedEntity(BaseEntity entity, bool notifyChanges)
    {
      String entityType = null;
      String name, description;
      SharedImage sharedImage;
      bool isUserDefined;
      String uiName;
      String uiDescription;

      // A type pattern never matches null, so a null entity reaches the default branch and throws.
      switch (entity)
      {
        case OutputScheme outputScheme:
          {
            name = outputScheme.Name;
            description = outputScheme.Description;
            sharedImage = outputScheme.SharedImage;
            isUserDefined = outputScheme.IsUserDefined;
            // This string is also used as the property name raised for the item change, so it must
            // match the Scheme, Report and Block property names.
            entityType = "Scheme";
            break;
          }
        case ReportDefinition reportDefinition:
          {
            name = reportDefinition.Name;
            description = reportDefinition.Description;
            sharedImage = reportDefinition.SharedImage;
            isUserDefined = reportDefinition.IsUserDefined;
            entityType = "Report";
            break;
          }
        case ReportBlock reportDefinition:
          {
            name = reportDefinition.Name;
            description = reportDefinition.Description;
            sharedImage = reportDefinition.SharedImage;
            isUserDefined = reportDefinition.IsUserDefined;
            entityType = "Block";
            break;
          }
        default:
          // The parameter is reported as "item" because the public constructor receives the entity
          // under that name.
          throw new ArgumentException(ReportingResourceHelper.GetResourceString("ReportingItemDescriptor_ArgumentException"), "item");
      }

      // Display texts default to the plain name and description and are replaced only for
      // localizable entities.
      uiName = name;
      uiDescription = description;
      if (entity is ILocalizableEntity lEntity)
      {
        uiName = lEntity.UiName;
        uiDescription = lEntity.UiDescription;
      }

      if (entityType == null)
      {
        _item = entity;
      }
      else if(notifyChanges)
      {
        // Each UpdateProperty call is expected to raise a change notification for its property
        // when the value differs, which is what RefreshEntity relies on.
        UpdateProperty("Name", ref _name, name);
        UpdateProperty("Description", ref _description, description);
        UpdateProperty("SharedImage", ref _sharedImage, sharedImage);
        UpdateProperty("IsUserDefined", ref _isUserDefined, isUserDefined);
        UpdateProperty(entityType, ref _item, entity);
        UpdateProperty("UiName", ref _uiName, uiName);
        UpdateProperty("UiDescription", ref _uiDescription, uiDescription);
      }
      else
      {  
        // Construction and deserialization assign directly, raising no notifications while the
        // object is still being built.
        _name = name;
        _description = description;
        _sharedImage = sharedImage;
        _isUserDefined = isUserDefined;
        _item = entity;
        _uiName = uiName;
        _uiDescription = uiDescription;
      }
    } 
 
    /// <summary>
    /// Gets the Underlying entity of any type.
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    private TEntity GetEntity<TEntity>() where TEntity : BaseEntity
    {
      return _item as TEntity;
    }

    #region IEquatable Implementation

    /// <summary>
    /// Equalses the specified other.
    /// </summary>
    /// <param name="other">The other.</param>
    public bool Equals(ReportingItemDescriptor other)
    {
      // Equality depends only on the wrapped entity's Id; sequence and selection state are
      // ignored.
      return Id.Equals(other.Id);
    }

    #endregion

    #region IXmlSerializable members

    /// <summary>
    /// Required to correctly play with the .Net Serialization method. Unused as we implemented our own methods
    /// Therefore the process is de-coupled. This aproach is also better because it is faster than .Net serialization
    /// </summary>
    /// <returns>Returns the schema.</returns>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Method used to de-serialize an instance of this class.
    /// </summary>
    /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
    public void ReadXml(XmlReader reader)
    {
      if (reader != null)
      {
        XmlSerializer guSerializer = new XmlSerializer(typeof(Guid));
        XmlSerializer intSerializer = new XmlSerializer(typeof(int));
        XmlSerializer boolSerializer = new XmlSerializer(typeof(bool));

        // Checked before Read, because once the reader moves past the wrapper element its
        // emptiness can no longer be read.
        bool isElementEmpty = reader.IsEmptyElement;
        reader.Read();

        if (isElementEmpty == false)
        {
          // The wrapper element holds a nested ReportingItemDescriptor element, the same structure
          // that WriteXml produces.
          reader.ReadStartElement(StartElementTag);

          reader.ReadStartElement(EntityIdTag);
          Guid entityId = (Guid)guSerializer.Deserialize(reader);
          reader.ReadEndElement();

          reader.ReadStartElement(SequenceTag);
          int sequence = (int)intSerializer.Deserialize(reader);
          reader.ReadEndElement();

          reader.ReadStartElement(IsSelectedTag);
          bool isSelected = (bool)boolSerializer.Deserialize(reader);
          reader.ReadEndElement();

          reader.ReadStartElement(IsSelectableTag);
          bool isSelectable = (bool)boolSerializer.Deserialize(reader);
          reader.ReadEndElement();



          // Fields are assigned directly, so no change notifications are raised while reading.
          _isSelectable = isSelectable;
          _isSelected = isSelected;
          _sequence = sequence;

          // Try and retrieve the entity. It could be any of those
          BaseEntity entity = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Get(entityId, null, false);

          if (entity == null)
          {
            entity = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(entityId, null, false);

            if (entity == null)
            {
              entity = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(entityId, null, false);
            }
          }

          // When no manager finds the id, entity is null and this throws ArgumentException, so
          // reading fails rather than leaving a descriptor with no item.
          LoadWrappedEntity(entity, false);

          // Closes the inner descriptor element; the ReadEndElement below closes the wrapper
          // element.
          reader.ReadEndElement();
        }
        // Runs only for a non-empty wrapper; for an empty one, the Read above has already consumed
        // it.
        reader.ReadEndElement();
      }
    }

    /// <summary>
    /// Method used to serialize an instance of this class.
    /// </summary>
    /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> object for managing document sections and generation events.</param>
    public void WriteXml(XmlWriter writer)
    {
      if (writer != null)
      {
        // Writes an inner element inside the wrapper that the caller opened, matching the two
        // levels ReadXml consumes.
        writer.WriteStartElement(StartElementTag);

        writer.WriteStartElement(EntityIdTag);
        XmlSerializer guSerializer = new XmlSerializer(typeof(Guid));
        // Only the entity Id is stored; ReadXml reloads the entity itself through the managers.
        guSerializer.Serialize(writer, _item.Id);
        writer.WriteEndElement();

        writer.WriteStartElement(SequenceTag);
        XmlSerializer intSerializer = new XmlSerializer(typeof(int));
        intSerializer.Serialize(writer, _sequence);
        writer.WriteEndElement();

        XmlSerializer boolSerializer = new XmlSerializer(typeof(bool));
        writer.WriteStartElement(IsSelectedTag);
        boolSerializer.Serialize(writer, _isSelected);
        writer.WriteEndElement();

        writer.WriteStartElement(IsSelectableTag);
        boolSerializer.Serialize(writer, _isSelectable);
        writer.WriteEndElement();

        writer.WriteEndElement();
      }
    } 

    #endregion 
  }
} 
