using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// How far an option of a tract (options) model has come, as the model's option data names it
    /// (the names are those of the design program's option states, read by name on import).
    /// </summary>
    public enum OptionState
    {
        NotCoded,
        Overlay,
        Modeled,
        Approved
    }

    /// <summary>
    /// The kind of an option of a tract (options) model, as the model's option data names it: an
    /// elevation (which holds combos), a combo, a plan part or an option.
    /// </summary>
    public enum OptionType
    {
        Elevation,
        Combo,
        PlanPart,
        Option
    }

    /// <summary>
    /// What the options model import and the tract quote copy read and write on an option: its
    /// code, state and kind, the options it excludes, the components of its combo, its items, its
    /// sub-options and its pricing. An option holds items (never sets), so the import fills it as
    /// an item container.
    /// </summary>
    public partial class Option : IItemContainer
    {
        private string _optionCode;
        private OptionState _state;
        private OptionType _optionType;
        private readonly List<Guid> _excludedOptions = new List<Guid>();
        private readonly List<Guid> _optionComboComponents = new List<Guid>();
        private readonly EntityCollection<Item> _items = new EntityCollection<Item>();
        private readonly EntityCollection<Set> _noSets = new EntityCollection<Set>();

        /// <summary>The option's code (its abbreviation in the model).</summary>
        public string OptionCode
        {
            get { return _optionCode; }
            set { Set(ref _optionCode, value); }
        }

        public OptionState State
        {
            get { return _state; }
            set { Set(ref _state, value); }
        }

        public OptionType OptionType
        {
            get { return _optionType; }
            set { Set(ref _optionType, value); }
        }

        /// <summary>The ids of the options this one excludes.</summary>
        public IEnumerable<Guid> ExcludedOptions
        {
            get { return _excludedOptions; }
        }

        /// <summary>The ids of the components (option ids) that make up this option's combo.</summary>
        public IEnumerable<Guid> OptionComboComponents
        {
            get { return _optionComboComponents; }
        }

        /// <summary>The items the option holds.</summary>
        public IEnumerable<Item> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The first pricing record stands for the option, as for a set; with no pricings this is null.
        /// </summary>
        public Pricing Pricing
        {
            get { return _pricings.Count <= 0 ? null : _pricings[0]; }
        }

        /// <summary>
        /// Points the option at the model's option it stands for (the id sub-options name their parent by).
        /// </summary>
        public void SetOptionReferenceId(Guid optionReferenceId)
        {
            Set(ref _optionReferenceId, optionReferenceId, nameof(OptionReferenceId));
        }

        /// <summary>Adds an excluded option once.</summary>
        public void AddExcludedOption(Guid excludedOptionId)
        {
            if (!_excludedOptions.Contains(excludedOptionId))
            {
                _excludedOptions.Add(excludedOptionId);
                OnPropertyChanged(nameof(ExcludedOptions));
            }
        }

        /// <summary>Adds a component of the option's combo once.</summary>
        public void AddOptionComboComponent(Guid componentOptionId)
        {
            if (!_optionComboComponents.Contains(componentOptionId))
            {
                _optionComboComponents.Add(componentOptionId);
                OnPropertyChanged(nameof(OptionComboComponents));
            }
        }

        public EntityCollection<Item> GetItems()
        {
            return _items;
        }

        /// <summary>An option holds no sets: always an empty collection.</summary>
        public EntityCollection<Set> GetSets()
        {
            return _noSets;
        }

        /// <summary>The option that holds this one, else the structure.</summary>
        Guid IItemContainer.ParentId
        {
            get { return _parentId ?? _structureId; }
        }

        /// <summary>The option's sub-options.</summary>
        public EntityCollection<Option> GetOptions()
        {
            return _subOptions;
        }
    }

    /// <summary>
    /// The structure's options, and whether its model is an options (tract) model.
    /// </summary>
    public partial class Structure
    {
        private bool _hasOptionsModel;

        /// <summary>Whether the structure's model was imported from an options (tract) model.</summary>
        public bool HasOptionsModel
        {
            get { return _hasOptionsModel; }
            set { Set(ref _hasOptionsModel, value, nameof(HasOptionsModel)); }
        }

        public EntityCollection<Option> GetOptions()
        {
            return _options;
        }
    }

    /// <summary>
    /// An item held by an option of its structure.
    /// </summary>
    public partial class Item
    {
        private Guid? _optionId;

        /// <summary>The option that holds the item; null when a set or the structure holds it.</summary>
        public Guid? OptionId
        {
            get { return _optionId; }
            set { Set(ref _optionId, value, "OptionId"); }
        }

        public bool IsChildOfOption
        {
            get { return _optionId.HasValue; }
        }

        private long? _optionDbId;

        /// <summary>The database id of the option that holds the item; null when a set or the structure holds it.</summary>
        public long? OptionDbId
        {
            get { return _optionDbId; }
            set { Set(ref _optionDbId, value, "OptionDbId"); }
        }
    }
}
