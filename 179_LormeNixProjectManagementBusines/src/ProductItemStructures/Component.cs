namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using global::LormeNix.Common.BusinessEntities.OperationsCostsManagement;
    using global::LormeNix.Defaults;
    using global::LormeNix.EntityTypes;
    using global::LormeNix.Foundation.Utilities;
    using global::LormeNix.Foundation.Utilities.Collections;
    using global::LormeNix.Infrastructure.Entity;
    using global::LormeNix.ProjectManagement.BusinessEntities.Shared;
    using global::LormeNix.ProjectManagement.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Xml;

    /// <summary> Base class for all Components in a Project. This includes Sheathings, Trusses, Subassemblies, and Plates.  
    /// Components inherit from BasicEntityType and the derived classes are all of type SimpleFramingComponent.  
    /// SimpleFramingComponents are composed of ComponentMembers, which by default have EntityType of SOLIDLINE.
    /// SimpleFramingComponent (i.e BasicEntityType), ComponentMember and EntityType will make up the basic framing component "AKBC Object Model". 
    /// </summary>
    [Serializable]
    public abstract class Component : BaseEntity, ICacheable
    {
        private const string ComponentMembersFieldName = "_componentMembers";
        private ProductCategoryEnum _productType;
        private string _componentCategoryName;
        /// <summary>
        /// New components start at version 1.
        /// </summary>
        private int? _version = 1;
        private Guid? _entityTypeId;
        private bool _designIsLocked;
        private string _filePath;
        /// <summary>
        /// This starts empty rather than null, which CompareRegionalAttributes relies on to skip
        /// comparison.
        /// </summary>
        private string _regionalAttributes = string.Empty;
        private EntityTypeResults _entityTypeResults;
        private EntityTypeUsageCategory _usageCategory;
        private string _entityTypeName;
        private byte _ply;
        private double _numberOfSheathingSheets;
        private double _studSpacing;
        private string _syncVersion;
        private byte _rippedBevel;
        private double _shippingLength;
        private double _shippingHeight;
        private SimpleDesignStatus? _designStatus;
        private Guid? _mvMasterTrussId;
        private string _name;
        private SetRelationship _setRelationship;
        private ProductCategoryEnum _productionMethod;
        private double _alternateHeight;
        private double _alternateLength;
        private double _rotationAngle;
        private long _itemsId;
        private EntityCollection<ComponentMember> _componentMembers = new EntityCollection<ComponentMember>();
        private bool _isWallComponent;
        private Guid? _componentFilesId;

        /// <summary>
        /// used when calling Set(ref... in setters to prevent the copying of the Component from sending property change notification.
        /// </summary>
        [NonSerialized]
        protected bool _ignoreChangeNotifications;

        /// <summary>
        /// The length of the component.
        /// </summary>
        public abstract double Length { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        protected Component()
        {
            // This reallocates the collection already created by the field initializer, giving an
            // empty member list.
            this._componentMembers = new EntityCollection<ComponentMember>();
        }

        /// <summary>
        /// Constructor to create a new Component.
        /// </summary>
        /// <param name="id">This Guid is this Node's Id in an XML document.</param>
        protected Component(Guid id)
            : this()
        {
            // No notification is raised, because the field is written directly.
            this._id = id;
        }

        /// <summary>
        /// Copy Constructor.
        /// New Id and DatabaseId's are generated for this Entity and all child objects when copying.
        /// </summary>
        /// <param name="toCopy">The Component to copy from.</param>
        protected Component(Component toCopy)
            : base(toCopy._id, toCopy._databaseId)
        {
            // The copy keeps the source's Id and DatabaseId from the base constructor.
            // CopyContentsTo then assigns them again from the source.
            CopyToEntityContext context = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(this.GetType()), CopyMethod.Deep, CopyIgnoreFields.ChildEntities);
            toCopy.CopyContentsTo(context, this);
        }

        /// <summary>
        /// The link between Components and Items.
        /// </summary>
        public long ItemsId
        {
            get
            {
                return this._itemsId;
            }

            set
            {
                this.Set(ref _itemsId, value, nameof(ItemsId));
            }
        }

        /// <summary>
        /// Manual detail entered
        /// </summary>
        public double AlternateHeight
        {
            get
            {
                return this._alternateHeight;
            }

            set
            {
                this.Set(ref _alternateHeight, value, nameof(AlternateHeight));
            }
        }

        /// <summary>
        /// Manual detail entered
        /// </summary>
        public double AlternateLength
        {
            get
            {
                return this._alternateLength;
            }

            set
            {
                this.Set(ref _alternateLength, value, nameof(AlternateLength));
            }
        }

        /// <summary>
        /// The Rotation Angle.
        /// </summary>
        public double RotationAngle
        {
            get
            {
                return this._rotationAngle;
            }

            set
            {
                this.Set(ref _rotationAngle, value, nameof(RotationAngle));
            }
        }

        /// <summary>
        /// For Example: handNailWallSet or machineNailTruss
        /// </summary>
        public ProductCategoryEnum ProductionMethod
        {
            get
            {
              return this._productionMethod;
            }

            set
            {
                this.Set(ref _productionMethod, value, nameof(ProductionMethod));
            }
        }

        /// <summary>
        /// The value of the ProductionMethod property, converted to a CostProductCategoryEnum.
        /// </summary>
        public CostProductCategoryEnum ProductionMethodAsCostProductCategoryEnum
        {
            get
            {
                // The conversion is by enum name, so a ProductCategoryEnum value needs a member
                // with the same name in CostProductCategoryEnum.
                return EnumHelper.Parse<CostProductCategoryEnum>(this._productionMethod.ToString());
            }
        }

        /// <summary>
        /// This is the object holding the information related to the set, which this component can belong to.
        /// </summary>
        public SetRelationship SetRelationship
        {
            get
            {
                return this._setRelationship;
            }

            set
            {
                this.Set(ref _setRelationship, value, nameof(SetRelationship));
            }
        }

        /// <summary>
        /// A list of the ComponentMembers for this Component
        /// </summary>
        public EntityCollection<ComponentMember> ComponentMembers
        {
            get
            {
                return this._componentMembers;
            }
        }

        /// <summary>
        /// The version of the Component.
        /// </summary>
        public int? Version
        {
            get
            {
                return this._version;
            }

            set
            {
                this.Set(ref _version, value, nameof(Version));
            }
        }

        /// <summary>
        /// Whether the Component is Locked (truth = Locked).
        /// </summary>
        public bool DesignIsLocked
        {
            get
            {
                return this._designIsLocked;
            }

            set
            {
                this.Set(ref _designIsLocked, value, nameof(DesignIsLocked));
            }
        }

        /// <summary>
        /// The type of component (i.e. RoofTruss)
        /// </summary>
        public ProductCategoryEnum ProductType
        {
            get
            {
                return this._productType;
            }

            set
            {
                this.Set(ref _productType, value, nameof(ProductType));
            }
        }

        /// <summary>
        /// The value of the ProductType property, converted to a CostProductCategoryEnum.
        /// </summary>
        public CostProductCategoryEnum ProductTypeAsCostProductCategoryEnum
        {
            get
            {
                // The conversion is by enum name, as in ProductionMethodAsCostProductCategoryEnum.
                return EnumHelper.Parse<CostProductCategoryEnum>(this._productType.ToString());
            }
        }

        /// <summary>
        /// File Path to proprietary Truss file that this truss represents.  
        /// </summary>
        public string FilePath
        {
            get
            {
                return this._filePath;
            }

            set
            {
                this.Set(ref _filePath, value, nameof(FilePath));
            }
        }

        /// <summary>
        /// Can be thought of as an xml strorage area for information that is 
        /// important only to German Design.
        /// Holds information such as missing roof sheathing missing and master truss setup.
        /// </summary>
        public string RegionalAttributes
        {
            get
            {
                return this._regionalAttributes;
            }

            set
            {
                // Set returns true only when the value actually changed. Re-assigning the same
                // string therefore does not re-parse, and does not reset MVMasterTrussId or
                // SetRelationship.
                if (this.Set(ref _regionalAttributes, value, nameof(RegionalAttributes)))
                {
                    // Parsing rewrites MVMasterTrussId and SetRelationship from the XML. Any
                    // values set on those properties before this point are replaced, or cleared to
                    // null.
                    this.ParseRegionalXml();
                }
            }
        }

        /// <summary>
        /// This field holds the entity type name.  An example would be WallLink.
        /// </summary>
        public string EntityTypeName
        {
            get
            {
                return this._entityTypeName;
            }

            set
            {
                this.Set(ref _entityTypeName, value, nameof(EntityTypeName));
            }
        }

        /// <summary> Gets or sets the overall height of the truss.
        /// </summary>
        /// <value>The overall height.</value>
        public virtual double? OverallHeight
        {
            get;
            set;
        }

        /// <summary> Gets or sets the span of the lower chord of the component.
        /// </summary>
        /// <value>The base span.  Base Span would be the Bottom Chord.</value>
        public virtual double BaseSpan { get; set; }

        /// <summary> Gets the span.
        /// </summary>
        /// <value>The span.  Span would be the Top Chord.</value>
        public virtual double Span
        {
            get;
        }

        /// <summary>
        /// represents the length of the shipping dimension for the component.
        /// </summary>
        public double ShippingLength
        {
            get
            {
                return this._shippingLength;
            }

            set
            {
                this.Set(ref _shippingLength, value, nameof(ShippingLength));
            }
        }

        /// <summary>
        /// Represents the height of the shipping dimension for the component.
        /// </summary>
        public double ShippingHeight
        {
            get
            {
                return this._shippingHeight;
            }

            set
            {
                this.Set(ref _shippingHeight, value, nameof(ShippingHeight));
            }
        }

        /// <summary>
        /// is the shipping ply.
        /// </summary>
        public byte Ply
        {
            get
            {
                return this._ply;
            }

            set
            {
                this.Set(ref _ply, value, nameof(Ply));
            }
        }

        /// <summary>
        /// Signifies to the Shop whether a truss is Designed, Building, Engineered, or Erected.
        /// </summary>
        public SimpleDesignStatus? DesignStatus
        {
            get
            {
                return this._designStatus;
            }

            set
            {
                this.Set(ref _designStatus, value, nameof(DesignStatus));
            }
        }

        /// <summary>
        /// is the number of sheets needed to sheathe this component.
        /// </summary>
        public double NumberOfSheathingSheets
        {
            get
            {
                return this._numberOfSheathingSheets;
            }

            set
            {
                this.Set(ref _numberOfSheathingSheets, value, nameof(NumberOfSheathingSheets));
            }
        }

        /// <summary>
        /// Gets the sheathing area
        /// </summary>
        /// <value>The sheathing area.</value>
        public virtual double SheathingArea { get; }

        /// <summary>
        /// used to store the Guid for a potential Build Up Master Truss so the Component will be excluded from the exact match of the truss for BOM row consolidation 
        /// and the truss that the Component belongs to will be included as a parent of the BOM item within the bill of material report.
        /// </summary>
        public Guid? MVMasterTrussId
        {
            get
            {
                return this._mvMasterTrussId;
            }

            set
            {
                this.Set(ref _mvMasterTrussId, value, nameof(MVMasterTrussId));
            }
        }

        /// <inheritdoc />
        /// <summary> Determines whether this instance is roof truss.</summary>
        /// <returns><c>true</c> if this instance is roof truss; otherwise, <c>false</c>.</returns>
        public bool IsRoofTruss => this._productType == ProductCategoryEnum.RoofTrusses;

        /// <inheritdoc />
        /// <summary>Determines whether this instance is floor truss.</summary>
        /// <returns><c>true</c> if this instance is floor truss; otherwise, <c>false</c>.</returns>
        public bool IsFloorTruss => this._productType == ProductCategoryEnum.FloorTrusses;

        /// <inheritdoc />
        /// <summary>Determines whether this instance is wall panel.</summary>
        /// <returns><c>true</c> if this instance is wall panel; otherwise, <c>false</c>.</returns>
        public bool IsWallPanel => this._productType == ProductCategoryEnum.WallPanels;

        /// <summary>
        ///     Gets the name of the component category.
        /// </summary>
        /// <value>The name of the component category.</value>
        public string ComponentCategoryName
        {
            get
            {
                return this._componentCategoryName;
            }

            set
            {
                this.Set(ref _componentCategoryName, value, nameof(ComponentCategoryName));
            }
        }

        /// <summary>
        /// Id for the entity type of the design.
        /// </summary>
        public Guid? EntityTypeId
        {
            get
            {
                return this._entityTypeId;
            }

            set
            {
                this.Set(ref _entityTypeId, value, nameof(EntityTypeId));
            }
        }

        /// <summary>
        /// entity type results.
        /// </summary>
        public EntityTypeResults EntityTypeResults
        {
            get { return this._entityTypeResults; }
            set { this.Set(ref _entityTypeResults, value, nameof(EntityTypeResults)); }
        }

        /// <summary>
        /// The category of the entity type.
        /// </summary>
        public EntityTypeUsageCategory UsageCategory
        {
            get { return this._usageCategory; }
            set { this.Set(ref _usageCategory, value, nameof(UsageCategory)); }
        }

        /// <summary> Gets the name of the component.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                // Names longer than 50 characters are cut, not rejected. For example, a
                // 60-character name is stored as its first 50 characters. Null is stored as null.
                if (value != null && value.Length > 50)
                {
                    value = value.Substring(0, 50);
                }

                this.Set(ref _name, value, nameof(Name));
            }
        }

        /// <summary> Overall height of the framing components.
        /// </summary>
        /// <returns>The overall height.</returns>
        public double Height
        {
            // A null OverallHeight reads as 0.
            get => this.OverallHeight ?? default;
            set
            {
                // Assigning OverallHeight raises no notification here, so Height notifies
                // explicitly.
                this.OverallHeight = value;
                this.OnPropertyChanged(() => this.Height);
            }
        }

        /// <summary>
        /// The thickness for wall sheathing
        /// </summary>
        public virtual double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the stud spacing used for the Wall via Create Walls from Top Plate Lines.
        /// </summary>
        public double StudSpacing
        {
            get
            {
                return this._studSpacing;
            }

            set
            {
                this.Set(ref _studSpacing, value, nameof(StudSpacing));
            }
        }

        /// <summary>
        /// is the sync version this component has been processed against
        /// </summary>
        public string SyncVersion
        {
            get
            {
                return this._syncVersion;
            }

            set
            {
                this.Set(ref _syncVersion, value, nameof(SyncVersion));
            }
        }

        /// <summary>
        /// Supported values: None = 0, Pitch = 1, Scarf = 2.  
        /// This value represents the ripped bevel.
        /// </summary>
        public byte RippedBevel
        {
            get
            {
                return this._rippedBevel;
            }

            set
            {
                this.Set(ref _rippedBevel, value, nameof(RippedBevel));
            }
        }

        /// <summary>
        /// Flag to identify a Component as a wall component.
        /// </summary>
        public bool IsWallComponent
        {
            get
            {
                return this._isWallComponent;
            }

            set
            {
                this.Set(ref _isWallComponent, value, nameof(IsWallComponent));
            }
        }

        /// <summary>
        /// The id of the Component file which holds binary information about this component (i.e. image)
        /// </summary>
        public Guid? ComponentFilesId
        {
            get
            {
                return this._componentFilesId;
            }

            set
            {
                this.Set(ref _componentFilesId, value, nameof(ComponentFilesId));
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this component is a truss library via if the ComponentFilesId has a value.
        /// </summary>
        public bool IsTrussLibrary => this._componentFilesId.HasValue;

        /// <inheritdoc />
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            // Copying happens in two phases. Scalar properties are assigned through their setters
            // first, then child state (EntityTypeResults and members) is cloned. Notifications are
            // muted only when the context skips child entities, and are switched back on at the
            // end.
            var component = (Component)target;
            component._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChildEntities);
            component.Id = this._id;
            component.DatabaseId = this._databaseId;
            component.HasChildChanged = this.HasChildChanged;
            component.TimeStamp = this.TimeStamp;
            component.ProductType = this._productType;
            component.Version = this._version;
            component.ComponentCategoryName = this._componentCategoryName;
            component.EntityTypeId = this._entityTypeId;
            component.DesignIsLocked = this._designIsLocked;
            component.FilePath = this._filePath;
            component.UsageCategory = this._usageCategory;
            component.EntityTypeName = this._entityTypeName;
            component.Ply = this._ply;
            component.NumberOfSheathingSheets = this._numberOfSheathingSheets;
            component.StudSpacing = this._studSpacing;
            component.SyncVersion = this._syncVersion;
            component.RippedBevel = this._rippedBevel;
            component.ShippingLength = this._shippingLength;
            component.ShippingHeight = this._shippingHeight;
            component.DesignStatus = this._designStatus;
            // This must stay before the MVMasterTrussId and SetRelationship assignments. Setting
            // RegionalAttributes re-parses the XML and overwrites both of them, so the later lines
            // make the source's own values win.
            component.RegionalAttributes = this._regionalAttributes;
            component.MVMasterTrussId = this._mvMasterTrussId;
            component.Name = this._name;
            component.SetRelationship = this._setRelationship;
            component.ProductionMethod = this._productionMethod;
            component.Height = this.Height;
            component.AlternateHeight = this._alternateHeight;
            component.AlternateLength = this._alternateLength;
            component.RotationAngle = this._rotationAngle;
            component.ItemsId = this._itemsId;
            component.IsWallComponent = this._isWallComponent;
            component.ComponentFilesId = this._componentFilesId;

            // A null EntityTypeResults stays null on the copy.
            component.EntityTypeResults = (EntityTypeResults)this._entityTypeResults?.Clone();
            // Members are deep-cloned, so the copy does not share member instances with the
            // source.
            component._componentMembers = CloningHelper.DeepCloneList(this._componentMembers);
            // Notifications are re-enabled after the copy, so later edits to the copy notify
            // normally.
            component._ignoreChangeNotifications = false;

            return true;
        }
        
        /// <summary>Invoke PropertyChanged Event.
        /// </summary>
        /// <param name="propertyName">the name of the property that changed.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // While copying, this suppresses every notification that goes through Set, including
            // those raised by Height.
            if (!this._ignoreChangeNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Returns false only when the base check finds nothing and every listed field matches.
        /// Doubles are compared within the Regular tolerance rather than exactly. A target that is
        /// not a Component always counts as changed.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            if (base.CheckIfHasChanges(context, target).GetValueOrDefault())
            {
                return true;
            }

            if (target is Component comp)
            {
                // A null category or null SetRelationship on this instance is treated as matching
                // whatever the target holds. The comparison is not symmetric.
                if (this._version == comp._version &&
                    (this._componentCategoryName == null || this._componentCategoryName.Equals(comp.ComponentCategoryName)) &&
                    this._designIsLocked == comp._designIsLocked &&
                    this._productType == comp._productType &&
                    this._designStatus == comp.DesignStatus &&
                    this._entityTypeId.Equals(comp._entityTypeId) &&
                    Equals(this.EntityTypeResults, comp.EntityTypeResults) &&
                    this._usageCategory == comp._usageCategory &&
                    this._mvMasterTrussId.Equals(comp._mvMasterTrussId) &&
                    (this._setRelationship == null || this._setRelationship.Equals(comp._setRelationship)) &&
                    this._productionMethod == comp._productionMethod &&
                    PrecisionHelper.IsWithinTolerance(this._shippingLength, comp._shippingLength, PrecisionHelper.PropertyType.Regular) &&
                    PrecisionHelper.IsWithinTolerance(this._shippingHeight, comp._shippingHeight, PrecisionHelper.PropertyType.Regular) &&
                    this._ply == comp._ply &&
                    PrecisionHelper.IsWithinTolerance(this._numberOfSheathingSheets, comp._numberOfSheathingSheets, PrecisionHelper.PropertyType.Regular) &&
                    PrecisionHelper.IsWithinTolerance(this._studSpacing, comp._studSpacing, PrecisionHelper.PropertyType.Regular) &&
                    this._syncVersion == comp._syncVersion &&
                    this._rippedBevel == comp._rippedBevel &&
                    !this.CompareRegionalAttributes(comp))
                {
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <inheritdoc />
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> childChanges;

            // The members collection is diffed under ComponentMembersFieldName. That name has to
            // keep matching the field name of _componentMembers.
            if (BaseEntity.TryCastToEntityType(other, out Component otherComponent))
            {
                // A null result from the base is replaced with an empty collection, so member
                // changes always have somewhere to go.
                childChanges = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                this.AddChildChanges(childChanges, context, ComponentMembersFieldName, this._componentMembers, otherComponent?.ComponentMembers); 
            }
            else
            {
                // When the other entity is not a Component, no child changes are reported at all,
                // not even the base ones.
                childChanges = new LinkedCollection<ChangedEntity>();
            }

            return childChanges;

        }

        /// <inheritdoc />
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            ((Component)copy)._componentMembers = new EntityCollection<ComponentMember>(this._componentMembers.Select(cp => (ComponentMember)cp.GetCopy(idDictionary)).ToArray());
        }

        /// <summary>
        ///     Parses the regional XML.
        ///     Member fields populated include sheathing and master truss values.
        /// </summary>
        private void ParseRegionalXml()
        {
            // Each child element of the document root becomes one name/text pair. A second element
            // with the same name makes Dictionary.Add throw, and malformed XML makes LoadXml
            // throw. Either exception escapes the RegionalAttributes setter.
            var attributes = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(this.RegionalAttributes))
            {
                // With XmlResolver set to null, no external DTDs or entities are fetched while
                // loading.
                var regionalAttributes = new XmlDocument { XmlResolver = null };
                regionalAttributes.LoadXml(this.RegionalAttributes);

                foreach (XmlNode choice in regionalAttributes.DocumentElement.ChildNodes)
                {
                    attributes.Add(choice.Name, choice.InnerText);
                }
            }

            // When the attributes are null, empty, or have a root with no child elements, both
            // derived properties are cleared.
            if (attributes.Any())
            {
                var mvValue = (Guid?)null;
                // A missing, unparsable or all-zero Guid is stored as null, never as Guid.Empty.
                if (attributes.ContainsKey("MVMasterTrussId") && Guid.TryParse(attributes["MVMasterTrussId"], out var id) && id != Guid.Empty)
                {
                    mvValue = id;
                }

                this.MVMasterTrussId = mvValue;

                var parsedTypeWorked = false;
                var parsedNumberWorked = false;
                var definingIdWorked = false;
                var parsedType = default(EntitySetType);
                var parsedNumber = default(int);
                var definingId = Guid.Empty;

                parsedTypeWorked = attributes.ContainsKey("SetInfoSetType") && Enum.TryParse(attributes["SetInfoSetType"], out parsedType);
                parsedNumberWorked = attributes.ContainsKey("SetInfoSetNumber") && int.TryParse(attributes["SetInfoSetNumber"], out parsedNumber);
                definingIdWorked = attributes.ContainsKey("SetInfoSetDefiningTrussId") && Guid.TryParse(attributes["SetInfoSetDefiningTrussId"], out definingId);

                // A SetRelationship is built only when all three values parse and the set type is
                // not the enum default. Otherwise any existing relationship is dropped. For
                // example, SetInfoSetNumber "3" with a valid type and defining id gives a
                // relationship with number 3, but "3a" gives null.
                if (parsedTypeWorked && parsedType != default(EntitySetType) && parsedNumberWorked && definingIdWorked)
                {
                    this.SetRelationship = new SetRelationship(parsedType, parsedNumber, definingId);
                }
                else
                {
                    this.SetRelationship = null;
                }
            }
            else
            {
                this.MVMasterTrussId = null;
                this.SetRelationship = null;
            }
        }

        /// <summary>
        /// Compares the Regional Roof Sheathing Attributes (and 2019.1 addition of a Master information) at the truss level.
        /// </summary>
        private bool CompareRegionalAttributes(Component modifiedComponent)
        {
            // A component with no regional attributes never reports a regional difference, even
            // when the other component has some.
            if (this._regionalAttributes == string.Empty)
            {
                return false;
            }

            string attributeValue = string.Empty;
            string modifiedAttributeValue = string.Empty;
            var currentAttributeDict = this.GetRegionalAttributeDict();
            var modifiedAttributeDict = modifiedComponent.GetRegionalAttributeDict();

            // Only keys present in both dictionaries are compared, using an ordinal,
            // case-sensitive compare. Keys that exist on one side only do not count as a change.
            foreach (var attributeItem in currentAttributeDict)
            {
                if (modifiedAttributeDict.TryGetValue(attributeItem.Key, out modifiedAttributeValue) && currentAttributeDict.TryGetValue(attributeItem.Key, out attributeValue))
                {
                    if (string.Compare(attributeValue, modifiedAttributeValue) != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the class level Regional attributes into a Dict.
        /// </summary>
        private Dictionary<string, string> GetRegionalAttributeDict()
        {
            var attributes = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(this.RegionalAttributes))
            {
                var regionalAttributes = new XmlDocument { XmlResolver = null };
                regionalAttributes.LoadXml(this.RegionalAttributes);

                foreach (XmlNode choice in regionalAttributes.DocumentElement.ChildNodes)
                {
                    attributes.Add(choice.Name, choice.InnerText);
                }
            }

            return attributes;
        }
    }
}
