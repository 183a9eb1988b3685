/*
 * Fills a factory mapping with the classes in this assembly that implement at least one of a fixed
 * set of interfaces. The constructor passes the assembly and IsSupportedType to the base class's
 * AddTypesInAssemblyToMapping.
 */
using LormeNix.Foundation.Utilities.Factory;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LormeNix.EntityTypes
{

    internal class EntityTypeDataFactory 
        : FactoryBase<object>
    {
        /// <summary>
        /// FindInterfaces also returns inherited interfaces, so a class counts when it implements
        /// any of these indirectly.
        /// </summary>
        private readonly HashSet<Type> _interfaces = new HashSet<Type>()
        {       
                typeof(IEntityTypeData),
                typeof(IEntityTypeBasicData),
                typeof(ITrussTypeExtraData),
                typeof(ITrussTypeClassData),
                typeof(IEntityConnection),
                typeof(IPlaneData),
                typeof(ITrussChordData),
                typeof(IWallPlateData)
        };

        public EntityTypeDataFactory()
            : base()
        {
            AddTypesInAssemblyToMapping(GetType().Assembly, IsSupportedType);
        }

        private bool IsSupportedType(Type type)
        {
            bool isSupportedType = false;

            // Structs, interfaces and enums are rejected; abstract classes still pass this check.
            if (type.IsClass)
            {
                // Does this type implement one of the specified interfaces?
                isSupportedType = (type.FindInterfaces((typeObj, criteriaObj) => ((HashSet<Type>)criteriaObj).Contains(typeObj), _interfaces).Length > 0);
            }

            return isSupportedType;
        }
    }
}
