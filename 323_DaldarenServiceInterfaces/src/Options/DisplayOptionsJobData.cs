using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;

namespace Daldaren.ServiceInterfaces.Options
{
    /// <summary>
    /// Holds the option container and the top-level option properties as its items, with the active
    /// option and the option names kept beside them.
    /// </summary>
    [Serializable]
    public sealed class DisplayOptionsJobData : DisplayPropertiesBase
    {
        private Guid _activeOptionID;
        private bool _dataSyncRequired;
        /// <remarks>
        /// Marked NonSerialized to exclude this from being persisted in the optframe or sfdsgn files,
        /// as it is now stored in the SAF.
        /// </remarks>
        [NonSerialized]
        private List<Daldaren.Shared.DisplayProperties.OptionNameItem> _optionNameItems = new List<Daldaren.Shared.DisplayProperties.OptionNameItem>();
        private (Guid OldgModelDataID, Guid NewModelDataID) _modelDataDuplication = (Guid.Empty, Guid.Empty);
        private (Guid ActiveOptionID, Guid ContainerID) _newOptionParentData = (Guid.Empty, Guid.Empty);

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DisplayOptionsJobData() : base()
        {
        }
        /// <summary>
        /// Constructor when called for adding new options set
        /// </summary>
        /// <param name="optionContainer"></param>
        /// <param name="options"></param>
        /// <param name="optionNameItems"></param>
        /// <param name="activeOptionID"></param>
        public DisplayOptionsJobData(DisplayOptionContainerProperties optionContainer, IEnumerable<DisplayOptionProperties> options, IEnumerable<OptionNameItem> optionNameItems, Guid activeOptionID)
        {
            // Names are filled first, then the container, then the options, so the container is
            // the first container item found by OptionContainerProperties.
            _optionNameItems.AddRange(optionNameItems);
            Add(optionContainer);
            AddRange(options);
            _activeOptionID = activeOptionID;
        }

        #region properties
        /// <summary>
        /// Gets the option property name.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            // Both display names come from the localized string table, so they follow the current
            // UI language.
            get { return Strings.Text(Strings.ID.DRAWING_PROPERTIES_OPTION); }
        }
        /// <summary>
        /// Gets the option type name.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }
        /// <summary>
        /// Gets and Sets the ID of the active option.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public Guid ActiveOptionID
        {
            get { return _activeOptionID; }
            set { _activeOptionID = value; }
        }
        /// <summary>
        /// Structure containing script data for duplicating model data
        /// </summary>
        public (Guid OldgModelDataID, Guid NewModelDataID) ModelDataDuplication
        {
            get { return _modelDataDuplication; }
            set {  _modelDataDuplication = value; }
        }
        /// <summary>
        /// Structure containing script data for assigning parents to new options configurations
        /// </summary>
        public (Guid ActiveOptionID, Guid ContainerID) NewOptionParentData
        {
            get { return _newOptionParentData; }
            set { _newOptionParentData = value; }
        }
        /// <summary>
        /// Signals that some of the options values were missing or invalid when parsing from their saved file data for the specific job.
        /// </summary>
        public bool DataSyncRequired
        {
            get { return _dataSyncRequired; }
            set { _dataSyncRequired = value; }
        }
        /// <summary>
        /// Set by the host when the job's options come from a reference job: the option manager
        /// then only shows them and saves no new combos.
        /// </summary>
        public bool ReferenceJobExists { get; set; }
        /// <summary>
        /// Gets the top level option, which contains all of the
        /// Option sets
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DisplayOptionContainerProperties OptionContainerProperties
        {
            // Returns only the first container item, and null when no container has been added.
            get { return this.OfType<DisplayOptionContainerProperties>().FirstOrDefault(); }
        }
        /// <summary>
        /// Gets all of the elevations own properties.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IEnumerable<DisplayOptionProperties> ElevationPropertiesList
        {
            // Only direct items are searched, so elevations nested under other options are not
            // returned.
            get { return this.OfType<DisplayOptionProperties>().Where(op => op.ContainedProperties.OptionType == OptionType.Elevation); }
        }
        /// <summary>
        /// Gets the option combos, all defaulted, but new ones can be added.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IEnumerable<DisplayOptionProperties> OptionComboPropertiesList
        {
            get 
            {
                List<DisplayOptionProperties> comboList = new List<DisplayOptionProperties>();
                // Walks down only through children of type Option. The Contains check keeps an
                // option that is reached twice from being listed twice, though that check grows
                // slower as the list grows.
                void RecursivelyAddCombos(DisplayOptionProperties parent)
                {
                    if (!comboList.Contains(parent))
                        comboList.Add(parent);
                    foreach (DisplayOptionProperties op in parent.OfType<DisplayOptionProperties>().Where(op => op.ContainedProperties.OptionType == OptionType.Option))
                    {
                        RecursivelyAddCombos(op);
                    }
                }

                // Top-level options start the walk; elevations and their subtrees are never
                // visited.
                foreach(DisplayOptionProperties d in this.OfType<DisplayOptionProperties>().Where(op => op.ContainedProperties.OptionType == OptionType.Option))
                {
                    RecursivelyAddCombos(d);
                }

                return comboList;
            }
        }
        /// <summary>
        /// The list of the various unique option names included in the design.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IList<Daldaren.Shared.DisplayProperties.OptionNameItem> OptionNameItems
        {
            get { return _optionNameItems ?? (_optionNameItems = new List<Daldaren.Shared.DisplayProperties.OptionNameItem>()); }
        }
        #endregion
        /// <summary>
        /// Generates a dictionary of all properties objects without a hierarchy structure
        /// </summary>
        /// <returns></returns>
        public Dictionary<Guid, DisplayOptionProperties> GetFlatPropertiesSet()
        {
            // Keys are option IDs. Dictionary.Add throws if the same ID appears twice anywhere in
            // the hierarchy, so IDs must be unique across all levels.
            Dictionary<Guid, DisplayOptionProperties> flatSet = new Dictionary<Guid, DisplayOptionProperties>();
            void RecursivelyAddChildren(DisplayOptionProperties parent)
            {
                foreach (DisplayOptionProperties child in parent.OfType<DisplayOptionProperties>())
                {
                    flatSet.Add(child.ID, child);
                    RecursivelyAddChildren(child);
                }
            }

            // Parents are added before their children, so the order of insertion is depth-first
            // and pre-order.
            foreach (DisplayOptionProperties parentOption in this.OfType<DisplayOptionProperties>())
            {
                flatSet.Add(parentOption.ID, parentOption);
                RecursivelyAddChildren(parentOption);
            }

            return flatSet;
        }

        /// <summary>
        /// Depth-first search by ID over every level. It returns the first match and null when the
        /// ID is absent.
        /// </summary>
        public DisplayOptionProperties this[Guid id] 
        {
            get
            { 
                DisplayOptionProperties SearchChildren(DisplayOptionProperties parent)
                {
                    foreach(DisplayOptionProperties child in parent)
                    {
                        if (child.ID == id)
                            return child;

                        var result = SearchChildren(child);
                        if (result != null)
                            return result;
                    }
                    return null;
                }

                foreach (DisplayOptionProperties parentOption in this.OfType<DisplayOptionProperties>())
                {
                    if (parentOption.ID == id)
                        return parentOption;

                    var result = SearchChildren(parentOption);
                    if (result != null)
                        return result;
                }
                return null;
            }
        }
    }
}
