/*
 * Static entry points for engineering-property data. Each method forwards its arguments to
 * EngPropBC through TransactionManager.ExecuteMethodInNonEntityBC. The operation is chosen by an
 * EngPropBC.CustomFunction value, and the expected result type is given as the first type
 * argument. Enum arguments such as the design standard and treatment type are passed as ints. Only
 * GetEngProperties works on the result, turning stored XML back into a design-values object.
 * GetDefaultDesignStandard is the only method that reads system info instead of calling EngPropBC.
 */
using System;
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.BusinessLogic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties
{
    public static class EngPropManagerBC
    {
        public static IDesignValues GetEngProperties(Guid materialId, MaterialClassType? propType, DesignStandard desCode)
        {
            var result = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EngineeringPropertiesData, EngPropBC>(EngPropBC.CustomFunction.GetEngProp,
                                                                                                                      materialId, (int) desCode);

            // The XML is rebuilt using the type name stored beside it, so the returned object has
            // whatever concrete type was persisted; a null record means nothing is stored for this
            // material and standard, and null is returned.
            return result != null ? DesignValuesBase.FromXml(result.DesignValuesXml, result.DesignValuesTypeName) : null;
        }
        /// <summary>
        /// The cast uses 'as', so a stored object that is not a T also yields null rather than an
        /// exception; GenericPropertiesProvider turns that null into its default instance.
        /// </summary>
        public static T GetEngProperties<T>(Guid materialId, MaterialClassType? propType, DesignStandard desCode) where T : class, IDesignValues
        {
            return GetEngProperties(materialId, propType, desCode) as T;
        }
        /// <summary>
        /// Gets the default design standard for the dataset.
        /// If the property is not yet supported, the value null is returned
        /// </summary>
        public static DesignStandard? GetDefaultDesignStandard()
        {
            // Maps the dataset of the default data context to a standard. Every US variant maps to
            // UnitedStates, AU and AUDevEnv both map to Australia, CNDDevEnv maps to Canada, and
            // both NZ variants map to NewZealand. Any dataset not listed falls through to null.
            var ds = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext).Dataset;
            switch (ds)
            {
                case DatasetType.US:
                case DatasetType.USDemo:
                case DatasetType.USEdu:
                case DatasetType.USTrn:
                case DatasetType.USDevEnv:
                    return DesignStandard.UnitedStates;
                case DatasetType.CNDDevEnv:
                    return DesignStandard.Canada;
                case DatasetType.AU:
                    return DesignStandard.Australia;
                case DatasetType.AUDevEnv:
                    return DesignStandard.Australia;
                case DatasetType.NZ:
                case DatasetType.NZDevEnv:
                    return DesignStandard.NewZealand;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets all the data associated with the engineering properties for the materialId
        /// </summary>
        /// <returns>IEngineeringPropertiesData</returns>
        public static IEnumerable<EngineeringPropertiesData> GetEngPropertiesData(TransactionManager manager, Guid materialId)
        {
            // Unlike the other methods, this runs on the TransactionManager the caller passes in
            // rather than the default instance; the single id is wrapped in an array before it is
            // sent.
            return
                manager.ExecuteMethodInNonEntityBC<IEnumerable<EngineeringPropertiesData>, EngPropBC>(EngPropBC.CustomFunction.GetEngineeringPropertiesData,
                                                                                                new[] { materialId });
        }
        public static IList<BrokenRule> UpdateLormeNixEngProperties(Guid engineeringPropertyId, DesignStandard desCode, string xml,
                                                                 string typeName, IEnumerable<Guid> materialIds,
                                                                 DesignableTypes designableTypes)
        {
            // Returns the BrokenRule list produced for the update. One stored record can be linked
            // to several material ids and carries its own XML, type name and designable types.
            return
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>, EngPropBC>(EngPropBC.CustomFunction.UpdateEngProp,
                                                                                                  engineeringPropertyId,
                                                                                                  (int) desCode, xml, typeName,
                                                                                                  materialIds, designableTypes);
        }
        public static void DeleteOrphans()
        {
            // No value is expected back; object is only the required result type argument, and the
            // returned value is discarded.
            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, EngPropBC>(EngPropBC.CustomFunction.DeleteOrphans);
        }

        public static Guid? GetMaterialsIdFromExternalMappingId(Guid manufacturerId, string externalId)
        {
            // The result type is nullable, so callers must handle the case where no material id
            // comes back for the manufacturer and external id.
            return
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, EngPropBC>(EngPropBC.CustomFunction.GetMaterialsIdFromExternalMappingId,
                                                                                                manufacturerId, externalId);
        }
        public static bool MaterialIdExists(Guid materialId)
        {
            return
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<bool, EngPropBC>(
                    EngPropBC.CustomFunction.CheckIfMaterialExists, materialId);
        }
        public static ILumberTreatmentFactors GetLumberTreatmentFactors(LumberTreatmentTypeEnum treatmentType)
        {
            // The treatment type is sent as its int value, like the design standard in the other
            // calls.
            return
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ILumberTreatmentFactors, EngPropBC>(
                    EngPropBC.CustomFunction.GetLumberTreatmentFactors, (int) treatmentType);
        }
    }
}
