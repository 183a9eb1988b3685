/*
 * Mutable record for one production entity: a Guid and a separate long database id, a quantity,
 * sorting and scheme placement, three groups of combination-parent links, and member cut and bevel
 * options with span and ply. It implements IProductionEntity through plain properties that only
 * store and return their backing fields. Nothing is validated, so negative quantities, null
 * strings or mismatched ids are accepted as given. The parameterless constructor leaves every
 * field at its default, and the three-argument one fills in only the id, quantity and sort order.
 */
using System;

namespace LormeNix.Integration.Production
{
    public class ProductionEntity : IProductionEntity
    {
        private Guid _entityId;
        /// <summary>
        /// EntityDbId and EntityId are independent fields, and nothing here keeps the long id and
        /// the Guid in step.
        /// </summary>
        private long _entityDbId;
        private int _quantity;
        private int _sortOrder;
        private bool _showOnTrussList;
        private string _sortName;
        private string _schemeName;
        private string _multiSchemeName;
        private int _sortOrderInScheme;
        /// <summary>
        /// The three parent-id fields start at 0 unless assigned, and this class gives 0 no special
        /// meaning of its own.
        /// </summary>
        private long _mVCombinationParentId;
        private long _dORafterCombinationParentId;
        /// <summary>
        /// The set-combination type, number, parent id and defining truss are four separate values;
        /// nothing here makes a caller set them together.
        /// </summary>
        private string _setCombinationSetType;
        private int _setCombinationSetNumber;
        private long _setCombinationParentId;
        private string _setCombinationSetDefiningTruss;
        private Guid _modelEntityId;
        private string _reference;
        /// <summary>
        /// Stored as a plain int, so no range of allowed options is enforced here.
        /// </summary>
        private int _memberCutAngleRangeOption;
        private bool _memberBevelsSquareCutAngleIs90;
        private bool _memberMetracutBevelsSquareCutAngleIs90;
        /// <summary>
        /// Span is a double whose unit is not fixed by this class.
        /// </summary>
        private double _span;
        private int _ply;

        public Guid EntityId { get { return _entityId; } set { _entityId = value; } }
        public long EntityDbId { get { return _entityDbId; } set { _entityDbId = value; } }
        public int Quantity { get { return _quantity; } set { _quantity = value; } }
        public int SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }
        public bool ShowOnTrussList { get { return _showOnTrussList; } set { _showOnTrussList = value; } }
        public string SortName { get { return _sortName; } set { _sortName = value; } }
        public string SchemeName { get { return _schemeName; } set { _schemeName = value; } }
        public string MultiSchemeName { get { return _multiSchemeName; } set { _multiSchemeName = value; } }
        public int SortOrderInScheme { get { return _sortOrderInScheme; } set { _sortOrderInScheme = value; } }
        public long MVCombinationParentId { get { return _mVCombinationParentId; } set { _mVCombinationParentId = value; } }
        public long DORafterCombinationParentId { get { return _dORafterCombinationParentId; } set { _dORafterCombinationParentId = value; } }
        public string SetCombinationSetType { get { return _setCombinationSetType; } set { _setCombinationSetType = value; } }
        public int SetCombinationSetNumber { get { return _setCombinationSetNumber; } set { _setCombinationSetNumber = value; } }
        public long SetCombinationParentId { get { return _setCombinationParentId; } set { _setCombinationParentId = value; } }
        public string SetCombinationSetDefiningTruss { get { return _setCombinationSetDefiningTruss; } set { _setCombinationSetDefiningTruss = value; } }
        public Guid ModelEntityId { get { return _modelEntityId; } set { _modelEntityId = value; } }
        public string Reference { get { return _reference; } set { _reference = value; } }
        public int MemberCutAngleRangeOption { get { return _memberCutAngleRangeOption; } set { _memberCutAngleRangeOption = value; } }
        public bool MemberBevelsSquareCutAngleIs90 { get { return _memberBevelsSquareCutAngleIs90; } set { _memberBevelsSquareCutAngleIs90 = value; } }
        public bool MemberMetracutBevelsSquareCutAngleIs90 { get { return _memberMetracutBevelsSquareCutAngleIs90; } set { _memberMetracutBevelsSquareCutAngleIs90 = value; } }
        public double Span { get { return _span; } set { _span = value; } }
        public int Ply { get { return _ply; } set { _ply = value; } }

        /// <summary>
        /// Lets object initialisers or code that sets properties one at a time build an entity from
        /// defaults.
        /// </summary>
        public ProductionEntity() { }

        /// <summary>
        /// Sets only three fields and leaves the rest at their defaults; for example, new
        /// ProductionEntity(id, 2, 5) gives Quantity 2 and SortOrder 5, with null strings,
        /// Guid.Empty for ModelEntityId, 0 for numbers and false for flags.
        /// </summary>
        public ProductionEntity(Guid entityId, int quantity, int sortOrder)
        {
            _entityId = entityId;
            _quantity = quantity;
            _sortOrder = sortOrder;
        }
    }
}
