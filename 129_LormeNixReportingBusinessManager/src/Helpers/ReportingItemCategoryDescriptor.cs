/*
 * Wraps one category entity (a scheme, report definition or report block category) with a display
 * sequence and a selection flag for binding. It raises PropertyChanged when the selection changes
 * or when UpdateEntity is called. The static Build methods create one descriptor per active
 * category from the matching manager. ItemsInCategory builds item descriptors for the category's
 * allowed, active members on first read, or for uncategorized report definitions when the
 * descriptor is marked as no-category, and RefreshItems drops that list so the next read rebuilds
 * it. XML holds only the category id, the sequence and the two flags, and ReadXml resolves the id
 * again by trying the scheme, report definition and block category managers in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System.Xml;
using System.Xml.Schema;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    [Serializable()]
    public class ReportingItemCategoryDescriptor : INotifyPropertyChanged, IXmlSerializable
    {
        #region Definitions
        /// <summary>
        /// Orders descriptors by Sequence and places null before any descriptor; two nulls compare
        /// equal.
        /// </summary>
        internal class ReportingItemCategoryDescriptorBySequenceComparer : IComparer<ReportingItemCategoryDescriptor>
        {
            private static ReportingItemCategoryDescriptorBySequenceComparer _instance;
            /// <summary>
            /// Created on first access and reused afterwards.
            /// </summary>
            public static ReportingItemCategoryDescriptorBySequenceComparer Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new ReportingItemCategoryDescriptorBySequenceComparer();
                    }
                    return _instance;

                }
            }
            public int Compare(ReportingItemCategoryDescriptor x, ReportingItemCategoryDescriptor y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x != null && y == null)
                {
                    return 1;
                }
                else if (x == null && y != null)
                {
                    return -1;
                }
                else
                {
                    return x.Sequence.CompareTo(y.Sequence);
                }
            }
        }
        #endregion

        #region constructors
        // default constructor for xml serialization 
        internal ReportingItemCategoryDescriptor()
        {
        }

        /// <summary>
        /// Descriptor for a regular category, with IsNoCategory false.
        /// </summary>
        public ReportingItemCategoryDescriptor(BaseEntity category, int sequence, bool isSelected)
            : this(category, sequence, isSelected, false)
        { }

        /// <summary>
        /// isNoCategory switches ItemsInCategory to listing report definitions that belong to no
        /// active category.
        /// </summary>
        public ReportingItemCategoryDescriptor(BaseEntity category, int sequence, bool isSelected, bool isNoCategory)
        {
            this._category = category;
            this._sequence = sequence;
            this._isSelected = isSelected;
            this._isNoCategory = isNoCategory;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Raises change notifications for Category and its three typed views so bound consumers
        /// read them again; _category itself is not changed here.
        /// </summary>
        public void UpdateEntity()
        {
            OnPropertyChanged("Category");
            OnPropertyChanged("ReportCategory");
            OnPropertyChanged("SchemeCategory");
            OnPropertyChanged("BlockCategory");
        }

        /// <summary>
        /// Only acts on a list that is already built; when _items is null nothing happens, since
        /// the next read builds fresh descriptors anyway. Every item with the matching Id is
        /// refreshed, not just the first.
        /// </summary>
        public void RefreshItem(Guid itemId)
        {
            if (_items != null)
            {
                foreach (ReportingItemDescriptor item in _items)
                {
                    if (item.Id == itemId)
                    {
                        item.RefreshEntity();
                    }
                }
            }
        }

        /// <summary>
        /// Discards the cached list; ItemsInCategory rebuilds it on its next read.
        /// </summary>
        public void RefreshItems()
        {
            _items = null;
        }

        public static List<ReportingItemCategoryDescriptor> BuildSchemeCategoryList()
        {
            return BuildSchemeCategoryList(null, null);
        }

        /// <summary>
        /// Selection is matched by Id, so a different instance of the same category still counts as
        /// selected. Descriptors follow the manager's GetAllItems order and take their sequence
        /// from each category; inactive categories are omitted.
        /// </summary>
        public static List<ReportingItemCategoryDescriptor> BuildSchemeCategoryList(IList<SchemeCategory> selectedSchemeCategories, PropertyChangedEventHandler changeHandler)
        {
            HashSet<Guid> selectedIds = new HashSet<Guid>();
            if (selectedSchemeCategories != null)
            {
                foreach (SchemeCategory category in selectedSchemeCategories)
                {
                    if (!selectedIds.Contains(category.Id))
                    {
                        selectedIds.Add(category.Id);
                    }
                }
            }
            List<ReportingItemCategoryDescriptor> list = new List<ReportingItemCategoryDescriptor>();
            foreach (SchemeCategory category in ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetAllItems())
            {
                if (category.IsActive)
                {
                    bool isSelected = false;
                    if (selectedIds.Contains(category.Id))
                    {
                        isSelected = true;
                    }
                    ReportingItemCategoryDescriptor descriptor = new ReportingItemCategoryDescriptor(category, category.Sequence, isSelected);
                    if (changeHandler != null)
                    {
                        // The handler is subscribed on every descriptor in the list, so it
                        // receives the IsSelected and UpdateEntity notifications of all of them.
                        descriptor.PropertyChanged += changeHandler.Invoke;
                    }
                    list.Add(descriptor);
                }
            }
            return list;
        }

        public static List<ReportingItemCategoryDescriptor> BuildReportCategoryList()
        {
            return BuildReportCategoryList(null, null);
        }

        /// <summary>
        /// Unlike the scheme list, selection here uses the list's Contains. It therefore depends on
        /// how ReportDefinitionCategory compares for equality, not on Id alone.
        /// </summary>
        public static List<ReportingItemCategoryDescriptor> BuildReportCategoryList(IList<ReportDefinitionCategory> selectedReportCategories, PropertyChangedEventHandler changeHandler)
        {
            List<ReportingItemCategoryDescriptor> list = new List<ReportingItemCategoryDescriptor>();
            foreach (ReportDefinitionCategory category in ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetAllItems())
            {
                if (category.IsActive)
                {
                    bool isSelected = false;
                    if (selectedReportCategories != null && selectedReportCategories.Count > 0)
                    {
                        if (selectedReportCategories.Contains(category))
                        {
                            isSelected = true;
                        }
                    }
                    ReportingItemCategoryDescriptor descriptor = new ReportingItemCategoryDescriptor(category, category.Sequence, isSelected);
                    if (changeHandler != null)
                    {
                        descriptor.PropertyChanged += changeHandler.Invoke;
                    }
                    list.Add(descriptor);
                }
            }
            return list;
        }

        /// <summary>
        /// Takes no selection or handler, so every block descriptor starts unselected and without
        /// subscribers.
        /// </summary>
        public static List<ReportingItemCategoryDescriptor> BuildBlockCategoryList()
        {
            List<ReportingItemCategoryDescriptor> list = new List<ReportingItemCategoryDescriptor>();
            foreach (ReportBlockCategory category in ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().GetAllItems())
            {
                if (category.IsActive)
                {
                    ReportingItemCategoryDescriptor descriptor = new ReportingItemCategoryDescriptor(category, category.Sequence, false);
                    list.Add(descriptor);
                }
            }
            return list;
        }

        #endregion

        #region Members
        private BaseEntity _category;
        private int _sequence;
        private bool _isSelected;
        /// <summary>
        /// Lazily built item descriptors; null means not built yet.
        /// </summary>
        private IList _items;
        private bool _isNoCategory;
        /// <summary>
        /// Set only by ReadXml and kept so that WriteXml can still write the id when no manager
        /// resolved it.
        /// </summary>
        private Guid _categoryId;
        #endregion

        #region Properties

        /// <summary>
        /// Notifies only on an actual change, so setting the same value raises nothing.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        // category can only be set via constructor
        public BaseEntity Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Each typed view returns null unless _category is of that type, and all three return null
        /// when no category was resolved.
        /// </summary>
        public ReportDefinitionCategory ReportCategory
        {
            get { return _category as ReportDefinitionCategory; }
        }

        public SchemeCategory SchemeCategory
        {
            get { return _category as SchemeCategory; }
        }

        public ReportBlockCategory BlockCategory
        {
            get { return _category as ReportBlockCategory; }
        }

        // Sequence can only be set via constructor
        public int Sequence
        {
            get { return _sequence; }
        }

        public bool IsNoCategory
        {
            get { return _isNoCategory; }
        }

        /// <summary>
        /// Built on first read and cached. When the populate step matches no category type, for
        /// example a null _category after ReadXml, _items stays null. Null is then returned, and
        /// the build is tried again on the next read.
        /// </summary>
        public IList ItemsInCategory
        {
            get
            {
                if (_items == null)
                {
                    if (_isNoCategory)
                    {
                        PopulateNoCategory();
                    }
                    else
                    {
                        PopulateItemsInCategory();
                    }
                }
                return _items;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Builds a list only when the wrapped category is a report definition category; for any
        /// other category the result is an empty list. It starts from the ids GetIdsByParent
        /// returns for Guid.Empty and drops every id linked by a relation of an active category.
        /// What remains are report definitions that no active category lists.
        /// </summary>
        private void PopulateNoCategory()
        {
            if (ReportCategory != null)
            {
                if (_items != null)
                {
                    _items.Clear();
                }
                ReportDefinitionManagerBC componentManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();

                HashSet<Guid> allOutputSchemes = new HashSet<Guid>(componentManager.GetIdsByParent(null, Guid.Empty, false, null, false));
                //remove those that have a category
                foreach (ReportDefinitionCategory category in ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetAllItems())
                {
                    if (category.IsActive)
                    {
                        foreach (ReportDefinitionCategoryRelation relation in category.ReportDefinitionCategoryRelations)
                        {
                            allOutputSchemes.Remove(relation.ReportDefinitionId);
                        }
                    }
                }
                // The remaining ids are loaded one by one; missing, inactive or disallowed
                // definitions are skipped, and sequence counts only the added ones. Example: three
                // leftover ids with one inactive give sequences 0 and 1. The order follows the
                // HashSet enumeration, not any stored ordering.
                if (allOutputSchemes.Count > 0)
                {
                    List<ReportingItemDescriptor> list = new List<ReportingItemDescriptor>();
                    int sequence = 0;
                    foreach (Guid id in allOutputSchemes)
                    {
                        ReportDefinition component = componentManager.Get(id);
                        if (component != null && component.IsActive && component.IsAllowed)
                        {
                            list.Add(new ReportingItemDescriptor(component, sequence, false));
                            sequence++;
                        }
                    }

                    _items = list;
                }
            }
            // Guarantees a non-null list, so an empty no-category group is not rebuilt on every
            // read of ItemsInCategory.
            if (_items == null)
            {
                _items = new List<ReportingItemDescriptor>();
            }
        }

        /// <summary>
        /// Tries the category as a scheme, then as a report definition, then as a block category;
        /// the first match decides. For schemes and report definitions the relations are sorted
        /// first, and each item keeps its relation's Sequence. Only allowed and active members are
        /// listed.
        /// </summary>
        private void PopulateItemsInCategory()
        {
            SchemeCategory schemeCategory = _category as SchemeCategory;
            if (schemeCategory != null)
            {
                schemeCategory.SortRelations();
                List<ReportingItemDescriptor> list = new List<ReportingItemDescriptor>();
                foreach (SchemeCategoryRelation relation in schemeCategory.SchemeCategoryRelations)
                {
                    if (relation.OutputScheme.IsAllowed && relation.OutputScheme.IsActive)
                    {
                        list.Add(new ReportingItemDescriptor(relation.OutputScheme, relation.Sequence, false));
                    }
                }
                _items = list;
            }
            else
            {
                ReportDefinitionCategory category = _category as ReportDefinitionCategory;
                if (category != null)
                {
                    category.SortRelations();
                    List<ReportingItemDescriptor> list = new List<ReportingItemDescriptor>();
                    foreach (ReportDefinitionCategoryRelation relation in category.ReportDefinitionCategoryRelations)
                    {
                        if (relation.ReportDefinition.IsAllowed && relation.ReportDefinition.IsActive)
                        {
                            list.Add(new ReportingItemDescriptor(relation.ReportDefinition, relation.Sequence, false));
                        }
                    }
                    _items = list;
                }
                else
                {
                    ReportBlockCategory blockCategory = _category as ReportBlockCategory;
                    if (blockCategory != null)
                    {
                        List<ReportingItemDescriptor> list = new List<ReportingItemDescriptor>();
                        // Block items use their index in ReportBlocks as their sequence, so
                        // filtered blocks leave gaps. Blocks [a, b inactive, c] give sequences 0
                        // and 2.
                        for (int ii = 0, count = blockCategory.ReportBlocks.Count; ii < count; ii++)
                        {
                            ReportBlock block = blockCategory.ReportBlocks[ii];
                            if (block.IsAllowed && block.IsActive)
                            {
                                list.Add(new ReportingItemDescriptor(block, ii, false));
                            }
                        }
                        _items = list;
                    }
                }
            }
        }
        #endregion

        #region Comparison Operators
        /// <summary>
        /// Shared comparer for sorting descriptor lists by Sequence, with null entries first.
        /// </summary>
        public static readonly IComparer<ReportingItemCategoryDescriptor> CompareCategoryBySequence =
            ReportingItemCategoryDescriptorBySequenceComparer.Instance;
        #endregion

        #region INotifyPropertyChanged Members


        /// <summary>
        /// Occurs when a property value changes. 
        /// Used to make binding changes.  
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes any subscribed handlers when a proeprty is changed so that anyone
        /// subscribed can also take action.
        /// </summary>
        /// <param name="propertyName">the name of the property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied, as is usual for IXmlSerializable implementations.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        private const string StartElementTag = "ReportingItemCategoryDescriptor";

        private const string CategoryIdTag = "CategoryId";
        private const string SequenceTag = "Sequence";
        private const string IsSelectedTag = "IsSelected";
        private const string IsNoCategoryTag = "IsNoCategory";

        /// <summary>
        /// Expects the reader on the enclosing element. Inside it, a
        /// ReportingItemCategoryDescriptor element must hold CategoryId, Sequence, IsSelected and
        /// IsNoCategory in exactly that order, because each ReadStartElement throws on any other
        /// element name. Each value is read with its own XmlSerializer, matching how WriteXml wrote
        /// it.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader != null)
            {
                XmlSerializer guidSerializer = new XmlSerializer(typeof(Guid));
                XmlSerializer intSerializer = new XmlSerializer(typeof(int));
                XmlSerializer boolSerlialzer = new XmlSerializer(typeof(bool));
                
                // Captured before Read moves the reader off the enclosing element, since
                // IsEmptyElement would then describe a different node.
                bool isEmpty = reader.IsEmptyElement;
                // Read the Element first
                reader.Read();            // Consume the end tag
                
                if (!isEmpty)
                {
                    // start Element Node start Tag in th enew release
                    reader.ReadStartElement(StartElementTag);

                    // Category Id
                    reader.ReadStartElement(CategoryIdTag);
                    Guid categoryId = (Guid)guidSerializer.Deserialize(reader);
                    reader.ReadEndElement();

                    // Sequence
                    reader.ReadStartElement(SequenceTag);
                    int newSequence = (int)intSerializer.Deserialize(reader);
                    reader.ReadEndElement();

                    // IsSelected
                    reader.ReadStartElement(IsSelectedTag);
                    bool newSelect = (bool)boolSerlialzer.Deserialize(reader);
                    reader.ReadEndElement();

                    //isNoCategory
                    reader.ReadStartElement(IsNoCategoryTag);
                    bool newIsNoCategory = (bool)boolSerlialzer.Deserialize(reader);
                    reader.ReadEndElement();
                    // Fields change only after all four values have been read, so a malformed
                    // document throws before the descriptor is altered. Clearing _items makes
                    // ItemsInCategory rebuild for the loaded category.
                    _items = null;
                    _isSelected = newSelect;
                    _sequence = newSequence;
                    _isNoCategory = newIsNoCategory;
                    _categoryId = categoryId;

                    // The id is tried against the scheme manager first, then report definitions,
                    // then block categories. If none returns an entity, _category ends up null
                    // while _categoryId keeps the id. No PropertyChanged is raised for the new
                    // values.
                    SchemeCategory schemeCategory =
                        ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().Get(categoryId);
                    if (schemeCategory == null)
                    {
                        ReportDefinitionCategory reportCategory =
                            ManagerBCMapper.Instance.
                                GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().Get(
                                categoryId);
                        if (reportCategory == null)
                        {
                            ReportBlockCategory blockCategory = ManagerBCMapper.Instance.
                                GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().Get(categoryId);
                            _category = blockCategory;
                        }
                        else
                        {
                            _category = reportCategory;
                        }
                    }
                    else
                    {
                        _category = schemeCategory;
                    }

                    // Closes the inner ReportingItemCategoryDescriptor element; the next call
                    // closes the enclosing one.
                    reader.ReadEndElement(); 
                }

                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes the inner element and its four children in the order ReadXml expects; the caller
        /// writes the enclosing element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement(StartElementTag);

                // The Id
                writer.WriteStartElement(CategoryIdTag);
                XmlSerializer guidSerializer = new XmlSerializer(typeof(Guid));
                // When _category could not be resolved on read, the stored id is written back.
                guidSerializer.Serialize(writer, _category != null ? _category.Id : _categoryId); 
                writer.WriteEndElement();

                // Sequence
                writer.WriteStartElement(SequenceTag);
                XmlSerializer intSerializer = new XmlSerializer(typeof(int));
                intSerializer.Serialize(writer, _sequence);
                writer.WriteEndElement();

                XmlSerializer boolSerlialzer = new XmlSerializer(typeof(bool));
                // IsSelected
                writer.WriteStartElement(IsSelectedTag);
                boolSerlialzer.Serialize(writer, _isSelected);
                writer.WriteEndElement();
            
                // No Category
                writer.WriteStartElement(IsNoCategoryTag);
                boolSerlialzer.Serialize(writer, _isNoCategory);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
