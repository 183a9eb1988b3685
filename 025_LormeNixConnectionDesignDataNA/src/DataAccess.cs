using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Data.NA
{
	public class DataAccess : XmlDataAccess
	{
		private String _locationFolder = "XmlData";
        /// <summary>
        /// The same instance is returned by GetDesignTolerances, so any change made by a caller is
        /// seen by all later callers.
        /// </summary>
        private DesignTolerances _designTolerances = new DesignTolerances(1.0f, 0.06f, 0.004f, 1.0f, 0.005f);

        /// <summary>
        /// The order here is the order returned by GetAvailableCountries. Each entry needs an enum
        /// name whose last underscore part matches a HangerData resource suffix.
        /// </summary>
        private static readonly MANAGED_CTRY_CODE[] _countryAvailable = { MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA, 
                                                                          MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA };
        public DataAccess() 
        {
        }


        #region Implementation of IDataAccess Members

        /// <summary>
        /// Used to provide a way to return the IDataAccess's region.
        /// </summary>
        /// <returns>The IDataAccess's region.</returns>
        public override LormeNixRegion GetRegion()
        {
            return LormeNixRegion.NA;
        }

        /// <summary>
        /// Used as a means of getting a string version of the region name.
        /// </summary>
        /// <returns>A string containing the region name.</returns>
        public override string GetRegionName()
        {
            return "LormeNixNA";
        }


        /// <summary>
        /// Used to determine if the region's dataaccess .dll supports the specified country.
        /// </summary>
        /// <param name="country">Enum specifying a country.</param>
        /// <returns>True if the country is supported; otherwise false.</returns>
        public override bool IsCountryAvailable(MANAGED_CTRY_CODE country)
        {
            // A linear scan is enough for the short fixed array. Codes not listed return false.
            bool isAvailable = false;

            foreach (MANAGED_CTRY_CODE countryCode in _countryAvailable)
            {
                if (country == countryCode)
                {
                    isAvailable = true;
                    break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Used to get the country's name.
        /// </summary>
        /// <param name="country">The country code.</param>
        /// <returns>The country name.</returns>
        public override string GetCountryName(MANAGED_CTRY_CODE country)
        {
            String retVal = null;

            switch (country)
            {
                case MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA:
                    retVal = "USA";
                    break;

                case MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA:
                    retVal = "Canada";
                    break;

                // Codes outside the array get "Unknown" rather than null.
                default:
                    retVal = "Unknown";
                    break;
            }

            return retVal;
        }


        /// <summary>
        /// Used to convert a country code to a suffix for the "HangerData" files names.
        /// </summary>
        /// <param name="country">The country code.</param>
        /// <returns>The suffix for the "HangerData" file names.</returns>
        public override string GetCountrySuffix(MANAGED_CTRY_CODE country)
        {
            // Derives the file-name suffix from the enum name. "MANAGED_CTRY_CODE_USA" gives "USA"
            // and "MANAGED_CTRY_CODE_CANADA" gives "CANADA". The suffix must match the HangerData
            // resource names exactly.
            string retVal = String.Empty;

            if (IsCountryAvailable(country))
            {
                string managedCountry = country.ToString();
                int iUnderscore = managedCountry.LastIndexOf('_');

                if (0 <= iUnderscore && iUnderscore < managedCountry.Length)
                {
                    ++iUnderscore;

                    // The text after the last underscore must be at least two characters long. A
                    // one-character or empty tail leaves the suffix empty.
                    if (iUnderscore < managedCountry.Length - 1)
                    {
                        retVal = managedCountry.Substring(iUnderscore);
                    }
                }
            }

            // An empty suffix (an unsupported country, or an enum name that does not fit the
            // pattern) shows a modal message box. The empty string is still returned, so callers
            // must handle it.
            if (String.IsNullOrEmpty(retVal))
            {
                string caption = "Region: " + GetRegion().ToString();
                MessageBox.Show("Invalid country code: " + country.ToString() + ".", caption, MessageBoxButtons.OK);
            }

            return retVal;
        }


        /// <summary>
        /// Used to make a new list with all available country codes.
        /// </summary>
        /// <returns>A List with all available country codes.</returns>
        public override List<MANAGED_CTRY_CODE> GetAvailableCountries()
        {
            // Returns null, not an empty list, when no country is configured, after showing a
            // message box. Otherwise it returns a new list each call, so callers may change it.
            List<MANAGED_CTRY_CODE> countries = null;

            if (_countryAvailable.Length > 0)
            {
                countries = new List<MANAGED_CTRY_CODE>();
                countries.AddRange(_countryAvailable);
            }
            else
            {
                string caption = "Region: " + GetRegion().ToString();
                MessageBox.Show("No countries are available.", caption, MessageBoxButtons.OK);
            }

            return countries;
        }

        /// <summary>
        /// Used to get all the available manufacturers from XML file names.
        /// </summary>
        /// <returns>All the available manufacturers from XML file names.</returns>
        public override List<String> GetAvailableManufacturersFromXmlFileNames()
        {
            List<String> manufacturers = new List<String>();

            Assembly assembly = Assembly.GetExecutingAssembly();
            if (assembly != null)
            {
                string[] resourceNames = assembly.GetManifestResourceNames();
                if (resourceNames != null && resourceNames.Length > 0)
                {
                    foreach (string resourceName in resourceNames)
                    {
                        // Names that are not hanger data files give an empty string and are
                        // skipped. The same manufacturer shipped for both USA and Canada is listed
                        // once.
                        string manufacturer = GetManufacturerFromResourceName(resourceName);
                        if (!String.IsNullOrEmpty(manufacturer))
                        {
                            if (!manufacturers.Contains(manufacturer))
                            {
                                manufacturers.Add(manufacturer);
                            }
                        }
                    }
                }
            }

            return manufacturers;
        }

        /// <summary>
        /// Used to get a resource stream for connector hanger data files.
        /// </summary>
        /// <param name="country">The country code.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>A resource stream.</returns>
        public override Stream GetResourceStream(MANAGED_CTRY_CODE country, String manufacturer)
        {
            // An unsupported country gives an empty suffix and a message box. The lookup then
            // falls back to "XmlData.<manufacturer>.xml".
            string suffix = GetCountrySuffix(country);

            return GetResourceStream(suffix, manufacturer);
        }


        /// <summary>
        /// Used to get the reaction filter value for the region.
        /// </summary>
        /// <returns>The connector filter value for the region.</returns>
        public override ReactionFilter GetReactionFilter()
        {
            return ReactionFilter.rfInputUpliftAndDownload;
        }


        /// <summary>
        /// Used as a means of determining if the region's connector hanger data allows support terminations for trusses.
        /// </summary>
        /// <returns>True if support terminations are allowed for trusses; otherwise false.</returns>
        public override bool GetConnectorSupportLessTrusses()
        {
            return false;
        }


        /// <summary>
        /// Used as a means of determining if the region's connector hanger data allows setting of use nails flag.
        /// </summary>
        /// <returns>True if setting the use nails flag is allowed; otherwise false.</returns>
        public override bool GetAllowToSetUseNails()
        {
            return false;
        }


        /// <summary>
        /// Returns whether the region's connector design algorithm should allow the use of Nail Diameter property on supporting members.
        /// </summary>
        /// <returns>True if nail diameter property on supporting members should be used; otherwise false.</returns>
        public override bool GetAllowNailDiameterOnSupportingMemberCheck()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if seat length check can be skipped.
        /// </summary>
        /// <returns>True if we should do the seat length check; otherwise false.</returns>
        public override bool GetAllowSeatLengthCheck()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if the support span is used in the hanger design process.
		///	<see cref="T:TrussProperties"/>
        /// </summary>
        /// <returns>True if the support span is used; otherwise false.</returns>
        public override bool GetUseSupportSpan()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if the face mount check is done on the 
        /// supporting truss using the supporting wall member.
        /// </summary>
        /// <returns>True if geometry check is enabled on the wall member.</returns>
        public override bool GetAllowGeometryCheckOnWallMember()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if the floor beam hanger application type check is done or not.
        /// </summary>
        /// <returns>True if floor beam hanger application type check is enabled; otherwise false.</returns>
        public override bool GetAllowFloorBeamHangerApplicationTypeCheck()
        {
            return false;
        }


        /// <summary>
        /// Used to determine if the ConnectionType usage property of the hanger is checked.
        /// </summary>
        public override bool GetAllowConnectionTypeUsageCheck()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if the building or over-riding constant or 
        /// overstrength reaction check is done.
        /// </summary>
        public override bool GetAllowConstructOverstressCkeck()
        {
            return false;
        }


        /// <summary>
        /// Used to determine if the connection selection edit is allowed or not.
        /// </summary>
        /// <returns>True if connection selection edit is allowed; otherwise false.</returns>
        public override bool GetAllowStandardConnectionSelectionEdits()
        {
            return true;
        }

        /// <summary>
        /// Return false if supported truss max depth is not applicable in a region.
        /// </summary>
        public override bool GetAllowSupportedTrussMaxDepthCheck()
        {
            return false;
        }


        /// <summary>
        /// Used to determine if special supporting girder depth check is allowed.
        /// </summary>
        /// <returns>True if special supporting girder depth check is allowed; otherwise false.</returns>
        public override bool GetAllowSpecialSupportingGirderDepthCheck()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if connector area check is allowed.
        /// </summary>
        /// <returns>True if connector area check is allowed; otherwise false.</returns>
        public override bool GetAllowConnectorAreaCheck()
        {
            return true;
        }


        /// <summary>
        /// Used to determine if the is-in-stock flag check is allowed.
        /// </summary>
        /// <returns>True if the is-in-stock flag check is allowed; otherwise false.</returns>
        public override bool GetAllowIsInStockFlagCheck()
        {
            return false;
        }


        /// <summary>
        /// Used for getting DesignTolerances object.
        /// </summary>
        /// <returns> Returns  DesignTolerances Object.</returns>
        public override DesignTolerances GetDesignTolerances()
        {
            return _designTolerances;
        }


        /// <summary>
        /// Used to get the consider list application category for a connection type.
        /// </summary>
        /// <param name="connectionType">The connection type.</param>
        /// <returns>Application Category.</returns>
        public override ApplicationCategoryEnum GetConsiderListApplicationCategory(ConnectionType connectionType)
        {
            // Only glulam and ply connection types map to the Beam category. Every other type
            // gives None.
            ApplicationCategoryEnum appCategory = ApplicationCategoryEnum.Undetermined;

            if (connectionType == ConnectionType.cttGlb ||
                connectionType == ConnectionType.cttPly)
            {
                appCategory = ApplicationCategoryEnum.Beams;
            }

            return appCategory;
        }


        /// <summary>
        /// Returns the resource name that will be associated with this country & manufacturer
        /// combination.
        /// </summary>
        /// <param name="country">Country</param>
        /// <param name="manufacturer">Manufacturer name</param>
        /// <returns>The resource name.</returns>
        public override string GetResourceName(MANAGED_CTRY_CODE country, string manufacturer)
        {
            String suffix = this.GetCountrySuffix(country);
            // Strips the "XmlData." folder prefix, so USA and "Mfr" give "HangerDataUSA.Mfr.xml".
            // Replace removes every occurrence of that text, not only the leading one.
            return this.GetResourceLocation(suffix, manufacturer).Replace(_locationFolder + ".", "");
        }


        /// <summary>
        /// Used to get the correct Full Connector MaterialName from XmlID.
        /// </summary>
        /// <param name="hangerTitle">The hanger title, could be null.</param>
        /// <param name="xmlHangerAssembyID">The hanger assembly id value from xml.</param>
        /// <param name="xmlFixingDescription">The fixing description from xml.</param>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <returns>Hanger Assembly Name as the material name; otherwise original hanger assembly name.</returns>
        public override string GetConnectorMaterialNameFromXmlID(string hangerTitle, string xmlHangerAssembyID, string xmlFixingDescription, string manufacturerCode)
        {
            // When the title or the assembly ID is empty, the assembly ID is returned as given,
            // and that may be null or empty.
            string materialName = xmlHangerAssembyID;
            if (!String.IsNullOrEmpty(hangerTitle) && !String.IsNullOrEmpty(xmlHangerAssembyID))
            {
                IMaterial material = base.GetIMaterialFromV2MapByXmlID(xmlHangerAssembyID, MATERIAL_TYPE.MATTYPE_CONNECTOR, manufacturerCode);
                if (material != null && material is Connector)
                {
                    materialName = material.Name.Trim();
                }
                else
                {
                    // If no Connector is mapped to the ID, the name is rebuilt from the title and
                    // fixing description, trimmed.
                    materialName = String.Format("{0} {1}", hangerTitle, xmlFixingDescription).Trim();
                }
            }

            return materialName;
        }


        /// <summary>
        /// Used to get the correct Full Connector MaterialDescription from XmlID.
        /// </summary>
        /// <param name="hangerTitle">The hanger title, could be null.</param>
        /// <param name="xmlHangerAssembyID">The hanger assembly id value from xml.</param>
        /// <param name="xmlHangerDescription">The hanger description from xml.</param>
        /// <param name="xmlFixingDescription">The fixing description from xml.</param>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <returns>Hanger Assembly Description as the material description if found; otherwise 'hangerTitle + XmlFixingDescription'.</returns>
        public override string GetConnectorMaterialDescription(string hangerTitle, string xmlHangerAssembyID, string xmlHangerDescription, string xmlFixingDescription, string manufacturerCode)
        {
            // This title-plus-fixing default is built before any lookup. It is returned when the
            // title or ID is empty, or when the mapped connector has no description. A null title
            // just yields the trimmed fixing text.
            string materialDescription = String.Format("{0} {1}", hangerTitle, xmlFixingDescription).Trim();

            if (!String.IsNullOrEmpty(hangerTitle) && !String.IsNullOrEmpty(xmlHangerAssembyID))
            {
                IMaterial material = base.GetIMaterialFromV2MapByXmlID(xmlHangerAssembyID, MATERIAL_TYPE.MATTYPE_CONNECTOR, manufacturerCode);
                if (material != null && material is Connector)
                {
                    Connector connector = (Connector)material;

                    if (!String.IsNullOrWhiteSpace(connector.Description))
                    {
                        materialDescription = connector.Description.Trim();
                    }
                }
            }

            return materialDescription;
        }


        /// <summary>
        /// Used to get the correct Connector XmlID from MaterialName.
        /// </summary>
        /// <param name="hangerTitle">The original hanger title, could be null.</param>
        /// <param name="hangerAssemblyName">The hanger assembly name to be checked.</param>
        /// <param name="xmlFixingID">The refix xmlID should be done within the call.</param>
        /// <returns>Hanger Assembly Name as the xmlID if found; otherwise original hanger assembly name.</returns>
        public override string GetConnectorXmlIDFromMaterialName(string hangerTitle, string hangerAssemblyName, string xmlFixingID) 
        {
            string xmlHangerAssemblyID = hangerAssemblyName;

            if (!String.IsNullOrEmpty(hangerAssemblyName))
            {
                // The list holds only hangerTitle. A null title is skipped by the search, so the
                // result cannot equal it, and the assembly name is returned unchanged.
                List<string> xmlHangerNames = new List<string>();
                xmlHangerNames.Add(hangerTitle);
                string foundHangerTitle = GetHangerXmlIDFromMaterialName(hangerAssemblyName, xmlHangerNames);

                if (foundHangerTitle != null && foundHangerTitle == hangerTitle)
                {
                    // With title "HU26" and fixing "N" this gives "HU26 N". Trim drops the
                    // trailing space when the fixing ID is empty or null.
                    xmlHangerAssemblyID = String.Format("{0} {1}", hangerTitle, xmlFixingID).Trim();
                }
            }

            return xmlHangerAssemblyID;
        }


        /// <summary>
        /// Used to get the correct Full HangerTitle from XmlID.
        /// </summary>
        /// <param name="hangerTitle">The hanger title, could be null.</param>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <returns>Hanger Title (as modified); otherwise original Hanger Title.</returns>
        public override string GetHangerMaterialNameFromXmlID(string hangerTitle, string manufacturerCode)
        {
            // The mapped hanger material name takes priority. The manufacturer prefix is stripped
            // only when no mapping exists.
            IMaterial material = base.GetIMaterialFromV2MapByXmlID(hangerTitle, MATERIAL_TYPE.MATTYPE_HANGER, manufacturerCode);
            
            if (material != null)
            {
                hangerTitle = material.Name;
            }
            else if (!String.IsNullOrEmpty(manufacturerCode) && !String.IsNullOrEmpty(hangerTitle) && hangerTitle.StartsWith(manufacturerCode + "_"))
            {
                // With code "MFR", "MFR_HU26" becomes "HU26". Replace removes every "MFR_" in the
                // title, not only the leading one.
                hangerTitle = hangerTitle.Replace(manufacturerCode + "_", "");
            }
                            
            return hangerTitle;
        }


        /// <summary>
        /// Used to get the correct HangerXmlID from MaterialName.
        /// </summary>
        /// <param name="materialName">material name to check against xml hanger names.</param>
        /// <param name="xmlHangerNames">lists of hanger xml names.</param>
        /// <returns>HangerXmlID as the xml name if found; otherwise empty string.</returns>
        public override string GetHangerXmlIDFromMaterialName(string materialName, List<string> xmlHangerNames)
        {
            // Returns an empty string, never null, when nothing matches or the inputs are empty or
            // null.
            string matchingXmlHangerName = String.Empty;

            if (!String.IsNullOrEmpty(materialName) && xmlHangerNames != null && xmlHangerNames.Count > 0)
            {
                List<string> names = new List<string>();

                foreach (string xmlHangerName in xmlHangerNames)
                {
                    if (xmlHangerName == null)
                    {
                        continue;
                    }

                    names.Clear();
                    names.Add(xmlHangerName);

                    // Each xml name is tried whole and also as each segment after its first
                    // underscore. "MFR_HU_26" gives the candidates "MFR_HU_26", "HU" and "26". The
                    // first segment alone is never tried.
                    string[] namesTemp = xmlHangerName.Split('_');

                    for (int i = 0; i < (namesTemp.Length - 1); i++)
                    {
                        if (i + 1 < namesTemp.Length)
                        {
                            names.Add(namesTemp[i + 1]);
                        }
                    }

                    bool foundMatch = false;
                    foreach (string name in names)
                    {
                        // A candidate matches only when followed by a space in the material name.
                        // "HU 26 X" matches "HU", but "HU26" does not. The first matching xml name
                        // in list order wins.
                        if (materialName.StartsWith(name + " "))
                        {
                            matchingXmlHangerName = xmlHangerName;
                            foundMatch = true;
                            break;
                        }
                    }

                    if (foundMatch)
                    {
                        break;
                    }
                }
            }

            return matchingXmlHangerName;
        }


        /// <summary>
        /// Used to find out if the hanger XML id and material name map match with each other.
        /// </summary>
        /// <param name="hangerTitle">The hanger title, could be null.</param>
        /// <param name="materialName">The full material name.</param>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <returns>True if match; otherwise false.</returns>
        public override bool DoesHangerXmlIdAndMaterialNameMatch(string hangerTitle, string materialName, string manufacturerCode)
        {
            bool doesMatch = false;
            if (!String.IsNullOrEmpty(hangerTitle) && !String.IsNullOrEmpty(materialName))
            {
                string testMaterialName = this.GetHangerMaterialNameFromXmlID(hangerTitle, manufacturerCode);
                // Both sides are trimmed, so leading or trailing spaces in stored names do not
                // break a match. Empty or null inputs always give false.
                doesMatch = materialName.Trim() == testMaterialName.Trim();
            }

            return doesMatch;
        }


        /// <summary>
        /// Used to find out if the connector XML id and material name map match with each other.
        /// </summary>
        /// <param name="hangerTitle">The hanger title, could be null.</param>
        /// <param name="xmlHangerAssembyID">The hanger assembly name value from xml.</param>
        /// <param name="materialName">The full material name.</param>
        /// <param name="xmlFixingDescription">The fixing description from xml.</param>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <returns>True if match; otherwise false.</returns>
        public override bool DoesConnectorXmlIdAndMaterialNameMatch(string hangerTitle, string xmlHangerAssembyID, string materialName, string xmlFixingDescription, string manufacturerCode)
        {
            bool doesMatch = false;
            if (!String.IsNullOrEmpty(hangerTitle) && !String.IsNullOrEmpty(xmlHangerAssembyID) && !String.IsNullOrEmpty(materialName))
            {
                // Uses the same lookup and fallback as GetConnectorMaterialNameFromXmlID. Any
                // change there changes what counts as a match here.
                string testMaterialName = this.GetConnectorMaterialNameFromXmlID(hangerTitle, xmlHangerAssembyID, xmlFixingDescription, manufacturerCode);
                doesMatch = materialName.Trim() == testMaterialName.Trim();
            }

            return doesMatch;
        }


        /// <summary>
        /// Return the preferred capacity checking mode.
        /// </summary>
        public override CapacityCheckingMode GetPreferredCapacityCheckingMode()
        {
            // Capacity is checked after connector design, and only when the reaction check fails.
            return CapacityCheckingMode.ccmCheckCapacityAfterConnectorDesignWhenReactionCheckFails;
        }


        /// <summary>
        /// Return true if a 'Determine Required Capacity' checking mode should be skipped.
        /// </summary>
        public override bool GetAllowToSkipSingleCapacityCheckingMode()
        {
            return true;
        }

        /// <summary>
        /// Returns whether median or maximum method should be used for comparing two skews.
        /// </summary>
        public override SkewCompareMethod GetSkewCompareMethod()
		{
            // Two skews are compared by their median rather than their maximum.
            return SkewCompareMethod.scmMedian;
		}

        /// <summary>
        /// Return NA specific multiplier value to figure out the min length required for embedment.
        /// </summary>
        /// <returns>float value</returns>
        public override float GetNailDiameterMultiplier()
        {
            // The minimum embedment length is the nail diameter times six. For example, a 0.15
            // diameter needs 0.9 in the same unit.
            return 6.0f;
        }

        /// <summary>
        /// Return supporting element members where the connector-ply not allowed as supporting member.
        /// </summary>
        /// <returns>IEnumerable of ElementType.</returns>
        public override IEnumerable<ElementType> InvalidSupportingElementTypes(ConnectionType connectionType)
        {
            // A new list is built on every call, so removing scissor for ply connections never
            // affects other connection types. For ply, only control and post members are rejected.
            List<ElementType> elementTypes = new List<ElementType>() { ElementType.etHgrcontrol, ElementType.etPost, ElementType.etScissor };

            if (connectionType == ConnectionType.cttPly)
            {
                elementTypes.Remove(ElementType.etScissor);
            }
            return elementTypes;
        }


        /// <summary>
        /// Used to determine if the continuous depth range calculation should be done or not.
        /// </summary>
        /// <returns>True if flag is enabled; otherwise false.</returns>
        public override bool UseContinuousDepthCalculation()
        {
            return true;
        }



        /// <summary>
        /// Used to determine if the flag to bypass the application type check for facemounts or not
        /// </summary>
        public override bool FaceMountAllowedOnFloorTrusses()
        {
            return false;
        }


        #endregion

        private Stream GetResourceStream(String country, String manufacturer)
        {
            Stream stream = null;
            String location = this.GetResourceLocation(country, manufacturer);

            if (!String.IsNullOrEmpty(location))
            {
                // Any failure while opening the resource is swallowed. A null stream is the only
                // sign that nothing was found, and callers must check for it.
                try
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    if (assembly !=  null)
                    {
                        // Manifest resource names are prefixed with the assembly name, so the full
                        // name becomes "<assembly>.XmlData.HangerDataUSA.Mfr.xml".
                        String streamLocation = String.Format("{0}.{1}", assembly.GetName().Name, location);
                        stream = assembly.GetManifestResourceStream(streamLocation);
                    }
                }
                catch
                {
                }
            }

            return stream;
        }

        /// <summary>
        /// Builds the resource path relative to the assembly. USA and "Mfr" give
        /// "XmlData.HangerDataUSA.Mfr.xml". An empty country drops the HangerData segment and gives
        /// "XmlData.Mfr.xml". An empty manufacturer gives "XmlData.HangerDataUSA.xml".
        /// </summary>
        private String GetResourceLocation(String country, String manufacturer)
        {
            String retVal = _locationFolder;

            if (!String.IsNullOrEmpty(country))
            {
                retVal = String.Format("{0}.HangerData{1}", retVal, country);
            }
            if (!String.IsNullOrEmpty(manufacturer))
            {
                retVal = String.Format("{0}.{1}", retVal, manufacturer);
            }

            retVal = String.Format("{0}.{1}", retVal, "xml");
            return retVal;
        }

        /// <summary>
        /// Pulls the manufacturer out of an embedded resource name, or returns an empty string when
        /// the name does not fit the hanger data pattern. The fixed index 7 assumes an assembly
        /// name of exactly four dot-separated parts, followed by XmlData, HangerData&lt;suffix&gt;,
        /// manufacturer and xml. For example,
        /// "LormeNix.ConnectionDesign.Data.NA.XmlData.HangerDataUSA.Mfr.xml" splits into eight
        /// parts with "xml" at index 7 and gives "Mfr". A manufacturer name with a dot in it, or a
        /// renamed assembly, moves the index, and the file is then silently skipped.
        /// </summary>
        private string GetManufacturerFromResourceName(string resourceName)
        {
            string manufacturer = string.Empty;

            if (!string.IsNullOrEmpty(resourceName) && resourceName.EndsWith(".xml"))
            {
                List<string> brokenUpResoureName = resourceName.Split('.').ToList();
                // IndexOf finds the first "xml" segment. A segment named "xml" earlier in the name
                // would move the index and reject the resource.
                int xmlIndex = brokenUpResoureName.IndexOf("xml");
                // Index 5 must start with HangerData, ignoring case. This keeps other embedded xml
                // files out of the manufacturer list.
                if (xmlIndex == 7 && brokenUpResoureName[xmlIndex - 2].StartsWith("HangerData", StringComparison.OrdinalIgnoreCase))
                {
                    manufacturer = brokenUpResoureName[xmlIndex - 1];
                }
            }

            return manufacturer;
        }
	}
}
