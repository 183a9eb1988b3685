/*
 * Converts values between the application's own enums and selection-list items and the
 * ImportExport enums used when structures are written out or read back, with one switch-based
 * mapper for each direction. Besides the enum mappings, it resolves three values a structure needs
 * for transfer: a material cost scheme id that falls back to the facility default, a cutting
 * scheme name looked up in a cached id/value list, and a sorted, comma-joined list of skills. The
 * methods read state held elsewhere in the partial class (_setTypes, _cuttingSchemeIdValuePairs,
 * _facility, _materialService, _controller), so those must be loaded before any mapping runs. In
 * the switch mappers an unrecognised value does not throw; it falls back to a fixed default such
 * as RegularSet, Family, English, None or String/Text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using LormeNix.Administration.BusinessEntities.Identity;
using LormeNix.Administration.BusinessEntities.Identity.DifferenceResults;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.User;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Identity.Services;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Administration.BusinessManagers.User;
using LormeNix.Administration.BusinessManagers.User.Services;
using LormeNix.Administration.BusinessManagers.Integration.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Expressions;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Formulas.Arguments;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessServices;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers.Materials.Extensions;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.Dialogs.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Parsers;
using LormeNix.ProjectManagement.Resources;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// This class is used to import and export structures and Items
    /// </summary>
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// This member variable holds the converter used for lengths
        /// </summary>
        private static readonly LengthConverter _lengthConverter = new LengthConverter();

        /// <summary>
        /// This method is used to map the SetType of an ApplicationSelectionListItem to an ImportExportSetType
        /// </summary>
        /// <param name="setTypeToMap"></param>
        /// <returns></returns>
        private ImportExportSetType MapSetType(ApplicationSelectionListItem setTypeToMap)
        {
            // The incoming item is matched by its type against the loaded _setTypes list. This
            // only checks that the type is present; the item found is used for nothing but its own
            // type. If the list holds no item of that type, the lookup yields null.
            ApplicationSelectionListItem setType =
                _setTypes.FirstOrDefault(s => s.ApplicationSelectionListItemType == setTypeToMap.ApplicationSelectionListItemType);
            // A set type missing from the loaded list is exported as RegularSet, the same result
            // the default case gives for a type the switch does not name.
            if (setType == null) return ImportExportSetType.RegularSet;

            // Export direction. Each named type has a fixed ImportExport value, and the reverse
            // mapper below inverts every pair, so these types survive an export followed by an
            // import unchanged.
            switch (setType.ApplicationSelectionListItemType)
            {
                case ApplicationSelectionListItemType.SetTypeJoist:
                    return ImportExportSetType.JoistSet;
                // CommercialJoist goes to RegularSet rather than JoistSet. The reverse mapper
                // turns RegularSet back into SetTypeCommercialJoist, so this pair still
                // round-trips. A type that reaches the default case also becomes RegularSet, and
                // on import it comes back as CommercialJoist, not as its original type.
                case ApplicationSelectionListItemType.SetTypeCommercialJoist:
                    return ImportExportSetType.RegularSet;
                case ApplicationSelectionListItemType.SetTypeRegularGirder:
                    return ImportExportSetType.RegularGirder;
                case ApplicationSelectionListItemType.SetTypeStandardBeam:
                    return ImportExportSetType.RegularBeam;
                case ApplicationSelectionListItemType.SetTypeShearWall:
                    return ImportExportSetType.ShearWallSet;
                case ApplicationSelectionListItemType.SetTypeCommercialRafter:
                    return ImportExportSetType.RafterSet;
                case ApplicationSelectionListItemType.SetTypeAdvancedWallPanel:
                    return ImportExportSetType.AdvancedWallPanelSet;
                // The names differ here (LoadBearingWall on this side, LoadingWallSet on the
                // export side), but the reverse mapper pairs them the same way.
                case ApplicationSelectionListItemType.SetTypeLoadBearingWall:
                    return ImportExportSetType.LoadingWallSet;
                default:
                    return ImportExportSetType.RegularSet;
            }
        }

        /// <summary>
        /// This method is used to map the SetType of an ImportExportSetType to an ApplicationSelectionListItem
        /// </summary>
        /// <param name="importExportSetType"></param>
        /// <returns></returns>
        private ApplicationSelectionListItem MapSetType(ImportExportSetType importExportSetType)
        {
            ApplicationSelectionListItemType setTypeType;
            // Import direction. The file's enum value picks the wanted item type. An unrecognised
            // value is treated like RegularSet and becomes SetTypeCommercialJoist.
            switch (importExportSetType)
            {
                case ImportExportSetType.JoistSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeJoist;
                    break;
                case ImportExportSetType.RegularSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeCommercialJoist;
                    break;
                case ImportExportSetType.RegularGirder:
                    setTypeType = ApplicationSelectionListItemType.SetTypeRegularGirder;
                    break;
                case ImportExportSetType.RegularBeam:
                    setTypeType = ApplicationSelectionListItemType.SetTypeStandardBeam;
                    break;
                case ImportExportSetType.ShearWallSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeShearWall;
                    break;
                case ImportExportSetType.RafterSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeCommercialRafter;
                    break;
                case ImportExportSetType.AdvancedWallPanelSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeAdvancedWallPanel;
                    break;
                case ImportExportSetType.LoadingWallSet:
                    setTypeType = ApplicationSelectionListItemType.SetTypeLoadBearingWall;
                    break;
                default:
                    setTypeType = ApplicationSelectionListItemType.SetTypeCommercialJoist;
                    break;
            }

            // Three-step fallback: first an item of the wanted type, then the commercial joist
            // item, then whatever item comes first in _setTypes. For example, a ShearWallSet
            // import into a list with no shear wall item resolves to the commercial joist item if
            // one is loaded. If _setTypes is empty, First() throws InvalidOperationException.
            ApplicationSelectionListItem setType = _setTypes.FirstOrDefault(s => s.ApplicationSelectionListItemType == setTypeType) ??
                                                   _setTypes.FirstOrDefault(i =>
                                                       i.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeCommercialJoist) ??
                                                   _setTypes.First();

            // The result is an item taken from the loaded list, not a newly built one, so callers
            // get the same instance the rest of the class holds.
            return setType;
        }

        /// <summary>
        /// This method is used to map the StructureLinkStatus
        /// </summary>
        /// <param name="structureLinkStatus"></param>
        /// <returns></returns>
        private ImportExportStructureLinkStatus MapStructureLinkStatus(StructureLinkStatus structureLinkStatus)
        {
            // One-to-one mapping of the three link statuses; any other value is exported as
            // Family.
            switch (structureLinkStatus)
            {
                case StructureLinkStatus.Family:
                    return ImportExportStructureLinkStatus.Family;
                case StructureLinkStatus.MasterFamily:
                    return ImportExportStructureLinkStatus.MasterFamily;
                case StructureLinkStatus.SubFamily:
                    return ImportExportStructureLinkStatus.SubFamily;
                default:
                    return ImportExportStructureLinkStatus.Family;
            }
        }

        /// <summary>
        /// This method is used to map the ImportExportStructureLinkStatus
        /// </summary>
        /// <param name="importExportStructureLinkStatus"></param>
        /// <returns></returns>
        private StructureLinkStatus MapStructureLinkStatus(ImportExportStructureLinkStatus importExportStructureLinkStatus)
        {
            // Inverse of the mapper above; an unknown imported status becomes Family, so every
            // status read from a file resolves to one of the three known values.
            switch (importExportStructureLinkStatus)
            {
                case ImportExportStructureLinkStatus.Family:
                    return StructureLinkStatus.Family;
                case ImportExportStructureLinkStatus.MasterFamily:
                    return StructureLinkStatus.MasterFamily;
                case ImportExportStructureLinkStatus.SubFamily:
                    return StructureLinkStatus.SubFamily;
                default:
                    return StructureLinkStatus.Family;
            }
        }

        /// <summary>
        /// This method is used to map the UnitOfMeasure
        /// </summary>
        /// <param name="unitOfMeasure"></param>
        /// <returns></returns>
        private ImportExportUnitOfMeasure MapUnitOfMeasure(UnitOfMeasure unitOfMeasure)
        {
            // Only English and Metric are carried over; any other value is written as English.
            switch (unitOfMeasure)
            {
                case UnitOfMeasure.English:
                    return ImportExportUnitOfMeasure.English;
                case UnitOfMeasure.Metric:
                    return ImportExportUnitOfMeasure.Metric;
                default:
                    return ImportExportUnitOfMeasure.English;
            }
        }

        /// <summary>
        /// This method is used to map the UnitOfMeasure
        /// </summary>
        /// <param name="importExportUnitOfMeasure"></param>
        /// <returns></returns>
        private UnitOfMeasure MapUnitOfMeasure(ImportExportUnitOfMeasure importExportUnitOfMeasure)
        {
            // An unknown unit in the file is read as English, matching the export default.
            switch (importExportUnitOfMeasure)
            {
                case ImportExportUnitOfMeasure.English:
                    return UnitOfMeasure.English;
                case ImportExportUnitOfMeasure.Metric:
                    return UnitOfMeasure.Metric;
                default:
                    return UnitOfMeasure.English;
            }
        }

        /// <summary>
        /// This method is used to map the RoundingFactor
        /// </summary>
        /// <param name="roundingFactor"></param>
        /// <returns></returns>
        private ImportExportRoundingFactor MapRoundingFactor(RoundingFactor roundingFactor)
        {
            // The four rounding factors map by name; anything else becomes None, meaning no
            // rounding is recorded.
            switch (roundingFactor)
            {
                case RoundingFactor.None:
                    return ImportExportRoundingFactor.None;
                case RoundingFactor.FourTicks:
                    return ImportExportRoundingFactor.FourTicks;
                case RoundingFactor.EightTicks:
                    return ImportExportRoundingFactor.EightTicks;
                case RoundingFactor.SixteenTicks:
                    return ImportExportRoundingFactor.SixteenTicks;
                default:
                    return ImportExportRoundingFactor.None;
            }
        }

        /// <summary>
        /// This method is used to map the RoundingFactor
        /// </summary>
        /// <param name="importExportRoundingFactor"></param>
        /// <returns></returns>
        private RoundingFactor MapRoundingFactor(ImportExportRoundingFactor importExportRoundingFactor)
        {
            // The reverse mapping also defaults to None, so an unreadable rounding factor turns
            // off rounding instead of failing the import.
            switch (importExportRoundingFactor)
            {
                case ImportExportRoundingFactor.None:
                    return RoundingFactor.None;
                case ImportExportRoundingFactor.FourTicks:
                    return RoundingFactor.FourTicks;
                case ImportExportRoundingFactor.EightTicks:
                    return RoundingFactor.EightTicks;
                case ImportExportRoundingFactor.SixteenTicks:
                    return RoundingFactor.SixteenTicks;
                default:
                    return RoundingFactor.None;
            }
        }

        /// <summary>
        /// This method is used to map the DataType
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private ImportExportDataType MapDataType(DataType dataType)
        {
            // The names match except for Text, which is written as String. Any data type not
            // listed here is also written as String, so it reads back as Text.
            switch (dataType)
            {
                case DataType.Int:
                    return ImportExportDataType.Int;
                case DataType.Float:
                    return ImportExportDataType.Float;
                case DataType.Text:
                    return ImportExportDataType.String;
                case DataType.Length:
                    return ImportExportDataType.Length;
                case DataType.Angle:
                    return ImportExportDataType.Angle;
                case DataType.Weight:
                    return ImportExportDataType.Weight;
                case DataType.Price:
                    return ImportExportDataType.Price;
                case DataType.Time:
                    return ImportExportDataType.Time;
                case DataType.Date:
                    return ImportExportDataType.Date;
                case DataType.Boolean:
                    return ImportExportDataType.Boolean;
                case DataType.Cost:
                    return ImportExportDataType.Cost;
                case DataType.Quantity:
                    return ImportExportDataType.Quantity;
                case DataType.Area:
                    return ImportExportDataType.Area;
                default:
                    return ImportExportDataType.String;
            }
        }

        /// <summary>
        /// This method is used to map the DataType
        /// </summary>
        /// <param name="importExportDataType"></param>
        /// <returns></returns>
        private DataType MapDataType(ImportExportDataType importExportDataType)
        {
            // Inverse of the export mapping: String becomes Text, and an unknown imported type
            // also falls back to Text. That way a field with an unexpected type is still imported,
            // as plain text.
            switch (importExportDataType)
            {
                case ImportExportDataType.Int:
                    return DataType.Int;
                case ImportExportDataType.Float:
                    return DataType.Float;
                case ImportExportDataType.String:
                    return DataType.Text;
                case ImportExportDataType.Length:
                    return DataType.Length;
                case ImportExportDataType.Angle:
                    return DataType.Angle;
                case ImportExportDataType.Weight:
                    return DataType.Weight;
                case ImportExportDataType.Price:
                    return DataType.Price;
                case ImportExportDataType.Time:
                    return DataType.Time;
                case ImportExportDataType.Date:
                    return DataType.Date;
                case ImportExportDataType.Boolean:
                    return DataType.Boolean;
                case ImportExportDataType.Cost:
                    return DataType.Cost;
                case ImportExportDataType.Quantity:
                    return DataType.Quantity;
                case ImportExportDataType.Area:
                    return DataType.Area;
                default:
                    return DataType.Text;
            }
        }

        /// <summary>
        /// This method is used to get the MaterialCostSchemeId of a Structure, or the one from the Facility if the Structure's MaterialCostSchemeId is not set
        /// </summary>
        /// <param name="structure"></param>
        /// <returns></returns>
        private Guid? GetMaterialCostSchemeId(Structure structure)
        {
            // The facility is loaded from the structure's own manufacturing facility. It is
            // used to check the structure's scheme and to pick the default scheme when that is rejected.
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(structure.ManufacturingFacilityId);
            // The structure's own scheme is the first choice. It is kept only if it passes the
            // check below.
            Guid? structureMaterialCostSchemeId = structure.MaterialCostSchemeId;

            // If the MaterialCostSchemeId is not set on the Structure or if it is set, but not available in the Facility, use the Facility MaterialCostSchemeId
            if (structureMaterialCostSchemeId == null || !_materialService.GetMaterialCostSchemes(facility).Any(x => x.Id == structureMaterialCostSchemeId))
                structureMaterialCostSchemeId = _controller.PricingEngine.GetDefaultMaterialCostSchemeInFacility(facility).Id;

            // The id returned is either one the facility offers or the facility default's Id; a
            // scheme the facility does not offer is never passed through.
            return structureMaterialCostSchemeId;
        }

        /// <summary>
        /// This method is used to get the name of a cutting scheme
        /// </summary>
        /// <param name="pg"></param>
        /// <returns></returns>
        private string GetCuttingSchemeName(StructureProductionGroup pg)
        {
            // A production group with no cutting sorts id gets an empty name, not the default
            // scheme. The default is used only when an id is set but can't be resolved.
            string cuttingSchemeName = string.Empty;
            if (pg.CuttingSortsId != null)
            {
                // Looks the id up in the cached id/name pairs; the pair's Value is the name
                // written out.
                IdValuePair idValuePair = _cuttingSchemeIdValuePairs.FirstOrDefault(pair => pair.Id == pg.CuttingSortsId.Value);
                // A stale id falls back to the FileName of the default cutting scheme on
                // _facility. If that facility has no scheme flagged IsDefault, First throws
                // InvalidOperationException.
                if (idValuePair == null)
                {
                    // The cutting scheme doesn't exist anymore. Use the default cutting scheme
                    cuttingSchemeName = _facility.CuttingSchemes.First(x => x.IsDefault).FileName;
                }
                else
                {
                    // The cached Value is returned as it stands, so the exported name matches the
                    // cached entry exactly.
                    cuttingSchemeName = idValuePair.Value;
                }
            }

            return cuttingSchemeName;
        }

        /// <summary>
        /// This method is used to get the skills as a string from the skills UDF
        /// </summary>
        /// <param name="userDefinedField"></param>
        /// <returns></returns>
        private string GetEmployeeUDFCombinedListOfSkills(UserDefinedField userDefinedField)
        {
            // A missing skills field yields an empty string, the same as a field with no
            // selections.
            if (userDefinedField == null)
                return string.Empty;
            // Each selection list entry contributes its Value. Duplicate values are kept, so the
            // same skill can appear twice in the output.
            List<string> skills = userDefinedField.SelectionLists.Select(sl => sl.Value).ToList();
            // Sorting with the default string comparer makes the output independent of the order
            // the selections were stored in. For example, Welding and Assembly give
            // "Assembly,Welding".
            skills.Sort();
            // Values are joined with a bare comma and no spaces. The empty check returns the same
            // result string.Join would give for an empty list.
            return (!skills.Any()) ? string.Empty : string.Join(",", skills);
        }
    }
}
