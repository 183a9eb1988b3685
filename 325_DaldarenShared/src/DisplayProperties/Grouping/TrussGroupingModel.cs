using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Options
{
    /// <summary>
    /// The kind of an option detail: an elevation (which holds combos), a combo, a plan part or an
    /// option.
    /// </summary>
    public enum OptionType
    {
        Elevation,
        Combo,
        PlanPart,
        Option,
        // Part 185's kinds: the base (root) option of a job, and an option of no kind.
        BaseRoot,
        Undefined,
        // Part 324's option review grid command: an option that is neither an elevation nor a combo.
        Single = Option
    }
}

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// The system's kinds of truss groupings.
    /// </summary>
    public enum SystemTrussGroupingType
    {
        Delivery,
        Production
    }

    /// <summary>
    /// What the option grouping dialog is doing, which its status bar tells.
    /// </summary>
    public enum OptionGroupDialogStatus
    {
        Normal,
        TrussesSelected,
        RemoveMode
    }

    /// <summary>
    /// The order of the grouping's truss list, numbered as the list view's sort orders.
    /// </summary>
    public enum SortTrussOrder : short
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// A command a truss group collection is to carry out.
    /// </summary>
    public enum TrussGroupingCommand
    {
        None,
        AutoGroup
    }

    /// <summary>
    /// How group names are numbered: 1, 2, 3… or A, B, C….
    /// </summary>
    public enum GroupSequence
    {
        Number,
        Letter
    }

    /// <summary>
    /// An object of the option grouping tree (option groups, truss group collections, truss
    /// groups): named, cloned, told its dialog and able to drop a truss.
    /// </summary>
    public interface IOptionGroupedObject : IDisplayProperties, ICloneable
    {
        string Name { get; }

        string GetStatusBarText(OptionGroupDialogStatus status, bool hasOptions);

        void SetDialogParent(DisplayOptionGroupCollectionParent dialogParent);

        /// <summary>
        /// Takes the truss out, returning the grouped trusses taken out.
        /// </summary>
        List<DisplayGroupedEntityProperties> RemoveTruss(IEntityID truss);
    }

    /// <summary>
    /// The settings of a kind of truss grouping (production, delivery): how its groups are named.
    /// </summary>
    [Serializable]
    public class TrussGroupingProperties : PropertiesBase
    {
        private int _groupSequenceStartNum;

        public TrussGroupingProperties(string name)
        {
            Name = name;
            InitializeDefaultValues();
        }

        public string Name { get; set; }

        public GroupSequence GroupSequenceBy { get; set; }

        public bool GroupUseLeadingZero { get; set; }

        /// <summary>
        /// The number of the first group (1 for "1" or "A").
        /// </summary>
        public int GetGroupSequenceStartNum()
        {
            return _groupSequenceStartNum;
        }

        public override void InitializeDefaultValues()
        {
            GroupSequenceBy = GroupSequence.Number;
            GroupUseLeadingZero = false;
            _groupSequenceStartNum = 1;
        }
    }

    /// <summary>
    /// The truss grouping settings of a job: one per kind of grouping (found by name), the truss
    /// list's order and the option grouping's switches.
    /// </summary>
    [Serializable]
    public class TrussGroupingPropertiesContainer : PropertiesBase
    {
        public TrussGroupingPropertiesContainer()
        {
            InitializeDefaultValues();
            foreach (SystemTrussGroupingType type in Enum.GetValues(typeof(SystemTrussGroupingType)))
                Add(new TrussGroupingProperties(DisplayOptionTrussGroupCollection.GetGroupNameFromType(type)));
        }

        public bool RetainSelectedOrder { get; set; }

        public bool MoveTrussOnSelection { get; set; }

        public int SortColumn { get; set; }

        public SortTrussOrder SortOrder { get; set; }

        /// <summary>
        /// Whether trusses are grouped by options (the legacy grid mode of the dialog).
        /// </summary>
        public bool EnableOptionGrouping { get; set; }

        /// <summary>
        /// The settings of the grouping of that name, or null.
        /// </summary>
        public TrussGroupingProperties Find(string name)
        {
            foreach (TrussGroupingProperties properties in this)
            {
                if (properties.Name == name)
                    return properties;
            }
            return null;
        }

        public override void InitializeDefaultValues()
        {
            RetainSelectedOrder = false;
            MoveTrussOnSelection = true;
            SortColumn = 0;
            SortOrder = SortTrussOrder.None;
            EnableOptionGrouping = false;
        }

        /// <summary>
        /// Whether equal trusses of the job are combined into one line (with their quantity) when
        /// the job is handed to the framing model (part 185 copies it to the model's CombineTrusses);
        /// off for a new job, as the list's other switches. A job with an option group always combines.
        /// </summary>
        public bool CombineTrusses { get; set; }
    }

    /// <summary>
    /// An entity (a truss, a wall) as a member of a group: its name and id.
    /// </summary>
    [Serializable]
    public class GroupedEntityProperties : PropertiesBase
    {
        public GroupedEntityProperties()
        {
        }

        public GroupedEntityProperties(Guid entityID, string entityName)
        {
            EntID = entityID;
            Name = entityName;
        }

        protected GroupedEntityProperties(GroupedEntityProperties source)
        {
            if (source != null)
            {
                EntID = source.EntID;
                Name = source.Name;
            }
        }

        public Guid EntID { get; set; }

        public string Name { get; set; }

        public virtual DisplayGroupedEntityProperties CreateDisplayProps()
        {
            return new DisplayGroupedEntityProperties(this);
        }

        public virtual GroupedEntityProperties CreateCopy()
        {
            return new GroupedEntityProperties(this);
        }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
        }
    }

    /// <summary>
    /// A truss in a group: the truss itself, its quantity and the quantity added to it by hand.
    /// </summary>
    [Serializable]
    public class GroupedTrussProperties : GroupedEntityProperties
    {
        public GroupedTrussProperties()
        {
            Quantity = 1;
        }

        protected GroupedTrussProperties(GroupedTrussProperties source) : base(source)
        {
            EntityReference = source.EntityReference;
            Quantity = source.Quantity;
            AdditionalQuantity = source.AdditionalQuantity;
            Span = source.Span;
            Pitch = source.Pitch;
            IsProductionTruss = source.IsProductionTruss;
            Profile = source.Profile;
        }

        /// <summary>The truss's span and pitch, whether it is a production truss, and its outline as drawn in the group (part 204's truss header sets them).</summary>
        public float Span { get; set; }

        public float Pitch { get; set; }

        public bool IsProductionTruss { get; set; }

        [NonSerialized]
        private Daldaren.Shared.DrawingPrimitives.GroupPrimitive _profile;

        public Daldaren.Shared.DrawingPrimitives.GroupPrimitive Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        [NonSerialized]
        private IEntityID _entityReference;

        public IEntityID EntityReference
        {
            get { return _entityReference; }
            set { _entityReference = value; }
        }

        public int Quantity { get; set; }

        public int AdditionalQuantity { get; set; }

        public override DisplayGroupedEntityProperties CreateDisplayProps()
        {
            return new DisplayGroupedTrussProperties(this);
        }

        public override GroupedEntityProperties CreateCopy()
        {
            return new GroupedTrussProperties(this);
        }
    }

    /// <summary>
    /// A grouped entity in the dialogs.
    /// </summary>
    [Serializable]
    public class DisplayGroupedEntityProperties : DisplayPropertiesBase
    {
        public DisplayGroupedEntityProperties(GroupedEntityProperties properties)
        {
            ContainedEntityProps = properties;
        }

        [Browsable(false)]
        public GroupedEntityProperties ContainedEntityProps { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedEntityProps;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return ContainedEntityProps.Name ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// The label the grouped entity is shown by (its grouped name; the truss report keys the
        /// roof trusses' groups by it).
        /// </summary>
        [Browsable(false)]
        public string DisplayLabel
        {
            get { return DisplayPropertyName; }
        }
    }

    /// <summary>
    /// A grouped truss in the dialogs; with the trusses of the same label shown on its row
    /// (CombinedEntities).
    /// </summary>
    [Serializable]
    public class DisplayGroupedTrussProperties : DisplayGroupedEntityProperties
    {
        [NonSerialized]
        private List<DisplayGroupedTrussProperties> _combinedEntities = new List<DisplayGroupedTrussProperties>();

        public DisplayGroupedTrussProperties(GroupedTrussProperties properties) : base(properties)
        {
        }

        /// <summary>
        /// A new row for properties, editable as source is.
        /// </summary>
        public DisplayGroupedTrussProperties(GroupedTrussProperties properties, DisplayGroupedTrussProperties source) : base(properties)
        {
            DisplayEditableQuantities = source.DisplayEditableQuantities;
        }

        [Browsable(false)]
        public GroupedTrussProperties ContainedProps
        {
            get { return (GroupedTrussProperties)ContainedEntityProps; }
        }

        /// <summary>
        /// The other trusses of the same label on this row.
        /// </summary>
        [Browsable(false)]
        public List<DisplayGroupedTrussProperties> CombinedEntities
        {
            get { return _combinedEntities ?? (_combinedEntities = new List<DisplayGroupedTrussProperties>()); }
        }

        /// <summary>
        /// Whether the user may change the row's quantities.
        /// </summary>
        [Browsable(false)]
        public bool DisplayEditableQuantities { get; set; } = true;

        /// <summary>
        /// The additional quantity of the row: this truss's and those combined with it.
        /// </summary>
        [Browsable(false)]
        public int CombinedAdditionalQuantity
        {
            get { return ContainedProps.AdditionalQuantity + CombinedEntities.Sum(e => e.ContainedProps.AdditionalQuantity); }
        }

        public string Label
        {
            get { return ContainedProps.Name; }
        }

        public int AdditionalQuantity
        {
            get { return CombinedAdditionalQuantity; }
        }

        public int Quantity
        {
            get { return ContainedProps.Quantity + CombinedAdditionalQuantity; }
        }
    }
}
