using System.Collections.Generic;
using System.IO;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using LormeNix.MaterialManagement.MaterialsAPI;
using System.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Exposes data from an XML database of connectors for a region.
    /// </summary>
    [Serializable]
    public abstract class XmlDataAccess
    {
        public XmlDataAccess()
        {
        }

        public abstract LormeNixRegion GetRegion();

        /// <summary>
        /// Returns name of a XML resource for the preferred region.
        /// </summary>
        public abstract string GetRegionName();

        /// <summary>
        /// Determines whether the document for country code is available.
        /// </summary>
        public abstract bool IsCountryAvailable(MANAGED_CTRY_CODE country);

        /// <summary>
        /// Returns name of a XML resource for the country of the manufacturer, such as US.
        /// </summary>
        public abstract string GetCountryName(MANAGED_CTRY_CODE country);

        /// <summary>
        /// Returns suffix for an XML resource for the country of the manufacturer, such as Y.
        /// </summary>
        public abstract string GetCountrySuffix(MANAGED_CTRY_CODE country);

        public abstract ReactionFilter GetReactionFilter();

        public abstract bool GetConnectorSupportLessTrusses();

        public abstract bool GetAllowToSetUseNails();

        public abstract bool GetAllowNailDiameterOnSupportingMemberCheck();

        public abstract bool GetAllowSeatLengthCheck();

        public abstract bool GetUseSupportSpan();

        public abstract bool GetAllowGeometryCheckOnWallMember();

        public abstract bool GetAllowFloorBeamHangerApplicationTypeCheck();

        public abstract bool GetAllowConnectionTypeUsageCheck();

        public abstract bool GetAllowConstructOverstressCkeck();

        public abstract bool GetAllowStandardConnectionSelectionEdits();

        public abstract bool GetAllowSupportedTrussMaxDepthCheck();

        public abstract bool GetAllowSpecialSupportingGirderDepthCheck();

        public abstract bool GetAllowConnectorAreaCheck();

        public abstract bool GetAllowIsInStockFlagCheck();

        /// <summary>
        /// Returns user specified tolerances for various quantitites.
        /// </summary>
        public abstract DesignTolerances GetDesignTolerances();

        /// <summary>
        /// Skew is compared by value unless a region overrides this.
        /// </summary>
        public virtual SkewCompareMethod GetSkewCompareMethod() { return SkewCompareMethod.Value; }

        public abstract ApplicationCategoryEnum GetConsiderListApplicationCategory(ConnectionType connectionType);

        /// <summary>
        /// The default creates no exclusion scripts, leaves both ref arguments unchanged and
        /// returns false.
        /// </summary>
        public virtual bool CreateApplicationMaterialCategoryExclusionScripts(ApplicationCategoryEnum applicationCategoryEnum, ref MATERIAL_TYPE materialTypes, ref Guid applicationMaterialCategoryId)
        {
            return false;
        }


        /// <summary>
        /// Default multiplier of 10 applied to nail diameter; regions may override.
        /// </summary>
        public virtual float GetNailDiameterMultiplier() { return 10; }

        /// <summary>
        /// XML resource name for a country and manufacturer.
        /// </summary>
        public abstract string GetResourceName(MANAGED_CTRY_CODE country, string manufacturer);

        /// <summary>
        /// Returns an XML stream.
        /// </summary>
        public abstract System.IO.Stream GetResourceStream(MANAGED_CTRY_CODE country, string manufacturer);

        /// <summary>
        /// Returns a list of countries present in the XML resources.
        /// </summary>
        public abstract List<MANAGED_CTRY_CODE> GetAvailableCountries();

        /// <summary>
        /// Returns a list of manufacturers derived from XML file names.
        /// </summary>
        public abstract List<string> GetAvailableManufacturersFromXmlFileNames();

        public abstract string GetConnectorMaterialNameFromXmlID(string hangerTitle, string xmlHangerAssembyID, string xmlFixingDescription, string manufacturerCode);
        public abstract string GetConnectorMaterialDescription(string hangerTitle, string xmlHangerAssembyID, string xmlHangerDescription, string xmlFixingDescription, string manufacturerCode);
        public abstract string GetConnectorXmlIDFromMaterialName(string hangerTitle, string hangerAssemblyName, string xmlFixingID);
        public abstract string GetHangerMaterialNameFromXmlID(string hangerTitle, string manufacturerCode);
        public abstract string GetHangerXmlIDFromMaterialName(string materialName, List<string> xmlHangerNames);
        public abstract bool DoesHangerXmlIdAndMaterialNameMatch(string XmlID, string materialName, string manufacturerCode);
        public abstract bool DoesConnectorXmlIdAndMaterialNameMatch(string hangerTitle, string xmlHangerAssembyID, string materialName, string xmlFixingDescription,string manufacturerCode);

        /// <summary>
        /// Delcares whether regular (false) or high capacity (true) connectors should appear first when capacity checking results are reported.
        /// </summary>
        public abstract CapacityCheckingMode GetPreferredCapacityCheckingMode();

        /// <summary>
        /// Whether single capacity checking mode results should appear in test reports, if and only if, by chance, the connector(s) in question qualify for both and they are equal.
        /// </summary>
        public abstract bool GetAllowToSkipSingleCapacityCheckingMode();

        /// <summary>
        /// By default no supporting element type is invalid for any connection type.
        /// </summary>
        public virtual IEnumerable<ElementType> InvalidSupportingElementTypes(ConnectionType connectionType)
        {

            return new List<ElementType>();

        }

        public virtual bool UseContinuousDepthCalculation() { return false; }

        public virtual bool FaceMountAllowedOnFloorTrusses() { return true; }

        /// <summary>
        /// Takes the first engineering materials ID of the material and turns each '|' into a
        /// space, the form used in XML IDs. Returns an empty string for a null material or when
        /// there is no usable ID.
        /// </summary>
        public string GetXmlIDFromV2MaterialMap(IMaterial material)
        {
            string xmlID = string.Empty;

            if(material != null)
            {
                string[] engineeringMaterialsIDs = MaterialApi.Definitions.GetEngineeringMaterialsId(material);

                if (engineeringMaterialsIDs != null && engineeringMaterialsIDs.Count() > 0)
                {
                    string engineeringMaterialsID = engineeringMaterialsIDs.First();

                    if (string.IsNullOrEmpty(engineeringMaterialsID) == false)
                    {
                        xmlID = engineeringMaterialsID.Replace('|', ' ');
                    }
                }
            }

            return xmlID;
        }

        /// <summary>
        /// Reverse of GetXmlIDFromV2MaterialMap. It tries the trimmed ID as is, then with the
        /// manufacturer prefix, then with one space at a time turned back into '|'. Returns null
        /// when nothing matches.
        /// </summary>
        public IMaterial GetIMaterialFromV2MapByXmlID(string xmlID, MATERIAL_TYPE materialType, string manufacturerCode)
        {
            IMaterial material = null;

            if (string.IsNullOrEmpty(xmlID) == false)
            {
                // Get rid of leading and trailing spaces
                xmlID = xmlID.Trim();

                material = MaterialApi.Definitions.FindMaterial(materialType, xmlID);

                if (material == null)
                {
                    if (string.IsNullOrEmpty(manufacturerCode) == false)
                    {
                        // The manufacturer-prefixed form is "<code>_<id>".
                        material = MaterialApi.Definitions.FindMaterial(materialType, manufacturerCode + "_" + xmlID);
                    }

                    // Still don't have a match
                    if (material == null)
                    {
                        // Try each blank in the identity, from the last one backwards, replaced by the separator character.
                        string[] xmlIDParts = xmlID.Split(' ');

                        // An ID with no spaces has no position for a '|', so the search ends here.
                        if (xmlIDParts.Length > 1)
                        {
                            // Composite string that will be composed of all portions of the XMLID, with a separator at one of the blanks
                            string material_id = string.Empty;

                            // For each index position of the parts, we will produce the xmlID with the original spaces everywhere
                            // except at this index position, which will get the separator.
                            for (int position = xmlIDParts.Length - 1; position > 0; position--)
                            {
                                // Positions run from last to first, so a separator near the end is
                                // tried first. For "A B C", "A B|C" is tried before "A|B C".
                                material_id = string.Empty;

                                for (int i = 0; i < xmlIDParts.Length; i++)
                                {
                                    // Add another part to the string version of the composite
                                    material_id += xmlIDParts[i];

                                    // position - 1 is the part that precedes the chosen blank.
                                    if (i == position - 1)
                                    {
                                        // This part has a blank after it so make it the separator
                                        material_id += "|";
                                    }
                                    else if (i < xmlIDParts.Length - 1)
                                    {
                                        // All but the last part adds the original blank
                                        material_id += " ";
                                    }
                                }

                                // Empty parts from repeated spaces can leave stray blanks at the
                                // ends, so the ID is trimmed again.
                                material_id = material_id.Trim();

                                material = MaterialApi.Definitions.FindMaterial(materialType, material_id);

                                if (material == null && string.IsNullOrEmpty(manufacturerCode) == false)
                                {
                                    material = MaterialApi.Definitions.FindMaterial(materialType, manufacturerCode + "_" + material_id);
                                }

                                // The first match wins; later positions are not tried.
                                if(material != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return material;
        }
    }
}
