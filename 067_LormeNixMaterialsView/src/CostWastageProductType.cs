/*
 * Defines a fixed set of four product-type values (roof, floor, wall and item). Each is a
 * singleton that pairs a display name read from resources with a CostConsumptionProductType enum
 * member. The static constructor builds all four once, before any static member is first used. The
 * list, the named properties and FromEnum all hand out those same instances, so callers can
 * compare them by reference. ProductTypeEnum is the value written into a rule, as
 * CostConsumptionRuleItem does.
 */
using LormeNix.Materials.Common;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public abstract class CostWastageProductType
    {
        #region Implementation

        /// <summary>
        /// Set once from the resource lookup at construction, so later reads return the stored
        /// string without looking it up again.
        /// </summary>
        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The constructor is private, so only the nested types can derive from this class and no
        /// instances exist beyond the four built below.
        /// </summary>
        private CostWastageProductType(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The nested subclasses are private, so outside code only ever sees them as
        /// CostWastageProductType. Each one fixes its own enum member and resource key.
        /// </summary>
        private class RoofProductType : CostWastageProductType
        {
            public override CostConsumptionProductType ProductTypeEnum
            {
                get
                {
                    return CostConsumptionProductType.Roof;
                }
            }

            public RoofProductType() : base(MaterialManagementUIHelpers.GetResourceString("CostConsumptionProductTypeEnum_Roof")) { }
        }

        private class FloorProductType : CostWastageProductType
        {
            public override CostConsumptionProductType ProductTypeEnum
            {
                get
                {
                    return CostConsumptionProductType.Floor;
                }
            }

            public FloorProductType() : base(MaterialManagementUIHelpers.GetResourceString("CostConsumptionProductTypeEnum_Floor")) { }
        }

        private class WallProductType : CostWastageProductType
        {
            public override CostConsumptionProductType ProductTypeEnum
            {
                get
                {
                    return CostConsumptionProductType.Wall;
                }
            }

            public WallProductType() : base(MaterialManagementUIHelpers.GetResourceString("CostConsumptionProductTypeEnum_Wall")) { }
        }

        private  class ItemProductType : CostWastageProductType
        {
            public override CostConsumptionProductType ProductTypeEnum
            {
                get
                {
                    return CostConsumptionProductType.Item;
                }
            }

            public ItemProductType() : base(MaterialManagementUIHelpers.GetResourceString("CostConsumptionProductTypeEnum_Item")) { }
        }

        private static readonly CostWastageProductType[] _productTypes;
        private static readonly RoofProductType _roof;
        private static readonly FloorProductType _floor;
        private static readonly WallProductType _wall;
        private static readonly ItemProductType _item;

        /// <summary>
        /// Each subclass returns a fixed member, so the pairing between a singleton and its enum
        /// member never changes.
        /// </summary>
        public abstract CostConsumptionProductType ProductTypeEnum { get; }

        #endregion

        static CostWastageProductType()
        {
            _roof = new RoofProductType();
            _floor = new FloorProductType();
            _wall = new WallProductType();
            _item = new ItemProductType();
            // The order here is the order that ProductTypes yields: Roof, Floor, Wall, Item.
            _productTypes = new CostWastageProductType[]
            {
                _roof, _floor, _wall, _item
            };
        }

        public static IEnumerable<CostWastageProductType> ProductTypes
        {
            get
            {
                return _productTypes;
            }
        }

        public static CostWastageProductType Roof
        {
            get
            {
                return _roof;
            }
        }

        public static CostWastageProductType Floor
        {
            get
            {
                return _floor;
            }
        }

        public static CostWastageProductType Wall
        {
            get
            {
                return _wall;
            }
        }

        public static CostWastageProductType Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Maps an enum member to its singleton, for example CostConsumptionProductType.Wall to
        /// Wall. Any value outside the four listed cases falls through to Roof rather than failing.
        /// </summary>
        public static CostWastageProductType FromEnum(CostConsumptionProductType type)
        {
            switch(type)
            {
                case CostConsumptionProductType.Roof:
                    return CostWastageProductType.Roof;
                case CostConsumptionProductType.Floor:
                    return CostWastageProductType.Floor;
                case CostConsumptionProductType.Wall:
                    return CostWastageProductType.Wall;
                case CostConsumptionProductType.Item:
                    return CostWastageProductType.Item;
            }
            return CostWastageProductType.Roof;
        }
    }
}
