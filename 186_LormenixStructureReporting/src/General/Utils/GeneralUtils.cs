/*
 * Reads typed values out of a report's LormeNixOutputParameterCollection and supplies small
 * helpers for default values, equivalent-product licensing and material names. Parameter reads go
 * through GetRawParameterValue, which swallows lookup errors and returns null.
 * GetBoolParameterValue and GetStringParameterValue then turn a null or DBNull result into false
 * or an empty string. The named wrappers only resolve a key with
 * ReportConstStrings.GetParameterString before handing it to one of those readers. GetCostingType
 * builds on the string reader to map an output style onto CostingType.
 */
using System;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Materials;
using LormeNix.Reporting.ReportEngine.DataContext;
using Entity = Daldaren.Entity;
using Daldaren.EntityManager;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.General.Utils
{
    public static class GeneralUtils
    {
        /// <summary>
        /// Returns a boxed int 0 for double, float and int, and an empty string for string. Every
        /// other type gets null, including other value types such as bool or decimal.
        /// </summary>
        public static object DefaultValue(Type type)
        {
            if (type == typeof(double) || type == typeof(float) || type == typeof(int))
            {
                return 0;
            }
            else if (type == typeof(string))
            {
                return "";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Like the other bool wrappers down to GroupByBundleParam, this returns false when the
        /// parameter is missing, null, DBNull or empty. A non-empty value that Convert.ToBoolean
        /// cannot read, such as "yes", throws FormatException.
        /// </summary>
        public static bool IncludeWasteFactorParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeWasteFactor"));
        }

        public static bool IncludeLaborWorkTypesParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeLaborWorkTypes"));
        }

        public static bool IncludeBeamsParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeBeams"));
        }

        public static bool IncludeWallMembersParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeWallMembers"));
        }

        public static bool IncludeFloorTrussAccessoriesParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeFloorTrussAccessories"));
        }

        public static bool IncludePlanViewMaterialData(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludePlanViewMaterialData"));
        }

        public static bool IncludeMaterialCostingData(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeMaterialCostingData"));
        }

        public static bool IncludeConnectorCostingData(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludeConnectorCostingData"));
        }

        public static bool IncludePostsParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("IncludePosts"));
        }

        public static bool GroupByBundleParam(LormeNixOutputParameterCollection parameters)
        {
            return GetBoolParameterValue(parameters, ReportConstStrings.GetParameterString("GroupByBundle"));
        }

        /// <summary>
        /// The string wrappers return an empty string rather than null when the parameter is absent
        /// or holds null or DBNull, so callers can compare the result without a null check.
        /// </summary>
        public static string WallTypesParam(LormeNixOutputParameterCollection parameters)
        {
            return GetStringParameterValue(parameters, ReportConstStrings.GetParameterString("WallTypes"));
        }

        public static string BundleOrderSelectedParam(LormeNixOutputParameterCollection parameters)
        {
            return GetStringParameterValue(parameters, ReportConstStrings.GetParameterString("BundleOrderSelected"));
        }

        public static string WallTypeSelectedParam(LormeNixOutputParameterCollection parameters)
        {
            return GetStringParameterValue(parameters, ReportConstStrings.GetParameterString("WallTypeSelected"));
        }
        /// <summary>
        /// Extension method that starts from Price and matches the OutputCostingAs text
        /// case-insensitively, so "COST" gives Cost and "price" gives Price. A missing parameter or
        /// a blank value keeps the Price default. A present, non-blank value that matches neither
        /// word, such as "Retail", returns null. ToLower cannot meet a null here, because
        /// GetStringParameterValue returns an empty string instead.
        /// </summary>
        public static CostingType? GetCostingType(this LormeNixOutputParameterCollection parameters)
        {
            CostingType? costingType = CostingType.Price;

            string costingStyle = GeneralUtils.GetStringParameterValue(parameters, ReportConstStrings.GetParameterString("OutputCostingAs"));

            if (costingStyle.ToLower().CompareTo("Cost".ToLower()) == 0)
            {
                costingType = CostingType.Cost;
            }
            else if (costingStyle.ToLower().CompareTo("Price".ToLower()) == 0)
            {
                costingType = CostingType.Price;
            }
            else if (parameters.Contains(ReportConstStrings.GetParameterString("OutputCostingAs")) && !string.IsNullOrWhiteSpace(costingStyle))
            {
                costingType = null;
            }

            return costingType;
        }
        /// <summary>
        /// Returns null if the name is not in the collection, if the entry is not a
        /// LormeNixOutputParameter, or if reading it throws. Lookup errors never reach the caller.
        /// </summary>
        public static object GetRawParameterValue(LormeNixOutputParameterCollection parameters, string parameterName)
        {
            object result = null;

            try
            {
                if (parameters.Contains(parameterName))
                {
                    LormeNixOutputParameter p = parameters[parameterName] as LormeNixOutputParameter;
                    if (p != null)
                    {
                        result = p.Value;
                    }
                }
            }
            catch
            {
            }

            return result;
        }
        public static bool GetBoolParameterValue(LormeNixOutputParameterCollection parameters, string parameterName)
        {
            bool result = false;
            object val = GetRawParameterValue(parameters, parameterName);

            // The empty-string check keeps Convert.ToBoolean from throwing on an empty value. Such
            // an exception would reach the caller, since only the raw lookup is wrapped in
            // try/catch.
            if (val != null && !(val is DBNull) && !string.IsNullOrEmpty(val.ToString()))
            {
                result = Convert.ToBoolean(val);
            }

            return result;
        }
        public static string GetStringParameterValue(LormeNixOutputParameterCollection parameters, string parameterName)
        {
            string result = "";
            object val = GetRawParameterValue(parameters, parameterName);

            if (val != null && !(val is DBNull))
            {
                // Convert.ToString uses the value's own string form, so a boxed bool true comes
                // back as "True".
                result = Convert.ToString(val);
            }

            return result;
        }

        /// <summary>
        /// The LormeNix-equivalent licence covers products from other manufacturers, and the
        /// dual-spec licence covers LormeNix products. The name match is case-sensitive, and a null
        /// manufacturer throws.
        /// </summary>
        public static bool IsEquivalentProductAllowed(bool isLicensedForLormenixEquivalent, bool isLicensedForDualSpec, string manufacturer)
        {
            return (isLicensedForLormenixEquivalent && manufacturer.Contains("LormeNix") == false) || (isLicensedForDualSpec && manufacturer.Contains("LormeNix") == true);
        }

        //Returns the adjusted material name if there is one.
        public static string GetMaterialName(this IInventoryMaterial inventoryMaterial)
        {
            // A material linked to a suite material reports that suite material's OriginalName;
            // otherwise its own Name is used.
            if (inventoryMaterial.SuiteMaterial != null)
                return inventoryMaterial.SuiteMaterial.OriginalName;
            else 
                return inventoryMaterial.Name;
        }

    }
}
