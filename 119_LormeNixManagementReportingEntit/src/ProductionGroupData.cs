using LormeNix.Common.BusinessEntities.FilterConfiguration;

using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// This class represents shared information for production groups throughout the Management Reporting module.
    /// </summary>
    public class ProductionGroupData : GroupData, IUserDefinedFields
    {
        /// <summary>
        /// The project id is fixed when the group is built and has no setter, so a group cannot be
        /// moved to another project after construction.
        /// </summary>
        private long _projectId;
        /// <summary>
        /// The structure id is nullable, so a group may exist without a structure; readers must
        /// check HasValue before using it.
        /// </summary>
        private long? _structureId;
        private string _cuttingSortFile;
        private string _productionDetailsGroupType;
        private string _workStation;
        /// <summary>
        /// This dictionary is created empty in the constructor, but the public setter can replace
        /// it, including with null, so readers cannot assume it is non-null.
        /// </summary>
        private Dictionary<string, object> _userDefinedFields;
        /// <summary>
        /// The totals below are not computed here. They stay zero until a caller sets them, so a
        /// zero may mean either nothing was counted or nothing was assigned.
        /// </summary>
        private int _totalComponentQuantity;
        private int _totalUniqueDesigns;
        private int _totalComponentLumberPieces;
        /// <summary>
        /// The maximum shipping sizes are plain floats with no check that they are non-negative or
        /// in any given unit. Whoever sets them decides the unit.
        /// </summary>
        private float _maximumShippingHeight;
        private float _maximumShippingLength;
        private float _totalComponentNominalVolume;
        private float _totalComponentPlateWeight;
        private float _totalWorkUnits;
        private float _totalWeight;
        /// <summary>
        /// The alternate shipping height and length are kept apart from the main maximums. They are
        /// never derived from each other in this class.
        /// </summary>
        private float _maximumAlternateShippingHeight;
        private float _maximumAlternateShippingLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionGroupData" /> class.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="structureId">The structure id.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="description">The description.</param>
        /// <param name="cuttingSortFile">The cutting sort file.</param>
        /// <param name="productionDetailsGroupType">Type of the production details group.</param>
        /// <param name="formattedNote">The formatted note.</param>
        /// <param name="workStation">The work station.</param>
        /// <param name="itemOrderInParent">The item order in parent.</param>
        /// <param name="groupType">Type of the group.</param>
        /// <param name="guidId">The unique identifier (guid).</param>
        public ProductionGroupData(long groupId, long projectId, long? structureId, string reference, string description, string cuttingSortFile, string productionDetailsGroupType, string formattedNote, string workStation, int itemOrderInParent, CommonBusinessObjectType groupType, System.Guid guidId)
            : base(groupId, reference, description, formattedNote, itemOrderInParent, groupType, guidId)
        {
            _projectId = projectId;
            _structureId = structureId;
            _cuttingSortFile = cuttingSortFile;
            _productionDetailsGroupType = productionDetailsGroupType;
            _workStation = workStation;
            // Starting with an empty dictionary lets callers add user defined fields at once
            // without a null check, as long as no one has replaced it through the setter.
            _userDefinedFields = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public long ProjectId
        {
            get { return _projectId; }
        }

        /// <summary>
        /// Gets the structure id.
        /// </summary>
        /// <value>The structure id.</value>
        public long? StructureId
        {
            get { return _structureId; }
        }

        /// <summary>
        /// Gets the cutting sort file.
        /// </summary>
        /// <value>The cutting sort file.</value>
        public string CuttingSortFile
        {
            get { return _cuttingSortFile; }
        }

        /// <summary>
        /// Gets the type of the production details group.
        /// </summary>
        /// <value>The type of the production details group.</value>
        public string ProductionDetailsGroupType
        {
            get { return _productionDetailsGroupType; }
        }

        /// <summary>
        /// Gets the work station.
        /// </summary>
        /// <value>The work station.</value>
        public string WorkStation
        {
            get { return _workStation; }
        }

        /// <summary>
        /// Gets or sets the user defined fields.
        /// </summary>
        /// <value>The user defined fields.</value>
        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            // The setter stores the given reference as is, so changes the caller makes to that
            // dictionary later show up here too.
            set { _userDefinedFields = value; }
        }

        /// <summary>
        /// Gets or sets the total component quantity.
        /// </summary>
        /// <value>The total component quantity.</value>
        public int TotalComponentQuantity
        {
            get { return _totalComponentQuantity; }
            set { _totalComponentQuantity = value; }
        }

        /// <summary>
        /// Gets or sets the total unique designs.
        /// </summary>
        /// <value>The total unique designs.</value>
        public int TotalUniqueDesigns
        {
            get { return _totalUniqueDesigns; }
            set { _totalUniqueDesigns = value; }
        }

        /// <summary>
        /// Gets or sets the total component lumber pieces.
        /// </summary>
        /// <value>The total component lumber pieces.</value>
        public int TotalComponentLumberPieces
        {
            get { return _totalComponentLumberPieces; }
            set { _totalComponentLumberPieces = value; }
        }

        /// <summary>
        /// Gets or sets the maximum shipping height.
        /// </summary>
        /// <value>The maximum shipping height.</value>
        public float MaximumShippingHeight
        {
            get { return _maximumShippingHeight; }
            set { _maximumShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum shipping length.
        /// </summary>
        /// <value>The maximum shipping length.</value>
        public float MaximumShippingLength
        {
            get { return _maximumShippingLength; }
            set { _maximumShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets the total component nominal volume.
        /// </summary>
        /// <value>The total component nominal volume.</value>
        public float TotalComponentNominalVolume
        {
            get { return _totalComponentNominalVolume; }
            set { _totalComponentNominalVolume = value; }
        }

        /// <summary>
        /// Gets or sets the total component plate weight.
        /// </summary>
        /// <value>The total component plate weight.</value>
        public float TotalComponentPlateWeight
        {
            get { return _totalComponentPlateWeight; }
            set { _totalComponentPlateWeight = value; }
        }

        /// <summary>
        /// Gets or sets the total work units.
        /// </summary>
        /// <value>The total work units.</value>
        public float TotalWorkUnits
        {
            get { return _totalWorkUnits; }
            set { _totalWorkUnits = value; }
        }

        /// <summary>
        /// Gets or sets the total weight.
        /// </summary>
        /// <value>The total weight.</value>
        public float TotalWeight
        {
            get { return _totalWeight; }
            set { _totalWeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum alternate shipping height.
        /// </summary>
        /// <value>The maximum alternate shipping height.</value>
        public float MaximumAlternateShippingHeight
        {
            get { return _maximumAlternateShippingHeight; }
            set { _maximumAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum alternate shipping length.
        /// </summary>
        /// <value>The maximum alternate shipping length.</value>
        public float MaximumAlternateShippingLength
        {
            get { return _maximumAlternateShippingLength; }
            set { _maximumAlternateShippingLength = value; }
        }
    }
}
